using System.Linq;
using UnityEngine;
using Xunit;

// Job 14: settings - language, volume, account binding, code redemption, invite.
public class SettingsTests
{
	/// <summary>
	/// True while the wait panel is shown, which the tests read as a request sent and not yet
	/// answered; the refusals at 628 wait for it to drop.
	/// </summary>
	static bool Waiting { get { return CSMessageWaitServer.s_instance.m_Panel.gameObject.activeSelf; } }

	// The code field of the exchange screen, as long as the codes it takes (set in its prefab).
	static UIInput CodeInput(CSInterfaceSettingExchange screen, string code)
	{
		// Single fails the test unless the screen holds exactly one input field.
		UIInput input = screen.GetComponentsInChildren<UIInput>(true).Single();
		input.characterLimit = 8;
		input.value = code;
		return input;
	}

	[Fact]
	public void LanguageAndVolumeChosenInSettingsHoldAfterARestart()
	{
		Scene.Load();
		CSSceneManager.s_instance.m_IsSelectLanguage = true;   // a build that offers the language choice
		CSInterfaceSetting setting = Scene.Add<CSInterfaceSetting>();
		Assert.Equal("確定", Localization.Get("OK"));   // the scene's language, TraditionalChinese

		setting.SelectCht();   // the language already in use: nothing to save
		Assert.False(PlayerPrefs.HasKey("GameLanguage"));
		setting.SelectEn();
		setting.UpdateMusic(30);
		setting.UpdateSound(0);
		// Slider 30 scales the 0.8 music volume heard at full level to 0.24, compared to three
		// decimal places.
		Assert.Equal(0.8f * 0.3f, CSAudioManager.m_AudioManager.m_NowMusicVolume, 3);

		// The player restarts the game: the same folder, a new process.
		Scene.NewProcess();
		// Loaded without Scene.Load, so RootFolder and the PlayerPrefs file under it stay; the
		// language switch is set before the first frame, as at 564.
		Program.LoadFirstScene().GetComponent<CSSceneManager>().m_IsSelectLanguage = true;
		EngineLoop.Step();
		Scene.Add<CSShowLogo>();
		EngineLoop.Step();
		Assert.Equal(CSSceneManager.CSLanguage.English, CSSceneManager.s_instance.m_Language);
		Assert.Equal("OK", Localization.Get("OK"));
		Assert.Equal(30, CSAudioManager.m_AudioManager.GetMusic());
		Assert.Equal(0.8f * 0.3f, CSAudioManager.m_AudioManager.m_NowMusicVolume, 3);
		Assert.Equal(0, CSAudioManager.m_AudioManager.GetSound());
	}

	[Fact]
	public void CodeIsRedeemedIntoCoinsAndItems()
	{
		Scene.Load();
		GameServer.Player server = Scene.LogIn("code01", "secret01");
		CSInterfaceSettingExchange screen = Scene.Add<CSInterfaceSettingExchange>();
		EngineLoop.Step();
		PacketHallRoad me = CSDataCenter.m_PKHallRoad;
		int juice = me.Coin_Virtual, drinks = CSDatabase.instance.GetItemAmount("0201001");

		UIInput input = CodeInput(screen, "RINGSIDE");
		screen.ClickExchange();
		Assert.True(Waiting);
		// A cleared field marks the accepted exchange.
		Assert.True(Scene.RunUntil(() => input.value.Length == 0), Scene.Log.ToString());
		// RINGSIDE gives 100 vcoin and two of item 0201001, matched against the server's own
		// balance.
		Assert.Equal(juice + 100, me.Coin_Virtual);
		Assert.Equal(server.Coin[1], me.Coin_Virtual);
		Assert.Equal(drinks + 2, CSDatabase.instance.GetItemAmount("0201001"));
		Assert.Contains("RINGSIDE", server.CodesUsed);
	}

	[Fact]
	public void CodeUsedUnknownOrOfTheWrongLengthGivesNothing()
	{
		Scene.Load();
		GameServer.Player server = Scene.Held("code02", null, "Boxer");
		server.CodesUsed.Add("RINGSIDE");   // redeemed before
		Scene.LogIn("code02", "secret01", false);
		CSInterfaceSettingExchange screen = Scene.Add<CSInterfaceSettingExchange>();
		EngineLoop.Step();
		PacketHallRoad me = CSDataCenter.m_PKHallRoad;
		int juice = me.Coin_Virtual, gold = me.Coin_General;

		// Four letters against a limit of eight: Waiting stays false at 622, so nothing is sent.
		CodeInput(screen, "RING");
		screen.ClickExchange();
		Assert.False(Waiting);
		foreach (string code in new[] { "RINGSIDE", "NOSUCHCD" })
		{
			CodeInput(screen, code);
			screen.ClickExchange();
			Assert.True(Waiting);
			Assert.True(Scene.RunUntil(() => !Waiting), Scene.Log.ToString());
			// A refused code stays in the field.
			Assert.Equal(code, screen.GetComponentsInChildren<UIInput>(true).Single().value);
			// The refusal in words (used, 1026; unknown, 1005), not its key.
			Assert.Equal(Localization.Get(code == "RINGSIDE" ? "CodeRedemption_1026" : "CodeRedemption_1005"), CSMessageDisplay.s_instance.m_Message.text);
			Assert.DoesNotContain("CodeRedemption_", CSMessageDisplay.s_instance.m_Message.text);
		}
		Assert.Equal(juice, me.Coin_Virtual);
		Assert.Equal(gold, me.Coin_General);
		Assert.Equal(new[] { juice, gold }, new[] { server.Coin[1], server.Coin[0] });
		// Still only the earlier redemption, so neither refused code was recorded.
		Assert.Equal(new[] { "RINGSIDE" }, server.CodesUsed);
	}

	[Fact]
	public void FriendsInviteCodeIsTakenOnce()
	{
		Scene.Load();
		GameServer.Player friend = Scene.Held("inviter01", null, "Coach");
		GameServer.Player server = Scene.LogIn("invite01", "secret01");
		Assert.Equal(server.Auid, CSDataCenter.s_instance.m_SelfInviteCode);
		CSInterfaceSettingInvite screen = Scene.Add<CSInterfaceSettingInvite>();
		EngineLoop.Step();
		UIInput input = screen.GetComponentsInChildren<UIInput>(true).Single();
		// The field's limit is set to the length of the friend's code so the whole code fits.
		input.characterLimit = friend.Auid.Length;

		// one's own code is refused
		input.value = server.Auid;
		screen.ClickInvite();
		Assert.True(Scene.RunUntil(() => !Waiting), Scene.Log.ToString());
		// The own code is answered but leaves the entered code empty.
		Assert.Equal(string.Empty, CSDataCenter.s_instance.m_InputInviteCode);

		input.value = friend.Auid;
		screen.ClickInvite();
		Assert.True(Scene.RunUntil(() => CSDataCenter.s_instance.m_InputInviteCode == friend.Auid), Scene.Log.ToString());
		// Acceptance stores the friend's code on the invitee and counts one invite on the friend.
		Assert.Equal(friend.Auid, server.EntertainFlag);
		Assert.Equal(1, friend.EntertainTimes);
	}
}
