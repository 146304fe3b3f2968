// Stands in for NGUI's inventory example InvGameItem: one item instance made from a template, with its quality and level.
using UnityEngine;

[System.Serializable]
public class InvGameItem
{
	public enum Quality
	{
		Broken,
		Worn,
		Common,
		Fine,
		Superior,
		Epic,
		Legendary,
		_LastDoNotUse,
	}

	[SerializeField] int mBaseItemID = 0;
	InvBaseItem mBaseItem;

	public Quality quality = Quality.Common;
	public int itemLevel = 1;

	public InvGameItem(int id, InvBaseItem bi)
	{
		mBaseItemID = id;
		mBaseItem = bi;
	}

	// The template, looked up by id when the item was made without one.
	internal InvBaseItem baseItem
	{
		get
		{
			if (mBaseItem == null) mBaseItem = InvDatabase.FindByID(mBaseItemID);
			return mBaseItem;
		}
	}
}
