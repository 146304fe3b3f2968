using System.Collections.Generic;
using UnityEngine;

#region Enum区

public partial class CSDatabase
{
    /// <summary>
    /// Maps a string key to its list of LevelUpSkillCost entries.
    /// </summary>
    public class LevelUpSkillCostTable : Dictionary<string, List<LevelUpSkillCost>>
    {
    }
    
    public enum AIBehaviorMode
    {
        Real,
        Dummy,
    }

    
    /// <summary>
    /// The values are explicit and not consecutive. Casting a number gives a named member only for
    /// these exact values.
    /// </summary>
    public enum CSChapterType
	{
        Noraml = 10,   // 一般章節
        OutSide = 15,   // 外傳章節
		Special = 16,   // 特別關面
        NPC = 18,   // NPC對戰
        PVP = 19,  // PVP模式
        EliteBattle = 31,  // 菁英訓練
		Dream = 32,
		Assassin = 80,
	};

    public enum CSOutSideType
    {
        None = 0,   // 不是不是一般出擊關卡
        Show = 1,   // 可出擊關卡
        Bouns = 2,  // 獎勵關卡
        StudentVs7week = 1,     // first OutSide chapter (CSInterfaceOutSide shows chapters by this number)
    };

	// 特別關面的類型
	public enum CSSpecialType
	{
		None = 0,
		Jab = 1,
		Hook = 2,
		UpperCut = 3,
		Dodge = 4,
	}

    // 實驗室章節條件類型
    public enum ChapterConditionType
    {
        Default = 0,
        CumulativeDamage = 1,
        RateOfDodgeSuccess = 2,
        LimitBeKnockDownCount = 3,
        RateOfHit = 4,
        LimitGameTimer = 5,
        CumulativeKnockDownCount = 6,
        MaxHitDamage = 7,
        LimitBeDizzyCount = 8,
        CumulativeDizzyCount = 9,
    }
    
    public enum CostType
    {
        PVP_CD,     // PVP冷卻時間
        PVP_Times,  // PVP最大挑戰次數
        BuyAP,      // 購買體力
        ResetLevel, // 重置關卡
        PassLevel,  // 跳過關卡
        TrainingPoint,      // 培訓點數計算
        Lottery_Virtual,    // 單抽虛擬
        Lottery_Choice,     // 單抽精選
        Lottery_Normal,     // 單抽普通
        StoreRefresh_Normal,    // 一般商店更新
        StoreRefresh_PVP,    // 競技場商店更新
        SlotRemove,       // 移除道具
        ChangeCoin,    // 兌換金幣
        TrainBasePointCost,   // 培訓基礎屬性CP值
        EquipQualityUp,   // 裝備或飾品強化
        BuyBlood,  // 購買血量(碎片)
        StoreRefresh_Elite, // 菁英商店更新
        EliteBattleReset,   // 菁英訓練重整花費
        // 通关
        PlusBuffGeneral,// 花费cp凭证兑奖
        // 无畏
        PlusBuffVirtual,// 花费cp凭证降低游戏难度
        /// <summary>
        /// The members are implicit, so PVP_CD is 0 and Max is 20, the count of cost types.
        /// Inserting a member shifts every later value.
        /// </summary>
        Max,
    };

    public enum DataType
    {
        None,
        Equipment,
        Item,
        Skill,
        Logistics,
        Fragment,
        Role,
        NPC,
        Chapter,
        Blueprint,
        RankItem
    }
    
    /// <summary>
    /// This is zero-based, with Waist 3 and Shoes 4. InventoryType starts at 1, with Shoes 4 and
    /// Waist 5, so the two cannot be cast into each other.
    /// </summary>
    public enum EquipOrder
    {
        Hair = 0,
        Bikini = 1,
        Gloves = 2,
        Waist = 3,
        Shoes = 4,
        Accessory = 5,
        Skill = 6,
        Skill2 = 7,
        PassiveSkill = 8,
        Max = 9,
    }
    
    public enum EventTimeCode
    {
        None = 0,
        Get_AP = 1,  // 體力恢復
        Normal_Market_Refresh = 2,      // 一般商店更新
        PVP_Market_Refresh = 3,     // PVP商店更新
    }
    
    public enum FIGHTMODE
	{
		NONE,
		ATTACK,
		DODGE,
		DEFENSE,
		NULL = NONE,
	}
	
	// PS:攻守切換使用
	public enum FISTTYPE
	{
	    /// <summary>
	    /// JAB 1, HOOK 2 and UPPER 3 share their numbers with CSSpecialType and PropertyCode.
	    /// </summary>
	    NONE,
	    JAB,	//左拳
	    HOOK,	//右拳
	    UPPER,	//上段
	    NULL = NONE,
	}
    
    public enum FragmentType
    {
        /// <summary>
        /// Value 3 has no member.
        /// </summary>
        None = 0,
        Equipment = 1,      // 裝備
        Accessory = 2,      // 飾品
        Supply = 4,     // 後勤補助
        Blueprint = 5,      // SBP
    }
    
