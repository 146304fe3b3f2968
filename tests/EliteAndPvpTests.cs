using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Job 6: elite battle, PvP (opponents, battle, records, leaderboard, times, cooldown, role AI), assassin mode.
public class EliteAndPvpTests
{
	// Waits for the reply a packet class reports and hands it back.
	static T Reply<T>(System.Action<System.Action<int, T>> subscribe, System.Action<System.Action<int, T>> unsubscribe, System.Action send, out int error)
	{
		T got = default(T);
		int code = int.MinValue;
		System.Action<int, T> on = (e, r) => { code = e; got = r; };
		subscribe(on);
		try
		{
			send();
			Assert.True(Scene.RunUntil(() => code != int.MinValue), Scene.Log.ToString());
		}
		finally { unsubscribe(on); }
		error = code;
		return got;
	}

	static GameServer.Player LogIn(string account, System.Action<GameServer.Player> change = null)
	{
		return BattleTests.LogIn(account, change);
	}

	// The fight screen's fight button; returns once the Game scene is loaded.
	static void Fight()
	{
		CSInterfaceFighting fighting = Scene.Add<CSInterfaceFighting>();
		EngineLoop.Step();
		fighting.ClickFightManual();
		Assert.True(Scene.RunUntil(() => CSUIsManager.s_CurrentScene == "Game"), Scene.Log.ToString());
		Scene.Add<CSGameManager>();
		EngineLoop.Step();
	}

	// The contestant registers, beats the top opponent offered, takes its rank, and the fight
	// shows in the records and on the leaderboard. The PvP screen, its log and its leaderboard list
	// their rows from item prefabs before they send or after they store, so their packets are sent
	// and read here as those screens do; the fight runs through the fight screen and the Game
	// scene's manager.
	[Fact]
	public void PvpContestantBeatsAnOpponentAndTakesItsRank()
	{
		GameServer.Player stored = LogIn("boxer61");
		int error;
		int rank = Reply<int>(a => RegisterPvPContestantS2C.onRespond += a, a => RegisterPvPContestantS2C.onRespond -= a,
			() => RegisterPvPContestantC2S.Send(CSDataCenter.m_PKRoleInfo.RoleID, CSDataCenter.m_PKRoleInfo.PVP_AIType), out error);
		Assert.Equal(0, error);
		Assert.Equal(CSDataCenter.m_PKRoleInfo.RoleID, stored.PvpRole);
		Assert.Equal(stored.PvpRank, rank);
		List<CSRespondData.PvpOpponent> offered = Reply<List<CSRespondData.PvpOpponent>>(a => GetPvPOpponentS2C.onRespond += a, a => GetPvPOpponentS2C.onRespond -= a,
			() => GetPvPOpponentC2S.Send(), out error);
		Assert.Equal(3, offered.Count);

		// What the opponent card's battle click sets up before the fight screen (the opponent's body
		// needs the avatar models).
		CSPVP_PlayerData foe = CSPVP_NPC.ParseOpponentData(0, offered[0]);
		CSGameManager.s_ChapterData = CSDatabase.instance.GetChapterInfoByNpcId(foe.m_RoleID, CSDatabase.CSChapterType.PVP);
		CSGameManager.s_PVP_Opponent = foe;
		Fight();
		Assert.Equal(CSDataCenter.s_PVP_TimesMax - 1, CSDataCenter.s_instance.m_PVP_Times);
		Assert.Equal(1, stored.PvpTimes);

		// The won fight's report, as CSGameManager.SendReportPvpChapter sends it at the fight's end.
		ReportPvPBattleResultsC2S.Send(1);
		Assert.True(Scene.RunUntil(() => CSDataCenter.s_instance.m_PVP_Win == 1), Scene.Log.ToString());
		Assert.Equal(foe.m_RoleRank, CSDataCenter.s_instance.m_PVP_Rank);
		Assert.Equal(stored.PvpRank, CSDataCenter.s_instance.m_PVP_Rank);

		ArrayList records = Reply<ArrayList>(a => GetPvPBattleRecordS2C.onRespond += a, a => GetPvPBattleRecordS2C.onRespond -= a, () => GetPvPBattleRecordC2S.Send(), out error);
		Assert.True(records.Count == 1, Scene.Log.ToString());
		CSRespondData.PvpBattleRecord record = (CSRespondData.PvpBattleRecord)records[0];
		Assert.Equal(foe.m_RoleName, record.opponent_name);
		Assert.Equal(rank - foe.m_RoleRank, record.variation);
		ArrayList board = Reply<ArrayList>(a => GetPvPLeaderboardS2C.onRespond += a, a => GetPvPLeaderboardS2C.onRespond -= a, () => GetPvPLeaderboardC2S.Send(1, 10), out error);
		Assert.Equal(stored.Auid, ((CSRespondData.PvpRank)board[0]).auid);
	}

