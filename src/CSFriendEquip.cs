/// <summary>
/// Field-only record of an equipment item: level, quality, slots, properties and buff data.
/// </summary>
public class CSFriendEquip
{
	public int m_Lv;

	public int m_Quality;

	public string m_ID;

	public System.Collections.Generic.List<string> m_Slot;

	public System.Collections.Generic.Dictionary<string, float> m_Prop;

	public System.Collections.Generic.List<string> m_BuffSlot;

	public CSPropertyValue m_BuffProp;
}
