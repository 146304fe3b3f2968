using System.Collections.Generic;
using System.Reflection;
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

	// The chapter screen (CSInterfaceMapInfo) as its prefab holds it: the sweep's reward panel
	// (CSMapReward, whose item rows are CSItemObjects) and a star sprite for each of the three marks;
	// and the confirm it raises. The map opens it for a chapter (OnOpenInformation), which builds the
	// chapter's enemy body: the avatar models are engine assets, and the code's own naked mode leaves
	// the parts bare instead of retrying a missing model without end.
	static CSInterfaceMapInfo ChapterScreen(out CSMessageChoose confirm)
	{
		CSDataCenter.s_instance.m_BrokenToNaked = true;
		confirm = Scene.Add<CSMessageChoose>();
		CSInterfaceMapInfo screen = Scene.Add<CSInterfaceMapInfo>();
		CSMapReward reward = Scene.Add<CSMapReward>();
		Serialized(reward, "m_ItemPrefab", Scene.Add<CSItemObject>().gameObject);
		Serialized(screen, "m_MapReward", reward);
		Serialized(screen, "m_LevelEvaluate", new[] { Scene.Add<UISprite>(), Scene.Add<UISprite>(), Scene.Add<UISprite>() });
		EngineLoop.Step();
		return screen;
	}

	static void Serialized(object component, string field, object value)
	{
		component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);
	}

	// Sweep and restart through the chapter screen's buttons. A passed chapter is swept with pass
	// tickets and AP, as many runs as both allow; once the tickets run out a sweep is refused before
	// anything is sent. An elite chapter whose plays of the day are used offers a reset at its begin
	// button, whose OK takes the first tier's vcoin price and gives the plays back.
	[Fact]
	public void SweepTakesTicketsAndApAndRestartItsPrice()
	{
		GameServer.Player stored = LogIn("fighter03", p =>
		{
			p.Chapters["1001010"] = new GameServer.ChapterRecord { Score = new[] { 1, 2, 1 } };
			p.Chapters["1001011"] = new GameServer.ChapterRecord { Score = new[] { 1, 2, 1 }, Times = 3 };
			p.Items["0201005"] = 2;
		});
		CSDatabase.ChapterInfo chapter = CSDatabase.instance.GetChapterInfoById(1001010);
		Assert.Equal(new List<int> { 1, 2, 1 }, chapter.m_Evaluate);
		CSInterfaceMapInfo screen = ChapterScreen(out CSMessageChoose confirm);
		screen.OnOpenInformation(CSInterfaceMapInfo.InfoType.Normal, chapter);
		CSDatabase.ItemInfo ticket = CSDatabase.instance.GetPassTicket();
		int ap = CSDataCenter.m_PKHallRoad.AP, exp = CSDataCenter.m_PKHallRoad.Exp;
		screen.OnStraightCountClick();
		Assert.True(Scene.RunUntil(() => ticket.Amount == 0), Scene.Log.ToString());
		Assert.Equal(0, stored.ItemCount("0201005"));
		Assert.Equal(ap - 2 * chapter.m_AP_Need, CSDataCenter.m_PKHallRoad.AP);
		Assert.Equal(stored.Ap, CSDataCenter.m_PKHallRoad.AP);
		Assert.Equal(exp + 2 * chapter.m_Exp_Hallroad, CSDataCenter.m_PKHallRoad.Exp);
		Assert.Equal(stored.Exp, CSDataCenter.m_PKHallRoad.Exp);
		Assert.Equal(stored.Coin[0], CSDataCenter.m_PKHallRoad.Coin_General);
		Assert.Equal(stored.Items["0201001"], CSDatabase.instance.GetItemAmount("0201001"));
		Assert.Equal(2, chapter.m_DayAccTimes);

		ap = stored.Ap;
		screen.OnStraightClick();
		Scene.RunUntil(() => false, 30);
		Assert.Equal(Localization.Get("Message_NotEnough").Replace("##", ticket.m_name), CSMessageDisplay.s_instance.m_Message.text);
		Assert.Equal(ap, stored.Ap);
		Assert.Equal(ap, CSDataCenter.m_PKHallRoad.AP);
		Assert.Equal(2, chapter.m_DayAccTimes);

		CSDatabase.ChapterInfo elite = CSDatabase.instance.GetChapterInfoById(1001011);
		Assert.Equal(elite.m_Times, elite.m_DayAccTimes);
		screen.OnOpenInformation(CSInterfaceMapInfo.InfoType.Normal, elite);
		int vcoin = CSDataCenter.m_PKHallRoad.Coin_Virtual;
		screen.OnBeginClick();
		confirm.ClickOK();
		Assert.True(Scene.RunUntil(() => elite.m_DayResetTimes == 1), Scene.Log.ToString());
		Assert.Equal(0, elite.m_DayAccTimes);
		Assert.Equal(0, stored.Chapters["1001011"].Times);
		Assert.Equal(1, stored.Chapters["1001011"].RefreshTimes);
		Assert.Equal(vcoin - CSDatabase.instance.GetCostDataByIndex(CSDatabase.CostType.ResetLevel, 0).m_Cost, CSDataCenter.m_PKHallRoad.Coin_Virtual);
		Assert.Equal(stored.Coin[1], CSDataCenter.m_PKHallRoad.Coin_Virtual);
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
