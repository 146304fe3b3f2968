/*
 * Loads the string table for the current language, chosen from m_Language by CSSceneManager's
 * language value, into a key–value dictionary. Strings are then looked up by key.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSStringData : MonoBehaviour {

    public static CSStringData s_instance;
    public string[] m_Language;

    private Dictionary<string, string> m_StringData = new Dictionary<string, string>();
    
    void Awake()
    {
        s_instance = this;
    }

    public void LoadStringData()
    {
        string url = CSDatabase.instance.LoadTextData(m_Language[(int)CSSceneManager.s_instance.m_Language]);
        CSDatabase.instance.ParseTextData(url, delegate(string[] fields)
            {
                string ID = CSCommonFunctionScript.GetStringData(fields, 0);
                string Value = CSCommonFunctionScript.GetStringData(fields, 1);

                // The dictionary is never cleared, so a repeated ID, or loading the table twice,
                // makes Add throw.
                m_StringData.Add(ID, Value);
            });
    }

    public string GetStringValue(string Key)
    {
        if (!m_StringData.ContainsKey(Key))
        {
            // A missing key is returned unchanged, so an untranslated key shows as itself.
            return Key;
        }

        return m_StringData[Key];
    }
}
