using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Job 5: chapter battle.
public class BattleTests
{
	// Logs in with an account and character the server already holds, first changed by change
	// (the server's state of the player, as a past day left it). The character manager and the
	// mission notice panel (a boot panel) are there as after the lobby loading.
	internal static GameServer.Player LogIn(string account, System.Action<GameServer.Player> change = null)
	{
		Scene.Load();
		GameServer.Player stored = Scene.Held(account, change);
		Scene.LogIn(account, "secret01", false);
		CharManager();
		return stored;
	}

	// The "CharManager" prefab that the lobby loading (CSLoadingPlayer) puts under the scene manager:
	// the two fighters' controls and state managers (slot 0 the enemy, 1 the player), the two
	// animator controllers (0 lobby, 1 fight) and the root's Rigidbody that OnCharMotion holds still.
	internal static CSCharManager CharManager()
	{
		CSCharManager chars = Scene.Add<CSCharManager>("CharManager");
		CSCharControl enemy = Scene.Add<CSCharControl>("Enemy"), player = Scene.Add<CSCharControl>("Player");
		enemy.m_RoleType = ROLE_TYPE.ENEMY;
		chars.m_CSCharControl = new[] { enemy, player };
		chars.m_StateManager = new CSRoleStateManager[] { Scene.Add<CSEnemyStateManager>(), Scene.Add<CSPlayerStateManager>() };
		chars.m_animatorController = new[] { chars.m_animatorController[0], new RuntimeAnimatorController() };
		foreach (Component c in new Component[] { enemy, player, chars.m_StateManager[0], chars.m_StateManager[1] })
			c.transform.parent = chars.transform;
		chars.gameObject.AddComponent<Rigidbody>();
		chars.transform.parent = CSSceneManager.s_instance.transform;
		return chars;
	}

	// A chapter chosen on the map (whose LoadBody hands the battle its chapter; the enemy's body needs
	// the avatar models) is started from the fight screen, the Game scene loads, and the won fight's
	// report brings its rewards into the data center and the item table.
	[Fact]
	public void ChapterIsPlayedAndItsWinRewarded()
	{
		GameServer.Player stored = LogIn("fighter01");
		CSGameManager.s_ChapterData = CSDatabase.instance.GetChapterInfoById(1001010);
		CSInterfaceFighting fighting = Scene.Add<CSInterfaceFighting>();
		EngineLoop.Step();
		int ap = CSDataCenter.m_PKHallRoad.AP;
		fighting.ClickFightManual();
		Assert.True(Scene.RunUntil(() => CSUIsManager.s_CurrentScene == "Game"), Scene.Log.ToString());
		Assert.Equal("1001010", stored.PlayingChapter);
		Assert.Equal(ap - CSGameManager.s_ChapterData.m_AP_Fail, CSDataCenter.m_PKHallRoad.AP);

		// The Game scene's manager reports the won fight with the evaluation its Evaluate gives.
		CSGameManager game = Scene.Add<CSGameManager>();
		EngineLoop.Step();
		game.m_GameEvaluate = new List<int> { 1, 2, 1 };
		game.SendReportChapter(game.m_GameEvaluate);
		Assert.True(Scene.RunUntil(() => CSDataCenter.m_PKHallRoad.ChapterLevel_General == 1001020), Scene.Log.ToString());
		Assert.Null(stored.PlayingChapter);
		Assert.Equal(stored.Coin[0], CSDataCenter.m_PKHallRoad.Coin_General);
		Assert.Equal(stored.Items["0201001"], CSDatabase.instance.GetItemAmount("0201001"));
		Assert.Equal(stored.Ap, CSDataCenter.m_PKHallRoad.AP);
		Assert.Equal(stored.Exp, CSDataCenter.m_PKHallRoad.Exp);
		Assert.Equal(new List<int> { 1, 2, 1 }, CSGameManager.s_ChapterData.m_Evaluate);
	}

	// A chapter beyond the player's progress is refused: no battle scene, no AP taken.
	[Fact]
	public void ChapterBeyondProgressIsRefused()
	{
		GameServer.Player stored = LogIn("fighter02");
		CSGameManager.s_ChapterData = CSDatabase.instance.GetChapterInfoById(1002010);
		CSInterfaceFighting fighting = Scene.Add<CSInterfaceFighting>();
		EngineLoop.Step();
		int ap = CSDataCenter.m_PKHallRoad.AP, error = -1;
		System.Action<int, bool> onPlay = (e, pass) => error = e;
		PlayChapterS2C.onRespond += onPlay;
		try
		{
			fighting.ClickFightManual();
			Assert.True(Scene.RunUntil(() => error >= 0), Scene.Log.ToString());
		}
		finally { PlayChapterS2C.onRespond -= onPlay; }
		Scene.RunUntil(() => false, 30);
		Assert.NotEqual(0, error);
		Assert.NotEqual("Game", CSUIsManager.s_CurrentScene);
		Assert.Equal(ap, CSDataCenter.m_PKHallRoad.AP);
		Assert.Null(stored.PlayingChapter);
	}

