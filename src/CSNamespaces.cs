// Namespaces that the packet parsers import (using CSDecode; using CSUI;). The parsers use nothing
// from them, so they are declared empty here.
namespace CSDecode
{
}

namespace CSUI
{
}
