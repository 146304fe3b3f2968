/*
 * Coordinates the editor's startup and reloads. It publishes itself as a singleton, then runs init
 * a short delay after Start. init empties the shared data tables, has the parse component reload
 * the equipment, body and language files, and picks the first entry of each table as the NPC's
 * default look. The Complete flags are reset by init and set by the parser when a file loads, and
 * they gate whether the UI and character are initialised. F5 and the version toggle both rerun
 * init, and a message panel shows status text and hides itself after three seconds.
 */
using UnityEngine;
using System;

/// <summary>
/// Records which required data files were found during the latest load; init clears both flags
/// before parsing.
/// </summary>
public class Complete
{
	public bool equip_info;
	public bool AvatarModule;

	public void init()
	{
		equip_info    = false;
		AvatarModule  = false;
	}
}
public class CSEditorManager : MonoBehaviour
{	
	public static class Version { public const Editor_Ver Old = Editor_Ver.Old; }
	public static CSEditorManager s_instance;
	
	private CSEditorParseInfo m_CSEditorParseInfo;
	private CSEditorCharacter m_CSEditorCharacter;
	private CSEditorUIInfo m_CSEditorUIInfo;
	private CSEditorData m_CSEditorData;

	
	public string m_SaveFilePath;
	public Editor_Mode m_Editor_Mode;
	public Editor_Ver m_Editor_Version;

	public Complete m_Complete = new Complete ();


	//等待(下載、刷新)處理訊息面板
	[SerializeField]
	private UILabel m_VersionType;
	[SerializeField]
	private GameObject m_MessageController;
	[SerializeField]
	private UILabel m_MessageContent;

	private Action<bool, string> m_InitCallback;
	void Awake()
	{
		s_instance = this;
		m_SaveFilePath = Application.dataPath + "/BoxingAngel/Resources/Data";
		OnShowMessage("編輯器開啟");
	}
	void Start()
	{
		m_CSEditorCharacter = CSEditorCharacter.s_instance;
		m_CSEditorParseInfo = CSEditorParseInfo.s_instance;
		m_CSEditorUIInfo    = CSEditorUIInfo.s_instance;
		m_CSEditorData 		= CSEditorData.s_instance;
		// Deferring init lets the other components' Start methods cache their singleton
		// references, which the parser needs to reach this manager and the data tables.
		Invoke ("init", 0.1f);

	}


	public void init()
	{
		OnChangeAction_Type ();
		m_Complete.init ();

		m_CSEditorData.m_NpcData.Clear ();
		m_CSEditorData.m_bodyColor.Clear ();
		m_CSEditorData.m_bodyFace.Clear ();
		m_CSEditorData.m_bodySize.Clear ();
		m_CSEditorData.m_equipBiki.Clear ();
		m_CSEditorData.m_equipDeco.Clear ();
		m_CSEditorData.m_equipGlov.Clear ();
		m_CSEditorData.m_equipHair.Clear ();
		m_CSEditorData.m_equipShoe.Clear ();
		m_CSEditorData.m_equipWais.Clear();
		m_CSEditorData.m_equipHead.Clear();
		m_CSEditorData.m_Language.Clear ();

		//讀Excel轉成txt檔
		m_CSEditorParseInfo.OnReadFileEquip ();
		m_CSEditorParseInfo.OnReadFileBody ();
		m_CSEditorParseInfo.OnReadFileLanguage ();

		m_CSEditorCharacter.OnChangeAction_Type(0);
		m_CSEditorData.m_NpcInfo.m_ActionFaceParm = "0";
		m_CSEditorData.m_NpcInfo.m_EmoticonsParm = "0";
		// Each loop takes only the first key the table yields and stops, so an empty table leaves
		// the previous selection unchanged.
		foreach(string key in m_CSEditorData.m_bodyFace.Keys)
		{
			m_CSEditorData.m_NpcInfo.m_BodyFace = key;
			break;
		}
		foreach(string key in m_CSEditorData.m_bodyColor.Keys)
		{
			m_CSEditorData.m_NpcInfo.m_BodySkin = key;
			break;
		}
		foreach(string key in m_CSEditorData.m_bodySize.Keys)
		{
			m_CSEditorData.m_NpcInfo.m_BodyBreast = key;
			break;
		}
		foreach(string key in m_CSEditorData.m_equipHair.Keys)
		{
			m_CSEditorData.m_NpcInfo.m_EquipHair = key;
			break;
		}
		foreach(string key in m_CSEditorData.m_equipBiki.Keys)
		{
			m_CSEditorData.m_NpcInfo.m_EquipBikini = key;
			break;
		}
		foreach(string key in m_CSEditorData.m_equipGlov.Keys)
		{
			m_CSEditorData.m_NpcInfo.m_EquipGlove = key;
			break;
		}
		foreach(string key in m_CSEditorData.m_equipShoe.Keys)
		{
			m_CSEditorData.m_NpcInfo.m_EquipShose = key;
			break;
		}

		// Both files must have been found; otherwise the UI, mode and character keep their
		// previous state.
		bool result = CheckDownloadAndParseComplete ();

		if (result == true) 
		{
			m_CSEditorUIInfo.init();
			StartChagneMode ();
			m_CSEditorCharacter.init ();
			m_CSEditorCharacter.OnChange_Avatar ();       //具有模型的道具選項
		}

	}


	



	private bool CheckDownloadAndParseComplete()
	{
		if(m_Complete.equip_info == false)     //equip_info(道具)
		{
			return false;
		}
		if (m_Complete.AvatarModule == false) //AvatarModule(英雄)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Builds a red BBCode message with a heading, followed by each missing file name on its own
	/// line.
	/// </summary>
	private string UnCompleteName()
	{
		string result = CSColor.GetBBCode(255, 0, 0)+"下列檔案不存在..." ;
		if (m_Complete.AvatarModule == false) 
		{
			result+= "\n AvatarModule";
		}
		if (m_Complete.equip_info == false) 
		{
			result+= "\n equip_info";
		}
		return result;
	}


	void Update()
	{
		if(Input.GetKeyDown(KeyCode.F5))
		{
			init ();
		}
	}





	public void OnShowMessage(string message)
	{
		// Cancelling pending invokes restarts the three-second hide timer on every message. It
		// also drops any other pending invoke on this component, including the delayed init.
		CancelInvoke ();
		m_MessageController.gameObject.SetActive (true);
		m_MessageContent.text = message;
		Debug.Log (message);
		Invoke ("OnHideMessage", 3.0f);
	}
	
	public void OnHideMessage()
	{
		m_MessageController.gameObject.SetActive (false);
	}

	public void StartChagneMode()
	{
		m_CSEditorUIInfo.OnChangeMode (0);
	}

	/// <summary>
	/// Cycles the editor version between 0 and 1 (1 + 1 = 2 wraps back to 0) and reloads, since the
	/// body file chosen by the parser depends on the version.
	/// </summary>
	public void ClickChangeActionType()
	{
		int value =(int) m_Editor_Version + 1;
		
		if(value >= 2)
		{
			value = 0;
		}
		
		m_Editor_Version = (Editor_Ver)value;
		
		init();
		
	}

	private void OnChangeAction_Type()
	{
		m_VersionType.text = m_Editor_Version.ToString ();
	}



}
