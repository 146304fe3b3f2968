/*
 * Plain data classes that the packet parsers fill from server replies and the screens then read,
 * grouped by feature under the section headers. They hold fields only, no methods. Several shapes
 * are reused: Reward for granted items, and Equip for a piece of gear, which the elite, PVP and
 * friend records extend under their own names. In the mission screen, for example, a
 * GetMissionItemData reply is read field by field: coins are added to the player's, reward entries
 * are stored as items, and lv, exp, ap and ap_time replace the player's values.
 */
using System;
using System.Collections;
using System.Collections.Generic;

// Reply data the packet parsers fill. Times that arrive in milliseconds are kept in seconds
// unless the parser says otherwise; lists start empty so parsers can add to them.
namespace CSRespondData
{
    //==================== 登入 ====================

    public class LoginResult
    {
        /// <summary>
        /// Built up front, so code that reads player or role gets an object with default fields
        /// even when the parser assigns none.
        /// </summary>
        public Player player = new Player();
        public Role role = new Role();
        public List<Equip> equipList = new List<Equip>();
        public List<Item> itemList = new List<Item>();
        public List<Skill> skillList = new List<Skill>();
        public List<Score> scoreList = new List<Score>();
        /// <summary>
        /// Times and flags are long throughout; an int would overflow on millisecond counts above
        /// about 2.1 billion, which is under 25 days.
        /// </summary>
        public long server_time;
        public string sessionKey;
    }

    public class Player
    {
        public string name = string.Empty;
        public int lv;
        public int exp;
        public int status;
        public int vcoin_tal;
        public List<int> coin = new List<int>();          // gcoin, vcoin, pcoin, ecoin
        public string last_use = string.Empty;
        public Dictionary<string, int> role = new Dictionary<string, int>();  // rid -> lv
        public int ap;
        public long ap_time;
        public int tp;
        public long tp_time;
        public string ch_progress = string.Empty;
        public string ech_progress = string.Empty;
        public string eb_progress = string.Empty;
        public List<int> ch_outer_times = new List<int>();
        public List<int> ch_special_times = new List<int>();
        public int gacha_cosplay_times;
        public int gacha_choice_times;
        public int gacha_normal_times;
        public long gacha_normal_flag;
        public int gacha_virtual_times;
        public long gacha_virtual_flag;
        public int passers_times;
        public int pvp_times;
        public long pvp_flag;
        public int pvp_rank;
        public string pvp_role = string.Empty;
        public int pvp_victory;
        public int pvp_fail;
        public int buy_pvp_times;
        public int refresh_pvp_times;
        public long teaching_flag;
        public int signin_times;
        public int signin_flag;
        public int eb_re_times;
        public int gold_finger_times;
        public int buy_ap_times;
        public int buy_pt_times;
        public int buy_blood_times;
        public int friend_times;
        public List<string> frist_buy_iapb = new List<string>();
        public int vip_times;
        public int entertain_times;
        public string entertain_flag = string.Empty;
    }

    public class Role
    {
        public string auid;
        public string rid;
        public int lv;
        public int exp;
        public Dictionary<string, int> pt = new Dictionary<string, int>();
        public int pt_amount;
        public long pt_time;
        /// <summary>
        /// Fixed at two slots, matching the skill1 and skill2 pair the elite and PVP opponents
        /// carry; an index of 2 or more throws.
        /// </summary>
        public string[] skill = new string[2];
        /// <summary>
        /// Unlike most strings here it has no initializer, so it stays null when the reply leaves
        /// it out.
        /// </summary>
        public string passiveSkill;
        public List<string> equip_in = new List<string>();
        public List<string> logistics = new List<string>();
        public int elite_battle_hp;
        public int elite_battle_anger;
        public string pvp_ai_type;
    }

