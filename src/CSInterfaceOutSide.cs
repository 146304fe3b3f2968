/*
 * Builds the list screen for one out-side type: Show lights that type's title, prints its
 * remaining tries and fills the scroll view with one prefab item per chapter, from left to right.
 * Each item calls back into Click, which loads one shared map-info child panel on first use and
 * opens it with the chosen chapter. Start either reopens the type of the chapter last entered or
 * lets Init pick the first usable button.
 */
using UnityEngine;
using System.Collections;

public class CSInterfaceOutSide : MonoBehaviour 
{
	public static CSInterfaceOutSide s_instance = null;
	
	void Awake()
	{
		s_instance = this;
	}

	void OnDestroy()
	{
		s_instance = null;
	}

	[SerializeField]
	private GameObject[] m_Title;
	[SerializeField]
	private UILabel m_Time;
	[SerializeField]
	private GameObject m_ItemPrefab;
	[SerializeField]
	private UIScrollView m_ItemScrollView;

	public CSDatabase.CSOutSideType m_NowType = CSDatabase.CSOutSideType.StudentVs7week;
	[SerializeField]
	private CSInterfaceOutSideButton[] m_InterfaceOutSideButton;

	private CSInterfaceMapInfo m_InterfaceMapInfo;
	/// <summary>
	/// Holds the objects Show instantiates, so that Clear can destroy them before the next fill.
	/// </summary>
	private ArrayList m_ItemArray = new ArrayList();
	private CSDatabase.ChapterInfo m_ChapterData;

	[SerializeField]
	private GameObject m_Box;

    public static string[] s_DifficultyWord = new string[] {
        string.Empty,
        "OutSideTitle_Hook",
        "OutSideTitle_Jab"
    };
	
	void Start () 
	{
		CSInterfaceBasicInfo.s_instance.OnBasicDisplay(BASICINFO.ALL_RETURN);
		CSCharManager.instance.SetRoleLightActive(ROLE_LIGHT.NULL);
		if(CSGameManager.s_ChapterData != null && CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.OutSide)
		{
			// The stored chapter number is cast straight to the out-side type, so the list the
			// player came from opens again.
			Show((CSDatabase.CSOutSideType)CSGameManager.s_ChapterData.m_Chapter);
		}
		else
		{
			Init();
		}
		
		m_Box.SetActive(false);

		// Runs half a second after Start, when the list is already built, to hide the loading
		// overlay and start the tutorial.
		Invoke("HideBattleLoading", 0.5f);
	}

	public void Init()
	{
		//狀態初始化
		foreach(CSInterfaceOutSideButton Data in m_InterfaceOutSideButton)
		{
			Data.Init();
		}
		// Picks the first usable button in array order; if none is usable, Show is not called and
		// the current list stays.
		foreach(CSInterfaceOutSideButton Data in m_InterfaceOutSideButton)
		{
			if(Data.m_IsCanUse)
			{
				Show(Data.GetButtonType());
				break;
			}
		}

		//關閉訊息
		if(m_InterfaceMapInfo != null)
		{
			m_InterfaceMapInfo.OnCloseInformation();
		}
	}

	public void Show(CSDatabase.CSOutSideType NowType)
	{
		m_NowType = NowType;
		foreach(GameObject Object in m_Title)
		{
			Object.gameObject.SetActive(false);
		}
		// The type's value must be at least 1, because the titles are indexed from zero after
		// subtracting one; the tries array below uses the value as it is.
		m_Title[(int)m_NowType - 1].gameObject.SetActive(true);

		//次數
		string str = Localization.Get("OutSide_Times");
		// With 3 tries left, "##" becomes "[FFFFFF]3[FAE867]", so the number is white inside the
		// surrounding colour.
		str = str.Replace("##", "[FFFFFF]" + CSDataCenter.s_instance.m_OutSideTimes[(int)m_NowType].ToString() + "[FAE867]");
		m_Time.text = "[FAE867]" + str;

		//關卡資料
		ArrayList DataArray = CSDatabase.instance.GetChapterData(CSDatabase.CSChapterType.OutSide, (int)m_NowType);

		//清空
		Clear();

		foreach(CSDatabase.ChapterInfo Data in DataArray)
		{
			GameObject Object = Instantiate(m_ItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			Object.transform.parent = m_ItemScrollView.transform;
			Object.transform.localScale = new Vector3(1f, 1f, 1f);
			// Items are 250 units apart: the first sits at x 0 and the third at x 500.
			Object.transform.localPosition = new Vector3(250 * m_ItemArray.Count, 0f, 0f);
			m_ItemArray.Add(Object);

			CSInterfaceOutSideItem InterfaceOutSideItem = Object.gameObject.GetComponentInChildren<CSInterfaceOutSideItem>();
			InterfaceOutSideItem.SetData(this, Data);
		}

		//把位置移會主頁面
		m_ItemScrollView.ResetPosition();
	}

	void Clear()
	{
		if(m_ItemArray != null)
		{
			foreach(GameObject Data in m_ItemArray)
			{
				Destroy(Data);
			}
			m_ItemArray.Clear();
		}
	}

	public void Click(CSDatabase.ChapterInfo Data)
	{
		// Stored before any load, so the load callback opens the chapter clicked most recently.
		m_ChapterData = Data;
		
		if(m_InterfaceMapInfo != null)
		{
			ShowInformation();
		}
		else
		{
			m_Box.SetActive(true);

			CSUIsManager.s_LoadChildUI(
				"InterfaceMapInfo",
				LoadInterfaceInfoOK
			);
		}
	}

	//-------------------------------------------------------------
	//呼叫子頁面
	//-------------------------------------------------------------
	void LoadInterfaceInfoOK(GameObject GO)
	{
		// The panel is parented under this screen and cached, so later clicks open it at once
		// without another load.
		GO.transform.parent = transform;
		m_InterfaceMapInfo = GO.gameObject.GetComponentInChildren<CSInterfaceMapInfo>();

		ShowInformation();
		
		m_Box.SetActive(false);
	}

	void ShowInformation()
	{
		m_InterfaceMapInfo.OnOpenInformation(CSInterfaceMapInfo.InfoType.OutSide, m_ChapterData);
	}

	void HideBattleLoading()
	{
		CSInterfaceBattleLoading.s_instance.SetVisible(false);

		CSTutorialManager.Instance.DoTutorial(null);
	}
}
