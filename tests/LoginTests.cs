using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// Jobs 2 and 3: account (register, log in, fast account, binding, server choice) and game-server
// login (character creation and nickname check, reconnect, heartbeat, server pushes).
public class LoginTests
{
	[Fact]
	public void NewAccountCreatesItsCharacterAndLogsIn()
	{
		Scene.Load();
		GameServer.Player stored = Scene.LogIn("boxer01", "secret01");
		PacketHallRoad player = CSDataCenter.m_PKHallRoad;
		Assert.False(string.IsNullOrEmpty(player.Name));
		Assert.Equal(1, player.LV);
		Assert.Equal(stored.Name, player.Name);
		Assert.Equal(stored.Coin[0], player.Coin_General);
		Assert.Equal(stored.LastUse, CSDataCenter.m_PKRoleInfo.RoleID);
		Assert.Equal(stored.Items["0201001"], CSDatabase.instance.GetItemAmount("0201001"));
		Assert.NotNull(CSDatabase.instance.GetInventoryOwn("0101001"));
	}

	// Job 2: the login server's refusals (CSLoginHttps.OnHttpsReceive 1003/1005) leave no account
	// behind; a good log-in is kept in PlayerPrefs and read back by the next CSDataManager.
	[Fact]
	public void VerifyRefusesAWrongPasswordAndAnUnknownAccount()
	{
		Scene.Load();
		CSInterfaceLogin login = Scene.Add<CSInterfaceLogin>();
		EngineLoop.Step();
		UILabel message = CSMessageDisplay.s_instance.m_Message;
		login.Login("boxer02", "secret02", 1, "secret02");
		Assert.True(Scene.RunUntil(() => CSDataManager.s_instance.GetCurrentAccount() == "boxer02"), Scene.Log.ToString());

		login.Login("boxer02", "wrong002", 1, "DoubleDoubleCheck");
		Assert.True(Scene.RunUntil(() => message.text == Localization.Get("Http_1003")), Scene.Log.ToString());
		login.Login("nobody02", "secret02", 1, "DoubleDoubleCheck");
		Assert.True(Scene.RunUntil(() => message.text == Localization.Get("Http_1005")), Scene.Log.ToString());
		Assert.Null(CSDataManager.s_instance.GetAccount("nobody02"));
		Assert.Equal("secret02", CSDataManager.s_instance.GetCurrentPassword());

		CSDataManager next = Scene.Add<CSDataManager>();
		Assert.Equal("boxer02", next.GetCurrentAccount());
		Assert.Equal("secret02", next.GetCurrentPassword());
		Assert.Equal(1, next.GetCurrentType());
	}

	// Job 2: a password holding the URL's and the saved record's separators ('&', ',') reaches the
	// login server whole and is read back whole by the next CSDataManager.
	[Fact]
	public void PasswordWithSeparatorsIsSentAndKeptWhole()
	{
		Scene.Load();
		CSInterfaceLogin login = Scene.Add<CSInterfaceLogin>();
		EngineLoop.Step();
		login.Login("boxer08", "se&cret,08", 1, "se&cret,08");
		Assert.True(Scene.RunUntil(() => CSDataManager.s_instance.GetCurrentAccount() == "boxer08"), Scene.Log.ToString());
		Assert.Equal("se&cret,08", Scene.Server.World.Accounts["boxer08"].Pwd);

		CSDataManager next = Scene.Add<CSDataManager>();
		Assert.Equal("se&cret,08", next.GetCurrentPassword());
		Assert.Equal(1, next.GetCurrentType());
	}

	// Job 2: a server picked in the list becomes the network the login uses (the offline row,
	// connection "0", answers without the login server), and the account remembers it.
	[Fact]
	public void ChosenServerIsUsedAndRemembered()
	{
		Scene.Load();
		CSInterfaceLogin login = Scene.Add<CSInterfaceLogin>();
		EngineLoop.Step();
		CSNetwork offline = CSDatabase.instance.GetNetworkInfoDataByID(2);
		CSServerElement entry = Scene.Add<CSServerElement>();
		entry.Init(offline, null, CSDatabase.instance.GetMaxOrder());
		entry.OnServerPortClick();
		Assert.Equal(2, CSNetworkManager.s_NowNetwork.m_ID);

		login.Login("boxer03", "secret03", 1, "secret03");
		Assert.True(Scene.RunUntil(() => !string.IsNullOrEmpty(login.m_TokenRecord)), Scene.Log.ToString());
		Assert.False(Scene.Server.World.Accounts.ContainsKey("boxer03"));

		CSDataManager next = Scene.Add<CSDataManager>();
		Assert.Equal(2, next.GetCurrentNetworkId());
	}

