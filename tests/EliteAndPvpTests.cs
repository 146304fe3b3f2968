using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Job 6: elite battle, PvP (opponents, battle, records, leaderboard, times, cooldown, role AI), assassin mode.
public class EliteAndPvpTests
{
	// Logs in (BattleTests.LogIn) and completes the two fighters of the "CharManager" prefab as the
	// fight reads them: each state manager's Animator beside it (Awake takes it from its own object,
	// and so do the state scripts its Start adds), the fighter's own CSCharControl, its AI command's
	// type as a prefab holds a string (empty, never null), and its side and opponent. Their Start
	// sets the last two after it loads the dizzy effect, a prefab that is not here: its callback,
	// handed null, stops that Start.
	static GameServer.Player LogIn(string account, System.Action<GameServer.Player> change = null)
	{
		GameServer.Player stored = BattleTests.LogIn(account, change);
		CSCharManager chars = CSCharManager.instance;
		for (int i = 0; i < 2; i++)
		{
			CSRoleStateManager side = chars.m_StateManager[i];
			side.m_Animator = side.gameObject.AddComponent<Animator>();
			side.m_CSCharControl = chars.m_CSCharControl[i];
			side.m_AICommand.m_NPCType = string.Empty;
			side.m_OpponentRole = chars.m_StateManager[1 - i];
		}
		chars.m_StateManager[0].m_RoleType = ROLE_TYPE.ENEMY;
		return stored;
	}

	// A serialized field of a screen or row, which its prefab would fill.
	static FieldInfo Field(object o, string name)
	{
		return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
	}

	// A prefab (an engine asset): the object kept out of the running scene.
	static GameObject Asset(GameObject prefab)
	{
		GameObject assets = new GameObject("assets");
		assets.SetActive(false);
		prefab.transform.parent = assets.transform;
		return prefab;
	}

	// A part of a screen or row that it reaches into, made as Scene.Add makes a screen.
	static T Part<T>(Component owner) where T : MonoBehaviour
	{
		T part = Scene.Add<T>();
		part.transform.parent = owner.transform;
		return part;
	}

	// A row prefab that a list is built from: the row's component made as Scene.Add makes a screen.
	static T Row<T>() where T : MonoBehaviour
	{
		return Asset(Scene.Add<T>().gameObject).GetComponent<T>();
	}

	// The fight screen's fight button, then the Game scene: its manager (whose Start sets the
	// fighters up and starts the fight) beside the fight-info panel of the boot's FavoriteManager
	// prefab, and the fight's screen (InterfaceGame) with a KO count and heart per side and its
	// banner texts, whose end sends the report.
	static CSGameManager Fight()
	{
		CSInterfaceFighting fighting = Scene.Add<CSInterfaceFighting>();
		EngineLoop.Step();
		fighting.ClickFightManual();
		Assert.True(Scene.RunUntil(() => fighting == null && CSUIsManager.s_CurrentScene == "Game"), Scene.Log.ToString());
		Scene.Add<CSFavorite_FightInfo>();
		CSGameManager game = Scene.Add<CSGameManager>();
		EngineLoop.Step();
		Assert.Equal(CSGameManager.GAMESTATE.GAMESTART, CSGameManager.s_GameState);
		CSInterfaceGame screen = Scene.Add<CSInterfaceGame>();
		Field(screen, "m_KOCount").SetValue(screen, new[] { Part<UILabel>(screen), Part<UILabel>(screen) });
		Field(screen, "m_KOHeart").SetValue(screen, new[] { Part<UISprite>(screen), Part<UISprite>(screen) });
		Field(screen, "m_GameText").SetValue(screen, Part<CSInterfaceGameText>(screen));
		EngineLoop.Step();
		return game;
	}

	// The fight's end as its last knockdown brings it: the enemy, down as often as its KO count
	// allows (the count the hit frames raise), loses and the player wins; the win state's TKO banner
	// ends in the manager's report of the fight.
	static void Win(CSGameManager game)
	{
		game.m_RoleEnemy.m_RoleData.IndexTKO = (int)game.m_RoleEnemy.m_RoleData.Skill_KOCount;
		game.m_RoleEnemy.ChangeState(ROLE_STATE.LOSE);
		game.m_RolePlayer.ChangeState(ROLE_STATE.WIN);
	}

