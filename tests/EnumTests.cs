using System;
using System.Collections;
using System.Linq;
using Xunit;

// Jobs 12 and 16: the enums whose numbers come from a data table or the server, where those jobs rest
// on them: CSRoleInteractiveType/Loc (role_interactive_info), ActivityType (Local/ActivityType
// and the server's activity type), TutorialType (names = TutorialAndLock IDs) and TutorialAndLockType.
public class EnumTests
{
	[Fact]
	public void RoleReactionsShowAtTheLocTheirRowGives()
	{
		Scene.Load();
		Scene.LogIn("enums01", "secret01");
		CSDataCenter center = CSDataCenter.s_instance;
		// With nothing queued the lobby picks an IdleLobby row and the gym (hall road) an IdleHallRoad row.
		Assert.Equal("Lobby", center.GetRoleInteractiveData(CSRoleInteractiveLoc.Lobby).m_Text_2);
		Assert.Equal("Gym", center.GetRoleInteractiveData(CSRoleInteractiveLoc.HallRoad).m_Text_2);
		// The level-up summary adds its reaction with Loc Null: it goes where its row says, the gym.
		Scene.Add<CSMessageLevelUp>().OnMessageDisplay(CSDataCenter.m_PKHallRoad.AP, 1, 2, null);
		Assert.Equal("LevelUp", center.GetRoleInteractiveData(CSRoleInteractiveLoc.HallRoad).m_Text_1);
		Assert.Equal("Idle", center.GetRoleInteractiveData(CSRoleInteractiveLoc.Lobby).m_Text_1);
	}

	[Fact]
	public void ActivityKindsAreTheTableIdsAndTheServerTypes()
	{
		Scene.Load();
		Scene.LogIn("enums02", "secret01");
		// Every kind has its row under its own number, and the row's Type column names that kind.
		foreach (ActivityType type in Enum.GetValues(typeof(ActivityType)))
			if (type != ActivityType.None)
				Assert.Equal(type, CSDatabase.instance.GetActivityTypeData(type).m_Type);
		// The server's numbered families fold onto the kinds the screens compare with.
		Assert.Equal(ActivityType.Rank_ExchangeOne, (ActivityType)CSDatabase.OriginalTypeToType(417));
		Assert.Equal(ActivityType.Assassin, (ActivityType)CSDatabase.OriginalTypeToType(523));
		Assert.Equal(ActivityType.Rank_Acc, (ActivityType)CSDatabase.OriginalTypeToType(689));
		Assert.Equal(ActivityType.Rank_ManyExchangeOne, (ActivityType)CSDatabase.OriginalTypeToType(1012));
		// The server's daily gift (type 13) is the one-tier sign-in kind.
		bool loaded = false;
		CSDataCenter.s_instance.GetActivityDataFromServer(() => loaded = true);
		Assert.True(Scene.RunUntil(() => loaded), Scene.Log.ToString());
		CSActivityData gift = CSDataCenter.s_instance.GetActivityDataByType(ActivityType.TimeSign);
		Assert.NotNull(gift);
		Assert.Single(gift.m_Reward);
	}

	[Fact]
	public void LevelUpQueuesItsUnlocksButNotAFinishedTutorial()
	{
		Scene.Load();
		Scene.LogIn("enums03", "secret01");
		// The settings row's ShowTutorial and LockSystem switches.
		CSSceneManager.s_instance.m_ShowTutorial = true;
		CSSceneManager.s_instance.m_LockSystem = true;
		// A level row (type 2): the arena opens at level 3.
		Assert.True(CSDatabase.instance.GetLockResult(CSDatabase.LockType.PVP));
		// With the training-skill tutorial done, the level-up to 3 (as a fight report sets it) queues the
		// unlocks of levels 2 and 3 except the one named like that tutorial.
		CSTutorialManager.Instance.TutorialEndOther(TutorialType.TrainSkill);
		CSDataCenter.m_PKHallRoad.LV = 3;
		ArrayList queued = CSTutorialUnlock.s_GetWaitList();
		Assert.Equal(new[] { "PVP", "Skill2" }, queued.Cast<string>().OrderBy(s => s, StringComparer.Ordinal));
		Assert.False(CSDatabase.instance.GetLockResult(CSDatabase.LockType.PVP));
	}
}