    public enum InventoryType
    {
        None = 0,
        Hair = 1,
        Bikini = 2,
        Gloves = 3,
        Shoes = 4,
        Waist = 5,
        Accessory = 6,
        Headgear = 7,
        Null = None,
    }
    
    public enum ItemEffectCode
    {
        None = 0,
        Exp1 = 1,   // 經驗值
        Exp2 = 2,
        Gold1 = 3,  // 金錢
        Gold2 = 4,
        Activity = 5,   // 活動值
        Components = 6, // 零件
        Blueprint = 7,  // 設計圖
        PassTicket = 8, // 通行證
        Vip_Day = 9,    //Vip時間日計
        Training = 10,  // 訓練時間
        Fukubukuro = 11,    // 福袋
        GashaponTicket = 12, // 扭蛋券
		Vip_Month = 13,    //Vip時間月計
		Vip_Week = 14,    //Vip時間週計
        /// <summary>
        /// One past the last code, Vip_Week (14).
        /// </summary>
        Max = 15,
    };
    
    public enum LockType
	{
		None = 0,
		/// <summary>
		/// Only the first values are explicit; the rest count on from 3. Lottery is 4 and
		/// MissionDaily is 33, so inserting a member shifts every later value.
		/// </summary>
		EquipGloves = 1,		// 穿戴拳套
		EquipSuit = 2,  		    // 穿戴服裝
		EquipShoes = 3,		        // 穿戴鞋子
		Lottery,	                // 轉蛋
		UseAccessory,	            // +飾品
		Battle,		                // 戰鬥
		TrainBaseAttribute,	        // 培訓基礎
		TrainSkill,	                // 培訓技能
		KnowElite,	                // 菁英訓練
		OutSide,	                // 外傳章節
		Special,			        // 特別關卡
		PVP,				        // 競技場
		EquipStarUp,		        // 附加強化
		UpgradeQuality,		        // 品質提升
		Store,				        // 商店
		ExchangeCoin,		        // 貨幣兌換
		Supply_Trainer,		        // SS
		Supply_Physician,	        // SDR
		Supply_CheerTeam,	        // STL
		Supply_Campstool,	        // SSC
		Supply_Guard,       		// STG
		ChangeRole,                 // 切換角色條件
		CombineAccessory,           // 配件組合設定
		Skill2,                     // 技能2
        EliteBattle,                // 訓練場
        BoxingCombo,                // 連擊訓練
        KnowBlueprint,              // 解鎖SBP
        Friend,                     // 好友功能
        BattleButton,               // 戰鬥UI操作
        BattleFree1,                // 戰鬥模式 - 自由操作1
        BattleFree2,                // 戰鬥模式 - 自由操作2
        BattleAI,                   // 戰鬥模式 - AI
        MissionDaily,               // Daily
    };
    
    public enum LogisticsType
    {
        None = 0,
        ProtectionStaff = 1,    // 防護班
        Trainer = 2,    // 訓練者
        Cheerleading = 3,   // 啦啦隊
        Mouthguard = 4, // 護牙隊
        FoldingStool = 5,   // 摺叠椅
    }
    
    public enum MessageInfoType
    {
        /// <summary>
        /// There is no zero member, so default(MessageInfoType) is not a named value.
        /// </summary>
        Loading = 1,    // 是否重新Loading
        NPC = 2,    // NPC贏
        NPC_Win = 3,    //NPC贏 選擇
        NPC_Lose = 4,   //NPC輸 選擇
        NPC_RunAway = 5,    //NPC逃跑 選擇
    }
    
    public enum MissionCycleType
    {
        None = 0,
        Mission = 1,        // 過關斬將連動任務
        Daily = 2,          // 每日修正
    }
    
    public enum MissionState
    {
        /// <summary>
        /// Ordered by progress, and the default (0) is Doing.
        /// </summary>
        Doing = 0,      // 進行中
        Finish = 1,     // 已完成
        GetFinish = 2,      // 已獎勵過
        Start = Doing,      // started and not finished
    }

    public enum MissionType
    {
        /// <summary>
        /// Starts at 1, so the default value 0 is not a named member.
        /// </summary>
        BuyRole = 1,        // 招募
        Level_Normal = 2,   // 過關斬將
        Level_Elite = 3,    // 連續攻擊
        AdvancedEquip = 4,  // 配備強化
        CollectionEquip = 5,    // 收集裝備
        Manufacture = 6,    // 進化
        HallRoadLv = 7,     //培養提升
        NPC = 8,    //友情挑戰
        CoinChange = 9, //銀行兌換
        Lottery = 10,       //積分兌換
        SkillUpgrade = 11,  //技能升級
        GetAP = 12,         //體力數量
        Monthly = 13,       // 每月簽到
        Level_NormalElite = 14,    //過關斬將 連環出現
        Level_NormalNoT = 15,    //過關斬將 完美防禦
        Level_EliteNoT = 16,    //菁英訓練 完美防禦
        Level_OutSide = 17,    //外傳之路
        Level_Special = 18,    //特別訓練
        PVP = 19,    //武鬥會
        EliteBattle = 20,    //訓練場
    }

