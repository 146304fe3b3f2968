/***********************************************************
 決定人的長相特徵的資料來源

目前可決定的特徵：
 1. 乳房大小
 2. 膚色
 3. 臉型
 ***********************************************************/

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A face template entry holding the value of the "mod" key from a row's JSON.
/// </summary>
public class CSModuleFace
{
	// 職業
	public string m_ID;
	// 模板
	public string m_Model;
}

/// <summary>
/// A skin color entry from the "color" object; any channel that is absent or unparsable stays 0.
/// </summary>
public class CSModuleSkin
{
	// 職業
	public string m_ID;
	// 模板
	public float m_ColorR;
	public float m_ColorG;
	public float m_ColorB;
}

/// <summary>
/// Four breast-size values from the "size" object, under keys L, M, S and SS; any that are absent
/// or unparsable stay 0.
/// </summary>
public class CSModuleBreast
{
	// 職業
	public string m_ID;

	public float m_SizeL;
	public float m_SizeM;
	public float m_SizeS;
	public float m_SizeSS;
}

public class CSReadAvatarModule 
{
	/// <summary>
	/// Three independent tables keyed by the same row IDs. One row may add an entry to any, all or
	/// none of them.
	/// </summary>
	private Dictionary<string, CSModuleFace> m_ModuleFace = new Dictionary<string, CSModuleFace>();
	private Dictionary<string, CSModuleSkin> m_ModuleSkin = new Dictionary<string, CSModuleSkin>();
	private Dictionary<string, CSModuleBreast> m_ModuleBreast = new Dictionary<string, CSModuleBreast>();

    /// <summary>
    /// The static constructor creates the single instance before first use, and the private
    /// constructor stops other code from making more.
    /// </summary>
    static CSReadAvatarModule()
    {
        s_instance = new CSReadAvatarModule();
    }

    private CSReadAvatarModule() { }

    public static CSReadAvatarModule s_instance
    {
        get;
        private set;
    }

	/// <summary>
	/// Clearing all three tables first lets Init run again to reload without clashing with keys
	/// from earlier data.
	/// </summary>
	public void Init()
	{
		m_ModuleFace.Clear();
        m_ModuleSkin.Clear();
        m_ModuleBreast.Clear();

        string NAME = CSDatabase.instance.LoadTextData("AvatarModule", "UrlFile");
        CSDatabase.instance.ParseTextData(NAME, delegate(string[] _DataArray)
        {
            // Column 2 must hold a JSON object. Each top-level key it contains decides which table
            // gets an entry under the row's ID from column 0.
            Hashtable _MyData = MiniJSON.jsonDecode(_DataArray[2]) as Hashtable;

            if (_MyData.ContainsKey("mod"))
            {
                CSModuleFace _Data = new CSModuleFace();

                _Data.m_ID = _DataArray[0];
                _Data.m_Model = _MyData["mod"].ToString();

                m_ModuleFace.Add(_Data.m_ID, _Data);
            }

            // Example: {"color":{"R":"0.9","G":"0.8"}} adds only a skin entry, with R 0.9, G 0.8
            // and B 0.
            if (_MyData.ContainsKey("color"))
            {
                CSModuleSkin _Data = new CSModuleSkin();

                _Data.m_ID = _DataArray[0];
                Hashtable _ColorData = _MyData["color"] as Hashtable;
                if (_ColorData.ContainsKey("R"))
                {
                    // TryParse sets the channel to 0 when the text is not a number.
                    float.TryParse((_ColorData["R"].ToString()), out _Data.m_ColorR);
                }

                if (_ColorData.ContainsKey("G"))
                {
                    float.TryParse((_ColorData["G"].ToString()), out _Data.m_ColorG);
                }

                if (_ColorData.ContainsKey("B"))
                {
                    float.TryParse((_ColorData["B"].ToString()), out _Data.m_ColorB);
                }

                // Two rows with the same ID that both carry this key make Add throw.
                m_ModuleSkin.Add(_Data.m_ID, _Data);
            }

            if (_MyData.ContainsKey("size"))
            {
                CSModuleBreast _Data = new CSModuleBreast();

                _Data.m_ID = _DataArray[0];

                Hashtable _SizeData = _MyData["size"] as Hashtable;
                if (_SizeData.ContainsKey("L"))
                {
                    float.TryParse((_SizeData["L"].ToString()), out _Data.m_SizeL);
                }

                if (_SizeData.ContainsKey("M"))
                {
                    float.TryParse((_SizeData["M"].ToString()), out _Data.m_SizeM);
                }

                if (_SizeData.ContainsKey("S"))
                {
                    float.TryParse((_SizeData["S"].ToString()), out _Data.m_SizeS);
                }

                if (_SizeData.ContainsKey("SS"))
                {
                    float.TryParse((_SizeData["SS"].ToString()), out _Data.m_SizeSS);
                }

                m_ModuleBreast.Add(_Data.m_ID, _Data);
            }
            });
    }

	/// <summary>
	/// These return the live tables, so any change a caller makes shows in later lookups.
	/// </summary>
	public Dictionary<string, CSModuleFace> GetFaceAllData()
	{
		return m_ModuleFace;
	}

    public Dictionary<string, CSModuleSkin> GetSkinAllData()
    {
        return m_ModuleSkin;
    }

    public Dictionary<string, CSModuleBreast> GetBreastAllData()
    {
        return m_ModuleBreast;
    }

    /// <summary>
    /// A null ID, or one not in the table, logs a message and returns null; the skin and breast
    /// getters follow the same rule.
    /// </summary>
    public CSModuleFace GetFaceDataByID(string ID)
    {
        if (ID == null)
        {
            Debug.Log("Face 沒填資料");
            return null;
        }
       
        if ( !m_ModuleFace.ContainsKey(ID) )
        {
            Debug.Log("Face 找不到資料");
            return null;
        }
        
        return m_ModuleFace[ID];
    }

    public CSModuleSkin GetSkinDataByID(string ID)
    {
        if (ID == null)
        {
            Debug.Log("Skin 沒填資料");
            return null;
        }
        
        if ( !m_ModuleSkin.ContainsKey(ID) )
        {
            Debug.Log("Skin 找不到資料");
            return null;
        }
        
        return m_ModuleSkin[ID];
    }

    public CSModuleBreast GetBreastDataByID(string ID)
    {
        if (ID == null)
        {
            Debug.Log("Breast 沒填資料");
            return null;
        }
        
        if ( !m_ModuleBreast.ContainsKey(ID) )
        {
            Debug.Log("Breast 找不到資料");
            return null;
        }
        
        return m_ModuleBreast[ID];
    }
}
