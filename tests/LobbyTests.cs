using System;
using UnityEngine;
using Xunit;

// Job 4: lobby load (the CSLoadingPlayer chain of 13 requests) and the lobby.
public class LobbyTests
{
	// What the login hands over to: CSLoadingPlayer (its prefab holds it, and the "CharManager"
	// prefab it loads holds CSCharManager with the enemy's and the player's body) asks the server its
	// 13 questions in turn, builds the player's body and sets LoginComplete; then the lobby starts.
	[Fact]
	public void LoadingPlayerRunsItsChainAndTheLobbyStarts()
	{
		Scene.Load();
		Scene.LogIn("lobby01", "secret01");
		// The avatar models are engine assets: the code's own naked mode leaves the parts bare
		// instead of retrying a missing model without end.
		CSDataCenter.s_instance.m_BrokenToNaked = true;
		CSCharManager chars = Scene.Add<CSCharManager>();
		chars.m_CSCharControl = new[] { Scene.Add<CSCharControl>(), Scene.Add<CSCharControl>() };
		Scene.Add<CSLoadingPlayer>();
		Assert.True(Scene.RunUntil(() => CSDataCenter.s_instance.LoginComplete), Scene.Log.ToString());
		Assert.Equal(GameServer.Ids.TodayOpenChapters.Length, CSDataCenter.s_instance.m_OpenChapter.Count);
		Assert.Equal(GameServer.Ids.SignInRewards.Length, CSDataCenter.s_instance.m_SignInReward.Count);
		Assert.NotEmpty(CSDataCenter.m_PKHallRoad.ChapterLevel_Status);
		foreach (GameServer.Mail mail in Scene.Server.World.Accounts["lobby01"].Player.Mails)
			Assert.NotNull(CSDataCenter.s_instance.GetMail(mail.Serial));

		int logged = Scene.Log.Length;
		CSInterfaceLobby lobby = Scene.Add<CSInterfaceLobby>();
		Scene.RunUntil(() => false, 60);
		Assert.Same(lobby, CSInterfaceLobby.s_instance);
		Assert.DoesNotContain("Exception", Scene.Log.ToString(logged, Scene.Log.Length - logged));
	}

	// The boxing hall's folding stool and mouthguard supply buttons each open their own list (which
	// stops at its first row, prefab content).
	[Fact]
	public void SupplyButtonsOpenTheirOwnList()
	{
		Scene.Load();
		Scene.LogIn("lobby02", "secret01");
		Scene.Add<CSUILogisticsMenu>();
		CSUILogisticsItemList list = Scene.Add<CSUILogisticsItemList>();
		CSBoxingHallButton button = Scene.Add<CSBoxingHallButton>();
		EngineLoop.Step();
		try { button.OnPanelSwitch(CSBoxingHallButton.BOXINGHALLBUTTONTYPE.SUPPLY_CAMPSTOOL); } catch (NullReferenceException) { }
		Assert.Equal(CSDatabase.LogisticsType.FoldingStool, list.logisticsType);
		try { button.OnPanelSwitch(CSBoxingHallButton.BOXINGHALLBUTTONTYPE.SUPPLY_GUARD); } catch (NullReferenceException) { }
		Assert.Equal(CSDatabase.LogisticsType.Mouthguard, list.logisticsType);
	}
}
