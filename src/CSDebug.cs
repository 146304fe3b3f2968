/// <summary>
/// The game's log class, which some files alias as Debug. Those files log nothing through it.
/// </summary>
public static class CSDebug
{
}
