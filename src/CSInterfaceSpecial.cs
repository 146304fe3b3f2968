/*
 * Builds the special-chapter selection screen. On start it either shows the special type stored in
 * CSGameManager.s_ChapterData, or asks each CSInterfaceSpecialButton whether its type is open and
 * shows the first open one. Show swaps the title, writes the remaining-times label and rebuilds
 * one CSInterfaceSpecialItem per chapter in a horizontal row. A click on an item comes back
 * through Click, which loads the map-info child UI once and reuses it for later clicks, keeping
 * m_Box active while that load is pending.
 */
using System;
using System.Collections;
using UnityEngine;

public class CSInterfaceSpecial : MonoBehaviour
{
    public static CSInterfaceSpecial s_instance;
    public static string[] s_DifficultyWord = { string.Empty, "SpecialTitle_Jab", "SpecialTitle_Hook", "SpecialTitle_UpperCut", "SpecialTitle_Dodge" };

    // local
    [SerializeField]
    GameObject[] m_Title;
    [SerializeField]
    UILabel m_Time;

    [SerializeField]
    GameObject m_ItemPrefab;
    [SerializeField]
    UIScrollView m_ItemScrollView;

    [SerializeField]
    GameObject m_Box;

    /// <summary>
    /// Holds the type currently shown. CSInterfaceSpecialButton compares against it to ignore a
    /// click on the type that is already on screen.
    /// </summary>
    public CSDatabase.CSSpecialType m_NowType;

    [SerializeField]
    CSInterfaceSpecialButton[] m_InterfaceSpecialButton;

    /// <summary>
    /// Stays null until the "InterfaceMapInfo" child UI finishes loading. Click uses the null check
    /// to choose between loading the UI and reusing it.
    /// </summary>
    CSInterfaceMapInfo m_InterfaceMapInfo;
    CSDatabase.ChapterInfo m_ChapterData;
    ArrayList m_ItemArray = new ArrayList();

    void Awake()
    {
        s_instance = this;
    }

    void OnDestroy()
    {
        s_instance = null;
    }

    void Start()
    {
        CSInterfaceBasicInfo.s_instance.OnBasicDisplay(BASICINFO.ALL_RETURN);
        CSCharManager.instance.SetRoleLightActive(ROLE_LIGHT.NULL);

        if (CSGameManager.s_ChapterData != null && CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Special)
        { Show((CSDatabase.CSSpecialType)CSGameManager.s_ChapterData.m_Chapter); }
        else
        { Init(); }

        m_Box.SetActive(false);
        Invoke("HideBattleLoading", 0.5f);
    }

    /// <summary>
    /// Re-runs each button's open check, then shows the first open button in array order. If no
    /// button is open, Show is never called and the item row keeps its previous contents.
    /// </summary>
    public void Init()
    {
        // Check use
        foreach (CSInterfaceSpecialButton Obj in m_InterfaceSpecialButton)
        { Obj.Init(); }

        // Default show
        foreach (CSInterfaceSpecialButton Obj in m_InterfaceSpecialButton)
        {
            if (Obj.m_IsCanUse)
            {
                Show(Obj.GetButtonType());
                break;
            }
        }

        // 關掉顯示資訊
        if (m_InterfaceMapInfo != null)
        { m_InterfaceMapInfo.OnCloseInformation(); }
    }

    public void Show(CSDatabase.CSSpecialType NowType)
    {
        m_NowType = NowType;

        foreach (GameObject Object in m_Title)
        { Object.gameObject.SetActive(false); }
        // Type values start at 1, so type 1 selects m_Title[0]. Every title is switched off first
        // so that exactly one stays visible.
        m_Title[(int)m_NowType - 1].gameObject.SetActive(true);

        // Time
        string Value = Localization.Get("OutSide_Times");
        // m_SpecialTimes is indexed by the raw type value, unlike m_Title. The count replaces the
        // "##" placeholder inside a color tag, and the text then switches back to the label's own
        // color.
        Value = Value.Replace("##", "[FFFFFF]" + CSDataCenter.s_instance.m_SpecialTimes[(int)m_NowType] + "[FAE867]");
        m_Time.text = "[FAE867]" + Value;

        ArrayList Data = CSDatabase.instance.GetChapterData(CSDatabase.CSChapterType.Special, (int)m_NowType);
        // Clearing first resets m_ItemArray.Count to 0, so positions restart from the left edge.
        Clear();

        foreach (CSDatabase.ChapterInfo Obj in Data)
        {
            GameObject Item = Instantiate(m_ItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            Item.transform.parent = m_ItemScrollView.transform;
            Item.transform.localScale = Vector3.one;
            // Items are placed left to right, 250 units apart. The third chapter (Count 2) lands
            // at x = 500.
            Item.transform.localPosition = new Vector3(250 * m_ItemArray.Count, 0.0f, 0.0f);
            m_ItemArray.Add(Item);

            CSInterfaceSpecialItem Script = Item.gameObject.GetComponentInChildren<CSInterfaceSpecialItem>();
            Script.SetData(this, Obj);
        }

        // Resetting after all items are added lets the scroll view measure the new content.
        m_ItemScrollView.ResetPosition();
    }

    void Clear()
    {
        // Item
        if (m_ItemArray != null)
        {
            foreach (GameObject Object in m_ItemArray)
            { Destroy(Object); }
            m_ItemArray.Clear();
        }
    }

    public void Click(CSDatabase.ChapterInfo Data)
    {
        // The chapter is stored before any branch. This way ShowInformation opens the clicked
        // chapter whether it runs now or later from LoadInterfaceInfoOK.
        m_ChapterData = Data;

        // 已存在詳細地圖資訊畫面
        if (m_InterfaceMapInfo != null)
        { ShowInformation(); }

        // UI不存在
        else
        {
            m_Box.SetActive(true);
            CSUIsManager.s_LoadChildUI("InterfaceMapInfo", LoadInterfaceInfoOK);
        }
    }

    void LoadInterfaceInfoOK(GameObject GO)
    {
        // Parenting the loaded UI under this screen makes it a child that goes away with the
        // screen. m_Box is hidden only after the information has been shown.
        GO.transform.parent = this.transform;
        m_InterfaceMapInfo = GO.gameObject.GetComponentInChildren<CSInterfaceMapInfo>();

        ShowInformation();
        m_Box.SetActive(false);
    }

    void ShowInformation()
    {
        m_InterfaceMapInfo.OnOpenInformation(CSInterfaceMapInfo.InfoType.Special, m_ChapterData);
    }

    void HideBattleLoading()
    {
        CSInterfaceBattleLoading.s_instance.SetVisible(false, null, false);
        CSTutorialManager.Instance.DoTutorial(null);
    }
}
