using System;
using System.Collections;
using System.Reflection;
using UnityEngine;
using Xunit;

// Jobs 2-4: the packet rules the login and the lobby rest on: dispatch of a reply by
// its class name, the wait for replies paged by "size", a reply without "res", and the offline
// mode that feeds pseudo tables straight into the parsers.
public class PacketTests
{
	static Hashtable Table(params object[] pairs)
	{
		Hashtable ht = new Hashtable();
		for (int i = 0; i < pairs.Length; i += 2) ht.Add(pairs[i], pairs[i + 1]);
		return ht;
	}

	[Fact]
	public void RepliesAreDispatchedByNameAndTheWaitEndsAtSizeZero()
	{
		Scene.Load();
		CSCommunication communication = GameObject.Find("Communication").GetComponent<CSCommunication>();
		// What the socket hands over for each frame it reads: the method name and its decoded table.
		MethodInfo received = typeof(CSCommunication).GetMethod("OnSocketReceiveData", BindingFlags.Instance | BindingFlags.NonPublic);
		Action<string, Hashtable> receive = (name, param) => received.Invoke(communication, new object[] { name, param });
		FieldInfo waitField = typeof(CSCommunication).GetField("m_IsWaitResult", BindingFlags.Instance | BindingFlags.NonPublic);
		Func<bool> waiting = () => (bool)waitField.GetValue(communication);

		int error = int.MinValue;
		CSRespondData.LoginResult result = null;
		Action<int, CSRespondData.LoginResult> onLogin = (e, r) => { error = e; result = r; };
		LoginS2C.onRespond += onLogin;
		try
		{
			// The login reply in steps: "size" above 0 keeps the wait, 0 ends it and delivers the
			// parts gathered into one result.
			CSCommunication.SendPacket("LoginC2S", new Hashtable());
			Assert.True(waiting());
			receive("LoginS2C", Table("res", 0d, "step", 1d, "size", 1d, "item", new ArrayList { Table("id", "0201001", "amount", 3d) }));
			Assert.True(waiting());
			Assert.Equal(int.MinValue, error);
			receive("LoginS2C", Table("res", 0d, "step", 0d, "size", 0d, "equip", new ArrayList { Table("id", "0101001", "lv", 2d, "quality", 1d) }));
			Assert.False(waiting());
			Assert.Equal(0, error);
			Assert.Equal(3, result.itemList[0].amount);
			Assert.Equal("0101001", result.equipList[0].id);

			// A push does not end a wait; a reply without "res" (and "size") ends it and reports -1.
			CSCommunication.SendPacket("LoginC2S", new Hashtable());
			receive("NoticeNewMailS2C", Table("list", new ArrayList()));
			Assert.True(waiting());
			receive("LoginS2C", new Hashtable());
			Assert.False(waiting());
			Assert.Equal(-1, error);
			Assert.Null(result);
		}
		finally { LoginS2C.onRespond -= onLogin; }

		// A name no Receiver has is reported and dropped.
		receive("NoSuchS2C", Table("res", 0d));
		Assert.Contains("NoSuchS2C is not exist!", Scene.Log.ToString());
	}

	// The offline row (connection "0"): the login, the nickname and the character are answered by
	// the code's own pseudo tables, and nothing reaches the server.
	[Fact]
	public void OfflineLoginFeedsPseudoTablesIntoTheParsers()
	{
		Scene.Load(online: false);
		CSInterfaceLogin login = Scene.Add<CSInterfaceLogin>();
		EngineLoop.Step();
		// The login screen's start picks the remembered or recommended row; the list picks offline.
		CSNetworkManager.s_instance.SetNetwork(2);
		login.Login("offline01", "secret01", 0, "secret01");
		int loginResult = -1;
		Action<int, CSRespondData.LoginResult> onLogin = (e, r) => loginResult = e;
		LoginS2C.onRespond += onLogin;
		try
		{
			login.LoginGmaeServer();
			Assert.True(Scene.RunUntil(() => loginResult == 1005), Scene.Log.ToString());
			CSLoginNickname nickname = Scene.Add<CSLoginNickname>();
			EngineLoop.Step();
			nickname.OnTakeNameComplete();
			Assert.True(Scene.RunUntil(() => CSDataCenter.m_PKHallRoad != null), Scene.Log.ToString());
		}
		finally { LoginS2C.onRespond -= onLogin; }

		Assert.Equal(CSInterfaceLogin.s_PlayerName, CSDataCenter.m_PKHallRoad.Name);
		Assert.Equal(CSInterfaceLogin.s_RloeId, CSDataCenter.m_PKRoleInfo.RoleID);
		Assert.Equal(50, CSDatabase.instance.GetItemAmount("0201001"));
		Assert.False(Scene.Server.World.Accounts.ContainsKey("offline01"));
	}
}
