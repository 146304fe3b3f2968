/*
 * Equips each listed item ID on this object's InvEquipment when the scene starts, adding that
 * component if it is missing. Each item gets a random quality and a level within its base item's
 * range, and then this script removes itself.
 */
using UnityEngine;

/// <summary>
/// Example script showing how to equip a random item to a whoever is holding this object.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment eq = GetComponent<InvEquipment>();

			if (eq == null)
			{
				eq = gameObject.AddComponent<InvEquipment>();
			}

			// The enum's last member serves as an exclusive upper bound for the integer
			// Random.Range, so every quality declared before it can be rolled.
			int maxQuality = (int)InvGameItem.Quality._LastDoNotUse;

			for (int b = 0, c = itemIDs.Length; b < c; ++b)
			{
				int itemID = itemIDs[b];
				InvBaseItem baseItem = InvDatabase.FindByID(itemID);

				if (baseItem != null)
				{
					InvGameItem gi = new InvGameItem(itemID, baseItem);
					gi.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);
					gi.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
					eq.Equip(gi);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + itemID);
			}
		}

		Destroy(this);
	}
}
