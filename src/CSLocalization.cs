/*
 * Builds the string table lazily. The first Get creates the singleton and loads only the file for
 * the current CSSceneManager language, keeping the other file names in m_LanguageFilterName. Get
 * returns the text for the current language, or the key itself when the language or key is
 * missing. ReInitStringTable rebuilds the table from the current language.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class CSLocalization
{
	private class StringFileData
	{
		public CSSceneManager.CSLanguage m_language;

		public string m_file;

		public StringFileData(CSSceneManager.CSLanguage language, string file)
		{
			this.m_language = language;
			this.m_file = file;
		}
	}

	private class StringTable : Dictionary<CSSceneManager.CSLanguage, Dictionary<string, string>>
	{
	}

	private string m_NowLanguageTxtName;

	private CSLocalization.StringTable m_stringTable = new CSLocalization.StringTable();

	private ArrayList m_LanguageFilterName = new ArrayList();

	public static CSLocalization instance { get; set; }

	public static string Get(string key)
	{
		if (CSLocalization.instance == null)
		{
			CSLocalization.instance = new CSLocalization();
			CSLocalization.instance.LoadStringTable();
		}
		CSSceneManager.CSLanguage language = CSSceneManager.s_instance.m_Language;
		if (CSLocalization.instance.m_stringTable.ContainsKey(language) && CSLocalization.instance.m_stringTable[language].ContainsKey(key))
		{
			return CSLocalization.instance.m_stringTable[language][key];
		}
		return key;
	}

	public string GetNowLanguageTxtName()
	{
		return this.m_NowLanguageTxtName;
	}

	public ArrayList GetLanguageFilterName()
	{
		return this.m_LanguageFilterName;
	}

	private void LoadStringTable()
	{
		List<CSLocalization.StringFileData> list = new List<CSLocalization.StringFileData>();
		List<string> languageTxt = CSSceneManager.s_instance.GetLanguageTxt();
		for (int i = 0; i < languageTxt.Count; i++)
		{
			// The list index is taken as the language enum value, so the language files must be
			// listed in enum order.
			if ((int)CSSceneManager.s_instance.m_Language == i)
			{
				list.Add(new CSLocalization.StringFileData((CSSceneManager.CSLanguage)i, languageTxt[i]));
				this.m_NowLanguageTxtName = languageTxt[i];
			}
			else
			{
				this.m_LanguageFilterName.Add(languageTxt[i]);
			}
		}
		foreach (CSLocalization.StringFileData current in list)
		{
			Dictionary<string, string> table = new Dictionary<string, string>();
			string data = CSDatabase.instance.LoadTextData(current.m_file, string.Empty, true);
			CSDatabase.instance.ParseTextData(data, delegate(string[] fields)
			{
				if (fields.Length >= 2)
				{
					string text = fields[1];
					// Longer escape forms are replaced first, so a doubled backslash before n or
					// N, with or without a trailing space, becomes one newline without leaving a
					// stray backslash.
					text = text.Replace("\\\\n ", "\n");
					text = text.Replace("\\\\n", "\n");
					text = text.Replace("\\n ", "\n");
					text = text.Replace("\\n", "\n");
					text = text.Replace("\\\\N ", "\n");
					text = text.Replace("\\\\N", "\n");
					text = text.Replace("\\N ", "\n");
					text = text.Replace("\\N", "\n");
					text = text.Replace("[c]", CSMessage.s_Color);
					// Rows with fewer than two fields are skipped; a repeated key in one file
					// makes Dictionary.Add throw.
					table.Add(fields[0], text);
				}
			});
			this.m_stringTable.Add(current.m_language, table);
		}
	}

	public void ReInitStringTable()
	{
		this.m_stringTable.Clear();
		this.LoadStringTable();
	}
}
