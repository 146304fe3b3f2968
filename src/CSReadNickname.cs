/*
 * Builds per-language pools of first and last names from the local Nickname table and draws random
 * names from them. Separately, it loads a Bloom filter of banned words for checking names. Init
 * fills m_Nickname synchronously and then calls its callback, and GetRandomName runs Init first
 * when the pools are empty. LoadFilterData must run before FilterName, and RemoveFilterData drops
 * the filter again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO.Compression;
using System.Text.RegularExpressions;

/// <summary>
/// One language's name pool; the two lists can have different lengths.
/// </summary>
public class CSNickname
{
    public List<string> m_FirstName = new List<string>();
    public List<string> m_LastName = new List<string>();
}

public class CSReadNickname : MonoBehaviour
{
    private List<CSNickname> m_Nickname = new List<CSNickname>();

    public static CSReadNickname s_instance;

    void Awake()
    {
        s_instance = this;
    }

    private Action m_Callback;
    public void Init(Action Callback)
    {
        m_Callback = Callback;

        string Name = CSDatabase.instance.LoadTextData( "Nickname", "Local");
        ArrayList _Data = CSDatabase.instance.ParseTextData(Name);

        string[] _Title = _Data[0] as string[];
        // Columns come in pairs, one pair per language, with row 0 as the header. Pair k holds
        // first names in column 2k and last names in column 2k+1. Example: four header columns
        // give two pools, and pool 1 reads columns 2 and 3. An odd last header column is ignored.
        for (int k = 0; k < _Title.Length / 2; k++)
        {
            CSNickname _nickname = new CSNickname();

            {
                string[] Data;
                for (int i = 1; i < _Data.Count; ++i)
                {
                    Data = _Data[i] as string[];
                    string FirstName = Data[k * 2];
                    // Empty cells are skipped, so a shorter column adds no blanks.
                    if (string.IsNullOrEmpty(FirstName) == false)
                    {
                        _nickname.m_FirstName.Add(FirstName);
                    }

                    string Lastname = Data[k * 2 + 1];
                    if (string.IsNullOrEmpty(Lastname) == false)
                    {
                        _nickname.m_LastName.Add(Lastname);
                    }
                }
            }

            // The added empty first name lets a draw produce a last name alone.
            _nickname.m_FirstName.Add(string.Empty);

            m_Nickname.Add(_nickname);
        }

        if (m_Callback != null)
        {
            m_Callback();
        }
    }

    public string GetRandomName()
    {
        string temp = string.Empty;
        if (m_Nickname.Count == 0)
        {
            // Init calls its callback before returning, so temp is already set when it is returned
            // below.
            Init(delegate()
            {
                temp = RoundName();
            });
        }
        else
        {
            temp = RoundName();
        }
        return temp;
    }

    /// <summary>
    /// Retries while the draw is empty, up to 12 draws in all, and can still return an empty
    /// string.
    /// </summary>
    string ToRandomName()
    {
        string temp = RoundName();

        int Number = 0;
        while (string.IsNullOrEmpty(temp))
        {
            temp = RoundName();
            Number += 1;
            if (Number > 10) break;
        }
        return temp;
    }

    string RoundName()
    {
        // The language enum's value picks the pool; if no pool exists at that index, the result is
        // empty.
        int i = (int)CSSceneManager.s_instance.m_Language;
        if (m_Nickname.Count <= i)
        {
            return string.Empty;
        }
        CSNickname nickname = m_Nickname[i];
        int FirstNameIndex = UnityEngine.Random.Range(0, nickname.m_FirstName.Count);
        int LastNameIndex = UnityEngine.Random.Range(0, nickname.m_LastName.Count);
        return m_Nickname[i].m_FirstName[FirstNameIndex] + m_Nickname[i].m_LastName[LastNameIndex];
    }

    #region == Bloom Filter ==

    public BloomFilter.Filter<string> m_Filter;
    private Action m_FilterCallback;
    
    public void LoadFilterData(Action Callback)
    {
        m_FilterCallback = Callback;

        int MAX = 2000000;

        m_Filter = new BloomFilter.Filter<string>(MAX);

        string NAME = CSDatabase.instance.LoadTextData("filter", "UrlFile");
        CSDatabase.instance.ParseTextData(NAME, delegate(string[] fields)
            {
                if (fields.Length < 2)
                {
                    return;
                }

                // Field 1 holds words separated by the ideographic comma "、", and each piece goes
                // into the filter.
                string[] Strings = fields[1].Split(new string[] { "、" }, System.StringSplitOptions.None);

                foreach (string item in Strings)
                {
                    m_Filter.Add(item);
                }
            });

        if (m_FilterCallback != null)
        {
            m_FilterCallback();
            m_FilterCallback = null;
        }
    }

    public string FilterGdName(string orgString)
    {
        string filterString = string.Empty;
        // Keeps only runs of letters and digits, dropping underscores, spaces and punctuation:
        // "ab_c d!1" becomes "abcd1".
        MatchCollection matchcoll = Regex.Matches(orgString, @"[^\W_]+", RegexOptions.Multiline);
        foreach (Match item in matchcoll)
        {
            filterString += item.Value;
        }
        return filterString;
    }

    public int FilterName(string Text)
    {
        // The whole text is checked as one key, so a banned word inside a longer name is not
        // matched. Because this is a Bloom filter, it can also flag text that was never added.
        bool temp = m_Filter.Contains(Text);
        if (temp)
        {
            return (int)CSDefine.ENICKNAMERESULT.ERROR_BAD_TEXT;
        }

        return (int)CSDefine.ENICKNAMERESULT.PASS;
    }

    public void RemoveFilterData()
    {
        m_Filter = null;
    }

    #endregion
}