	// The same end with the player's side down: the player loses and the enemy wins.
	static void Lose(CSGameManager game)
	{
		game.m_RolePlayer.m_RoleData.IndexTKO = (int)game.m_RolePlayer.m_RoleData.Skill_KOCount;
		game.m_RolePlayer.ChangeState(ROLE_STATE.LOSE);
		game.m_RoleEnemy.ChangeState(ROLE_STATE.WIN);
	}

	// The PvP screen as its prefab holds it: three opponent cards, each pointing back at the screen
	// (the blank screen Scene.Add gives a card goes first), and the reward row the rank's rewards are
	// listed from, whose item icon is a CSItemObject made the same way. Until a contestant is set the
	// screens mark the role button with the prompt effect of the first scene's CSPromptManager, a
	// prefab: a blank object. Returns the cards.
	static CSInterfacePVP_OpponentItem[] PvpScreen()
	{
		CSPromptManager prompts = Object.FindObjectOfType<CSPromptManager>();
		Field(prompts, "m_Effect").SetValue(prompts, Asset(new GameObject("PromptEffect")));
		CSInterfacePVP_OpponentItem[] cards = { Scene.Add<CSInterfacePVP_OpponentItem>(), Scene.Add<CSInterfacePVP_OpponentItem>(), Scene.Add<CSInterfacePVP_OpponentItem>() };
		foreach (CSInterfacePVP_OpponentItem card in cards)
		{
			GameObject blank = card.GetComponentInChildren<CSInterfacePVP>().gameObject;
			blank.SetActive(false);
			Object.Destroy(blank);
		}
		EngineLoop.Step();
		CSInterfacePVP pvp = Scene.Add<CSInterfacePVP>();
		foreach (CSInterfacePVP_OpponentItem card in cards) Field(card, "m_InterfacePVP").SetValue(card, pvp);
		Field(pvp, "m_OpponentItem").SetValue(pvp, cards);
		CSInterfacePVP_RewardItem reward = Row<CSInterfacePVP_RewardItem>();
		Field(reward, "m_ItemPrefab").SetValue(reward, Row<CSItemObject>().gameObject);
		Field(pvp, "m_ItemPrefab").SetValue(pvp, reward.gameObject);
		return cards;
	}

	// The role setting screen; its row (one per role) shows the role's two skills and six worn
	// pieces, each piece a CSItemObject.
	static CSInterfacePVP_SettingRole SettingRoleScreen()
	{
		CSInterfacePVP_SettingRoleItem row = Row<CSInterfacePVP_SettingRoleItem>();
		Field(row, "m_SkillIcon").SetValue(row, new[] { Part<UISprite>(row), Part<UISprite>(row) });
		Field(row, "m_ItemObject").SetValue(row, Enumerable.Range(0, 6).Select(i => Part<CSItemObject>(row)).ToArray());
		CSInterfacePVP_SettingRole screen = Scene.Add<CSInterfacePVP_SettingRole>();
		Field(screen, "m_ItemPrefab").SetValue(screen, row.gameObject);
		return screen;
	}

	// The rows a list screen has built in its scroll view.
	static T[] Rows<T>(Component screen) where T : Component
	{
		return ((UIScrollView)Field(screen, "m_ItemScrollView").GetValue(screen)).gameObject.GetComponentsInChildren<T>();
	}

	static CSPVP_PlayerData Data(Component row)
	{
		return (CSPVP_PlayerData)Field(row, "m_Data").GetValue(row);
	}

