/*
 * Loads tab-separated text assets from Resources and turns each row into entries in the shared
 * editor tables: equipment by id prefix, face, skin colour and breast size from a JSON column, and
 * translation pairs. ParseTextData splits the text into lines, skips the first line, and hands
 * each remaining row's fields to a callback that does the per-file mapping. Finding the equipment
 * or body file sets the matching Complete flag on the manager, which gates the rest of its init.
 */
using UnityEngine;
using System.Collections;
using System;
public class CSEditorParseInfo : MonoBehaviour 
{
	public static CSEditorParseInfo s_instance;

	private CSEditorManager m_CSEditorManager;
	private CSEditorData m_CSEditorData;

	void Awake()
	{
		s_instance = this;
	}
	// Use this for initialization
	void Start () 
	{
		m_CSEditorManager = CSEditorManager.s_instance;
		m_CSEditorData    = CSEditorData.s_instance;
	}
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Fields 0, 1, 12 and 13 hold the id, name, icon and model. The first four characters of the
	/// id pick the equipment table, and rows with any other prefix are dropped. Ids shorter than
	/// four characters make Substring throw.
	/// </summary>
	public void OnReadFileEquip()
	{
		string Jason =LoadTextData ("equip_info");
		if (Jason != null) 
		{
			m_CSEditorManager.m_Complete.equip_info = true;
		
		}
		ParseTextData (Jason, (fields) =>
		{       
			CSEditorData_Equip data = new CSEditorData_Equip(); 
			data.m_Id = fields[0];
			data.m_Name = fields[1];
			data.m_Icon= fields[12];
			data.m_Model= fields[13];
			switch(data.m_Id.Substring(0,4)){
			case "0101": 
				m_CSEditorData.m_equipHair.Add(data.m_Id,data);
				break;
			case "0102": 
				m_CSEditorData.m_equipBiki.Add(data.m_Id,data);
				break;
			case "0103": 
				m_CSEditorData.m_equipGlov.Add(data.m_Id,data);
				break;
			case "0104": 
				m_CSEditorData.m_equipWais.Add(data.m_Id,data);
				break;
			case "0105": 
				m_CSEditorData.m_equipShoe.Add(data.m_Id,data);
				break;
			case "0106": 
				m_CSEditorData.m_equipDeco.Add(data.m_Id,data);
				break;
			case "0107": 
				m_CSEditorData.m_equipHead.Add(data.m_Id,data);
				break;
			}
		}
		);
	}

