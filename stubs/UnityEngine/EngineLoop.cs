// Stand-in for the Unity engine: EngineLoop, the small driver with which start/ and the tests run frames.
using System;
using System.IO;

namespace UnityEngine
{
	public static class EngineLoop
	{
		static string s_RootFolder;
		static string s_ResourcesFolder;

		// Application.persistentDataPath, temporaryCachePath and dataPath are folders under it, and
		// PlayerPrefs is kept there. Default: "run" under the current directory.
		public static string RootFolder
		{
			get { return s_RootFolder ?? Path.Combine(Directory.GetCurrentDirectory(), "run"); }
			set { s_RootFolder = value; }
		}

		// Where Resources.Load looks. Default: Resources/ beside the program.
		public static string ResourcesFolder
		{
			get { return s_ResourcesFolder ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
			set { s_ResourcesFolder = value; }
		}

		// Runs one frame: Start, FixedUpdate, Update, Invoke, coroutines, LateUpdate, OnGUI,
		// end-of-frame coroutines, destroys due, scene loads.
		public static void Step(float deltaTime = 1f / 30f) { Engine.Frame(deltaTime); }

		// Every log line, whatever the game registers with Application.RegisterLogCallback.
		public static Application.LogCallback LogReceived;

		// A tap on the immediate-mode GUI button with this text: the next GUILayout.Button drawn with it
		// (in an OnGUI) is pressed.
		public static void ClickGUIButton(string text) { GUILayout.Tap(text); }

		// True once Application.Quit was called.
		public static bool QuitRequested { get { return Engine.s_QuitRequested; } }

		// Destroys every object and clears scheduled work, time, the quit flag, the loaded level
		// name, the log callback, pending GUI taps and the PlayerPrefs held in memory.
		public static void Reset() { Engine.Reset(); }
	}
}
