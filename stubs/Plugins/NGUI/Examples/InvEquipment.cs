// Stands in for NGUI's inventory example InvEquipment: the items a character wears, one per slot.
using UnityEngine;

public class InvEquipment : MonoBehaviour
{
	InvGameItem[] mItems;

	// Wears the item in its template's slot and returns what was there before (the item itself
	// when it cannot be worn).
	public InvGameItem Equip(InvGameItem item)
	{
		if (item == null || item.baseItem == null) return item;
		return Replace(item.baseItem.slot, item);
	}

	// Puts the item (or nothing) into the slot and returns the previous one; an item made for
	// another slot is refused and returned.
	public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
	{
		if (item != null && (item.baseItem == null || item.baseItem.slot != slot)) return item;
		if (slot == InvBaseItem.Slot.None || slot == InvBaseItem.Slot._LastDoNotUse) return item;
		if (mItems == null) mItems = new InvGameItem[(int)InvBaseItem.Slot._LastDoNotUse];
		int index = (int)slot - 1;
		InvGameItem prev = mItems[index];
		mItems[index] = item;
		return prev;
	}

	public InvGameItem GetItem(InvBaseItem.Slot slot)
	{
		if (slot == InvBaseItem.Slot.None || slot == InvBaseItem.Slot._LastDoNotUse || mItems == null) return null;
		return mItems[(int)slot - 1];
	}
}
