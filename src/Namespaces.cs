// Namespaces that some files import: only CSDefine holds anything (the nickname check result);
// the others are empty so that their using lines resolve (CSDecode and CSUI are in CSNamespaces.cs).
namespace CSDefine
{
	// Result of CSReadNickname.FilterName; CSLoginNickname shows message 1 or 2 for a non-zero result.
	public enum ENICKNAMERESULT
	{
		PASS = 0,
		ERROR_BAD_TEXT = 1,
	}
}

namespace InitScene { }
namespace CallbackDef { }
namespace ItemData { }
namespace EquipData { }
namespace RaceConfigData { }
