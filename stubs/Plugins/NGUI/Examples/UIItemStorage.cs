// Stands in for NGUI's inventory example UIItemStorage: a numbered set of storage places for items.
using System.Collections.Generic;
using UnityEngine;

public class UIItemStorage : MonoBehaviour
{
	List<InvGameItem> mItems = new List<InvGameItem>();

	public InvGameItem GetItem(int slot)
	{
		return (slot >= 0 && slot < mItems.Count) ? mItems[slot] : null;
	}

	// Puts the item (or nothing) at the place and returns what was there; an invalid place
	// refuses the item and returns it.
	public InvGameItem Replace(int slot, InvGameItem item)
	{
		if (slot < 0) return item;
		while (mItems.Count <= slot) mItems.Add(null);
		InvGameItem prev = mItems[slot];
		mItems[slot] = item;
		return prev;
	}
}
