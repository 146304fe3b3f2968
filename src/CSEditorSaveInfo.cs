/*
 * Writes output lines to the npc_info file whose path the data component resolves, showing
 * progress messages through the manager; helper methods build JSON object, key-value and
 * string-array text by concatenation.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class CSEditorSaveInfo : MonoBehaviour {

	public static CSEditorSaveInfo s_instance;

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
	
	public void OnSaveFile() //存檔(save)
	{
		string[] Content = new string[]{};

		OnSaveFileToPath(Content);
	}


	private string ToJsonBale(ArrayList text)
	{
		string result = "{";
		int index = 0;
		foreach(var a in text)
		{
			result += a;
			if(index < text.Count-1)
			{
				result +=",";
			}
			index++;
		}
		result +="}";

		return result;
	}

	/// <summary>
	/// Only the key is quoted and the value goes in as written, so ToJsonKeyValue("id", "5") gives
	/// "id":5.
	/// </summary>
	private string ToJsonKeyValue(string _key,string _value)
	{
		return "\""+_key +"\":"+_value;
	}


	/// <summary>
	/// Each item is wrapped in quotes and joined with commas, so items a and b give ["a","b"].
	/// </summary>
	private string ToArrayBale(ArrayList text)
	{
		string result = "[";
		int index = 0;
		foreach(var a in text)
		{
			result +="\"";
			result +=a;
			result +="\"";
			if(index < text.Count-1)
			{
				result +=",";
			}
			index++;
		}
		result +="]";

		return result;
	}
	private void OnSaveFileToPath(string[] Content)
	{
		m_CSEditorManager.OnShowMessage ("存檔中...");

		string m_FileName = "npc_info";
		// The path comes from OnFindFile, and WriteAllLines then creates or overwrites that file
		// with one line per array entry.
		string fullName = m_CSEditorData.OnFindFile(m_FileName);

		//一個檔一個檔寫入
		File.WriteAllLines(fullName, Content);



		m_CSEditorManager.OnShowMessage ("存檔完成");
	}
}