    public class Equip
    {
        public string id;
        public int lv;
        public int quality;
        public List<string> slot = new List<string>();
        /// <summary>
        /// Values are float, while the opponents' attribute tables hold int.
        /// </summary>
        public Dictionary<string, float> prop = new Dictionary<string, float>();
        public List<string> buffSlot = new List<string>();
        /// <summary>
        /// Starts as its own CSPropertyValue instance, so it is not null before parsing.
        /// </summary>
        public CSPropertyValue buffProperty = new CSPropertyValue();
    }

    public class Item
    {
        public string id;
        public int amount;
    }

    public class Skill
    {
        public string id;
        public int lv;
        public List<int> strengthen_prop = new List<int>();
    }

    public class Score
    {
        public string ch_id;
        public List<int> score = new List<int>();
        public int times;
        public int refresh_times;
    }

    public class NoticeUpdate
    {
        public List<Equip> equipList = new List<Equip>();
        public List<Item> itemList = new List<Item>();
        /// <summary>
        /// Starts empty; check Count before reading a coin by index.
        /// </summary>
        public List<int> coin = new List<int>();
        public int player_lv;
        public int player_exp;
        public int player_ap;
        public long player_ap_time;
        public int role_lv;
        public int role_exp;
    }

    //==================== 獎勵 ====================

    public class Reward
    {
        public string id;
        public int amount;
        /// <summary>
        /// Starts as an empty string rather than null, so comparing or showing it needs no null
        /// check when the reply leaves it out.
        /// </summary>
        public string original_id = string.Empty;
        public int original_amount;
    }

    public class LobbyData
    {
        public int index;
        public string id;
        public int amount;
    }

    //==================== 關卡 ====================

    public class ReportChapterResult
    {
        public List<Reward> reward = new List<Reward>();
        public string progress;
        public int ap;
        public long ap_time;
        public int player_lv;
        public int player_exp;
        public int role_lv;
        public int role_exp;
        /// <summary>
        /// A list here, while StraightAheadChapterResult below carries gold as a single int.
        /// </summary>
        public List<int> gold = new List<int>();
    }

    public class StraightAheadChapterResult
    {
        public List<Reward> reward = new List<Reward>();
        public int add_exp;
        public int ap;
        public long ap_time;
        public int player_lv;
        public int player_exp;
        public int gold;
    }

    public class RestartChapter
    {
        public int coin;
        public int next_coin;
        public int refresh_times;
    }

    public class ReportPassers
    {
        public int ap;
        public int passers_times;
    }

    public class ExchangeBloodData
    {
        public int times;
        public int need_coin;
        public int next_coin;
    }

    public class BuyAP
    {
        public int coin;
        public int next_coin;
        public int ap;
        public long ap_time;
        public int buy_ap_times;
    }

    public class GoldFinger
    {
        public int coin;
        public int next_coin;
        public int give;
        public int gold_finger_times;
        public int actual_give_gcoin;
        public float magnification;
    }

    //==================== 菁英戰 ====================

    public class EliteData
    {
        /// <summary>
        /// Null when the reply names no rival; the elite screen then keeps its old display and
        /// offers no fight.
        /// </summary>
        public EliteOpponent rival;
        public int lv;
        public int exp;
        public int ap;
        public long ap_time;
        public int gcoin;
        public int vcoin;
        public int pcoin;
        public int ecoin;
        public int give_exp;
        public int give_ap;
        public List<Reward> reward = new List<Reward>();
    }

    /// <summary>
    /// The elite screen turns this into its rival through CSElite_NPC.ParseOpponentData.
    /// </summary>
    public class EliteOpponent
    {
        public string sid;
        public string rid;
        public string auid;
        public int lv;
        public int flag;
        public int hp;
        public int anger;
        public string name;
        public Dictionary<string, int> attribute = new Dictionary<string, int>();
        /// <summary>
        /// The raw gear entries; the named slots below are separate fields and stay null until a
        /// parser assigns them.
        /// </summary>
        public List<Hashtable> equip = new List<Hashtable>();
        public EliteEquip equipHair;
        public EliteEquip equipBikini;
        public EliteEquip equipGloves;
        public EliteEquip equipWaist;
        public EliteEquip equipShoes;
        public EliteEquip equipAccessory;
        public EliteLogistic logisticProtectionStaff;
        public EliteLogistic logisticTrainer;
        public EliteLogistic logisticCheerleading;
        public EliteLogistic logisticMouthguard;
        public EliteLogistic logisticFoldingStool;
        public EliteSkill skill1;
        public EliteSkill skill2;
        public string passive_skill;
    }

