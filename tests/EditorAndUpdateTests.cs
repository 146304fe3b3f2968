using System;
using System.IO;
using System.IO.Compression;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Job 17: data-zip update at login (CSCheckZipData, CSLoadingZip, CSZip), the boot's setting zip and asset
// bundles (CSDownload, CSMessageAskLoading, AssetLoader, AssetBundleDownloader), the avatar editor
// (CSEditorManager, CSEditorParseInfo, CSEditorData, CSEditorCharacter, CSEditorAvatar) and the protocol
// tester (CSProtocolTester).
public class EditorAndUpdateTests
{
	// A folder the file server holds, given to the code as a file:// URL ending in "/".
	static string Served(string name, out string url)
	{
		string folder = Path.Combine(EngineLoop.RootFolder, name);
		Directory.CreateDirectory(folder);
		url = new Uri(folder).AbsoluteUri + "/";
		return folder;
	}

	static void Zip(string file, params (string name, string text)[] entries)
	{
		File.Delete(file);
		using (ZipArchive zip = ZipFile.Open(file, ZipArchiveMode.Create))
			foreach ((string name, string text) in entries)
				using (StreamWriter w = new StreamWriter(zip.CreateEntry(name).Open()))
					w.Write(text);
	}

	static string Table(string path)
	{
		return File.ReadAllText(Path.Combine(EngineLoop.ResourcesFolder, "Data", path + ".txt"));
	}

	[Fact]
	public void DataZipIsFetchedUnpackedAndReadBeforeTheBundledTables()
	{
		Scene.Load();
		string folder = Served("files", out string url);
		Zip(Path.Combine(folder, "data_1.zip"), ("role_info.txt", Table("role_info").Replace("\tRole 1\t", "\tZip Role 1\t")));
		// The server row as the server list gives it: data type Zip (2), the zip's name, URL and version.
		CSNetwork row = CSDatabase.instance.GetNetworkInfoDataByID(1);
		row.m_ResourcesDataType = CSSceneManager.ResourcesDataType.Zip;
		row.m_ZipFileName = "data_1";
		row.m_ZipFileURL = url;
		row.m_Version = 2;
		CSNetworkManager.s_instance.SetNetwork(row);
		Scene.LogIn("zipper01", "secret01");
		Assert.Equal("Zip Role 1", CSDatabase.instance.GetRoleInfoById("1100001").m_name);
		Assert.Equal("Role 2", CSDatabase.instance.GetRoleInfoById("1100002").m_name);
		Assert.Equal(2, PlayerPrefs.GetInt("data_1"));

		// The same version again: the kept archive is unpacked, nothing is fetched.
		string cached = Path.Combine(Application.temporaryCachePath, "role_info.txt");
		Zip(Path.Combine(folder, "data_1.zip"), ("role_info.txt", "changed"));
		bool done = false;
		new CSCheckZipData().CheckData(() => done = true);
		Assert.True(done);
		Assert.Contains("Zip Role 1", File.ReadAllText(cached));
		// A newer version on the server row is fetched.
		row.m_Version = 3;
		done = false;
		new CSCheckZipData().CheckData(() => done = true);
		Assert.True(Scene.RunUntil(() => done), Scene.Log.ToString());
		Assert.Equal("changed", File.ReadAllText(cached));
		Assert.Equal(3, PlayerPrefs.GetInt("data_1"));
	}