    public enum PropertyCode
    {
        /// <summary>
        /// The codes skip 9-10 and 14-20. PropertyCodeIndex gives dense positions in the same
        /// order: Speed_Jab 11 maps to 8 and CritLV 21 maps to 11.
        /// </summary>
        Jab = 1,
        Hook = 2,
        Upper = 3,
        Spirit = 4,
        Vigor = 5,
        Defense_Jab = 6,
        Defense_Hook = 7,
        Defense_Upper = 8,
        Speed_Jab = 11,
        Speed_Hook = 12,
        Speed_Upper = 13,
        CritLV = 21,        // 產生暴擊的調整機率數值(攻擊力調整)
        BloodReply = 22,    // 生命回復率數值
        CritDamage = 23,    // 暴擊傷害調整值
        BloodAddition = 24, // 血量加成 (ⲣ1 = 原始血量 *( 1 +生命加成*0.01)
    }
    
    public enum PropertyCodeIndex
    {
        Index_Jab = 0,
        Index_Hook = 1,
        Index_Upper = 2,
        Index_Spirit = 3,
        Index_Vigor = 4,
        Index_Defense_Jab = 5,
        Index_Defense_Hook = 6,
        Index_Defense_Upper = 7,
        Index_Speed_Jab = 8,
        Index_Speed_Hook = 9,
        Index_Speed_Upper = 10,
        Index_CritLV = 11,
        Index_BloodReply = 12,
        Index_CritDamage = 13,
        Index_BloodAddition = 14,
        /// <summary>
        /// Equals the number of indexed properties.
        /// </summary>
        Max = 15,
    }
    
    public enum QualityCode
    {
        Gray = 0,
        White = 1,
        Green = 2,
        Blue = 3,
        Purple = 4,
        Golden = 5,
        Red = 6
    ///     PS : 若有更改將外框圖更改也需修改  CSCommonFunction.ChangeItemQuality裡的
    }
    
    public enum RareType
    {
        SS = 0,
        S = 1,
        A = 2,
        B = 3,
        C = 4,
        D = 5,
        /// <summary>
        /// Equals the number of rarity grades.
        /// </summary>
        Max = 6,
    }
    
    public enum SkillAttributeType
    {
        Damage = 0,
        Success = 1,
        Cost = 2,
        HpLess = 3,
        CDTime = 4,
        Append = 5,
        Null = Damage,
    }
    
    public enum SkillType
    {
        None = 0,
        Initiative = 1,
        Passive = 2,
        /// <summary>
        /// Values 3 and 4 have no member.
        /// </summary>
        Foul = 5,
    }
    
    public enum Talk_Type
    {
        /// <summary>
        /// NONE is 2, not 0, so the default value is ENEMY.
        /// </summary>
        ENEMY = 0,
        PLAYER,
        NONE
    };  // ENEMY = 敵方, PLAYER = 玩家
    
    //新手引導與解鎖之條件
    public enum TutorialAndLockType
    {
        Create = 0,
        Chapter,
        Level,
        EnoughItem,
        Mission,
        Skill,
        None = Create,  // open from the start
    }

    // Stat keys of the server's "prop" tables and of AttrValue.m_key: the codes of PropertyCode.
    public enum ATTRIBUTE
    {
        JAB = PropertyCode.Jab,
        HOOK = PropertyCode.Hook,
        UPPER = PropertyCode.Upper,
        SPIRIT = PropertyCode.Spirit,
        VIGOR = PropertyCode.Vigor,
        DEFENSE_JAB = PropertyCode.Defense_Jab,
        DEFENSE_HOOK = PropertyCode.Defense_Hook,
        DEFENSE_UPPER = PropertyCode.Defense_Upper,
        SPEED_JAB = PropertyCode.Speed_Jab,
        SPEED_HOOK = PropertyCode.Speed_Hook,
        SPEED_UPPER = PropertyCode.Speed_Upper,
        CRITLV = PropertyCode.CritLV,
        BLOODREPLY = PropertyCode.BloodReply,
        CRITDAMAGE = PropertyCode.CritDamage,
        BLOODADDITION = PropertyCode.BloodAddition,
    }

    // Values of SkillEffect.Target: skill_info's target column (1 opponent, 2 self) minus one.
    public static class SkillAttributeTarget
    {
        public const int Opponent = 0;
        public const int Self = 1;
    }

    // ChapterInfo.m_Mode, the last digit of a chapter ID.
    public enum CSChapterMode
    {
        Normal = 0,
        Elite = 1,
    }

    public static class Rule
    {
        public static class Lock
        {
            public const LockType None = LockType.None;
        }
    }

    public static class LogisticType
    {
        public const LogisticsType Null = LogisticsType.None;
    }

    #endregion
}
