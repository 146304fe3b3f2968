// Stands in for the game's server: one handler per client request, each building its reply from the state.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using J = System.Collections.Generic.Dictionary<string, object>;
using A = System.Collections.Generic.List<object>;
using KV = System.Collections.Generic.KeyValuePair<string, int>;

namespace GameServer
{
	public partial class World
	{
		/// <summary>The dispatch table: request name -> handler (reply name = request name with S2C unless given).</summary>
		void Register()
		{
			// login, session, heartbeat, tutorial flags
			On("LoginC2S", Login);
			On("CreatePlayerC2S", CreatePlayerReq);
			On("GetOtherRolesC2S", c => new J { ["res"] = 0, ["list"] = new A(c.P.Roles.Values.Where(r => r.Rid != c.P.LastUse).Select(r => (object)RoleObject(c.P, r))) });
			On("DockingC2S", Docking);
			On("regularSocketC2S", c => Ok());
			On("ChangeTeachingFlagC2S", c => { c.P.TeachingFlag = (long)ToDouble(c.Req, "flag"); return new J { ["res"] = 0 }; });
			On("LogTeachingFlagC2S", c => { c.P.TeachingLog = new[] { c.I("main"), c.I("deputy") }; return Ok(); });
			On("EntertainIDC2S", Entertain);
			On("CodeRedemptionC2S", CodeRedemption);
			On("testC2S", TestCommand);

			// lobby chain
			On("GetTodayOpenChapterC2S", c => new J { ["res"] = 0, ["list"] = new A(Ids.TodayOpenChapters) });
			On("GetMailC2S", c => { c.P.Mails.RemoveAll(m => m.ExpiryTime < Now()); return new J { ["res"] = 0, ["size"] = 0, ["list"] = new A(c.P.Mails.Select(m => (object)MailObject(m))) }; });
			On("GetSigninC2S", c => new J { ["res"] = 0, ["list"] = IdAmounts(Table(Ids.SignInRewards)), ["expiration"] = new A { MonthStart(), MonthStart(1) } });
			On("DoSigninC2S", DoSignin);
			On("GetActivityC2S", c => new J { ["res"] = 0, ["list"] = new A { ActivityObject(), ExchangeObject() } });
			On("GetActivityRecordC2S", c => new J { ["res"] = 0, ["size"] = 0, ["list"] = new A { new J { ["id"] = ActivityId, ["type"] = 13, ["progress"] = c.P.ActivityTaken.Contains(ActivityId) ? 1 : 0 } } });
			On("ReceiveActivityRewardC2S", ReceiveActivityReward);
			On("GetIapbInfoC2S", c => new J { ["res"] = 0, ["list"] = new A(Ids.IapProducts.Select(r => (object)new J { ["id"] = r[0], ["name"] = r[0], ["note"] = r[2], ["coin"] = int.Parse(r[1]), ["first_coin"] = 2 * int.Parse(r[1]), ["first_percentage"] = 200, ["icon"] = "UI_Money_01", ["vip"] = 0, ["hiden"] = 0, ["preferential"] = 0, ["activity_coin"] = 0, ["price"] = int.Parse(r[2]) })) });
			On("IAPBC2S", c => new J { ["res"] = Res.Invalid, ["pay_order"] = c.S("productId") });   // receipts cannot be verified here: unpaid
			On("ReportIAPBC2S", c => Ok());
			On("GetGachaInfoC2S", GachaInfo);
			On("GetChoiceGachaInfoC2S", ChoiceGachaInfo);
			On("StartGachaC2S", StartGacha);
			On("DesignateChoiceGachaRewardC2S", DesignateChoice);
			On("GetMissionC2S", c => new J { ["res"] = 0, ["size"] = 0, ["list"] = new A(c.P.Missions.Select(kv => (object)new J { ["id"] = kv.Key, ["status"] = kv.Value[0], ["progress"] = kv.Value[1] })) });
			On("ReceiveMissionRewardC2S", ReceiveMissionReward);
			On("GetFriendC2S", c => new J { ["res"] = 0, ["size"] = 0, ["list"] = FriendList(c.P, c.P.Friends) });
			On("GetAskAddFriendC2S", c => new J { ["res"] = 0, ["list"] = FriendList(c.P, c.P.FriendAsks) });
			On("ServerMsgC2S", c => new J { ["msg_type_list"] = new A() });
			On("NoticeNewMailC2S", c => new J { ["list"] = new A(c.P.Mails.Where(m => m.ReadFlag == 0).Select(m => (object)MailObject(m))) });
			On("NoticeUpdateMissionC2S", c => new J { ["list"] = new A(c.P.Missions.Select(kv => (object)new J { ["id"] = kv.Key, ["status"] = kv.Value[0], ["progress"] = kv.Value[1] })) });
			On("NoticeUpdateEntertainC2S", c => new J { ["entertain_times"] = c.P.EntertainTimes });

			// characters
			On("ChangeRoleC2S", ChangeRole);
			On("BuyRoleC2S", BuyRole);
			On("ConfigurationPtC2S", c => Configure(c, c.O("configuration")));
			On("ConfigurationRolePropC2S", c => Configure(c, c.O("configuration")), "ConfigurationPtS2C");
			On("addBuffC2S", AddBuff);
			On("clearBuffC2S", ClearBuff);
			On("BuyBloodC2S", c => { int need = Ids.Tier(Ids.BuyBloodTiers, c.P.BuyBloodTimes); if (!Pay(c.P, 1, need)) return Err(Res.NotEnough); return new J { ["res"] = 0, ["times"] = ++c.P.BuyBloodTimes, ["need_coin"] = need, ["next_coin"] = Ids.Tier(Ids.BuyBloodTiers, c.P.BuyBloodTimes) }; });

			// equipment and items
			On("SetupEquipC2S", SetupEquip);
			On("TakeOffEquipC2S", TakeOffEquip);
			On("LevelUpEquipC2S", LevelUpEquip);
			On("AdvancedEquipC2S", AdvancedEquip);
			On("SellC2S", Sell);
			On("UseItemC2S", UseItem);
			On("EquipInsertPartsC2S", InsertParts);
			On("EquipDetachPartsC2S", DetachParts);
			On("MakeC2S", Make);
			On("MakeEquipC2S", MakeEquip);

			// skills
			On("BuySkillC2S", BuySkill);
			On("LevelUpSkillC2S", LevelUpSkill);
			On("EquipSkillC2S", EquipSkill);
			On("UnloadSkillC2S", c => { Role r = c.P.CurrentRole; if (c.I("index") == 0) r.Skill = string.Empty; else r.Skill2 = string.Empty; return Ok(); });
			On("EquipPassiveSkillC2S", c => { int lv; if (!Ids.RolePassiveSkills.TryGetValue(c.S("id"), out lv) || c.P.CurrentRole.Lv < lv) return Err(Res.Invalid); c.P.CurrentRole.PassiveSkill = c.S("id"); return Ok(); });

			// store, AP/TP, gold finger
			On("GetStoreC2S", c => new J { ["res"] = 0, ["commodity_list"] = StoreList(c.P, c.I("store_id")), ["refresh_times"] = StoreRefresh(c.P, c.I("store_id")) });
			On("RefreshStoreC2S", RefreshStore);
			On("StoreShoppingC2S", StoreShopping);
			On("BuyAPC2S", BuyAp);
			On("BuyTPC2S", BuyTp);
			On("GoldFingerC2S", GoldFinger);

			// chapters, elite, assassin
			On("PlayChapterC2S", PlayChapter);
			On("ReportChapterC2S", ReportChapter);
			On("ReportPvEResultC2S", c => Ok());
			On("RestartChapterC2S", RestartChapter);
			On("StraightAheadChapterC2S", StraightAhead);
			On("ReportPassersC2S", c => { c.P.PassersTimes++; c.P.Ap += Ids.PasserAp; return new J { ["res"] = 0, ["ap"] = Ids.PasserAp, ["passers_times"] = c.P.PassersTimes }; });
			On("getGeneralChapterC2S", c => new J { ["res"] = 0, ["size"] = 0, ["chapters"] = new A(GeneralChapters(c.P).Select(x => (object)x)) });
			On("GetEliteBattleListC2S", c => new J { ["res"] = 0, ["list"] = EliteStages() });
			On("GetEliteBattleRivalC2S", EliteRival);
			On("ReportEliteBattleC2S", ReportElite);
			On("ReEliteBattleC2S", c => { int need = Ids.Tier(Ids.EliteResetCosts, c.P.EbReTimes); if (!Pay(c.P, 1, need)) return Err(Res.NotEnough); c.P.EliteProgress = 0; foreach (Role r in c.P.Roles.Values) { r.EliteHp = 100; r.EliteAnger = 0; } return new J { ["res"] = 0, ["coin"] = need, ["next_coin"] = Ids.Tier(Ids.EliteResetCosts, c.P.EbReTimes + 1), ["times"] = ++c.P.EbReTimes, ["list"] = EliteStages() }; });
			On("getPlayerAssassinInfoC2S", c => new J { ["rs"] = AssassinDone(c.P) ? 1 : 0, ["chapterId"] = AssassinCurrent(c.P), ["progressRate"] = c.P.AssassinIndex });   // sections passed
			On("playAssassinC2S", c => { if (AssassinDone(c.P)) return new J { ["rs"] = 1 }; c.P.PlayingChapter = AssassinCurrent(c.P); return new J { ["rs"] = 0 }; });
			On("reportAssassinChapterC2S", ReportAssassin);
			On("getAssassinRankDataC2S", c => new J { ["res"] = 0, ["size"] = 0, ["rs"] = AssassinRank() });
			On("getAssassinRankDataByAuidC2S", c => { A all = AssassinRank(); object mine = all.Cast<A>().FirstOrDefault(r => (string)r[2] == c.P.Auid); return new J { ["res"] = 0, ["data"] = mine ?? new A { 0, c.P.AssassinBest, c.P.Auid, c.P.Name } }; });
			On("getAssassinRoleDetailC2S", RoleDetailAssassin);
			On("getAdditionalRewardC2S", c => new J { ["res"] = 0, ["rewadList"] = new A() }, "getAdditionalReward");

			// pvp
			On("RegisterPvPContestantC2S", RegisterPvp);
			On("SetPvPRoleAITypeC2S", c => { Role r; if (!c.P.Roles.TryGetValue(c.S("rid"), out r)) return Err(Res.Invalid); r.PvpAiType = c.S("pvp_ai_type"); return Ok(); });
			On("GetPvPOpponentC2S", PvpOpponents);
			On("StartPvPBattleC2S", StartPvp);
			On("ReportPvPBattleResultsC2S", ReportPvp);
			On("GetPvPBattleRecordC2S", c => new J { ["res"] = 0, ["list"] = new A(c.P.PvpRecords.Select(r => (object)RecordObject(r))) });
			On("GetPvPLeaderboardC2S", c => { int s = Math.Max(1, c.I("start")), e = Math.Max(s, c.I("end")); return new J { ["res"] = 0, ["list"] = new A(Ladder().Skip(s - 1).Take(e - s + 1).Select(x => (object)new J { ["auid"] = x.Auid, ["name"] = x.Name, ["rid"] = x.Rid, ["lv"] = x.Lv })) }; });
			On("BuyPvPTimesC2S", c => { if (c.P.BuyPvpTimes >= Ids.PvpBuyLimit) return Err(Res.Limit); int need = Ids.Tier(Ids.PvpTimesCosts, c.P.BuyPvpTimes); if (!Pay(c.P, 1, need)) return Err(Res.NotEnough); c.P.PvpTimes = Math.Max(0, c.P.PvpTimes - 1); return new J { ["res"] = 0, ["coin"] = need, ["next_coin"] = Ids.Tier(Ids.PvpTimesCosts, c.P.BuyPvpTimes + 1), ["buy_pvp_times"] = ++c.P.BuyPvpTimes, ["pvp_times"] = 1 }; });
			// The cooldown runs from pvp_flag (the last fight); clearing it ends the wait.
			On("RefreshPvPCoolDownC2S", c => { int need = Ids.Tier(Ids.PvpCoolDownCosts, c.P.RefreshPvpTimes); if (!Pay(c.P, 1, need)) return Err(Res.NotEnough); c.P.PvpFlag = 0; return new J { ["res"] = 0, ["coin"] = need, ["next_coin"] = Ids.Tier(Ids.PvpCoolDownCosts, c.P.RefreshPvpTimes + 1), ["refresh_pvp_times"] = ++c.P.RefreshPvpTimes, ["pvp_flag"] = c.P.PvpFlag }; });
			On("BulletinBattleFailC2S", c => null);

			// friends
			On("AddFriendC2S", AddFriend);
			On("ResponsesAddFriendC2S", AnswerFriend);
			On("DeleteFriendC2S", DeleteFriend);
			On("GiveFriendC2S", GiveFriend);
			On("ReceiveFriendC2S", ReceiveFriend);
			On("FindPlayerC2S", c => { string t = c.S("tag"); return new J { ["res"] = 0, ["list"] = FriendList(c.P, Players.Values.Where(x => x != c.P && t.Length > 0 && (x.Auid == t || x.Name.IndexOf(t, StringComparison.OrdinalIgnoreCase) >= 0)).Select(x => x.Auid)) }; });
			On("RandomPlayerC2S", c => new J { ["res"] = 0, ["list"] = FriendList(c.P, Players.Values.Where(x => x != c.P && !c.P.Friends.Contains(x.Auid)).OrderBy(x => Rng.Next()).Take(5).Select(x => x.Auid)) });
			On("GetFriendInfoC2S", FriendInfo);
			On("NoticeUpdateFriendC2S", c => null);
			On("NoticeFriendGvieC2S", c => null);

			// mail
			On("ReadMailC2S", c => { Mail m = c.P.Mails.FirstOrDefault(x => x.Serial == (long)ToDouble(c.Req, "serial")); if (m == null) return Err(Res.NotExist); if (m.ReadFlag == 0) m.ReadFlag = 1; return Ok(); });
			On("ReceiveMailAnnexC2S", ReceiveMailAnnex);

			// ranks, wish pool
			On("getRankInfoC2S", c => new J { ["res"] = 0, ["size"] = 0, ["rs"] = new A { RankEventObject() } });
			On("getPlayerCountC2S", c => new J { ["res"] = 0, ["total"] = Ranked().Count });
			On("getRankListC2S", c => { List<Player> all = Ranked(); return new J { ["res"] = 0, ["size"] = 0, ["rs"] = new A(all.Select((x, i) => i + 1).Where(r => r >= c.I("start") && r <= c.I("end")).Select(r => (object)RankRow(all[r - 1], r))) }; });
			On("getRankRewardListC2S", c => new J { ["res"] = 0, ["rs"] = new A(Ids.RankEventBands.Select((b, i) => (object)new J { ["id"] = i + 1, ["activity_id"] = Ids.RankEventId, ["activity_type"] = Ids.RankEventType, ["startRank"] = b[0], ["endRank"] = b[1], ["reward"] = new J { [b[2]] = int.Parse(b[3]) } })) });
			On("getUserRankDataC2S", c => { int r = Ranked().IndexOf(c.P) + 1; if (r == 0) return new J { ["res"] = 0, ["rs"] = new A() }; J row = RankRow(c.P, r); string[] b = Band(r); row["reward"] = new J { [b[2]] = int.Parse(b[3]) }; return new J { ["res"] = 0, ["rs"] = new A { row } }; });
			On("getRoleDetailC2S", c => { Player t = PlayerByAuid(c.S("auid")); Role r; if (t == null || !t.Roles.TryGetValue(c.S("roleId"), out r)) return new J { ["res"] = 0, ["roleInfo"] = new A() }; return new J { ["res"] = 0, ["roleInfo"] = new A(r.EquipIn.Where(e => t.Equips.ContainsKey(e)).Select(e => (object)new J { ["equipId"] = e, ["equipLv"] = t.Equips[e].Lv, ["quality"] = t.Equips[e].Quality })) }; });
			On("getUserItemActivityRecordC2S", c => new J { ["rs"] = new A(c.L("activity_id").Select(o => Convert.ToString(o, CultureInfo.InvariantCulture)).Where(id => id == Ids.ExchangeId).Select(id => (object)new J { ["activity_id"] = id, ["activity_type"] = Ids.ExchangeType, ["item_count"] = c.P.ItemCount(Ids.RankEventItem), ["flag"] = new A(Ids.ExchangeRows.Select((row, i) => (object)(c.P.ActivityTaken.Contains(id + ":" + i) ? 1 : 0))) })) });
			On("getItemActivityRewardC2S", ExchangeItems);
			On("addItemActivityRecordC2S", c => null, "addItemActivityRecord");
			On("getWishPoolDataC2S", WishPool);
			On("startWishPoolGachaC2S", WishPoolGacha);
		}