    /// <summary>
    /// Adds no members: it is an Equip under its own name, with the same fields.
    /// </summary>
    public class EliteEquip : Equip
    {
    }

    public class EliteLogistic : Equip
    {
    }

    public class EliteSkill
    {
        public string id;
        public List<int> strengthen_prop = new List<int>();
    }

    public class EliteBattleEnd
    {
        public int progress;
        public int gcoin;
        public int role_hp;
        public int role_anger;
        public int tag_hp;
        public int tag_anger;
    }

    public class RestartEliteBattle
    {
        /// <summary>
        /// The vcoin this reset cost; the elite screen subtracts it from Coin_Virtual, so 500 vcoin
        /// and coin 50 leave 450.
        /// </summary>
        public int coin;
        public int next_coin;
        /// <summary>
        /// The reset count after this one; offline it is the stored count plus one, and the screen
        /// stores it back as the cost table's times.
        /// </summary>
        public int times;
        /// <summary>
        /// Stage ids as strings; the screen copies them into its stage list, whose count bounds
        /// which stage may still get a rival, so an empty list means no rival is asked for.
        /// </summary>
        public List<string> data = new List<string>();
    }

    //==================== PVP ====================

    public class PvpOpponent
    {
        public int rank;
        public int npc;
        public int win;
        public int lose;
        public string auid;
        public string playername;
        /// <summary>
        /// An int here, while EliteOpponent carries its role id as the string rid.
        /// </summary>
        public int roleId;
        public int roleLv;
        public Dictionary<string, int> attribute = new Dictionary<string, int>();
        public List<Hashtable> equip = new List<Hashtable>();
        public PvpEquip equipHair;
        public PvpEquip equipBikini;
        public PvpEquip equipGloves;
        public PvpEquip equipWaist;
        public PvpEquip equipShoes;
        public PvpEquip equipAccessory;
        public PvpSkill skill1;
        public PvpSkill skill2;
        public PvpLogistic logisticProtectionStaff;
        public PvpLogistic logisticTrainer;
        public PvpLogistic logisticCheerleading;
        public PvpLogistic logisticMouthguard;
        public PvpLogistic logisticFoldingStool;
        public string ai_type;
        public string passive_skill;
    }

    public class PvpEquip : Equip
    {
    }

    public class PvpLogistic : Equip
    {
    }

    public class PvpSkill
    {
        public string id;
        public List<int> strengthen_prop = new List<int>();
    }

    public class PvpBattleStart
    {
        public int pvp_times;
        public long pvp_flag;
    }

    public class PvpBattleEnd
    {
        public int victory;
        public int fail;
        public int rank;
        /// <summary>
        /// Built up front so the record's fields can be set without creating it first.
        /// </summary>
        public PvpBattleRecord record = new PvpBattleRecord();
    }

    public class PvpBattleRecord
    {
        /// <summary>
        /// A long like the other time fields of these classes.
        /// </summary>
        public long ctime;
        public string opponent_auid;
        public string opponent_name;
        public string opponent_rid;
        public int opponent_lv;
        public int fail;
        /// <summary>
        /// Shares its key name with CSPacketKey.key_variation, as fail does with key_fail.
        /// </summary>
        public int variation;
    }

    public class PvpRank
    {
        public int rank;
        public string auid;
        public string name;
        public string rid;
        public int lv;
    }

    public class PvpBuyTimes
    {
        public int coin;
        public int next_coin;
        public int buy_pvp_times;
        public int pvp_times;
    }

    public class PvpResetCDTime
    {
        public int coin;
        public int next_coin;
        public int refresh_pvp_times;
        public long pvp_flag;
    }

