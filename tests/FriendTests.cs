using System.Linq;
using UnityEngine;
using Xunit;

// Job 13: friends - list, add, answer, give and receive, find, random, delete, info.
public class FriendTests
{
	// A player as the server holds it (the client runs one account at a time).
	static GameServer.Player Me(string account)
	{
		return Scene.Server.World.Accounts[account].Player;
	}

	static void Fetch(System.Action<System.Action> request)
	{
		bool back = false;
		request(() => back = true);
		Assert.True(Scene.RunUntil(() => back), Scene.Log.ToString());
	}

	static bool Waiting { get { return CSMessageWaitServer.s_instance.m_Panel.gameObject.activeSelf; } }

	// The friend screen; its rows come from the pool's prefab, here a row component made the same
	// way as the screen (the prefab itself is an engine asset).
	static CSInterfaceFriend Screen()
	{
		Scene.Add<CSCharManager>();   // the friend info panel turns the enemy model
		CSInterfaceFriend screen = Scene.Add<CSInterfaceFriend>();
		EngineLoop.Step();
		CSInterfaceFriendItem row = Scene.Add<CSInterfaceFriendItem>();
		GameObject assets = new GameObject("assets");   // a prefab is not in the running scene
		assets.SetActive(false);
		row.transform.parent = assets.transform;
		screen.GetComponent<CSItemPool>().SetItemPrefab(row.gameObject, true);
		return screen;
	}

	static CSInterfaceFriendItem Row(CSInterfaceFriend screen, string auid)
	{
		return screen.GetComponentsInChildren<CSInterfaceFriendItem>(true).Where(r => r.m_Data != null && r.m_Data.m_UID == auid && r.transform.parent.name != "PoolObject").LastOrDefault();
	}

	[Fact]
	public void PlayerIsFoundAndAskedAndARequestIsAcceptedAndViewed()
	{
		Scene.Load();
		GameServer.Player rival = Scene.Held("rival01", null, "Rival", "1100002");
		GameServer.Player fan = Scene.Held("fan01", null, "Fan", "1100002");
		Scene.LogIn("friend01", "secret01");
		GameServer.Player me = Me("friend01");
		me.FriendAsks.Add(fan.Auid);   // the fan asked before this login
		CSInterfaceFriend screen = Screen();
		Fetch(CSDataCenter.s_instance.GetFriendDataFromServer);
		Fetch(CSDataCenter.s_instance.GetFriendRequestDataFromServer);
		Assert.Equal(0, CSDataCenter.s_instance.GetFriendCount());
		Assert.Equal(new[] { fan.Auid }, CSDataCenter.s_instance.GetFriendRequestData().Keys);

		// find by name, then ask
		screen.m_SearchInput.value = "Riv";
		screen.ClickSearch();
		Assert.True(Scene.RunUntil(() => Row(screen, rival.Auid) != null), Scene.Log.ToString());
		Row(screen, rival.Auid).ClickInvite();
		Assert.True(Scene.RunUntil(() => rival.FriendAsks.Contains(me.Auid)), Scene.Log.ToString());

		// the request list, then accept
		screen.ShowRequest();
		Row(screen, fan.Auid).ClickAccepted();
		Assert.True(Scene.RunUntil(() => CSDataCenter.s_instance.GetFriendByID(fan.Auid) != null), Scene.Log.ToString());
		Assert.Empty(CSDataCenter.s_instance.GetFriendRequestData());
		Assert.Contains(fan.Auid, me.Friends);
		Assert.Contains(me.Auid, fan.Friends);
		CSFriendData friend = CSDataCenter.s_instance.GetFriendByID(fan.Auid);
		Assert.Equal("Fan", friend.m_Name);

		// the new friend's outfit (the info panel itself is prefab content)
		screen.DoView(friend, Row(screen, fan.Auid));
		Assert.True(Scene.RunUntil(() => friend.m_Equip.Count == 6), Scene.Log.ToString());
		Assert.Equal(fan.CurrentRole.EquipIn[2], friend.m_Equip[2].m_ID);   // gloves
		Assert.Equal(fan.LastUse, friend.m_RoleIcon);
	}

