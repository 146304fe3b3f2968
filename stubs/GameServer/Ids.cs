// Stands in for the game's server: every id the stand-in hands out, and its flat prices, in one place.
using System.Collections.Generic;

namespace GameServer
{
	/// <summary>
	/// Ids the server gives out must exist in the client's tables (src/Resources/Data, listed in
	/// /work/tools/ids.md). Change them here only. Id kinds follow the client's prefixes:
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
		public static string[] AssassinChapters = { "8001010" };
		public static string[][] AssassinReward = { new[] { "0201004", "1" } };
		/// <summary>What a won chapter gives besides exp and coins (chapter_info R_BASIC).</summary>
		public static string[][] ChapterReward = { new[] { "0201001", "1" } };
		public static string[][] ChapterRewardThreeStars = { new[] { "0503006", "1" } };
		public static string[][] EliteReward = { new[] { "0201004", "1" } };
		public static string[][] EliteRewardThreeStars = { new[] { "0503007", "1" } };
		public static int EliteGold = 200, OtherGold = 50;
		public static int ChapterGold = 100, ChapterPlayerExp = 20, ChapterRoleExp = 10, ChapterAp = 5, ChapterApFail = 1;
		/// <summary>Special (weekday) chapters open today, "TTSS" = type and sub type of 1501011 / 1601011.</summary>
		public static string[] TodayOpenChapters = { "1501", "1601" };

		// ----- shops, gacha, rewards -----
		/// <summary>Goods of each store id (StoreType 1 normal, 2 PvP, 3 elite): id, amount, cost, coin type (1 gcoin, 2 vcoin, 3 pcoin, 4 ecoin).</summary>
		public static Dictionary<int, string[][]> Stores = new Dictionary<int, string[][]>
		{
			{ 1, new[] { new[] { "0201001", "1", "100", "1" }, new[] { "0201004", "1", "5", "2" }, new[] { "0201005", "2", "5", "2" }, new[] { "0202001", "1", "200", "1" }, new[] { "0202002", "1", "200", "1" }, new[] { "0503006", "5", "50", "2" }, new[] { "0101007", "1", "100", "2" } } },
			{ 2, new[] { new[] { "0201006", "1", "100", "3" }, new[] { "0503007", "5", "60", "3" }, new[] { "0201001", "2", "20", "3" } } },
			{ 3, new[] { new[] { "0505007", "5", "50", "4" }, new[] { "0541001", "5", "50", "4" }, new[] { "5001001", "1", "100", "4" } } },
		};
		/// <summary>Gacha: event ids, what each kind draws from (Lottery_Info), the shown pool and prices.</summary>
		public static string[] GachaEvents = { "1", "2", "3" };
		public static string[] GachaNormalPool = { "0201001", "0201003", "0201004", "0503006", "0202001", "0202002" };
		public static string[] GachaVirtualPool = { "0103007", "0105007", "0201006", "0503007", "0505007", "0201005" };
		public static string[] GachaChoicePool = { "0101006", "0102020", "0103006" };
		public static string[] GachaCosplayPool = { "0101007", "0102007", "0103007" };
		/// <summary>Gacha prices: [normal 1, normal 10], [virtual 1, virtual 10], [choice] (gcoin for normal, vcoin else).</summary>
		public static int[][] GachaCost = { new[] { 1000, 10000 }, new[] { 30, 300 }, new[] { 50 } };
		public static int GachaNormalFree = 5, GachaVirtualFree = 1, GachaFreeWaitSeconds = 600;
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
		/// <summary>Redemption codes and what each gives.</summary>
		public static Dictionary<string, string[][]> Codes = new Dictionary<string, string[][]>
		{
			{ "WELCOME", new[] { new[] { "vcoin", "100" }, new[] { "0201001", "2" } } },
			{ "BOXING", new[] { new[] { "gcoin", "5000" }, new[] { "0503006", "5" } } },
		};
		/// <summary>Invitation: rewards for the n-th friend entering this player's id (entertain_info).</summary>
		public static string[][] InviteReward = { new[] { "gcoin", "1000" } };
		/// <summary>The welcome mail of a new player: sender, title, content and its annex.</summary>
		public static string MailSender = "GM", MailTitle = "Welcome", MailContent = "Welcome to the ring! Here is a gift to start with.";
		public static string[][] WelcomeMail = { new[] { "gcoin", "1000" }, new[] { "vcoin", "50" }, new[] { "0201001", "3" } };
		/// <summary>Blueprints (item effect 7): the equipment made, its price in gcoin.</summary>
		public static Dictionary<string, string> BlueprintMakes = new Dictionary<string, string> { { "5001001", "0103007" } };
		public static int BlueprintCost = 100;
		/// <summary>Fragments (fragment_info): what they make, how many one make takes (Cond0) and its gcoin price (Cost0).</summary>
		public static Dictionary<string, string> FragmentMakes = new Dictionary<string, string>
		{
			{ "0501006", "0101006" }, { "0503006", "0103006" }, { "0503007", "0103007" }, { "0505007", "0105007" },
			{ "0541001", "0401001" }, { "0520001", "0202001" }, { "0550001", "5001001" },
		};
		public static int FragmentsPerMake = 10, MakeCost = 100;
		/// <summary>An equipment won while owned turns into this many of its fragment (ToFragment).</summary>
		public static int EquipToFragment = 10;
		/// <summary>Item effects the server mirrors when an item is used (item_info): kind and value.</summary>
		public static Dictionary<string, KeyValuePair<string, int>> ItemEffects = new Dictionary<string, KeyValuePair<string, int>>
		{
			{ "0201001", new KeyValuePair<string, int>("exp", 100) },
			{ "0201002", new KeyValuePair<string, int>("exp", 500) },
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
		public static int BuyApCost = 10, BuyApGain = 60, BuyTpCost = 10, BuyTpGain = 20, BuyBloodCost = 10;
		public static int BuyPvpTimesCost = 20, RefreshPvpCost = 10, RefreshStoreCost = 20, RestartChapterCost = 10, EliteResetCost = 30;
		public static int GoldFingerCost = 10, GoldFingerGain = 10000, SkillCost = 1000, SkillLevelCost = 100;
		public static int EquipLevelCost = 100, EquipAdvanceCost = 500, DetachPartsCost = 5, BuffCost = 10;
		public static int SellPrice = 10, PvpTimes = 5, PvpWinCoin = 10, FriendApGift = 1, PasserAp = 2, EliteBattleGold = 300, MaxQuality = 3, MaxStar = 5;
		public static string DefaultPvpAi = "1001";
	}
}
