/*
 * Builds a CSAssassin_RoleData from a ranked player's detail reply and hands it to onRespond
 * listeners with the result code. An error code or a missing data table gives listeners null;
 * otherwise the role id, both skill strings and the worn items are filled in. ParseEquip parses
 * each item in equipInfo and keeps its raw table in m_Equip.equip. The item is then put in a slot
 * chosen by the inventory type CSDatabase gives for its id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CSRespondData;

/// <summary>
/// "data" holds roleId, skill, skill2 and "equipInfo", the worn items as getRoleDetailS2C reads
/// them ({equipId, equipLv, quality, buff_item}), sorted into slots by inventory type. A reply
/// without "res" counts as success.
/// </summary>
public class getAssassinRoleDetailS2C : CSCommunication.Receiver
{
    public static event Action<int, CSAssassin_RoleData> onRespond;

    public override void Parse(Hashtable param)
    {
        int res = ParseInt(param, CSPacketKey.key_res);
        if (res != 0)
        {
            if (onRespond != null)
                onRespond(res, null);
            return;
        }

        string key = "data";
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            if (onRespond != null)
                onRespond(-1, null);
            return;
        }
        Hashtable ht = (Hashtable)param[key];

        CSAssassin_RoleData data = new CSAssassin_RoleData();
        data.m_RoleID = ParseInt(ht, "roleId");
        data.m_Skill_0 = ParseString(ht, "skill");
        data.m_Skill_1 = ParseString(ht, "skill2");
        // The equipment holder is created before the loop because ParseEquip appends each raw
        // table to its equip list.
        data.m_Equip = new FriendEquipData();

        key = "equipInfo";
        if (ht.ContainsKey(key))
        {
            foreach (Hashtable equip in ht[key] as ArrayList)
            {
                FriendEquip equipItem = ParseEquip(equip, data.m_Equip.equip);
                CSDatabase.InventoryType it = CSDatabase.instance.GetInventoryTypeById(equipItem.id);
                // An item of any other inventory type gets no slot, but its raw table stays in
                // equip; a second item of the same type replaces the first in its slot.
                if (it == CSDatabase.InventoryType.Hair)
                    data.m_Equip.equipHair = equipItem;
                else if (it == CSDatabase.InventoryType.Bikini)
                    data.m_Equip.equipBikini = equipItem;
                else if (it == CSDatabase.InventoryType.Gloves)
                    data.m_Equip.equipGloves = equipItem;
                else if (it == CSDatabase.InventoryType.Waist)
                    data.m_Equip.equipWaist = equipItem;
                else if (it == CSDatabase.InventoryType.Shoes)
                    data.m_Equip.equipShoes = equipItem;
                else if (it == CSDatabase.InventoryType.Accessory)
                    data.m_Equip.equipAccessory = equipItem;
            }
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        // A missing equipInfo still delivers the role, only with no items parsed.
        if (onRespond != null)
            onRespond(res, data);
    }

    /// <summary>
    /// One worn item; the raw table is also added to equip.
    /// </summary>
    private FriendEquip ParseEquip(Hashtable ht, List<Hashtable> equip)
    {
        FriendEquip equipData = new FriendEquip();
        equipData.id = ParseString(ht, "equipId");
        equipData.lv = ParseInt(ht, "equipLv");
        equipData.quality = ParseInt(ht, "quality");
        string key = "buff_item";
        // An empty-string buff_item means no buffs; otherwise it is read as an ArrayList, and each
        // entry is kept as a string in buffSlot.
        if (ht.ContainsKey(key) && !string.IsNullOrEmpty(ht[key].ToString()))
        {
            foreach (object buff in (ArrayList)ht[key])
            {
                equipData.buffSlot.Add(buff.ToString());
            }
        }
        equip.Add(ht);
        return equipData;
    }
}
