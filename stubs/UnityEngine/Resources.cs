// Stand-in for the Unity engine: Resources.Load from EngineLoop.ResourcesFolder. A file named path plus
// any extension is a TextAsset (an image a Texture2D, a sound an AudioClip); a missing prefab is null;
// missing art gives a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_Placeholders = new Dictionary<string, Object>();
		static readonly string[] s_ImageExt = { ".png", ".jpg", ".jpeg" };
		static readonly string[] s_SoundExt = { ".wav", ".mp3", ".ogg" };

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null) return null;
			Type type = systemTypeInstance ?? typeof(Object);
			string file = FindFile(path);
			if (file != null)
			{
				Object asset = FromFile(file);
				if (type.IsInstanceOfType(asset)) return asset;
			}
			return Placeholder(path, type);
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.m_Done = true;
			return op;
		}

		static Object FromFile(string file)
		{
			string ext = Path.GetExtension(file).ToLowerInvariant();
			byte[] bytes = File.ReadAllBytes(file);
			string name = Path.GetFileNameWithoutExtension(file);
			if (Array.IndexOf(s_ImageExt, ext) >= 0)
			{
				Texture2D t = new Texture2D(2, 2);
				t.LoadImage(bytes);
				t.name = name;
				return t;
			}
			if (Array.IndexOf(s_SoundExt, ext) >= 0) return new AudioClip { name = name };
			return new TextAsset(bytes) { name = name };
		}

		// path/with/name -> a file "name.<ext>" in that folder (names compared without case, as Unity does).
		static string FindFile(string path)
		{
			string dir = EngineLoop.ResourcesFolder;
			string[] parts = path.Replace('\\', '/').Trim('/').Split('/');
			for (int i = 0; i < parts.Length - 1; i++)
			{
				dir = Match(Directory.Exists(dir) ? Directory.GetDirectories(dir) : null, parts[i], false);
				if (dir == null) return null;
			}
			return Match(Directory.Exists(dir) ? Directory.GetFiles(dir) : null, parts[parts.Length - 1], true);
		}

		static string Match(string[] entries, string name, bool file)
		{
			if (entries == null) return null;
			Array.Sort(entries, StringComparer.Ordinal);
			string found = null;
			foreach (string e in entries)
			{
				string n = Path.GetFileName(e);
				if (file)
				{
					if (n.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)) continue;
					n = Path.GetFileNameWithoutExtension(n);
				}
				if (n == name) return e;
				if (found == null && string.Equals(n, name, StringComparison.OrdinalIgnoreCase)) found = e;
			}
			return found;
		}

		// Art is an engine asset that is not here: a blank one of the asked type, the same for the same path.
		// Prefabs, scripts and text are not art: null.
		static Object Placeholder(string path, Type type)
		{
			if (type == typeof(Object) || typeof(GameObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type)
				|| typeof(TextAsset).IsAssignableFrom(type) || type.IsAbstract || !typeof(Object).IsAssignableFrom(type))
				return null;
			string key = type.FullName + "|" + path;
			Object o;
			lock (s_Placeholders)
				if (s_Placeholders.TryGetValue(key, out o) && o != null) return o;
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (type == typeof(Texture) || type == typeof(Texture2D)) o = new Texture2D(2, 2);
			else if (type == typeof(Material)) o = new Material((Shader)null);
			else if (type == typeof(Sprite)) o = Sprite.Create(new Texture2D(2, 2), new Rect(0f, 0f, 2f, 2f), new Vector2(0.5f, 0.5f));
			else if (type == typeof(Shader)) o = Shader.Find(name);
			else
			{
				try { o = (Object)Activator.CreateInstance(type, true); }
				catch (MissingMethodException) { return null; }
			}
			o.name = name;
			lock (s_Placeholders) s_Placeholders[key] = o;
			return o;
		}

		internal static void ResetState() { lock (s_Placeholders) s_Placeholders.Clear(); }
	}
}
