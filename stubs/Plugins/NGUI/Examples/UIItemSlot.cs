// Stands in for NGUI's inventory example UIItemSlot: a slot showing an observed item; clicking picks the item up or puts the held item in.
using UnityEngine;

public abstract class UIItemSlot : MonoBehaviour
{
	// The item picked up by a click and not yet put down, shared by all slots.
	static InvGameItem sDraggedItem;

	protected abstract InvGameItem observedItem { get; }

	// Puts the item into the slot and returns what it held (or the item itself when refused).
	protected abstract InvGameItem Replace(InvGameItem item);

	// NGUI sends OnClick: with an item held it is put here (swapping with what the slot held);
	// otherwise the slot's item is picked up.
	protected void OnClick()
	{
		if (sDraggedItem != null)
		{
			InvGameItem prev = Replace(sDraggedItem);
			if (prev != sDraggedItem) sDraggedItem = prev;
		}
		else if (observedItem != null)
		{
			sDraggedItem = Replace(null);
		}
	}
}