	[Fact]
	public void BootReadsTheSettingZipThenAsksForAndFetchesTheAssetBundles()
	{
		Scene.Load();
		string folder = Served("cdn", out string url);
		// The setting zip: a text override and the connection settings row of version 1.0, which names
		// the bundle host and turns the tutorials on.
		string connect = Table("Setting/Android_connect_info").Split('\n')[0] + "\n" +
			string.Join("\t", new[] { "1.0", url.TrimEnd('/'), "1", "", "1", "0", "0", "", "", "1", "0", "1", "0", "0", "0", "1", "1", "1", "0", "1" }) + "\n";
		Zip(Path.Combine(folder, "setting.zip"),
			("cover_localization.txt", "Key\tText\nAskLoadingText\tDownload ## MB?\n"),
			("Android_connect_info.txt", connect));
		// The bundle index and bundles on the host: the voices of a role whose voice is not kept are left out;
		// the name "fx" ends the name "sfx".
		Directory.CreateDirectory(Path.Combine(folder, "Android"));
		File.WriteAllText(Path.Combine(folder, "Android", "index.txt"),
			"@default_version\t7\n@bundle\tui\t1.5\n@version\t3\n@asset\tPrefab_UIs_InterfaceLogin\n" +
			"@bundle\tRoleAudio_1100001\t1\n@version\t1\n@asset\tSound_RoleAudio_1100001_Hey\n" +
			"@bundle\tRoleAudio_1100002\t4\n@version\t1\n@asset\tSound_RoleAudio_1100002_Hey\n" +
			"@bundle\tsfx\t0.25\n@version\t2\n@asset\tSound_Hit\n@bundle\tfx\t0.25\n@version\t4\n@asset\tPrefab_Hit\n");
		foreach (string bundle in new[] { "ui", "RoleAudio_1100001", "RoleAudio_1100002", "sfx", "fx" })
			File.WriteAllBytes(Path.Combine(folder, "Android", bundle + ".ab"), new byte[] { 1, 2, 3 });
		// An earlier run fetched sfx at version 1.
		PlayerPrefs.SetString("BundleVersion", "sfx@1,");
		// The first scene's settings: a setting zip at this URL, server settings and asset bundles in use.
		CSSceneManager scene = CSSceneManager.s_instance;
		scene.m_UseSettingZipData = true;
		scene.m_ZipDataURL = url;
		scene.m_SettingFileName = "setting";
		scene.m_UseSetting = true;
		scene.m_UseAssetBoundle = true;
		AssetLoader.instance.m_databaseListFile = "index.txt";
		// The boot panels the download screen uses: the ask dialog and the click blocker of its closing fade.
		CSMessageAskLoading ask = Scene.Add<CSMessageAskLoading>();
		CSDownload download = Scene.Add<CSDownload>();
		EngineLoop.Step();

		try
		{
			Assert.True(Scene.RunUntil(() => ask.m_Panel.gameObject.activeSelf), Scene.Log.ToString());
			Assert.True(scene.m_ShowTutorial);
			Assert.False(CSZip.IsExit("setting"));
			Assert.Contains("Download ", ask.m_Content.text);
			Assert.Contains("3.00", ask.m_Content.text);
			ask.SendMessage("Click_OK");
			Assert.True(Scene.RunUntil(() => download.m_LoadingText.text == "100.00%" && PlayerPrefs.GetInt("VersionAB") == 7), Scene.Log.ToString());
			Assert.Equal("sfx@2,ui@3,RoleAudio_1100001@1,fx@4,", PlayerPrefs.GetString("BundleVersion"));
			Assert.Equal(0f, AssetLoader.instance.CheckDownloadFileSize());
		}
		finally
		{
			// The text overrides belong to the process: the table's text again.
			Localization.SetKeyValue("AskLoadingText", CSLocalization.Get("AskLoadingText"));
		}
	}

	[Fact]
	public void EditorLoadsTheAvatarModulesAndChangesParts()
	{
		Scene.Load();
		// The editor scene's objects, each added as Scene.Add adds a screen; the drop-down lists and the
		// container of the editor's panel are such objects too. Two things of that scene Scene.Add does not
		// make are done here: its serialized lists (the action lists) read as empty lists, and its character
		// object holds CSEditorAvatar beside CSEditorCharacter (whose Awake takes it with GetComponent),
		// with the body and face animators and the two animator controllers.
		CSEditorData data = Scene.Add<CSEditorData>();
		foreach (FieldInfo f in typeof(CSEditorData).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
			if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>) && f.GetValue(data) == null)
				f.SetValue(data, Activator.CreateInstance(f.FieldType));
		Scene.Add<CSEditorParseInfo>();
		CSEditorUIInfo panel = Scene.Add<CSEditorUIInfo>();
		foreach (FieldInfo f in typeof(CSEditorUIInfo).GetFields().Where(f => f.FieldType == typeof(CSEditorPopupList)))
			f.SetValue(panel, Scene.Add<CSEditorPopupList>(f.Name));
		panel.m_Container = Scene.Add<CSEditorContainer>();
		Scene.Add<CSEditorCamera>();
		CSEditorAvatar avatar = Scene.Add<CSEditorAvatar>("Character");
		avatar.gameObject.SetActive(false);
		CSEditorCharacter character = avatar.gameObject.AddComponent<CSEditorCharacter>();
		character.m_AnimatorBody = new GameObject("Body").AddComponent<Animator>();
		character.m_AnimatorFace = new GameObject("Face").AddComponent<Animator>();
		character.m_AnimatorController = new[] { new RuntimeAnimatorController(), new RuntimeAnimatorController() };
		avatar.gameObject.SetActive(true);
		CSEditorManager manager = Scene.Add<CSEditorManager>();
		UILabel[] labels = manager.GetComponentsInChildren<UILabel>(true);

