// Stands in for NGUI's inventory example InvBaseItem: an item template (id, slot it is worn in, level range).
using UnityEngine;

[System.Serializable]
public class InvBaseItem
{
	public enum Slot
	{
		None,
		Weapon,
		Shield,
		Body,
		Shoulders,
		Bracers,
		Boots,
		Trinket,
		_LastDoNotUse,
	}

	public int id16;
	public Slot slot = Slot.None;
	public int minItemLevel = 1;
	public int maxItemLevel = 50;
}
