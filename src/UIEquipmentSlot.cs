using UnityEngine;

/// <summary>
/// This script lets the dragged object to become an icon of the item stored on the observed equipment, allowing you to equip some items by dragging and dropping them.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	public InvEquipment equipment;
	public InvBaseItem.Slot slot;

	/// <summary>
	/// With no equipment assigned, the slot shows no item.
	/// </summary>
	protected override InvGameItem observedItem
	{
		get { return (equipment != null) ? equipment.GetItem(slot) : null; }
	}

	/// <summary>
	/// Without equipment the item is returned unchanged, so the dragged item is neither stored nor
	/// lost.
	/// </summary>
	protected override InvGameItem Replace (InvGameItem item)
	{
		return (equipment != null) ? equipment.Replace(slot, item) : item;
	}
}
