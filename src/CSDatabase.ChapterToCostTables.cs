/*
 * Reads text tables through LoadTextData and ParseTextData, which call a delegate once per row,
 * and fills the CSDatabase dictionaries for stage scenes, weekday openings, chapters, chapter
 * dialogue, punch combos and prices. It also answers lookups on those dictionaries.
 * LoadChapterInfoData is the chapter entry point: it first loads the scene, weekday and dialogue
 * tables, then turns chapter_info rows into ChapterInfo objects, sorts them and stores them by ID.
 * Prices are kept as one list per CostType in sorted row order, and each type's m_Times counter
 * picks which entry applies, so AddCostTimes or SetCostTimes must track use for GetCostData to
 * return the matching price. The last methods keep m_InventoryOwn in step with server equipment
 * data and reset the inventory database.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;

#region 主程式實作
public partial class CSDatabase
{
    #region 【章節參數】
    /// <summary>
    /// 取得章節獎勵圖標
    /// </summary>
    /// <param name="id">章節ID</param>
    /// <returns></returns>
    public ArrayList GetArrayChapterRewardOfIconById(int id)
    {
        // Flattens the reward lists of every star key of the chapter into one list of RewardInfo,
        // in the order the dictionary yields them. An unknown id gives an empty list, not null.
        ArrayList Result = new ArrayList();
        if (m_ChapterTable.ContainsKey(id))
        {
            foreach (var Temp in m_ChapterTable[id].m_Reward)
            {
                foreach (RewardInfo Item in Temp.Value)
                {
                    Result.Add(Item);
                }
            }
        }
        return Result;
    }
    /// <summary>
    /// Reads m_ChapterData, which holds the scene_info rows, not m_ChapterTable. Returns null for
    /// an ID that was not loaded.
    /// </summary>
    public ChapterData GetChapterData(int id)
    {
        if (!m_ChapterData.ContainsKey(id))
        {
            return null;
        }
        return m_ChapterData[id];
    }
    /// <summary>
    /// 取得Chapter資料
    /// </summary>
    /// <param name="Type">主類型</param>
    /// <param name="SubType">子類型</param>
    /// <returns>ArrayList(ChapterInfo)</returns>
    public ArrayList GetChapterData(CSChapterType Type, int SubType)
    {
        // Linear scan over all of m_ChapterTable that matches both the type and the chapter number
        // taken from ID digits 2–3. Every section and mode of that chapter is returned; the list
        // is empty when nothing matches.
        ArrayList Result = new ArrayList();
        foreach (KeyValuePair<int, ChapterInfo> Item in m_ChapterTable)
        {
            if (Item.Value.m_Type == Type && Item.Value.m_Chapter == SubType)
            {
                Result.Add(Item.Value);
            }
        }
        return Result;
    }
    /// <summary>
    /// 取得Chapter資料
    /// </summary>
    /// <param name="Type">主類型</param>
    /// <returns>ArrayList(ChapterInfo)</returns>
    public ArrayList GetChapterData(CSChapterType Type)
    {
        // Same scan without the chapter filter, so it returns every loaded chapter row of the
        // given type.
        ArrayList Result = new ArrayList();
        foreach (KeyValuePair<int, ChapterInfo> Item in m_ChapterTable)
        {
            if (Item.Value.m_Type == Type)
            {
                Result.Add(Item.Value);
            }
        }
        return Result;
    }
    public ChapterInfo GetFirstEliteBattleChapterData()
    {
        // Returns the first EliteBattle entry met while enumerating m_ChapterTable, or null when
        // there is none. Which entry comes first depends on the dictionary's enumeration.
        foreach (KeyValuePair<int, ChapterInfo> Item in m_ChapterTable)
        {
            if (Item.Value.m_Type == CSChapterType.EliteBattle)
            {
                return Item.Value;
            }
        }
        return null;
    }
    private void LoadChapterData()
    {
        // In each scene_info row, column 0 is the id, columns 1 and 2 are localization keys for
        // the name and description, and column 3 is the background name. The id text is cut by
        // position: "0305" gives type 3 and chapter 5. The id therefore needs at least four
        // characters, with leading zeros kept in the text; a shorter id makes Substring throw.
        string Data = LoadTextData("scene_info");
        ParseTextData(Data, delegate(string[] fields)
        {
            ChapterData NewData = new ChapterData();
            NewData.m_ID = int.Parse(fields[0].ToString());
            NewData.m_Name = CSLocalization.Get(fields[1]);
            NewData.m_Description = CSLocalization.Get(fields[2]);
            NewData.m_BG = fields[3];
            string tempID = fields[0].ToString().Substring(0, 2);
            NewData.m_Type = (CSChapterType)int.Parse(tempID);
            NewData.m_Chapter = int.Parse(fields[0].Substring(2, 2));
            // A repeated id replaces the earlier row instead of throwing, as Add would.
            if (m_ChapterData.ContainsKey(NewData.m_ID))
            {
                m_ChapterData[NewData.m_ID] = NewData;
            }
            else
            {
                m_ChapterData.Add(NewData.m_ID, NewData);
            }
        });
    }

    public List<System.DayOfWeek> GetChapterOpen(int type, int subType)
    {
        // Collects every weekday whose list holds an entry with this type and subtype. A day is
        // added once per matching entry, so duplicate rows give duplicate days. An empty list
        // means no day opens it.
        List<System.DayOfWeek> result = new List<System.DayOfWeek>();
        foreach (KeyValuePair<System.DayOfWeek, List<WeekInfo>> Item in m_WeekOpenData)
        {
            foreach (WeekInfo Temp in Item.Value)
            {
                if (Temp.m_Type == type && Temp.m_SubType == subType)
                {
                    result.Add(Item.Key);
                }
            }
        }
        return result;
    }

    private void LoadWeekOpenData()
    {
        // Each row gives a weekday in column 0 and one chapter that is open on it in column 1.
        // Rows for the same day accumulate in that day's list.
        string Data = LoadTextData("week_open_chapter_info");
        ParseTextData(Data, delegate(string[] fields)
        {
            int temp = int.Parse(fields[0].ToString());
            // System.DayOfWeek numbers Sunday as 0 and Monday to Saturday as 1 to 6. Only 7 needs
            // remapping; 1 to 6 cast directly.
            if (temp == 7)
            {
                //0代表禮拜日 改變禮拜天的位置 並把@對應的數字
                temp = 0;
            }
            System.DayOfWeek day = (System.DayOfWeek)temp;
            if (!m_WeekOpenData.ContainsKey(day))
            {
                m_WeekOpenData.Add(day, new List<WeekInfo>());
            }
            // The first two digits of the chapter id become m_Type and the next two become
            // m_SubType, which is what GetChapterOpen compares against. For example, "0207" gives
            // type 2 and subtype 7.
            string ID = fields[1].ToString();
            WeekInfo Info = new WeekInfo();
            Info.m_Type = int.Parse(ID.Substring(0, 2));
            Info.m_SubType = int.Parse(ID.Substring(2, 2));
            m_WeekOpenData[day].Add(Info);
        });
    }

    private void LoadChapterInfoData()
    {
        // These three loaders fill m_ChapterData, m_WeekOpenData and m_ChapterTalkData before
        // chapter_info is read. The chapter rows are first gathered in a local list so they can be
        // sorted before entering m_ChapterTable.
        LoadChapterData();
        LoadWeekOpenData();
        LoadChapterTalkData();
        ArrayList _ChapterTable = new ArrayList();
        string Data = LoadTextData("chapter_info");
        // Each row is read column by column. Most columns log a warning and leave the field at its
        // default when the cell is missing or blank, so one bad cell does not drop the row. Column
        // 0 and the JSON columns 8 and 22 use int.Parse and casts, which throw on malformed data.
        ParseTextData(Data, delegate(string[] fields)
        {
            int Index;
            ChapterInfo chapterInfo = new ChapterInfo();
            Index = 0;
            if (fields.Length > Index)
            {
                if (fields[Index] != string.Empty)
                {
                    string temp = fields[Index];
                    // The id is split by string position: digits 0–1 are the type, 2–3 the
                    // chapter, 4–5 the section and digit 6 the mode. For "0102031" this gives type
                    // 1, chapter 2, section 3 and mode 1. m_ID is the parsed integer, so leading
                    // zeros vanish there but not in the substrings.
                    chapterInfo.m_ID = int.Parse(temp);
                    chapterInfo.m_Type = (CSChapterType)int.Parse(temp.Substring(0, 2));
                    chapterInfo.m_Chapter = int.Parse(temp.Substring(2, 2));
                    chapterInfo.m_Section = int.Parse(temp.Substring(4, 2));
                    chapterInfo.m_Mode = int.Parse(temp.Substring(6, 1));
                    // For Normal and Dream chapters the attach id is the id with its mode digit
                    // zeroed: 102031 - 1 = 102030. This links every mode of a section to one base
                    // id.
                    if (chapterInfo.m_Type == CSChapterType.Noraml || chapterInfo.m_Type == CSChapterType.Dream)
                    {
                        chapterInfo.m_AttachID = chapterInfo.m_ID - chapterInfo.m_Mode;
                    }
                    else if (chapterInfo.m_Type == CSChapterType.EliteBattle)
                    {
                        // For EliteBattle the attach id is digits 5–6 instead, and the mode is
                        // recomputed in groups of four: attach 1–4 gives mode 1 and 5–8 gives mode
                        // 2. For example, attach 6 gives (6-1)/4+1 = 2. Other types keep the
                        // attach id at its default and the mode from digit 6.
                        chapterInfo.m_AttachID = int.Parse(temp.Substring(5, 2));
                        chapterInfo.m_Mode = (chapterInfo.m_AttachID - 1) / 4 + 1;
                    }
                }
                else
                {
                    Debug.LogWarning("Error warn : Information is null : [chapter_info] column for " + Index + " => ID");
                }
            }
            else
            {
                Debug.LogWarning("Error warn : Information's Length is incorrect : [chapter_info] column for " + Index);
            }
            Index = 1;
            if (fields.Length > Index)
            {
                if (fields[Index] != string.Empty)
                {
                    // Name and description are stored already localized through
                    // CSLocalization.Get, not as keys.
                    chapterInfo.m_Name = CSLocalization.Get(fields[Index]);
                }
                else
                {
                    Debug.LogWarning("Error warn : Information is null : [chapter_info] column for " + Index + " => Name");
                }
            }
            else
            {
                Debug.LogWarning("Error warn : Information's Length is incorrect : [chapter_info] column for " + Index);
            }
            Index = 2;
            if (fields.Length > Index)
            {
                // int.TryParse writes 0 into m_RoundCount on failure, so a bad cell both warns and
                // resets the value.
                if (!int.TryParse(fields[Index], out chapterInfo.m_RoundCount))
                {
                    Debug.LogWarning("Error warn : Information is null : [chapter_info] column for " + Index + " => TimeLimit");
                }
            }
            else
            {
                Debug.LogWarning("Error warn : Information's Length is incorrect : [chapter_info] column for " + Index);
            }
            Index = 3;
            if (fields.Length > Index)
            {
                string Error = "Error warn : Information is incorrect : [chapter_info] column for " + Index + " => Hallroad's Exp";
                // Columns 3 to 7 go through GetIntData with a column-specific message, and the
                // result is stored as returned.
                chapterInfo.m_Exp_Hallroad = CSCommonFunctionScript.GetIntData(fields, Index, Error);
            }
            else
            {
                Debug.LogWarning("Error warn : Information's Length is incorrect : [chapter_info] column for " + Index);
            }
            Index = 4;
            if (fields.Length > Index)
            {
                string Error = "Error warn : Information is incorrect : [chapter_info] column for " + Index + " => Player's Exp";
                chapterInfo.m_Exp_Player = CSCommonFunctionScript.GetIntData(fields, Index, Error);
            }
            else
            {
                Debug.LogWarning("Error warn : Information's Length is incorrect : [chapter_info] column for " + Index);
            }
            Index = 5;
            if (fields.Length > Index)
            {
                string Error = "Error warn : Information is incorrect : [chapter_info] column for " + Index + " => AP";
                chapterInfo.m_AP_Need = CSCommonFunctionScript.GetIntData(fields, Index, Error);
            }
            else
            {
                Debug.LogWarning("Error warn : Information's Length is incorrect : [chapter_info] column for " + Index);
            }
            Index = 6;
            if (fields.Length > Index)
            {
                string Error = "Error warn : Information is incorrect : [chapter_info] column for " + Index + " => AP for fail";
                chapterInfo.m_AP_Fail = CSCommonFunctionScript.GetIntData(fields, Index, Error);
            }
            else
            {
                Debug.LogWarning("Error warn : Information's Length is incorrect : [chapter_info] column for " + Index);
            }
            Index = 7;
            if (fields.Length > Index)
            {
                string Error = "Error warn : Information is incorrect : [chapter_info] column for " + Index + " => Level can play's Times";
                chapterInfo.m_Times = CSCommonFunctionScript.GetIntData(fields, Index, Error);
            }
            else
            {
                Debug.LogWarning("Error warn : Information's Length is incorrect : [chapter_info] column for " + Index);
            }

            Index = 8;
            // Column 8 is JSON: an object whose keys are star counts, each mapping reward ids to
            // either one object or an array of objects with an "amount" field. For example,
            // {"3":{"x":{"amount":2}}} gives m_Reward[3] = one RewardInfo with id "x" and amount
            // 2. A blank cell also logs the length warning.
            if (fields.Length > Index && !string.IsNullOrEmpty(fields[Index]))
            {
                Hashtable fristRewardRoot = (Hashtable)MiniJSON.jsonDecode(fields[Index]);
                foreach (DictionaryEntry Temp in fristRewardRoot)
                {
                    List<RewardInfo> fristList = new List<RewardInfo>();
                    // Dictionary.Add throws if two JSON keys parse to the same number, such as "1"
                    // and "01".
                    chapterInfo.m_Reward.Add(int.Parse(Temp.Key.ToString()), fristList);
                    foreach (DictionaryEntry Item in (Hashtable)(Temp.Value))
                    {
                        // The type-name test separates a single reward object from an array of
                        // them. An array yields one RewardInfo per element, all sharing the same
                        // id; any other value type adds nothing.
                        if (Item.Value.GetType().Name == "Hashtable")
                        {
                            RewardInfo reward = new RewardInfo();
                            fristList.Add(reward);
                            reward.m_ID = Item.Key.ToString();
                            foreach (DictionaryEntry ItemDrop in (Hashtable)(Item.Value))
                            {
                                if (ItemDrop.Key.ToString() == "amount")
                                {
                                    // A non-numeric amount sets m_Amount to 0, because TryParse
                                    // writes 0 on failure.
                                    int.TryParse(ItemDrop.Value.ToString(), out reward.m_Amount);
                                }
                            }
                        }
                        if (Item.Value.GetType().Name == "ArrayList")
                        {
                            foreach (Hashtable ArrayItem in (ArrayList)(Item.Value))
                            {
                                RewardInfo reward = new RewardInfo();
                                fristList.Add(reward);
                                reward.m_ID = Item.Key.ToString();
                                foreach (DictionaryEntry ItemDrop in ArrayItem)
                                {
                                    if (ItemDrop.Key.ToString() == "amount")
                                    {
                                        int.TryParse(ItemDrop.Value.ToString(), out reward.m_Amount);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                Debug.LogWarning("Error warn : Information's Length is incorrect : [chapter_info] column for " + Index);
            }
            Index = 9;
            if (fields.Length > Index)
            {
                if (fields[Index] != string.Empty)
                {
                    chapterInfo.m_NPCID = fields[Index];
                }
                else
                {
                    Debug.LogWarning("Error warn : Information is null : [chapter_info] column for " + Index + " => NPCID");
                }
            }
            else
            {
                Debug.LogWarning("Error warn : Information's Length is incorrect : [chapter_info] column for " + Index);
            }
            Index = 10;
            if (fields.Length > Index)
            {
                if (fields[Index] != string.Empty)
                {
                    chapterInfo.m_NPCType = fields[Index];
                }
                else
                {
                    Debug.LogWarning("Error warn : Information is null : [chapter_info] column for " + Index + " => NPCType");
                }
            }
            else
            {
                Debug.LogWarning("Error warn : Information's Length is incorrect : [chapter_info] column for " + Index);
            }
            Index = 11;
            if (fields.Length > Index)
            {
                // float.TryParse follows the current culture, so the decimal separator it accepts
                // depends on that culture.
                if (!float.TryParse(fields[Index], out chapterInfo.m_NPCDifficult))
                {
                    Debug.LogWarning("Error warn : Information is Format Error : [chapter_info] column for " + Index + " => NPCDifficult");
                }
            }
            else
            {
                Debug.LogWarning("Error warn : Information's Length is incorrect : [chapter_info] column for " + Index);
            }

            Index = 12;
            if (fields.Length > Index)
            {
                if (!int.TryParse(fields[Index], out chapterInfo.m_PosType))
                {
                    Debug.LogWarning("Error warn : Information is Format Error : [chapter_info] column for " + Index + " => m_PosType");
                }
            }
            else
            {
                Debug.LogWarning("Error warn : Information's Length is incorrect : [chapter_info] column for " + Index);
            }

            Index = 13;
            if (fields.Length > Index)
            {
                if (!float.TryParse(fields[Index], out chapterInfo.m_Coin))
                {
                    Debug.LogWarning("Error warn : Information is null : [chapter_info] column for " + Index + " => m_Coin");
                }
            }
            else
            {
                Debug.LogWarning("Error warn : Information's Length is incorrect : [chapter_info] column for " + Index);
            }
            // Columns 14, 15 and 17 are optional: a blank cell keeps the default without a
            // warning.
            Index = 14;
            if (fields.Length > Index)
            {
                if (fields[Index] != string.Empty)
                {
                    chapterInfo.m_FloorTextureOut = fields[Index];
                }
            }
            else
            {
                Debug.LogWarning("Error warn : Information's Length is incorrect : [chapter_info] column for " + Index);
            }
            Index = 15;
            if (fields.Length > Index)
            {
                if (fields[Index] != string.Empty)
                {
                    chapterInfo.m_FloorTextureIn = fields[Index];
                }
            }
            else
            {
                Debug.LogWarning("Error warn : Information's Length is incorrect : [chapter_info] column for " + Index);
            }
            Index = 16;
            if (fields.Length > Index)
            {
                if (!int.TryParse(fields[Index], out chapterInfo.m_UnlockLv))
                {
                    Debug.LogWarning("Error warn : Information is null : [chapter_info] column for " + Index + " => UnlockLv");
                }
            }
            else
            {
                Debug.LogWarning("Error warn : Information's Length is incorrect : [chapter_info] column for " + Index);
            }
            Index = 17;
            if (fields.Length > Index)
            {
                if (fields[Index] != string.Empty)
                {
                    chapterInfo.m_Icon = fields[Index];
                }
            }
            else
            {
                Debug.LogWarning("Error warn : Information's Length is incorrect : [chapter_info] column for " + Index);
            }
            // From column 18 on, a row that is too short is accepted silently; only cells that are
            // present but blank or malformed warn.
            Index = 18;
            if (fields.Length > Index)
            {
                if (fields[Index] != string.Empty)
                {
                    chapterInfo.m_Description = CSLocalization.Get(fields[Index]);
                }
            }
            Index = 19;
            if (fields.Length > Index)
            {
                if (fields[Index] != string.Empty)
                {
                    if (!int.TryParse(fields[Index], out chapterInfo.m_RebirthCount))
                    {
                        Debug.LogWarning("Error warn : Information is Format Error : [chapter_info] column for " + Index + " => RebirthCount");
                    }
                }
                else
                {
                    Debug.LogWarning("Error warn : Information is null : [chapter_info] column for " + Index + " => RebirthCount");
                }
            }
            Index = 20;
            if (fields.Length > Index)
            {
                if (fields[Index] != string.Empty)
                {
                    if (!int.TryParse(fields[Index], out chapterInfo.m_RebirthMinTime))
                    {
                        Debug.LogWarning("Error warn : Information is Format Error : [chapter_info] column for " + Index + " => RebirthMinTime");
                    }
                }
                else
                {
                    Debug.LogWarning("Error warn : Information is null : [chapter_info] column for " + Index + " => RebirthMinTime");
                }
            }
            Index = 21;
            if (fields.Length > Index)
            {
                if (fields[Index] != string.Empty)
                {
                    if (!int.TryParse(fields[Index], out chapterInfo.m_RebirthMaxTime))
                    {
                        Debug.LogWarning("Error warn : Information is Format Error : [chapter_info] column for " + Index + " => RebirthMaxTime");
                    }
                }
                else
                {
                    Debug.LogWarning("Error warn : Information is null : [chapter_info] column for " + Index + " => RebirthMaxTime");
                }
            }
            Index = 22;
            // Column 22 merges extra rewards into the column 8 lists by star count. An existing
            // star key gets the new rewards appended, and a new key gets its own list. Each reward
            // value here is cast to Hashtable, so only the single-object form is read; an array
            // value throws InvalidCastException.
            if (fields.Length > Index && !string.IsNullOrEmpty(fields[Index]))
            {
                //補獎勵
                Hashtable WinRewardRoot = (Hashtable)MiniJSON.jsonDecode(fields[Index]);
                foreach (DictionaryEntry Temp in WinRewardRoot)
                {
                    List<RewardInfo> fristList = new List<RewardInfo>();
                    int starType = int.Parse(Temp.Key.ToString());
                    //檢查有沒有該星數的獎勵
                    if (!chapterInfo.m_Reward.ContainsKey(starType))
                    {
                        //沒有該星數的獎勵
                        chapterInfo.m_Reward.Add(starType, fristList);
                    }
                    else
                    {
                        //有該星數的獎勵
                        fristList = chapterInfo.m_Reward[starType];
                    }
                    foreach (DictionaryEntry Item in (Hashtable)(Temp.Value))
                    {
                        RewardInfo reward = new RewardInfo();
                        fristList.Add(reward);
                        reward.m_ID = Item.Key.ToString();
                        foreach (DictionaryEntry ItemDrop in (Hashtable)(Item.Value))
                        {
                            if (ItemDrop.Key.ToString() == "amount")
                            {
                                int.TryParse(ItemDrop.Value.ToString(), out reward.m_Amount);
                            }
                        }
                    }
                }
            }
            Index = 23;            
            if (fields.Length > Index)
            {
                if (fields[Index] != string.Empty)
                {
                    if (!float.TryParse(fields[Index], out chapterInfo.m_RoundTimer))
                    {
                        Debug.LogWarning("Error warn : Information is Format Error : [chapter_info] column for " + Index + " => RoundTimer");
                    }
                }
                else
                {
                    Debug.LogWarning("Error warn : Information is null : [chapter_info] column for " + Index + " => RoundTimer");
                }
            }

            // A missing, blank, unparsable or zero timer all end as 0 at this point and become 60,
            // so m_RoundTimer is never 0 after loading.
            if (chapterInfo.m_RoundTimer == 0)
                chapterInfo.m_RoundTimer = 60;
            Index = 24;
            // Condition type and value are optional and fail without logging; TryParse still
            // writes 0 for a bad cell.
            if (fields.Length > Index && fields[Index] != string.Empty)
                int.TryParse(fields[Index], out chapterInfo.m_ConditionType);
            Index = 25;
            if (fields.Length > Index && fields[Index] != string.Empty)
                int.TryParse(fields[Index], out chapterInfo.m_ConditionValue);
            // Column 27 is copied as is, so an empty cell gives an empty string and a shorter row
            // leaves the default.
            Index = 27;
            if (fields.Length > Index)
            {
                chapterInfo.m_HeadgearId = fields[Index];
            }
            _ChapterTable.Add(chapterInfo);
        });
        // Rows are sorted with ChapterDoingComparer before insertion. When two rows share an id,
        // the one later in sorted order is the one kept.
        _ChapterTable.Sort(new ChapterDoingComparer());
        foreach (ChapterInfo Item in _ChapterTable)
        {
            if (m_ChapterTable.ContainsKey(Item.m_ID))
            {
                m_ChapterTable[Item.m_ID] = Item;
            }
            else
            {
                m_ChapterTable.Add(Item.m_ID, Item);
            }
        }
    }

    /// <summary>
    /// Two-level lookup by role id, then chapter id. It returns null when either level is absent;
    /// otherwise it returns the stored list itself, in table order.
    /// </summary>
    public List<ChapterTalk> GetChapterTalkByID(string Role, int ID)
    {
        if (!m_ChapterTalkData.ContainsKey(Role))
        {
            return null;
        }
        if (!m_ChapterTalkData[Role].ContainsKey(ID))
        {
            return null;
        }
        return m_ChapterTalkData[Role][ID];
    }

    private void LoadChapterTalkData()
    {
        string Data = LoadTextData("chapter_talk_info");
        ParseTextData(Data, delegate(string[] fields)
        {
            // s_ParseChapterTalkMode is decided on the first row parsed while it is 0. A numeric
            // column 1 selects the per-role layout (2); anything else selects the layout with one
            // text column per role (1). All later rows use that layout, and because the field is
            // static it is shared across instances.
            if (s_ParseChapterTalkMode == 0)
            {
                int temp = 0;
                if (int.TryParse(fields[1].ToString(), out temp))
                {
                    //新的機制
                    s_ParseChapterTalkMode = 2;
                }
                else
                {
                    //舊的機制
                    s_ParseChapterTalkMode = 1;
                }
            }
            if (s_ParseChapterTalkMode == 1)
            {
                //舊的機制
                ParseChapterTalkOld(fields);
            }
            else if (s_ParseChapterTalkMode == 2)
            {
                //新的機制
                ParseChapterTalkNew(fields);
            }
        });
    }

	private void ParseChapterTalkOld(string[] fields)
	{
		// A blank column 0 keeps s_TalkChapterID from the previous row, so consecutive lines of
		// one chapter need the id only on the first line.
		if (fields[0] != string.Empty)
		{
			s_TalkChapterID = int.Parse(fields[0].ToString());
		}
		int Action = 0;
		if (fields[2] != string.Empty)
		{
			Action = int.Parse(fields[2].ToString());
		}
		int Face = 0;
		if (fields[3] != string.Empty)
		{
			Face = int.Parse(fields[3].ToString());
		}
		string NPC = fields[4].ToString();
        // Writes one talk entry per role, with role ids 1100001, 1100002 and so on. With an NPC
        // line, every role gets the same enemy text. Otherwise role i reads its own text from
        // column i + 5, so such a row needs RoleCount + 5 columns.
        int RoleCount = instance.GetRoleCount();
		for (int i = 0; i < RoleCount; ++i)
		{
			s_TalkRoleID = (1100001 + i).ToString();
			string Role = string.Empty;
			if (NPC == string.Empty)
			{
				Role = fields[i + 5].ToString();
			}
			// In this layout, RoleID and TalkRoleID are the same generated id.
			AddChapterTalkData(s_TalkRoleID, s_TalkChapterID, Action, Face, NPC, Role, s_TalkRoleID);			
		}
	}
	private void ParseChapterTalkNew(string[] fields)
	{
		// Blank columns 0 and 1 carry over the chapter and role ids of the previous row. Column 6
		// names the speaking role separately from the role whose dialogue this is.
		if (fields[0] != string.Empty)
		{
			s_TalkChapterID = int.Parse(fields[0].ToString());
		}
		
		if (fields[1] != string.Empty)
		{
			s_TalkRoleID = fields[1].ToString();
		}
		int Action = 0;
		if (fields[2] != string.Empty)
		{
			Action = int.Parse(fields[2].ToString());
		}
		int Face = 0;
		if (fields[3] != string.Empty)
		{
			Face = int.Parse(fields[3].ToString());
		}
		string NPC = fields[4].ToString();
		string Role = fields[5].ToString();
		string RoleID = fields[6].ToString();
		AddChapterTalkData(s_TalkRoleID, s_TalkChapterID, Action, Face, NPC, Role, RoleID);
	}
	private void AddChapterTalkData(string RoleID, int ChapterID, int Action, int Face, string TalkNPC, string TalkRole, string TalkRoleID)
	{
		// NPC text takes priority: when present, the entry is ENEMY with that text. Otherwise a
		// player text makes it PLAYER; with both blank, the row is logged and not stored. Entries
		// are appended, so list order follows row order.
		ChapterTalk temp = new ChapterTalk();
		temp.m_RoleID = RoleID;
		temp.m_ChapterID = ChapterID;
		temp.m_Action = Action;
		temp.m_Face = Face;
		temp.m_TalkRoleID = TalkRoleID;
		temp.m_TalkType = Talk_Type.NONE;
		if (TalkNPC == string.Empty)
		{
			if (TalkRole != string.Empty)
			{
				temp.m_TalkType = Talk_Type.PLAYER;
				temp.m_Talk = TalkRole;
			}
			else
			{
				Debug.Log("chapter_info error !! chapter:" + ChapterID);
				return;
			}
		}
		else
		{
			temp.m_TalkType = Talk_Type.ENEMY;
			temp.m_Talk = TalkNPC;
		}
		if (!m_ChapterTalkData.ContainsKey(temp.m_RoleID))
		{
			m_ChapterTalkData.Add(temp.m_RoleID, new Dictionary<int, List<ChapterTalk>>());
		}
		if (!m_ChapterTalkData[temp.m_RoleID].ContainsKey(temp.m_ChapterID))
		{
			m_ChapterTalkData[temp.m_RoleID].Add(temp.m_ChapterID, new List<ChapterTalk>());
		}
        m_ChapterTalkData[temp.m_RoleID][temp.m_ChapterID].Add(temp);
	}
    #endregion
    #region 【卡片連結】
    private void LoadCombieData()
    {
        // In each combine row, column 0 is the id and columns 1 to 6 are a command sequence: J, H
        // and U map to JAB, HOOK and UPPER, and any other text is skipped. Column 8 is the owning
        // role. For example, J,J,U,,, gives [JAB, JAB, UPPER]. Lists are grouped per role in row
        // order, and a row shorter than nine columns throws.
        string Data = LoadTextData("combine_info", "UrlFile", true);
        ParseTextData(Data, delegate(string[] fields)
        {
            CSCombineData reward = new CSCombineData();
            reward.m_ID = int.Parse(fields[0]);
            for (int i = 1; i <= 6; i++)
            {
                string temp = fields[i];
                if (temp != string.Empty)
                {
                    if (temp == "J")
                    {
                        reward.m_Command.Add(FISTTYPE.JAB);
                    }
                    else if (temp == "H")
                    {
                        reward.m_Command.Add(FISTTYPE.HOOK);
                    }
                    else if (temp == "U")
                    {
                        reward.m_Command.Add(FISTTYPE.UPPER);
                    }
                }
            }
            reward.m_Role = fields[8];
            if (!m_CombineData.ContainsKey(reward.m_Role))
            {
                m_CombineData.Add(reward.m_Role, new List<CSCombineData>());
            }
            m_CombineData[reward.m_Role].Add(reward);
        });
    }
    /// <summary>
    /// Returns null, not an empty list, for a role with no combos.
    /// </summary>
    public List<CSCombineData> GetCombineDataByRoleID(string RoleID)
    {
        if (!m_CombineData.ContainsKey(RoleID))
        {
            return null;
        }
        return m_CombineData[RoleID];
    }

    #endregion
    #region 【花費相關】
    private void LoadCostData()
    {
        // Creates one empty CSCost for each CostType value from 0 to 19 before reading.
        // Dictionary.Add throws if a key already exists, so this expects m_CostData to be empty.
        for (int i = 0; i < 20; ++i)
        {
            m_CostData.Add((CostType)i, new CSCost());
        }
        string Data = LoadTextData("price_info");
        ArrayList _Data = new ArrayList();
        // Rows are buffered whole, with their level from column 0, so they can be sorted by
        // CostDoingComparer. After sorting, each row appends at most one entry per cost type, so
        // entry n of a type's list comes from the nth sorted row that had a value for it.
        ParseTextData(Data, delegate(string[] fields)
        {
            CSTempCostData TempData = new CSTempCostData();
            TempData.m_Lv = int.Parse(fields[0]);
            TempData.m_Value = fields;
            _Data.Add(TempData);
        });
        _Data.Sort(new CostDoingComparer());
        foreach (CSTempCostData Item in _Data)
        {
            string[] fields = Item.m_Value;
            AddValue(fields, 1, CostType.PVP_CD);
            AddValue(fields, 2, CostType.PVP_Times);

            // BuyAP, TrainingPoint, SlotRemove and ChangeCoin read a price column plus the next
            // column as m_Value. The pair is skipped when the price is int.MaxValue, which this
            // loader treats as no value.
            int Price = 0;
            Price = CSCommonFunctionScript.GetIntData(fields, 3, string.Empty);
            if (Price != int.MaxValue)
            {
                CSCostData temp = new CSCostData();
                temp.m_Cost = Price;
                temp.m_Value = CSCommonFunctionScript.GetIntData(fields, 4, string.Empty);
                m_CostData[CostType.BuyAP].m_Value.Add(temp);
            }

            AddValue(fields, 5, CostType.ResetLevel);
            AddValue(fields, 6, CostType.PassLevel);

            Price = CSCommonFunctionScript.GetIntData(fields, 7, string.Empty);
            if (Price != int.MaxValue)
            {
                CSCostData temp = new CSCostData();
                temp.m_Cost = Price;
                temp.m_Value = CSCommonFunctionScript.GetIntData(fields, 8, string.Empty);
                m_CostData[CostType.TrainingPoint].m_Value.Add(temp);
            }

            AddValue(fields, 9, CostType.Lottery_Normal);
            AddValue(fields, 10, CostType.Lottery_Virtual);
            AddValue(fields, 11, CostType.Lottery_Choice);
            AddValue(fields, 12, CostType.StoreRefresh_Normal);
            AddValue(fields, 13, CostType.StoreRefresh_PVP);

            Price = CSCommonFunctionScript.GetIntData(fields, 14, string.Empty);
            if (Price != int.MaxValue)
            {
                CSCostData temp = new CSCostData();
                temp.m_Cost = Price;
                temp.m_Value = CSCommonFunctionScript.GetIntData(fields, 15, string.Empty);
                m_CostData[CostType.SlotRemove].m_Value.Add(temp);
            }
            Price = CSCommonFunctionScript.GetIntData(fields, 16, string.Empty);
            if (Price != int.MaxValue)
            {
                CSCostData temp = new CSCostData();
                temp.m_Cost = Price;
                temp.m_Value = CSCommonFunctionScript.GetIntData(fields, 17, string.Empty);
                m_CostData[CostType.ChangeCoin].m_Value.Add(temp);
            }
            AddValue(fields, 18, CostType.TrainBasePointCost);
            AddValue(fields, 19, CostType.EquipQualityUp);
            AddValue(fields, 20, CostType.BuyBlood);
            AddValue(fields, 21, CostType.StoreRefresh_Elite);

            AddValue(fields, 22, CostType.EliteBattleReset);
            AddValue(fields, 23, CostType.PlusBuffGeneral);
            AddValue(fields, 24, CostType.PlusBuffVirtual);
        }
    }
    /// <summary>
    /// Appends a price-only entry. A cell for which GetIntData returns int.MaxValue adds nothing,
    /// so a type's list can be shorter than the row count, and its indices then stop lining up with
    /// row levels.
    /// </summary>
    private void AddValue(string[] fields, int Index, CostType Type)
    {
        int temp = CSCommonFunctionScript.GetIntData(fields, Index, string.Empty);
        if (temp != int.MaxValue)
        {
            CSCostData data = new CSCostData();
            data.m_Cost = temp;
            m_CostData[Type].m_Value.Add(data);
        }
    }

    /// <summary>
    /// Returns the shared CSCost object itself, so changes to it, such as to m_Times, affect later
    /// lookups.
    /// </summary>
    public CSCost GetCost(CostType Type)
    {
        if (!m_CostData.ContainsKey(Type))
        {
            return null;
        }

        CSCost temp = m_CostData[Type];
        return temp;
    }
    public CSCostData GetCostData(CostType Type, bool IsReturnMax = true)
    {
        if (!m_CostData.ContainsKey(Type))
        {
            return null;
        }

        // The type's m_Times counter is used as the index, so the price returned follows how many
        // times this cost has been used.
        CSCost temp = m_CostData[Type];
        return GetCostDataByIndex(Type, temp.m_Times, IsReturnMax);
    }
    /// <summary>
    /// 通過下標取得花費相關物價的結構
    /// </summary>
    /// <param name="Type">類型</param>
    /// <param name="Index">下標</param>
    /// <param name="IsReturnMax">是否回傳最大值</param>
    /// <returns></returns>
    public CSCostData GetCostDataByIndex(CostType Type, int Index, bool IsReturnMax = true)
    {
        // For example, with a list of three prices and Index 5, this returns the third price when
        // IsReturnMax is true and null when it is false. An empty list returns null either way,
        // and a negative Index throws ArgumentOutOfRangeException from the list.
        if (!m_CostData.ContainsKey(Type))
        {
            return null;
        }
        CSCost temp = m_CostData[Type];
        if (temp.m_Value.Count == 0)
        {
            return null;
        }
        else if (Index >= temp.m_Value.Count)
        {
            if (IsReturnMax)
            {
                return temp.m_Value[temp.m_Value.Count - 1];
            }
            else
            {
                return null;
            }
        }
        return temp.m_Value[Index];
    }
    public void AddCostTimes(CostType Type)
    {
        if (!m_CostData.ContainsKey(Type))
        {
            return;
        }
        CSCost temp = m_CostData[Type];
        // There is no upper bound. Once m_Times passes the list length, GetCostData keeps
        // returning the last price, or null when IsReturnMax is false.
        temp.m_Times++;
    }
    public void SetCostTimes(CostType Type, int Times)
    {
        if (!m_CostData.ContainsKey(Type))
        {
            return;
        }
        CSCost temp = m_CostData[Type];
        // Overwrites the counter directly, for example with a count from elsewhere; unknown types
        // are ignored.
        temp.m_Times = Times;
    }

    #endregion
    /// <summary>
    /// Looks up the local entry for equip.id and applies the server data through Set in both
    /// branches, including before a removal. It then marks the card owned or unowned. An id not in
    /// the database is only logged.
    /// </summary>
    public void SetInventoryOwn(CSRespondData.Equip equip, bool add = true)
    {
        //檢查DB是否有卡片
        InventoryInfo LocalInventory = GetInventoryInfoById(equip.id);
        if ( LocalInventory != null)
        {
            //更新DB資料
            LocalInventory.Set(equip);

            //如果進階卡片的等級超過了最大星等就扣回來
            FragmentInfo fromCard = GetFragmentInfoById(LocalInventory.m_CombineFrom);
            // The level from the server, set by Set above, is capped at the star maximum of the
            // source fragment.
            if (fromCard != null && LocalInventory.m_lv > fromCard.m_starMaxLv)
                LocalInventory.m_lv = fromCard.m_starMaxLv;
            
            // Adding marks the card owned with an amount of 1 and inserts or replaces it in
            // m_InventoryOwn. The same object is then held by both the database and
            // m_InventoryOwn.
            if (add)
            {
                //更新卡片資訊
                LocalInventory.Amount = 1;
                LocalInventory.m_currentOwn = true;

                if (!m_InventoryOwn.ContainsKey(LocalInventory.m_id))
                {
                    m_InventoryOwn.Add(LocalInventory.m_id, LocalInventory);
                }
                else
                {
                    m_InventoryOwn[LocalInventory.m_id] = LocalInventory;
                }
            }
            else
            {
                // Removal only acts on a card present in m_InventoryOwn. It resets the amount,
                // owned flag, buff properties and buff slots, then drops the card from the owned
                // map.
                if (m_InventoryOwn.ContainsKey(LocalInventory.m_id))
                {
                    LocalInventory.Amount = 0;
                    LocalInventory.m_currentOwn = false;
                    LocalInventory.m_BuffProperty.init();
                    LocalInventory.m_BuffSlot.Clear();
                    m_InventoryOwn.Remove(LocalInventory.m_id);
                }
                else
                {
                    Debug.Log(equip.id+ "not own");
                }
            }
        }
        else
        {
            Debug.Log(equip.id + "not found");
        }
    }
    public void ClearInventoryOwn()
    {
        // Only empties the owned map; the InventoryInfo objects keep their amount and flags until
        // ClearInventoryDatabase runs.
        m_InventoryOwn.Clear();
    }
    public void ClearInventoryDatabase()
    {
        // Resets every entry of every inventory table to unowned: level 0, quality 1, amount 0 and
        // no props. m_InventoryOwn is not touched here.
        foreach (KeyValuePair<InventoryType, InventoryTable> Temp1 in m_inventoryDatabase)
        {

            foreach (KeyValuePair<string, InventoryInfo> Temp2 in Temp1.Value)
            {
                Temp2.Value.m_lv = 0;
                Temp2.Value.Quality = 1;
                Temp2.Value.m_currentOwn = false;
                Temp2.Value.Amount = 0;
                // Slot is refilled with six empty strings rather than left empty, so code that
                // indexes six slots still finds them.
                Temp2.Value.Slot.Clear();
                for (int i = 0; i < 6; i++)
                {
                    Temp2.Value.Slot.Add(string.Empty);
                }
                Temp2.Value.m_prop.Clear();
            }
        }
    }
}
#endregion