	// With no fights left the PvP screen's battle click offers to buy one, and once bought the
	// cooldown of the last fight offers a refresh; both take the server's price in vcoin. A second
	// refresh, dearer than the coins left, is refused before anything is sent.
	[Fact]
	public void PvpTimesAndCooldownAreBoughtWithVcoinAndRefusedWithoutIt()
	{
		GameServer.Player stored = LogIn("boxer62", p => { p.PvpTimes = GameServer.Ids.PvpTimes; p.PvpFlag = GameServer.World.Now(); p.Coin[1] = 35; });
		Scene.Add<CSInterfaceBasicInfo>();
		CSMessageChoose choose = Scene.Add<CSMessageChoose>();
		CSInterfacePVP pvp = Scene.Add<CSInterfacePVP>();
		EngineLoop.Step();
		Assert.Equal(0, CSDataCenter.s_instance.m_PVP_Times);

		Assert.False(pvp.ClickBattle(new CSPVP_PlayerData()));
		choose.ClickOK();
		Assert.True(Scene.RunUntil(() => CSDataCenter.s_instance.m_PVP_Times == 1), Scene.Log.ToString());
		Assert.Equal(GameServer.Ids.PvpTimes - 1, stored.PvpTimes);
		Assert.Equal(stored.Coin[1], CSDataCenter.m_PKHallRoad.Coin_Virtual);

		Assert.False(pvp.ClickBattle(new CSPVP_PlayerData()));
		choose.ClickOK();
		Assert.True(Scene.RunUntil(() => stored.RefreshPvpTimes == 1 && CSDataCenter.s_instance.m_PVP_Time <= 0), Scene.Log.ToString());
		Scene.RunUntil(() => false, 5);
		Assert.True(CSDataCenter.s_PVP_RecoveryTime + CSDataCenter.s_instance.m_PVP_Time - CSDataCenter.s_instance.GetNowTime() <= 0);
		Assert.Equal(stored.Coin[1], CSDataCenter.m_PKHallRoad.Coin_Virtual);

		int coins = stored.Coin[1];
		pvp.Click_Refresh();
		Scene.RunUntil(() => false, 30);
		Assert.Equal(1, stored.RefreshPvpTimes);
		Assert.Equal(coins, stored.Coin[1]);
		Assert.Equal(coins, CSDataCenter.m_PKHallRoad.Coin_Virtual);
	}

	// The role AI screen saves the chosen mode and punch for the contestant.
	[Fact]
	public void PvpRoleAiIsSaved()
	{
		GameServer.Player stored = LogIn("boxer63");
		CSInterfacePVP_RoleAI ai = Scene.Add<CSInterfacePVP_RoleAI>();
		// The role pictures' own textures, a level below what Scene.Add fills.
		foreach (CSTexture picture in ai.GetComponentsInChildren<CSTexture>(true)) picture.m_Texture = picture.gameObject.AddComponent<UITexture>();
		EngineLoop.Step();
		PacketRoleInfo role = CSDataCenter.m_PKRoleInfo;
		ai.Show(role);
		ai.SendMessage("Click_Defense");
		ai.SendMessage("Click_Upper");
		ai.Click_Close();
		string type = CSGlobalScript.s_FightAIType(CSDatabase.FIGHTMODE.DEFENSE, CSDatabase.FISTTYPE.UPPER, CSDatabase.AIBehaviorMode.Real).ToString();
		Assert.True(Scene.RunUntil(() => stored.Roles[role.RoleID].PvpAiType == type), Scene.Log.ToString());
		Assert.Equal(type, role.PVP_AIType);
	}

