// Stands in for the game's server: every id the stand-in hands out, and its flat prices, in one place.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GameServer
{
	/// <summary>
	/// Ids the server gives out must exist in the client's tables (src/Resources/Data). Change them
	/// here only. Id kinds follow the client's prefixes:
	/// 01 equipment (0101 hair, 0102 bikini, 0103 gloves, 0104 waist, 0105 shoes, 0106 accessory),
	/// 02 item, 03 skill, 04 logistics, 05 fragment, 10 chapter, 11 role, 50 blueprint;
	/// "gcoin", "vcoin", "pcoin", "ecoin" are the four coins.
	/// </summary>
	public static class Ids
	{
		// ----- the new account -----
		public static int StartLv = 1;
		public static int StartAp = 60;
		public static int StartTp = 10;
		public static int[] StartCoins = { 10000, 500, 0, 0 };          // gcoin, vcoin, pcoin, ecoin
		/// <summary>Roles that exist (role_info): free skills, default equipment (slots Hair, Bikini, Gloves, Waist, Shoes, Accessory; "0" none) and price in vcoin.</summary>
		public static Dictionary<string, string[]> RoleFreeSkills = new Dictionary<string, string[]>
		{
			{ "1100001", new[] { "0301001", "0301002" } },
			{ "1100002", new[] { "0301003", "0301004" } },
			{ "1100003", new[] { "0301005", "0301001" } },
		};
		public static Dictionary<string, string[]> RoleDefaultEquip = new Dictionary<string, string[]>
		{
			{ "1100001", new[] { "0101001", "0102001", "0103001", "0", "0105001", "0" } },
			{ "1100002", new[] { "0101002", "0102002", "0103002", "0", "0105002", "0" } },
			{ "1100003", new[] { "0101006", "0102020", "0103006", "0", "0105006", "0" } },
		};
		public static Dictionary<string, int> RolePrice = new Dictionary<string, int> { { "1100001", 0 }, { "1100002", 0 }, { "1100003", 100 } };
		public static string[][] StartItems = { new[] { "0201001", "5" }, new[] { "0201004", "2" }, new[] { "0202001", "2" }, new[] { "0503006", "3" } };

		// ----- chapters -----
		/// <summary>Normal chapters in play order; the first is where a new player starts.</summary>
		public static string[] NormalChapters = { "1001010", "1001020", "1001030", "1002010", "1002020" };
		/// <summary>Elite chapters (id ends in 1) in play order.</summary>
		public static string[] EliteChapters = { "1001011", "1001021", "1001031", "1002011", "1002021" };
		/// <summary>Elite battle (3101001..3101005): progress counts stages won from the first.</summary>
		public static string FirstEliteBattle = "3101001";
		public static int EliteBattleStages = 5;
		public static string[] AssassinChapters = { "8001010", "8001020" };
		public static string[][] AssassinReward = { new[] { "0201004", "1" } };
		/// <summary>What a won chapter gives besides exp and coins (chapter_info R_BASIC).</summary>
		public static string[][] ChapterReward = { new[] { "0201001", "1" } };
		public static string[][] ChapterRewardThreeStars = { new[] { "0503006", "1" } };
		public static string[][] EliteReward = { new[] { "0201004", "1" } };
		public static string[][] EliteRewardThreeStars = { new[] { "0503007", "1" } };
		public static int EliteGold = 200, OtherGold = 50;
		public static int ChapterGold = 100, ChapterPlayerExp = 20, ChapterRoleExp = 10, ChapterAp = 5, ChapterApFail = 1;
		/// <summary>chapter_info AP where it is not ChapterAp (elite stages: EliteAp).</summary>
		public static Dictionary<string, int> ChapterApCosts = new Dictionary<string, int> { { "1001030", 6 }, { "1001180", 6 }, { "1002010", 6 }, { "1002020", 6 }, { "1801011", 0 }, { "1801021", 0 }, { "1801031", 0 } };
		public static int EliteAp = 8;
		/// <summary>Special (weekday) chapters open today, "TTSS" = type and sub type of 1501011 / 1601011.</summary>
		public static string[] TodayOpenChapters = { "1501", "1601" };

		// ----- shops, gacha, rewards -----
		/// <summary>
		/// Goods of each store id (StoreType 1 normal, 2 PvP, 3 elite): id, amount, cost, cost type as the client
		/// reads it (normal store: 0 gcoin, 1 vcoin; PvP and elite goods are paid in pcoin and ecoin whatever it says).
		/// </summary>
		public static Dictionary<int, string[][]> Stores = new Dictionary<int, string[][]>
		{
			{ 1, new[] { new[] { "0201001", "1", "100", "0" }, new[] { "0201004", "1", "5", "1" }, new[] { "0201005", "2", "5", "1" }, new[] { "0202001", "1", "200", "0" }, new[] { "0202002", "1", "200", "0" }, new[] { "0503006", "5", "50", "1" }, new[] { "0101007", "1", "100", "1" } } },
			{ 2, new[] { new[] { "0201006", "1", "100", "0" }, new[] { "0503007", "5", "60", "0" }, new[] { "0201001", "2", "20", "0" } } },
			{ 3, new[] { new[] { "0505007", "5", "50", "0" }, new[] { "0541001", "5", "50", "0" }, new[] { "5001001", "1", "100", "0" } } },
		};
		/// <summary>Gacha: event ids, what each kind draws from (Lottery_Info), the shown pool and prices.</summary>
		public static string[] GachaEvents = { "1", "2", "3" };
		public static string[] GachaNormalPool = { "0201001", "0201003", "0201004", "0503006", "0202001", "0202002" };
		public static string[] GachaVirtualPool = { "0103007", "0105007", "0201006", "0503007", "0505007", "0201005" };
		public static string[] GachaChoicePool = { "0101006", "0102020", "0103006" };
		public static string[] GachaCosplayPool = { "0101007", "0102007", "0103007" };
		/// <summary>The choice gacha's pick list (GetGachaInfo "info"): one is taken free after GachaChoicePicksNeeded paid choice draws (the client's s_LotteryFreeChooseTimes).</summary>
		public static string[] GachaChoicePicks = { "0101007", "0102007", "0103007" };
		public static int GachaChoicePicksNeeded = 6;
		/// <summary>Gacha prices: [normal 1, normal 10], [virtual 1, virtual 10], [choice] (gcoin for normal, vcoin else).</summary>
		public static int[][] GachaCost = { new[] { 1000, 10000 }, new[] { 30, 300 }, new[] { 50 } };
		/// <summary>Free draws: normal ones per day, and the wait after each (the client's s_RecoveryTime_LotteryNormal / Virtual).</summary>
		public static int GachaNormalFree = 5, GachaVirtualFree = 1, GachaNormalWaitSeconds = 600, GachaVirtualWaitSeconds = 144000;
		public static string[][] SignInRewards =
		{
			new[] { "gcoin", "500" }, new[] { "0201004", "1" }, new[] { "0201001", "2" }, new[] { "vcoin", "10" }, new[] { "0201006", "1" },
			new[] { "gcoin", "1000" }, new[] { "0201005", "2" }, new[] { "0202001", "1" }, new[] { "vcoin", "20" }, new[] { "0503006", "2" },
		};
		/// <summary>Missions (mission_info): id, target type (2 clear a stage, 1 buy a role, 19 pvp fight, 5 collect equipment, 13 sign in), amount, target id ("" any), mission that must be done first.</summary>
		public static string[][] Missions =
		{
			new[] { "3005001", "2", "1", "1001010", "" }, new[] { "3005002", "2", "1", "1001020", "3005001" }, new[] { "3005003", "5", "2", "", "3005002" },
			new[] { "3006001", "13", "1", "", "" }, new[] { "3006016", "1", "1", "", "" }, new[] { "3016001", "2", "3", "", "" }, new[] { "3016002", "19", "1", "", "" },
		};
		public static Dictionary<string, string[][]> MissionReward = new Dictionary<string, string[][]>
		{
			{ "3005001", new[] { new[] { "exp", "10" }, new[] { "gcoin", "100" } } },
			{ "3005002", new[] { new[] { "exp", "10" }, new[] { "gcoin", "100" }, new[] { "0201001", "1" } } },
			{ "3005003", new[] { new[] { "vcoin", "10" } } },
			{ "3006001", new[] { new[] { "vcoin", "50" } } },
			{ "3006016", new[] { new[] { "gcoin", "500" } } },
			{ "3016001", new[] { new[] { "exp", "20" }, new[] { "gcoin", "200" } } },
			{ "3016002", new[] { new[] { "pcoin", "10" } } },
		};
		/// <summary>
		/// Rank event (getRankInfoC2S type 700-799, CSInterfaceRank): players ranked by how many of
		/// an item they hold; the reward of each rank band (start, end; end -1 is open).
		/// </summary>
		public static string RankEventId = "7001", RankEventItem = "0201009";
		public static int RankEventType = 700;
		public static string[][] RankEventBands = { new[] { "1", "1", "vcoin", "100" }, new[] { "2", "3", "vcoin", "50" }, new[] { "4", "-1", "gcoin", "1000" } };
		/// <summary>Exchange activity of the same item (type 401, Rank_ExchangeOne): each row once, items needed and its reward.</summary>
		public static string ExchangeId = "4001";
		public static int ExchangeType = 401;
		public static string[][] ExchangeRows = { new[] { "3", "gcoin", "2000" }, new[] { "5", "0201006", "1" } };
		/// <summary>Redemption codes (all as long as the code input's character limit) and what each gives.</summary>
		public static Dictionary<string, string[][]> Codes = new Dictionary<string, string[][]>
		{
			{ "RINGSIDE", new[] { new[] { "vcoin", "100" }, new[] { "0201001", "2" } } },
			{ "KNOCKOUT", new[] { new[] { "gcoin", "5000" }, new[] { "0503006", "5" } } },
		};
		/// <summary>Invitation rewards, sent by mail.</summary>
		public static Dictionary<int, string[][]> InviteReward = new Dictionary<int, string[][]>   // entertain_info: 0 for entering a code, n for the n-th friend
		{
			{ 0, new[] { new[] { "gcoin", "500" } } }, { 1, new[] { new[] { "gcoin", "1000" } } }, { 3, new[] { new[] { "vcoin", "20" } } }, { 5, new[] { new[] { "0201006", "1" } } },
		};
		/// <summary>The welcome mail of a new player: sender, title, content and its annex.</summary>
		public static string MailSender = "GM", MailTitle = "Welcome", MailContent = "Welcome to the ring! Here is a gift to start with.";
		public static string[][] WelcomeMail = { new[] { "gcoin", "1000" }, new[] { "vcoin", "50" }, new[] { "0201001", "3" } };
		/// <summary>Blueprints (item effect 7): the equipment made, its price in gcoin.</summary>
		public static Dictionary<string, string> BlueprintMakes = new Dictionary<string, string> { { "5001001", "0103007" } };
		public static int BlueprintCost = 100;
		/// <summary>Fragments (fragment_info): what they make (Target); pieces and gcoin per make are FragmentCond[0] / FragmentCost[0].</summary>
		public static Dictionary<string, string> FragmentMakes = new Dictionary<string, string>
		{
			{ "0501006", "0101006" }, { "0503006", "0103006" }, { "0503007", "0103007" }, { "0505007", "0105007" },
			{ "0541001", "0401001" }, { "0520001", "0202001" }, { "0550001", "5001001" },
		};
		/// <summary>An equipment won while owned turns into this many of its fragment (ToFragment).</summary>
		public static int EquipToFragment = 10;
		/// <summary>Item effects the server mirrors when an item is used (item_info): kind and value.</summary>
		public static Dictionary<string, KeyValuePair<string, int>> ItemEffects = new Dictionary<string, KeyValuePair<string, int>>
		{
			{ "0201001", new KeyValuePair<string, int>("exp", 100) },
			{ "0201002", new KeyValuePair<string, int>("role_exp", 500) },
			{ "0201003", new KeyValuePair<string, int>("gcoin", 1000) },
			{ "0201004", new KeyValuePair<string, int>("ap", 20) },
			{ "0201007", new KeyValuePair<string, int>("tp", 60) },
		};
		/// <summary>Wish pool: activity id, type, consumables (item id -> stars) and stars needed -> equipment it gives.</summary>
		public static string WishPoolId = "9001", WishPoolType = "31";
		public static Dictionary<string, int> WishPoolConsume = new Dictionary<string, int> { { "0202001", 1 }, { "0202002", 2 } };
		public static Dictionary<string, string[]> WishPoolInterval = new Dictionary<string, string[]>
		{
			{ "1", new[] { "0101002", "0102002" } }, { "3", new[] { "0103007", "0105007" } }, { "5", new[] { "0101007", "0102007" } },
		};
		/// <summary>PvP computer opponents: name, role id (chapter 19010x1 fights it), level.</summary>
		public static string[][] PvpNpcs = { new[] { "Kiki", "1100001", "5" }, new[] { "Momo", "1100002", "4" }, new[] { "Nana", "1100003", "3" } };
		/// <summary>In-app products listed by GetIapbInfoC2S (billing itself answers unpaid): id, coin, price.</summary>
		public static string[][] IapProducts = { new[] { "gp_dia175", "175", "70" }, new[] { "gp_dia650", "650", "250" } };

		// ----- flat prices (first row of price_info; coin index: 0 gcoin, 1 vcoin, 2 pcoin, 3 ecoin) -----
		public static int BuyApGain = 60, BuyTpGain = 20;
		public static int GoldFingerGain = 10000;
		/// <summary>price_info PVP_Times, PVP_CD, ResetLevel and EliteBattleReset tiers in vcoin (tier = times bought today).</summary>
		public static int[] PvpTimesCosts = { 20, 40, 60 }, PvpCoolDownCosts = { 10, 20, 30 }, RestartChapterCosts = { 10, 20, 30 }, EliteResetCosts = { 30, 60, 90 };
		public static int PvpBuyLimit = 3;   // vip_info BuyPvpTimes of VIP 0
		public static int SellPrice = 10, PvpTimes = 5, FriendApGift = 2, FriendApTakeMax = 50, PasserAp = 2, EliteBattleGold = 300, MaxQuality = 3, MaxStar = 5;   // FriendApGift, FriendApTakeMax: CSDataCenter.s_GetApValue, s_GetApMax
		public static string DefaultPvpAi = "1001";
		/// <summary>Store, AP/TP and gold finger: price_info BuyAP, TrainingPoint, ChangeCoin and StoreRefresh_* tiers (tier = times bought today), and the VIP 0 daily limits of vip_info.</summary>
		public static int[] BuyApCosts = { 10, 20, 30 }, BuyTpCosts = { 10, 20, 30 }, GoldFingerCosts = { 10, 20, 30 }, RefreshStoreCosts = { 20, 40, 60 };
		public static int BuyApLimit = 3, BuyTpLimit = 3, GoldFingerLimit = 3;

		// ----- characters, equipment and skills (role_info, price_info tiers, equip_info, fragment_info, item_info, skill_info, skill_growth_mode_info) -----
		/// <summary>Player level a role must reach before it can be bought (role_info UnlockLv).</summary>
		public static Dictionary<string, int> RoleUnlockLv = new Dictionary<string, int> { { "1100001", 0 }, { "1100002", 0 }, { "1100003", 5 } };
		/// <summary>Passive skills every role gives from a role level (role_info PassiveSkills).</summary>
		public static Dictionary<string, int> RolePassiveSkills = new Dictionary<string, int> { { "0302001", 1 }, { "0302002", 5 } };
		/// <summary>price_info columns by row (tier = times bought, or the level / quality / buff count reached; past the end the last).</summary>
		public static int[] TrainBasePointCost = { 100, 200, 300 }, BuyBloodTiers = { 10, 20, 30 }, EquipQualityUpTiers = { 500, 1000, 1500 };
		public static int[] PlusBuffGeneral = { 10, 20, 30 }, PlusBuffVirtual = { 20, 40, 60 }, SlotRemoveGcoin = { 5, 10, 15 }, SlotRemoveVcoin = { 1, 1, 1 };
		/// <summary>Equipment fragments: pieces (Cond0..4) and gcoin (Cost0..4) to make (index 0) or to raise star n to n+1 (index n).</summary>
		public static int[] FragmentCond = { 10, 20, 30, 40, 50 }, FragmentCost = { 100, 200, 300, 400, 500 };
		/// <summary>Buff slots of an equipment (equip_info BuffLimit; logistics have none) and the rolls of each buff item (item_info BuffProperty: one roll per list, stat picked from it).</summary>
		public static int EquipBuffLimit = 2;
		/// <summary>The quality an equipment starts at: equip_info Quality, read from the client's own table.</summary>
		public static Dictionary<string, int> EquipQuality = Column("equip_info.txt", "Quality");
		public static Dictionary<string, int[][]> BuffItems = new Dictionary<string, int[][]> { { "0202001", new[] { new[] { 1, 5 } } }, { "0202002", new[] { new[] { 2, 5 } } } };
		/// <summary>Parts (item effect 6): the attribute each adds; the part each equipment slot takes at qualities 1..MaxQuality (equip_info SlotAcc).</summary>
		public static Dictionary<string, KeyValuePair<string, int>> PartProps = new Dictionary<string, KeyValuePair<string, int>> { { "0202001", new KeyValuePair<string, int>("1", 5) }, { "0202002", new KeyValuePair<string, int>("2", 5) } };
		public static string[] SlotParts = { "0202001", "0202001", "0202002", "0202002", "0202001", "0202002" };
		/// <summary>Blueprint materials (item effect 7 "slot"), one of each entry taken.</summary>
		public static Dictionary<string, string[]> BlueprintMaterials = new Dictionary<string, string[]> { { "5001001", new[] { "0202001", "0202001", "0202002" } } };
		/// <summary>Sell prices in gcoin (item_info / fragment_info / equip_info Sell); not listed: SellPrice.</summary>
		public static Dictionary<string, int> SellPrices = new Dictionary<string, int>
		{
			{ "0201001", 10 }, { "0201002", 40 }, { "0201003", 0 }, { "0201004", 0 }, { "0201005", 0 }, { "0201006", 0 }, { "0201007", 0 }, { "0201008", 0 }, { "0201009", 0 },
			{ "0202001", 20 }, { "0202002", 20 }, { "5001001", 50 }, { "6001001", 0 },
			{ "0501006", 5 }, { "0503006", 5 }, { "0503007", 5 }, { "0505007", 5 }, { "0541001", 5 }, { "0520001", 5 }, { "0550001", 5 },
		};
		/// <summary>Skills: player level to buy (BuyLimitLv), role level to equip (EquipLv), growth mode of each of the 4 levelable attributes (Mode1..4).</summary>
		public static int SkillBuyLv = 5, SkillEquipLv = 1;
		public static string[] SkillModes = { "1", "1", "2", "2" };
		/// <summary>skill_growth_mode_info: per mode, [training points, gcoin] to go from level n to n+1 (index n; index 0 is paid when the skill is bought).</summary>
		public static Dictionary<string, int[][]> SkillGrowth = new Dictionary<string, int[][]>
		{
			{ "1", new[] { new[] { 1, 100 }, new[] { 2, 200 }, new[] { 3, 300 }, new[] { 4, 400 }, new[] { 5, 500 } } },
			{ "2", new[] { new[] { 2, 200 }, new[] { 4, 400 }, new[] { 6, 600 }, new[] { 8, 800 }, new[] { 10, 1000 } } },
		};

		/// <summary>One column of a table of the client's (tab-separated, a header line, the id first) by id.</summary>
		static Dictionary<string, int> Column(string table, string column)
		{
			string[][] rows = new StreamReader(typeof(Ids).Assembly.GetManifestResourceStream(table)).ReadToEnd()
				.Split(new[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries).Select(l => l.Split('\t')).ToArray();
			int i = System.Array.IndexOf(rows[0], column);
			return rows.Skip(1).ToDictionary(r => r[0], r => int.Parse(r[i]));
		}

		/// <summary>A tier of a price_info column: index past the end gives the last.</summary>
		public static int Tier(int[] tiers, int index) { return tiers[System.Math.Max(0, System.Math.Min(index, tiers.Length - 1))]; }
	}
}
