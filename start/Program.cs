// The start: does what Unity does when it loads the first scene, and no more. It creates the scene's
// root "SceneManagerMonoAPK" with CSSceneManager, and beside it the managers the boot uses before any
// prefab could make them, then runs frames at 30 per second until Application.Quit or for the number
// of frames given on the command line.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		int frames = args.Length > 0 ? int.Parse(args[0]) : int.MaxValue;
		LoadFirstScene();
		Stopwatch clock = Stopwatch.StartNew();
		int n = 0;
		while (n < frames && !EngineLoop.QuitRequested)
		{
			EngineLoop.Step();
			n++;
			int wait = (int)(n * 1000L / 30 - clock.ElapsedMilliseconds);
			if (wait > 0) Thread.Sleep(wait);
		}
		Console.WriteLine("start: " + n + " frames run");
		return 0;
	}

	// The scene, as its objects stand before the first frame. The objects are made inactive first,
	// so that the serialized fields of CSSceneManager that the boot and the login read and no prefab
	// sets (m_UIRoot, m_LogConsole) hold their objects before Awake runs, as a scene load does; so do
	// CSDataCenter's lists of runs left, which the login writes into by index, and CSAudioManager's
	// names of the role voices, which the fight loads.
	public static GameObject LoadFirstScene()
	{
		// The NGUI stand-in's Localization reads the game's own string table.
		Localization.lookup = CSLocalization.Get;
		GameObject root = new GameObject("SceneManagerMonoAPK");
		root.SetActive(false);
		CSSceneManager sceneManager = root.AddComponent<CSSceneManager>();
		sceneManager.m_UIRoot = Child(root, "UI Root").AddComponent<UIRoot>();
		sceneManager.m_LogConsole = root.AddComponent<LogConsole>();
		Child(root, "UIsManager").AddComponent<CSUIsManager>();
		Child(root, "Message").AddComponent<CSMessage>();
		// The role voices' names and the clips a voice falls back to: empty lists, the plainest value.
		CSAudioManager audio = Child(root, "AudioManager").AddComponent<CSAudioManager>();
		audio.m_RoleSoundName = new string[0];
		audio.m_SoundList = new AudioClip[0];
		Child(root, "DataManager").AddComponent<CSDataManager>();
		Child(root, "NetworkManager").AddComponent<CSNetworkManager>();
		CSDataCenter dataCenter = Child(root, "DataCenter").AddComponent<CSDataCenter>();
		// Today's runs left, one entry per special type (CSSpecialType 0-4) and per outside chapter
		// (0-2), as the scene's lists hold them; the login overwrites them with the server's counts.
		dataCenter.m_SpecialTimes = new List<int> { 5, 5, 5, 5, 5 };
		dataCenter.m_OutSideTimes = new List<int> { 2, 2, 2 };
		Child(root, "Communication").AddComponent<CSCommunication>();
		Child(root, "LoginHttps").AddComponent<CSLoginHttps>();
		Child(root, "IAPManager").AddComponent<CSIAPManager>();
		Child(root, "TutorialManager").AddComponent<CSTutorialManager>();
		Child(root, "TutorialUnlock").AddComponent<CSTutorialUnlock>();
		Child(root, "PromptManager").AddComponent<CSPromptManager>();
		Child(root, "SDK").AddComponent<CSSDK>();
		Child(root, "PackageManager").AddComponent<CSPackageManager>();
		GameObject assetLoader = new GameObject("AssetLoader");
		assetLoader.SetActive(false);
		assetLoader.AddComponent<AssetLoader>();
		assetLoader.SetActive(true);
		root.SetActive(true);
		return root;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}
}
