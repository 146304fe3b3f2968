/*
 * Builds a FriendEquipData from a role's equipped items. Each "roleInfo" entry passes through
 * ParseEquip, which records the raw table in data.equip and returns a FriendEquip. The item's
 * inventory type, looked up in CSDatabase by id, picks which slot field receives it. A missing
 * "roleInfo" fires -1 with null, an empty one fires 1001 with null, and otherwise the call fires 0
 * with the data.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class getRoleDetailS2C :  CSCommunication.Receiver {
	public static event Action<int, CSRespondData.FriendEquipData> onRespond;

	public override void Parse(Hashtable param) 
	{
		string key = "roleInfo";
		if(param.ContainsKey(key) == false)
		{
			UnityEngine.Debug.LogWarning("packet key: " + key + " is not exist!");
			if(onRespond != null)
				onRespond(-1, null);
			return;
		}

		int iRespondCode = 0;
		CSRespondData.FriendEquipData data = new CSRespondData.FriendEquipData();

		key = "roleInfo";
		if(param.ContainsKey(key) == true){
			ArrayList _categoryData = (ArrayList)param[key];
			if(_categoryData.Count <= 0){
				UnityEngine.Debug.LogWarning("packet key: " + key + " is empty");
				if(onRespond != null)
					onRespond(1001, null);
				return;
			}
			foreach(Hashtable _ht in _categoryData) {
				CSRespondData.FriendEquip equipItem = ParseEquip(_ht,data.equip);
				CSDatabase.InventoryType it = CSDatabase.instance.GetInventoryTypeById(equipItem.id);
				// Items of any other inventory type remain only in data.equip, and a later item of
				// the same type replaces the earlier one in its slot.
				if(it == CSDatabase.InventoryType.Hair){
					data.equipHair = equipItem;
				} else if(it == CSDatabase.InventoryType.Bikini){
					data.equipBikini = equipItem;
				} else if(it == CSDatabase.InventoryType.Gloves){
					data.equipGloves = equipItem;
				} else if(it == CSDatabase.InventoryType.Waist){
					data.equipWaist = equipItem;
				} else if(it == CSDatabase.InventoryType.Shoes){
					data.equipShoes = equipItem;
				} else if(it == CSDatabase.InventoryType.Accessory){
					data.equipAccessory = equipItem;
				}
			}
		}
		if(onRespond != null)
			onRespond(iRespondCode, data);
	}
	/// <summary>
	/// Fills id, level, quality and buff slots from ht and appends ht to equip. A null ht yields id
	/// "0", level 0 and quality 0 and appends nothing.
	/// </summary>
	private CSRespondData.FriendEquip ParseEquip(Hashtable ht , List<Hashtable> equip) {
		CSRespondData.FriendEquip equipData = new CSRespondData.FriendEquip();
		if(ht != null) {
			equipData.id = ht["equipId"].ToString();
			equipData.lv = int.Parse(ht["equipLv"].ToString());
			equipData.quality = int.Parse(ht["quality"].ToString());
			string key = "buff_item";
			// The buff list is cast and read only when the key exists and its value's text is
			// non-empty.
			if(ht.ContainsKey(key) == true && !string.IsNullOrEmpty(ht[key].ToString())) {
				foreach(object _buff in (ArrayList)ht[key]){
					equipData.buffSlot.Add(_buff.ToString());
				}
			}
			equip.Add(ht);
		} else {
			equipData.id = "0";
			equipData.lv = 0;
			equipData.quality = 0;
		}
		return equipData;
	}
}
