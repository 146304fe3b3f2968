/*
 * Keeps the game's data tables in one process-wide CSDatabase instance, which the static
 * constructor creates and ResetData replaces wholesale. Loaders such as LoadActivityTypeData fetch
 * text through LoadTextData, which chooses between Resources and a cached copy in the temporary
 * cache folder. They pass that text to ParseTextData, which skips the header row and hands each
 * row's fields to a callback that fills a dictionary. Query methods read those dictionaries,
 * derive item category and equipment slot from fixed id prefixes, and build chapter ids
 * arithmetically from type, chapter, section and mode. Channel settings load separately through
 * InitChannelVersionData and fall back to channel 0.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public partial class CSDatabase
{
    /// <summary>
    /// Public static flag, so it is not reset when ResetData swaps in a new instance.
    /// </summary>
    public static bool s_IsDataError = false;
    private static int s_TalkChapterID;
    private static string s_TalkRoleID = string.Empty;
    private static int s_ParseChapterTalkMode;
    public bool m_LoadEquipInfoSuccess;
    private Dictionary<string, int> m_CurrentNeedMaterial;
    private int m_MaxLevel;
    private CSInviteData m_SelfInviteData;
    public bool m_LoadLogisticsInfoSuccess;
    /// <summary>
    /// Starts with "20", so GetDataTypeById classifies this id as DataType.NPC.
    /// </summary>
    public static string s_TutorialNPC = "2009999";
    private CSNetwork m_NowNetwork;
    private static int s_ParseRoleInteractiveMode;
    private static int s_StoryChapterID;
    private static int s_StoryShowTime;
    private static string s_StoryRoleAudio = string.Empty;

    /// <summary>
    /// A separate table from m_ChapterTable, which is the one every chapter query in the region
    /// below reads.
    /// </summary>
    private CSDatabase.ChapterDataTable m_ChapterData = new CSDatabase.ChapterDataTable();
    private Dictionary<DayOfWeek, List<CSDatabase.WeekInfo>> m_WeekOpenData = new Dictionary<DayOfWeek, List<CSDatabase.WeekInfo>>();
    /// <summary>
    /// Two-level lookup: a string key selects an inner dictionary whose int keys each map to a list
    /// of ChapterTalk rows.
    /// </summary>
    private Dictionary<string, Dictionary<int, List<CSDatabase.ChapterTalk>>> m_ChapterTalkData = new Dictionary<string, Dictionary<int, List<CSDatabase.ChapterTalk>>>();
    private string m_ChapterTalkFilePath = string.Empty;
    public Dictionary<string, List<CSDatabase.CSCombineData>> m_CombineData = new Dictionary<string, List<CSDatabase.CSCombineData>>();
    public Dictionary<CSDatabase.CostType, CSDatabase.CSCost> m_CostData = new Dictionary<CSDatabase.CostType, CSDatabase.CSCost>();
    private CSDatabase.InventoryDatabase m_inventoryDatabase = new CSDatabase.InventoryDatabase();
    private CSDatabase.InventoryOwn m_InventoryOwn = new CSDatabase.InventoryOwn();
    private CSDatabase.EventTimeTable m_eventTimeTable = new CSDatabase.EventTimeTable();
    public Dictionary<int, CSDatabase.CSExp> m_ExpData = new Dictionary<int, CSDatabase.CSExp>();
    private CSDatabase.FragmentTable m_fragmentTable = new CSDatabase.FragmentTable();
    private List<CSInviteData> m_InviteData = new List<CSInviteData>();
    private CSDatabase.ItemTable m_itemTable = new CSDatabase.ItemTable();
    private CSDatabase.LogisticsDatabase m_logisticsDatabase = new CSDatabase.LogisticsDatabase();
    private CSDatabase.LogisticsOwn m_logisticsOwn = new CSDatabase.LogisticsOwn();
    private CSDatabase.MessageTable m_messageTable = new CSDatabase.MessageTable();
    private CSDatabase.MissionTable m_MissionTable = new CSDatabase.MissionTable();
    private Dictionary<string, CSDatabase.MissionTypePic> m_MissionTypePicTable = new Dictionary<string, CSDatabase.MissionTypePic>();
    private List<string> m_NpcEquip_Gloves = new List<string>();
    private List<string> m_NpcEquip_Shoes = new List<string>();
    private List<string> m_NpcEquip_Bikini = new List<string>();
    private CSDatabase.NpcTable m_npcTable = new CSDatabase.NpcTable();
    private List<CSNetwork> m_Network = new List<CSNetwork>();
    private List<CSNetwork> m_NetworkOrder = new List<CSNetwork>();
    public List<CSDatabase.CSPvpReward> m_PvpRewardData = new List<CSDatabase.CSPvpReward>();
    private CSDatabase.RoleTable m_roleTable = new CSDatabase.RoleTable();
    private Dictionary<CSRoleInteractiveType, List<CSDatabase.CSRoleInteractive>> m_RoleInteractive = new Dictionary<CSRoleInteractiveType, List<CSDatabase.CSRoleInteractive>>();
    private CSDatabase.SkillTable m_skillTable = new CSDatabase.SkillTable();
    private Dictionary<int, CSDatabase.SkillEffectType> m_effectDescription = new Dictionary<int, CSDatabase.SkillEffectType>();
    private CSDatabase.SkillPointCostTable m_skillPointCostTable = new CSDatabase.SkillPointCostTable();
    private Dictionary<string, CSDatabase.RoleStoryContent> m_RoleStoryContent = new Dictionary<string, CSDatabase.RoleStoryContent>();
    private CSDatabase.SuitTable m_suitTable = new CSDatabase.SuitTable();
    private CSDatabase.SuitSkill m_suitSkill = new CSDatabase.SuitSkill();
    public Dictionary<string, CSDatabase.CSTutorialAndLock> m_TutorialAndLocData = new Dictionary<string, CSDatabase.CSTutorialAndLock>();
    public List<CSDatabase.CSVIP> m_VipData = new List<CSDatabase.CSVIP>();
    private CSDatabase.LevelUpSkillCostTable m_LevelUpSkillCostTable = new CSDatabase.LevelUpSkillCostTable();

    /// <summary>
    /// Runs once, before the first access to CSDatabase, so instance is never null when other code
    /// reads it.
    /// </summary>
    static CSDatabase()
    {
        CSDatabase.instance = new CSDatabase();
    }
    /// <summary>
    /// Only the static constructor and ResetData assign this, so callers holding an older reference
    /// keep the old tables after a reset.
    /// </summary>
    public static CSDatabase instance
    {
        get;
        private set;
    }
    /// <summary>
    /// Apart from the field initializers, the inventory and logistics databases are the only
    /// structures built here; every other table stays empty until LoadData or its loaders fill it.
    /// </summary>
    private CSDatabase()
    {
        this.CreateInventoryDatabase();
        this.CreateLogisticsDatabase();
    }
    /// <summary>
    /// The new instance gets the network list copied from the current one before the swap, so that
    /// list survives. Every other table starts over from its initializer and must be reloaded with
    /// LoadData.
    /// </summary>
    public static void ResetData()
    {
        CSDatabase cSDatabase = new CSDatabase();
        cSDatabase.CloneNetwork(CSDatabase.instance.GetNetworkList(true));
        CSDatabase.instance = cSDatabase;
    }

    /// <summary>
    /// Loads the role and message tables alone; LoadData also calls this, so those two tables are
    /// filled again by a full load.
    /// </summary>
    public void PreInit()
    {
        this.LoadRoleInfoData();
        this.LoadMessageInfoData();
    }

    /// <summary>
    /// Refreshes the localization string table first, then runs every table loader in a fixed
    /// sequence, and initializes the avatar module only after all tables have been read. Calling it
    /// twice on the same instance re-adds rows, and dictionary-based loaders such as
    /// LoadActivityTypeData throw on the duplicate keys.
    /// </summary>
    public void LoadData()
    {
        UnityEngine.Debug.Log(">>>>>>>");
        CSLocalization.instance.ReInitStringTable();
        this.PreInit();
        this.LoadEquipInfoData();
        this.LoadChapterInfoData();
        this.LoadSkillInfoData();
        this.LoadSkillPointCostData();
        this.LoadItemInfoData();
        this.LoadNpcInfoData();
        this.LoadFragmentInfoData();
        this.LoadLevelUpSkillCostData();
        this.LoadExpData();
        this.LoadMissionData();
        this.LoadSuitInfoData();
        this.LoadLogisticsInfoData();

        this.LoadCostData();
        this.LoadPVP_RewardData();
        this.LoadTutorialAndLockData();
        this.LoadRoleInteractiveData();
        this.LoadEventTimeList();
        this.LoadActivityTypeData();
        this.LoadVipData();
        this.LoadInviteData();
        this.LoadCombieData();
        this.LoadStoryData();
        CSReadAvatarModule.s_instance.Init();
    }

    /// <summary>
    /// Walks every NPC and every equipment id it lists, and gathers into one string a line for each
    /// id with no inventory entry and for each entry whose model prefab cannot be loaded from
    /// Prefab/Avatar/. The result is logged once as a warning, empty when nothing is missing.
    /// </summary>
    private void TestNpcEquip()
    {
        string empty = string.Empty;
        CSDatabase.NpcTable npcTable = CSDatabase.instance.GetNpcTable();
        using (CSDatabase.NpcTable.Enumerator npcEnumerator = npcTable.GetEnumerator())
        {
            while (npcEnumerator.MoveNext())
            {
                KeyValuePair<string, CSDatabase.NpcInfo> npc = npcEnumerator.Current;
                // The NPC's equipment ids are copied into a new list before iterating.
                using (List<string>.Enumerator equipEnumerator = new List<string>(npc.Value.m_equipIn).GetEnumerator())
                {
                    while (equipEnumerator.MoveNext())
                    {
                        string equipId = equipEnumerator.Current;
                        // Empty and null ids are skipped, so blank equipment slots produce no
                        // report line.
                        if (equipId != string.Empty && equipId != null)
                        {
                            CSDatabase.InventoryInfo inventoryInfoById = CSDatabase.instance.GetInventoryInfoById(equipId);
                            if (inventoryInfoById == null)
                            {
                                empty = string.Concat(new object[]
                                {
                                    empty,
                                    npc.Value.m_id,
                                    " equit:",
                                    equipId,
                                    " 裝備資訊不存在\n"
                                });
                            }
                            else
                            {
                                GameObject gameObject = Resources.Load("Prefab/Avatar/" + inventoryInfoById.m_model, typeof(GameObject)) as GameObject;
                                if (gameObject == null)
                                {
                                    empty = string.Concat(new object[]
                                    {
                                        empty,
                                        "NPC ID:",
                                        npc.Value.m_id,
                                        " equit:",
                                        equipId,
                                        " model:",
                                        inventoryInfoById.m_model,
                                        " 裝備model不存在\n"
                                    });
                                }
                            }
                        }
                    }
                }
            }
        }
        Debug.LogWarning(empty);
    }

    /// <summary>
    /// Filled lazily on first read, using the Count == 0 test, with quality codes 0 to 6 plus 99
    /// for blueprints. Any other code has no entry.
    /// </summary>
    private Dictionary<int, string> FrameName
    {
        get
        {
            if (this.m_FrameName.Count == 0)
            {
                this.m_FrameName.Add(0, "item_frame_Gray");
                this.m_FrameName.Add(1, "item_frame_witer");
                this.m_FrameName.Add(2, "item_frame_green");
                this.m_FrameName.Add(3, "item_frame_blue");
                this.m_FrameName.Add(4, "item_frame_Purple");
                this.m_FrameName.Add(5, "item_frame_gold");
                this.m_FrameName.Add(6, "item_frame_red");
                this.m_FrameName.Add(99, "item_Frame_blueprint");
            }
            return this.m_FrameName;
        }
    }

    public string GetFrameName(int quality, CSDatabase.InventoryInfo inventoryInfo = null)
    {
        // An equipment entry with zero owned amount that has a blueprint item gets quality 99 and
        // the blueprint frame instead of its rarity frame. With inventoryInfo null the given
        // quality is used unchanged.
        if (inventoryInfo != null && inventoryInfo.Amount == 0)
        {
            CSDatabase.ItemInfo itemOfBlueprintByEquipId = CSDatabase.instance.GetItemOfBlueprintByEquipId(inventoryInfo.m_id);
            if (itemOfBlueprintByEquipId != null)
            {
                quality = 99;
            }
        }
        // Goes through CSDatabase.instance rather than this, so an instance left over from before
        // a ResetData reads the current singleton's frame table.
        if (!CSDatabase.instance.FrameName.ContainsKey(quality))
        {
            // Unknown quality codes, for example 7, give an empty frame name instead of throwing.
            return string.Empty;
        }
        return CSDatabase.instance.FrameName[quality];
    }

    /// <summary>
    /// Null is treated as empty, giving "level_word_"; "ssr" becomes "level_word_SSR".
    /// </summary>
    public string GetRareName(string rare)
    {
        if (rare == null)
        {
            rare = string.Empty;
        }
        return "level_word_" + rare.ToUpper();
    }

    /// <summary>
    /// The icon name must be at least 8 characters long, or Substring throws; names starting with
    /// "UI_CH00H" need a ninth character as well. For example "UI_CH00HA12" maps to Accessory and
    /// "UI_CH00H012" to Hair. An unrecognised prefix returns EquipOrder.Max as the no-slot value.
    /// </summary>
    public CSDatabase.EquipOrder GetEquipOrderByIcon(string iconName)
    {
        string key;
        switch (key = iconName.Substring(0, 8))
        {
        case "UI_CH00H":
            if (iconName.Substring(0, 9) == "UI_CH00HA")
            {
                return CSDatabase.EquipOrder.Accessory;
            }
            return CSDatabase.EquipOrder.Hair;
        case "UI_CH00B":
            return CSDatabase.EquipOrder.Bikini;
        case "UI_CH00G":
            return CSDatabase.EquipOrder.Gloves;
        case "UI_CH00S":
            return CSDatabase.EquipOrder.Shoes;
        case "UI_CH00A":
            return CSDatabase.EquipOrder.Waist;
        }
        return CSDatabase.EquipOrder.Max;
    }

    /// <summary>
    /// Returns a default icon name per slot that GetEquipOrderByIcon maps back to the same slot;
    /// Max or any other value gives an empty string.
    /// </summary>
    public string GetDefaultIconByEquipOrder(CSDatabase.EquipOrder order)
    {
        switch (order)
        {
        case CSDatabase.EquipOrder.Hair:
            return "UI_CH00H0";
        case CSDatabase.EquipOrder.Bikini:
            return "UI_CH00B0";
        case CSDatabase.EquipOrder.Gloves:
            return "UI_CH00G0";
        case CSDatabase.EquipOrder.Shoes:
            return "UI_CH00S0";
        case CSDatabase.EquipOrder.Waist:
            return "UI_CH00A001";
        case CSDatabase.EquipOrder.Accessory:
            return "UI_CH00HA";
        }
        return string.Empty;
    }

    /// <summary>
    /// 依照編號來看是屬於哪個部位
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public CSDatabase.EquipOrder GetEquipOrderById(string id)
    {
        // Null, empty and "0" are treated as no equipment and give Max without touching Substring.
        // Any other id must be at least four characters long. Slot order here differs from the
        // icon prefixes: 0104 is Waist and 0105 is Shoes, so "01030012" maps to Gloves.
        if (!string.IsNullOrEmpty(id) && !(id == "0"))
        {
            string key;
            switch (key = id.Substring(0, 4))
            {
            case "0101":
                return CSDatabase.EquipOrder.Hair;
            case "0102":
                return CSDatabase.EquipOrder.Bikini;
            case "0103":
                return CSDatabase.EquipOrder.Gloves;
            case "0104":
                return CSDatabase.EquipOrder.Waist;
            case "0105":
                return CSDatabase.EquipOrder.Shoes;
            case "0106":
                return CSDatabase.EquipOrder.Accessory;
            }
        }
        return CSDatabase.EquipOrder.Max;
    }

    public CSDatabase.DataType GetDataTypeById(string id)
    {
        // Only the first two characters decide the category, so a one-character id throws in
        // Substring. For example "0512..." maps to Fragment and an unlisted prefix such as "07"
        // maps to None.
        if (!string.IsNullOrEmpty(id))
        {
            string key;
            switch (key = id.Substring(0, 2))
            {
            case "01":
                return CSDatabase.DataType.Equipment;
            case "02":
                return CSDatabase.DataType.Item;
            case "03":
                return CSDatabase.DataType.Skill;
            case "04":
                return CSDatabase.DataType.Logistics;
            case "05":
                return CSDatabase.DataType.Fragment;
            case "10":
                return CSDatabase.DataType.Chapter;
            case "11":
                return CSDatabase.DataType.Role;
            case "20":
                return CSDatabase.DataType.NPC;
            case "50":
                return CSDatabase.DataType.Blueprint;
            case "60":
                return CSDatabase.DataType.RankItem;
            }
        }
        return CSDatabase.DataType.None;
    }

    /// <summary>
    /// 讀取Resource或tmp
    /// </summary>
    public void ParseTextData(string text, Action<string[]> doSomeThing)
    {
        // A null text is what LoadTextData returns when a table cannot be found, so a missing
        // table makes its loader add nothing.
        if (text == null)
        {
            return;
        }
        string[] crlfSeparators = new string[]
        {
            "\r\n"
        };
        string[] lfSeparators = new string[]
        {
            "\n"
        };
        char[] separator = new char[]
        {
            '\t'
        };
        // Splits on CRLF first and falls back to LF only when that leaves exactly one line, so
        // files with either line ending parse. Empty lines are dropped by RemoveEmptyEntries.
        string[] lines = text.Split(crlfSeparators, StringSplitOptions.RemoveEmptyEntries);
        if (lines.Length == 1)
        {
            lines = text.Split(lfSeparators, StringSplitOptions.RemoveEmptyEntries);
        }
        // Starts at index 1, so the first line is always treated as a header and never passed to
        // the callback. Fields keep empty strings between consecutive tabs, so column positions
        // stay fixed.
        for (int i = 1; i < lines.Length; i++)
        {
            string[] obj = lines[i].Split(separator);
            doSomeThing(obj);
        }
    }

    /// <summary>
    /// Unlike the callback overload, this one keeps the first line and returns every line, header
    /// included, as a string array in the list. Null or empty input gives an empty list.
    /// </summary>
    public ArrayList ParseTextData(string Data, FileSeparateType Type = FileSeparateType.TAB)
    {
        ArrayList arrayList = new ArrayList();
        if (Data != null && Data != string.Empty)
        {
            // The comma is the default, so a FileSeparateType other than CSV or TAB also splits on
            // commas.
            char separator = ',';
            if (Type == FileSeparateType.CSV)
            {
                separator = ',';
            }
            else if (Type == FileSeparateType.TAB)
            {
                separator = '\t';
            }
            string[] crlfSeparators = new string[]
            {
                "\r\n"
            };
            string[] lfSeparators = new string[]
            {
                "\n"
            };
            string[] lines = Data.Split(crlfSeparators, StringSplitOptions.RemoveEmptyEntries);
            if (lines.Length == 1)
            {
                lines = Data.Split(lfSeparators, StringSplitOptions.RemoveEmptyEntries);
            }
            for (int i = 0; i < lines.Length; i++)
            {
                string text = lines[i];
                char[] fieldSeparators = new char[]
                {
                    separator
                };
                string[] value = text.Split(fieldSeparators);
                arrayList.Add(value);
            }
        }
        return arrayList;
    }

    /// <summary>
    /// Written through the FrameName property the first time it is read.
    /// </summary>
    private Dictionary<int, string> m_FrameName = new Dictionary<int, string>();
    public Dictionary<ActivityType, CSActivityTypeData> m_ActivityTypeData = new Dictionary<ActivityType, CSActivityTypeData>();
    /// <summary>
    /// Looks up Data/&lt;path&gt;/&lt;filename&gt; when a path is given and Data/&lt;filename&gt;
    /// otherwise. On a miss it reports a data-error event when the analytics instance exists and
    /// returns null.
    /// </summary>
    private string LoadingFromResources(string filename, string path = "")
    {
        TextAsset textAsset;
        if (path != string.Empty)
        {
            textAsset = (Resources.Load("Data/" + path + "/" + filename) as TextAsset);
        }
        else
        {
            textAsset = (Resources.Load("Data/" + filename) as TextAsset);
        }
        if (textAsset != null)
        {
            return textAsset.text;
        }
        if (CSTalkingData.s_instance != null)
        {
            CSTalkingData.s_instance.OnEvent("資料錯誤", "Resource 載入資料錯", filename);
        }
        return null;
    }

    public string LoadTextData(string filename, string path = "", bool IsCheck = true)
    {
        // When IsCheck is true and the scene manager is set to the Resource data type, the cache
        // is never consulted. When IsCheck is false, as in InitChannelVersionData, the cache is
        // always tried first.
        if (IsCheck && CSSceneManager.s_instance.m_DataType == CSSceneManager.ResourcesDataType.Resource)
        {
            return this.LoadingFromResources(filename, path);
        }
        // The cache file is <temporaryCachePath>/<filename>.txt without the path argument, so
        // tables from different Resources subfolders share one flat cache namespace.
        string cachedFilePath = System.IO.Path.Combine(Application.temporaryCachePath, filename + ".txt");
        if (System.IO.File.Exists(cachedFilePath))
        {
            try
            {
                FileStream fileStream = new FileStream(cachedFilePath, FileMode.Open);
                StreamReader streamReader = new StreamReader(fileStream);
                string text = streamReader.ReadToEnd();
                fileStream.Close();
                if (text != null)
                {
                    return text;
                }
                return null;
            }
            catch (System.IO.IOException ex)
            {
                UnityEngine.Debug.Log(ex);
                if (CSTalkingData.s_instance != null)
                {
                    CSTalkingData.s_instance.OnEvent("資料錯誤", "Temp 載入資料錯誤", filename + " " + ex.ToString());
                }
                CSUIsManager.BalckAndCanNotClick(ex.ToString());
                return null;
            }
        }
        // Reached only when no cached file exists; the Resources copy is used instead.
        return this.LoadingFromResources(filename, path);
    }

    /// <summary>
    /// Returns 0 when enough fragments are held for the next step, 1 when the target is at max
    /// stars or the next step needs 0, 2 when fragments are short, and 3 when no target is found.
    /// Targets are checked in the order equipment, logistics, item. For example equipment level 2
    /// with conditions {10,20,30} and Amount 25 compares against 30 and returns 2.
    /// </summary>
    public int CheckFragment(CSDatabase.FragmentInfo fragmentInfo)
    {
        CSDatabase.InventoryInfo inventoryInfoById = CSDatabase.instance.GetInventoryInfoById(fragmentInfo.m_correspondingEquipment);
        if (inventoryInfoById != null)
        {
            if (inventoryInfoById.m_lv >= CSGlobalScript.s_MaxStarCount)
            {
                return 1;
            }
            // A level at or beyond the condition array length leaves this block without a result,
            // so the lookup continues with logistics and then items.
            if (inventoryInfoById.m_lv < fragmentInfo.m_condition.Length)
            {
                if (fragmentInfo.m_condition[inventoryInfoById.m_lv] == 0)
                {
                    return 1;
                }
                if (fragmentInfo.Amount >= fragmentInfo.m_condition[inventoryInfoById.m_lv])
                {
                    return 0;
                }
                return 2;
            }
        }
        CSDatabase.LogisticsInfo logisticsInfoById = CSDatabase.instance.GetLogisticsInfoById(fragmentInfo.m_correspondingEquipment);
        if (logisticsInfoById != null)
        {
            if (logisticsInfoById.m_lv >= CSGlobalScript.s_MaxStarCount)
            {
                return 1;
            }
            if (logisticsInfoById.m_lv < fragmentInfo.m_condition.Length)
            {
                if (fragmentInfo.m_condition[logisticsInfoById.m_lv] == 0)
                {
                    return 1;
                }
                if (fragmentInfo.Amount >= fragmentInfo.m_condition[logisticsInfoById.m_lv])
                {
                    return 0;
                }
                return 2;
            }
        }
        CSDatabase.ItemInfo itemInfoById = CSDatabase.instance.GetItemInfoById(fragmentInfo.m_correspondingEquipment);
        if (itemInfoById != null)
        {
            // Items ignore level and always compare against the first condition entry, so
            // m_condition must have at least one element.
            if (fragmentInfo.Amount >= fragmentInfo.m_condition[0])
            {
                return 0;
            }
            return 2;
        }
        return 3;
    }

    /// <summary>
    /// Copies id, amount and the original id and amount from a server reward into a RewardInfo.
    /// </summary>
    public static CSDatabase.RewardInfo NewRewardInfo(CSRespondData.Reward _Reward)
    {
        return CSDatabase.NewRewardInfo(_Reward.id, _Reward.amount, _Reward.original_id, _Reward.original_amount);
    }
    public static CSDatabase.RewardInfo NewRewardInfo(string id, int amount, string original_id = "", int original_amount = 0)
    {
        return new CSDatabase.RewardInfo
        {
            m_ID = id,
            m_Amount = amount,
            m_OriginalId = original_id,
            m_OriginalAmount = original_amount
        };
    }

    /// <summary>
    /// Fragments are looked up first. If the id names a fragment, the search continues under its
    /// corresponding equipment id, and every later match in the order logistics, inventory, item
    /// writes its icon onto the fragment, so the last match wins. Without a fragment, the first of
    /// those three tables containing the id supplies the result. The data type is then set from the
    /// result's own id prefix; null means no table has the id.
    /// </summary>
    public CSDatabase.BaseInfo GetBaseInfoById(string id)
    {
        bool flag = false;
        CSDatabase.BaseInfo baseInfo = null;
        CSDatabase.FragmentInfo fragmentInfoById = CSDatabase.instance.GetFragmentInfoById(id);
        if (fragmentInfoById != null)
        {
            baseInfo = fragmentInfoById;
            flag = true;
            id = fragmentInfoById.m_correspondingEquipment;
        }
        if (baseInfo == null || flag)
        {
            CSDatabase.LogisticsInfo logisticsInfoById = CSDatabase.instance.GetLogisticsInfoById(id);
            if (logisticsInfoById != null)
            {
                if (baseInfo == null)
                {
                    baseInfo = logisticsInfoById;
                }
                if (flag)
                {
                    // Assigns the target's icon onto the fragment object that this method returns.
                    baseInfo.m_icon = logisticsInfoById.m_icon;
                }
            }
        }
        if (baseInfo == null || flag)
        {
            CSDatabase.InventoryInfo inventoryInfoById = CSDatabase.instance.GetInventoryInfoById(id);
            if (inventoryInfoById != null)
            {
                if (baseInfo == null)
                {
                    baseInfo = inventoryInfoById;
                }
                if (flag)
                {
                    baseInfo.m_icon = inventoryInfoById.m_icon;
                }
            }
        }
        if (baseInfo == null || flag)
        {
            CSDatabase.ItemInfo itemInfoById = CSDatabase.instance.GetItemInfoById(id);
            if (itemInfoById != null)
            {
                if (baseInfo == null)
                {
                    baseInfo = itemInfoById;
                }
                if (flag)
                {
                    baseInfo.m_icon = itemInfoById.m_icon;
                }
            }
        }
        if (baseInfo != null)
        {
            baseInfo.m_dataType = CSDatabase.instance.GetDataTypeById(baseInfo.m_id);
        }
        return baseInfo;
    }
    /// <summary>
    /// 載入活動類型
    /// </summary>
    private void LoadActivityTypeData()
    {
        // Reads ActivityType from the Local subfolder, or from the cache under the rules of
        // LoadTextData. Column 1 of each row is skipped.
        string text = this.LoadTextData("ActivityType", "Local", true);
        this.ParseTextData(text, delegate (string[] fields)
        {
            CSActivityTypeData csactivityTypeData = new CSActivityTypeData();
            csactivityTypeData.m_ID = CSCommonFunctionScript.GetIntData(fields, 0, string.Empty);
            csactivityTypeData.m_ShowReward = CSCommonFunctionScript.GetStringData(fields, 2);
            csactivityTypeData.m_ShowBar = CSCommonFunctionScript.GetStringData(fields, 3);
            csactivityTypeData.m_GetButton = CSCommonFunctionScript.GetIntData(fields, 4, string.Empty);
            csactivityTypeData.m_Interface = CSCommonFunctionScript.GetStringData(fields, 5);
            csactivityTypeData.m_Open = CSCommonFunctionScript.GetIntData(fields, 6, string.Empty);
            csactivityTypeData.m_Icon = CSCommonFunctionScript.GetStringData(fields, 7);
            string stringData = CSCommonFunctionScript.GetStringData(fields, 8);
            if (stringData != string.Empty)
            {
                // Enum.Parse throws on a name that ActivityType does not define, which stops the
                // rest of the table loading. An empty column gives None instead.
                csactivityTypeData.m_Type = (ActivityType)Enum.Parse(typeof(ActivityType), stringData);
            }
            else
            {
                csactivityTypeData.m_Type = ActivityType.None;
            }
            stringData = CSCommonFunctionScript.GetStringData(fields, 9);
            if (stringData != string.Empty)
            {
                csactivityTypeData.m_LockType = (CSDatabase.LockType)Enum.Parse(typeof(CSDatabase.LockType), stringData);
            }
            else
            {
                csactivityTypeData.m_LockType = CSDatabase.LockType.None;
            }
            csactivityTypeData.m_InterfaceSubType = CSCommonFunctionScript.GetStringData(fields, 10);
            // Keyed by the numeric ID column cast to ActivityType, not by the parsed m_Type. A
            // repeated ID throws from Add.
            this.m_ActivityTypeData.Add((ActivityType)csactivityTypeData.m_ID, csactivityTypeData);
        });
    }

    /// <summary>
    /// Returns null and logs when the type is missing, so callers must handle null.
    /// </summary>
    public CSActivityTypeData GetActivityTypeData(ActivityType Type)
    {
        if (!m_ActivityTypeData.ContainsKey(Type))
        {
            Debug.Log("GetActivityTypeData can not found " + Type);
            return null;
        }
        return this.m_ActivityTypeData[Type];
    }

    /// <summary>
    /// Collapses type codes into their hundred-wide group: 400-499 becomes 400, 500-599 becomes
    /// 500, 600-699 becomes 600, 900-999 becomes 900 and 1000-1099 becomes 1000. Anything else is
    /// returned unchanged, so 523 becomes 500 and 750 stays 750.
    /// </summary>
    public static int OriginalTypeToType(int type)
    {
        int result = type;
        if (type < 500 || type > 599)
        {
            if (type < 400 || type > 499)
            {
                if (type >= 600 && type <= 699)
                {
                    result = 600;
                }
                else if (type >= 1000 && type <= 1099)
                {
                    result = 1000;
                }
                else if (type >= 900 && type <= 999)
                {
                    result = 900;
                }
            }
            else
            {
                result = 400;
            }
        }
        else
        {
            result = 500;
        }
        return result;
    }

    private AttributeCostTable m_attributePointCostTable = new AttributeCostTable();

    private void LoadAttributePointCostData()
    {
        string text = this.LoadTextData("attribute_point_cost", "UrlFile", true);
        this.ParseTextData(text, delegate(string[] fields)
        {
            // Rows with fewer than two fields are logged and skipped. Non-numeric values make
            // int.Parse throw, and a repeated value makes Add throw.
            if (fields.Length < 2)
            {
                Debug.Log("There are not enough fields in attribute_point_cost");
            }
            else
            {
                AttributePointCost attributePointCost = new AttributePointCost();
                attributePointCost.m_value = int.Parse(fields[0].ToString());
                attributePointCost.m_cost = int.Parse(fields[1].ToString());
                this.m_attributePointCostTable.Add(attributePointCost.m_value, attributePointCost);
            }
        });
    }

    /// <summary>
    /// Returns int.MaxValue when no row exists for the value.
    /// </summary>
    public int GetCostByValue(int Value)
    {
        if (!this.m_attributePointCostTable.ContainsKey(Value))
        {
            return 2147483647;
        }
        return this.m_attributePointCostTable[Value].m_cost;
    }

    private ChannelVersionTable m_ChannelVersionTable = new ChannelVersionTable();

    /// <summary>
    /// 初始化渠道版本資料
    /// </summary>
    public void InitChannelVersionData()
    {
        // Passes IsCheck false, so a cached channelVersion file takes precedence over the Setting
        // subfolder in Resources.
        string text = this.LoadTextData("channelVersion", "Setting", false);
        this.ParseTextData(text, delegate(string[] fields)
        {
            CSChannelData csChannelData = new CSChannelData();
            // A non-numeric ID leaves m_ID at 0, which makes that row the channel 0 entry used as
            // the fallback by every getter below. Rows need at least three fields, or the indexing
            // throws.
            int.TryParse(fields[0], out csChannelData.m_ID);
            csChannelData.m_Version = fields[1];
            Debug.LogError("_Data.m_Version" + csChannelData.m_Version);
            csChannelData.m_DownloadURL = fields[2];
            if (fields.Length > 3)
            {
                csChannelData.m_FiveStarURL = fields[3];
            }
            if (fields.Length > 4)
            {
                csChannelData.m_TucaoURL = fields[4];
            }
            if (fields.Length > 5)
            {
                csChannelData.m_NetworkFileName = fields[5];
            }
            else
            {
                // Rows without a sixth column use "network_info" as the network file name.
                csChannelData.m_NetworkFileName = "network_info";
            }
            if (fields.Length > 6)
            {
                int.TryParse(fields[6], out csChannelData.m_IapType);
            }
            // When a channel ID repeats, only its first row is kept.
            if (!this.m_ChannelVersionTable.ContainsKey(csChannelData.m_ID))
            {
                this.m_ChannelVersionTable.Add(csChannelData.m_ID, csChannelData);
            }
        });
    }

    /// <summary>
    /// Each per-channel getter uses the same three-step lookup: the requested channel, then channel
    /// 0, then a hard-coded default. Here the default is "1.0.0"; the string getters fall back to
    /// empty and GetIapTypeByChannel to -1.
    /// </summary>
    public string GetVersionByChannel(int channel)
    {
        if (this.m_ChannelVersionTable.ContainsKey(channel))
        {
            return this.m_ChannelVersionTable[channel].m_Version;
        }
        if (this.m_ChannelVersionTable.ContainsKey(0))
        {
            return this.m_ChannelVersionTable[0].m_Version;
        }
        return "1.0.0";
    }

    public string GetDownloadUrlByChannel(int channel)
    {
        if (this.m_ChannelVersionTable.ContainsKey(channel))
        {
            return this.m_ChannelVersionTable[channel].m_DownloadURL;
        }
        if (this.m_ChannelVersionTable.ContainsKey(0))
        {
            return this.m_ChannelVersionTable[0].m_DownloadURL;
        }
        return string.Empty;
    }

    public string GetFiveStartUrlByChannel(int channel)
    {
        if (this.m_ChannelVersionTable.ContainsKey(channel))
        {
            return this.m_ChannelVersionTable[channel].m_FiveStarURL;
        }
        if (this.m_ChannelVersionTable.ContainsKey(0))
        {
            return this.m_ChannelVersionTable[0].m_FiveStarURL;
        }
        return string.Empty;
    }

    public string GetTucaoUrlByChannel(int channel)
    {
        if (this.m_ChannelVersionTable.ContainsKey(channel))
        {
            return this.m_ChannelVersionTable[channel].m_TucaoURL;
        }
        if (this.m_ChannelVersionTable.ContainsKey(0))
        {
            return this.m_ChannelVersionTable[0].m_TucaoURL;
        }
        return string.Empty;
    }

    public string GetNetworkFileNameByChannel(int channel)
    {
        if (this.m_ChannelVersionTable.ContainsKey(channel))
        {
            return this.m_ChannelVersionTable[channel].m_NetworkFileName;
        }
        if (this.m_ChannelVersionTable.ContainsKey(0))
        {
            return this.m_ChannelVersionTable[0].m_NetworkFileName;
        }
        return string.Empty;
    }

    public int GetIapTypeByChannel(int channel)
    {
        if (this.m_ChannelVersionTable.ContainsKey(channel))
        {
            return this.m_ChannelVersionTable[channel].m_IapType;
        }
        if (this.m_ChannelVersionTable.ContainsKey(0))
        {
            return this.m_ChannelVersionTable[0].m_IapType;
        }
        return -1;
    }

    private ChapterTable m_ChapterTable = new ChapterTable();

    #region [關卡資料]
    /// <summary>
    /// 取得所有戰鬥中關卡資訊
    /// </summary>
    /// <returns></returns>
    public CSDatabase.ChapterTable GetChapterTable()
    {
        return this.m_ChapterTable;
    }
    /// <summary>
    /// 取得關卡的資訊藉由其ID
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public CSDatabase.ChapterInfo GetChapterInfoById(int id)
    {
        if (this.m_ChapterTable.ContainsKey(id))
        {
            return this.m_ChapterTable[id];
        }
        return null;
    }
    /// <summary>
    /// 取得關卡的資訊藉由npcId
    /// </summary>
    /// <param name="npcId"></param>
    /// <returns></returns>
    public CSDatabase.ChapterInfo GetChapterInfoByNpcId(string npcId, CSDatabase.CSChapterType type)
    {
        // Returns the first entry in dictionary enumeration order that matches both NPC id and
        // chapter type; later matches are ignored.
        foreach (KeyValuePair<int, CSDatabase.ChapterInfo> current in this.m_ChapterTable)
        {
            if (current.Value.m_NPCID == npcId && current.Value.m_Type == type)
            {
                return current.Value;
            }
        }
        return null;
    }
    /// <summary>
    /// 清除所有戰鬥中關卡資訊
    /// </summary>
    /// <returns></returns>
    public void ClearChapterData()
    {
        // Resets per-player progress on every chapter while keeping the static chapter rows. It
        // writes three evaluation slots, so each m_Evaluate must hold at least three elements.
        foreach (KeyValuePair<int, CSDatabase.ChapterInfo> current in this.m_ChapterTable)
        {
            current.Value.m_DayAccTimes = 0;
            current.Value.m_Evaluate[0] = 0;
            current.Value.m_Evaluate[1] = 0;
            current.Value.m_Evaluate[2] = 0;
            current.Value.m_EliteRoleID = string.Empty;
            current.Value.m_EliteNpcInfo = null;
            current.Value.m_ElitePlayerInfo = null;
        }
    }
    /// <summary>
    /// 重置所有戰鬥中關卡每日挑戰次數
    /// </summary>
    /// <returns></returns>
    public void ResetDailyChapterData()
    {
        foreach (KeyValuePair<int, CSDatabase.ChapterInfo> current in this.m_ChapterTable)
        {
            // Only normal chapters in mode 1 have their daily attempt and reset counters cleared;
            // other types and modes keep theirs.
            if (current.Value.m_Type == CSDatabase.CSChapterType.Noraml && current.Value.m_Mode == 1)
            {
                current.Value.m_DayAccTimes = 0;
                current.Value.m_DayResetTimes = 0;
            }
        }
    }
    /// <summary>
    /// 取得該關卡的下個小關卡
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public CSDatabase.ChapterInfo GetNextSection(int id)
    {
        // The id must exist, because a missing chapter dereferences null. It returns the first
        // entry found with the same type, chapter and mode and a larger section. That is the
        // immediate next section only if the table enumerates sections in ascending order.
        CSDatabase.ChapterInfo chapterInfoById = this.GetChapterInfoById(id);
        foreach (KeyValuePair<int, CSDatabase.ChapterInfo> current in this.m_ChapterTable)
        {
            if (current.Value.m_Type == chapterInfoById.m_Type)
            {
                if (current.Value.m_Chapter == chapterInfoById.m_Chapter)
                {
                    if (current.Value.m_Mode == chapterInfoById.m_Mode)
                    {
                        if (current.Value.m_Section > chapterInfoById.m_Section)
                        {
                            return current.Value;
                        }
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 取得同章節同模式的所有小關卡
    /// </summary>
    /// <returns></returns>
    public System.Collections.ArrayList GetAllChapterInfoById(CSDatabase.CSChapterType type, int chapter, int mode)
    {
        System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
        foreach (KeyValuePair<int, CSDatabase.ChapterInfo> current in this.m_ChapterTable)
        {
            if (current.Value.m_Type == type)
            {
                if (current.Value.m_Chapter == chapter)
                {
                    if (current.Value.m_Mode == mode)
                    {
                        arrayList.Add(current.Value);
                    }
                }
            }
        }
        return arrayList;
    }

    /// <summary>
    /// Finds the largest id below the given one with the same type and mode, ignoring the chapter
    /// number, so the result can come from the previous chapter. The given id must exist.
    /// </summary>
    public CSDatabase.ChapterInfo GetLessThenChapterInfo(int ID)
    {
        CSDatabase.ChapterInfo chapterInfoById = this.GetChapterInfoById(ID);
        CSDatabase.ChapterInfo chapterInfo = null;
        foreach (KeyValuePair<int, CSDatabase.ChapterInfo> current in this.m_ChapterTable)
        {
            if (current.Value.m_Type == chapterInfoById.m_Type && current.Value.m_Mode == chapterInfoById.m_Mode)
            {
                if (current.Value.m_ID < chapterInfoById.m_ID)
                {
                    if (chapterInfo == null)
                    {
                        chapterInfo = current.Value;
                    }
                    else if (current.Value.m_ID > chapterInfo.m_ID)
                    {
                        chapterInfo = current.Value;
                    }
                }
            }
        }
        return chapterInfo;
    }

    public CSDatabase.ChapterInfo GetChapterFirstInfo(CSDatabase.CSChapterType type, int chapter = 1, int mode = 0)
    {
        System.Collections.ArrayList allChapterInfoById = this.GetAllChapterInfoById(type, chapter, mode);
        if (allChapterInfoById.Count > 0)
        {
            return allChapterInfoById[0] as CSDatabase.ChapterInfo;
        }
        return null;
    }

    public CSDatabase.ChapterInfo GetChapterLastInfo(CSDatabase.CSChapterType type, int chapter, int mode)
    {
        System.Collections.ArrayList allChapterInfoById = this.GetAllChapterInfoById(type, chapter, mode);
        if (allChapterInfoById.Count > 0)
        {
            return allChapterInfoById[allChapterInfoById.Count - 1] as CSDatabase.ChapterInfo;
        }
        return null;
    }

    /// <summary>
    /// Unlike the three-argument overload, this one ignores mode and picks the highest id in the
    /// chapter by comparing ids, so it does not depend on enumeration order.
    /// </summary>
    public CSDatabase.ChapterInfo GetChapterLastInfo(CSDatabase.CSChapterType type, int chapter)
    {
        CSDatabase.ChapterInfo chapterInfo = null;
        foreach (KeyValuePair<int, CSDatabase.ChapterInfo> current in this.m_ChapterTable)
        {
            if (current.Value.m_Type == type)
            {
                if (current.Value.m_Chapter == chapter)
                {
                    if (chapterInfo == null)
                    {
                        chapterInfo = current.Value;
                    }
                    if (chapterInfo.m_ID < current.Value.m_ID)
                    {
                        chapterInfo = current.Value;
                    }
                }
            }
        }
        return chapterInfo;
    }


    /// <summary>
    /// Builds the id as type*100000 + chapter*1000 + section*10 + mode. For example type 1, chapter
    /// 3, section 5 and mode 1 give 100000 + 3000 + 50 + 1 = 103051. Chapter, section and mode only
    /// stay in their own digits while they are below 100, 100 and 10 respectively.
    /// </summary>
    public CSDatabase.ChapterInfo GetChapterInfo(CSDatabase.CSChapterType type, int chapter, int section, int mode = 0)
    {
        int num = mode;
        num += section * 10;
        num += chapter * 1000;
        num += (int)type * 100000;
        return this.GetChapterInfoById(num);
    }

    /// <summary>
    /// Flattens every reward list of the chapter into one list, in the enumeration order of its
    /// reward dictionary. An unknown id gives an empty list rather than null.
    /// </summary>
    public List<CSDatabase.RewardInfo> GetChapterRewardOfIconById(int id)
    {
        List<CSDatabase.RewardInfo> list = new List<CSDatabase.RewardInfo>();
        if (this.m_ChapterTable.ContainsKey(id))
        {
            using (Dictionary<int, List<CSDatabase.RewardInfo>>.Enumerator enumerator = this.m_ChapterTable[id].m_Reward.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    KeyValuePair<int, List<CSDatabase.RewardInfo>> current = enumerator.Current;
                    foreach (CSDatabase.RewardInfo current2 in current.Value)
                    {
                        list.Add(current2);
                    }
                }
            }
        }
        return list;
    }
    #endregion
}