	// Job 2: the fast account (type 0) is offered binding; binding refuses differing passwords,
	// then replaces the fast account with the named one (offline: the code binds without the
	// login server there).
	[Fact]
	public void FastAccountCanBeBoundToANamedOne()
	{
		Scene.Load();
		CSInterfaceLogin login = Scene.Add<CSInterfaceLogin>();
		EngineLoop.Step();
		CSNetworkManager.s_instance.SetNetwork(1);
		CSLoginPanel_First first = Scene.Add<CSLoginPanel_First>();
		first.m_InterfaceLogin = login;
		first.Click_FastLogin();
		Assert.True(Scene.RunUntil(() => !string.IsNullOrEmpty(CSDataManager.s_instance.GetCurrentAccount())), Scene.Log.ToString());
		string fast = CSDataManager.s_instance.GetCurrentAccount();
		Assert.Equal(0, CSDataManager.s_instance.GetCurrentType());
		login.ShowAccountPanel();
		Assert.Equal(CSLoginPanelType.Second_Binding, login.loginPanelType);

		CSLoginPanel_Bindling binding = Scene.Add<CSLoginPanel_Bindling>();
		binding.m_InterfaceLogin = login;
		binding.m_Account.value = "named04";
		binding.m_Password.value = "secret04";
		binding.m_Password_R.value = "secret40";
		binding.ClickBinding();
		Assert.Equal(Localization.Get("Warn_PasswordDifferent"), CSMessageDisplay.s_instance.m_Message.text);
		Assert.Equal(fast, CSDataManager.s_instance.GetCurrentAccount());

		binding.m_Password_R.value = "secret04";
		binding.ClickBinding();
		Assert.True(Scene.RunUntil(() => CSDataManager.s_instance.GetCurrentAccount() == "named04"), Scene.Log.ToString());
		Assert.Equal("secret04", Scene.Server.World.Accounts["named04"].Pwd);
		Assert.Single(CSDataManager.s_instance.GetAllAccount());
		Assert.Equal(1, CSDataManager.s_instance.GetCurrentType());
		Assert.Equal(CSLoginPanelType.Second_NoBinding, login.loginPanelType);
		Assert.Equal("named04", Scene.Add<CSDataManager>().GetCurrentAccount());
	}

	// Job 3: a new account is answered 1005 and must pick a nickname; names that are too long or
	// on the filter list are refused without asking the server, typed filter words are masked out.
	[Fact]
	public void NicknameChecksRefuseBadNames()
	{
		Scene.Load();
		CSInterfaceLogin login = Scene.Add<CSInterfaceLogin>();
		EngineLoop.Step();
		login.Login("boxer05", "secret05", 0, "secret05");
		Assert.True(Scene.RunUntil(() => !string.IsNullOrEmpty(login.m_TokenRecord)), Scene.Log.ToString());
		int loginResult = -1;
		Action<int, CSRespondData.LoginResult> onLogin = (error, result) => loginResult = error;
		LoginS2C.onRespond += onLogin;
		try
		{
			login.LoginGmaeServer();
			Assert.True(Scene.RunUntil(() => loginResult >= 0), Scene.Log.ToString());
		}
		finally { LoginS2C.onRespond -= onLogin; }
		Assert.Equal(1005, loginResult);

		CSLoginNickname nickname = Scene.Add<CSLoginNickname>();
		EngineLoop.Step();
		UIInput input = nickname.GetComponentInChildren<UIInput>();
		UILabel message = CSMessageDisplay.s_instance.m_Message;
		string filtered = File.ReadAllLines(Path.Combine(EngineLoop.ResourcesFolder, "Data", "UrlFile", "filter.txt"))[1].Split('\t')[1].Split('、')[0];
		input.value = filtered;
		nickname.OnTakeNameComplete();
		Assert.Equal(Localization.Get("Error_FilterPlayerName1"), message.text);
		input.value = "ThirteenChars";
		nickname.OnTakeNameComplete();
		Assert.Equal(Localization.Get("Error_PlayerNameTooLong"), message.text);
		input.value = "Red" + filtered;
		EngineLoop.Step();
		Assert.Equal("Red", input.value);
		Assert.Null(Scene.Server.World.Accounts["boxer05"].Player);

		nickname.OnTakeNameComplete();
		Assert.True(Scene.RunUntil(() => CSDataCenter.m_PKHallRoad != null && CSDataCenter.m_PKHallRoad.Name == "Red"), Scene.Log.ToString());
		Assert.Equal("Red", Scene.Server.World.Accounts["boxer05"].Player.Name);
	}

