// Stands in for the game's server: the small in-memory state kept per account.
using System;
using System.Collections.Generic;

namespace GameServer
{
	public class Account
	{
		public string Acc, Pwd, Token;
		public int Type;
		/// <summary>Null until CreatePlayerC2S makes the character.</summary>
		public Player Player;
	}

	public class Role
	{
		public string Rid;
		public int Lv = 1, Exp;
		public Dictionary<string, int> Pt = new Dictionary<string, int>();   // attribute points "1".."8"
		public int PtAmount;
		public long PtTime;
		public string Skill = string.Empty, Skill2 = string.Empty, PassiveSkill = string.Empty;
		public string[] EquipIn = { "", "", "", "", "", "" };
		public string[] Logistics = { "", "", "", "", "" };
		public int EliteHp = 100, EliteAnger;
		public string PvpAiType = Ids.DefaultPvpAi;
	}

	public class Equip
	{
		public string Id;
		public int Lv = 1, Quality = 1;
		public string[] Slot = { "", "", "", "", "", "" };                    // parts inserted
		public Dictionary<string, double> Prop = new Dictionary<string, double>(); // advance bonuses
		public Dictionary<string, double> Buff = new Dictionary<string, double>(); // addBuff results
		public List<string> BuffItem = new List<string>();                         // the buff slots filled, in order
	}

	public class Mail
	{
		public long Serial, SendTime, ExpiryTime;
		public string Sender, Title, Content;
		public List<KeyValuePair<string, int>> Annex = new List<KeyValuePair<string, int>>();
		public int ReadFlag;      // 0 unread, 1 read, 2 annex taken
		public int Pvp = -1;      // content_parm [0, rank] when >= 0
	}

	public class ChapterRecord
	{
		public int[] Score = { 0, 0, 0 };
		public int Times, RefreshTimes;
	}

	public class PvpRecord
	{
		public long CTime;
		public string OpponentAuid, OpponentName, OpponentRid;
		public int OpponentLv, Variation, Fail;
	}

	public class StoreGood
	{
		public int BuyFlag;
		public string Id;
		public int Amount, Cost, CoinType;
	}

	public class Player
	{
		public string Auid, Name, Acc;
		public int Lv = 1, Exp, Ap, Tp, Status = 10, VcoinTal;
		public long ApTime, TpTime, TeachingFlag;
		public int[] TeachingLog = new int[2];   // the last tutorial step logged: main (tutorial type), deputy (step)
		public int[] Coin = new int[4];
		public string LastUse;
		public string ChProgress, EchProgress, EbProgress;
		public Dictionary<string, Role> Roles = new Dictionary<string, Role>();
		public Dictionary<string, int> Items = new Dictionary<string, int>();      // items and fragments
		public Dictionary<string, Equip> Equips = new Dictionary<string, Equip>(); // equipment and logistics, one of each id
		public Dictionary<string, int> Skills = new Dictionary<string, int>();     // id -> lv
		public Dictionary<string, List<int>> SkillProps = new Dictionary<string, List<int>>();
		public List<Mail> Mails = new List<Mail>();
		public long NextMailSerial = 1;
		public Dictionary<string, int[]> Missions = new Dictionary<string, int[]>(); // id -> [status, progress]; status 0 doing, 1 done, 2 taken
		public Dictionary<string, ChapterRecord> Chapters = new Dictionary<string, ChapterRecord>();
		public string PlayingChapter;
		public int[] OuterTimes = new int[2], SpecialTimes = new int[4];
		public int PassersTimes, EbReTimes, EliteProgress;
		// friends
		public HashSet<string> Friends = new HashSet<string>();
		public HashSet<string> FriendAsks = new HashSet<string>();   // auids asking this player
		public HashSet<string> GaveTo = new HashSet<string>();       // gifts sent today
		public HashSet<string> GiftsFrom = new HashSet<string>();    // gifts waiting to be taken
		public int FriendTimes;
		// pvp
		public int PvpRank, PvpVictory, PvpFail, PvpTimes, BuyPvpTimes, RefreshPvpTimes;
		public long PvpFlag;
		public string PvpRole = string.Empty;
		public List<string> PvpOpponents = new List<string>();       // auids offered by the last GetPvPOpponent
		public string PvpFighting;
		public List<PvpRecord> PvpRecords = new List<PvpRecord>();
		// counters
		public int BuyApTimes, GoldFingerTimes, BuyPtTimes, BuyBloodTimes, DetachPartsTimes;
		public int GachaNormalTimes, GachaVirtualTimes, GachaChoiceTimes, GachaCosplayTimes;
		public long GachaNormalFlag, GachaVirtualFlag;
		public int SigninTimes, SigninFlag;
		public int EntertainTimes;
		public string EntertainFlag = string.Empty;
		public HashSet<string> CodesUsed = new HashSet<string>();
		public Dictionary<int, List<StoreGood>> Stores = new Dictionary<int, List<StoreGood>>();
		public Dictionary<int, int> StoreRefreshTimes = new Dictionary<int, int>();
		public HashSet<string> ActivityTaken = new HashSet<string>();
		public int AssassinIndex, AssassinProgress, AssassinBest;

		public Role CurrentRole { get { Role r; Roles.TryGetValue(LastUse ?? string.Empty, out r); return r; } }

		public int ItemCount(string id)
		{
			int n;
			return Items.TryGetValue(id, out n) ? n : 0;
		}

		public void AddItem(string id, int amount)
		{
			int n = ItemCount(id) + amount;
			if (n <= 0) Items.Remove(id); else Items[id] = n;
		}
	}
}