	/// <summary>
	/// The editor version picks which AvatarModule file under the UrlFile subfolder is read.
	/// </summary>
	public void OnReadFileBody()
	{
		string Jason = string.Empty;
		switch(CSEditorManager.s_instance.m_Editor_Version)
		{
		case Editor_Ver.Old:
			Jason =LoadTextData ("AvatarModule","UrlFile");//使用編輯器的
			break;
		case Editor_Ver.NewFace:
			Jason =LoadTextData ("AvatarModule_New","UrlFile");//新表情系統
			break;
		}

		if(Jason != null)
		{
			m_CSEditorManager.m_Complete.AvatarModule = true;
			
		}

		// Column 2 is a JSON object decoded with MiniJSON. The id prefix 2201, 2202 or 2203 picks
		// face, colour or size, and a row is stored only when its object has the matching key.
		ParseTextData (Jason, (fields) =>
		{
			if(fields.Length<3)return;
			Hashtable val = MiniJSON.jsonDecode(fields[2]) as Hashtable;
			switch(fields[0].Substring(0,4)){
			case "2201": 
				if(val.ContainsKey("mod"))
				{
					CSEditorData_Face data = new CSEditorData_Face();
					data.m_Id = fields[0];
					data.m_Name = fields[1];
					data.m_Model = val["mod"].ToString();
					m_CSEditorData.m_bodyFace.Add(data.m_Id,data);
				}
				break;
			case "2202": 
				if(val.ContainsKey("color"))
				{
					CSEditorData_Color data = new CSEditorData_Color();
					data.m_Id = fields[0];
					data.m_Name = fields[1];
					Hashtable valBase64 = val["color"] as Hashtable;
					if(valBase64.ContainsKey("R"))
					{
						// TryParse leaves 0 in a channel whose text is not a number, and a missing
						// key leaves that channel unchanged.
						float.TryParse(valBase64["R"].ToString(), out data.R);
					}
					if(valBase64.ContainsKey("G"))
					{
						float.TryParse(valBase64["G"].ToString(), out data.G);
					}
					if(valBase64.ContainsKey("B"))
					{
						float.TryParse(valBase64["B"].ToString(), out data.B);
					}
					m_CSEditorData.m_bodyColor.Add(data.m_Id,data);
				}
				break;
			case "2203": 
				if(val.ContainsKey("size"))
				{
					CSEditorData_Size data = new CSEditorData_Size();
					data.m_Id = fields[0];
					data.m_Name = fields[1];
					Hashtable valBase64 = val["size"] as Hashtable;
					if(valBase64.ContainsKey("L"))
					{
						float.TryParse(valBase64["L"].ToString(), out data.L);
					}
					if(valBase64.ContainsKey("M"))
					{
						float.TryParse(valBase64["M"].ToString(), out data.M);
					}
					if(valBase64.ContainsKey("S"))
					{
						float.TryParse(valBase64["S"].ToString(), out data.S);
					}
					if(valBase64.ContainsKey("SS"))
					{
						float.TryParse(valBase64["SS"].ToString(), out data.SS);
					}

					m_CSEditorData.m_bodySize.Add(data.m_Id,data);
				}
				break;
			}
		}
		);
	}



	/// <summary>
	/// Only rows with exactly two fields, a key and its translated text, are added.
	/// </summary>
	public void OnReadFileLanguage()
	{
		string Jason =LoadTextData ("srt_chs");//多国語言
		ParseTextData (Jason, (fields) =>
		{                  
			if(fields.Length!=2)return;
			string key = fields[0];
			string value = fields[1];
			m_CSEditorData.m_Language.Add(key,value);
		}
		);
	}

	/// <summary>
	/// Looks up Data/&lt;path&gt;/&lt;filename&gt;, or Data/&lt;filename&gt; when path is empty,
	/// under a Resources folder. A missing asset logs a warning and returns null, which
	/// ParseTextData then ignores.
	/// </summary>
	public string LoadTextData(string filename,string path ="")
	{
		TextAsset file;
		if(path != string.Empty)
		{
			file =  Resources.Load("Data/"+path+"/"+filename) as TextAsset;
		}else
		{
			file =  Resources.Load("Data/"+filename) as TextAsset;
		}

		if(file != null)
		{
			return file.text;
		}
		else{
			Debug.LogWarning(filename + " doesn't exist in Data!");
		}
		return null;
	}

	public void ParseTextData(string text,Action<string[]> doSomeThing)
	{
		if(text == null)
		{
			return;
		}


		string[] lineSeparater = new string[] { "\r\n" };    // 換行符號
		string[] lineSeparater2 = new string[] { "\n" };    //為mac作的換行
		char[] fieldSeparator = new char[] { '\t' };    // 分隔符號

		// Windows line endings are tried first; if that yields a single line, the text is split on
		// bare newlines instead. Empty lines are removed, so "head\r\na\tb\r\n" gives lines "head"
		// and "a\tb", and only the second reaches the callback, as fields "a" and "b".
		string[] lines = text.Split(lineSeparater, System.StringSplitOptions.RemoveEmptyEntries);
		if(lines.Length==1){
			lines = text.Split(lineSeparater2, System.StringSplitOptions.RemoveEmptyEntries);
		}

		for (int i = 1; i < lines.Length; i++)
		{
			// Fields are split without removing empties, so blank cells keep their column
			// positions such as 12 and 13.
			string[] fields = lines[i].Split(fieldSeparator);
			doSomeThing( fields);
		}
	}
}