	[Fact]
	public void ApIsGivenAndReceivedAndTheFriendDeleted()
	{
		Scene.Load();
		GameServer.Player rival = Scene.Held("rival02", null, "Rival", "1100002");
		Scene.LogIn("friend02", "secret01");
		GameServer.Player me = Me("friend02");
		me.Friends.Add(rival.Auid);
		rival.Friends.Add(me.Auid);
		me.GiftsFrom.Add(rival.Auid);   // the rival gave AP before this login
		CSInterfaceFriend screen = Screen();
		Fetch(CSDataCenter.s_instance.GetFriendDataFromServer);
		CSFriendData friend = CSDataCenter.s_instance.GetFriendByID(rival.Auid);
		Assert.Equal(CSFriendData.GetState.CanGet, friend.m_GetState);
		Assert.Equal(CSFriendData.GiveState.CanGive, friend.m_GiveState);
		screen.ReShow();

		screen.ClickGiveAllAp();
		Assert.True(Scene.RunUntil(() => friend.m_GiveState == CSFriendData.GiveState.CanNotGive), Scene.Log.ToString());
		Assert.Contains(me.Auid, rival.GiftsFrom);

		PacketHallRoad mine = CSDataCenter.m_PKHallRoad;
		int ap = mine.AP;
		screen.ClickGetAllAp();
		Assert.True(Scene.RunUntil(() => friend.m_GetState == CSFriendData.GetState.HasGet), Scene.Log.ToString());
		Assert.Equal(ap + CSDataCenter.s_GetApValue, mine.AP);
		Assert.Equal(me.Ap, mine.AP);
		Assert.Equal(1, CSDataCenter.s_instance.m_GetApVale);

		// random players leave out friends and oneself
		Scene.Held("stranger02", null, "Stranger", "1100002");
		screen.ShowInvite();
		Assert.True(Scene.RunUntil(() => !Waiting), Scene.Log.ToString());
		Assert.NotNull(Row(screen, Me("stranger02").Auid));
		Assert.Null(Row(screen, me.Auid));

		screen.DoDel(friend);
		Assert.True(Scene.RunUntil(() => CSDataCenter.s_instance.GetFriendByID(rival.Auid) == null), Scene.Log.ToString());
		Assert.DoesNotContain(rival.Auid, me.Friends);
		Assert.DoesNotContain(me.Auid, rival.Friends);
	}
	[Fact]
	public void FullListAndTodaysApCapAndOwnNameAreRefusedWithoutAsking()
	{
		Scene.Load();
		GameServer.Player me = Scene.Held("friend03", null, "Boxer", "1100002");
		me.FriendTimes = CSDataCenter.s_GetApMax;   // today's AP from friends all taken
		for (int i = 0; i < 10; i++)   // a level 1 player holds 10 + 1 / 2 friends
		{
			GameServer.Player f = Scene.Held("pal03_" + i, null, "Pal " + i, "1100002");
			me.Friends.Add(f.Auid);
			f.Friends.Add(me.Auid);
		}
		string gift = me.Friends.First();
		me.GiftsFrom.Add(gift);
		GameServer.Player fan = Scene.Held("fan03", null, "Fan", "1100002");
		me.FriendAsks.Add(fan.Auid);
		Scene.LogIn("friend03", "secret01", false);
		CSInterfaceFriend screen = Screen();
		Fetch(CSDataCenter.s_instance.GetFriendDataFromServer);
		Fetch(CSDataCenter.s_instance.GetFriendRequestDataFromServer);
		UILabel message = CSMessageDisplay.s_instance.m_Message;
		int ap = CSDataCenter.m_PKHallRoad.AP;

		screen.ShowRequest();
		Row(screen, fan.Auid).ClickAccepted();
		Assert.False(Waiting);
		Assert.Equal(Localization.Get("Friend_Full"), message.text);

		screen.ReShow();
		screen.ClickGetAllAp();
		Assert.False(Waiting);
		Assert.Equal(Localization.Get("Friend_MaxTodayGetAP"), message.text);

		screen.m_SearchInput.value = me.Name;
		screen.ClickSearch();
		Assert.False(Waiting);
		Assert.Equal(Localization.Get("Friend_SearchError"), message.text);

		Scene.RunUntil(() => false, 30);
		Assert.Contains(fan.Auid, me.FriendAsks);
		Assert.Equal(10, me.Friends.Count);
		Assert.Contains(gift, me.GiftsFrom);
		Assert.Equal(ap, CSDataCenter.m_PKHallRoad.AP);
		Assert.Equal(ap, me.Ap);
	}
}
