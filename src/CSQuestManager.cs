/// <summary>
/// Quest manager. Only its load-parameter key type is named, by a using alias in the item-list
/// files, which use none of its values.
/// </summary>
public class CSQuestManager
{
	public enum FarmLoadParamsKey
	{
	}
}
