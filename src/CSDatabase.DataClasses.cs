/*
 * Holds game configuration data as nested record classes of the partial CSDatabase. It also loads
 * and looks up skill level-up costs. LoadLevelUpSkillCostData parses text rows into
 * m_LevelUpSkillCostTable, a dictionary from mode code to a list of LevelUpSkillCost in row order,
 * and GetSkillLevelCost reads that list, so loading must happen before any lookup. Most other
 * types are plain field holders or named Dictionary subclasses keyed by id or type. A few derive
 * values in setters, such as the capped amount in BaseInfo and the level-scaled effect value in
 * SkillEffect and SkillInfo. The comparer classes order records by numeric id or level for
 * non-generic sorting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class CSDatabase
{
    /// <summary>
    /// Fills m_LevelUpSkillCostTable from the skill_growth_mode_info text data. Each row needs at
    /// least four fields: mode code, level, train point requirement and coin requirement. Rows are
    /// appended in the order they are read, so each mode's list keeps file order, which the fast
    /// path in GetSkillLevelCost relies on. Running this again appends every row a second time
    /// rather than replacing the lists.
    /// </summary>
    private void LoadLevelUpSkillCostData()
    {
        string _Text = LoadTextData("skill_growth_mode_info", string.Empty, true);
        ParseTextData(_Text, (string[] fields) =>
        {
            // Short rows are logged and skipped, and fields past the fourth are ignored.
            if (fields.Length < 4)
            {
                Debug.Log("There are not enough fields in skill_lvup_mode_info");
                return;
            }

            string _ModeCode = fields[0].ToString();
            // The first row seen for a mode code creates its list, and later rows with the same
            // code append to it.
            if (!m_LevelUpSkillCostTable.ContainsKey(_ModeCode))
            {
                m_LevelUpSkillCostTable.Add(_ModeCode, new List<LevelUpSkillCost>());
            }

            LevelUpSkillCost _LevelUpInfo = new LevelUpSkillCost();
            // int.Parse throws a FormatException on a non-numeric field, which propagates out of
            // this callback.
            _LevelUpInfo.m_Level = int.Parse(fields[1].ToString());
            _LevelUpInfo.m_TrainPointRequire = int.Parse(fields[2].ToString());
            _LevelUpInfo.m_CoinRequire = int.Parse(fields[3].ToString());
            m_LevelUpSkillCostTable[_ModeCode].Add(_LevelUpInfo);
        });
    }

    /// <summary>
    /// Returns the cost entry for the next skill level. level is a zero-based index, and the wanted
    /// entry is the one whose m_Level equals level + 1. Returns null for an unknown mode code, a
    /// negative level, a level not below the list count, or when no entry has the matching m_Level.
    /// </summary>
    public LevelUpSkillCost GetSkillLevelCost(string modecode, int level)
    {
        if (!m_LevelUpSkillCostTable.ContainsKey(modecode))
        {
            return null;
        }

        // The bound is the list count, so with 5 rows a level of 5 returns null even if some row
        // has m_Level 6.
        if (level < 0 || level >= m_LevelUpSkillCostTable[modecode].Count)
        {
            return null;
        }

        List<LevelUpSkillCost> _Info = m_LevelUpSkillCostTable[modecode];

        // Fast path for rows stored in level order starting at 1. For example, level 2 reads
        // _Info[2] and expects its m_Level to be 3.
        LevelUpSkillCost _SkillCostTable = _Info[level];
        if (_SkillCostTable.m_Level == level + 1)
        {
            return _SkillCostTable;
        }

        // Fallback linear scan for lists that are not in that order. With duplicate levels, the
        // first match in list order wins.
        for (int i = 0; i < _Info.Count; i++)
        {
            if (_Info[i].m_Level == level + 1)
            {
                return _Info[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Fields shared by the record types below that derive from it: id, display text, icon, levels,
    /// quality and a count. Amount is capped on assignment, while SetNoLimitAmount writes the same
    /// backing field with no cap.
    /// </summary>
    public class BaseInfo
    {
        public CSDatabase.DataType m_dataType;
        public string m_id = string.Empty;
		public string m_name = string.Empty;
		public string m_description = string.Empty;		
		public string m_icon = string.Empty;	
		public string m_sound;
		public int m_lv;		
		public int m_initLv = 1;
		public int m_initQuality = 1;
		
		private int m_amount;

		public int Amount
		{
			get
			{
				return m_amount;
			}

			// The setter looks up the data type of the current m_id through CSDatabase.instance.
			// Set m_id before Amount, and the instance must already exist.
			set
			{
				m_amount = value;

				DataType _Type = CSDatabase.instance.GetDataTypeById(m_id);
				// RankItem amounts are stored as given. Every other type is capped at
				// CSGlobalScript.s_MaxItemCount: if the cap were 99, assigning 150 would store 99.
				// Only the upper end is limited, so negative values pass through.
				if (_Type == DataType.RankItem)
				{
				}
				else
				{
					if (m_amount > CSGlobalScript.s_MaxItemCount)
						m_amount = CSGlobalScript.s_MaxItemCount;
				}
			}
		}

		private int m_quality;
		public int Quality{
			get{
				return m_quality;
			}
			set{
				m_quality = value;
			}
		}

		public string m_fromWhere;

		/// <summary>
		/// Writes the amount directly, skipping both the type lookup and the cap.
		/// </summary>
		public void SetNoLimitAmount(int Value)
		{
			m_amount = Value;
		}
	}

	public class AttributePointCost
	{
		public int m_value;
		public int m_cost;
	}

	/// <summary>
	/// Named dictionary subclasses like this one add no members and give each lookup table its own
	/// type. Here the key is an int and the value an AttributePointCost.
	/// </summary>
	public class AttributeCostTable : Dictionary<int, AttributePointCost>
	{
	}

    public class CSChannelData
    {
        public int m_ID;
        public string m_Version = string.Empty;
        public string m_DownloadURL = string.Empty;
        public string m_FiveStarURL = string.Empty;
        public string m_TucaoURL = string.Empty;
        public string m_NetworkFileName = string.Empty;
        public int m_IapType = -1;
    }

    public class ChannelVersionTable : Dictionary<int, CSChannelData>
    {
    }

    public class ChapterData
    {
        public int m_ID;
        public string m_Name;
        public string m_Description;
        public string m_BG;
        public int m_Chapter;
        public CSChapterType m_Type;
    }

    public class RewardInfo
    {
        public string m_ID;
        public int m_Amount;
        public int m_OriginalAmount;
        public string m_OriginalId = string.Empty;
    }

    public class WeekInfo
    {
        public int m_Type;
        public int m_SubType;
    }

	public class ChapterInfo
	{
		public int m_ID;
		public string m_Name;
		public int m_RoundCount;
		public int m_Exp_Hallroad;
		public int m_Exp_Player;
		public int m_AP_Need;
		public int m_AP_Fail;
		public int m_Times;
		public string m_NPCID;
		public string m_NPCType;
		public float m_NPCDifficult;
		public int m_PosType;
		public float m_Coin;
		public int m_UnlockLv;
		public string m_Icon;
		public string m_Description;
		public int m_RebirthCount;
		public int m_RebirthMinTime;
		public int m_RebirthMaxTime;
		public float m_RoundTimer;
		public int m_ConditionType;
		public int m_ConditionValue;
		public string m_HeadgearId;
		/// <summary>
		/// Starts with three zero entries, so indexes 0 to 2 can be read before any data is
		/// assigned.
		/// </summary>
		public List<int> m_Evaluate = new List<int> { 0, 0, 0 };
		public CSChapterType m_Type;
		public int m_Chapter;
		public int m_Section;
		public int m_Mode;
		public int m_AttachID;
        public int m_DayAccTimes;
        public int m_DayResetTimes;
		public string m_EliteRoleID;
		public NpcInfo m_EliteNpcInfo;
		public CSElite_PlayerData m_ElitePlayerInfo;
        public bool m_IsPass;
        public string m_FloorTextureOut = "outer_floor_d4";
        public string m_FloorTextureIn = "ring_floor_d1";
        /// <summary>
        /// Rewards are grouped into lists under int keys.
        /// </summary>
        public Dictionary<int, List<RewardInfo>> m_Reward = new Dictionary<int, List<RewardInfo>>();
	}

    public class ChapterTable : Dictionary<int, ChapterInfo>
    {
    }

    public class ChapterDataTable : Dictionary<int, ChapterData>
    {
    }

    /// <summary>
    /// Orders ChapterInfo objects by ascending m_ID for non-generic sorts such as ArrayList.Sort.
    /// If either argument is not a ChapterInfo, the pair is reported as equal instead of throwing.
    /// </summary>
    public class ChapterDoingComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            if (!(x is CSDatabase.ChapterInfo) || !(y is CSDatabase.ChapterInfo))
            {
                return 0;
            }

            ChapterInfo A = (ChapterInfo)(x);
            ChapterInfo B = (ChapterInfo)(y);

            if (A.m_ID < B.m_ID)
            {
                return -1;
            }
            if (A.m_ID > B.m_ID)
            {
                return 1;
            }
            return 0;
        }
    }

    public class ChapterTalk
    {
        public int m_ChapterID;
        public string m_RoleID;
        public int m_Action;
        public int m_Face;
        public string m_Talk;
        public Talk_Type m_TalkType;
        public string m_TalkRoleID;
    }

    public class CSCombineData
    {
        public int m_ID;
        public string m_Role;
        public List<FISTTYPE> m_Command = new List<FISTTYPE>();
    }

    public class CSCost
    {
        public int m_Times;
        public List<CSCostData> m_Value = new List<CSCostData>();
    }

    public class CSCostData
    {
        public int m_Cost;
        public int m_Value;
    }

    /// <summary>
    /// Intermediate record pairing a level with its raw string fields. CostDoingComparer sorts
    /// these by m_Lv.
    /// </summary>
    class CSTempCostData
    {
        public int m_Lv;
        public string[] m_Value;
    }

    /// <summary>
    /// Ascending order by m_Lv. As with the other comparers, arguments of another type compare as
    /// equal.
    /// </summary>
    public class CostDoingComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            if (!(x is CSDatabase.CSTempCostData) || !(y is CSDatabase.CSTempCostData))
            {
                return 0;
            }

            CSDatabase.CSTempCostData A = (CSDatabase.CSTempCostData)(x);
            CSDatabase.CSTempCostData B = (CSDatabase.CSTempCostData)(y);

            if (A.m_Lv < B.m_Lv)
            {
                return -1;
            }
            if (A.m_Lv > B.m_Lv)
            {
                return 1;
            }
            return 0;
        }
    }

    /// <summary>
    /// Generic pair with public fields. AttrValue fixes both the key and the value to int.
    /// </summary>
    public class KeyValue<KeyType, ValueType>
    {
        public KeyType m_key;
        public ValueType m_value;
    }

	public class AttrValue : KeyValue<int, int>
	{
	}

    /// <summary>
    /// Equipment record combining catalog fields with per-copy state that Set fills from a
    /// CSRespondData.Equip.
    /// </summary>
    public class InventoryInfo : CSDatabase.BaseInfo
    {
        public InventoryType m_type;
        public List<List<float>> m_levelAddition;
        public int m_sellPrice;
        public List<int> m_buyPrice;
        public int m_equippedLevel;
        public string m_suitId;
        public string m_model;
        public bool m_dontOpen = false;
        public int m_ClothType = 0;
        public string m_Rare;
        public int m_ToFragmentAmount;
        public bool m_currentOwn = false;
        public int m_BuffLimit;
        public int m_QualityMax;

        public Dictionary<string, float> m_prop = new Dictionary<string, float>();
        public string m_CombineFrom = string.Empty;
        public CSPropertyValue m_EquipBaseProperty = new CSPropertyValue();
        public List<string> Slot = new List<string>();
        public Dictionary<int, int[]> m_SlotQualityRequires = new Dictionary<int, int[]>();
        public Dictionary<int, string[]> m_SlotAccessoryRequires = new Dictionary<int, string[]>();
        public string m_BrokenModel = string.Empty;

        public List<string> m_BuffSlot = new List<string>();
        public CSPropertyValue m_BuffProperty = new CSPropertyValue();

        /// <summary>
        /// Copies id, level, quality, properties, slots and buff data from the equip entry and
        /// marks the record as owned. Lists, dictionaries and the buff property object are assigned
        /// by reference, so later changes made through either object are seen by both. Quality goes
        /// through its property, and catalog fields such as type and prices are left untouched.
        /// </summary>
        public void Set(CSRespondData.Equip equip)
        {
            m_id = equip.id;
            m_lv = equip.lv;
            Quality = equip.quality;
            m_prop = equip.prop;
            Slot = equip.slot;
            m_BuffProperty = equip.buffProperty;
            m_BuffSlot = equip.buffSlot;
            m_currentOwn = true;
        }
    }

    public class InventoryTable : Dictionary<string, CSDatabase.InventoryInfo>
    {
    }

    public class InventoryDatabase : Dictionary<InventoryType, InventoryTable>
    {
    }

    public class InventoryOwn : Dictionary<string, InventoryInfo>
    {
    }

    public class EventTimeInfo
    {
        public EventTimeCode m_EventTimeCode;
        public int m_TimingIndex = 1;
        public string m_TimeString = "2359";
    }

    public class EventTimeTable : Dictionary<EventTimeCode, List<EventTimeInfo>>
    {
    }

    public class CSExp
    {
        public int m_Lv;
        public int m_Hallroad;
        public int m_Role;
        public int m_MaxAP;
        public int m_LevelUpAP;
    }

    public class FragmentInfo : CSDatabase.BaseInfo
    {
        public string m_correspondingEquipment;
        public List<int> m_buyPrice;
        public int m_sellPrice;
        public int[] m_condition;
        public int m_starMaxLv;
        public CSDatabase.FragmentType m_fragmentType;
        public int[] m_combineCostPrice;
    }

    public class FragmentTable : Dictionary<string, CSDatabase.FragmentInfo>
    {
    }

    public class ItemInfo : CSDatabase.BaseInfo
	{
        public ItemEffectCode m_effectCode;
        public int m_effectValue;
        public AttrValue m_attrValue;
        public List<int> m_buyPrice;
        public int m_sellPrice;
        public BlueprintEquip m_BlueprintEquip;

        public string m_CombineFrom = string.Empty;
        public List<List<int>> m_BuffProperty = new List<List<int>> ();

        public class BlueprintEquip
        {
            public string m_id;
            public List<string> m_material = new List<string>();
            public int m_gcoin;
        }
	}

    public class ItemTable : Dictionary<string, CSDatabase.ItemInfo>
    {
    }

    /// <summary>
    /// Orders ItemInfo by m_id parsed as an integer, so ids sort numerically: "9" comes before
    /// "10", unlike string order. A non-numeric id makes int.Parse throw a FormatException during
    /// the sort.
    /// </summary>
    public class ItemDoingComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            if (!(x is CSDatabase.ItemInfo) || !(y is CSDatabase.ItemInfo))
            {
                return 0;
            }

            ItemInfo A = (ItemInfo)(x);
            ItemInfo B = (ItemInfo)(y);

            int _idA = int.Parse(A.m_id);
            int _idB = int.Parse(B.m_id);

            if (_idA < _idB)
            {
                return -1;
            }
            if (_idA > _idB)
            {
                return 1;
            }
            return 0;
        }
    }

	public class LogisticsInfo : CSDatabase.BaseInfo
	{
		public LogisticsType m_type;
		public List<List<float>> m_levelAddition;
		public int m_sellPrice;
		public List<int> m_buyPrice;
		public int m_equippedLevel;
		public string m_suitId;
		public string m_model;
		public bool m_dontOpen = false;
        public int m_ToFragmentAmount;
        public bool m_currentOwn = false;

        public Dictionary<string, float> m_prop = new Dictionary<string, float>();
        public string m_CombineFrom = string.Empty;
        public List<string> Slot = new List<string>();

        public List<string> m_BuffSlot = new List<string>();
        public CSPropertyValue m_BuffProperty = new CSPropertyValue();

        /// <summary>
        /// Same copy as InventoryInfo.Set: server state is assigned by reference and the record is
        /// marked owned.
        /// </summary>
        public void Set(CSRespondData.Equip equip)
        {
            m_id = equip.id;
            m_lv = equip.lv;
            Quality = equip.quality;
            m_prop = equip.prop;
            Slot = equip.slot;
            m_BuffProperty = equip.buffProperty;
            m_BuffSlot = equip.buffSlot;
            m_currentOwn = true;
        }

        /// <summary>
        /// Builds a new LogisticsInfo from the listed fields only. The copy is shallow:
        /// m_levelAddition, m_buyPrice, Slot and m_prop are the same list and dictionary objects as
        /// in the source. Unlisted fields, including name, description, quality, amount, m_BuffSlot
        /// and m_BuffProperty, keep their initial values in the copy.
        /// </summary>
        public LogisticsInfo Copy()
        {
			LogisticsInfo _info = new LogisticsInfo
			{
				m_id = this.m_id,
				m_lv = this.m_lv,
				m_type = this.m_type,
				m_levelAddition = this.m_levelAddition,
				m_sellPrice = this.m_sellPrice,
				m_buyPrice = this.m_buyPrice,
				m_equippedLevel = this.m_equippedLevel,
				m_suitId = this.m_suitId,
				m_model = this.m_model,
				m_dontOpen = this.m_dontOpen,
				m_CombineFrom = this.m_CombineFrom,
				m_ToFragmentAmount = this.m_ToFragmentAmount,
                m_currentOwn = this.m_currentOwn,
                Slot = this.Slot,
                m_prop = this.m_prop
			};
			return _info;
		}
    }

	public class LogisticsTable : Dictionary<string, LogisticsInfo>
	{
	}

	public class LogisticsDatabase : Dictionary<LogisticsType, LogisticsTable>
	{
    }

	public class LogisticsOwn : Dictionary<string, LogisticsInfo>
	{
	}

    public class MessageInfo : CSDatabase.BaseInfo
    {
        public MessageInfoType m_type;
        public string m_content;
		public string m_picture;
    }

    /// <summary>
    /// Two-level lookup, first by MessageInfoType and then by string id.
    /// </summary>
    public class MessageTable : Dictionary<MessageInfoType, Dictionary<string, MessageInfo>>
    {
    }

    public class MissionTypePic
    {
        public string m_Type;
        public string m_Description;
        public int m_Item;
        public string m_PicName;
    }

    public class MissionInfo : CSDatabase.BaseInfo
    {
        public MissionCycleType m_cycle;
        public MissionType m_targetType;
        public int m_targetId;
        public int m_targetAmount;
        public List<RewardInfo> m_reward;
        public string m_preProcedureID;
        public int m_finishAmount;	
		public MissionState m_State;
    }

    public class MissionTable : Dictionary<string, MissionInfo>
    {
    }

    /// <summary>
    /// Opponent record with combat stats, appearance ids, equipment and skill arrays, and weakness
    /// lists. The arrays are allocated at fixed lengths (6 equipment ids, 5 logistic ids, 2
    /// skills), and their elements stay null until filled.
    /// </summary>
    public class NpcInfo : CSDatabase.BaseInfo
    {
        public float m_jab;
        public float m_hook;
        public float m_uppercut;
        public float m_spirit;
        public float m_vigor;
        public float m_jabDefense;
        public float m_hookDefense;
        public float m_uppercutDefense;
        public float m_jabSpeed;
        public float m_hookSpeed;
        public float m_uppercutSpeed;
        public float m_critLv;
        public float m_bloodReply;
        public float m_cirtDamage;
        public float m_bloodAddition;
        public string m_faceId;
        public string m_skinId;
        public string m_breastId;
        public string[] m_equipIn = new string[6];
        public string[] m_logistic = new string[5];

        public Skill[] m_Skill = new Skill[2];
        public float m_addPlayerExp;
        public float m_addRoleExp;
        public List<string> m_skillBuff = new List<string>();
        public float m_deduceDizzyTime;
        public float m_deduceSkillDamage;
        public float m_replyDurable;
		public int EliteRage = 0;
		public int EliteHP = 100;
        public string AIType;
        public string m_headIcon;
        public string m_headFrame;

        public List<string> m_weaknessEquip = new List<string>();
        public List<string> m_weaknessRole = new List<string>();
        public List<string> m_weaknessSkill = new List<string>();
        public int m_weaknessAddition;

        /// <summary>
        /// Sets the three speed fields to 1. Without this call they keep the float default of 0.
        /// </summary>
        public void init()
        {
            m_jabSpeed = 1;
            m_hookSpeed = 1;
            m_uppercutSpeed = 1;
        }

        public class Skill
        {
            public string m_Id;
            public int m_LvBlood;
            public int m_LvRage;
            public int m_LvTime;
            public int m_LvDamage;
            public int m_LvSuccess;
        }
    }

    public class NpcTable : Dictionary<string, NpcInfo>
    {
    }

    public class CSPvpReward
    {
        public int m_RankMin;
        public int m_RankMax;
        public int m_Coin_General;
        public int m_Coin_Virtual;
        public int m_Coin_PVP;
        public List<RewardInfo> m_ItemData;
    }

    public class RoleInfo : CSDatabase.BaseInfo
    {
        public int m_baseJab;
        public int m_baseHook;
        public int m_baseUppercut;
        public int m_baseSpirit;
        public int m_baseVigor;

        public int m_baseDefenseJab;
        public int m_baseDefenseHook;
        public int m_baseDefenseUpper;

        public float m_grownJab;
        public float m_grownHook;
        public float m_grownUppercut;
        public float m_grownSpirit;
        public float m_grownVigor;

        /// <summary>
        /// The defensive growth values default to 1.0, while the other growth fields default to 0.
        /// </summary>
        public float m_grownDefendJab = 1.0f;
        public float m_grownDefendHook = 1.0f;
        public float m_grownDefendUppercut = 1.0f;

        public int m_unlockLevel;
        public int m_price;
        public string m_defaultHair;
        public string m_defaultBikini;
        public string m_defaultGloves;
        public string m_defaultWaist;
        public string m_defaultShoes;
        public string m_defaultAccessory;
        public string m_soundPack = string.Empty;
        public string m_defaultFace;
        public string m_defaultSkin;
        public string m_defaultBreast;
        /// <summary>
        /// Six default equipment ids, null until filled.
        /// </summary>
        public string[] m_defaultEquip = new string[6];
        public Dictionary<string, int> m_passiveSkills = new Dictionary<string, int>();
        public string m_Age = string.Empty;
        public string m_Birth = string.Empty;
        public string m_Blood = string.Empty;
        public string m_Height = string.Empty;
        public string m_Sizes = string.Empty;
        public string m_Type = string.Empty;
        public string m_Individuality = string.Empty;

        public string m_GiveFreeSkill1 = string.Empty;
        public string m_GiveFreeSkill2 = string.Empty;
    }

    public class RoleTable : Dictionary<string, RoleInfo>
    {
    }

    public class CSRoleInteractive
    {
        public int m_Index;
        public CSRoleInteractiveLoc m_RoleLoc;
        public CSRoleInteractiveType m_Type;
        public int m_Params_1;
        public int m_Params_2;
        public int m_Priority;
        public int m_RoleLvMin;
        /// <summary>
        /// Defaults to int.MaxValue, so unless data sets a maximum, no role level is above it.
        /// </summary>
        public int m_RoleLvMax = int.MaxValue;
        public string m_Text_1;
        public string m_Text_2;

        public Dictionary<string, int> m_Animation = new Dictionary<string, int>();
        public Dictionary<string, int> m_Face = new Dictionary<string, int>();
        public Dictionary<string, string> m_TalkData = new Dictionary<string, string>();
    }

    /// <summary>
    /// One effect or attribute of a skill. m_value is derived: it starts at m_value_base and grows
    /// by m_value_add for each level above the first, counting both Lv and AdditionSkillLv. Both
    /// level setters recompute it.
    /// </summary>
    public class SkillEffect
    {
        public int m_type;
        private int m_target;
        public SkillAttributeType m_AttributeType;
        public float m_value;
        public float m_value_base;
        public float m_value_add;
        public int m_DamageCount;
        public string m_LevelUpModeCode = "1";

        public int Target
        {
            get
            {
                return m_target;
            }
            // Stores one less than the assigned value, so setting 1 reads back as 0 and setting 0
            // reads back as -1.
            set
            {
                m_target = value - 1;
            }
        }

        private int m_AdditionSkillLv;
        public int AdditionSkillLv
        {
            get
            {
                return m_AdditionSkillLv;
            }
            // Recomputes m_value as base + (Lv + extra - 1) * add when the combined level is
            // positive, otherwise as base. For example, base 10, add 2, Lv 3 and extra 1 give 10 +
            // 3 * 2 = 16. The formula reads m_value_base and m_value_add, so set those before
            // either level.
            set
            {
                m_AdditionSkillLv = value;

                m_value = m_value_base;
                if (m_Lv + m_AdditionSkillLv > 0)
                {
                    m_value += (m_Lv + m_AdditionSkillLv - 1) * m_value_add;
                }
            }
        }

        private int m_Lv;
        public int Lv
        {
            get
            {
                return m_Lv;
            }
            set
            {
                // Same formula as AdditionSkillLv, so whichever of the two is assigned last leaves
                // m_value consistent with both.
                m_Lv = value;
                m_value = m_value_base;
                if (m_Lv + m_AdditionSkillLv > 0)
                {
                    m_value += (m_Lv + m_AdditionSkillLv - 1) * m_value_add;
                }
            }
        }

        /// <summary>
        /// Reads the cap from CSDataCenter.m_PKHallRoad and returns 0 when that is null.
        /// </summary>
        public int LvMax
        {
            get
            {
                if (CSDataCenter.m_PKHallRoad == null)
                    return 0;

                return CSDataCenter.m_PKHallRoad.SkillLvMax;
            }
        }

        /// <summary>
        /// Localized label for this effect. CDTime, Cost, HpLess and Success map straight to keys.
        /// Damage and Append pick a key by comparing m_type with PQEffectType values. Any other
        /// combination gives an empty string.
        /// </summary>
        public string Description
        {
            get
            {
                switch (m_AttributeType)
                {
                    case SkillAttributeType.CDTime:
                        return Localization.Get("CDTime");
                    case SkillAttributeType.Cost:
                        return Localization.Get("CostRage");
                    case SkillAttributeType.Damage:
                    case SkillAttributeType.Append:
                        switch (m_type)
                        {
                            case ((int)PQEffectType.DAMAGE_VALUE):
                                return Localization.Get("Damage_value");

                            case ((int)PQEffectType.DAMAGE_HP):
                                return Localization.Get("Damage_HP");

                            case ((int)PQEffectType.DAMAGE_LOST):
                                return Localization.Get("Damage_lost");

                            case ((int)PQEffectType.DAMAGE_FAINT_TIME):
                                return Localization.Get("Damage_Faint_time");

                            case ((int)PQEffectType.RAISE_DEFEND_TIME):
                                return Localization.Get("Raise_Defend_time");

                            case ((int)PQEffectType.DAMAGE_SP1):
                                return Localization.Get("Damage_sp1");

                            case ((int)PQEffectType.DAMAGE_HEAL):
                                return Localization.Get("Damage_heal");

                            case ((int)PQEffectType.DAMAGE_DUR):
                                return Localization.Get("Damage_dur");
                            case ((int)PQEffectType.DAMAGE_SP2):
                                return Localization.Get("Damage_sp2");

                            case ((int)PQEffectType.DAMAGE_SP3):
                                return Localization.Get("Damage_sp3");
                            
                            case ((int)PQEffectType.CAN_BREAK_DEFENDING_ATTACK):
                                return Localization.Get("InTimeCanBreakAttack");

                            default:
                                return string.Empty;
                        }
					case SkillAttributeType.HpLess:
						return Localization.Get("HpLess");
					case SkillAttributeType.Success:
						return Localization.Get("SuccessHit");
                    default:
                        return string.Empty;
                }
            }
        }
    }

    /// <summary>
    /// Skill record. m_effect and m_attributeLimit hold SkillEffect objects whose values are
    /// rescaled whenever skilllv is assigned. m_Attribute keeps separate effect lists for the enemy
    /// and player sides.
    /// </summary>
    public class SkillInfo : CSDatabase.BaseInfo
    {
        public int m_type;
        public int m_target;
        public ArrayList m_effect = new ArrayList();
        public FISTTYPE m_fist;
        public bool m_canDefense;
        public bool m_canDodge;
        public bool m_DodgeDisplayForLeft;
        public ArrayList m_attributeLimit = new ArrayList();
        public ArrayList m_appendEffect = new ArrayList();
        public int m_equipedLevelLimit;
        public string m_action;
        public string m_camera;
        public ArrayList m_soundID = new ArrayList();
        public ArrayList m_effectID = new ArrayList();
        private string m_effectDescription;
        public float m_selfDamage;
        public int m_BuySkillLimitLv;
        private int m_skilllv;

        public Dictionary<ROLE_TYPE,List<SkillEffect>> m_Attribute = new Dictionary<ROLE_TYPE,List<SkillEffect>>();
		public SkillType m_SkillType;

        public List<SkillAttributeType> m_CanLevelUpSkillEffects = new List<SkillAttributeType>();

        /// <summary>
        /// Pre-creates the ENEMY and PLAYER lists so GetSkillAttribute works for those two keys.
        /// Any other ROLE_TYPE key makes the dictionary indexer throw KeyNotFoundException.
        /// </summary>
        public SkillInfo()
        {
            m_Attribute.Add(ROLE_TYPE.ENEMY, new List<SkillEffect>());
            m_Attribute.Add(ROLE_TYPE.PLAYER, new List<SkillEffect>());
        }

        public int skilllv
        {
            get
            {
                return m_skilllv;
            }
            // Assigning the level rescales m_effect and m_attributeLimit immediately. This setter
            // does not touch m_appendEffect or m_Attribute.
            set
            {
                m_skilllv = value;
                CalValue();
            }
        }

        /// <summary>
        /// Returns the first effect in that side's list with the given attribute type, or null if
        /// none has it.
        /// </summary>
        public SkillEffect GetSkillAttribute(ROLE_TYPE RoleType, SkillAttributeType Type)
        {
            foreach (SkillEffect Att in m_Attribute[RoleType])
            {
                if (Att.m_AttributeType == Type)
                {
                    return Att;
                }
            }

            return null;
        }

        /// <summary>
        /// Rescales each SkillEffect in place to base + (lv - 1) * add, or to base when lv is 0 or
        /// less, and returns the same list object. For example, base 5, add 1.5 and lv 3 give 8.
        /// Every element must be a SkillEffect, or the foreach cast throws InvalidCastException.
        /// This formula ignores each effect's own Lv and AdditionSkillLv.
        /// </summary>
        public ArrayList CalEffect(ArrayList effect, int lv)
        {
            foreach (SkillEffect skilleffect in effect)
            {
                skilleffect.m_value = skilleffect.m_value_base;
				if (lv > 0)
				{
					skilleffect.m_value += (lv - 1) * skilleffect.m_value_add;
				}
            }

            return effect;
        }

        private void CalValue()
        {
            m_effect = CalEffect(m_effect,skilllv);
            m_attributeLimit = CalEffect(m_attributeLimit,skilllv);
        }
        /// <summary>
        /// Builds a markup string for each effect in m_effect whose m_type has a template in
        /// CSDatabase.instance.m_effectDescription, skipping the others. Effects are joined with
        /// optionText, and each opens with the color tag built from textColor. The result ends with
        /// one [-] tag, appended even when nothing matched.
        /// </summary>
        public string GetEffectDescription(Color textColor, string optionText, bool nextLv=false)
        {
            // Each channel is cast to byte and written as two uppercase hex digits, giving a tag
            // of the form [RRGGBB].
            byte br = (byte)textColor.r;
            byte bg = (byte)textColor.g;
            byte bb = (byte)textColor.b;

            string ColorEffect = "[" + br.ToString("X2") + bg.ToString("X2") + bb.ToString("X2") + "]";

            string effectDiscriptionStr = string.Empty;

            foreach (SkillEffect effect in this.m_effect)
            {
                if (CSDatabase.instance.m_effectDescription.ContainsKey(effect.m_type))
                {
                    if (effectDiscriptionStr != string.Empty)
                    {
                        effectDiscriptionStr += optionText;
                    }

                    effectDiscriptionStr += ColorEffect;

                    CSDatabase.SkillEffectType effectType = CSDatabase.instance.m_effectDescription[effect.m_type];
                    string effectText;

                    // Every 'x' character in the template, including any inside words, is replaced
                    // by the value in 00CC00 green, followed by a return to the effect color. With
                    // nextLv the value shown is m_value + m_value_add, one level higher. For
                    // example, the template "Deal x damage" with m_value 12 gives "Deal
                    // [-][00CC00]12[-][RRGGBB] damage".
                    if (nextLv)
                    {
                        effectText = effectType.m_Content.Replace("x", "[-][00CC00]" + (effect.m_value + effect.m_value_add).ToString() + "[-]" + ColorEffect);
                    }
                    else
                    {
                        effectText = effectType.m_Content.Replace("x", "[-][00CC00]" + (effect.m_value).ToString() + "[-]" + ColorEffect);
                    }

                    effectDiscriptionStr += effectText;
                }
            }

            if (effectDiscriptionStr != null)
            {
                effectDiscriptionStr += "[-]";
            }

            return effectDiscriptionStr;
        }
    }



    public class SkillTable : Dictionary<string, CSDatabase.SkillInfo>
    {
    }

    public class SkillEffectType
    {
        public int m_index;
        public string m_Content;
        public string m_Icon;
    }

    /// <summary>
    /// Same numeric-id ordering as ItemDoingComparer, applied to SkillInfo. A non-numeric id throws
    /// during the sort.
    /// </summary>
    public class SkillDoingComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            if (!(x is CSDatabase.SkillInfo) || !(y is CSDatabase.SkillInfo))
            {
                return 0;
            }

            SkillInfo A = (SkillInfo)(x);
            SkillInfo B = (SkillInfo)(y);

            int _idA = int.Parse(A.m_id);
            int _idB = int.Parse(B.m_id);

            if (_idA < _idB)
            {
                return -1;
            }
            if (_idA > _idB)
            {
                return 1;
            }
            return 0;
        }
    }

    public class SkillPointCost
    {
        public int m_lv;
        public int m_cost;
    }

    public class SkillPointCostTable : Dictionary<int, SkillPointCost>
    {
    }

    public class LevelUpSkillCost
    {
        /// <summary>
        /// Defaults to 1. GetSkillLevelCost matches entries whose m_Level equals its zero-based
        /// level plus one.
        /// </summary>
        public int m_Level = 1;
        public int m_TrainPointRequire;
        public int m_CoinRequire;
    }

    public class StoryItem
    {
        public string m_RoleAudio;
        public string m_RoleL;
        public string m_RoleM;
        public string m_RoleR;
        public int m_TalkRole;
        public string m_Talk;
        public string m_CG;
        public string m_FaceL;
        public string m_FaceM;
        public string m_FaceR;
        public string m_RoleUse;
    }

    /// <summary>
    /// Story lines grouped under int keys, one map for the beginning and one for the end. The
    /// ArrayList values hold untyped objects, so readers must cast them.
    /// </summary>
    public class RoleStoryContent
    {
        public Dictionary<int, ArrayList> m_StoryBeginData = new Dictionary<int, ArrayList>();
        public Dictionary<int, ArrayList> m_StoryEndData = new Dictionary<int, ArrayList>();
    }

    public class SuitInfo : CSDatabase.BaseInfo
    {
        /// <summary>
        /// Six equipment ids making up the suit, null until filled.
        /// </summary>
        public string[] m_equip = new string[6];
        public int m_condition;
        public SkillInfo m_skillInfo;
        public string m_RoleChange;
    }

    public class SuitTable : Dictionary<string, CSDatabase.SuitInfo>
    {
    }

    public class SuitSkill : Dictionary<string, CSDatabase.SuitInfo>
    {
    }

    public class CSTutorialAndLock
    {
        public string m_ID;
        public TutorialAndLockType m_Type;
        public string m_Explanation;
        public int m_Value;
        public bool m_HasTutorial;
        public bool m_HasNotice;
        public string m_Note;
        public string m_LanguageKey;
        public int m_AtlasIndex;
        public string m_SpriteName;
    }

    public class CSVIP
    {
        public int m_Level;
        public int m_BuyApTimes;
        public int m_BuyTrainingTimes;
        public int m_TrainingPointMax;
        public int m_BuyPvpTimes;
        public int m_LevelRestartTimes;
        public int m_SkillAmount;
        public int m_ChangeCoinTimes;
		public string m_MissionID;
		public int m_EliteBattleRestartTimes;
        public int m_InitSkillAmount;
    }
}
