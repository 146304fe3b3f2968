using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using Xunit;

// Job 1: start and boot (first scene, language, settings, boot panels, data tables).
public class BootTests
{
	// The row of a shipped table whose first column is id, by the table's header names.
	static Func<string, string> Row(string table, string id)
	{
		string[] lines = File.ReadAllLines(Path.Combine(EngineLoop.ResourcesFolder, "Data", table + ".txt"));
		string[] header = lines[0].Split('\t');
		string[] row = lines.Skip(1).Select(l => l.Split('\t')).First(r => r[0] == id);
		return column => row[Array.IndexOf(header, column)];
	}

	[Fact]
	public void FirstSceneReadsItsLanguageAndBootsUpToTheMissingPanels()
	{
		Scene.Load();
		string log = Scene.Log.ToString();
		// CSSceneManager.Awake: the language list, and the string table of the scene's language.
		Assert.Equal(File.ReadAllLines(Path.Combine(EngineLoop.ResourcesFolder, "Data", "Local", "language.txt")).Skip(1).Select(l => l.Split('\t')[0]), CSSceneManager.s_instance.GetLanguageTxt());
		Assert.Equal(Row(CSSceneManager.s_instance.GetLanguageTxt()[(int)CSSceneManager.s_instance.m_Language], "Http_1003")("Text"), Localization.Get("Http_1003"));
		// CSMessage.InitPanel walks its chain of boot panels, then the scene manager asks for the logo.
		int at = 0;
		foreach (string panel in new[] { "BattlePanel", "UIsManager_Mask", "InterfaceLoading", "MessagePanel", "FavoriteManager", "GestureManager", "InterfaceLogo" })
		{
			at = log.IndexOf("can not found <<<" + panel + ">>>", at, StringComparison.Ordinal);
			Assert.True(at >= 0, panel + "\n" + log);
		}

		// What the logo's download panel does next: the text overrides, the channel table and the
		// connect settings of this version, then the atlases.
		CSSceneManager scene = CSSceneManager.s_instance;
		scene.m_CheckChannelVersion = true;
		scene.m_UseSetting = true;
		scene.m_NetworkFileName = string.Empty;
		Scene.Add<CSDownload>();
		Assert.True(Scene.RunUntil(() => Scene.Log.ToString().Contains("can not found <<<PicPrefab_Item>>>"), 90), Scene.Log.ToString());
		Assert.Equal(Row("Setting/cover_localization", "LoadingSettingData")("Text"), Localization.Get("LoadingSettingData"));
		Assert.Equal(Row("Setting/channelVersion", "1")("NetworkFile"), scene.m_NetworkFileName);
		Func<string, string> connect = Row("Setting/Android_connect_info", scene.m_Version);
		Assert.Equal(connect("Community") == "1", scene.m_IsUseCommunity);
		Assert.Equal(connect("FiveStar") == "1", scene.m_IsFive);
		Assert.Equal(connect("UseIAP") == "1", CSIAPManager.instance.m_IsUseIAP);
	}

	// The shipped tables come back from CSDatabase.LoadData with the values in the files.
	[Fact]
	public void LoadDataReadsTheShippedTables()
	{
		Scene.Load();
		CSLocalization.Get("OK");   // the screens before the login have read their texts
		CSDatabase.instance.LoadData();

		Func<string, string> role = Row("role_info", "1100001");
		JsonElement baseValues = JsonDocument.Parse(role("Base")).RootElement;
		CSDatabase.RoleInfo roleInfo = CSDatabase.instance.GetRoleInfoById("1100001");
		Assert.Equal(role("Name"), roleInfo.m_name);
		Assert.Equal(baseValues.GetProperty("1").GetInt32(), roleInfo.m_baseJab);
		Assert.Equal(baseValues.GetProperty("8").GetInt32(), roleInfo.m_baseDefenseUpper);
		Assert.Equal(int.Parse(role("UnlockLv")), roleInfo.m_unlockLevel);

		Func<string, string> item = Row("item_info", "0201001");
		CSDatabase.ItemInfo itemInfo = CSDatabase.instance.GetItemInfoById("0201001");
		Assert.Equal(int.Parse(item("Sell")), itemInfo.m_sellPrice);
		Assert.Equal(item("Icon"), itemInfo.m_icon);
		Assert.Equal(int.Parse(item("Quality")), itemInfo.Quality);

		Func<string, string> chapter = Row("chapter_info", "1001010");
		CSDatabase.ChapterInfo chapterInfo = CSDatabase.instance.GetChapterInfoById(1001010);
		Assert.Equal(int.Parse(chapter("RoundCount")), chapterInfo.m_RoundCount);
		Assert.Equal(int.Parse(chapter("AP")), chapterInfo.m_AP_Need);
		Assert.Equal(chapter("NPCID"), chapterInfo.m_NPCID);
	}

	// A server list downloaded to the cache with a row of order 0 loads, every row in the ordered list.
	[Fact]
	public void ServerListWithAZeroOrderRowLoadsEveryRow()
	{
		Scene.Load();
		string file = CSSceneManager.s_instance.m_NetworkFileName + ".txt";
		string shipped = File.ReadAllText(Path.Combine(EngineLoop.ResourcesFolder, "Data", "Setting", file));
		File.WriteAllText(Path.Combine(Application.temporaryCachePath, file), shipped.Replace("2\tOffline\t1\t", "2\tOffline\t0\t"));
		CSDatabase.instance.GetNetworkList(false).Clear();
		CSDatabase.instance.GetNetworkList(true).Clear();
		Assert.True(System.Threading.Tasks.Task.Run(() => CSDatabase.instance.LoadNetworkInfoData()).Wait(2000));
		Assert.Equal(new[] { 1, 2 }, CSDatabase.instance.GetNetworkList(true).Select(n => n.m_ID));
		Assert.Equal(0, CSDatabase.instance.GetNetworkInfoDataByID(2).m_Order);
	}
}