    //==================== 好友 ====================

    public class FriendData
    {
        public int type;
        public int action;
        public string uid;
        public string name;
        public int lv;
        public long ltime;
        public string rid;
        public int give_flag;
        public int receive_flag;
    }

    public class FriendEquipData
    {
        public List<Hashtable> equip = new List<Hashtable>();
        public FriendEquip equipHair;
        public FriendEquip equipBikini;
        public FriendEquip equipGloves;
        public FriendEquip equipWaist;
        public FriendEquip equipShoes;
        public FriendEquip equipAccessory;
        public string roleIcon;
    }

    public class FriendEquip : Equip
    {
    }

    public class ReceiveFriendData
    {
        public int ap;
        public long ap_time;
        /// <summary>
        /// Starts empty; a reply that lists nothing leaves it with Count 0.
        /// </summary>
        public List<string> succestList = new List<string>();
    }

    //==================== 商店 / 儲值 ====================

    public class StoreData
    {
        public List<StoreItem> commodity_list = new List<StoreItem>();
        public int refresh_times;
    }

    public class StoreItem
    {
        public int index;
        public int buyFlag;
        public string itemID;
        public int itemAmount;
        public int itemCost;
        public int coinType;
    }

    public class RefreshStore
    {
        public List<StoreItem> new_commodity_list = new List<StoreItem>();
        public int coin;
        public int next_coin;
        public int refresh_times;
    }

    public class IapAllData
    {
        public List<IapData> list = new List<IapData>();
    }

    public class IapData
    {
        public string id;
        public string name;
        public string note;
        public string icon;
        public float price;
        public int coin;
        public int first_coin;
        public int first_percentage;
        public int activity_coin;
        public int preferential;
        public int vip;
        public int hiden;
    }

    public class IAP
    {
        public string purchaseID;
        public string pay_order;
        public int coin;
        public int vip_times;
        public long tp_time;
    }

    //==================== 扭蛋 / 許願池 ====================

    public class GachaData
    {
        public int gachatype;
        /// <summary>
        /// Untyped, so each entry must be cast when read.
        /// </summary>
        public ArrayList eventid = new ArrayList();
        public List<GachaCost> cost = new List<GachaCost>();
        /// <summary>
        /// Untyped like eventid; the existing note names the type its entries are cast to.
        /// </summary>
        public ArrayList info = new ArrayList();            // LobbyData
    }

    public class GachaCost
    {
        public int type;
        public int coin1;
        public int coin2;
    }

    public class StartGachaResult
    {
        public List<Reward> reward = new List<Reward>();
        public int coin;
        public int cosplay_times;
        public int choice_times;
        public int normal_times;
        public long normal_flag;
        public int virtual_times;
        public long virtual_flag;
        public long server_time;
    }

    public class StartWishPoolGacha
    {
        public List<Reward> reward = new List<Reward>();
    }

    public class WishPoolData
    {
        public string id;
        public string type;
        public string title;
        public string icon;
        public string content;
        public string note;
        /// <summary>
        /// DateTime values here, while ActivityData keeps its start and end as long.
        /// </summary>
        public DateTime stime;
        public DateTime etime;
        public Dictionary<string, int> consume = new Dictionary<string, int>();
        /// <summary>
        /// Keyed by int, each holding a list of strings; a key that is absent throws on direct
        /// indexing, so TryGetValue is the way to read it.
        /// </summary>
        public Dictionary<int, List<string>> interval = new Dictionary<int, List<string>>();
    }

    //==================== 信件 / 任務 / 簽到 ====================

    public class MailData
    {
        /// <summary>
        /// A long like the other ids and times.
        /// </summary>
        public long serial;
        public string title;
        public string content;
        public string sender;
        public long send_time;
        public long expiry_time;
        public int read_flag;
        public int pvp;
        /// <summary>
        /// Starts empty, so mail without attachments reads as Count 0.
        /// </summary>
        public List<MailItemData> annex = new List<MailItemData>();
    }

