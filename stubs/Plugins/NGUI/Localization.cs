// Stands in for NGUI's Localization: text by key for the current language; the game hands it its own string table lookup.
using System;
using System.Collections.Generic;

public static class Localization
{
	// The game's lookup (key -> text, or the key when the table has no text). The host sets it when
	// it loads the first scene (start/'s Program.LoadFirstScene hands it CSLocalization.Get).
	public static Func<string, string> lookup;

	static readonly Dictionary<string, string> sOverrides = new Dictionary<string, string>();
	static string sLanguage;

	public static string language
	{
		get { return sLanguage; }
		set
		{
			if (sLanguage == value) return;
			sLanguage = value;
			UILocalize.ApplyAll();
		}
	}

	// Texts set at run time win over the table.
	public static void SetKeyValue(string key, string value)
	{
		sOverrides[key] = value;
	}

	public static string Get(string key)
	{
		if (key == null) return null;
		string text;
		if (sOverrides.TryGetValue(key, out text)) return text;
		if (lookup != null)
		{
			text = lookup(key);
			if (text != null) return text;
		}
		return key;
	}
}
