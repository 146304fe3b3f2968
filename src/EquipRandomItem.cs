using UnityEngine;

/// <summary>
/// Attach this script to a button and it will equip a random item to your currently selected item wherever NGUITools.selectedGamObject points to.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;
		
		// Items come only from the first database; an empty item list leaves the equipment
		// unchanged.
		var list = InvDatabase.list[0].items;
		if (list.Count == 0) return;
		
		int maxQuality = (int)InvGameItem.Quality._LastDoNotUse;
		// The upper bound is exclusive, so the index always falls within the list.
		int itemIndex = Random.Range(0, list.Count);
		var item = list[itemIndex];

		InvGameItem gi = new InvGameItem(itemIndex, item);
		gi.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);
		gi.itemLevel = NGUITools.RandomRange(item.minItemLevel, item.maxItemLevel);
		equipment.Equip(gi);
	}
}
