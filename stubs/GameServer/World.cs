// Stands in for the game's server: the accounts, the login HTTP answers and the packet dispatch.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using J = System.Collections.Generic.Dictionary<string, object>;
using A = System.Collections.Generic.List<object>;

namespace GameServer
{
	/// <summary>Result codes the client reads ("res"; 0 is success).</summary>
	public static class Res
	{
		// The numbers of src/ErrorCode.cs and of the 10xx literals the client's handlers compare with.
		public const int OK = 0;
		public const int Invalid = 1001;       // kRes_Empty: bad index / nothing there / not allowed
		public const int AlreadyExist = 1002;  // kRes_AlreadyExist; HTTP Create: the account exists
		public const int NotEnough = 1003;     // kRes_NotEnough: coins, items or amount short; HTTP: wrong password
		public const int NotExist = 1005;      // kRes_NotExist: no character yet (LoginC2S), unknown id; HTTP: unknown account
		public const int HttpAccountExists = AlreadyExist;
		public const int NameLength = 1024;    // kCreate_PlayerNameLengthIllegal
		public const int GiftTaken = 1025;     // kKueScreen_IsRecivedGift
		public const int CodeUsed = 1026;      // kNowItemAlreadyExchange
		public const int TokenExpired = 1014;
		public const int Limit = 1015;         // times used up / limited
		public const int TimesUsedUp = 1023;   // PlayChapterC2S: today's runs used
	}

	/// <summary>One request being handled.</summary>
	public class Ctx
	{
		public World World;
		public Connection Conn;
		public string Method;
		public J Req;
		public Account Account;
		public Player P { get { return Account == null ? null : Account.Player; } }

		public string S(string key) { object v; return Req.TryGetValue(key, out v) && v != null ? Convert.ToString(v, CultureInfo.InvariantCulture) : string.Empty; }
		public int I(string key) { return World.ToInt(Req.TryGetValue(key, out object v) ? v : null); }
		public List<object> L(string key) { object v; Req.TryGetValue(key, out v); return v as List<object> ?? new List<object>(); }
		public J O(string key)
		{
			object v;
			Req.TryGetValue(key, out v);
			if (v is string && ((string)v).StartsWith("{")) v = Json.Parse((string)v);
			return v as J ?? new J();
		}
	}

	/// <summary>
	/// All state of the stand-in: accounts by name, players by auid, sessions. Requests are
	/// handled one at a time (one lock), so handlers need no locking of their own.
	/// </summary>
	public partial class World
	{
		public readonly object Lock = new object();
		public readonly Dictionary<string, Account> Accounts = new Dictionary<string, Account>();
		public readonly Dictionary<string, Player> Players = new Dictionary<string, Player>();   // by auid
		private readonly Dictionary<string, string> m_sessions = new Dictionary<string, string>(); // session key -> account
		private readonly Dictionary<string, Connection> m_online = new Dictionary<string, Connection>(); // account -> socket
		private readonly Dictionary<string, KeyValuePair<string, Func<Ctx, J>>> m_handlers = new Dictionary<string, KeyValuePair<string, Func<Ctx, J>>>();
		private long m_nextAuid = 1110910001;
		public readonly Random Rng = new Random(20240);

		public World()
		{
			Register();
		}

		public static long Now() { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); }

