// Stand-in for the Unity engine: PlayerPrefs, kept in the file PlayerPrefs.json under EngineLoop.RootFolder.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, Entry> s_Values;
		static readonly JsonSerializerOptions s_Json = new JsonSerializerOptions { WriteIndented = true, NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals };

		class Entry
		{
			public string Type { get; set; }
			public string Text { get; set; }
			public int Int { get; set; }
			public float Float { get; set; }
		}

		static string FilePath { get { return Path.Combine(EngineLoop.RootFolder, "PlayerPrefs.json"); } }

		static Dictionary<string, Entry> Values
		{
			get
			{
				if (s_Values != null) return s_Values;
				Dictionary<string, Entry> values = null;
				string path = FilePath;
				if (File.Exists(path))
				{
					try { values = JsonSerializer.Deserialize<Dictionary<string, Entry>>(File.ReadAllText(path), s_Json); }
					catch (JsonException e) { Debug.LogWarning("PlayerPrefs: unreadable file " + path + ": " + e.Message); }
				}
				s_Values = values ?? new Dictionary<string, Entry>();
				return s_Values;
			}
		}

		public static void SetInt(string key, int value) { lock (typeof(PlayerPrefs)) Values[key] = new Entry { Type = "int", Int = value }; }
		public static void SetFloat(string key, float value) { lock (typeof(PlayerPrefs)) Values[key] = new Entry { Type = "float", Float = value }; }
		public static void SetString(string key, string value) { lock (typeof(PlayerPrefs)) Values[key] = new Entry { Type = "string", Text = value ?? "" }; }

		public static int GetInt(string key) { return GetInt(key, 0); }

		public static int GetInt(string key, int defaultValue)
		{
			Entry e;
			lock (typeof(PlayerPrefs))
				if (Values.TryGetValue(key, out e) && e.Type == "int") return e.Int;
			return defaultValue;
		}

		public static float GetFloat(string key) { return GetFloat(key, 0f); }

		public static float GetFloat(string key, float defaultValue)
		{
			Entry e;
			lock (typeof(PlayerPrefs))
				if (Values.TryGetValue(key, out e) && e.Type == "float") return e.Float;
			return defaultValue;
		}

		public static string GetString(string key) { return GetString(key, ""); }

		public static string GetString(string key, string defaultValue)
		{
			Entry e;
			lock (typeof(PlayerPrefs))
				if (Values.TryGetValue(key, out e) && e.Type == "string") return e.Text;
			return defaultValue;
		}

		public static bool HasKey(string key) { lock (typeof(PlayerPrefs)) return Values.ContainsKey(key); }

		public static void DeleteKey(string key) { lock (typeof(PlayerPrefs)) Values.Remove(key); }

		public static void DeleteAll() { lock (typeof(PlayerPrefs)) Values.Clear(); }

		public static void Save()
		{
			lock (typeof(PlayerPrefs))
			{
				if (s_Values == null) return;
				Directory.CreateDirectory(EngineLoop.RootFolder);
				File.WriteAllText(FilePath, JsonSerializer.Serialize(s_Values, s_Json));
			}
		}

		// Forgets the values held in memory; the next read loads the file again.
		internal static void ResetMemory() { lock (typeof(PlayerPrefs)) s_Values = null; }
	}
}
