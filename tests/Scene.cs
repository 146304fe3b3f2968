using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The first scene as start/ loads it, frames run on the engine stand-in, and the game-server
// stand-in on free loopback ports, with the client's server row pointed at it.
public static class Scene
{
	public static GameServer.Server Server;
	static CSNetwork s_Row;
	public static readonly System.Text.StringBuilder Log = new System.Text.StringBuilder();

	// What a new process holds: clears the statics the last scene left behind and the engine's
	// objects, PlayerPrefs in memory included (the file under RootFolder stays).
	public static void NewProcess()
	{
		CSSceneManager.m_EnableDontDestroy = false;
		CSDatabase.instance.GetNetworkList(false).Clear();
		CSDatabase.instance.GetNetworkList(true).Clear();
		CSDatabase.ResetData();
		CSDataCenter.m_PKHallRoad = null;
		CSDataCenter.m_PKRoleInfo = null;
		CSLocalization.instance = null;
		CSInterfaceBasicInfo.s_instance = null;
		EngineLoop.Reset();
	}

	public static void Load(bool online = true)
	{
		NewProcess();
		EngineLoop.RootFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId);
		if (Directory.Exists(EngineLoop.RootFolder)) Directory.Delete(EngineLoop.RootFolder, true);
		Log.Clear();
		Program.LoadFirstScene();
		EngineLoop.LogReceived = (text, stack, type) => Log.AppendLine(type + ": " + text + (type == LogType.Exception ? "\n" + string.Join("\n", stack.Split('\n'), 0, Math.Min(6, stack.Split('\n').Length)) : ""));
		EngineLoop.Step();
		if (Server != null) Server.Stop();
		Server = new GameServer.Server();
		Server.Start(0, 0);
		// What the boot panels' prefabs (CSMessage.InitPanel) hold and the jobs reach by s_instance.
		Add<CSMessageDisplay>();
		Add<CSMessageWaitServer>();
		Add<CSInterfaceBattleLoading>();
		Add<CSFavoriteManager>();
		Add<CSNotClickPanel>();
		Add<CSMessageClick>();
		Add<CSMessageItem>();
		Add<CSMessageItemClick>();
		Add<CSMessageMissionDisplay>();
		CSDatabase.instance.LoadNetworkInfoData();
		s_Row = CSDatabase.instance.GetNetworkInfoDataByID(online ? 1 : 2);
		s_Row.m_IP = "127.0.0.1:" + Server.HttpPort;
		CSNetworkManager.s_instance.SetNetwork(s_Row);
	}

	// Registers (or verifies) the account over HTTP, connects to the game server, creates the
	// character with a nickname from the name table when there is none, and logs in, as the login
	// screens do it; returns the server's record of the player once the login has handed over to
	// the lobby loading.
	public static GameServer.Player LogIn(string account = "tester01", string password = "secret01", bool register = true)
	{
		CSInterfaceLogin login = Add<CSInterfaceLogin>();
		EngineLoop.Step();
		// The login screen's Start picks the remembered or recommended row: the chosen one again.
		CSNetworkManager.s_instance.SetNetwork(s_Row);
		login.Login(account, password, 0, register ? password : "DoubleDoubleCheck");
		Assert.True(RunUntil(() => !string.IsNullOrEmpty(login.m_TokenRecord)), Log.ToString());
		int loginResult = -1;
		bool rolesBack = false;
		Action<int, CSRespondData.LoginResult> onLogin = (error, result) => loginResult = error;
		Action<int, System.Collections.Generic.List<CSRespondData.Role>> onRoles = (error, roles) => rolesBack = error == 0;
		LoginS2C.onRespond += onLogin;
		GetOtherRolesS2C.onRespond += onRoles;
		try
		{
			// What the news panel does when it closes.
			login.LoginGmaeServer();
			Assert.True(RunUntil(() => loginResult >= 0), Log.ToString());
			if (loginResult == 1005)
			{
				CSLoginNickname nickname = Add<CSLoginNickname>();
				EngineLoop.Step();
				nickname.OnTakeNameComplete();
			}
			Assert.True(RunUntil(() => rolesBack), Log.ToString());
		}
		finally
		{
			LoginS2C.onRespond -= onLogin;
			GetOtherRolesS2C.onRespond -= onRoles;
		}
		return Server.World.Accounts[account].Player;
	}

	// A player the game server already keeps, made as CreatePlayerC2S makes it (password "secret01"),
	// in the state setup gives it; log in with LogIn(account, "secret01", false).
	public static GameServer.Player Held(string account, Action<GameServer.Player> setup = null, string name = null, string role = "1100001")
	{
		GameServer.World world = Server.World;
		lock (world.Lock)
		{
			GameServer.Account a = world.Accounts[account] = new GameServer.Account { Acc = account, Pwd = "secret01" };
			GameServer.Player p = world.CreatePlayer(a, name ?? "Boxer " + account, role);
			if (setup != null) setup(p);
			return p;
		}
	}

	// A src component on a plain object. The serialized fields its prefab would fill get the plainest
	// value: a blank object or widget of the field's type, an empty array.
	public static T Add<T>(string name = null) where T : MonoBehaviour
	{
		GameObject go = new GameObject(name ?? typeof(T).Name);
		go.SetActive(false);
		T c = go.AddComponent<T>();
		for (Type t = typeof(T); t != typeof(MonoBehaviour); t = t.BaseType)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
				if (f.GetValue(c) is object v && !(v is UnityEngine.Object o && o == null)) continue;
				f.SetValue(c, Blank(f.FieldType, go));
			}
		}
		go.SetActive(true);
		return c;
	}

	static object Blank(Type type, GameObject parent)
	{
		if (type.IsArray)
		{
			Array one = Array.CreateInstance(type.GetElementType(), 1);
			one.SetValue(Blank(type.GetElementType(), parent), 0);
			return one;
		}
		if (type == typeof(GameObject)) return Child(parent, "blank");
		if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
			return type == typeof(Transform) ? Child(parent, "blank").transform : Child(parent, type.Name).AddComponent(type);
		if (typeof(UnityEngine.Object).IsAssignableFrom(type) && !type.IsAbstract)
			try { return Activator.CreateInstance(type, true); } catch (MissingMethodException) { }
		return null;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	// Runs frames, a millisecond apart so that replies over loopback keep up, until done() holds.
	public static bool RunUntil(Func<bool> done, int maxFrames = 900)
	{
		for (int i = 0; i < maxFrames; i++)
		{
			if (done()) return true;
			EngineLoop.Step();
			Thread.Sleep(1);
		}
		return done();
	}
}