		public static int ToInt(object v)
		{
			if (v == null) return 0;
			if (v is long) return (int)(long)v;
			if (v is double) return (int)(double)v;
			if (v is bool) return (bool)v ? 1 : 0;
			double d;
			return double.TryParse(Convert.ToString(v, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)d : 0;
		}

		// ---------------- HTTP (login server) ----------------

		/// <summary>Answers /BALoginServer/Login/{Create,Verify,FastAccBinding}; null for an unknown path.</summary>
		public string HandleHttp(string method, string path, Dictionary<string, string> q, Server server)
		{
			string Arg(string k) { string v; return q.TryGetValue(k, out v) ? v : string.Empty; }
			lock (Lock)
			{
				J r = new J();
				switch (path.TrimEnd('/'))
				{
					case "/BALoginServer/Login/Create":
					{
						string acc = Arg("acc"), pwd = Arg("pwd");
						if (acc.Length == 0 || pwd.Length == 0) { r["res"] = Res.NotEnough; break; }
						if (Accounts.ContainsKey(acc)) { r["res"] = Res.HttpAccountExists; break; }
						Accounts[acc] = new Account { Acc = acc, Pwd = pwd, Type = ToInt(Arg("type")) };
						r["res"] = Res.OK;
						break;
					}
					case "/BALoginServer/Login/Verify":
					{
						string acc = Arg("acc"), pwd = Arg("pwd");
						Account a;
						if (!Accounts.TryGetValue(acc, out a))
						{
							// Accounts of the platform log-ins (type 2 and up) are made on first sight.
							if (ToInt(Arg("type")) < 2 || acc.Length == 0) { r["res"] = Res.NotExist; break; }
							a = Accounts[acc] = new Account { Acc = acc, Pwd = pwd, Type = ToInt(Arg("type")) };
						}
						if (a.Pwd != pwd) { r["res"] = Res.NotEnough; break; }
						a.Token = Guid.NewGuid().ToString();
						r["res"] = Res.OK;
						r["token"] = a.Token;
						r["game_list"] = new A
						{
							new J { ["id"] = "1", ["ip"] = "127.0.0.1", ["name"] = "Local", ["port"] = server.TcpPort.ToString(), ["psize"] = "0", ["status"] = "0" }
						};
						break;
					}
					case "/BALoginServer/Login/FastAccBinding":
					{
						// Binds a fast (generated) account to a named one: the character moves over.
						Account fast;
						string bacc = Arg("binding_acc");
						if (!Accounts.TryGetValue(Arg("fast_acc"), out fast) || fast.Pwd != Arg("fast_pwd")) { r["res"] = Res.NotExist; break; }
						if (bacc.Length == 0 || Accounts.ContainsKey(bacc)) { r["res"] = Res.HttpAccountExists; break; }
						Accounts.Remove(fast.Acc);
						fast.Acc = bacc;
						fast.Pwd = Arg("binding_pwd");
						fast.Type = ToInt(Arg("binding_type"));
						if (fast.Player != null) fast.Player.Acc = bacc;
						Accounts[bacc] = fast;
						r["res"] = Res.OK;
						break;
					}
					default:
						return null;
				}
				return Json.Write(r);
			}
		}

		// ---------------- TCP dispatch ----------------

		/// <summary>method name -> (reply name, handler). A handler returning null sends nothing.</summary>
		void On(string method, Func<Ctx, J> handler, string reply = null)
		{
			if (reply == null) reply = method.EndsWith("C2S") ? method.Substring(0, method.Length - 3) + "S2C" : method + "S2C";
			m_handlers[method] = new KeyValuePair<string, Func<Ctx, J>>(reply, handler);
		}

		public IEnumerable<string> HandledMethods { get { return m_handlers.Keys; } }

		/// <summary>Set by the server: where handler errors are reported.</summary>
		public Action<string> Log;

		public void HandlePacket(Connection conn, string method, J req)
		{
			lock (Lock)
			{
				Ctx c = new Ctx { World = this, Conn = conn, Method = method, Req = req };
				if (conn.Account != null) Accounts.TryGetValue(conn.Account, out c.Account);
				KeyValuePair<string, Func<Ctx, J>> h;
				if (!m_handlers.TryGetValue(method, out h))
				{
					string guess = method.EndsWith("C2S") ? method.Substring(0, method.Length - 3) + "S2C" : method;
					conn.Send(guess, Stamp(c, new J { ["res"] = Res.Invalid }));
					return;
				}
				m_current = c;
				m_later.Clear();
				J reply;
				bool needsPlayer = method != "LoginC2S" && method != "DockingC2S" && method != "CreatePlayerC2S" && method != "regularSocketC2S";
				try
				{
					if (needsPlayer && c.P == null) reply = new J { ["res"] = Res.NotExist };
					else reply = h.Value(c);
				}
				catch (Exception e)
				{
					if (Log != null) Log(method + " failed: " + e);
					reply = new J { ["res"] = Res.Invalid };
				}
				if (reply != null) conn.Send(h.Key, Stamp(c, reply));
				m_current = null;
				foreach (KeyValuePair<string, J> kv in m_later) conn.Send(kv.Key, kv.Value);
				m_later.Clear();
			}
		}

		/// <summary>Echoes S_id (the client drops its saved copy) and gives the server's clock as whatTime.</summary>
		J Stamp(Ctx c, J reply)
		{
			object sid;
			if (!reply.ContainsKey("S_id") && c.Req.TryGetValue("S_id", out sid)) reply["S_id"] = sid;
			if (!reply.ContainsKey("whatTime")) reply["whatTime"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
			return reply;
		}

		/// <summary>A server push to a player's socket, if that player is online.</summary>
		public void Push(Player p, string method, J param)
		{
			Connection conn;
			if (p == null || !m_online.TryGetValue(p.Acc, out conn)) return;
			if (m_current != null && m_current.Conn == conn) m_later.Add(new KeyValuePair<string, J>(method, param));   // after the reply
			else conn.Send(method, param);
		}

		private Ctx m_current;
		private readonly List<KeyValuePair<string, J>> m_later = new List<KeyValuePair<string, J>>();

		public void Disconnected(Connection conn)
		{
			lock (Lock)
			{
				if (conn.Account != null && m_online.TryGetValue(conn.Account, out Connection c) && c == conn) m_online.Remove(conn.Account);
			}
		}

		void Bind(Ctx c, Account a)
		{
			c.Account = a;
			c.Conn.Account = a.Acc;
			m_online[a.Acc] = c.Conn;
		}

		string NewSession(Account a)
		{
			string key = Guid.NewGuid().ToString("N");
			foreach (string k in m_sessions.Where(kv => kv.Value == a.Acc).Select(kv => kv.Key).ToList()) m_sessions.Remove(k);
			m_sessions[key] = a.Acc;
			return key;
		}

		// ---------------- shared reply parts ----------------

		static J Ok() { return new J { ["res"] = Res.OK }; }
		static J Err(int code) { return new J { ["res"] = code }; }
		static A Coins(Player p) { return new A { p.Coin[0], p.Coin[1], p.Coin[2], p.Coin[3] }; }
		static A Pairs(IEnumerable<KeyValuePair<string, int>> list) { return new A(list.Select(kv => (object)new A { kv.Key, kv.Value })); }
		static A IdAmounts(IEnumerable<KeyValuePair<string, int>> list) { return new A(list.Select(kv => (object)new J { ["id"] = kv.Key, ["amount"] = kv.Value })); }
		static List<KeyValuePair<string, int>> Table(string[][] rows) { return rows.Select(r => new KeyValuePair<string, int>(r[0], int.Parse(r[1]))).ToList(); }

		public static int CoinIndex(string id)
		{
			switch (id) { case "gcoin": return 0; case "vcoin": return 1; case "pcoin": return 2; case "ecoin": return 3; }
			return -1;
		}

		public static bool IsEquip(string id) { return id.Length == 7 && (id.StartsWith("01") || id.StartsWith("04")); }

		/// <summary>Gives one reward; an equipment already owned is not given twice, a new one starts at its table quality.</summary>
		public static void Give(Player p, string id, int amount)
		{
			int ci = CoinIndex(id);
			if (ci >= 0) { p.Coin[ci] += amount; return; }
			if (IsEquip(id)) { if (!p.Equips.ContainsKey(id)) p.Equips[id] = new Equip { Id = id, Quality = Ids.EquipQuality[id] }; return; }
			if (id.StartsWith("03")) { if (!p.Skills.ContainsKey(id)) p.Skills[id] = 1; return; }
			if (id.StartsWith("11")) { AddRole(p, id); return; }
			p.AddItem(id, amount);
		}

		public static void GiveAll(Player p, IEnumerable<KeyValuePair<string, int>> list)
		{
			foreach (KeyValuePair<string, int> kv in list) Give(p, kv.Key, kv.Value);
		}

		/// <summary>Takes a price; false (and nothing taken) when the player has too little.</summary>
		public static bool Pay(Player p, int coinIndex, int amount)
		{
			if (p.Coin[coinIndex] < amount) return false;
			p.Coin[coinIndex] -= amount;
			return true;
		}

		public static Role AddRole(Player p, string rid)
		{
			Role r;
			if (p.Roles.TryGetValue(rid, out r)) return r;
			r = new Role { Rid = rid, PtAmount = Ids.StartTp };
			for (int i = 1; i <= 8; i++) r.Pt[i.ToString()] = i <= 6 ? 1 : 0;
			string[] skills;
			if (Ids.RoleFreeSkills.TryGetValue(rid, out skills))
			{
				r.Skill = skills[0];
				r.Skill2 = skills.Length > 1 ? skills[1] : string.Empty;
			}
			p.Roles[rid] = r;
			return r;
		}

		/// <summary>Exp gain with a flat 100 * lv exp per level.</summary>
		public static void AddExp(ref int lv, ref int exp, int gain)
		{
			exp += gain;
			while (exp >= 100 * lv) { exp -= 100 * lv; lv++; }
		}

		public static J EquipObject(Equip e)
		{
			J o = new J
			{
				["id"] = e.Id, ["lv"] = e.Lv, ["quality"] = e.Quality,
				["slot"] = new A(e.Slot.Cast<object>()),
				["prop"] = e.Prop.ToDictionary(kv => kv.Key, kv => (object)kv.Value),
			};
			if (e.Buff.Count > 0) o["buff"] = e.Buff.ToDictionary(kv => kv.Key, kv => (object)kv.Value);
			if (e.BuffItem.Count > 0) o["buff_item"] = new A(e.BuffItem.Cast<object>());
			return o;
		}

		public static J SkillObject(Player p, string id)
		{
			if (string.IsNullOrEmpty(id)) return null;
			return new J { ["id"] = id, ["lv"] = p.Skills.TryGetValue(id, out int lv) ? lv : 1, ["strengthen_prop"] = new A(SkillLevels(p, id).Cast<object>()) };
		}

		public static J RoleObject(Role r)
		{
			J pt = r.Pt.ToDictionary(kv => kv.Key, kv => (object)kv.Value);
			return new J
			{
				["auid"] = string.Empty, ["rid"] = r.Rid, ["lv"] = r.Lv, ["exp"] = r.Exp,
				["pt"] = pt, ["prop"] = pt, ["pt_amount"] = r.PtAmount, ["pt_time"] = r.PtTime,
				["skill"] = r.Skill, ["skill2"] = r.Skill2, ["passive_skill"] = r.PassiveSkill,
				["equip_in"] = new A(r.EquipIn.Cast<object>()), ["logistics"] = new A(r.Logistics.Cast<object>()),
				["elite_battle_hp"] = r.EliteHp, ["elite_battle_anger"] = r.EliteAnger, ["pvp_ai_type"] = r.PvpAiType,
			};
		}

		public static J RoleObject(Player p, Role r)
		{
			J o = RoleObject(r);
			o["auid"] = p.Auid;
			return o;
		}

		/// <summary>The f_* friend entry the friend packets read.</summary>
		J FriendObject(Player me, Player f)
		{
			return new J
			{
				["f_auid"] = f.Auid, ["f_name"] = f.Name, ["f_lv"] = f.Lv, ["f_ltime"] = Now(), ["f_rid"] = f.LastUse,
				["give_flag"] = me.GaveTo.Contains(f.Auid) ? 1 : 0, ["receive_flag"] = me.GiftsFrom.Contains(f.Auid) ? 1 : 0,
			};
		}

		Player PlayerByAuid(string auid)
		{
			Player p;
			Players.TryGetValue(auid ?? string.Empty, out p);
			return p;
		}

		/// <summary>Makes the character of an account: starting role, skills, equipment, items, chapters, mail.</summary>
		public Player CreatePlayer(Account a, string name, string rid)
		{
			Player p = new Player { Auid = (m_nextAuid++).ToString(), Name = name, Acc = a.Acc, Lv = Ids.StartLv, Ap = Ids.StartAp, ApTime = Now(), Tp = Ids.StartTp, TpTime = Now() };
			Array.Copy(Ids.StartCoins, p.Coin, 4);
			Role r = AddRole(p, rid);
			p.LastUse = rid;
			foreach (string s in new[] { r.Skill, r.Skill2 }) if (s.Length > 0) p.Skills[s] = 1;
			string[] eq;
			Ids.RoleDefaultEquip.TryGetValue(rid, out eq);
			for (int i = 0; eq != null && i < eq.Length && i < 6; i++)
			{
				if (eq[i] == "0" || eq[i].Length == 0) continue;
				Give(p, eq[i], 1);
				r.EquipIn[i] = eq[i];
			}
			GiveAll(p, Table(Ids.StartItems));
			p.ChProgress = Ids.NormalChapters[0];
			p.EchProgress = Ids.EliteChapters[0];
			p.EbProgress = "0";
			foreach (string[] m in Ids.Missions) p.Missions[m[0]] = new[] { 0, 0 };
			AddMail(p, Ids.MailSender, Ids.MailTitle, Ids.MailContent, Table(Ids.WelcomeMail), -1);
			a.Player = p;
			Players[p.Auid] = p;
			return p;
		}

		public Mail AddMail(Player p, string sender, string title, string content, List<KeyValuePair<string, int>> annex, int pvpRank)
		{
			Mail m = new Mail { Serial = p.NextMailSerial++, SendTime = Now(), ExpiryTime = Now() + 30L * 24 * 3600 * 1000, Sender = sender, Title = title, Content = content, Annex = annex, Pvp = pvpRank };
			p.Mails.Add(m);
			// A player who is online hears of the new mail at once.
			Push(p, "NoticeNewMailS2C", new J { ["list"] = new A { MailObject(m) } });
			return m;
		}

		public static J MailObject(Mail m)
		{
			J o = new J
			{
				["serial"] = m.Serial, ["sendTime"] = m.SendTime, ["sender"] = m.Sender, ["title"] = m.Title, ["content"] = m.Content,
				["annex"] = IdAmounts(m.Annex), ["read_flag"] = m.ReadFlag, ["expiryTime"] = m.ExpiryTime,
				["content_parm"] = m.Pvp >= 0 ? (object)new A { 0, m.Pvp } : string.Empty,
			};
			return o;
		}
	}
}