	// Job 3: when the socket drops with a session open, the client reconnects after its delay and
	// docks with the session key; the server takes the socket back as that player and gives a new key,
	// and the screens' requests are answered for that player again.
	[Fact]
	public void DroppedConnectionDocksWithItsSession()
	{
		Scene.Load();
		GameServer.Player stored = Scene.LogIn("boxer06", "secret06");
		// The mail the lobby loading fetches.
		bool fetched = false;
		CSDataCenter.s_instance.GetMailFromServer(() => fetched = true);
		Assert.True(Scene.RunUntil(() => fetched), Scene.Log.ToString());
		string key = CSDataCenter.s_instance.m_sessionKey;
		Assert.False(string.IsNullOrEmpty(key));
		// After a battle is left (the state in which a drop reconnects at once).
		CSGameManager.s_ResetData();
		int http = Scene.Server.HttpPort, tcp = Scene.Server.TcpPort;
		Scene.Server.Stop();
		Scene.Server.Start(http, tcp);
		Assert.True(Scene.RunUntil(() => CSDataCenter.s_instance.m_sessionKey != key, 900), Scene.Log.ToString());
		Assert.False(string.IsNullOrEmpty(CSDataCenter.s_instance.m_sessionKey));

		// The mailbox takes the welcome mail's annex into the coins.
		CSInterfaceMailbox box = Scene.Add<CSInterfaceMailbox>();
		bool taken = false;
		box.GetMailItem(CSDataCenter.s_instance.GetMail(1), () => taken = true);
		Assert.True(Scene.RunUntil(() => taken), Scene.Log.ToString());
		Assert.Equal(stored.Coin[0], CSDataCenter.m_PKHallRoad.Coin_General);
		Assert.Empty(stored.Mails);
	}

	// Job 3: the heartbeat goes out every 40 s and is answered without holding the wait for
	// replies; a mail the server adds for the online player is pushed and lands in CSDataCenter.
	[Fact]
	public void HeartbeatIsAnsweredAndANewMailIsPushed()
	{
		Scene.Load();
		Scene.LogIn("boxer07", "secret07");
		int beats = 0;
		Action<int> onBeat = res => { if (res == 0) beats++; };
		regularSocketS2C.onRespond += onBeat;
		try
		{
			Assert.True(Scene.RunUntil(() => beats >= 2, 2700), Scene.Log.ToString());
		}
		finally { regularSocketS2C.onRespond -= onBeat; }
		Assert.NotNull(CSDataCenter.m_PKHallRoad);

		GameServer.Mail mail;
		lock (Scene.Server.World.Lock)
			mail = Scene.Server.World.AddMail(Scene.Server.World.Accounts["boxer07"].Player, "GM", "Notice", "A late gift.", new List<KeyValuePair<string, int>> { new KeyValuePair<string, int>("gcoin", 5) }, -1);
		Assert.True(Scene.RunUntil(() => CSDataCenter.s_instance.GetMail(mail.Serial) != null), Scene.Log.ToString());
		Assert.Equal("Notice", CSDataCenter.s_instance.GetMail(mail.Serial).m_Title);
	}
}