		static double ToDouble(J req, string key)
		{
			object v;
			if (!req.TryGetValue(key, out v) || v == null) return 0;
			double d;
			return double.TryParse(Convert.ToString(v, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0;
		}

		static long MonthStart(int add = 0)
		{
			DateTime n = DateTime.UtcNow;
			return new DateTimeOffset(new DateTime(n.Year, n.Month, 1, 0, 0, 0, DateTimeKind.Utc).AddMonths(add)).ToUnixTimeMilliseconds();
		}

		// ---------------- login ----------------

		/// <summary>
		/// LoginC2S: token and account from the Verify answer. An account without a character gets
		/// res 1005 (the client shows the nickname panel and sends CreatePlayerC2S); otherwise the
		/// result comes in five LoginS2C steps 4..0 (chapter scores; player, role, server time and
		/// session key; skills; items; equipment), "size" counting the steps still to come.
		/// </summary>
		J Login(Ctx c)
		{
			string acc = c.S("account");
			if (acc.Length == 0) acc = c.S("acc");
			if (acc.Length == 0) acc = c.S("uid");
			string token = c.S("token");
			Account a;
			if (!Accounts.TryGetValue(acc, out a)) a = Accounts.Values.FirstOrDefault(x => x.Token != null && x.Token == token);
			if (a == null) return new J { ["res"] = Res.NotExist, ["step"] = 0, ["size"] = 0 };
			if (a.Token == null || a.Token != token) return new J { ["res"] = Res.TokenExpired, ["step"] = 0, ["size"] = 0 };
			Bind(c, a);
			Player p = a.Player;
			if (p == null) return new J { ["res"] = Res.NotExist, ["step"] = 0, ["size"] = 0 };
			string session = NewSession(a);
			const string name = "LoginS2C";
			c.Conn.Send(name, Stamp(c, new J { ["res"] = 0, ["step"] = 4, ["size"] = 4, ["score"] = new A(p.Chapters.Select(kv => (object)new J { ["ch_id"] = kv.Key, ["score"] = new A(kv.Value.Score.Cast<object>()), ["times"] = kv.Value.Times, ["refresh_times"] = kv.Value.RefreshTimes })) }));
			c.Conn.Send(name, Stamp(c, new J { ["res"] = 0, ["step"] = 3, ["size"] = 3, ["player"] = PlayerObject(p), ["role"] = RoleObject(p, p.CurrentRole), ["server_time"] = Now(), ["session_key"] = session, ["sessionKey"] = session }));
			c.Conn.Send(name, Stamp(c, new J { ["res"] = 0, ["step"] = 2, ["size"] = 2, ["skill"] = new A(p.Skills.Keys.Select(id => (object)SkillObject(p, id))) }));
			c.Conn.Send(name, Stamp(c, new J { ["res"] = 0, ["step"] = 1, ["size"] = 1, ["item"] = IdAmounts(p.Items.Select(kv => kv)) }));
			return new J { ["res"] = 0, ["step"] = 0, ["size"] = 0, ["equip"] = new A(p.Equips.Values.Select(e => (object)EquipObject(e))) };
		}

		J PlayerObject(Player p)
		{
			return new J
			{
				["name"] = p.Name, ["auid"] = p.Auid, ["vcoin_tal"] = p.VcoinTal, ["status"] = p.Status, ["lv"] = p.Lv, ["exp"] = p.Exp, ["coin"] = Coins(p),
				["last_use"] = p.LastUse, ["role_permissions"] = string.Join(",", p.Roles.Keys), ["ap"] = p.Ap, ["ap_time"] = p.ApTime, ["tp"] = p.Tp, ["tp_time"] = p.TpTime,
				["ch_progress"] = p.ChProgress, ["ech_progress"] = p.EchProgress, ["eb_progress"] = p.EliteProgress.ToString(),
				["ch_outer_times"] = new A(p.OuterTimes.Cast<object>()), ["ch_special_times"] = new A(p.SpecialTimes.Cast<object>()),
				["gacha_cosplay_times"] = p.GachaCosplayTimes, ["gacha_choice_times"] = p.GachaChoiceTimes, ["gacha_normal_times"] = Ids.GachaNormalFree - p.GachaNormalTimes,
				["gacha_normal_flag"] = p.GachaNormalFlag, ["gacha_virtual_times"] = Ids.GachaVirtualFree - p.GachaVirtualTimes, ["gacha_virtual_flag"] = p.GachaVirtualFlag,
				["passers_times"] = p.PassersTimes, ["pvp_times"] = p.PvpTimes, ["pvp_flag"] = p.PvpFlag, ["pvp_rank"] = p.PvpRank, ["pvp_role"] = p.PvpRole,
				["pvp_victory"] = p.PvpVictory, ["pvp_fail"] = p.PvpFail, ["buy_pvp_times"] = p.BuyPvpTimes, ["refresh_pvp_times"] = p.RefreshPvpTimes,
				["teaching_flag"] = p.TeachingFlag, ["signin_times"] = p.SigninTimes, ["signin_flag"] = p.SigninFlag, ["eb_re_times"] = p.EbReTimes,
				["gold_finger_times"] = p.GoldFingerTimes, ["buy_ap_times"] = p.BuyApTimes, ["buy_pt_times"] = p.BuyPtTimes, ["buy_blood_times"] = p.BuyBloodTimes,
				["role"] = p.Roles.ToDictionary(kv => kv.Key, kv => (object)kv.Value.Lv), ["frist_buy_iapb"] = new A(), ["vip_times"] = 0, ["entertain_flag"] = p.EntertainFlag, ["entertain_times"] = p.EntertainTimes, ["friend_times"] = p.FriendTimes,
			};
		}

		J CreatePlayerReq(Ctx c)
		{
			if (c.Account == null) return Err(Res.NotExist);
			if (c.P != null) return Err(Res.AlreadyExist);
			string name = c.S("player_name").Trim(), rid = c.S("rid");
			if (name.Length == 0 || name.Length > 12) return Err(Res.NameLength);
			if (Players.Values.Any(x => x.Name == name)) return Err(Res.AlreadyExist);
			if (!Ids.RolePrice.TryGetValue(rid, out int price) || price != 0) return Err(Res.NotExist);
			CreatePlayer(c.Account, name, rid);
			return Ok();
		}

		J Docking(Ctx c)
		{
			string acc;
			Account a;
			if (!m_sessions.TryGetValue(c.S("session_key"), out acc) || !Accounts.TryGetValue(acc, out a)) return Err(Res.NotExist);
			Bind(c, a);
			return new J { ["res"] = 0, ["session_key"] = NewSession(a) };
		}

		J Entertain(Ctx c)
		{
			Player inviter = PlayerByAuid(c.S("id"));
			if (inviter == null || inviter == c.P) return Err(Res.NotExist);
			if (c.P.EntertainFlag.Length > 0) return Err(Res.AlreadyExist);
			c.P.EntertainFlag = inviter.Auid;
			inviter.EntertainTimes++;
			string[][] rows;
			if (Ids.InviteReward.TryGetValue(0, out rows)) AddMail(c.P, Ids.MailSender, "Invitation", "A gift for joining a friend.", Table(rows), -1);
			if (Ids.InviteReward.TryGetValue(inviter.EntertainTimes, out rows)) AddMail(inviter, Ids.MailSender, "Invitation", "A gift for your friends joining.", Table(rows), -1);
			Push(inviter, "NoticeUpdateEntertainS2C", new J { ["entertain_times"] = inviter.EntertainTimes });
			return Ok();
		}

		J CodeRedemption(Ctx c)
		{
			string code = c.S("code").Trim().ToUpperInvariant();
			string[][] rows;
			if (!Ids.Codes.TryGetValue(code, out rows)) return Err(Res.NotExist);
			if (!c.P.CodesUsed.Add(code)) return Err(Res.CodeUsed);
			J r = RewardReply(c.P, Table(rows));   // coins as deltas: the client adds them
			r["lv"] = c.P.Lv; r["exp"] = c.P.Exp; r["ap"] = c.P.Ap; r["ap_time"] = c.P.ApTime; r["give_exp"] = 0; r["give_ap"] = 0;
			return r;
		}

		/// <summary>The debug commands of testC2S (the protocol tester).</summary>
		J TestCommand(Ctx c)
		{
			Player p = c.P;
			switch (c.S("cmd"))
			{
				case "player_add_exp": AddExp(ref p.Lv, ref p.Exp, c.I("exp")); return new J { ["res"] = 0, ["lv"] = p.Lv, ["exp"] = p.Exp, ["ap"] = p.Ap, ["ap_time"] = p.ApTime };
				case "role_add_exp": { Role r = p.CurrentRole; AddExp(ref r.Lv, ref r.Exp, c.I("exp")); return new J { ["res"] = 0, ["lv"] = r.Lv, ["exp"] = r.Exp }; }
				case "item_bag_fill": return new J { ["res"] = 0, ["item"] = IdAmounts(p.Items.Select(kv => kv)) };
				case "equip_bag_fill": return new J { ["res"] = 0, ["equip"] = new A(p.Equips.Values.Select(e => (object)EquipObject(e))) };
				case "add_coin": { int t = c.I("type"); if (t >= 0 && t < 4) p.Coin[t] += c.I("amount"); return new J { ["res"] = 0, ["coin"] = Coins(p) }; }
				case "add_itemORequip":
				{
					string id = c.S("id");
					int n = c.I("amount");
					Give(p, id, n);
					J r = Ok();
					if (IsEquip(id)) r["equip"] = new J { ["id"] = id, ["amount"] = 1 }; else r["item"] = new J { ["id"] = id, ["amount"] = n };
					return r;
				}
			}
			return Err(Res.Invalid);
		}

		// ---------------- lobby parts ----------------

		J DoSignin(Ctx c)
		{
			if (c.P.SigninFlag != 0) return Err(Res.AlreadyExist);
			List<KV> rows = Table(Ids.SignInRewards);
			KV r = rows[c.P.SigninTimes % rows.Count];
			c.P.SigninTimes++;
			c.P.SigninFlag = 1;
			Progress(c.P, "13");
			Give(c.P, r.Key, r.Value);
			return new J { ["res"] = 0, ["reward"] = new J { ["id"] = r.Key, ["amount"] = r.Value } };
		}

		const string ActivityId = "13001";
		static readonly string[][] ActivityReward = { new[] { "gcoin", "500" }, new[] { "0201004", "1" } };

		static J ActivityObject()
		{
			return new J
			{
				["id"] = ActivityId, ["type"] = 13, ["title"] = "Daily Gift", ["contents"] = "Take a small gift once.", ["icon"] = "icon_act_sign", ["note"] = "0",
				["stime"] = Now() - 24L * 3600 * 1000, ["etime"] = Now() + 7L * 24 * 3600 * 1000,
				["reward"] = Table(ActivityReward).ToDictionary(kv => kv.Key, kv => (object)kv.Value),
			};
		}

		static J ExchangeObject()
		{
			return new J
			{
				["id"] = Ids.ExchangeId, ["type"] = Ids.ExchangeType, ["title"] = "Lucky Bag Exchange", ["contents"] = "Trade lucky bags, each row once.", ["icon"] = "icon_act_rank", ["note"] = Ids.RankEventItem,
				["stime"] = Now() - 24L * 3600 * 1000, ["etime"] = Now() + 7L * 24 * 3600 * 1000,
				["rule"] = new A(Ids.ExchangeRows.Select(r => (object)int.Parse(r[0]))),
				["reward"] = new A(Ids.ExchangeRows.Select(r => (object)new J { [r[1]] = int.Parse(r[2]) })),
			};
		}

		/// <summary>getItemActivityRewardC2S: one exchange row, once, for the items it needs.</summary>
		J ExchangeItems(Ctx c)
		{
			int i = c.I("index");
			if (c.S("activity_id") != Ids.ExchangeId || i < 0 || i >= Ids.ExchangeRows.Length) return new J { ["rs"] = Res.NotExist };
			string[] row = Ids.ExchangeRows[i];
			if (c.P.ActivityTaken.Contains(Ids.ExchangeId + ":" + i)) return new J { ["rs"] = Res.AlreadyExist };
			if (c.P.ItemCount(Ids.RankEventItem) < int.Parse(row[0])) return new J { ["rs"] = Res.NotEnough };
			c.P.AddItem(Ids.RankEventItem, -int.Parse(row[0]));
			c.P.ActivityTaken.Add(Ids.ExchangeId + ":" + i);
			Give(c.P, row[1], int.Parse(row[2]));
			return new J { ["rs"] = 0, ["rewadList"] = new A { new J { ["itemID"] = row[1], ["amount"] = int.Parse(row[2]) } } };
		}

		// ---------------- rank event ----------------

		static J RankEventObject()
		{
			return new J
			{
				["id"] = Ids.RankEventId, ["type"] = Ids.RankEventType, ["title"] = "Lucky Bag Race", ["content"] = "Collect the most lucky bags.", ["note"] = Ids.RankEventItem, ["rule"] = string.Empty,
				["stime"] = Now() - 24L * 3600 * 1000, ["etime"] = Now() + 7L * 24 * 3600 * 1000,
			};
		}

		/// <summary>The players holding the event item, most first.</summary>
		List<Player> Ranked()
		{
			return Players.Values.Where(p => p.ItemCount(Ids.RankEventItem) > 0).OrderByDescending(p => p.ItemCount(Ids.RankEventItem)).ThenBy(p => p.Auid, StringComparer.Ordinal).ToList();
		}

		static string[] Band(int rank)
		{
			return Ids.RankEventBands.FirstOrDefault(b => rank >= int.Parse(b[0]) && (b[1] == "-1" || rank <= int.Parse(b[1])));
		}

		static J RankRow(Player p, int rank)
		{
			string[] b = Band(rank);
			return new J
			{
				["id"] = rank, ["activity_id"] = Ids.RankEventId, ["activity_type"] = Ids.RankEventType, ["rank"] = rank, ["auid"] = p.Auid, ["role"] = p.LastUse, ["name"] = p.Name, ["lv"] = p.Lv,
				["itemCount"] = p.ItemCount(Ids.RankEventItem), ["itemId"] = Ids.RankEventItem,
				["rankRange"] = b == null ? new J() : new J { ["startRank"] = b[0], ["endRank"] = b[1] },
			};
		}

		J ReceiveActivityReward(Ctx c)
		{
			if (c.I("type") != 13) return Err(Res.NotExist);
			if (!c.P.ActivityTaken.Add(ActivityId)) return Err(Res.AlreadyExist);
			return RewardReply(c.P, Table(ActivityReward));
		}

		/// <summary>Coins as deltas in "coin" [g, v, p, e], the rest as "reward" [[id, amount]]; given to the player.</summary>
		static J RewardReply(Player p, List<KV> items)
		{
			int[] d = new int[4];
			foreach (KV kv in items) { int ci = CoinIndex(kv.Key); if (ci >= 0) { d[ci] += kv.Value; p.Coin[ci] += kv.Value; } }
			J r = new J { ["res"] = 0, ["coin"] = new A { d[0], d[1], d[2], d[3] } };
			r["reward"] = Pairs(items.Where(kv => CoinIndex(kv.Key) < 0));
			AddChangeReward(p, r, items.Where(kv => CoinIndex(kv.Key) < 0), true);
			return r;
		}

		/// <summary>
		/// Gives the items; an equipment already owned becomes its fragments, reported in
		/// "change_reward" as {id, amount, original_id, original_amount}.
		/// </summary>
		static void AddChangeReward(Player p, J reply, IEnumerable<KV> items, bool asList)
		{
			A changes = new A();
			foreach (KV kv in items.ToList())
			{
				string frag = Ids.FragmentMakes.FirstOrDefault(f => f.Value == kv.Key).Key;
				if (IsEquip(kv.Key) && p.Equips.ContainsKey(kv.Key) && frag != null)
				{
					p.AddItem(frag, Ids.EquipToFragment * kv.Value);
					changes.Add(new J { ["id"] = frag, ["amount"] = Ids.EquipToFragment * kv.Value, ["original_id"] = kv.Key, ["original_amount"] = kv.Value });
				}
				else Give(p, kv.Key, kv.Value);
			}
			if (changes.Count > 0) reply["change_reward"] = asList ? (object)changes : changes[0];
		}

		J ReceiveMissionReward(Ctx c)
		{
			int[] m;
			if (!c.P.Missions.TryGetValue(c.S("id"), out m)) return Err(Res.NotExist);
			if (m[0] != 1) return Err(m[0] == 2 ? Res.AlreadyExist : Res.Invalid);
			m[0] = 2;
			string[][] rows;
			Ids.MissionReward.TryGetValue(c.S("id"), out rows);
			List<KV> items = Table(rows ?? new string[0][]);
			int exp = items.Where(kv => kv.Key == "exp").Sum(kv => kv.Value);
			AddExp(ref c.P.Lv, ref c.P.Exp, exp);
			J r = RewardReply(c.P, items.Where(kv => kv.Key != "exp").ToList());   // coins as deltas: the client adds them
			r["lv"] = c.P.Lv; r["exp"] = c.P.Exp; r["ap"] = c.P.Ap; r["ap_time"] = c.P.ApTime; r["give_exp"] = exp; r["give_ap"] = 0;
			return r;
		}

		/// <summary>Advances the missions of one target type (mission_info TargetType) and pushes the change.</summary>
		void Progress(Player p, string targetType, int amount = 1, string target = "")
		{
			A changed = new A();
			foreach (string[] row in Ids.Missions)
			{
				int[] m, before;
				if (row[1] != targetType || !p.Missions.TryGetValue(row[0], out m) || m[0] != 0) continue;
				if (row[3].Length > 0 && row[3] != target) continue;
				if (row[4].Length > 0 && p.Missions.TryGetValue(row[4], out before) && before[0] == 0) continue;
				m[1] += amount;
				if (m[1] >= int.Parse(row[2])) { m[1] = int.Parse(row[2]); m[0] = 1; }
				changed.Add(new J { ["id"] = row[0], ["status"] = m[0], ["progress"] = m[1] });
			}
			if (changed.Count > 0) Push(p, "NoticeUpdateMissionS2C", new J { ["list"] = changed });
		}

		// ---------------- gacha ----------------

		/// <summary>type 1: the third gacha is the choice one (2 would be cosplay); "info" is its pick list, which DesignateChoiceGachaRewardC2S indexes.</summary>
		J GachaInfo(Ctx c)
		{
			return new J { ["res"] = 0, ["type"] = 1, ["id"] = new A(Ids.GachaEvents), ["coin"] = new A(Ids.GachaCost.Select(a => (object)new A(a.Cast<object>()))), ["info"] = IdAmounts(ChoicePicks()) };
		}

		static List<KV> ChoicePicks() { return Ids.GachaChoicePicks.Select(id => new KV(id, 1)).ToList(); }

		J ChoiceGachaInfo(Ctx c)
		{
			return new J { ["res"] = 0, ["type"] = 3, ["id"] = Ids.GachaEvents[Math.Min(2, Ids.GachaEvents.Length - 1)], ["info"] = IdAmounts(ChoicePicks()) };
		}

		/// <summary>type 1 normal (gcoin), 2 virtual (vcoin; cosplay is sent as 2), 3 choice; count 1 or 10; flag 1 = a free draw.</summary>
		J StartGacha(Ctx c)
		{
			Player p = c.P;
			int type = c.I("type"), count = Math.Max(1, c.I("count")), flag = c.I("flag");
			string[] pool = type == 1 ? Ids.GachaNormalPool : type == 3 ? Ids.GachaChoicePool : Ids.GachaVirtualPool;
			int cost = 0;
			if (flag == 1 && count == 1 && (type == 1 || type == 2))
			{
				if (type == 1) { if (p.GachaNormalTimes >= Ids.GachaNormalFree || Now() - p.GachaNormalFlag < Ids.GachaNormalWaitSeconds * 1000L) return Err(Res.Limit); p.GachaNormalTimes++; p.GachaNormalFlag = Now(); }
				else { if (p.GachaVirtualTimes >= Ids.GachaVirtualFree || Now() - p.GachaVirtualFlag < Ids.GachaVirtualWaitSeconds * 1000L) return Err(Res.Limit); p.GachaVirtualTimes++; p.GachaVirtualFlag = Now(); }
			}
			else
			{
				int[] prices = Ids.GachaCost[Math.Min(type, 3) - 1 < 0 ? 0 : Math.Min(type, 3) - 1];
				cost = count >= 10 && prices.Length > 1 ? prices[1] : prices[0] * count;
				if (!Pay(p, type == 1 ? 0 : 1, cost)) return Err(Res.NotEnough);
			}
			if (type == 3) p.GachaChoiceTimes++;
			List<KV> got = new List<KV>();
			for (int i = 0; i < count; i++) got.Add(new KV(pool[Rng.Next(pool.Length)], 1));
			J r = new J { ["res"] = 0, ["reward"] = IdAmounts(got) };
			AddChangeReward(p, r, got, true);
			r["choice_times"] = p.GachaChoiceTimes; r["cosplay_times"] = p.GachaCosplayTimes;
			r["normal_times"] = Ids.GachaNormalFree - p.GachaNormalTimes; r["normal_flag"] = p.GachaNormalFlag;
			r["virtual_times"] = Ids.GachaVirtualFree - p.GachaVirtualTimes; r["virtual_flag"] = p.GachaVirtualFlag;
			r["coin"] = cost; r["server_time"] = Now();
			return r;
		}

		/// <summary>The free pick after enough paid choice draws: index into the pick list; the count starts again.</summary>
		J DesignateChoice(Ctx c)
		{
			List<KV> picks = ChoicePicks();
			int i = c.I("index");
			if (c.P.GachaChoiceTimes < Ids.GachaChoicePicksNeeded) return Err(Res.NotEnough);
			if (i < 0 || i >= picks.Count) return Err(Res.Invalid);
			KV kv = picks[i];
			J r = new J { ["res"] = 0, ["reward"] = new J { ["id"] = kv.Key, ["amount"] = kv.Value } };
			AddChangeReward(c.P, r, new[] { kv }, false);
			c.P.GachaChoiceTimes = 0;
			return r;
		}

		// ---------------- characters ----------------

		/// <summary>A free role (price 0) not yet owned is taken on as the client shows it usable; its default equipment comes with it.</summary>
		J ChangeRole(Ctx c)
		{
			Role r;
			string rid = c.S("rid");
			if (!c.P.Roles.TryGetValue(rid, out r))
			{
				if (!Ids.RolePrice.TryGetValue(rid, out int price) || price != 0) return Err(Res.NotExist);
				r = UnlockRole(c.P, rid);
			}
			c.P.LastUse = r.Rid;
			return new J { ["res"] = 0, ["role"] = RoleObject(c.P, r) };
		}

		/// <summary>Paid in vcoin, from the player level of role_info UnlockLv (1015 below it).</summary>
		J BuyRole(Ctx c)
		{
			string rid = c.S("rid");
			int price;
			if (!Ids.RolePrice.TryGetValue(rid, out price)) return Err(Res.Invalid);
			if (c.P.Roles.ContainsKey(rid)) return Err(Res.AlreadyExist);
			if (Ids.RoleUnlockLv.TryGetValue(rid, out int lv) && c.P.Lv < lv) return Err(Res.Limit);
			if (!Pay(c.P, 1, price)) return Err(Res.NotEnough);
			UnlockRole(c.P, rid);
			Progress(c.P, "1");
			return Ok();
		}

		/// <summary>A new role with its free skills and default equipment.</summary>
		static Role UnlockRole(Player p, string rid)
		{
			Role r = AddRole(p, rid);
			foreach (string s in new[] { r.Skill, r.Skill2 }) if (s.Length > 0 && !p.Skills.ContainsKey(s)) p.Skills[s] = 1;
			string[] eq;
			if (Ids.RoleDefaultEquip.TryGetValue(rid, out eq))
				for (int i = 0; i < eq.Length && i < 6; i++) if (eq[i] != "0" && eq[i].Length > 0) { Give(p, eq[i], 1); r.EquipIn[i] = eq[i]; }
			return r;
		}

		/// <summary>
		/// Attribute points {"1": n, ...} on the current role: each point costs one TP and the gcoin of
		/// TrainBasePointCost at the level it starts from; no attribute may pass the role's level (1015).
		/// </summary>
		J Configure(Ctx c, J conf)
		{
			Role r = c.P.CurrentRole;
			int total = 0, gold = 0;
			foreach (KeyValuePair<string, object> kv in conf)
			{
				int n = Math.Max(0, ToInt(kv.Value)), from = r.Pt.TryGetValue(kv.Key, out int cur) ? cur : 0;
				if (from + n > r.Lv) return Err(Res.Limit);
				for (int i = 0; i < n; i++) gold += Ids.Tier(Ids.TrainBasePointCost, from + i);
				total += n;
			}
			if (total <= 0) return Err(Res.Invalid);
			if (c.P.Tp < total || c.P.Coin[0] < gold) return Err(Res.NotEnough);
			c.P.Tp -= total;
			c.P.Coin[0] -= gold;
			foreach (KeyValuePair<string, object> kv in conf) r.Pt[kv.Key] = (r.Pt.TryGetValue(kv.Key, out int n) ? n : 0) + Math.Max(0, ToInt(kv.Value));
			return Ok();
		}

		/// <summary>
		/// addBuff: a buff item used on an owned equipment (1017 when not owned) fills its next buff slot
		/// (up to EquipBuffLimit, 1015). Type 0 pays the PlusBuffGeneral tier in gcoin and rolls 1-30,
		/// type 1 the PlusBuffVirtual tier in vcoin and rolls 20-30; one roll per list of the item,
		/// on a stat picked from it. "buff" holds the totals, "buff_course" this use's rolls, "coin" the balances.
		/// </summary>
		J AddBuff(Ctx c)
		{
			Equip e;
			string item = c.S("itemid");
			int[][] rolls;
			if (!c.P.Equips.TryGetValue(c.S("equipid"), out e)) return Err(1017);
			if (!Ids.BuffItems.TryGetValue(item, out rolls)) return Err(Res.Invalid);
			if (c.P.ItemCount(item) <= 0) return Err(Res.NotExist);
			if (e.Id.StartsWith("04") || e.BuffItem.Count >= Ids.EquipBuffLimit) return Err(Res.Limit);
			int ci = c.I("type") == 1 ? 1 : 0;
			if (!Pay(c.P, ci, Ids.Tier(ci == 1 ? Ids.PlusBuffVirtual : Ids.PlusBuffGeneral, e.BuffItem.Count))) return Err(Res.NotEnough);
			c.P.AddItem(item, -1);
			e.BuffItem.Add(item);
			J course = new J();
			foreach (int[] stats in rolls)
			{
				string attr = stats[Rng.Next(stats.Length)].ToString();
				int v = ci == 1 ? Rng.Next(20, 31) : Rng.Next(1, 31);
				e.Buff[attr] = (e.Buff.TryGetValue(attr, out double had) ? had : 0) + v;
				if (!course.ContainsKey(attr)) course[attr] = new A();
				((A)course[attr]).Add(v);
			}
			return new J { ["res"] = 0, ["buff"] = e.Buff.ToDictionary(kv => kv.Key, kv => (object)kv.Value), ["buff_course"] = course, ["coin"] = Coins(c.P) };
		}

		J ClearBuff(Ctx c)
		{
			Equip e;
			if (!c.P.Equips.TryGetValue(c.S("equipid"), out e)) return Err(Res.NotExist);
			e.Buff.Clear(); e.BuffItem.Clear();
			return Ok();
		}

		// ---------------- equipment and items ----------------

		/// <summary>The EquipIn slot of an equipment id: 0101 hair 0, 0102 bikini 1, 0103 gloves 2, 0104 waist 3, 0105 shoes 4, 0106 accessory 5.</summary>
		static int EquipSlot(string id) { return int.Parse(id.Substring(2, 2)) - 1; }

		/// <summary>An owned equipment into its own slot (an equipment slot must match its kind), on the role rid.</summary>
		J SetupEquip(Ctx c)
		{
			string eid = c.S("eid");
			int index = c.I("index");
			Role r;
			if (!c.P.Roles.TryGetValue(c.S("rid"), out r)) r = c.P.CurrentRole;
			if (!c.P.Equips.ContainsKey(eid)) return Err(Res.NotExist);
			bool logistics = eid.StartsWith("04");
			string[] slots = logistics ? r.Logistics : r.EquipIn;
			if (index < 0 || index >= slots.Length || (!logistics && EquipSlot(eid) != index)) return Err(Res.Invalid);
			slots[index] = eid;
			return Ok();
		}

		/// <summary>type 0 an equipment slot (only waist 3 and accessory 5 may be left empty), 1 a logistics slot.</summary>
		J TakeOffEquip(Ctx c)
		{
			bool logistics = c.I("type") == 1;
			string[] slots = logistics ? c.P.CurrentRole.Logistics : c.P.CurrentRole.EquipIn;
			int index = c.I("index");
			if (index < 0 || index >= slots.Length || (!logistics && index != 3 && index != 5)) return Err(Res.Invalid);
			slots[index] = string.Empty;
			return Ok();
		}

		/// <summary>Star n to n+1 takes FragmentCond[n] of its fragment and FragmentCost[n] gcoin; up to MaxStar.</summary>
		J LevelUpEquip(Ctx c)
		{
			Equip e;
			if (!c.P.Equips.TryGetValue(c.S("eid"), out e)) return Err(Res.NotExist);
			string frag = Ids.FragmentMakes.FirstOrDefault(f => f.Value == e.Id).Key;
			if (frag == null) return Err(Res.Invalid);
			if (e.Lv >= Ids.MaxStar) return Err(Res.Limit);
			int need = Ids.Tier(Ids.FragmentCond, e.Lv), cost = Ids.Tier(Ids.FragmentCost, e.Lv);
			if (c.P.ItemCount(frag) < need || c.P.Coin[0] < cost) return Err(Res.NotEnough);
			c.P.Coin[0] -= cost;
			c.P.AddItem(frag, -need);
			e.Lv++;
			return Ok();
		}

		/// <summary>
		/// Quality up: all six part slots filled, below MaxQuality; pays the EquipQualityUp tier of the
		/// quality (none past the table). The parts are used up: their attributes, times 1.22, join
		/// "prop", which comes back whole.
		/// </summary>
		J AdvancedEquip(Ctx c)
		{
			Equip e;
			if (!c.P.Equips.TryGetValue(c.S("eid"), out e)) return Err(Res.NotExist);
			if (e.Quality >= Ids.MaxQuality) return Err(Res.Limit);
			if (e.Slot.Any(s => s.Length == 0)) return Err(Res.Invalid);
			int cost = e.Quality < Ids.EquipQualityUpTiers.Length ? Ids.EquipQualityUpTiers[e.Quality] : 0;
			if (!Pay(c.P, 0, cost)) return Err(Res.NotEnough);
			e.Quality++;
			for (int i = 0; i < e.Slot.Length; i++)
			{
				KeyValuePair<string, int> kv;
				if (Ids.PartProps.TryGetValue(e.Slot[i], out kv)) e.Prop[kv.Key] = (e.Prop.TryGetValue(kv.Key, out double v) ? v : 0) + kv.Value * 1.22;
				e.Slot[i] = string.Empty;
			}
			return new J { ["res"] = 0, ["coin"] = cost, ["prop"] = e.Prop.ToDictionary(kv => kv.Key, kv => (object)kv.Value) };
		}

		/// <summary>Items and fragments sell for their table price each; a worn equipment does not sell. "coin" = gcoin got.</summary>
		J Sell(Ctx c)
		{
			string id = c.S("id");
			int n = c.I("amount");
			if (n <= 0) return Err(Res.NotEnough);
			if (IsEquip(id))
			{
				if (!c.P.Equips.ContainsKey(id) || n != 1) return Err(Res.NotExist);
				if (c.P.Roles.Values.Any(r => r.EquipIn.Contains(id) || r.Logistics.Contains(id))) return Err(Res.Invalid);
				c.P.Equips.Remove(id);
			}
			else
			{
				if (c.P.ItemCount(id) < n) return Err(c.P.ItemCount(id) == 0 ? Res.NotExist : Res.NotEnough);
				c.P.AddItem(id, -n);
			}
			int got = (Ids.SellPrices.TryGetValue(id, out int price) ? price : Ids.SellPrice) * n;
			c.P.Coin[0] += got;
			return new J { ["res"] = 0, ["coin"] = got };
		}

		/// <summary>
		/// UseItem: the item is spent and its effect mirrored (ItemEffects; "role_exp" goes to the role
		/// rid); a blueprint takes its materials and gcoin and makes its equipment ("reward" =
		/// equipment id, "coin" = balances). The reply echoes id and amount.
		/// </summary>
		J UseItem(Ctx c)
		{
			Player p = c.P;
			string id = c.S("id");
			int n = Math.Max(1, c.I("amount"));
			if (id == "vcoin") return Err(Res.Invalid);
			if (p.ItemCount(id) < n) return Err(p.ItemCount(id) == 0 ? Res.Invalid : Res.NotEnough);
			string equip;
			if (Ids.BlueprintMakes.TryGetValue(id, out equip))
			{
				string[] materials;
				if (!Ids.BlueprintMaterials.TryGetValue(id, out materials)) materials = new string[0];
				if (materials.GroupBy(m => m).Any(g => p.ItemCount(g.Key) < g.Count())) return Err(Res.NotEnough);
				if (!Pay(p, 0, Ids.BlueprintCost)) return Err(Res.NotEnough);
				foreach (string m in materials) p.AddItem(m, -1);
				p.AddItem(id, -1);
				J b = new J { ["res"] = 0, ["id"] = id, ["amount"] = 1, ["reward"] = equip };
				AddChangeReward(p, b, new[] { new KV(equip, 1) }, false);
				b["coin"] = Coins(p);
				return b;
			}
			p.AddItem(id, -n);
			J r = new J { ["res"] = 0, ["id"] = id, ["amount"] = n };
			KeyValuePair<string, int> eff;
			if (Ids.ItemEffects.TryGetValue(id, out eff))
			{
				int v = eff.Value * n;
				switch (eff.Key)
				{
					case "exp": AddExp(ref p.Lv, ref p.Exp, v); r["player_lv"] = p.Lv; r["player_exp"] = p.Exp; break;
					case "role_exp":
						Role role;
						if (!p.Roles.TryGetValue(c.S("rid"), out role)) role = p.CurrentRole;
						AddExp(ref role.Lv, ref role.Exp, v);
						r["role_id"] = role.Rid; r["role_lv"] = role.Lv; r["role_exp"] = role.Exp;
						break;
					case "ap": p.Ap += v; p.ApTime = Now(); r["ap"] = p.Ap; r["ap_time"] = p.ApTime; break;
					case "tp": p.Tp += v; r["tp"] = p.Tp; r["tp_time"] = p.TpTime; break;
					default:
						int ci = CoinIndex(eff.Key);
						if (ci >= 0) { p.Coin[ci] += v; r["coin"] = Coins(p); }
						break;
				}
			}
			return r;
		}

		/// <summary>A part into an empty slot of an owned equipment; each slot takes its own part (SlotParts).</summary>
		J InsertParts(Ctx c)
		{
			Equip e;
			int i = c.I("index");
			string part = c.S("pid");
			if (!c.P.Equips.TryGetValue(c.S("eid"), out e) || c.P.ItemCount(part) <= 0) return Err(Res.NotExist);
			if (i < 0 || i >= e.Slot.Length || Ids.SlotParts[i] != part) return Err(Res.Invalid);
			if (e.Slot[i].Length > 0) return Err(Res.AlreadyExist);
			c.P.AddItem(part, -1);
			e.Slot[i] = part;
			return Ok();
		}

		/// <summary>
		/// type 0: the part is taken out paying the SlotRemove tier in gcoin; type 1: in vcoin. It does not
		/// come back to the items, as the client's reply empties the slot only. "coin" = what was paid,
		/// g_coin / v_coin = the prices of the next removal.
		/// </summary>
		J DetachParts(Ctx c)
		{
			Equip e;
			int i = c.I("index");
			if (!c.P.Equips.TryGetValue(c.S("id"), out e) || i < 0 || i >= e.Slot.Length || e.Slot[i].Length == 0) return Err(Res.NotExist);
			int ci = c.I("type") == 1 ? 1 : 0;
			int cost = Ids.Tier(ci == 1 ? Ids.SlotRemoveVcoin : Ids.SlotRemoveGcoin, c.P.DetachPartsTimes);
			if (!Pay(c.P, ci, cost)) return Err(Res.NotEnough);
			e.Slot[i] = string.Empty;
			int times = ++c.P.DetachPartsTimes;
			return new J { ["res"] = 0, ["coin"] = cost, ["detach_parts_times"] = times, ["g_coin"] = Ids.Tier(Ids.SlotRemoveGcoin, times), ["v_coin"] = Ids.Tier(Ids.SlotRemoveVcoin, times) };
		}

		/// <summary>Make: fragments (id) become what they make, count times, each taking FragmentCond[0] pieces and FragmentCost[0] gcoin ("id" = what was made).</summary>
		J Make(Ctx c)
		{
			string frag = c.S("id");
			if (IsEquip(frag)) frag = Ids.FragmentMakes.FirstOrDefault(f => f.Value == frag).Key ?? frag;   // MakeEquipC2S may name the equipment
			int n = Math.Max(1, c.I("count"));
			string made;
			if (!Ids.FragmentMakes.TryGetValue(frag, out made)) return Err(Res.Invalid);
			if (IsEquip(made)) { if (c.P.Equips.ContainsKey(made)) return Err(Res.AlreadyExist); n = 1; }
			if (c.P.ItemCount(frag) < Ids.FragmentCond[0] * n) return Err(Res.NotEnough);
			if (!Pay(c.P, 0, Ids.FragmentCost[0] * n)) return Err(Res.NotEnough);
			c.P.AddItem(frag, -Ids.FragmentCond[0] * n);
			Give(c.P, made, n);
			if (IsEquip(made)) Progress(c.P, "5");
			return new J { ["res"] = 0, ["id"] = made, ["amount"] = n, ["coin"] = Ids.FragmentCost[0] * n };
		}

		J MakeEquip(Ctx c)
		{
			J r = Make(c);
			if (ToInt(r["res"]) == 0) r["eid"] = r["id"];
			return r;
		}

		// ---------------- skills ----------------

		/// <summary>
		/// A skill (03) from player level SkillBuyLv (1019), paying the first step of each levelable
		/// attribute (1015 when short, as BuySkill answers); the attributes start at level 1.
		/// </summary>
		J BuySkill(Ctx c)
		{
			string id = c.S("id");
			if (!id.StartsWith("03")) return Err(Res.NotEnough);
			if (c.P.Skills.ContainsKey(id)) return Err(Res.AlreadyExist);
			if (c.P.Lv < Ids.SkillBuyLv) return Err(1019);
			if (!Pay(c.P, 0, Ids.SkillModes.Sum(m => Ids.SkillGrowth[m][0][1]))) return Err(Res.Limit);
			c.P.Skills[id] = 1;
			c.P.SkillProps[id] = Ids.SkillModes.Select(m => 1).ToList();
			return Ok();
		}

		/// <summary>
		/// configuration: levels to learn per levelable attribute; level n to n+1 costs the training
		/// points and gcoin of SkillGrowth[mode][n], and no attribute passes the player level (1015).
		/// </summary>
		J LevelUpSkill(Ctx c)
		{
			string id = c.S("id");
			if (!c.P.Skills.ContainsKey(id)) return Err(Res.NotExist);
			List<int> add = c.L("configuration").Select(ToInt).ToList();
			List<int> sp = SkillLevels(c.P, id);
			int levels = 0, tp = 0, gold = 0;
			for (int i = 0; i < add.Count && i < sp.Count; i++)
			{
				if (add[i] < 0 || sp[i] + add[i] > c.P.Lv) return Err(Res.Limit);
				for (int l = sp[i]; l < sp[i] + add[i]; l++) { int[] step = Ids.SkillGrowth[Ids.SkillModes[i]][Math.Min(l, 4)]; tp += step[0]; gold += step[1]; }
				levels += add[i];
			}
			if (levels <= 0) return Err(Res.Invalid);
			if (c.P.Tp < tp || c.P.Coin[0] < gold) return Err(Res.NotEnough);
			c.P.Tp -= tp;
			c.P.Coin[0] -= gold;
			for (int i = 0; i < add.Count && i < sp.Count; i++) sp[i] += add[i];
			c.P.SkillProps[id] = sp;
			c.P.Skills[id] += levels;
			return Ok();
		}

		/// <summary>The levels of an owned skill's four levelable attributes (1 each when never trained).</summary>
		static List<int> SkillLevels(Player p, string id)
		{
			List<int> sp;
			return p.SkillProps.TryGetValue(id, out sp) ? new List<int>(sp) : Ids.SkillModes.Select(m => 1).ToList();
		}

		/// <summary>An owned skill into slot index (0 or 1), not the one in the other slot (1002), from role level SkillEquipLv.</summary>
		J EquipSkill(Ctx c)
		{
			string id = c.S("id");
			if (!c.P.Skills.ContainsKey(id)) return Err(Res.NotExist);
			Role r = c.P.CurrentRole;
			bool first = c.I("index") == 0;
			if ((first ? r.Skill2 : r.Skill) == id) return Err(Res.AlreadyExist);
			if (r.Lv < Ids.SkillEquipLv) return Err(Res.Limit);
			if (first) r.Skill = id; else r.Skill2 = id;
			return Ok();
		}
		// ---------------- store ----------------

		List<StoreGood> Goods(Player p, int store)
		{
			List<StoreGood> list;
			if (!p.Stores.TryGetValue(store, out list))
			{
				string[][] rows;
				if (!Ids.Stores.TryGetValue(store, out rows)) rows = Ids.Stores[1];
				p.Stores[store] = list = rows.Select(r => new StoreGood { Id = r[0], Amount = int.Parse(r[1]), Cost = int.Parse(r[2]), CoinType = int.Parse(r[3]) }).ToList();
			}
			return list;
		}

		A StoreList(Player p, int store) { return new A(Goods(p, store).Select(g => (object)new A { g.BuyFlag, g.Id, g.Amount, g.Cost, g.CoinType })); }
		int StoreRefresh(Player p, int store) { return p.StoreRefreshTimes.TryGetValue(store, out int n) ? n : 0; }

		/// <summary>The coin a store is paid in: the normal store's goods say gcoin (0) or vcoin (1), its refresh costs vcoin; PvP pcoin, elite ecoin.</summary>
		static int StoreCoin(int store, int costType) { return store == 2 ? 2 : store == 3 ? 3 : costType == 0 ? 0 : 1; }

		/// <summary>A refresh costs the StoreRefresh tier of the times refreshed so far, in the store's coin.</summary>
		J RefreshStore(Ctx c)
		{
			int store = c.I("store_id");
			int times = StoreRefresh(c.P, store), cost = Ids.Tier(Ids.RefreshStoreCosts, times);
			if (!Pay(c.P, StoreCoin(store, 1), cost)) return Err(Res.NotEnough);
			List<StoreGood> goods = Goods(c.P, store);
			foreach (StoreGood g in goods) g.BuyFlag = 0;
			goods.Sort((a, b) => Rng.Next(3) - 1);
			c.P.StoreRefreshTimes[store] = times + 1;
			return new J { ["res"] = 0, ["new_commodity_list"] = StoreList(c.P, store), ["coin"] = cost, ["next_coin"] = Ids.Tier(Ids.RefreshStoreCosts, times + 1), ["refresh_times"] = times + 1 };
		}

		J StoreShopping(Ctx c)
		{
			int store = c.I("store_id");
			List<StoreGood> goods = Goods(c.P, store);
			int i = c.I("index");
			if (i < 0 || i >= goods.Count) return Err(Res.Invalid);
			StoreGood g = goods[i];
			if (g.BuyFlag != 0) return Err(Res.AlreadyExist);
			if (!Pay(c.P, StoreCoin(store, g.CoinType), g.Cost)) return Err(Res.NotEnough);
			g.BuyFlag = 1;
			J r = new J { ["res"] = 0, ["reward"] = IdAmounts(new[] { new KV(g.Id, g.Amount) }) };
			AddChangeReward(c.P, r, new[] { new KV(g.Id, g.Amount) }, true);
			return r;
		}

		/// <summary>AP, TP and gold finger: the tier of the times bought today in vcoin, up to the VIP 0 limit; next_coin is the next tier.</summary>
		J BuyAp(Ctx c)
		{
			Player p = c.P;
			int cost = Ids.Tier(Ids.BuyApCosts, p.BuyApTimes);
			if (p.BuyApTimes >= Ids.BuyApLimit) return Err(Res.Limit);
			if (!Pay(p, 1, cost)) return Err(Res.NotEnough);
			p.Ap += Ids.BuyApGain;
			p.ApTime = Now();
			p.BuyApTimes++;
			return new J { ["res"] = 0, ["coin"] = cost, ["next_coin"] = Ids.Tier(Ids.BuyApCosts, p.BuyApTimes), ["ap"] = Ids.BuyApGain, ["ap_time"] = p.ApTime, ["buy_ap_times"] = p.BuyApTimes };
		}

		J BuyTp(Ctx c)
		{
			Player p = c.P;
			int cost = Ids.Tier(Ids.BuyTpCosts, p.BuyPtTimes);
			if (p.BuyPtTimes >= Ids.BuyTpLimit) return Err(Res.Limit);
			if (!Pay(p, 1, cost)) return Err(Res.NotEnough);
			p.Tp += Ids.BuyTpGain;
			p.TpTime = Now();
			p.BuyPtTimes++;
			return new J { ["res"] = 0, ["coin"] = cost, ["next_coin"] = Ids.Tier(Ids.BuyTpCosts, p.BuyPtTimes), ["tp"] = Ids.BuyTpGain, ["tp_time"] = p.TpTime, ["buy_tp_times"] = p.BuyPtTimes };
		}

		J GoldFinger(Ctx c)
		{
			Player p = c.P;
			int cost = Ids.Tier(Ids.GoldFingerCosts, p.GoldFingerTimes);
			if (p.GoldFingerTimes >= Ids.GoldFingerLimit) return Err(Res.Limit);
			if (!Pay(p, 1, cost)) return Err(Res.NotEnough);
			p.Coin[0] += Ids.GoldFingerGain;
			p.GoldFingerTimes++;
			return new J { ["res"] = 0, ["coin"] = cost, ["next_coin"] = Ids.Tier(Ids.GoldFingerCosts, p.GoldFingerTimes), ["give"] = Ids.GoldFingerGain, ["actual_give_gcoin"] = Ids.GoldFingerGain, ["magnification"] = 100, ["gold_finger_times"] = p.GoldFingerTimes };
		}

		// ---------------- chapters ----------------

		ChapterRecord Record(Player p, string ch)
		{
			ChapterRecord r;
			if (!p.Chapters.TryGetValue(ch, out r)) p.Chapters[ch] = r = new ChapterRecord();
			return r;
		}

		static int ChapterGold(string ch) { return Ids.EliteChapters.Contains(ch) ? Ids.EliteGold : Ids.NormalChapters.Contains(ch) ? Ids.ChapterGold : Ids.OtherGold; }

		/// <summary>Stage rewards besides gold (chapter_info): normal and elite stages, more with 3 stars.</summary>
		static List<KV> ChapterItems(string ch, bool threeStars, int times)
		{
			List<KV> items = new List<KV>();
			if (Ids.NormalChapters.Contains(ch)) { items.AddRange(Table(Ids.ChapterReward)); if (threeStars) items.AddRange(Table(Ids.ChapterRewardThreeStars)); }
			else if (Ids.EliteChapters.Contains(ch)) { items.AddRange(Table(Ids.EliteReward)); if (threeStars) items.AddRange(Table(Ids.EliteRewardThreeStars)); }
			return items.Select(kv => new KV(kv.Key, kv.Value * times)).ToList();
		}

		/// <summary>The AP a won run costs (chapter_info AP); a lost run costs Ids.ChapterApFail of it.</summary>
		static int ChapterAp(string ch) { int ap; return Ids.ChapterApCosts.TryGetValue(ch, out ap) ? ap : Ids.EliteChapters.Contains(ch) ? Ids.EliteAp : Ids.ChapterAp; }

		static bool IsLimited(string ch) { return Ids.EliteChapters.Contains(ch) || ch.StartsWith("15") || ch.StartsWith("16"); }

		J PlayChapter(Ctx c)
		{
			string ch = c.S("chapter");
			Player p = c.P;
			int idx = Array.IndexOf(Ids.NormalChapters, ch);
			if (idx >= 0 && idx > Array.IndexOf(Ids.NormalChapters, p.ChProgress)) return Err(Res.Invalid);
			ChapterRecord rec = Record(p, ch);
			if (IsLimited(ch) && rec.Times >= 3) return Err(Res.TimesUsedUp);
			if (p.Ap < ChapterAp(ch)) return Err(Res.NotEnough);
			p.Ap -= Ids.ChapterApFail;
			p.ApTime = Now();
			p.PlayingChapter = ch;
			return new J { ["res"] = 0, ["isPass"] = rec.Score.Any(s => s > 0) };
		}

		static string Next(string[] list, string ch, string progress)
		{
			int i = Array.IndexOf(list, ch), cur = Array.IndexOf(list, progress);
			if (i < 0 || i + 1 >= list.Length || i + 1 <= cur) return progress;
			return list[i + 1];
		}

		/// <summary>A won chapter: AP, exp, gold, rewards, progress and the chapter record.</summary>
		J ReportChapter(Ctx c)
		{
			Player p = c.P;
			string ch = p.PlayingChapter;
			if (string.IsNullOrEmpty(ch)) return Err(Res.Invalid);
			p.PlayingChapter = null;
			ChapterRecord rec = Record(p, ch);
			List<int> score = c.L("score").Select(ToInt).ToList();
			for (int i = 0; i < 3 && i < score.Count; i++)
				if (score[i] != 0 && (rec.Score[i] == 0 || score[i] < rec.Score[i])) rec.Score[i] = score[i];
			rec.Times++;
			if (ch.StartsWith("15")) p.OuterTimes[int.Parse(ch.Substring(2, 2)) % 2]++;
			if (ch.StartsWith("16")) p.SpecialTimes[int.Parse(ch.Substring(2, 2)) % 4]++;
			p.Ap = Math.Max(0, p.Ap - (ChapterAp(ch) - Ids.ChapterApFail));
			p.ApTime = Now();
			AddExp(ref p.Lv, ref p.Exp, Ids.ChapterPlayerExp);
			Role r = p.CurrentRole;
			AddExp(ref r.Lv, ref r.Exp, Ids.ChapterRoleExp);
			int gold = ChapterGold(ch);
			p.Coin[0] += gold;
			p.ChProgress = Next(Ids.NormalChapters, ch, p.ChProgress);
			p.EchProgress = Next(Ids.EliteChapters, ch, p.EchProgress);
			List<KV> items = ChapterItems(ch, score.Count >= 3 && score.Take(3).All(s => s > 0), 1);
			J reply = new J
			{
				["res"] = 0, ["reward"] = Pairs(items), ["progress"] = p.ChProgress,
				["ap"] = p.Ap, ["ap_time"] = p.ApTime, ["player_lv"] = p.Lv, ["player_exp"] = p.Exp, ["role_lv"] = r.Lv, ["role_exp"] = r.Exp, ["gold"] = new A { gold },
			};
			AddChangeReward(p, reply, items, true);
			Progress(p, "2", 1, ch);
			return reply;
		}

		J RestartChapter(Ctx c)
		{
			ChapterRecord rec = Record(c.P, c.S("chapter"));
			int need = Ids.Tier(Ids.RestartChapterCosts, rec.RefreshTimes);
			if (!Pay(c.P, 1, need)) return Err(Res.NotEnough);
			rec.Times = 0;
			rec.RefreshTimes++;
			return new J { ["res"] = 0, ["coin"] = need, ["next_coin"] = Ids.Tier(Ids.RestartChapterCosts, rec.RefreshTimes), ["refresh_times"] = rec.RefreshTimes };
		}

		const string PassTicket = "0201005";

		/// <summary>Sweep: a passed chapter run amount times at once, one pass ticket and the AP each.</summary>
		J StraightAhead(Ctx c)
		{
			Player p = c.P;
			string ch = c.S("chapter");
			int n = Math.Max(1, c.I("amount"));
			ChapterRecord rec = Record(p, ch);
			if (!rec.Score.Any(s => s > 0)) return Err(Res.Invalid);
			if (p.ItemCount(PassTicket) < n || p.Ap < ChapterAp(ch) * n) return Err(Res.NotEnough);
			if (IsLimited(ch) && rec.Times + n > 3) return Err(Res.TimesUsedUp);
			p.AddItem(PassTicket, -n);
			p.Ap -= ChapterAp(ch) * n;
			p.ApTime = Now();
			rec.Times += n;
			int exp = Ids.ChapterPlayerExp * n;
			AddExp(ref p.Lv, ref p.Exp, exp);
			p.Coin[0] += ChapterGold(ch) * n;
			List<KV> items = ChapterItems(ch, false, n);
			J reply = new J { ["res"] = 0, ["reward"] = Pairs(items), ["ap"] = p.Ap, ["ap_time"] = p.ApTime, ["player_lv"] = p.Lv, ["player_exp"] = p.Exp, ["get_player_exp"] = exp, ["gold"] = ChapterGold(ch) * n };
			AddChangeReward(p, reply, items, true);
			Progress(p, "2", n, ch);
			return reply;
		}

		/// <summary>The last reached chapter of each episode (first six id digits) up to the progress.</summary>
		IEnumerable<int> GeneralChapters(Player p)
		{
			int cur = Array.IndexOf(Ids.NormalChapters, p.ChProgress);
			return Ids.NormalChapters.Take(cur + 1).GroupBy(id => id.Substring(0, 6)).Select(g => g.Max(x => int.Parse(x)));
		}

		/// <summary>The elite stages' ids, as the list reply and the reset reply give them.</summary>
		static A EliteStages() { return new A(Enumerable.Range(0, Ids.EliteBattleStages).Select(i => (object)(int.Parse(Ids.FirstEliteBattle) + i).ToString())); }

		J EliteRival(Ctx c)
		{
			int i = c.I("index");
			Player p = c.P;
			if (i >= Ids.EliteBattleStages || i < 0)
			{
				J done = RewardReply(p, new List<KV> { new KV("gcoin", Ids.EliteBattleGold) });
				done["coin"] = Coins(p); done["lv"] = p.Lv; done["exp"] = p.Exp; done["ap"] = p.Ap; done["ap_time"] = p.ApTime; done["give_exp"] = 0; done["give_ap"] = 0;
				return done;
			}
			string[] npc = Ids.PvpNpcs[i % Ids.PvpNpcs.Length];
			return new J
			{
				["res"] = 0,
				["rival"] = new J
				{
					["sid"] = (int.Parse(Ids.FirstEliteBattle) + i).ToString(), ["rid"] = npc[1], ["auid"] = "npc" + i, ["lv"] = int.Parse(npc[2]) + i, ["flag"] = 1,   // flag 1: a computer rival
					["hp"] = 100, ["anger"] = 0, ["name"] = npc[0], ["prop"] = NpcProp(i), ["equip"] = NpcEquip(npc[1]), ["logistics"] = new A(), ["skill"] = NpcSkills(npc[1]), ["passive_skill"] = string.Empty,
				},
			};
		}

		J ReportElite(Ctx c)
		{
			Player p = c.P;
			int index = c.I("index");
			bool won = c.I("tag_hp") <= 0 && c.I("role_hp") > 0;
			Role r;
			if (!p.Roles.TryGetValue(c.S("role_id"), out r)) r = p.CurrentRole;
			r.EliteHp = c.I("role_hp");
			r.EliteAnger = c.I("role_anger");
			p.EliteProgress = Math.Max(p.EliteProgress, won ? index + 1 : index);
			int gold = won ? Ids.EliteBattleGold : 0;
			p.Coin[0] += gold;
			return new J { ["res"] = 0, ["progress"] = p.EliteProgress, ["gcoin"] = gold, ["role_hp"] = r.EliteHp, ["role_anger"] = r.EliteAnger, ["tag_hp"] = Math.Max(0, c.I("tag_hp")), ["tag_anger"] = c.I("tag_anger") };
		}

		/// <summary>Assassin mode: the sections of Ids.AssassinChapters in order; progressRate = percent done.</summary>
		static string AssassinCurrent(Player p) { return Ids.AssassinChapters[Math.Min(p.AssassinIndex, Ids.AssassinChapters.Length - 1)]; }
		static bool AssassinDone(Player p) { return p.AssassinIndex >= Ids.AssassinChapters.Length; }

		J ReportAssassin(Ctx c)
		{
			Player p = c.P;
			if (AssassinDone(p)) return new J { ["rs"] = 1, ["res"] = 0, ["progress"] = string.Empty };
			bool pass = ToDouble(c.Req, "isPass") != 0 || string.Equals(c.S("isPass"), "true", StringComparison.OrdinalIgnoreCase);
			p.PlayingChapter = null;
			p.Ap = Math.Max(0, p.Ap - Ids.ChapterApFail);
			p.ApTime = Now();
			if (!pass) return new J { ["rs"] = -1, ["res"] = 0, ["ap"] = p.Ap, ["ap_time"] = p.ApTime };
			p.AssassinIndex++;
			p.AssassinProgress = 100 * p.AssassinIndex / Ids.AssassinChapters.Length;
			p.AssassinBest = Math.Max(p.AssassinBest, p.AssassinProgress);
			Role r = p.CurrentRole;
			AddExp(ref p.Lv, ref p.Exp, Ids.ChapterPlayerExp);
			AddExp(ref r.Lv, ref r.Exp, Ids.ChapterRoleExp);
			p.Coin[0] += Ids.OtherGold;
			List<KV> items = Table(Ids.AssassinReward);
			J reply = new J
			{
				["rs"] = AssassinDone(p) ? 1 : 0, ["res"] = 0, ["reward"] = new A(items.Select(kv => (object)new J { [kv.Key] = kv.Value })),
				["progress"] = AssassinDone(p) ? string.Empty : AssassinCurrent(p),
				["ap"] = p.Ap, ["ap_time"] = p.ApTime, ["player_lv"] = p.Lv, ["player_exp"] = p.Exp, ["role_lv"] = r.Lv, ["role_exp"] = r.Exp, ["gold"] = new A { Ids.OtherGold },
			};
			AddChangeReward(p, reply, items, true);
			return reply;
		}

		A AssassinRank()
		{
			int rank = 0;
			return new A(Players.Values.Where(x => x.AssassinBest > 0).OrderByDescending(x => x.AssassinBest).Select(x => (object)new A { ++rank, x.AssassinBest, x.Auid, x.Name }));
		}

		J RoleDetailAssassin(Ctx c)
		{
			Player t = PlayerByAuid(c.S("auid"));
			if (t == null) return new J { ["res"] = Res.NotExist, ["rs"] = Res.NotExist };
			Role r = t.CurrentRole;
			return new J
			{
				["res"] = 0, ["rs"] = 0,
				["data"] = new J { ["roleId"] = r.Rid, ["skill"] = r.Skill, ["skill2"] = r.Skill2, ["equipInfo"] = new A(r.EquipIn.Where(e => t.Equips.ContainsKey(e)).Select(e => (object)new J { ["equipId"] = e, ["quality"] = t.Equips[e].Quality, ["equipLv"] = t.Equips[e].Lv })) },
			};
		}

		// ---------------- pvp ----------------

		class Rung { public string Auid, Name, Rid; public int Lv; public Player P; public int Npc; }

		/// <summary>The arena ladder by rank: auids of the computer opponents ("npc" + index) and of the
		/// registered players; the computer opponents start on top, a new contestant at the bottom.</summary>
		List<string> m_PvpLadder;

		List<Rung> Ladder()
		{
			if (m_PvpLadder == null) m_PvpLadder = Ids.PvpNpcs.Select((n, i) => "npc" + i).ToList();
			List<Rung> l = new List<Rung>();
			foreach (string auid in m_PvpLadder)
			{
				if (auid.StartsWith("npc")) { int i = int.Parse(auid.Substring(3)); string[] n = Ids.PvpNpcs[i]; l.Add(new Rung { Auid = auid, Name = n[0], Rid = n[1], Lv = int.Parse(n[2]), Npc = i }); continue; }
				Player x = PlayerByAuid(auid);
				l.Add(new Rung { Auid = x.Auid, Name = x.Name, Rid = x.PvpRole.Length > 0 ? x.PvpRole : x.LastUse, Lv = x.Lv, P = x, Npc = -1 });
			}
			return l;
		}

		/// <summary>Keeps the ladder in the given order and the players' ranks with it.</summary>
		void Reorder(List<Rung> ladder)
		{
			m_PvpLadder = ladder.Select(g => g.Auid).ToList();
			int rank = 1;
			foreach (Rung g in ladder) { if (g.P != null) g.P.PvpRank = rank; rank++; }
		}

		J RegisterPvp(Ctx c)
		{
			Role r;
			if (!c.P.Roles.TryGetValue(c.S("rid"), out r)) return Err(Res.Invalid);
			c.P.PvpRole = r.Rid;
			r.PvpAiType = c.S("pvp_ai_type");
			List<Rung> ladder = Ladder();
			if (c.P.PvpRank == 0) ladder.Add(new Rung { Auid = c.P.Auid, P = c.P });
			Reorder(ladder);
			return new J { ["res"] = 0, ["rank"] = c.P.PvpRank };
		}

		static J NpcProp(int i) { return Enumerable.Range(1, 8).ToDictionary(k => k.ToString(), k => (object)(k <= 5 ? 10 + 2 * i : 80)); }

		A NpcEquip(string rid)
		{
			string[] eq;
			Ids.RoleDefaultEquip.TryGetValue(rid, out eq);
			return new A((eq ?? new string[0]).Where(e => e != "0" && e.Length > 0).Select(e => (object)EquipObject(new Equip { Id = e })));
		}

		A NpcSkills(string rid)
		{
			string[] s;
			Ids.RoleFreeSkills.TryGetValue(rid, out s);
			return new A((s ?? new string[0]).Select(id => (object)new J { ["id"] = id, ["strengthen_prop"] = new A { 0, 0, 0, 0 } }));
		}

		/// <summary>The 24-field opponent row GetPvPOpponentS2C reads.</summary>
		A OpponentRow(Rung g, int rank)
		{
			A row = new A { rank, g.P == null ? 1 : 0 };
			if (g.P == null)
			{
				row.AddRange(new object[] { 0, 0, g.Auid, g.Name, int.Parse(g.Rid), g.Lv, NpcProp(g.Npc) });
				string[] eq;
				Ids.RoleDefaultEquip.TryGetValue(g.Rid, out eq);
				for (int i = 0; i < 6; i++) row.Add(eq != null && eq[i] != "0" ? (object)EquipObject(new Equip { Id = eq[i] }) : string.Empty);
				A sk = NpcSkills(g.Rid);
				row.Add(sk.Count > 0 ? sk[0] : string.Empty);
				row.Add(sk.Count > 1 ? sk[1] : string.Empty);
				row.Add("0");
				for (int i = 0; i < 5; i++) row.Add(string.Empty);
				row.Add(string.Empty);
				return row;
			}
			Player x = g.P;
			Role r;
			if (!x.Roles.TryGetValue(g.Rid, out r)) r = x.CurrentRole;
			row.AddRange(new object[] { x.PvpVictory, x.PvpFail, x.Auid, x.Name, int.Parse(r.Rid), r.Lv, r.Pt.ToDictionary(kv => kv.Key, kv => (object)kv.Value) });
			for (int i = 0; i < 6; i++) row.Add(x.Equips.ContainsKey(r.EquipIn[i]) ? (object)EquipObject(x.Equips[r.EquipIn[i]]) : string.Empty);
			row.Add((object)SkillObject(x, r.Skill) ?? string.Empty);
			row.Add((object)SkillObject(x, r.Skill2) ?? string.Empty);
			row.Add(r.PvpAiType);
			for (int i = 0; i < 5; i++) row.Add(x.Equips.ContainsKey(r.Logistics[i]) ? (object)EquipObject(x.Equips[r.Logistics[i]]) : string.Empty);
			row.Add(r.PassiveSkill);
			return row;
		}

		J PvpOpponents(Ctx c)
		{
			List<Rung> ladder = Ladder();
			int me = ladder.FindIndex(g => g.P == c.P);
			if (me < 0) me = ladder.Count;
			List<int> picks = Enumerable.Range(Math.Max(0, me - 3), Math.Min(3, me)).ToList();
			if (picks.Count == 0) picks = Enumerable.Range(1, Math.Min(3, ladder.Count - 1)).ToList();
			c.P.PvpOpponents = picks.Select(i => ladder[i].Auid).ToList();
			return new J { ["res"] = 0, ["list"] = new A(picks.Select(i => (object)OpponentRow(ladder[i], i + 1))) };
		}

		J StartPvp(Ctx c)
		{
			int i = c.I("index");
			if (i < 0 || i >= c.P.PvpOpponents.Count) return Err(Res.Invalid);
			if (c.P.PvpTimes >= Ids.PvpTimes) return Err(Res.Limit);
			c.P.PvpTimes++;
			c.P.PvpFighting = c.P.PvpOpponents[i];
			c.P.PvpFlag = Now();
			return new J { ["res"] = 0, ["pvp_times"] = c.P.PvpTimes, ["pvp_flag"] = c.P.PvpFlag };   // fights used today, as the login's pvp_times
		}

		static J RecordObject(PvpRecord r)
		{
			return new J { ["ctime"] = r.CTime, ["opponent_auid"] = r.OpponentAuid, ["opponent_name"] = r.OpponentName, ["opponent_rid"] = r.OpponentRid, ["opponent_lv"] = r.OpponentLv, ["variation"] = r.Variation, ["fail"] = r.Fail };
		}

		/// <summary>battle_res 1 = won: a win against a higher rank swaps the two places.</summary>
		J ReportPvp(Ctx c)
		{
			Player p = c.P;
			bool win = c.I("battle_res") == 1;
			List<Rung> ladder = Ladder();
			int me = ladder.FindIndex(g => g.P == p), them = ladder.FindIndex(g => g.Auid == p.PvpFighting);
			if (them < 0) return Err(Res.Invalid);
			Rung foe = ladder[them];
			p.PvpFighting = null;
			int before = p.PvpRank;
			if (win) p.PvpVictory++; else p.PvpFail++;   // the reply carries no coins: arena coins come with the rank rewards
			if (win && me > them)
			{
				ladder[me] = foe;
				ladder[them] = new Rung { Auid = p.Auid, P = p };
				Reorder(ladder);
			}
			PvpRecord rec = new PvpRecord { CTime = Now(), OpponentAuid = foe.Auid, OpponentName = foe.Name, OpponentRid = foe.Rid, OpponentLv = foe.Lv, Variation = before - p.PvpRank, Fail = win ? 0 : 1 };
			p.PvpRecords.Insert(0, rec);
			if (foe.P != null && win)
			{
				PvpRecord lost = new PvpRecord { CTime = rec.CTime, OpponentAuid = p.Auid, OpponentName = p.Name, OpponentRid = p.PvpRole.Length > 0 ? p.PvpRole : p.LastUse, OpponentLv = p.Lv, Variation = them + 1 - foe.P.PvpRank, Fail = 1 };
				foe.P.PvpRecords.Insert(0, lost);
				J note = RecordObject(lost);
				note["battle_time"] = lost.CTime;
				Push(foe.P, "BulletinBattleFailS2C", note);
			}
			Progress(p, "19");
			return new J { ["res"] = 0, ["victory"] = p.PvpVictory, ["fail"] = p.PvpFail, ["rank"] = p.PvpRank, ["record"] = RecordObject(rec) };
		}

		// ---------------- friends ----------------

		A FriendList(Player me, IEnumerable<string> auids)
		{
			return new A(auids.Select(PlayerByAuid).Where(x => x != null).Select(x => (object)FriendObject(me, x)));
		}

		/// <summary>The friend limit the client shows (CSDataCenter.GetFriendMaxValue): 10 + half the level.</summary>
		static int FriendMax(Player p) { return 10 + p.Lv / 2; }

		J AddFriend(Ctx c)
		{
			Player t = PlayerByAuid(c.S("auid"));
			if (t == null || t == c.P) return Err(Res.NotExist);
			if (c.P.Friends.Contains(t.Auid) || t.FriendAsks.Contains(c.P.Auid)) return Err(Res.AlreadyExist);
			t.FriendAsks.Add(c.P.Auid);
			J note = FriendObject(t, c.P);
			note["type"] = 1; note["action"] = 0;
			Push(t, "NoticeUpdateFriendS2C", note);
			return Ok();
		}

		/// <summary>type 0 accepts the request of auid, 1 refuses it.</summary>
		J AnswerFriend(Ctx c)
		{
			Player t = PlayerByAuid(c.S("auid"));
			if (t == null || !c.P.FriendAsks.Contains(t.Auid)) return Err(Res.NotExist);
			if (c.I("type") == 0 && (c.P.Friends.Count >= FriendMax(c.P) || t.Friends.Count >= FriendMax(t))) return Err(Res.Limit);
			c.P.FriendAsks.Remove(t.Auid);
			if (c.I("type") == 0)
			{
				c.P.Friends.Add(t.Auid);
				t.Friends.Add(c.P.Auid);
				t.FriendAsks.Remove(c.P.Auid);
				J note = FriendObject(t, c.P);
				note["type"] = 0; note["action"] = 0;
				Push(t, "NoticeUpdateFriendS2C", note);
				J mine = FriendObject(c.P, t);   // the accepter's own list gains the friend too
				mine["type"] = 0; mine["action"] = 0;
				Push(c.P, "NoticeUpdateFriendS2C", mine);
			}
			return Ok();
		}

		J DeleteFriend(Ctx c)
		{
			Player t = PlayerByAuid(c.S("auid"));
			if (t == null || !c.P.Friends.Remove(t.Auid)) return Err(Res.NotExist);
			t.Friends.Remove(c.P.Auid);
			Push(t, "NoticeUpdateFriendS2C", new J { ["type"] = 0, ["action"] = 1, ["f_auid"] = c.P.Auid });
			return Ok();
		}

		J GiveFriend(Ctx c)
		{
			A done = new A();
			foreach (object o in c.L("list"))
			{
				Player t = PlayerByAuid(Convert.ToString(o, CultureInfo.InvariantCulture));
				if (t == null || !c.P.Friends.Contains(t.Auid) || !c.P.GaveTo.Add(t.Auid)) continue;
				t.GiftsFrom.Add(c.P.Auid);
				Push(t, "NoticeFriendGvieS2C", new J { ["f_auid"] = c.P.Auid });
				done.Add(t.Auid);
			}
			return new J { ["res"] = 0, ["list"] = done };
		}

		J ReceiveFriend(Ctx c)
		{
			A done = new A();
			foreach (object o in c.L("list"))
			{
				string auid = Convert.ToString(o, CultureInfo.InvariantCulture);
				if (c.P.FriendTimes >= Ids.FriendApTakeMax || !c.P.GiftsFrom.Remove(auid)) continue;
				c.P.Ap += Ids.FriendApGift;
				c.P.FriendTimes++;
				done.Add(auid);
			}
			c.P.ApTime = Now();
			return new J { ["res"] = 0, ["list"] = done, ["ap"] = c.P.Ap, ["ap_time"] = c.P.ApTime };
		}

		J FriendInfo(Ctx c)
		{
			Player t = PlayerByAuid(c.S("auid"));
			if (t == null) return Err(Res.NotExist);
			Role r = t.CurrentRole;
			return new J { ["res"] = 0, ["rid"] = r.Rid, ["equip"] = new A(r.EquipIn.Where(e => t.Equips.ContainsKey(e)).Select(e => (object)EquipObject(t.Equips[e]))) };
		}

		// ---------------- mail ----------------

		J ReceiveMailAnnex(Ctx c)
		{
			Mail m = c.P.Mails.FirstOrDefault(x => x.Serial == (long)ToDouble(c.Req, "serial"));
			if (m == null || m.ExpiryTime < Now()) return Err(Res.NotExist);   // expired mail is gone with its annex
			c.P.Mails.Remove(m);
			J r = new J { ["res"] = 0 };
			foreach (KV kv in m.Annex.Where(kv => CoinIndex(kv.Key) >= 0))
			{
				string key = kv.Key;
				r[key] = (r.ContainsKey(key) ? ToInt(r[key]) : 0) + kv.Value;
				Give(c.P, kv.Key, kv.Value);
			}
			List<KV> items = m.Annex.Where(kv => CoinIndex(kv.Key) < 0).ToList();
			r["reward"] = Pairs(items);
			AddChangeReward(c.P, r, items, true);
			return r;
		}

		// ---------------- wish pool ----------------

		/// <summary>Two getWishPoolDataS2C steps: step 1 the consumables, step 0 the pool itself.</summary>
		J WishPool(Ctx c)
		{
			c.Conn.Send("getWishPoolDataS2C", Stamp(c, new J { ["res"] = 0, ["step"] = 1, ["size"] = 1, ["type"] = int.Parse(Ids.WishPoolType), ["consume"] = new A(Ids.WishPoolConsume.Select(kv => (object)new J { [kv.Key] = kv.Value })) }));
			return new J
			{
				["res"] = 0, ["step"] = 0, ["size"] = 0,
				["data"] = new A
				{
					new J
					{
						["id"] = Ids.WishPoolId, ["type"] = int.Parse(Ids.WishPoolType), ["icon"] = string.Empty, ["title"] = "Wish Pool", ["content"] = "Offer parts, get gear.", ["note"] = "Wish Pool",
						["stime"] = (Now() - 24L * 3600 * 1000).ToString(), ["etime"] = (Now() + 30L * 24 * 3600 * 1000).ToString(),
						["interval"] = Ids.WishPoolInterval.ToDictionary(kv => kv.Key, kv => (object)new A(kv.Value)),
					},
				},
			};
		}

		/// <summary>consumeItem {id: amount}: the stars offered pick the best interval reached.</summary>
		J WishPoolGacha(Ctx c)
		{
			J consume = c.O("consumeItem");
			int stars = 0;
			foreach (KeyValuePair<string, object> kv in consume)
			{
				int n = ToInt(kv.Value), per;
				if (n <= 0) continue;
				if (!Ids.WishPoolConsume.TryGetValue(kv.Key, out per) || c.P.ItemCount(kv.Key) < n) return Err(Res.NotEnough);
				stars += per * n;
			}
			string[] pool = Ids.WishPoolInterval.Where(kv => int.Parse(kv.Key) <= stars).OrderByDescending(kv => int.Parse(kv.Key)).Select(kv => kv.Value).FirstOrDefault();
			if (pool == null) return Err(Res.NotEnough);
			foreach (KeyValuePair<string, object> kv in consume) c.P.AddItem(kv.Key, -Math.Max(0, ToInt(kv.Value)));
			KV got = new KV(pool[Rng.Next(pool.Length)], 1);
			J r = new J { ["res"] = 0, ["reward"] = IdAmounts(new[] { got }) };
			AddChangeReward(c.P, r, new[] { got }, true);
			return r;
		}
	}
}