	// Sweep and restart: the chapter screen (CSInterfaceMapInfo) that sends them opens a chapter by
	// building its enemy's body, which needs the avatar models, so their packets are sent here as
	// its sweep and reset buttons send them. A passed chapter is swept with pass tickets and AP,
	// refused once the tickets run out; a reset takes the tiered vcoin price.
	[Fact]
	public void SweepTakesTicketsAndApAndRestartItsPrice()
	{
		GameServer.Player stored = LogIn("fighter03", p => { p.Chapters["1001010"] = new GameServer.ChapterRecord { Score = new[] { 1, 2, 1 } }; p.Items["0201005"] = 2; });
		CSDatabase.ChapterInfo chapter = CSDatabase.instance.GetChapterInfoById(1001010);
		Assert.Equal(new List<int> { 1, 2, 1 }, chapter.m_Evaluate);
		int error = -1, ap = CSDataCenter.m_PKHallRoad.AP;
		CSRespondData.StraightAheadChapterResult swept = null;
		System.Action<int, CSRespondData.StraightAheadChapterResult> onSweep = (e, r) => { error = e; swept = r; };
		StraightAheadChapterS2C.onRespond += onSweep;
		try
		{
			StraightAheadChapterC2S.Send("1001010", 1, 2, CSGlobalScript.s_SendPacketRate());
			Assert.True(Scene.RunUntil(() => error >= 0), Scene.Log.ToString());
			Assert.Equal(0, error);
			Assert.Equal(ap - 2 * chapter.m_AP_Need, swept.ap);
			Assert.Equal(stored.Ap, swept.ap);
			Assert.Equal(0, stored.ItemCount("0201005"));
			ap = stored.Ap;
			error = -1;
			StraightAheadChapterC2S.Send("1001010", 1, 1, CSGlobalScript.s_SendPacketRate());
			Assert.True(Scene.RunUntil(() => error >= 0), Scene.Log.ToString());
			Assert.NotEqual(0, error);
			Assert.Equal(ap, stored.Ap);
		}
		finally { StraightAheadChapterS2C.onRespond -= onSweep; }

		CSRespondData.RestartChapter reset = null;
		System.Action<int, CSRespondData.RestartChapter> onReset = (e, r) => reset = r;
		RestartChapterS2C.onRespond += onReset;
		try
		{
			int vcoin = stored.Coin[1];
			RestartChapterC2S.Send("1001011");
			Assert.True(Scene.RunUntil(() => reset != null), Scene.Log.ToString());
			Assert.Equal(CSDatabase.instance.GetCostDataByIndex(CSDatabase.CostType.ResetLevel, 0).m_Cost, reset.coin);
			Assert.Equal(CSDatabase.instance.GetCostDataByIndex(CSDatabase.CostType.ResetLevel, 1).m_Cost, reset.next_coin);
			Assert.Equal(vcoin - reset.coin, stored.Coin[1]);
		}
		finally { RestartChapterS2C.onRespond -= onReset; }
	}

	// The fight itself runs on the fighters' animation events (hit and finish frames of the clips,
	// engine assets), so the grading of its result (CSGameManager.Evaluate, the marks the report
	// sends and the sweep rests on) is fed the counts those frames would raise: a clean, quick win
	// gets the best marks, a low-health one a worse life mark, and a player knocked out as often as
	// the KO count allows gets none.
	[Fact]
	public void FightIsGradedFromItsCounts()
	{
		LogIn("fighter04");
		CSGameManager.s_ChapterData = CSDatabase.instance.GetChapterInfoById(1001010);
		CSGameManager game = Scene.Add<CSGameManager>();
		EngineLoop.Step();
		CSRoleFightInfo player = Fighter(ROLE_TYPE.PLAYER), enemy = Fighter(ROLE_TYPE.ENEMY);
		game.m_RoleFightInfo[ROLE_TYPE.PLAYER] = player;
		game.m_RoleFightInfo[ROLE_TYPE.ENEMY] = enemy;
		player.IndexAttackTotal = 10;
		player.IndexAttackTotalSuccess = 9;
		game.m_RoundTime = 40;
		game.Evaluate();
		Assert.Equal(new List<int> { 1, 1, 1 }, game.m_GameEvaluate);

		player.Blood = player.m_BloodLimit / 4;
		game.Evaluate();
		Assert.Equal(new List<int> { 1, 4, 1 }, game.m_GameEvaluate);

		player.IndexTKO = (int)player.Skill_KOCount;
		game.Evaluate();
		Assert.Equal(new List<int> { 0, 0, 0 }, game.m_GameEvaluate);
	}

	// A fighter's fight info as CSRoleStateManager.init sets it up.
	static CSRoleFightInfo Fighter(ROLE_TYPE side)
	{
		CSRoleFightInfo info = new CSRoleFightInfo { RoleType = side, m_BloodLimit = 400, m_DurableLimit = 400 };
		info.Init(Scene.Add<CSFaceManager>(), Scene.Add<CSCharControl>());
		info.Durable = info.m_BloodLimit;
		info.Blood = info.m_BloodLimit;
		return info;
	}
}