	// The contestant is chosen on the role setting screen, which registers it; the PvP screen then
	// shows the opponents the server offers. The top one's battle button hands it to the fight, whose
	// win the Game scene's manager reports: the contestant takes its rank. The log screen lists the
	// fight and the leaderboard screen puts the contestant first, as the server keeps them.
	[Fact]
	public void PvpContestantBeatsAnOpponentAndTakesItsRank()
	{
		GameServer.Player stored = LogIn("boxer61");
		Scene.Add<CSInterfaceBasicInfo>();
		CSInterfacePVP_OpponentItem[] cards = PvpScreen();
		CSInterfacePVP_SettingRole setting = SettingRoleScreen();
		EngineLoop.Step();
		string role = CSDataCenter.m_PKRoleInfo.RoleID;
		Rows<CSInterfacePVP_SettingRoleItem>(setting).Single(r => ((PacketRoleInfo)Field(r, "m_Data").GetValue(r)).RoleID == role).ClickItem();
		Assert.True(Scene.RunUntil(() => cards.All(c => Data(c) != null)), Scene.Log.ToString());
		Assert.Equal(role, stored.PvpRole);
		Assert.Equal(role, CSDataCenter.s_instance.m_PVP_Role);
		Assert.Equal(stored.PvpRank, CSDataCenter.s_instance.m_PVP_Rank);
		Assert.Equal(stored.PvpOpponents, cards.Select(c => Data(c).m_RoleUID));
		int rank = stored.PvpRank;

		CSPVP_PlayerData foe = Data(cards[0]);
		// The avatar models are engine assets: the code's own naked mode leaves the opponent's parts bare.
		CSDataCenter.s_instance.m_BrokenToNaked = true;
		cards[0].ClickBattle();
		Assert.True(Scene.RunUntil(() => CSUIsManager.s_FrontList.Contains("InterfacePVP")), Scene.Log.ToString());
		Assert.Same(foe, CSGameManager.s_PVP_Opponent);
		CSGameManager game = Fight();
		// The fight-info panel, switched on, shows each fighter's attack and speed apart, one label each.
		CSFavorite_FightInfo info = CSFavorite_FightInfo.s_instance;
		CSFavorite_FightInfo.CSInfo[] sides = { new CSFavorite_FightInfo.CSInfo(), new CSFavorite_FightInfo.CSInfo() };
		foreach (CSFavorite_FightInfo.CSInfo side in sides)
			foreach (FieldInfo label in typeof(CSFavorite_FightInfo.CSInfo).GetFields()) label.SetValue(side, Part<UILabel>(info));
		Field(info, "m_Role").SetValue(info, sides);
		info.m_Plane.SetActive(true);
		EngineLoop.Step();
		info.m_Plane.SetActive(false);
		Assert.Equal(game.m_RolePlayer.m_RoleData.m_ATK_Jab + "", sides[0].m_atkJ.text);
		Assert.Equal(game.m_RolePlayer.m_RoleData.m_Speed_Jab + "", sides[0].m_speedJ.text);
		Assert.NotEqual(sides[0].m_speedJ.text, sides[0].m_atkJ.text);
		Assert.Equal(CSDataCenter.s_PVP_TimesMax - 1, CSDataCenter.s_instance.m_PVP_Times);
		Assert.Equal(1, stored.PvpTimes);
		Win(game);
		Assert.True(Scene.RunUntil(() => CSDataCenter.s_instance.m_PVP_Win == 1), Scene.Log.ToString());
		Assert.Equal(stored.PvpVictory, CSDataCenter.s_instance.m_PVP_Win);
		Assert.Equal(foe.m_RoleRank, CSDataCenter.s_instance.m_PVP_Rank);
		Assert.Equal(stored.PvpRank, CSDataCenter.s_instance.m_PVP_Rank);

		CSInterfacePVP_Log log = Scene.Add<CSInterfacePVP_Log>();
		Field(log, "m_ItemPrefab").SetValue(log, Row<CSInterfacePVP_LogItem>().gameObject);
		Assert.True(Scene.RunUntil(() => Rows<CSInterfacePVP_LogItem>(log).Length > 0), Scene.Log.ToString());
		CSPVP_PlayerData record = Data(Rows<CSInterfacePVP_LogItem>(log).Single());
		Assert.Equal(foe.m_RoleUID, record.m_RoleUID);
		Assert.Equal(stored.PvpRecords.Single().OpponentAuid, record.m_RoleUID);
		Assert.Equal(rank - foe.m_RoleRank, record.m_Change);
		Assert.Equal(stored.PvpRecords.Single().Variation, record.m_Change);

		CSInterfacePVP_Rank board = Scene.Add<CSInterfacePVP_Rank>();
		CSInterfacePVP_RankItem self = Part<CSInterfacePVP_RankItem>(board);
		Field(board, "m_SelfRank").SetValue(board, self);
		Field(board, "m_ItemPrefab").SetValue(board, Row<CSInterfacePVP_RankItem>().gameObject);
		Assert.True(Scene.RunUntil(() => Rows<CSInterfacePVP_RankItem>(board).Length > 0), Scene.Log.ToString());
		Assert.Equal(stored.Auid, Data(Rows<CSInterfacePVP_RankItem>(board)[0]).m_RoleUID);
		Assert.Equal(stored.PvpRank, Data(self).m_RoleRank);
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
	// hands the rival to the fight, whose win the Game scene's manager reports: the progress moves on
	// and the player's health is kept as the server keeps it. Reopened, the screen shows the next
	// stage's rival; that fight lost, the progress stays and the player's health is 0. Its reset
	// takes the vcoin price, client and server alike, and shows the first stage again; without
	// enough vcoin nothing is sent.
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
		Win(Fight());
		Assert.True(Scene.RunUntil(() => CSDataCenter.m_PKHallRoad.ChapterLevel_EliteBattle == first.m_ID + 1), Scene.Log.ToString());
		Assert.Equal(1, stored.EliteProgress);
		Assert.Equal(stored.Coin[0], CSDataCenter.m_PKHallRoad.Coin_General);
		Assert.Equal(stored.CurrentRole.EliteHp, CSDataCenter.m_PKRoleInfo.EliteHP);

		elite = OpenElite();
		Assert.True(Scene.RunUntil(() => elite.m_Rival != null), Scene.Log.ToString());
		Assert.NotEqual(rival.m_RoleName, elite.m_Rival.m_RoleName);
		elite.ClickFight();
		CSGameManager game = Fight();
		Assert.Equal(first.m_ID + 1, CSGameManager.s_ChapterData.m_ID);
		Lose(game);
		Assert.True(Scene.RunUntil(() => CSDataCenter.m_PKRoleInfo.EliteHP == 0), Scene.Log.ToString());
		Assert.Equal(stored.CurrentRole.EliteHp, CSDataCenter.m_PKRoleInfo.EliteHP);
		Assert.Equal(1, stored.EliteProgress);
		Assert.Equal(first.m_ID + 1, CSDataCenter.m_PKHallRoad.ChapterLevel_EliteBattle);

		elite = OpenElite();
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

	// The assassin run: its section is read and handed to the fight by the battle button; the Game
	// scene's manager reports the won fight, which moves on to the next section with its rewards,
	// and the rank list holds the player.
	[Fact]
	public void AssassinSectionIsPlayedReportedAndRanked()
	{
		GameServer.Player stored = LogIn("boxer65");
		bool loaded = false;
		CSDataCenter.s_instance.LoadAssassinInfo(() => loaded = true);
		Assert.True(Scene.RunUntil(() => loaded), Scene.Log.ToString());
		Assert.Equal(8001010, CSDataCenter.s_instance.m_NowAsnChapter);

		// The assassin screen's battle button hands the section's chapter and rival to the fight.
		CSDataCenter.s_instance.m_BrokenToNaked = true;
		Scene.Add<CSInterfaceAsnBattleBtn>().ShowStoryEnd();
		Assert.True(Scene.RunUntil(() => CSUIsManager.s_FrontList.Contains("InterfaceAssassin")), Scene.Log.ToString());
		Assert.Equal(8001010, CSGameManager.s_ChapterData.m_ID);
		CSGameManager game = Fight();
		Assert.Equal("8001010", stored.PlayingChapter);
		Win(game);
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
