/*
 * Drives the client's mailbox, mission, sign-in, activity, exchange and rank-event screens against
 * the in-process game server, and checks that what the client stores or shows matches the
 * server-side player. Each test loads the scene and logs in, sometimes after seeding the server
 * player through Scene.Held. It then fires a client request and pumps the loop with Scene.RunUntil
 * until a callback flag, a data change or the wait panel closing. Refusal tests capture coins,
 * items and local records first and assert they are unchanged afterwards. Screens whose rows
 * normally come from assets are assembled by setting their private serialized fields through
 * reflection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using KV = System.Collections.Generic.KeyValuePair<string, int>;

// Job 12: mailbox, missions, sign-in rewards, activities, rank events.
public class MailAndMissionTests
{
	/// <summary>
	/// Loads the scene before logging in, so each test works on a scene it loaded itself; the
	/// returned player is the server-side record the asserts compare the client against.
	/// </summary>
	static GameServer.Player LogIn(string account)
	{
		Scene.Load();
		return Scene.LogIn(account, "secret01");
	}

	/// <summary>
	/// Variant that changes the server player before the client logs in: Scene.Held applies the
	/// state and returns the player, and LogIn's own result is dropped, so the returned player is
	/// the one from Held.
	/// </summary>
	static GameServer.Player LogIn(string account, System.Action<GameServer.Player> state)
	{
		Scene.Load();
		GameServer.Player p = Scene.Held(account, state);
		Scene.LogIn(account, "secret01", false);
		return p;
	}

	/// <summary>
	/// True while the wait-for-server panel is shown; refusal tests wait for it to close because a
	/// refused request never calls the success callback.
	/// </summary>
	static bool Waiting { get { return CSMessageWaitServer.s_instance.m_Panel.gameObject.activeSelf; } }

	/// <summary>
	/// Hands a completion callback to a data-center request and pumps the loop until it runs; on
	/// timeout the assert fails with the scene log as its message.
	/// </summary>
	static void Fetch(System.Action<System.Action> request)
	{
		bool back = false;
		request(() => back = true);
		Assert.True(Scene.RunUntil(() => back), Scene.Log.ToString());
	}

	[Fact]
	public void MailIsReadAndItsAnnexTakenIntoCoinsAndItems()
	{
		GameServer.Player server = LogIn("mail01");
		GameServer.Mail note = Scene.Server.World.AddMail(server, "GM", "Notice", "Maintenance tonight.", new List<KV>(), -1);
		GameServer.Mail prize = Scene.Server.World.AddMail(server, "GM", "Prize", "For the arena.", new List<KV> { new KV("pcoin", 20), new KV("ecoin", 30), new KV("0201004", 1) }, -1);
		CSInterfaceMailbox box = Scene.Add<CSInterfaceMailbox>();
		EngineLoop.Step();
		Fetch(CSDataCenter.s_instance.GetMailFromServer);
		Dictionary<long, CSDataCenter.MailData> mails = CSDataCenter.s_instance.GetAllMail();
		// The client list must hold every server mail, the welcome mail included, so the count
		// comes from the server rather than the two mails added here.
		Assert.Equal(server.Mails.Count, mails.Count);

		box.SetMailRead(mails[note.Serial]);
		// Reading is confirmed on the server first (ReadFlag becomes 1), then the client's local
		// copy must show Read.
		Assert.True(Scene.RunUntil(() => note.ReadFlag == 1), Scene.Log.ToString());
		Assert.Equal(CSDataCenter.MailState.Read, mails[note.Serial].m_State);

		// Counted before any annex is taken, so the welcome mail's three drinks can be checked as
		// a difference below.
		int drinks = CSDatabase.instance.GetItemAmount("0201001");
		foreach (long serial in new[] { 1L, prize.Serial })   // the welcome mail: gcoin, vcoin, 3 drinks
		{
			bool taken = false;
			box.GetMailItem(mails[serial], () => taken = true);
			Assert.True(Scene.RunUntil(() => taken), Scene.Log.ToString());
			// A taken annex removes the mail from the client's dictionary, which is why each
			// serial is indexed only before its own take.
			Assert.False(mails.ContainsKey(serial));
		}
		PacketHallRoad me = CSDataCenter.m_PKHallRoad;
		// All four coin kinds are compared with the server's totals instead of adding up the
		// annexes, so any coin granted twice or missed shows here.
		Assert.Equal(new[] { server.Coin[0], server.Coin[1], server.Coin[2], server.Coin[3] }, new[] { me.Coin_General, me.Coin_Virtual, me.Coin_PVP, me.Coin_Elite });
		Assert.Equal(drinks + 3, CSDatabase.instance.GetItemAmount("0201001"));
		Assert.Equal(server.ItemCount("0201004"), CSDatabase.instance.GetItemAmount("0201004"));
		// Only the notice, which had no annex, remains on the server.
		Assert.Equal(new[] { note.Serial }, server.Mails.Select(m => m.Serial));
	}

	[Fact]
	public void AnnexOfMailExpiredOnTheServerIsRefusedAndNothingChanges()
	{
		GameServer.Player server = LogIn("mail02");
		CSInterfaceMailbox box = Scene.Add<CSInterfaceMailbox>();
		EngineLoop.Step();
		Fetch(CSDataCenter.s_instance.GetMailFromServer);
		// The welcome mail is serial 1; it is fetched while still valid, and only the server copy
		// is expired afterwards.
		CSDataCenter.MailData welcome = CSDataCenter.s_instance.GetMail(1);
		server.Mails[0].ExpiryTime = GameServer.World.Now() - 1000;   // the mail ran out while the list was open
		PacketHallRoad me = CSDataCenter.m_PKHallRoad;
		int gold = me.Coin_General, items = CSDatabase.instance.GetItemAmount("0201001");

		bool taken = false;
		box.GetMailItem(welcome, () => taken = true);
		// A refusal never fires the taken callback, so the loop waits for the wait panel to close
		// instead.
		Assert.True(Scene.RunUntil(() => !Waiting), Scene.Log.ToString());
		Assert.False(taken);
		Assert.Equal(gold, me.Coin_General);
		Assert.Equal(items, CSDatabase.instance.GetItemAmount("0201001"));
		// The very same object must still be stored, so the refused mail is neither removed nor
		// replaced.
		Assert.Same(welcome, CSDataCenter.s_instance.GetMail(1));
		Assert.Equal(gold, server.Coin[0]);
	}

	// A serialized field of a screen or row, which its prefab would fill.
	static FieldInfo Field(object o, string name)
	{
		// Type.GetField returns null when no private instance field has this name, so a misspelled
		// name fails later at GetValue or SetValue.
		return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
	}

	// The mission screen, opened. Its row prefab (an engine asset, not in the running scene) is a row
	// made as Scene.Add makes a screen, with its reward cell made so too (in place of the blank one),
	// and that cell's item icon a plain object holding CSItemObject and the drag view it looks for.
	static CSInterfaceMission MissionScreen()
	{
		GameObject assets = new GameObject("assets");
		// Templates parented under this inactive holder are inactive in the hierarchy, so they
		// serve only as sources to copy and never act as live screens.
		assets.SetActive(false);
		CSItemObject icon = Scene.Add<CSItemObject>();
		icon.gameObject.AddComponent<UIDragScrollView>();
		icon.transform.parent = assets.transform;
		CSInterfaceMissionReward cell = Scene.Add<CSInterfaceMissionReward>();
		Field(cell, "m_ItemPrefab").SetValue(cell, icon.gameObject);
		CSInterfaceMissionItem row = Scene.Add<CSInterfaceMissionItem>();
		// The row's own reward cell is destroyed so that only the configured cell, with its icon
		// template, is left under the row.
		Object.Destroy(row.GetComponentInChildren<CSInterfaceMissionReward>().gameObject);
		row.transform.parent = assets.transform;
		cell.transform.parent = row.transform;
		Field(row, "m_Reward").SetValue(row, new[] { cell });
		CSInterfaceMission screen = Scene.Add<CSInterfaceMission>();
		Field(screen, "m_ItemPrefab").SetValue(screen, row.gameObject);
		return screen;
	}

	static CSInterfaceMissionItem Row(CSInterfaceMission screen, string id)
	{
		// FirstOrDefault yields null until the screen has built a row with this id, which is why
		// the waits use ?. on the result.
		return screen.gameObject.GetComponentsInChildren<CSInterfaceMissionItem>().FirstOrDefault(r => r.m_Data.m_id == id);
	}

	// A row's progress, and its claim button or claimed mark when shown.
	static string Shown(CSInterfaceMissionItem row)
	{
		// Gives strings such as "1/1 claim" or "1/1 claimed"; a row whose buttons are both hidden
		// shows only its progress.
		string shown = ((UILabel)Field(row, "m_Progress").GetValue(row)).text;
		if (((GameObject)Field(row, "m_BtnGet").GetValue(row)).activeSelf) shown += " claim";
		if (((GameObject)Field(row, "m_Finished").GetValue(row)).activeSelf) shown += " claimed";
		return shown;
	}

	[Fact]
	public void FinishedMissionIsClaimedFromItsRowIntoCoinsAndExp()
	{
		GameServer.Player server = LogIn("mission01");
		server.Missions["3005001"] = new[] { 1, 1 };   // stage 1-1 cleared, as the server holds it
		server.Missions["3016001"] = new[] { 0, 2 };   // two of today's three fights
		CSInterfaceMission screen = MissionScreen();
		// Waits until the row exists and its state has reached Finish, which is when the server's
		// mission list has been applied.
		Assert.True(Scene.RunUntil(() => Row(screen, "3005001")?.m_Data.m_State == CSDatabase.MissionState.Finish), Scene.Log.ToString());
		// The list shown first has exactly these five rows in this order; the daily mission seeded
		// above is not among them.
		Assert.Equal(new[] { "3005001", "3005002", "3005003", "3006001", "3006016" }, screen.gameObject.GetComponentsInChildren<CSInterfaceMissionItem>().Select(r => r.m_Data.m_id));
		Assert.Equal(new[] { "1/1 claim", "0/1" }, new[] { Shown(Row(screen, "3005001")), Shown(Row(screen, "3005002")) });
		PacketHallRoad me = CSDataCenter.m_PKHallRoad;
		int gold = me.Coin_General, exp = me.Exp;

		Row(screen, "3005001").ClickGet();
		Assert.True(Scene.RunUntil(() => Row(screen, "3005001").m_Data.m_State == CSDatabase.MissionState.GetFinish), Scene.Log.ToString());
		// Stage 1-1 pays 100 gold, and the second check against the server shows it was added only
		// once.
		Assert.Equal(gold + 100, me.Coin_General);
		Assert.Equal(server.Coin[0], me.Coin_General);
		Assert.Equal(server.Exp, me.Exp);
		// Either exp rose or the level is above 1, so the check holds whether or not the reward
		// crossed a level.
		Assert.True(me.Exp > exp || me.LV > 1);
		// State 2 on the server is the claimed state, as in the mission claimed on another device
		// below.
		Assert.Equal(2, server.Missions["3005001"][0]);
		Assert.False(CSDatabase.instance.IsMissionFinish(CSDatabase.MissionCycleType.Mission));
		Assert.Equal("1/1 claimed", Shown(Row(screen, "3005001")));

		// The seeded pair {0, 2} shows as "2/3": its second number is the progress, and the pair
		// claims nothing.
		screen.ClickDaily();
		Assert.Equal("2/3", Shown(Row(screen, "3016001")));
	}

	[Fact]
	public void MissionNotFinishedOrClaimedElsewhereGivesNothing()
	{
		GameServer.Player server = LogIn("mission02");
		server.Missions["3006016"] = new[] { 2, 1 };   // already claimed on another device
		CSInterfaceMission screen = MissionScreen();
		Assert.True(Scene.RunUntil(() => Row(screen, "3006016")?.m_Data.m_State == CSDatabase.MissionState.GetFinish), Scene.Log.ToString());
		PacketHallRoad me = CSDataCenter.m_PKHallRoad;
		int gold = me.Coin_General;

		// a mission in progress is not sent
		Row(screen, "3005001").ClickGet();
		// Claiming an unfinished row sends nothing, so the wait panel never opens.
		Assert.False(Waiting);

		// the row still shows it finished: the server refuses, nothing is added
		CSDatabase.MissionInfo stale = Row(screen, "3006016").m_Data;
		// Forcing the local copy to Finish makes the client send a claim the server already holds
		// as claimed.
		stale.m_State = CSDatabase.MissionState.Finish;
		Row(screen, "3006016").ClickGet();
		Assert.True(Scene.RunUntil(() => !Waiting), Scene.Log.ToString());
		// After the refusal the local state stays Finish rather than moving on to GetFinish.
		Assert.Equal(CSDatabase.MissionState.Finish, stale.m_State);
		Assert.Equal(gold, me.Coin_General);
		Assert.Equal(gold, server.Coin[0]);
	}

	[Fact]
	public void SignInTakesTodaysRewardAndAdvancesTheDay()
	{
		GameServer.Player server = LogIn("signin01");
		CSDataCenter data = CSDataCenter.s_instance;
		// A fresh account starts able to sign in; the day count and gold are captured for the
		// differences below.
		Assert.True(data.m_SignInCanGet);
		int day = data.m_AccSignIn, gold = server.Coin[0];
		// the calendar's day cells are prefab content: the screen starts without the month's list
		CSInterfaceSignInReward screen = Scene.Add<CSInterfaceSignInReward>();
		EngineLoop.Step();

		screen.ClickGet();
		Assert.True(Scene.RunUntil(() => !data.m_SignInCanGet), Scene.Log.ToString());
		Assert.Equal(day + 1, data.m_AccSignIn);
		Assert.Equal(1, server.SigninTimes);
		// The first sign-in day pays 500 gold on the server.
		Assert.Equal(gold + 500, server.Coin[0]);
	}

	[Fact]
	public void SecondSignInOfTheDayIsRefused()
	{
		GameServer.Player server = LogIn("signin02", p => { p.SigninTimes = 3; p.SigninFlag = 1; });   // signed in today already
		CSDataCenter data = CSDataCenter.s_instance;
		// Both the blocked flag and the count of 3 come from the login data alone, before any
		// sign-in fetch.
		Assert.False(data.m_SignInCanGet);
		Assert.Equal(3, data.m_AccSignIn);
		Fetch(data.GetSignInDataFromServer);
		// One entry per reward in the server's sign-in table.
		Assert.Equal(GameServer.Ids.SignInRewards.Length, data.GetSignInData().Count);
		int gold = server.Coin[0];
		CSInterfaceSignInReward screen = Scene.Add<CSInterfaceSignInReward>();

		screen.ClickGet();
		Assert.True(Scene.RunUntil(() => !Waiting), Scene.Log.ToString());
		Assert.Equal(3, data.m_AccSignIn);
		Assert.Equal(3, server.SigninTimes);
		Assert.Equal(gold, server.Coin[0]);
		Assert.Equal(gold, CSDataCenter.m_PKHallRoad.Coin_General);
	}

	[Fact]
	public void ActivityGiftIsTakenIntoCoinsAndItems()
	{
		GameServer.Player server = LogIn("activity01");
		CSDataCenter data = CSDataCenter.s_instance;
		// The activity list and the taken records are both fetched before a gift's reward state is
		// read.
		Fetch(data.GetActivityDataFromServer);
		Fetch(data.GetActivityRecordDataFromServer);
		CSActivityData gift = data.GetActivityDataByType(ActivityType.TimeSign);
		Assert.Equal(0, gift.m_Reward[0].m_State);
		CSInterfaceActivity screen = Scene.Add<CSInterfaceActivity>();
		screen.m_NowActivityData = gift;   // the row clicked in the list (the rows are prefab content)
		EngineLoop.Step();
		PacketHallRoad me = CSDataCenter.m_PKHallRoad;
		int gold = me.Coin_General, items = CSDatabase.instance.GetItemAmount("0201004");

		screen.ClickButton();
		// The panel opens at the click itself, before any reply, so the later wait for it to close
		// is meaningful.
		Assert.True(Waiting);
		Assert.True(Scene.RunUntil(() => !Waiting), Scene.Log.ToString());
		Assert.Equal(gold + 500, me.Coin_General);
		Assert.Equal(server.Coin[0], me.Coin_General);
		Assert.Equal(items + 1, CSDatabase.instance.GetItemAmount("0201004"));
		Assert.Equal(server.ItemCount("0201004"), CSDatabase.instance.GetItemAmount("0201004"));
	}

	[Fact]
	public void ActivityGiftTakenBeforeShowsTakenAndIsRefused()
	{
		GameServer.Player server = LogIn("activity02", p => p.ActivityTaken.Add("13001"));
		CSDataCenter data = CSDataCenter.s_instance;
		Fetch(data.GetActivityDataFromServer);
		Fetch(data.GetActivityRecordDataFromServer);
		CSActivityData gift = data.GetActivityDataByType(ActivityType.TimeSign);
		// The seeded taken id makes the first reward report state 1 instead of the fresh 0.
		Assert.Equal(1, gift.m_Reward[0].m_State);
		CSInterfaceActivity screen = Scene.Add<CSInterfaceActivity>();
		screen.m_NowActivityData = gift;
		EngineLoop.Step();
		int gold = CSDataCenter.m_PKHallRoad.Coin_General;

		screen.ClickButton();
		Assert.True(Waiting);
		Assert.True(Scene.RunUntil(() => !Waiting), Scene.Log.ToString());
		Assert.Equal(gold, CSDataCenter.m_PKHallRoad.Coin_General);
		Assert.Equal(gold, server.Coin[0]);
	}

	[Fact]
	public void EventItemsAreExchangedForAnAffordableRowNotTakenYet()
	{
		string bag = GameServer.Ids.RankEventItem;
		// The player holds 4 event items and has the exchange's second row recorded as taken.
		GameServer.Player server = LogIn("exchange01", p => { p.AddItem(bag, 4); p.ActivityTaken.Add(GameServer.Ids.ExchangeId + ":1"); });
		CSDataCenter data = CSDataCenter.s_instance;
		Fetch(data.GetActivityDataFromServer);
		Fetch(data.GetUserItemActivityRecord);
		CSActivityData exchange = data.GetActivityDataByType(ActivityType.Rank_ExchangeOne);
		Assert.Equal(new[] { 0, 1 }, exchange.m_Reward.Select(r => r.m_State));
		CSInterfaceActivity screen = Scene.Add<CSInterfaceActivity>();
		screen.m_NowActivityData = exchange;
		EngineLoop.Step();
		PacketHallRoad me = CSDataCenter.m_PKHallRoad;
		int gold = me.Coin_General;

		// the second row was taken before: refused, nothing traded
		screen.Exchange(1);
		Assert.True(Scene.RunUntil(() => !Waiting), Scene.Log.ToString());
		// The refused trade leaves all 4 items in place.
		Assert.Equal(4, CSDatabase.instance.GetItemAmount(bag));

		screen.Exchange(0);   // 3 bags for 2000 gold
		Assert.True(Scene.RunUntil(() => !Waiting), Scene.Log.ToString());
		// Row 0 costs 3 items, so 4 - 3 = 1 remains, matching the server.
		Assert.Equal(1, CSDatabase.instance.GetItemAmount(bag));
		Assert.Equal(server.ItemCount(bag), CSDatabase.instance.GetItemAmount(bag));
		Assert.Equal(gold + 2000, me.Coin_General);
		Assert.Equal(server.Coin[0], me.Coin_General);
	}

	[Fact]
	public void RankEventListsTheTopThreeAndOwnRankAndBand()
	{
		string bag = GameServer.Ids.RankEventItem;
		Scene.Load();
		// With 9, 7, 5 and 1 held by others and 3 by rank01, the order is 9, 7, 5, 3, 1, putting
		// rank01 fourth of five.
		foreach (int n in new[] { 9, 7, 5, 1 }) Scene.Held("racer" + n, p => p.AddItem(bag, n));
		Scene.Held("rank01", p => p.AddItem(bag, 3));   // fourth of five
		Scene.LogIn("rank01", "secret01", false);
		// The screen, and the top-three rows its data panel's public fields name, made as Scene.Add
		// makes a screen; the panels past them need their prefabs, so the chain ends at the own rank.
		// No lobby bar in this scene (another test's outlives its scene in the static, as a fresh
		// process would not have it): the screen's Start stops there; the test runs the loads.
		CSInterfaceBasicInfo.s_instance = null;
		CSInterfaceRank rank = Scene.Add<CSInterfaceRank>();
		CSInterfaceRankDataPanel panel = rank.m_RankDataPanel = Scene.Add<CSInterfaceRankDataPanel>();
		panel.m_RankItem = new[] { Scene.Add<CSInterfaceRank_RankItem>(), Scene.Add<CSInterfaceRank_RankItem>(), Scene.Add<CSInterfaceRank_RankItem>() };
		EngineLoop.Step();

		// the event chosen (its button): reward bands and player count, top three, own rank
		rank.m_NowRankInfo = new CSRank_RankInfo { m_RankUID = GameServer.Ids.RankEventId, m_RankType = GameServer.Ids.RankEventType };
		rank.LoadEventInfo();
		// A positive own rank marks that the last of the loads has arrived.
		Assert.True(Scene.RunUntil(() => rank.m_SelfRankData.m_RoleRank > 0), Scene.Log.ToString());
		Assert.Equal(5, rank.m_NowRankInfo.m_Total);
		Assert.Equal(3, rank.m_RankRewardArray.Count);
		Assert.Equal(new[] { 9, 7, 5 }, rank.m_RankTopArray.Cast<CSRank_PlayerData>().Select(r => r.m_ItemValue));
		Assert.Equal(new[] { 4, 3 }, new[] { rank.m_SelfRankData.m_RoleRank, rank.m_SelfRankData.m_ItemValue });
		// The own rank's reward band is the one reported as starting at 4, and its first reward is
		// gcoin.
		Assert.Equal("4", rank.m_SelfRankData.m_startRank);
		Assert.Equal("gcoin", ((CSRespondData.LobbyData)rank.m_SelfRankData.m_RewardItemID[0]).id);
	}
}
