/*
 * Builds the in-memory game tables for items, logistics equipment, messages, missions, mission
 * pictures and NPC equipment, and provides lookups and resets over them. Each loader reads named
 * text data through LoadTextData, hands every row to ParseTextData as a string array, and fills
 * one shared dictionary or list on this CSDatabase. The query methods then scan those same
 * collections and return live objects, so changes made by callers (amounts, levels, mission
 * states) show up in every later lookup. CreateLogisticsDatabase has to run before
 * LoadLogisticsInfoData, because rows are stored only under a type table that already exists. When
 * an item or logistics table ends up empty, the loader sends an analytics event and sets
 * s_IsDataError.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class CSDatabase
{
    #region itemdata
    /// <summary>
    /// Scans every item that has blueprint data and adds it once for each material slot equal to
    /// materialId. An item whose slot list names the same material twice therefore appears twice. A
    /// null or empty materialId returns an empty list without scanning.
    /// </summary>
    public List<CSDatabase.ItemInfo> GetItemOfBlueprintByMaterial(string materialId)
    {
        List<CSDatabase.ItemInfo> list = new List<CSDatabase.ItemInfo>();
        if (!string.IsNullOrEmpty(materialId))
        {
            foreach (CSDatabase.ItemInfo data in m_itemTable.Values)
            {
                if (data.m_BlueprintEquip != null)
                {
                    foreach (string other in data.m_BlueprintEquip.m_material)
                    {
                        if (other == materialId)
                        {
                            list.Add(data);
                        }
                    }
                }
            }
        }
        return list;
    }

    /// <summary>
    /// Returns items whose parsed buff list (field 9 of item_info) has at least one entry, in
    /// dictionary enumeration order.
    /// </summary>
    public List<CSDatabase.ItemInfo> GetItemOfBuffProperty()
    {
        List<CSDatabase.ItemInfo> list = new List<CSDatabase.ItemInfo>();
        foreach (KeyValuePair<string, CSDatabase.ItemInfo> kvp in m_itemTable)
        {
            if (kvp.Value.m_BuffProperty.Count > 0)
            {
                list.Add(kvp.Value);
            }
        }
        return list;
    }

    /// <summary>
    /// Linear filter over the whole item table, so it costs one pass per call; the result is a new
    /// list holding the shared ItemInfo objects.
    /// </summary>
    public List<CSDatabase.ItemInfo> GetItemListByItemEffectCode(CSDatabase.ItemEffectCode itemEffectCode)
    {
        List<CSDatabase.ItemInfo> list = new List<CSDatabase.ItemInfo>();
        foreach (KeyValuePair<string, CSDatabase.ItemInfo> kvp in m_itemTable)
        {
            if (kvp.Value.m_effectCode == itemEffectCode)
            {
                list.Add(kvp.Value);
            }
        }
        return list;
    }

    /// <summary>
    /// Makes two passes. The first prefers an Activity item the player actually holds (Amount &gt;
    /// 0); only if none is held does the second return the first Activity item regardless of
    /// amount. For example, Activity items A (Amount 0) and B (Amount 2) give B, while both at 0
    /// give whichever enumerates first. Returns null only when no Activity item exists.
    /// </summary>
    public CSDatabase.ItemInfo GetApIem()
    {
        foreach (KeyValuePair<string, CSDatabase.ItemInfo> kvp in m_itemTable)
        {
            if (kvp.Value.m_effectCode == CSDatabase.ItemEffectCode.Activity &&
                kvp.Value.Amount > 0)
            {
                return kvp.Value;
            }
        }
        foreach (KeyValuePair<string, CSDatabase.ItemInfo> kvp in m_itemTable)
        {
            if (kvp.Value.m_effectCode == CSDatabase.ItemEffectCode.Activity)
            {
                return kvp.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// Zeroes held amounts on every item and leaves the definitions loaded from item_info in place,
    /// so lookups keep working after the reset.
    /// </summary>
    public void ClearItemData()
    {
        foreach (KeyValuePair<string, CSDatabase.ItemInfo> kvp in m_itemTable)
        {
            kvp.Value.Amount = 0;
        }
    }
    /// <summary>
    /// Returns the first PassTicket item in enumeration order, or null when the table has none.
    /// </summary>
    public CSDatabase.ItemInfo GetPassTicket()
    {
        foreach (KeyValuePair<string, CSDatabase.ItemInfo> kvp in m_itemTable)
        {
            if (kvp.Value.m_effectCode == CSDatabase.ItemEffectCode.PassTicket)
            {
                return kvp.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// Parsed items are first collected into a list, sorted with SkillDoingComparer, and only then
    /// merged into m_itemTable. Existing ids are overwritten, so reloading replaces entries rather
    /// than failing on duplicate keys.
    /// </summary>
    private void LoadItemInfoData()
    {
        string itemInfoString = LoadTextData("item_info", string.Empty, true);
        ArrayList itemInfos = new ArrayList();
        this.ParseTextData(itemInfoString, delegate(string[] fields)
        {
            // Fields 0 through 7 are required, and a shorter row is logged and skipped. Fields 8
            // (source text) and 9 (buff list) are optional.
            if (fields.Length < 8)
            {
                Debug.Log("There are not enough fields in item_info");
                return;
            }
            CSDatabase.ItemInfo itemInfo = new CSDatabase.ItemInfo();
            itemInfo.m_id = fields[0];
            itemInfo.m_name = CSLocalization.Get(fields[1]);
            itemInfo.m_description = CSLocalization.Get(fields[2]);
            // Field 3 is a JSON object. Each "LV" entry enumerated before the effect entry sets
            // m_lv. The first non-LV key sets the effect code and ends the loop via the break
            // below, so any later keys are not read.
            foreach (DictionaryEntry effectEntry in ((Hashtable)MiniJSON.jsonDecode(fields[3])))
            {
                string key = effectEntry.Key.ToString();
                if (!(key == "LV"))
                {
                    // The key text is parsed as an integer and cast straight to ItemEffectCode,
                    // which decides how the entry's value is interpreted.
                    itemInfo.m_effectCode = (CSDatabase.ItemEffectCode)int.Parse(key);
                    if (itemInfo.m_effectCode == CSDatabase.ItemEffectCode.Components)
                    {
                        itemInfo.m_attrValue = new CSDatabase.AttrValue();
                        // Each pair in the Components object overwrites m_key and m_value, so only
                        // the last pair enumerated is kept.
                        foreach (DictionaryEntry attrEntry in (Hashtable)effectEntry.Value)
                        {
                            itemInfo.m_attrValue.m_key = int.Parse(attrEntry.Key.ToString());
                            itemInfo.m_attrValue.m_value = int.Parse(attrEntry.Value.ToString());
                        }
                    }
                    else if (itemInfo.m_effectCode == CSDatabase.ItemEffectCode.Blueprint)
                    {
                        // Blueprint values are an object with optional "id", "slot" (array of
                        // material ids) and "gcoin". The slot strings are what
                        // GetItemOfBlueprintByMaterial compares against.
                        itemInfo.m_BlueprintEquip = new CSDatabase.ItemInfo.BlueprintEquip();
                        Hashtable hashtable = (Hashtable)effectEntry.Value;
                        if (hashtable.ContainsKey("id"))
                        {
                            itemInfo.m_BlueprintEquip.m_id = hashtable["id"].ToString();
                        }
                        if (hashtable.ContainsKey("slot"))
                        {
                            ArrayList materials = (ArrayList)hashtable["slot"];
                            for (int k = 0; k < materials.Count; k++)
                            {
                                itemInfo.m_BlueprintEquip.m_material.Add(materials[k].ToString());
                            }
                        }
                        if (hashtable.ContainsKey("gcoin"))
                        {
                            itemInfo.m_BlueprintEquip.m_gcoin = int.Parse(hashtable["gcoin"].ToString());
                        }
                    }
                    else if (itemInfo.m_effectCode != CSDatabase.ItemEffectCode.Fukubukuro)
                    {
                        itemInfo.m_effectValue = int.Parse(effectEntry.Value.ToString());
                    }
                    break;
                }
                itemInfo.m_lv = int.Parse(effectEntry.Value.ToString());
            }
            itemInfo.m_buyPrice = new List<int>();
            // Field 4 is a JSON object whose keys are discarded and whose values become the price
            // list in Hashtable enumeration order. For example, {"a":100,"b":5} yields two prices,
            // 100 and 5, in no guaranteed order.
            foreach (DictionaryEntry priceEntry in ((Hashtable)MiniJSON.jsonDecode(fields[4])))
            {
                itemInfo.m_buyPrice.Add(int.Parse(priceEntry.Value.ToString()));
            }
            itemInfo.m_sellPrice = int.Parse(fields[5]);
            itemInfo.m_icon = fields[6];
            // A missing icon is only logged; the item is still added.
            if (itemInfo.m_icon == null || itemInfo.m_icon == string.Empty)
            {
                Debug.Log("Item " + itemInfo.m_id + " icon is null");
            }
            itemInfo.Quality = int.Parse(fields[7]);
            if (fields.Length > 8)
            {
                itemInfo.m_fromWhere = fields[8];
            }
            // Field 9 is a JSON array of integer arrays. For example, [[1,20],[2,5]] becomes two
            // lists, {1,20} and {2,5}. Any entry here makes the item appear in
            // GetItemOfBuffProperty.
            if (fields.Length > 9 && !string.IsNullOrEmpty(fields[9]))
            {
                ArrayList buffProperties = (ArrayList)MiniJSON.jsonDecode(fields[9]);
                foreach (object buffProperty in buffProperties)
                {
                    ArrayList buffValues = (ArrayList)buffProperty;
                    List<int> list = new List<int>();
                    foreach (object buffValue in buffValues)
                    {
                        list.Add(int.Parse(buffValue.ToString()));
                    }
                    itemInfo.m_BuffProperty.Add(list);
                }
            }
            itemInfos.Add(itemInfo);
        });
        // Because entries are inserted in sorted order and later ones replace earlier ones, a
        // duplicate id within the file resolves to whichever row the comparer places last.
        itemInfos.Sort(new CSDatabase.SkillDoingComparer());
        foreach (object obj in itemInfos)
        {
            CSDatabase.ItemInfo itemInfo = (CSDatabase.ItemInfo)obj;
            if (this.m_itemTable.ContainsKey(itemInfo.m_id))
            {
                this.m_itemTable[itemInfo.m_id] = itemInfo;
            }
            else
            {
                this.m_itemTable.Add(itemInfo.m_id, itemInfo);
            }
        }
        // The check covers the whole table, so entries kept from an earlier load would hide an
        // empty file. The event is sent only if the analytics instance exists, but the warning and
        // the error flag are always set.
        if (this.m_itemTable.Count == 0)
        {
            if (CSTalkingData.s_instance != null)
            {
                CSTalkingData.s_instance.OnEvent("資料錯誤", "txt", "item_info");
            }
            Debug.LogWarning("資料錯誤txt item_info");
            s_IsDataError = true;
        }
    }
    #endregion

    #region logisticsdata
    /// <summary>
    /// Finds the equipment definition in whichever type table holds the id, copies the server state
    /// into it through Set, and marks Amount as 1. The same object is then stored in
    /// m_logisticsOwn, so the owned map and the database share instances. An unknown id is only
    /// logged.
    /// </summary>
    public void SetLogisticsOwn(CSRespondData.Equip equip)
    {
        CSDatabase.LogisticsInfo logisticsInfoById = this.GetLogisticsInfoById(equip.id);
        if (logisticsInfoById != null)
        {
            logisticsInfoById.Set(equip);
            logisticsInfoById.Amount = 1;
            if (!this.m_logisticsOwn.ContainsKey(logisticsInfoById.m_id))
            {
                this.m_logisticsOwn.Add(logisticsInfoById.m_id, logisticsInfoById);
            }
            else
            {
                this.m_logisticsOwn[logisticsInfoById.m_id] = logisticsInfoById;
            }
        }
        else
        {
            Debug.Log(equip.id + "not found");
        }
    }

    /// <summary>
    /// Empties only the owned map. The definitions keep their levels and owned flags until
    /// ClearLogisticsDatabase resets them.
    /// </summary>
    public void ClearLogisticsOwn()
    {
        this.m_logisticsOwn.Clear();
    }

    /// <summary>
    /// Resets every definition in all type tables to level 0, quality 1, not owned and amount 0.
    /// Slot is rebuilt as exactly six empty strings rather than simply cleared, and m_prop is
    /// emptied.
    /// </summary>
    public void ClearLogisticsDatabase()
    {
        foreach (KeyValuePair<CSDatabase.LogisticsType, CSDatabase.LogisticsTable> tableKvp in this.m_logisticsDatabase)
        {
            foreach (KeyValuePair<string, CSDatabase.LogisticsInfo> infoKvp in tableKvp.Value)
            {
                infoKvp.Value.m_lv = 0;
                infoKvp.Value.Quality = 1;
                infoKvp.Value.m_currentOwn = false;
                infoKvp.Value.Amount = 0;
                infoKvp.Value.Slot.Clear();
                for (int i = 0; i < 6; i++)
                {
                    infoKvp.Value.Slot.Add(string.Empty);
                }
                infoKvp.Value.m_prop.Clear();
            }
        }
    }

    /// <summary>
    /// Returns true only when the level is below CSGlobalScript.s_MaxStarCount, the fragment named
    /// by m_CombineFrom exists, the level is below that fragment's m_starMaxLv, and the fragment
    /// amount covers the cost. Owned equipment costs m_condition[m_lv]; unowned equipment costs
    /// m_condition[0]. For example, owned at level 2 with conditions [10,20,40] needs 40 fragments,
    /// so 35 held returns false.
    /// </summary>
    public bool CheckStarUp(CSDatabase.LogisticsInfo logisticsInfo)
    {
        if (logisticsInfo.m_lv < CSGlobalScript.s_MaxStarCount)
        {
            CSDatabase.FragmentInfo fragmentInfoById = this.GetFragmentInfoById(logisticsInfo.m_CombineFrom);
            if (fragmentInfoById == null)
            {
                return false;
            }
            int num = 1;
            if (logisticsInfo.m_currentOwn)
            {
                // m_condition is indexed before the m_starMaxLv check below, so it must have an
                // entry at the current level.
                num = fragmentInfoById.m_condition[logisticsInfo.m_lv];
            }
            else
            {
                num = fragmentInfoById.m_condition[0];
            }
            if (logisticsInfo.m_lv >= fragmentInfoById.m_starMaxLv)
            {
                return false;
            }
            if (fragmentInfoById.Amount >= num)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Reads the first value of the m_levelAddition row for m_lv - 1. Level 0 or below clamps to
    /// row 0, and a level past the last row yields 0. With the five rows built by
    /// LoadLogisticsInfoData, level 3 reads row 2, and level 6 returns 0. A null argument also
    /// returns 0.
    /// </summary>
    public float CalculateLogisticsValue(CSDatabase.LogisticsInfo _LogisticsInfo)
    {
        float result = 0f;
        if (_LogisticsInfo != null)
        {
            int num = _LogisticsInfo.m_lv - 1;
            if (num < _LogisticsInfo.m_levelAddition.Count)
            {
                if (num < 0)
                {
                    num = 0;
                }
                if (_LogisticsInfo.m_levelAddition[num].Count > 0)
                {
                    result = _LogisticsInfo.m_levelAddition[num][0];
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Ensures a table exists for each of the five logistics types and can run repeatedly without
    /// replacing existing tables. No table is created for LogisticsType.None, so rows whose id
    /// prefix maps to None are rejected at load time.
    /// </summary>
    private void CreateLogisticsDatabase()
    {
        if (!this.m_logisticsDatabase.ContainsKey(CSDatabase.LogisticsType.Trainer))
        {
            this.m_logisticsDatabase.Add(CSDatabase.LogisticsType.Trainer, new CSDatabase.LogisticsTable());
        }
        if (!this.m_logisticsDatabase.ContainsKey(CSDatabase.LogisticsType.ProtectionStaff))
        {
            this.m_logisticsDatabase.Add(CSDatabase.LogisticsType.ProtectionStaff, new CSDatabase.LogisticsTable());
        }
        if (!this.m_logisticsDatabase.ContainsKey(CSDatabase.LogisticsType.Cheerleading))
        {
            this.m_logisticsDatabase.Add(CSDatabase.LogisticsType.Cheerleading, new CSDatabase.LogisticsTable());
        }
        if (!this.m_logisticsDatabase.ContainsKey(CSDatabase.LogisticsType.FoldingStool))
        {
            this.m_logisticsDatabase.Add(CSDatabase.LogisticsType.FoldingStool, new CSDatabase.LogisticsTable());
        }
        if (!this.m_logisticsDatabase.ContainsKey(CSDatabase.LogisticsType.Mouthguard))
        {
            this.m_logisticsDatabase.Add(CSDatabase.LogisticsType.Mouthguard, new CSDatabase.LogisticsTable());
        }
    }

    /// <summary>
    /// Searches the type tables in turn and returns the first match. Null or empty ids return null
    /// without searching.
    /// </summary>
    public CSDatabase.LogisticsInfo GetLogisticsInfoById(string id)
    {
        if (!string.IsNullOrEmpty(id))
        {
            foreach (CSDatabase.LogisticsTable logisticsTable in this.m_logisticsDatabase.Values)
            {
                if (logisticsTable.ContainsKey(id))
                {
                    return logisticsTable[id];
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Returns the live dictionary, so callers who modify it change the shared database.
    /// </summary>
    public CSDatabase.LogisticsDatabase GetLogisticsTable()
    {
        return this.m_logisticsDatabase;
    }

    /// <summary>
    /// id must be non-null, because Dictionary.ContainsKey throws on a null key.
    /// </summary>
    public CSDatabase.LogisticsInfo GetLogisticsOwn(string id)
    {
        if (!this.m_logisticsOwn.ContainsKey(id))
        {
            return null;
        }
        return this.m_logisticsOwn[id];
    }

    /// <summary>
    /// Returns null rather than an empty map when nothing is owned, so callers must null-check the
    /// result.
    /// </summary>
    public CSDatabase.LogisticsOwn GetLogisticsInfoOwn()
    {
        if (this.m_logisticsOwn.Count == 0)
        {
            return null;
        }
        return this.m_logisticsOwn;
    }

    public CSDatabase.LogisticsTable GetLogisticsTableByType(CSDatabase.LogisticsType logisticsType)
    {
        if (this.m_logisticsDatabase.ContainsKey(logisticsType))
        {
            return this.m_logisticsDatabase[logisticsType];
        }
        return null;
    }

    /// <summary>
    /// Maps the first four characters of the id to a type: 0401 Trainer, 0402 ProtectionStaff, 0403
    /// Cheerleading, 0404 Mouthguard, 0405 FoldingStool. For example, "0403xx" gives Cheerleading.
    /// Null, empty, "0" and unlisted prefixes give None. Any other id shorter than four characters
    /// makes Substring throw.
    /// </summary>
    public CSDatabase.LogisticsType GetLogisticsTypeById(string id)
    {
        if (!string.IsNullOrEmpty(id) && id != "0")
        {
            string prefix = id.Substring(0, 4);
            if (prefix != null)
            {
                if (prefix == "0401")
                {
                    return CSDatabase.LogisticsType.Trainer;
                }
                if (prefix == "0402")
                {
                    return CSDatabase.LogisticsType.ProtectionStaff;
                }
                if (prefix == "0403")
                {
                    return CSDatabase.LogisticsType.Cheerleading;
                }
                if (prefix == "0404")
                {
                    return CSDatabase.LogisticsType.Mouthguard;
                }
                if (prefix == "0405")
                {
                    return CSDatabase.LogisticsType.FoldingStool;
                }
            }
        }
        return CSDatabase.LogisticsType.None;
    }

    /// <summary>
    /// Rows need at least 15 fields. A shorter row sets m_LoadEquipInfoSuccess to false and is
    /// skipped. Fields 31 and 33 are optional, and the remaining fields past 14 are not read here.
    /// </summary>
    public void LoadLogisticsInfoData()
    {
        string logisticsString = LoadTextData("equip_info", string.Empty, true);
        ParseTextData(logisticsString, delegate(string[] fields)
        {
            if (fields.Length < 15)
            {
                this.m_LoadEquipInfoSuccess = false;
                Debug.Log("There are not enough fields in equip_info");
                return;
            }
            CSDatabase.LogisticsInfo logisticsInfo = new CSDatabase.LogisticsInfo();
            string text = fields[0];
            // A leading '-' is stripped from the stored id and marks the entry with m_dontOpen.
            if (text[0] == '-')
            {
                logisticsInfo.m_id = text.Substring(1);
                logisticsInfo.m_dontOpen = true;
            }
            else
            {
                logisticsInfo.m_id = text;
                logisticsInfo.m_dontOpen = false;
            }
            // Rows whose first field does not begin with "04" are dropped before anything else is
            // parsed.
            if (text.Substring(0, 2) != "04")
            {
                return;
            }
            logisticsInfo.m_name = CSLocalization.Get(fields[1]);
            logisticsInfo.m_levelAddition = new List<List<float>>();
            // Fields 2 to 6 are five JSON number arrays, one row per level. For example, "[5,0.5]"
            // becomes {5, 0.5}. The first value of each row is what CalculateLogisticsValue and
            // GetLogisticDescription display.
            for (int i = 2; i <= 6; i++)
            {
                List<float> list = new List<float>();
                ArrayList arrayList = (ArrayList)MiniJSON.jsonDecode(fields[i]);
                foreach (object obj in arrayList)
                {
                    list.Add(float.Parse(obj.ToString()));
                }
                logisticsInfo.m_levelAddition.Add(list);
            }
            logisticsInfo.m_sellPrice = int.Parse(fields[7]);
            logisticsInfo.m_buyPrice = new List<int>();
            // Field 8 is a JSON object whose values alone form the buy price list, in Hashtable
            // enumeration order.
            foreach (DictionaryEntry dictionaryEntry in ((Hashtable)MiniJSON.jsonDecode(fields[8])))
            {
                logisticsInfo.m_buyPrice.Add(int.Parse(dictionaryEntry.Value.ToString()));
            }
            logisticsInfo.m_description = CSLocalization.Get(fields[9]);
            logisticsInfo.m_equippedLevel = int.Parse(fields[10]);
            logisticsInfo.m_suitId = fields[11];
            logisticsInfo.m_icon = fields[12];
            logisticsInfo.m_model = fields[13];
            logisticsInfo.Quality = int.Parse(fields[14]);
            if (fields.Length > 31)
            {
                logisticsInfo.m_fromWhere = fields[31];
            }
            // The type comes from the id prefix through GetLogisticsTypeById, so the id must be at
            // least four characters.
            logisticsInfo.m_type = this.GetLogisticsTypeById(logisticsInfo.m_id);
            if (fields.Length > 33)
            {
                logisticsInfo.m_ToFragmentAmount = int.Parse(fields[33]);
            }
            // m_LoadLogisticsInfoSuccess reflects only the most recent row that reached this
            // point. Dictionary.Add throws on an id already present in that type table, so ids
            // must be unique and the table must not already be loaded.
            if (this.m_logisticsDatabase.ContainsKey(logisticsInfo.m_type))
            {
                this.m_LoadLogisticsInfoSuccess = true;
                this.m_logisticsDatabase[logisticsInfo.m_type].Add(logisticsInfo.m_id, logisticsInfo);
            }
            else
            {
                this.m_LoadLogisticsInfoSuccess = false;
                Debug.Log(string.Concat(new object[]
                {
                    "(id:",
                    logisticsInfo.m_id,
                    " name:",
                    logisticsInfo.m_name,
                    ")",
                    logisticsInfo.m_type,
                    "'s inventory table doesn't exist!"
                }));
            }
        });
        // After parsing, the first empty type table found triggers the data-error report and stops
        // the check for the remaining tables.
        foreach (KeyValuePair<CSDatabase.LogisticsType, CSDatabase.LogisticsTable> keyValuePair in this.m_logisticsDatabase)
        {
            if (keyValuePair.Value.Count == 0)
            {
                if (CSTalkingData.s_instance != null)
                {
                    CSTalkingData.s_instance.OnEvent("資料錯誤", "txt", "equip_info - logistics");
                }
                Debug.LogWarning("資料錯誤txt equip_info-logistics");
                s_IsDataError = true;
                return;
            }
        }
    }

    /// <summary>
    /// Picks a localized template by equipment type and replaces every "##" in it with the level
    /// value, worked out the same way as CalculateLogisticsValue. For example, level 2 with row 1
    /// equal to [15] substitutes "15". A null info or an id of type None returns an empty string.
    /// </summary>
    public string GetLogisticDescription(CSDatabase.LogisticsInfo info)
    {
        if (info == null)
        {
            return string.Empty;
        }
        CSDatabase.LogisticsType logisticsTypeById = this.GetLogisticsTypeById(info.m_id);
        if (logisticsTypeById == CSDatabase.LogisticsType.None)
        {
            return string.Empty;
        }
        string text = string.Empty;
        switch (logisticsTypeById)
        {
            case CSDatabase.LogisticsType.Trainer:
                text = Localization.Get("BoxHallAddExpWhenWin");
                break;
            case CSDatabase.LogisticsType.ProtectionStaff:
                text = Localization.Get("FallenTimeReduce");
                break;
            case CSDatabase.LogisticsType.Cheerleading:
                text = Localization.Get("BoxerExpAdd");
                break;
            case CSDatabase.LogisticsType.Mouthguard:
                text = Localization.Get("ReduceEnemySuperAttack");
                break;
            case CSDatabase.LogisticsType.FoldingStool:
                text = Localization.Get("RecoverResistPointAfterTurn");
                break;
        }
        int index = info.m_lv - 1;
        float num = 0f;
        if (index < info.m_levelAddition.Count)
        {
            if (index < 0)
            {
                index = 0;
            }
            if (info.m_levelAddition[index].Count > 0)
            {
                num = info.m_levelAddition[index][0];
            }
        }
        return text.Replace("##", num.ToString());
    }
    #endregion

    #region messageinfo
    private void LoadMessageInfoData()
    {
        string inStr = LoadTextData("message_info", "UrlFile", true);
        UnityEngine.Debug.LogWarning("message_info DATA " + inStr);
        // Freshly loaded text is cached in PlayerPrefs key "b". The cached copy is parsed only
        // when the freshly loaded text is empty.
        if (!string.IsNullOrEmpty(inStr) || !PlayerPrefs.HasKey("b"))
        {
            PlayerPrefs.SetString("b", inStr);
        }
        else
        {
            inStr = PlayerPrefs.GetString("b");
        }
        // There is no field-count check, so each row must have at least three fields. A fourth
        // field, if present, is the picture name.
        this.ParseTextData(inStr, delegate(string[] fields)
        {
            CSDatabase.MessageInfo messageInfo = new CSDatabase.MessageInfo();
            messageInfo.m_id = fields[0];
            messageInfo.m_type = (CSDatabase.MessageInfoType)int.Parse(fields[1]);
            messageInfo.m_content = CSLocalization.Get(fields[2]);
            if (fields.Length > 3)
            {
                messageInfo.m_picture = fields[3];
            }
            // The per-type dictionary is created before validation, so a type whose only rows are
            // rejected still exists, and it is empty.
            if (!this.m_messageTable.ContainsKey(messageInfo.m_type))
            {
                this.m_messageTable.Add(messageInfo.m_type, new Dictionary<string, CSDatabase.MessageInfo>());
            }
            // Loading messages without a picture are logged and not stored. Any other duplicate id
            // replaces the earlier entry.
            if (messageInfo.m_type == CSDatabase.MessageInfoType.Loading && string.IsNullOrEmpty(messageInfo.m_picture))
            {
                Debug.LogWarning("message_info " + messageInfo.m_id + " pic is null");
            }
            else if (this.m_messageTable[messageInfo.m_type].ContainsKey(messageInfo.m_id))
            {
                this.m_messageTable[messageInfo.m_type][messageInfo.m_id] = messageInfo;
            }
            else
            {
                this.m_messageTable[messageInfo.m_type].Add(messageInfo.m_id, messageInfo);
            }
        });
    }

    /// <summary>
    /// Both branches return the table field, so the result is null only when that field is null.
    /// </summary>
    public CSDatabase.MessageTable GetMessageTable()
    {
        if (this.m_messageTable != null)
        {
            return this.m_messageTable;
        }
        return null;
    }

    public CSDatabase.MessageInfo GetMessageInfoById(CSDatabase.MessageInfoType type, string id)
    {
        if (!this.m_messageTable.ContainsKey(type))
        {
            return null;
        }
        if (!this.m_messageTable[type].ContainsKey(id))
        {
            return null;
        }
        return this.m_messageTable[type][id];
    }

    /// <summary>
    /// Draws an index with the integer overload of Random.Range, whose upper bound is exclusive,
    /// then walks the dictionary to that position. For example, three entries give an index of 0, 1
    /// or 2. An empty dictionary draws 0, the loop never runs, and the method returns null, as it
    /// does for an unknown type.
    /// </summary>
    public CSDatabase.MessageInfo GetRandomMessageInfo(CSDatabase.MessageInfoType type)
    {
        if (!this.m_messageTable.ContainsKey(type))
        {
            return null;
        }
        Dictionary<string, CSDatabase.MessageInfo> dictionary = this.m_messageTable[type];
        int num = 0;
        int index = UnityEngine.Random.Range(0, dictionary.Count);
        foreach (KeyValuePair<string, CSDatabase.MessageInfo> kvp in dictionary)
        {
            if (num == index)
            {
                return kvp.Value;
            }
            num++;
        }
        return null;
    }
    #endregion

    #region missionInfo
    /// <summary>
    /// Puts every mission back to Doing with zero progress; mission definitions are kept.
    /// </summary>
    public void ClearMission()
    {
        foreach (KeyValuePair<string, CSDatabase.MissionInfo> kvp in this.m_MissionTable)
        {
            kvp.Value.m_State = CSDatabase.MissionState.Doing;
            kvp.Value.m_finishAmount = 0;
        }
    }

    public CSDatabase.MissionTable GetMissionTable()
    {
        return this.m_MissionTable;
    }

    /// <summary>
    /// Returns an untyped ArrayList of MissionInfo objects, so callers must cast each element.
    /// </summary>
    public ArrayList GetMissionByCycleType(CSDatabase.MissionCycleType Type)
    {
        ArrayList arrayList = new ArrayList();
        foreach (KeyValuePair<string, CSDatabase.MissionInfo> kvp in this.m_MissionTable)
        {
            if (kvp.Value.m_cycle == Type)
            {
                arrayList.Add(kvp.Value);
            }
        }
        return arrayList;
    }

    public ArrayList GetMissionByType(CSDatabase.MissionType Type)
    {
        ArrayList arrayList = new ArrayList();
        foreach (KeyValuePair<string, CSDatabase.MissionInfo> kvp in this.m_MissionTable)
        {
            if (kvp.Value.m_targetType == Type)
            {
                arrayList.Add(kvp.Value);
            }
        }
        return arrayList;
    }

    public CSDatabase.MissionInfo GetMissionInfoById(string id)
    {
        if (this.m_MissionTable.ContainsKey(id))
        {
            return this.m_MissionTable[id];
        }
        return null;
    }

    /// <summary>
    /// Returns the first mission with this target id regardless of target type. GetMissionInfo
    /// below also matches the type.
    /// </summary>
    public CSDatabase.MissionInfo GetMissionInfoByTargetId(int targetId)
    {
        foreach (KeyValuePair<string, CSDatabase.MissionInfo> kvp in this.m_MissionTable)
        {
            if (kvp.Value.m_targetId == targetId)
            {
                return kvp.Value;
            }
        }
        return null;
    }

    public CSDatabase.MissionInfo GetMissionInfo(CSDatabase.MissionType type, int target)
    {
        foreach (KeyValuePair<string, CSDatabase.MissionInfo> kvp in this.m_MissionTable)
        {
            if (kvp.Value.m_targetType == type && kvp.Value.m_targetId == target)
            {
                return kvp.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// True when any finished mission is still claimable. Finished Daily missions are ignored while
    /// the MissionDaily lock is active, and finished Mission-cycle missions while the EquipGloves
    /// lock is active. Finished missions of other cycles always count.
    /// </summary>
    public bool IsMissionFinish()
    {
        foreach (KeyValuePair<string, CSDatabase.MissionInfo> kvp in this.m_MissionTable)
        {
            if (kvp.Value.m_State == CSDatabase.MissionState.Finish)
            {
                if (kvp.Value.m_cycle == CSDatabase.MissionCycleType.Daily && instance.GetLockResult(CSDatabase.LockType.MissionDaily, false))
                {
                    continue;
                }
                if (kvp.Value.m_cycle == CSDatabase.MissionCycleType.Mission && instance.GetLockResult(CSDatabase.LockType.EquipGloves, false))
                {
                    continue;
                }
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same rule restricted to one cycle. Because the lock depends only on Type, the first finished
    /// mission either returns true or every mission of that cycle is skipped.
    /// </summary>
    public bool IsMissionFinish(CSDatabase.MissionCycleType Type)
    {
        foreach (KeyValuePair<string, CSDatabase.MissionInfo> kvp in this.m_MissionTable)
        {
            if (kvp.Value.m_cycle == Type && kvp.Value.m_State == CSDatabase.MissionState.Finish)
            {
                if (Type == CSDatabase.MissionCycleType.Daily && instance.GetLockResult(CSDatabase.LockType.MissionDaily, false))
                {
                    continue;
                }
                if (Type == CSDatabase.MissionCycleType.Mission && instance.GetLockResult(CSDatabase.LockType.EquipGloves, false))
                {
                    continue;
                }
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// State is cast to MissionState without a range check. The updated mission is returned, or
    /// null when the id is unknown.
    /// </summary>
    public CSDatabase.MissionInfo SetMissionData(string ID, int State, int Times)
    {
        CSDatabase.MissionInfo missionInfoById = this.GetMissionInfoById(ID);
        if (missionInfoById != null)
        {
            missionInfoById.m_State = (CSDatabase.MissionState)State;
            missionInfoById.m_finishAmount = Times;
        }
        else
        {
            Debug.Log("cannot found mission id " + ID);
        }
        return missionInfoById;
    }

    public void SetMissionState(string ID, int State)
    {
        CSDatabase.MissionInfo missionInfoById = this.GetMissionInfoById(ID);
        if (missionInfoById != null)
        {
            missionInfoById.m_State = (CSDatabase.MissionState)State;
        }
        else
        {
            Debug.Log("cannot found mission id " + ID);
        }
    }

    /// <summary>
    /// Fields 5 and 7 are indexed directly, so every row needs at least eight fields; other fields
    /// go through the CSCommonFunctionScript helpers. Dictionary.Add throws on a duplicate mission
    /// id or when this method runs a second time. Mission picture data is loaded only at the end of
    /// this method.
    /// </summary>
    private void LoadMissionData()
    {
        string missionDataString = LoadTextData("mission_info", string.Empty, true);
        ParseTextData(missionDataString, delegate(string[] fields)
        {
            CSDatabase.MissionInfo missionInfo = new CSDatabase.MissionInfo();
            missionInfo.m_id = CSCommonFunctionScript.GetStringData(fields, 0);
            missionInfo.m_name = CSLocalization.Get(CSCommonFunctionScript.GetStringData(fields, 1));
            missionInfo.m_description = CSLocalization.Get(CSCommonFunctionScript.GetStringData(fields, 2));
            missionInfo.m_cycle = (CSDatabase.MissionCycleType)CSCommonFunctionScript.GetIntData(fields, 3, string.Empty);
            missionInfo.m_targetType = (CSDatabase.MissionType)CSCommonFunctionScript.GetIntData(fields, 4, string.Empty);
            // An empty target cell means target 0.
            if (fields[5] == string.Empty)
            {
                missionInfo.m_targetId = 0;
            }
            else
            {
                missionInfo.m_targetId = CSCommonFunctionScript.GetIntData(fields, 5, string.Empty);
            }
            missionInfo.m_targetAmount = CSCommonFunctionScript.GetIntData(fields, 6, string.Empty);
            missionInfo.m_reward = new List<CSDatabase.RewardInfo>();
            if (fields[7] != null && fields[7] != string.Empty)
            {
                ArrayList rewards = new ArrayList();
                // Field 7 is a JSON object mapping reward id to amount. Rewards are built first
                // and then ordered with the "exp" reward ahead of all others. For example,
                // {"coin":100,"exp":50} becomes [exp 50, coin 100], and the non-exp rewards follow
                // in Hashtable order.
                foreach (object rewardEntry in ((Hashtable)MiniJSON.jsonDecode(fields[7])))
                {
                    DictionaryEntry dictionaryEntry = (DictionaryEntry)rewardEntry;
                    rewards.Add(NewRewardInfo(dictionaryEntry.Key.ToString(), int.Parse(dictionaryEntry.Value.ToString()), string.Empty, 0));
                }
                foreach (object reward in rewards)
                {
                    CSDatabase.RewardInfo rewardInfo = (CSDatabase.RewardInfo)reward;
                    if (rewardInfo.m_ID == "exp")
                    {
                        missionInfo.m_reward.Add(rewardInfo);
                    }
                }
                foreach (object reward in rewards)
                {
                    CSDatabase.RewardInfo rewardInfo = (CSDatabase.RewardInfo)reward;
                    if (rewardInfo.m_ID != "exp")
                    {
                        missionInfo.m_reward.Add(rewardInfo);
                    }
                }
            }
            missionInfo.m_preProcedureID = CSCommonFunctionScript.GetStringData(fields, 8);
            this.m_MissionTable.Add(missionInfo.m_id, missionInfo);
        });
        LoadMissionTypePicData();
    }

    /// <summary>
    /// Builds the lookup key from the numeric target type. For CollectionEquip it appends "_0" and
    /// the target id, so type value 7 with target 3 gives "7_03", and target 12 gives "7_012"
    /// because the zero is always added. Returns null when no picture row uses that key.
    /// </summary>
    public CSDatabase.MissionTypePic GetMissionTypePicByMission(CSDatabase.MissionInfo Data)
    {
        string key = ((int)Data.m_targetType).ToString();
        if (Data.m_targetType == CSDatabase.MissionType.CollectionEquip)
        {
            key = key + "_0" + Data.m_targetId.ToString();
        }
        if (!this.m_MissionTypePicTable.ContainsKey(key))
        {
            return null;
        }
        return this.m_MissionTypePicTable[key];
    }

    /// <summary>
    /// Each row's first field is its key, and Dictionary.Add throws if a key repeats.
    /// </summary>
    private void LoadMissionTypePicData()
    {
        string missionTypePicString = LoadTextData("mission_typepic", "Local", true);
        ParseTextData(missionTypePicString, delegate(string[] fields)
        {
            CSDatabase.MissionTypePic missionTypePic = new CSDatabase.MissionTypePic();
            missionTypePic.m_Type = CSCommonFunctionScript.GetStringData(fields, 0);
            missionTypePic.m_Description = CSCommonFunctionScript.GetStringData(fields, 1);
            missionTypePic.m_Item = CSCommonFunctionScript.GetIntData(fields, 2, string.Empty);
            missionTypePic.m_PicName = CSCommonFunctionScript.GetStringData(fields, 3);
            this.m_MissionTypePicTable.Add(missionTypePic.m_Type, missionTypePic);
        });
    }
    #endregion

    #region npcdata
    /// <summary>
    /// Each row adds at most one entry to each list, taking gloves from field 0, shoes from field 1
    /// and bikini from field 2, and skipping empty cells. The three lists can therefore differ in
    /// length. Each row needs at least three fields.
    /// </summary>
    private void LoadNpcEquipData()
    {
        string npcEquipDataString = LoadTextData("npc_equip", "UrlFile", true);
        ParseTextData(npcEquipDataString, delegate(string[] fields)
        {
            string item = fields[0];
            if (!string.IsNullOrEmpty(item))
            {
                m_NpcEquip_Gloves.Add(item);
            }
            item = fields[1];
            if (!string.IsNullOrEmpty(item))
            {
                m_NpcEquip_Shoes.Add(item);
            }
            item = fields[2];
            if (!string.IsNullOrEmpty(item))
            {
                m_NpcEquip_Bikini.Add(item);
            }
        });
    }

    /// <summary>
    /// Loads the NPC equipment lazily when the gloves list is empty, then picks one random entry
    /// from each list and returns them in the order gloves, shoes, bikini. All three lists must be
    /// non-empty, because indexing an empty list throws.
    /// </summary>
    public ArrayList GetNpcEquipRandom()
    {
        if (this.m_NpcEquip_Gloves.Count == 0)
        {
            this.LoadNpcEquipData();
        }
        ArrayList arrayList = new ArrayList();
        string str = this.m_NpcEquip_Gloves[UnityEngine.Random.Range(0, this.m_NpcEquip_Gloves.Count)];
        arrayList.Add(str);
        str = this.m_NpcEquip_Shoes[UnityEngine.Random.Range(0, this.m_NpcEquip_Shoes.Count)];
        arrayList.Add(str);
        str = this.m_NpcEquip_Bikini[UnityEngine.Random.Range(0, this.m_NpcEquip_Bikini.Count)];
        arrayList.Add(str);
        return arrayList;
    }

    public CSDatabase.NpcTable GetNpcTable()
    {
        return this.m_npcTable;
    }

    /// <summary>
    /// Returns null for a null, empty or unknown id instead of throwing.
    /// </summary>
    public CSDatabase.NpcInfo GetNpcInfoById(string id)
    {
        if (!string.IsNullOrEmpty(id) && this.m_npcTable.ContainsKey(id))
        {
            return this.m_npcTable[id];
        }
        return null;
    }
    #endregion
}