	// The elite screen lists the stages and shows the rival of the stage reached; its fight button
	// hands the rival to the fight, whose won report moves the progress on; reopened, the screen
	// shows the next stage's rival. Its reset takes the vcoin price, client and server alike, and
	// shows the first stage again; without enough vcoin nothing is sent.
	[Fact]
	public void EliteRivalIsFoughtReportedAndTheStagesReset()
	{
		GameServer.Player stored = LogIn("boxer64", p => p.Coin[1] = 40);
		CSDatabase.ChapterInfo first = CSDatabase.instance.GetFirstEliteBattleChapterData();
		CSInterfaceElite elite = OpenElite();
		Assert.True(Scene.RunUntil(() => elite.m_Rival != null), Scene.Log.ToString());
		Assert.True(elite.m_Rival.m_IsNPC);
		CSElite_PlayerData rival = elite.m_Rival;
		// The avatar models are engine assets: the code's own naked mode leaves the rival's parts bare.
		CSDataCenter.s_instance.m_BrokenToNaked = true;
		elite.ClickFight();
		Assert.True(Scene.RunUntil(() => CSUIsManager.s_FrontList.Contains("InterfaceElite")), Scene.Log.ToString());
		Assert.Same(first, CSGameManager.s_ChapterData);
		Assert.Same(rival, first.m_ElitePlayerInfo);
		Assert.Same(first.m_EliteNpcInfo, CSGameManager.s_FightingNpcInfo);
		Fight();
		// The won fight's report, as CSGameManager.SendReportEliteChapter sends it.
		ReportEliteBattleC2S.Send(first.m_AttachID - 1, CSDataCenter.m_PKRoleInfo.RoleID, 80, 30, 0, 40);
		Assert.True(Scene.RunUntil(() => CSDataCenter.m_PKHallRoad.ChapterLevel_EliteBattle == first.m_ID + 1), Scene.Log.ToString());
		Assert.Equal(stored.Coin[0], CSDataCenter.m_PKHallRoad.Coin_General);

		elite = OpenElite();
		Assert.True(Scene.RunUntil(() => elite.m_Rival != null), Scene.Log.ToString());
		Assert.NotEqual(rival.m_RoleName, elite.m_Rival.m_RoleName);
		elite.ClickReset();
		CSMessageChoose.s_instance.ClickOK();
		Assert.True(Scene.RunUntil(() => elite.m_Rival != null && elite.m_Rival.m_RoleName == rival.m_RoleName), Scene.Log.ToString());
		Assert.Equal(0, stored.EliteProgress);
		Assert.Equal(first.m_ID, CSDataCenter.m_PKHallRoad.ChapterLevel_EliteBattle);
		Assert.Equal(10, stored.Coin[1]);
		Assert.Equal(stored.Coin[1], CSDataCenter.m_PKHallRoad.Coin_Virtual);
		Assert.Equal(stored.EbReTimes, CSDatabase.instance.GetCost(CSDatabase.CostType.EliteBattleReset).m_Times);
		Assert.Equal(stored.CurrentRole.EliteHp, CSDataCenter.m_PKRoleInfo.EliteHP);

		elite.ClickReset();
		Scene.RunUntil(() => false, 30);
		Assert.Equal(1, stored.EbReTimes);
		Assert.Equal(10, stored.Coin[1]);
	}

	// The elite screen as the lobby's elite button loads it, with the basic info bar and the
	// confirm panel beside it.
	static CSInterfaceElite OpenElite()
	{
		Scene.Add<CSInterfaceBasicInfo>();
		Scene.Add<CSMessageChoose>();
		CSInterfaceElite elite = Scene.Add<CSInterfaceElite>();
		EngineLoop.Step();
		return elite;
	}

	// The assassin run: its section is read, played from the fight screen, the won report moves
	// on to the next section with its rewards, and the rank list holds the player.
	[Fact]
	public void AssassinSectionIsPlayedReportedAndRanked()
	{
		GameServer.Player stored = LogIn("boxer65");
		bool loaded = false;
		CSDataCenter.s_instance.LoadAssassinInfo(() => loaded = true);
		Assert.True(Scene.RunUntil(() => loaded), Scene.Log.ToString());
		Assert.Equal(8001010, CSDataCenter.s_instance.m_NowAsnChapter);

		// What the assassin screen's battle button (CSInterfaceAsnBattleBtn.LoadBody) hands the fight.
		CSGameManager.s_ChapterData = CSDatabase.instance.GetChapterInfoById(CSDataCenter.s_instance.m_NowAsnChapter);
		Fight();
		Assert.Equal("8001010", stored.PlayingChapter);
		int coins = CSDataCenter.m_PKHallRoad.Coin_General;
		// The won fight's report, as CSGameManager.SendReportAssassinChapter sends it.
		reportAssassinChapterC2S.Send(new ArrayList { 1, 1, 1 }, CSGlobalScript.s_SendPacketRate(), true, 0, 0, 0, 0, 0, 0, 3, 0, 0, 0);
		Assert.True(Scene.RunUntil(() => CSDataCenter.s_instance.m_NowAsnChapter == 8001020), Scene.Log.ToString());
		Assert.Equal(1, CSDataCenter.s_instance.m_NowAsnProgress);
		Assert.Equal(stored.Coin[0], CSDataCenter.m_PKHallRoad.Coin_General);
		Assert.Equal(stored.ItemCount("0201004"), CSDatabase.instance.GetItemAmount("0201004"));
		Assert.Equal(stored.ApTime / 1000, CSDataCenter.m_PKHallRoad.APLastAddTime);

		CSInterfaceAsnHeroRankButton rank = Scene.Add<CSInterfaceAsnHeroRankButton>();
		EngineLoop.Step();
		rank.LoadRankList(1);
		Assert.True(Scene.RunUntil(() => rank.m_RankArray.Count > 0), Scene.Log.ToString());
		Assert.Equal(stored.Auid, ((CSAssassin_RankData)rank.m_RankArray[0]).m_UserUID);
	}
}
