// Stand-in for the Unity engine: Application (folders under EngineLoop.RootFolder, platform, quit, levels, log callback).
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		static LogCallback s_LogCallback;
		internal static string s_LoadedLevelName = "";
		internal static int s_LoadedLevel;

		/// <summary>
		/// isEditor is always false and platform always Android in this stub, unlike Unity, which
		/// reports the actual editor or player platform.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		// The game's server runs on this machine (loopback), reached as over a local network.
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

		public static string persistentDataPath { get { return Folder("persistent"); } }
		public static string temporaryCachePath { get { return Folder("cache"); } }
		public static string dataPath { get { return Folder("data"); } }

		static string Folder(string name)
		{
			string path = Path.Combine(EngineLoop.RootFolder, name);
			Directory.CreateDirectory(path);
			return path;
		}

		/// <summary>
		/// The body is empty in this stub, unlike Unity, which hands the URL to the system to open.
		/// </summary>
		public static void OpenURL(string url) { }

		/// <summary>
		/// In this stub this only sets a flag for Engine to read, whereas in Unity this call shuts
		/// down a running player.
		/// </summary>
		public static void Quit() { Engine.s_QuitRequested = true; }

		public static string loadedLevelName { get { return s_LoadedLevelName; } }

		// Scenes by build index: the index stands for the name, there being no build settings.
		public static void LoadLevel(int index) { Engine.RequestSceneLoad(index.ToString(), index); }

		public static AsyncOperation LoadLevelAsync(string levelName) { return Engine.RequestSceneLoad(levelName, -1); }

		public static void RegisterLogCallback(LogCallback handler) { s_LogCallback = handler; }

		// The thread that runs the frames; logs from other threads reach the callback at the next frame.
		internal static System.Threading.Thread s_MainThread = System.Threading.Thread.CurrentThread;
		static readonly System.Collections.Generic.Queue<object[]> s_ThreadLogs = new System.Collections.Generic.Queue<object[]>();

		internal static void DispatchLog(string condition, string stackTrace, LogType type)
		{
			string prefix = type == LogType.Log ? "" : type + ": ";
			System.Console.WriteLine(prefix + condition + (type == LogType.Exception && stackTrace.Length > 0 ? "\n" + stackTrace : ""));
			if (System.Threading.Thread.CurrentThread != s_MainThread)
			{
				lock (s_ThreadLogs) s_ThreadLogs.Enqueue(new object[] { condition, stackTrace, type });
				return;
			}
			Deliver(condition, stackTrace, type);
		}

		internal static void DeliverThreadLogs()
		{
			s_MainThread = System.Threading.Thread.CurrentThread;
			while (true)
			{
				object[] l;
				lock (s_ThreadLogs)
				{
					if (s_ThreadLogs.Count == 0) return;
					l = s_ThreadLogs.Dequeue();
				}
				Deliver((string)l[0], (string)l[1], (LogType)l[2]);
			}
		}

		static void Deliver(string condition, string stackTrace, LogType type)
		{
			if (EngineLoop.LogReceived != null) EngineLoop.LogReceived(condition, stackTrace, type);
			LogCallback cb = s_LogCallback;
			if (cb != null)
			{
				try { cb(condition, stackTrace, type); }
				catch (System.Exception e) { System.Console.WriteLine("Exception in log callback: " + e); }
			}
		}

		internal static void ResetState()
		{
			s_LoadedLevelName = "";
			s_LoadedLevel = 0;
			s_LogCallback = null;
			lock (s_ThreadLogs) s_ThreadLogs.Clear();
		}
	}
}
