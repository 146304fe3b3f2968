/***********************************************************
AI行為：
決定發動方式為站立自然狀態、決定攻擊規則。

決定發動方式：
m_Frequency_Idle 決定在站立自然狀態開始偵測的頻率
偵測頻率至後，判斷站立自然狀態所設定的機率，去決定角色的攻擊、閃躲、防禦
被動方式：
m_Continued_Defense 連續防禦可進行的最大次數、最小次數
m_Probability_Rebirth 復活機率
被動方式偵測頻率，m_Frequency_Detect

決定攻擊規則：
m_Combination 決定連續攻擊會使用的拳法組合，目前有三種可能性
按其機率決定使用的拳法組合
m_Probability_Normal 會使用的機率表
m_Probability_Passive 在被打狀態的反應機率表
 ***********************************************************/

using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// One AI profile, built from one row of the AIBehavior table and keyed by m_ID.
/// </summary>
public class CSAI
{
	public string	m_ID;
	public string	m_Type;
	
	public float	m_Frequency_Idle;
	
	/// <summary>
	/// Parsed from a "max,min" cell, e.g. "5,2" gives m_Max 5 and m_Min 2.
	/// </summary>
	public CSRandomRange	m_Continued_Defense;
	
	public int			m_Probability_Rebirth;
	
    /// <summary>
    /// Init fills exactly three combinations, from columns 4 through 9.
    /// </summary>
    public CSCombinationCommand[]		m_Combination = new CSCombinationCommand[ 3 ];

	public CSProbability m_Probability_Normal = new CSProbability();
	public CSProbability m_Probability_Passive = new CSProbability();

	public float m_Frequency_Detect;
}

public class CSRandomRange
{
	public int m_Max;
	public int m_Min;
}

public class CSCombinationCommand
{
	public int		m_Probability;
	/// <summary>
	/// Three boxing values per combination, parsed from one comma-separated cell.
	/// </summary>
	public int[]	m_Boxing = new int[ 3 ];
}

/// <summary>
/// Three integer weights for attack, dodge and defense, stored exactly as read from the table with
/// no normalising.
/// </summary>
public class CSProbability
{
	public int Attack {
		get {
			return m_Attack;
		}
		set {
			m_Attack = value;
		}
	}

	public int Dodge {
		get {
			return m_Dodge;
		}
		set {
			m_Dodge = value;
		}
	}

	public int Defense {
		get {
			return m_Defense;
		}
		set {
			m_Defense = value;
		}
	}

	private int m_Attack;
	private int m_Dodge;	
	private int m_Defense;
}

public class CSReadAIBehavior : MonoBehaviour
{
	private Dictionary< string, CSAI > m_AIData;

    private static CSReadAIBehavior _instance;
    /// <summary>
    /// Returns the cached instance if there is one. Otherwise it finds one in the scene, and
    /// failing that it creates a "_CSReadAIBehavior" GameObject to host a new one.
    /// </summary>
    public static CSReadAIBehavior s_instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(CSReadAIBehavior)) as CSReadAIBehavior;
                if (_instance == null)
                {
                    GameObject _AllManagers = new GameObject("_CSReadAIBehavior");
                    _instance = _AllManagers.AddComponent<CSReadAIBehavior>();
                }
            }

            return _instance;
        }
    }

	/// <summary>
	/// Replaces m_AIData with a fresh dictionary, so it must run before GetAllData or GetDataByID.
	/// Calling it again discards earlier data.
	/// </summary>
	public void Init()
	{
		m_AIData = new Dictionary<string, CSAI>();

        string NAME = CSDatabase.instance.LoadTextData("AIBehavior", "UrlFile" );
        CSDatabase.instance.ParseTextData(NAME, delegate(string[] _DataArray)
        {
			CSAI _Data = new CSAI();

			_Data.m_ID = _DataArray[0];
			_Data.m_Type = _DataArray[1];
			_Data.m_Frequency_Idle = float.Parse(_DataArray[2]);

			CSRandomRange _range = new CSRandomRange();
			string[] str1 = _DataArray[3].Split(',');
			_range.m_Max = int.Parse(str1[0]);
			_range.m_Min = int.Parse(str1[1]);

			_Data.m_Continued_Defense = _range;

			for (int i = 0; i < 3; ++i)
			{
				CSCombinationCommand _Combination = new CSCombinationCommand();
				// Columns 7–9 hold the weights and columns 4–6 the matching boxing triples, so
				// combination i pairs column 7+i with column 4+i. For example, i = 1 reads weight
				// column 8 and boxing column 5.
				_Combination.m_Probability = int.Parse(_DataArray[7 + i]);
				string[] str2 = _DataArray[4 + i].Split(',');
				for (int j = 0; j < 3; ++j)
				{
					_Combination.m_Boxing[j] = int.Parse(str2[j]);
				}
				_Data.m_Combination[i] = _Combination;
			}
			
			// Columns 10–12 are the normal table and columns 13–15 the passive table, each in
			// attack, dodge, defense order.
			_Data.m_Probability_Normal.Attack = int.Parse(_DataArray[10]);
			_Data.m_Probability_Normal.Dodge = int.Parse(_DataArray[11]);
            _Data.m_Probability_Normal.Defense = int.Parse(_DataArray[12]);	

			_Data.m_Probability_Passive.Attack = int.Parse(_DataArray[13]);
			_Data.m_Probability_Passive.Dodge = int.Parse(_DataArray[14]);
			_Data.m_Probability_Passive.Defense = int.Parse(_DataArray[15]);

			_Data.m_Frequency_Detect = float.Parse(_DataArray[16]);

			// A duplicate ID makes Add throw, and Parse throws on any non-numeric cell in the row.
			m_AIData.Add( _Data.m_ID, _Data );
			
				});
	}

	public Dictionary<string, CSAI> GetAllData()
	{
		return m_AIData;
	}

	/// <summary>
	/// An unknown ID gives null rather than an exception.
	/// </summary>
	public CSAI GetDataByID( string ID )
	{
		if ( !m_AIData.ContainsKey( ID ) )
			return null;

		return m_AIData[ ID ];
	}
}