		// A moment after the start the tables are read and the figure put together from the first entries.
		Assert.True(Scene.RunUntil(() => data.m_NpcInfo.m_BodySkin != null), Scene.Log.ToString());
		Assert.True(manager.m_Complete.equip_info && manager.m_Complete.AvatarModule);
		// AvatarModule by id: faces (2201) with their model, skin colours (2202), breast sizes (2203).
		Assert.Equal("CH00F001", data.OnGetFace("2201001").m_Model);
		Assert.Equal(new Color(1f, 224f / 255f, 196f / 255f), avatar.m_targetRenderers[EDITOR_PART.BODY].material.color);
		Assert.Equal(100f, avatar.m_targetRenderers[EDITOR_PART.BODY].GetBlendShapeWeight(0));
		Assert.Equal("0103001", data.m_NpcInfo.m_EquipGlove);

		// Other gloves are recorded (their model is a prefab, not here: the part stays hidden); an id
		// the equipment table lacks empties the slot and says so.
		character.OnChange_Equip(EDITOR_PART.GLOVE, "0103002");
		Assert.Equal("0103002", data.m_NpcInfo.m_EquipGlove);
		Assert.False(avatar.m_targetRenderers[EDITOR_PART.GLOVE].enabled);
		character.OnChange_Equip(EDITOR_PART.GLOVE, "0103999");
		Assert.Equal(string.Empty, data.m_NpcInfo.m_EquipGlove);
		Assert.Contains(labels, l => l.text == "找不到手套的資料");
		// Skin 2 recolours the body.
		character.OnChange_Skin("2202002");
		Assert.Equal(new Color(224f / 255f, 184f / 255f, 150f / 255f), avatar.m_targetRenderers[EDITOR_PART.BODY].material.color);

		// The version button switches to the new face system, which reads AvatarModule_New.
		manager.ClickChangeActionType();
		Assert.Contains(labels, l => l.text == "NewFace");
		Assert.Equal("CH01F001", data.OnGetFace("2201001").m_Model);
	}

	[Fact]
	public void ProtocolTesterButtonsSendTheirPackets()
	{
		Scene.Load();
		CSProtocolTester tester = Scene.Add<CSProtocolTester>();
		EngineLoop.Step();
		// Its account steps go to the login server of the chosen server row: Create, then Verify.
		EngineLoop.ClickGUIButton("http(s) - Create");
		Assert.True(Scene.RunUntil(() => Scene.Server.World.Accounts.ContainsKey("abcdef")), Scene.Log.ToString());
		Scene.RunUntil(() => false, 5);
		EngineLoop.ClickGUIButton("http(s) - Verify");
		Assert.True(Scene.RunUntil(() => Scene.Log.ToString().Contains("\"game_list\"")), Scene.Log.ToString());
		// On the game's connection (it listens to the same socket) it reaches the gameplay buttons.
		GameServer.Player stored = Scene.LogIn("tester01", "secret01");
		int[] coins = (int[])stored.Coin.Clone();
		EngineLoop.ClickGUIButton("AddCoin");
		Assert.True(Scene.RunUntil(() => stored.Coin[0] == coins[0] + 100 && stored.Coin[1] == coins[1] + 100 && stored.Coin[2] == coins[2] + 100), Scene.Log.ToString());
	}
}