    public class MailItemData
    {
        public string id;
        public int amount;
    }

    public class GetMailItemData
    {
        public int gcoin;
        public int vcoin;
        public int pcoin;
        public int ecoin;
        public List<Reward> reward = new List<Reward>();
    }

    public class MissionData
    {
        public string id;
        public int status;
        public int progress;
    }

    public class GetMissionItemData
    {
        public int lv;
        /// <summary>
        /// The new exp, already including give_exp: offline, player Exp 120 and an exp reward of 30
        /// give exp 150 and give_exp 30, and the screen sets Exp to 150 and lists exp 30 as gained.
        /// </summary>
        public int exp;
        public int ap;
        /// <summary>
        /// The offline reply sends APLastAddTime * 1000 here, and the screen stores the parsed
        /// value back into APLastAddTime, so it must come out in the unit APLastAddTime holds.
        /// </summary>
        public long ap_time;
        /// <summary>
        /// Amounts granted, not totals: the screen adds each to the player's coin, and lists a coin
        /// as a reward only when it is above zero.
        /// </summary>
        public int gcoin;
        public int vcoin;
        public int pcoin;
        public int ecoin;
        public int give_exp;
        public int give_ap;
        /// <summary>
        /// Exp rewards are not in this list offline; they are summed into give_exp and exp instead.
        /// </summary>
        public List<Reward> reward = new List<Reward>();
    }

    public class SignInAllData
    {
        public long start;
        public long end;
        public ArrayList data = new ArrayList();            // SignInData
    }

    public class SignInData
    {
        public int index;
        public string id;
        public int amount;
        public string original_id = string.Empty;
        public int original_amount;
    }

    //==================== 活動 / 兌換 / 排行 ====================

    public class ActivityData
    {
        public string id;
        public string title;
        public long stime;
        public long etime;
        public string icon;
        public string contents;
        public int originalType;
        public int type;
        public string targetItem;
        public int note;
        /// <summary>
        /// Has no initializer, unlike the other lists, so it is null until a parser assigns it;
        /// read it with a null check.
        /// </summary>
        public List<int> Labelnote;
        public List<CSActivityReward> reward = new List<CSActivityReward>();
    }

    public class ActivitRecordData
    {
        public string id;
        public int originalType;
        public int type;
        public List<int> progress = new List<int>();
    }

    public class UpdateActivitRecordData
    {
        /// <summary>
        /// A long id, while ActivityData.id is a string.
        /// </summary>
        public long id;
        public string activity_id;
        public int activity_type;
        public string item_id;
        public int item_count;
    }

    public class ReceiveActivityReward
    {
        public int gcoin;
        public int vcoin;
        public int pcoin;
        public int ecoin;
        public List<Reward> reward = new List<Reward>();
    }

    public class ExchangeActivityReward
    {
        public List<Reward> reward = new List<Reward>();
    }

    public class CodeRedemptionData
    {
        public int lv;
        public int exp;
        public int ap;
        public long ap_time;
        public int gcoin;
        public int vcoin;
        public int pcoin;
        public int ecoin;
        public int give_exp;
        public int give_ap;
        public List<Reward> reward = new List<Reward>();
    }

    public class ParseRankReward
    {
        public List<CSRank_RankInfo> reward = new List<CSRank_RankInfo>();
    }

    public class ParseRankUserData
    {
        /// <summary>
        /// A single record rather than a list, null until the parser assigns it.
        /// </summary>
        public CSRank_PlayerData reward;
    }

    //==================== 裝備強化 ====================

    public class AddBuffData
    {
        public CSPropertyValue prop = new CSPropertyValue();
        /// <summary>
        /// Keyed by int with a list of floats each; entries exist only for keys the reply sent.
        /// </summary>
        public Dictionary<int, List<float>> course = new Dictionary<int, List<float>>();
        /// <summary>
        /// Starts empty; an index read needs a Count check first.
        /// </summary>
        public List<int> coin = new List<int>();
    }
}
