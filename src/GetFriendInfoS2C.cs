/*
 * Turns a server reply about a friend's equipment into a FriendEquipData and hands it, with the
 * result code, to onRespond subscribers. Parse reads "res" and the "rid" icon, then walks the
 * "equip" list and passes each entry to ParseEquip. ParseEquip builds a FriendEquip and also
 * appends the raw entry to friendEquip.equip. Parse then looks the item id up in CSDatabase to
 * choose which of six slot fields receives it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static CSCommunication;
using CSRespondData;

public class GetFriendInfoS2C : CSCommunication.Receiver
{
    /// <summary>
    /// Static, so every subscriber hears every parsed reply. The int is the "res" code, or -1 with
    /// null data when "res" is absent.
    /// </summary>
    public static event System.Action<int, FriendEquipData> onRespond;
    public override void Parse(Hashtable param)
    {
        string key = "res";
        if (!param.ContainsKey (key))
        {
            Debug.LogWarning ("packet key: " + key + " is not exist!");
            if (onRespond != null) {
                onRespond (-1, null);
            }
            return;
        }
        // The data object is built and delivered whatever value res holds, so handlers decide what
        // a non-zero code means.
        int res = int.Parse (param[key].ToString ());

        FriendEquipData friendEquip = new FriendEquipData ();

		// PlayerIcon
		friendEquip.roleIcon = ParseString(param, "rid");


		key = "equip";
		if (param.ContainsKey(key))
		{
			ArrayList list = param[key] as ArrayList;
			// Each element is cast to Hashtable. A null element reaches ParseEquip, which returns
			// a placeholder with id "0".
			foreach (Hashtable ht in list)
			{
                FriendEquip equip = ParseEquip(ht, friendEquip.equip);
                // An item whose type matches none of the six branches stays in friendEquip.equip
                // but fills no slot field. If two items share a type, the later one in the list
                // wins.
                var type = CSDatabase.instance.GetInventoryTypeById(equip.id);
                if (type == CSDatabase.InventoryType.Hair) {
                    friendEquip.equipHair = equip;
                } else if (type == CSDatabase.InventoryType.Bikini) {
                    friendEquip.equipBikini = equip;
                } else if (type == CSDatabase.InventoryType.Gloves) {
                    friendEquip.equipGloves = equip;
                } else if (type == CSDatabase.InventoryType.Waist) {
                    friendEquip.equipWaist = equip;
                } else if (type == CSDatabase.InventoryType.Shoes) {
                    friendEquip.equipShoes = equip;
                } else if (type == CSDatabase.InventoryType.Accessory) {
                    friendEquip.equipAccessory = equip;
                }
            }
		}

        if (onRespond!=null)
        {
            onRespond(res, friendEquip);
        }
    }

    /// <summary>
    /// Builds one FriendEquip from a server item entry. As a side effect it appends the entry
    /// itself to the caller's list, but only when the entry is non-null.
    /// </summary>
    private FriendEquip ParseEquip(Hashtable ht, List<Hashtable> equip)
    {
        FriendEquip equipData = new FriendEquip();
        if (ht != null) {
            // id, lv and quality are read without ContainsKey checks, so each must be present in a
            // non-null entry.
            equipData.id = ht["id"].ToString();
            equipData.lv = int.Parse(ht["lv"].ToString());
            equipData.quality = int.Parse(ht["quality"].ToString());
            if (ht.ContainsKey("slot"))
            {
                foreach (var tmp in ht["slot"] as ArrayList)
                {
                    equipData.slot.Add(tmp.ToString());
                }
            }
            if (ht.ContainsKey("prop"))
            {
                foreach (DictionaryEntry dict in ht["prop"] as Hashtable)
                {
                    equipData.prop.Add(dict.Key.ToString(), float.Parse(dict.Value.ToString()));
                }
            }
            string buffTag = "buff";
            // The buff table is read only when the key is present and its string form is
            // non-empty, so the server may send an empty string instead of a table.
            if (ht.ContainsKey(buffTag)&&!string.IsNullOrEmpty(ht[buffTag].ToString()))
            {
                foreach (DictionaryEntry dict in ht[buffTag] as Hashtable)
                {
                    int key=-1;
                    // Keys are numeric buff codes. A code that matches no case below, such as 9 or
                    // 14, is passed over without error.
                    int.TryParse(dict.Key.ToString(),out key);
                    if(key==-1){
                        continue;
                    }
                    switch(key){
                        case 1:
                            // When a value does not parse, TryParse writes 0 into the field rather
                            // than keeping its earlier value. The same holds for every case below.
                            float.TryParse(dict.Value.ToString(),out equipData.buffProperty.Jab);
                            break;
                        case 2:
                            float.TryParse(dict.Value.ToString(),out equipData.buffProperty.Hook);
                            break;
                        case 3:
                            float.TryParse(dict.Value.ToString(),out equipData.buffProperty.Upper);
                            break;
                        case 4:
                            float.TryParse(dict.Value.ToString(),out equipData.buffProperty.Spirit);
                            break;
                        case 5:
                            float.TryParse(dict.Value.ToString(),out equipData.buffProperty.Vigor);
                            break;
                        case 6:
                            float.TryParse(dict.Value.ToString(),out equipData.buffProperty.Defense_Jab);
                            break;
                        case 7:
                            float.TryParse(dict.Value.ToString(),out equipData.buffProperty.Defense_Hook);
                            break;
                        case 8:
                            float.TryParse(dict.Value.ToString(),out equipData.buffProperty.Defense_Upper);
                            break;
                        case 11:
                            float.TryParse(dict.Value.ToString(),out equipData.buffProperty.Speed_Jab);
                            break;
                        case 12:
                            float.TryParse(dict.Value.ToString(),out equipData.buffProperty.Speed_Hook);
                            break;
                        case 13:
                            float.TryParse(dict.Value.ToString(),out equipData.buffProperty.Speed_Upper);
                            break;
                        case 21:
                            float.TryParse(dict.Value.ToString(),out equipData.buffProperty.CritLV);
                            break;
                        case 22:
                            float.TryParse(dict.Value.ToString(),out equipData.buffProperty.BloodReply);
                            break;
                        case 23:
                            float.TryParse(dict.Value.ToString(),out equipData.buffProperty.CritDamage);
                            break;
                        case 24:
                            float.TryParse(dict.Value.ToString(),out equipData.buffProperty.BloodAddition);
                            break;
                     }
                }
            }
            // "buff_item" gets the same non-empty check as "buff", but it holds a list whose items
            // go into buffSlot as strings, in server order.
            buffTag = "buff_item";
            if (ht.ContainsKey(buffTag) && !string.IsNullOrEmpty(ht[buffTag].ToString()))
            {
                foreach (var item in ht[buffTag] as ArrayList)
                {
                    equipData.buffSlot.Add(item.ToString());
                }
            }

            equip.Add(ht); 
        } else { 
			// A null entry yields a placeholder with id "0" and zero level and quality, and
			// nothing is added to the caller's list.
			equipData.id = "0"; 
			equipData.lv = 0; 
			equipData.quality = 0; 
		}

        return equipData;
    }
}
