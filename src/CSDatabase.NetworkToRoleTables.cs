/*
 * Builds the game's lookup tables from text data and answers queries on them. Each loader passes
 * its text through ParseTextData with a callback that turns one row's fields into an object (NPCs,
 * server entries, PVP rewards, roles, role interactions) and stores it in a shared dictionary or
 * list. LoadRoleInfoData must run before LoadRoleInteractiveData, because the interaction loader
 * reads the role count once before it parses anything. The passive-skill helpers read the current
 * player's role and level from CSDataCenter.m_PKRoleInfo, and the item-control methods change
 * amounts held in memory in CSDataCenter and the item, fragment, inventory and logistics records.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using System.Security.Cryptography;

/// <summary>
/// 資料來源是伺服器 => Server
/// 資料來源是本地數據 => Local
/// 本地端之前先存在的 => Resouece
/// </summary>

public partial class CSDatabase
{
    /// <summary>
    /// Each valid row becomes an NpcInfo stored in m_npcTable under its id. A later row with the
    /// same id replaces the earlier one. If nothing is stored, the failure is reported through
    /// CSTalkingData (when present) and s_IsDataError is set.
    /// </summary>
    void LoadNpcInfoData()
    {
        string szData = LoadTextData("npc_info", string.Empty, true);
        ParseTextData(szData, fields =>
        {
            // A row with fewer than nine fields is logged and skipped, so it never reaches
            // m_npcTable.
            if (fields.Length < 9)
            {
                Debug.Log("There are not enough fields in npc_info");
                return;
            }

            NpcInfo Data = new NpcInfo();
            // init runs before any field is assigned, so it cannot overwrite the values set below.
            Data.init();

            Data.m_id = fields[0];
            // Field 1 is used as a key for CSLocalization.Get, so the stored name is the localized
            // text.
            Data.m_name = CSLocalization.Get(fields[1]);

            string Key;
            // Field 2 is a JSON object of stats keyed by numeric strings. A missing key leaves
            // that stat at its default, and float.Parse throws on a non-numeric value. Keys 4 and
            // 5 map to spirit and vigor, the same mapping LoadRoleInfoData uses; only the order of
            // the lines differs.
            Hashtable ht = (Hashtable)MiniJSON.jsonDecode(fields[2]);
            Key = "1";
            if (ht.ContainsKey(Key)) Data.m_jab = float.Parse(ht[Key].ToString());
            Key = "2";
            if (ht.ContainsKey(Key)) Data.m_hook = float.Parse(ht[Key].ToString());
            Key = "3";
            if (ht.ContainsKey(Key)) Data.m_uppercut = float.Parse(ht[Key].ToString());
            Key = "5";
            if (ht.ContainsKey(Key)) Data.m_vigor = float.Parse(ht[Key].ToString());
            Key = "4";
            if (ht.ContainsKey(Key)) Data.m_spirit = float.Parse(ht[Key].ToString());

            Key = "6";
            if (ht.ContainsKey(Key)) Data.m_jabDefense = float.Parse(ht[Key].ToString());
            Key = "7";
            if (ht.ContainsKey(Key)) Data.m_hookDefense = float.Parse(ht[Key].ToString());
            Key = "8";
            if (ht.ContainsKey(Key)) Data.m_uppercutDefense = float.Parse(ht[Key].ToString());

            Key = "11";
            if (ht.ContainsKey(Key)) Data.m_jabSpeed = float.Parse(ht[Key].ToString());
            Key = "12";
            if (ht.ContainsKey(Key)) Data.m_hookSpeed = float.Parse(ht[Key].ToString());
            Key = "13";
            if (ht.ContainsKey(Key)) Data.m_uppercutSpeed = float.Parse(ht[Key].ToString());

            Key = "21";
            if (ht.ContainsKey(Key)) Data.m_critLv = float.Parse(ht[Key].ToString());
            Key = "22";
            if (ht.ContainsKey(Key)) Data.m_bloodReply = float.Parse(ht[Key].ToString());
            Key = "23";
            if (ht.ContainsKey(Key)) Data.m_cirtDamage = float.Parse(ht[Key].ToString());
            Key = "24";
            if (ht.ContainsKey(Key)) Data.m_bloodAddition = float.Parse(ht[Key].ToString());

            Data.m_faceId = fields[3];
            Data.m_skinId = fields[4];
            Data.m_breastId = fields[5];

            // Field 6 is a JSON array read at indexes 0 to 5, so it must have at least six
            // entries. A null entry leaves that slot as it was.
            ArrayList al = (ArrayList)MiniJSON.jsonDecode(fields[6]);
            for (int i = 0; i < 6; ++i)
            {
                if (al[i] != null)
                {
                    Data.m_equipIn[i] = al[i].ToString();
                    // For example, the array ["0","501",…] gives slot 0 an empty string and slot 1
                    // the id "501".
                    if (Data.m_equipIn[i] == "0") Data.m_equipIn[i] = string.Empty;   // 0為空
                }
            }

            // Fields 7 and 8 describe the two skills as JSON objects. When decoding gives null,
            // that skill slot is not created.
            ht = (Hashtable)MiniJSON.jsonDecode(fields[7]);
            if (ht != null)
            {
                Data.m_Skill[0] = new NpcInfo.Skill();
              
                Key = "id"; if (ht.ContainsKey(Key)) Data.m_Skill[0].m_Id = ht[Key].ToString();
                // TryParse writes straight into the skill field and sets it to 0 when the text is
                // not an integer, so a bad value zeroes that level instead of keeping an older
                // value.
                Key = "damage"; if (ht.ContainsKey(Key)) int.TryParse(ht[Key].ToString(), out Data.m_Skill[0].m_LvDamage);
                Key = "success"; if (ht.ContainsKey(Key)) int.TryParse(ht[Key].ToString(), out Data.m_Skill[0].m_LvSuccess);
                Key = "time"; if (ht.ContainsKey(Key)) int.TryParse(ht[Key].ToString(), out Data.m_Skill[0].m_LvTime);
                Key = "rage"; if (ht.ContainsKey(Key)) int.TryParse(ht[Key].ToString(), out Data.m_Skill[0].m_LvRage);
                Key = "blood"; if (ht.ContainsKey(Key)) int.TryParse(ht[Key].ToString(), out Data.m_Skill[0].m_LvBlood);
                
                ht = null;
            }

            ht = (Hashtable)MiniJSON.jsonDecode(fields[8]);
            if (ht != null)
            {
                Data.m_Skill[1] = new NpcInfo.Skill();

                Key = "id"; if (ht.ContainsKey(Key)) Data.m_Skill[1].m_Id = ht[Key].ToString();
                Key = "damage"; if (ht.ContainsKey(Key)) int.TryParse(ht[Key].ToString(), out Data.m_Skill[1].m_LvDamage);
                Key = "success"; if (ht.ContainsKey(Key)) int.TryParse(ht[Key].ToString(), out Data.m_Skill[1].m_LvSuccess);
                Key = "time"; if (ht.ContainsKey(Key)) int.TryParse(ht[Key].ToString(), out Data.m_Skill[1].m_LvTime);
                Key = "rage"; if (ht.ContainsKey(Key)) int.TryParse(ht[Key].ToString(), out Data.m_Skill[1].m_LvRage);
                Key = "blood"; if (ht.ContainsKey(Key)) int.TryParse(ht[Key].ToString(), out Data.m_Skill[1].m_LvBlood);
            }

            Data.m_sound = fields[9]; // SoundID
            // Field 10 is always added to m_skillBuff as one entry, even when it is empty.
            Data.m_skillBuff.Add(fields[10]); // Mask Engage Skill_buff

			// Fields 11 to 16 are optional. A shorter row leaves the head icon, frame, weakness
			// bonus and weakness lists at their defaults.
			if (fields.Length > 11) Data.m_headIcon = fields[11];          
            if (fields.Length > 12) Data.m_headFrame = fields[12];
            // If field 13 is not an integer, TryParse sets m_weaknessAddition to 0.
            if (fields.Length > 13) int.TryParse(fields[13], out Data.m_weaknessAddition);

            //任務類沒有 弱點
            if (fields.Length > 14 && !string.IsNullOrEmpty(fields[14]))
            {
                // Fields 14 to 16 are JSON arrays of ids. The Contains check drops repeats and
                // keeps the order in which each id first appears. For example, ["a","b","a"] gives
                // [a, b].
                ArrayList list = (ArrayList)MiniJSON.jsonDecode(fields[14]);
                if (list != null)
                {
                    for (int i = 0; i < list.Count; ++i)
                    {
                        if (!Data.m_weaknessEquip.Contains(list[i].ToString())) Data.m_weaknessEquip.Add(list[i].ToString());
                    }
                }
            }
            if (fields.Length > 15 && !string.IsNullOrEmpty(fields[15]))
            {
                ArrayList list = (ArrayList)MiniJSON.jsonDecode(fields[15]);
                if (list != null)
                {
                    for (int i = 0; i < list.Count; ++i)
                    {
                        if (!Data.m_weaknessRole.Contains(list[i].ToString())) Data.m_weaknessRole.Add(list[i].ToString());
                    }
                }
            }
            if (fields.Length > 16 && !string.IsNullOrEmpty(fields[16]))
            {
                ArrayList list = (ArrayList)MiniJSON.jsonDecode(fields[16]);
                if (list != null)
                {
                    for (int i = 0; i < list.Count; ++i)
                    {
                        if (!Data.m_weaknessSkill.Contains(list[i].ToString())) Data.m_weaknessSkill.Add(list[i].ToString());
                    }
                }
            }
          
            // The last row with a given id wins. This also lets a reload overwrite entries instead
            // of throwing on Add.
            if (m_npcTable.ContainsKey(Data.m_id))
            {
                m_npcTable[Data.m_id] = Data;
            }
            else
            {
                m_npcTable.Add(Data.m_id, Data);
            }
        });

        // An empty table after parsing counts as a data error, whether the text was missing or
        // every row was too short.
        if (m_npcTable.Count == 0)
        {
            // TD
            if (CSTalkingData.s_instance != null)
            {
                CSTalkingData.s_instance.OnEvent("資料錯誤", "txt", "npc_info");
            }

            Debug.LogWarning("資料錯誤txt npc_info");
            s_IsDataError = true;
        }
    }

    /// <summary>
    /// Plain get and set over m_NowNetwork, with no validation and no side effects.
    /// </summary>
    public CSNetwork NowNetwork
    {
        get { return m_NowNetwork; }
        set { m_NowNetwork = value; }
    }

    /// <summary>
    /// With order true, this returns m_NetworkOrder, which LoadNetworkInfoData sorts by descending
    /// m_Order. Otherwise it returns m_Network in file order. Both are the stored lists, so changes
    /// made by the caller change the database.
    /// </summary>
    public List<CSNetwork> GetNetworkList(bool order = false)
    {
        if (order) return m_NetworkOrder;
        else return m_Network;
    }


    /// <summary>
    /// Returns the entry with the highest m_Order. The strict comparison keeps the first of any
    /// tie, so orders 3, 5, 5 give the first entry with 5. An empty list gives null.
    /// </summary>
    public CSNetwork GetRecommendNetwork()
    {
        CSNetwork recommendNetwork = null;
        foreach (CSNetwork network in m_Network)
        {
            if (recommendNetwork == null) recommendNetwork = network;
            else if (network.m_Order > recommendNetwork.m_Order)
                recommendNetwork = network;
        }
        return recommendNetwork;
    }

    /// <summary>
    /// The maximum starts at 0, so an empty list or one where every order is zero or negative
    /// returns 0.
    /// </summary>
    public int GetMaxOrder()
    {
        int maxOrder = 0;
        foreach (CSNetwork network in m_Network)
        {
            if (network.m_Order > maxOrder)
                maxOrder = network.m_Order;
        }
        return maxOrder;
    }

    /// <summary>
    /// Linear search that returns the first entry with the matching ID, or null when none matches.
    /// </summary>
    public CSNetwork GetNetworkInfoDataByID(int ID)
    {
        foreach (CSNetwork n in m_Network)
            if (n.m_ID == ID)
                return n;
        return null;
    }

    /// <summary>
    /// Adds the same copy to both m_Network and m_NetworkOrder in the order given, so
    /// m_NetworkOrder is not re-sorted here. The argument list is cleared afterwards.
    /// </summary>
    void CloneNetwork(List<CSNetwork> _Network)
    {
        foreach(var item in _Network)
        {
            var network = item.Copy();
            m_Network.Add(network);
            m_NetworkOrder.Add(network);
        }

        _Network.Clear();
    }

    /// <summary>
    /// Server_Setting 讀檔
    /// </summary>
    public void LoadNetworkInfoData()
    {
        // Returns early once any server is loaded, so repeated calls do not add duplicate entries.
        if (m_Network.Count > 0) return;

            string szZipName = CSSceneManager.s_instance.m_NetworkFileName;
            // The file name comes from CSSceneManager.s_instance, so the scene manager must exist
            // before this runs.
            string szData = LoadTextData(szZipName, "Setting", false);
            List<CSNetwork> tempNetwork = new List<CSNetwork>();
            ParseTextData(szData, fields =>
            {
                CSNetwork Data = new CSNetwork();
                // int.Parse on fields 0, 2 and 9 throws on non-numeric text. Field 3 means a
                // connection only when it is exactly "1".
                Data.m_ID = int.Parse(fields[0]);
                Data.m_Name = fields[1];
                Data.m_Order = int.Parse(fields[2]);
                Data.m_Connection = fields[3] == "1" ? true : false;
                Data.m_IP = fields[4];
                Data.m_FileIP = fields[5];
                Data.m_FileIP = CSCommonFunctionScript.CheckURL(Data.m_FileIP);

                // Field 6 chooses the data source: "1" is Server, "2" is Zip, and any other value,
                // including empty, is Resource. Field 7 is not read.
                if(fields[6] == "1") Data.m_ResourcesDataType = CSSceneManager.ResourcesDataType.Server;
                else if (fields[6] == "2") Data.m_ResourcesDataType = CSSceneManager.ResourcesDataType.Zip;
                else Data.m_ResourcesDataType = CSSceneManager.ResourcesDataType.Resource;
                Data.m_UrlNews = fields[8];
                Data.m_Version = int.Parse(fields[9]);
                // Fields 10 to 15 are optional and keep their defaults when the row is shorter.
                if (fields.Length > 10)
                    Data.m_FileUrl = fields[10];
                if (fields.Length > 11)
                    Data.m_IapCallback_Android = fields[11];
                if (fields.Length > 12)
                    Data.m_IapCallback_Ios = fields[12];
                if (fields.Length > 13)
                    Data.m_ZipFileName = fields[13];
                if (fields.Length > 14)
                    Data.m_ZipFileURL = fields[14];
                // CheckURL runs on m_ZipFileURL whether or not field 14 was present.
                Data.m_ZipFileURL = CSCommonFunctionScript.CheckURL(Data.m_ZipFileURL);
                if (fields.Length > 15)
                    Data.m_DDMUrl = fields[15];

                // The same instance goes into m_Network and into the temporary list that feeds the
                // sort below.
                m_Network.Add(Data);
                tempNetwork.Add(Data);
            });

        // This is a selection sort. Each GetNowMax call removes the current largest entry, so
        // m_NetworkOrder comes out in descending m_Order. For example, orders 2, 7, 5 give 7, 5,
        // 2, and ties keep file order.
        while (tempNetwork.Count > 0)
        {
            m_NetworkOrder.Add(GetNowMax(tempNetwork));
        }

        // If the parse produced no servers, a localized error asking for a restart is displayed.
        if (m_NetworkOrder.Count == 0)
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Server List") + " Error !!\n" + Localization.Get("RestartGame"), 3f);
    }

    /// <summary>
    /// Returns the entry with the largest m_Order and removes it from tempList. Ties keep the
    /// earliest entry. A placeholder is returned only when tempList is empty.
    /// </summary>
    CSNetwork GetNowMax(List<CSNetwork> tempList)
    {
        CSNetwork max = tempList.Count > 0 ? tempList[0] : new CSNetwork();
        for (int i = 0; i < tempList.Count; ++i)
        {
            if (max.m_Order < tempList[i].m_Order)
                max = tempList[i];
        }
        // On an empty list the placeholder is not in the list, so Remove changes nothing.
        tempList.Remove(max);
        return max;
    }

    #region 獎勵
    /// <summary>
    /// Each row appends one reward band to m_PvpRewardData. The list is not cleared, so calling
    /// this twice stores every band twice.
    /// </summary>
    void LoadPVP_RewardData()
    {
        string szData = LoadTextData("pvp_reward_info", string.Empty, true);
        ParseTextData(szData, fields =>
        {
            CSPvpReward csPvpRewardData = new CSPvpReward();

            csPvpRewardData.m_RankMin = CSCommonFunctionScript.GetIntData(fields, 0, string.Empty);
            csPvpRewardData.m_RankMax = CSCommonFunctionScript.GetIntData(fields, 1, string.Empty);
            csPvpRewardData.m_Coin_General = CSCommonFunctionScript.GetIntData(fields, 2, string.Empty);
            csPvpRewardData.m_Coin_Virtual = CSCommonFunctionScript.GetIntData(fields, 3, string.Empty);
            csPvpRewardData.m_Coin_PVP = CSCommonFunctionScript.GetIntData(fields, 4, string.Empty);

            csPvpRewardData.m_ItemData = new List<RewardInfo>();
            // An empty field 5 means a band with no items. Otherwise it is a JSON object keyed by
            // item id, and each value is an object with an "amount" entry. Hashtable enumeration
            // order is unspecified, so m_ItemData may not follow the file's order.
            if (fields[5] != string.Empty)
                for (IDictionaryEnumerator ide = ((Hashtable)MiniJSON.jsonDecode(fields[5])).GetEnumerator(); ide.MoveNext(); )
                {
                    Hashtable itemTB = (ide.Value as Hashtable);
                    csPvpRewardData.m_ItemData.Add(NewRewardInfo(ide.Key.ToString(), int.Parse(itemTB["amount"].ToString()), string.Empty, 0));
                }

            m_PvpRewardData.Add(csPvpRewardData);
        });
    }

    /// <summary>
    /// Returns the first band whose range contains Rank, with both ends inclusive, in file order.
    /// With bands [1,10] and [11,50], rank 10 gives the first band and rank 51 gives null.
    /// </summary>
    public CSPvpReward GetPvpRewardByRank(int Rank)
    {
        foreach (CSPvpReward csPvpRewardData in m_PvpRewardData)
            if (Rank >= csPvpRewardData.m_RankMin && Rank <= csPvpRewardData.m_RankMax)
                return csPvpRewardData;
        return null;
    }
    #endregion

    #region Table and Func

    /// <summary>
    /// Returns the stored table itself, not a copy.
    /// </summary>
    public RoleTable GetRoleTable()
    {
        return m_roleTable;
    }

    public int GetRoleCount()
    {
        // Goes through CSDatabase.instance rather than this, so the count is that of the
        // singleton's table.
        return CSDatabase.instance.GetRoleTable().Count;
    }

    /// <summary>
    /// Random.Range with int arguments excludes the maximum, so the index is 0 to Count-1. The loop
    /// then walks the enumeration to that position. With an empty table, Range(0,0) returns 0, the
    /// loop never runs, and null is returned.
    /// </summary>
    public RoleInfo GetRandomRole()
    {
        RoleTable tempRoleTable = this.GetRoleTable();
        if (tempRoleTable != null)
        {
            int randomTemp = UnityEngine.Random.Range(0, tempRoleTable.Count);
            int tempCount = 0;
            foreach (KeyValuePair<string, RoleInfo> keyValue in tempRoleTable)
            {
                if (randomTemp == tempCount)
                {
                    return keyValue.Value;
                }
                tempCount++;
            }

        }
        return null;
    }

    /// <summary>
    /// 從已開啟的人員中, 隨機取出一人
    /// </summary>
    public RoleInfo GetOpenRandomRole()
    {
		//從所有角色中找出未解鎖->移除
        RoleTable tempRoleTable = this.GetRoleTable();
        // A role counts as open unless m_unlockLevel is -1. The new table is keyed by m_id, which
        // is the same key LoadRoleInfoData uses.
        RoleTable openRoleTable = new RoleTable();
        foreach (KeyValuePair<string, RoleInfo> keyValue in tempRoleTable)
        {
            if (keyValue.Value.m_unlockLevel != -1)
            {
                openRoleTable.Add(keyValue.Value.m_id, keyValue.Value);
            }
        }

		//隨機取一個開啟中的角色
        if (openRoleTable != null)
        {
            // Each open role has the same chance. If no role is open, the loop never runs and null
            // is returned.
            int randomTemp = UnityEngine.Random.Range(0, openRoleTable.Count);
            int tempCount = 0;
            foreach (KeyValuePair<string, RoleInfo> keyValue in openRoleTable)
            {
                if (randomTemp == tempCount)
                {
                    return keyValue.Value;
                }
                tempCount++;
            }

        }
        return null;
    }

    public RoleInfo GetRoleInfoById(string id)
    {
        // A null or empty id, or an unknown one, returns null instead of throwing.
        if (!string.IsNullOrEmpty(id) && m_roleTable.ContainsKey(id))
        {
            return m_roleTable[id];
        }

        return null;
    }

    /// <summary>
    /// Returns the first role, in table enumeration order, whose first or second free skill equals
    /// skillid. An empty skillid returns null.
    /// </summary>
    public RoleInfo GetGiveSkillRole(string skillid)
    {
        if (string.IsNullOrEmpty(skillid))
        {
            return null;
        }

        RoleTable tempRoleTable = this.GetRoleTable();
        if (tempRoleTable != null)
        {
            foreach (KeyValuePair<string, RoleInfo> keyValue in tempRoleTable)
            {
                if (keyValue.Value.m_GiveFreeSkill1.Equals(skillid) || keyValue.Value.m_GiveFreeSkill2.Equals(skillid))
                {
                    return keyValue.Value;
                }
            }

        }
        return null;
    }

    public string GetGivePassiveSkillLv(string skillid)
    {
        if (string.IsNullOrEmpty(skillid))
        {
            return null;
        }

        // Uses the role the player currently has (CSDataCenter.m_PKRoleInfo.RoleID) and returns
        // that role's condition level for the skill as a string, or null when the role or skill is
        // not found.
        RoleInfo tempRole = this.GetRoleInfoById(CSDataCenter.m_PKRoleInfo.RoleID);
        if (tempRole != null)
        {
            foreach (KeyValuePair<string, int> passiveSkillID in tempRole.m_passiveSkills)
            {
                if (passiveSkillID.Key.Equals(skillid))
                {
                    return passiveSkillID.Value.ToString();
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Sets skilllv on every passive skill in the skill table listed for the current role. It
    /// becomes 1 once the player's level reaches the condition level, otherwise 0. For example,
    /// with condition 5, level 5 gives 1 and level 4 gives 0. Passive skills the role does not list
    /// are left unchanged.
    /// </summary>
    public void CalculatePassiveSkillLv()
    {

        SkillTable skilltable = this.GetSkillTable();
        if (skilltable != null)
        {
            foreach (KeyValuePair<string, SkillInfo> passiveSkill in skilltable)
            {
                if (passiveSkill.Value.m_SkillType != SkillType.Passive)
                {
                    continue;
                }

                // The current role is looked up again for each passive skill, and the result is
                // used without a null check.
                RoleInfo tempRole = this.GetRoleInfoById(CSDataCenter.m_PKRoleInfo.RoleID);
                foreach (KeyValuePair<string, int> passiveSkillID in tempRole.m_passiveSkills)
                {
                    if (passiveSkill.Value.m_id.Equals(passiveSkillID.Key.ToString()))
                    {
                        int ConditionLvTemp = int.Parse(passiveSkillID.Value.ToString());

                        if (ConditionLvTemp <= CSDataCenter.m_PKRoleInfo.LV)
                        {
                            passiveSkill.Value.skilllv = 1;
                        }
                        else
                        {
                            passiveSkill.Value.skilllv = 0;
                        }
                    }
                }
            }

        }
    }

    /// <summary>
    /// Each row becomes a RoleInfo stored in m_roleTable by id, and a later duplicate id replaces
    /// the earlier one. Rows with fewer than seven fields are logged and skipped.
    /// </summary>
    public void LoadRoleInfoData()
    {
        string szData = LoadTextData("role_info", string.Empty, true);
        ParseTextData(szData, fields =>
        {

            if (fields.Length < 7)
            {
                Debug.Log("There are not enough fields in role_info");
                return;
            }
                

            RoleInfo Data = new RoleInfo();
            Data.m_id = fields[0];
            Data.m_name = CSLocalization.Get(fields[1]);
            // The sound id defaults to the role id.
            Data.m_sound = Data.m_id;

            string Key;
            // Field 2 holds base stats, parsed with int.Parse, so a decimal such as "1.5" throws.
            // Field 3 holds growth rates, parsed as floats. In both, a missing key leaves the
            // default.
            Hashtable ht = (Hashtable)MiniJSON.jsonDecode(fields[2]);
            Key = "1";
            if (ht.ContainsKey(Key)) Data.m_baseJab = int.Parse(ht[Key].ToString());
            Key = "2";
            if (ht.ContainsKey(Key)) Data.m_baseHook = int.Parse(ht[Key].ToString());
            Key = "3";
            if (ht.ContainsKey(Key)) Data.m_baseUppercut = int.Parse(ht[Key].ToString());
            Key = "4";
            if (ht.ContainsKey(Key)) Data.m_baseSpirit = int.Parse(ht[Key].ToString());
            Key = "5";
            if (ht.ContainsKey(Key)) Data.m_baseVigor = int.Parse(ht[Key].ToString());

            Key = "6";
            if (ht.ContainsKey(Key)) Data.m_baseDefenseJab = int.Parse(ht[Key].ToString());
            Key = "7";
            if (ht.ContainsKey(Key)) Data.m_baseDefenseHook = int.Parse(ht[Key].ToString());
            Key = "8";
            if (ht.ContainsKey(Key)) Data.m_baseDefenseUpper = int.Parse(ht[Key].ToString());

            ht = (Hashtable)MiniJSON.jsonDecode(fields[3]);
            Key = "1";
            if (ht.ContainsKey(Key)) Data.m_grownJab = float.Parse(ht[Key].ToString());
            Key = "2";
            if (ht.ContainsKey(Key)) Data.m_grownHook = float.Parse(ht[Key].ToString());
            Key = "3";
            if (ht.ContainsKey(Key)) Data.m_grownUppercut = float.Parse(ht[Key].ToString());
            Key = "4";
            if (ht.ContainsKey(Key)) Data.m_grownSpirit = float.Parse(ht[Key].ToString());
            Key = "5";
            if (ht.ContainsKey(Key)) Data.m_grownVigor = float.Parse(ht[Key].ToString());

            Key = "6";
            if (ht.ContainsKey(Key)) Data.m_grownDefendJab = float.Parse(ht[Key].ToString());
            Key = "7";
            if (ht.ContainsKey(Key)) Data.m_grownDefendHook = float.Parse(ht[Key].ToString());
            Key = "8";
            if (ht.ContainsKey(Key)) Data.m_grownDefendUppercut = float.Parse(ht[Key].ToString());

            // An unlock level of -1 marks the role as locked for GetOpenRandomRole.
            Data.m_unlockLevel = int.Parse(fields[4]);
            Data.m_price = int.Parse(fields[5]);

            // Field 6 is a six-entry array. Each entry sets both the named default and the same
            // index of m_defaultEquip, so the two always agree. A null entry leaves both
            // unchanged.
            ArrayList al = (ArrayList)MiniJSON.jsonDecode(fields[6]);
            if (al[0] != null) Data.m_defaultHair = Data.m_defaultEquip[0] = al[0].ToString();
            if (al[1] != null) Data.m_defaultBikini = Data.m_defaultEquip[1] = al[1].ToString();
            if (al[2] != null) Data.m_defaultGloves = Data.m_defaultEquip[2] = al[2].ToString();
            if (al[3] != null) Data.m_defaultWaist = Data.m_defaultEquip[3] = al[3].ToString();
            if (al[4] != null) Data.m_defaultShoes = Data.m_defaultEquip[4] = al[4].ToString();
            if (al[5] != null) Data.m_defaultAccessory = Data.m_defaultEquip[5] = al[5].ToString();

            Data.m_defaultFace = fields[7];     // Equip
            Data.m_defaultSkin = fields[8];     // Skin
            Data.m_defaultBreast = fields[9];   // Bra

            if (fields.Length > 10)
                Data.m_soundPack = fields[10];  // SoundType
            if (fields.Length > 11)
                Data.m_GiveFreeSkill1 = fields[11];
            if (fields.Length > 12)
                Data.m_GiveFreeSkill2 = fields[12];
            if (fields.Length > 13)
                Data.m_Age = fields[13];
            if (fields.Length > 14)
                Data.m_Birth = fields[14];
            if (fields.Length > 15)
                Data.m_Blood = fields[15];
            if (fields.Length > 16)
                Data.m_Height = fields[16];
            if (fields.Length > 17)
                Data.m_Sizes = fields[17];
            if (fields.Length > 18)
                Data.m_Type = fields[18];
            if (fields.Length > 19)
                Data.m_Individuality = fields[19];

            // Field 20 is not read. Field 21 is a JSON object mapping passive skill id to the role
            // level that unlocks it, which CalculatePassiveSkillLv compares with the player's
            // level.
            if (fields.Length > 21)
                foreach (DictionaryEntry item in (Hashtable)MiniJSON.jsonDecode(fields[21]))
                {
                    string passiveskillid = item.Key.ToString();
                    int passiveskillconditionLv = int.Parse(item.Value.ToString());
                    Data.m_passiveSkills.Add(passiveskillid, passiveskillconditionLv);
                }

            if (m_roleTable.ContainsKey(Data.m_id))
            {
                m_roleTable[Data.m_id] = Data;
            }
            else
            {
                m_roleTable.Add(Data.m_id, Data);
            }
        });
    }

    /// <summary>
    /// Groups interaction rows by m_Type in m_RoleInteractive and always appends one built-in
    /// RotateRole entry at the end. The role count is read before parsing, so roles loaded after
    /// this call get no per-role data.
    /// </summary>
    void LoadRoleInteractiveData()
    {
        string szData = LoadTextData("role_interactive_info", string.Empty, true);
        int _Index = 0;
        int _RoleCount = CSDatabase.instance.GetRoleCount();
        ParseTextData(szData, fields =>
        {
            CSRoleInteractive csRoleInteractive = new CSRoleInteractive();
            // _Index counts stored rows across all types, so m_Index is the row's position in the
            // whole file rather than within its type.
            csRoleInteractive.m_Index = _Index;
            csRoleInteractive.m_RoleLoc = (CSRoleInteractiveLoc)CSCommonFunctionScript.GetIntData(fields, 0, string.Empty); // 地點
            csRoleInteractive.m_Type = (CSRoleInteractiveType)CSCommonFunctionScript.GetIntData(fields, 1, string.Empty); // 類型
            csRoleInteractive.m_Params_1 = CSCommonFunctionScript.GetIntData(fields, 2, string.Empty);
            csRoleInteractive.m_Params_2 = CSCommonFunctionScript.GetIntData(fields, 3, string.Empty);
            csRoleInteractive.m_Priority = CSCommonFunctionScript.GetIntData(fields, 4, string.Empty);
            csRoleInteractive.m_Text_1 = CSCommonFunctionScript.GetStringData(fields, 7);
            csRoleInteractive.m_Text_2 = CSCommonFunctionScript.GetStringData(fields, 8);


            // s_ParseRoleInteractiveMode is static and is decided only once, from the first row's
            // field 5. If that field is an integer, mode 1 is used; otherwise mode 2 (JSON) is
            // used. The choice then applies to every later row and call.
            if (s_ParseRoleInteractiveMode == 0)
            {
                int mode;
                if (int.TryParse(fields[5].ToString(), out mode))
                {
                    s_ParseRoleInteractiveMode = 1;
                }
                else
                {
                    s_ParseRoleInteractiveMode = 2;
                }
            }

            if (s_ParseRoleInteractiveMode == 1)
            {


                // In mode 1, one animation and one face value apply to every role, and the talk
                // text comes one column per role. Role ids are generated as consecutive numbers
                // from 1100001.
                int _Animation = CSCommonFunctionScript.GetIntData(fields, 5, string.Empty);
                int _Face = CSCommonFunctionScript.GetIntData(fields, 6, string.Empty);

                int Indx = 9;

                // For example, with three roles the ids are 1100001 to 1100003 and their texts
                // come from fields 9, 10 and 11. The minimum level is then read from field 12 and
                // the maximum from field 13.
                for (int i = 0; i < _RoleCount; i++)
                {
                    string RoleID = (1100001 + i).ToString();
                    csRoleInteractive.m_Animation.Add(RoleID, _Animation);
                    csRoleInteractive.m_Face.Add(RoleID, _Face);
                    csRoleInteractive.m_TalkData.Add(RoleID, CSCommonFunctionScript.GetStringData(fields, Indx));
                    Indx++;
                }

                if (fields.Length > Indx) csRoleInteractive.m_RoleLvMin = CSCommonFunctionScript.GetIntData(fields, Indx, string.Empty);
                // The index advances even when the minimum is missing, so the maximum is always
                // read from the column after it.
                Indx++;
                if (fields.Length > Indx) csRoleInteractive.m_RoleLvMax = CSCommonFunctionScript.GetIntData(fields, Indx, string.Empty);
            }
            else if (s_ParseRoleInteractiveMode == 2)
            {
                // In mode 2, fields 5, 6 and 9 are JSON objects keyed by role id. Animation and
                // face values are parsed as integers, and the minimum and maximum levels are never
                // set.
                Hashtable ht = (Hashtable)MiniJSON.jsonDecode(fields[5]);

                for (IDictionaryEnumerator ide = ht.GetEnumerator(); ide.MoveNext(); )
                {
                    csRoleInteractive.m_Animation.Add(ide.Key.ToString(), int.Parse(ide.Value.ToString()));
                }

                ht = (Hashtable)MiniJSON.jsonDecode(fields[6]);

                for (IDictionaryEnumerator ide = ht.GetEnumerator(); ide.MoveNext(); )
                {
                    csRoleInteractive.m_Face.Add(ide.Key.ToString(), int.Parse(ide.Value.ToString()));
                }

                ht = (Hashtable)MiniJSON.jsonDecode(fields[9]);

                for (IDictionaryEnumerator ide = ht.GetEnumerator(); ide.MoveNext(); )
                {
                    csRoleInteractive.m_TalkData.Add(ide.Key.ToString(), ide.Value.ToString());
                }
            }

            // Each type gets its list the first time a row of that type appears.
            if (!m_RoleInteractive.ContainsKey(csRoleInteractive.m_Type))
            {
                m_RoleInteractive.Add(csRoleInteractive.m_Type, new List<CSRoleInteractive>());
            }

            m_RoleInteractive[csRoleInteractive.m_Type].Add(csRoleInteractive);
            _Index++;
        });

        // The rotate entry takes the next index after the parsed rows and uses the same generated
        // role ids as mode 1. Its level limits stay at their defaults.
        CSRoleInteractive csRoleInteractive_Rotate = new CSRoleInteractive();
        csRoleInteractive_Rotate.m_Index = _Index;
        csRoleInteractive_Rotate.m_RoleLoc = CSRoleInteractiveLoc.HallRoad; // 地點
        csRoleInteractive_Rotate.m_Type = CSRoleInteractiveType.RotateRole; // 類型
        csRoleInteractive_Rotate.m_Params_1 = 99;
        csRoleInteractive_Rotate.m_Params_2 = 0;
        csRoleInteractive_Rotate.m_Priority = 89;
        csRoleInteractive_Rotate.m_Text_1 = "互動類";
        csRoleInteractive_Rotate.m_Text_2 = "旋轉角色";
        for (int i = 0; i < _RoleCount; i++) // 避免角色旋轉類型選項因為JSON無法被偵測而無選項可選
        {
            string RoleID = (1100001 + i).ToString();
            csRoleInteractive_Rotate.m_Animation.Add(RoleID, 1);
            csRoleInteractive_Rotate.m_Face.Add(RoleID, 4);
            // The ## marker in the text becomes a line break before the text is stored.
            csRoleInteractive_Rotate.m_TalkData.Add(RoleID, "轉轉轉之我愛##[86AD53]  C[CC0887]H[05A6B3]I[5C1E89]L[EA2695]D[F8B044]H[0266B4]O[3EBA7E]O[953294]D[-]\t".Replace("##", "\n"));
        }

        if (!m_RoleInteractive.ContainsKey(csRoleInteractive_Rotate.m_Type))
        {
            m_RoleInteractive.Add(csRoleInteractive_Rotate.m_Type, new List<CSRoleInteractive>());
        }

        m_RoleInteractive[csRoleInteractive_Rotate.m_Type].Add(csRoleInteractive_Rotate);
    }

    /// <summary>
    /// Returns the stored list for the type, or null if no entry of that type was loaded.
    /// </summary>
    public List<CSRoleInteractive> GetRoleInteractiveDataByType(CSRoleInteractiveType Type)
    {
        if (!m_RoleInteractive.ContainsKey(Type))
        {
            return null;
        }
        return m_RoleInteractive[Type];
    }

    /// <summary>
    /// Keeps entries whose m_Params_1 equals Params_1. With Params_2 equal to -1, every such entry
    /// is kept without a level check. Otherwise m_Params_2 must match and the player's level must
    /// lie within the entry's inclusive range, so with min 3 and max 10, level 10 passes and 11
    /// fails. An unknown type returns null; a known type returns a new list, which may be empty.
    /// </summary>
    public List<CSRoleInteractive> GetRoleInteractiveDataByType(CSRoleInteractiveType Type, int Params_1, int Params_2)
    {
        if (!m_RoleInteractive.ContainsKey(Type))
        {
            return null;
        }

        List<CSRoleInteractive> _DataTemp = m_RoleInteractive[Type];

        List<CSRoleInteractive> _Data = new List<CSRoleInteractive>();

        foreach (CSRoleInteractive csRoleInteractive in _DataTemp)
        {
            if (csRoleInteractive.m_Params_1 == Params_1)
            {
                if (Params_2 == -1) // 不限任務類型
                {
                    _Data.Add(csRoleInteractive);
                }
                else if (csRoleInteractive.m_Params_2 == Params_2)
                {
                    if (CSDataCenter.m_PKRoleInfo.LV >= csRoleInteractive.m_RoleLvMin)
                    {
                        if (CSDataCenter.m_PKRoleInfo.LV <= csRoleInteractive.m_RoleLvMax)
                        {
                            _Data.Add(csRoleInteractive);
                        }
                    }
                }
            }
        }

        return _Data;
    }
#endregion
    #region Item control
    /// <summary>
    /// Ignores a zero amount or an empty id. It then checks consumables, fragments, inventory and
    /// logistics in that order, and the first match is the only one changed.
    /// </summary>
    public void SetItemData(string id, int amount)
    {
        if (amount == 0 )
        {
            return;
        }

        if (string.IsNullOrEmpty(id))
        {
            return;
        }

        //消耗品數量修改

        ItemInfo tempItem = CSDatabase.instance.GetItemInfoById(id);
        if (tempItem != null)
        {
			// Consumable amounts are clamped at zero, so 3 plus -5 stores 0.
			tempItem.Amount += amount;
			if(tempItem.Amount < 0)
				tempItem.Amount = 0;

            return;
        }

        //碎片數量修改

        FragmentInfo tempFragment = CSDatabase.instance.GetFragmentInfoById(id);
        if (tempFragment != null)
        {
            // Fragment amounts are not clamped and can go negative.
            tempFragment.Amount += amount;

            return;
        }


        //配件增加

        InventoryInfo tempInventory = CSDatabase.instance.GetInventoryInfoById(id);
        if (tempInventory != null)
        {
            // For equipment, the amount's size and sign are not used: any non-zero amount adds one
            // new record built from the template's initial level, quality and properties.
            CSRespondData.Equip Equip_new = new CSRespondData.Equip();
            Equip_new.id = tempInventory.m_id;
            Equip_new.lv = tempInventory.m_initLv;
            Equip_new.prop = tempInventory.m_prop;
            Equip_new.quality = tempInventory.m_initQuality;
            Equip_new.slot = tempInventory.Slot;
            Equip_new.buffProperty = tempInventory.m_BuffProperty;
            Equip_new.buffSlot = tempInventory.m_BuffSlot;

            CSDatabase.instance.SetInventoryOwn(Equip_new, true);

            return;
        }

        LogisticsInfo tempLogistics = CSDatabase.instance.GetLogisticsInfoById(id);
        if (tempLogistics != null)
        {
            CSRespondData.Equip Equip_new = new CSRespondData.Equip();
            Equip_new.id = tempLogistics.m_id;
            Equip_new.lv = tempLogistics.m_initLv;
            Equip_new.prop = tempLogistics.m_prop;
            Equip_new.quality = tempLogistics.m_initQuality;
            Equip_new.slot = tempLogistics.Slot;
            Equip_new.buffProperty = tempLogistics.m_BuffProperty;
            Equip_new.buffSlot = tempLogistics.m_BuffSlot;

            CSDatabase.instance.SetLogisticsOwn(Equip_new);

            return;
        }

    }

    /// <summary>
    /// Adds amount to the coin named by id without clamping. Unknown ids change nothing, and only
    /// "vcoin" reports the change, with note, through CSTalkingData.
    /// </summary>
    public void SetCoinData(string id, int amount, string note)
    {

        if(id == "vcoin")
        {
            if(CSTalkingData.s_instance != null)
            {
                CSTalkingData.s_instance.OnReward(note, amount);
            }
            CSDataCenter.m_PKHallRoad.Coin_Virtual += amount;
        }
        else if(id == "gcoin")
        {
            CSDataCenter.m_PKHallRoad.Coin_General += amount;
        }
        else if(id == "ecoin")
        {
            CSDataCenter.m_PKHallRoad.Coin_Elite += amount;
        }
        else if(id == "pcoin")
        {
            CSDataCenter.m_PKHallRoad.Coin_PVP += amount;
        }
    }

    /// <summary>
    /// Returns a coin balance for the four coin ids, otherwise a consumable's amount. Fragments,
    /// equipment and unknown ids all return 0.
    /// </summary>
    public int GetItemAmount(string id)
    {
        if (id == "vcoin")
        {
            return CSDataCenter.m_PKHallRoad.Coin_Virtual;
        }
        else if (id == "gcoin")
        {
            return CSDataCenter.m_PKHallRoad.Coin_General;
        }
        else if (id == "ecoin")
        {
            return CSDataCenter.m_PKHallRoad.Coin_Elite;
        }
        else if (id == "pcoin")
        {
            return CSDataCenter.m_PKHallRoad.Coin_PVP;
        }


        ItemInfo tempItemInfo = CSDatabase.instance.GetItemInfoById(id);
        if (tempItemInfo != null)
        {
            return tempItemInfo.Amount;
        }

        return 0;
    }
    #endregion
}
