using UnityEngine;

/// <summary>
/// This script lets the dragged object to become an icon of the item stored in the observed storage, allowing you to store some items by dragging and dropping them.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIStorageSlot : UIItemSlot
{
	public UIItemStorage storage;
	public int slot;

	protected override InvGameItem observedItem
	{
		// With no storage assigned, the slot shows no item.
		get { return (storage != null) ? storage.GetItem(slot) : null; }
	}

	/// <summary>
	/// Without storage the item is returned unchanged, so the dragged item is neither stored nor
	/// lost.
	/// </summary>
	protected override InvGameItem Replace (InvGameItem item)
	{
		return (storage != null) ? storage.Replace(slot, item) : item;
	}
}
