/*
 * Displays a chapter map of stage buttons with cloud decorations and left/right paging between
 * chapters. Start works out which level to open from tutorial progress or the static arrow target,
 * then calls OnGeneralClick. That leads to ShowMap, which parses the level ID's digits and loads
 * the chapter prefab asynchronously. LoadFinish fills the new panel with clouds and stage buttons
 * from two item pools, updates the paging buttons and slides the panel in. DestroyOld returns the
 * previous panel's pooled items and replaces that panel. While m_Box is active a load is in
 * progress, and clicks and drags are ignored.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class CSInterfaceMapGeneral : MonoBehaviour
{
    /// <summary>
    /// Target chapter consulted by Start: 0 means no target, int.MaxValue means the NPC's chapter,
    /// and any other value is a chapter ID; being static, it outlives this screen.
    /// </summary>
    public static int s_ArrowChapterID = 0; 

    //==================================================================
    // Attribute
    //==================================================================
    // Stage
    [SerializeField]
    GameObject m_Box;
    [SerializeField]
    GameObject m_MapAttachObject;
    [SerializeField]
    UILabel m_StageName;
    [SerializeField]
    UISprite[] m_StageNo;

    [SerializeField]
    UIButton m_Btn_General;
    [SerializeField]
    GameObject m_BtnPic_General;

    [SerializeField]
    UIButton m_Btn_Elite;
    [SerializeField]
    GameObject m_BtnPic_Elite;

    [SerializeField]
    UISprite m_EliteObject;

    [SerializeField]
    GameObject m_ItemPrefab;

    /// <summary>
    /// Level that OnGeneralClick passes to ShowMap; ShowMap overwrites it with the first stage ID
    /// of whichever chapter it displays.
    /// </summary>
    int m_NowLevel_General = 0;

    CSDatabase.ChapterInfo m_ChapterData = null;

    /// <summary>
    /// Open section for the player's general progress, computed once in Start; GetLastLevel returns
    /// it for every mode.
    /// </summary>
    int m_LastLevel_General = 0;

    // Cloud
    [SerializeField]
    GameObject m_CloudPrefab;

    // Button
    [SerializeField]
    GameObject m_Button_Left;
    [SerializeField]
    GameObject m_Button_Right;

    //bottom UI
    [SerializeField]
    GameObject m_BottonUI;

    //==================================================================
    CSDatabase.LockType m_BtnEliteLockType = CSDatabase.LockType.KnowElite;

    CSInterfaceMapInfo m_InterfaceMapInfo;

    GameObject m_MapPanel;
    GameObject m_NewPlane;

    /// <summary>
    /// 0 swaps panels at once, 1 slides the new panel in from the left (previous chapter), -1 from
    /// the right (next chapter).
    /// </summary>
    int m_MoveType;
    int m_CloudCount = 3;
    float m_MoveTime = 0.7f;

    /// <summary>
    /// Starts at int.MaxValue so the first ShowMap never matches it and always loads; LoadFinish
    /// resets it to this value when no panel could be loaded.
    /// </summary>
    int m_NowLevel = int.MaxValue;
    int m_NowChapter = 0;

    public static CSInterfaceMapGeneral s_instance = null;

    CSItemPool m_ItemPool = null;
    CSItemPool m_CloudPool = null;
    //==================================================================
    // Button Arrow
    //==================================================================
    public static void ClearTarget()
    {
        s_ArrowChapterID = 0;
    }
    public static void SetArrow(int ArrowID)
    {
        s_ArrowChapterID = ArrowID;
    }
    public static int GetArrow()
    {
        return s_ArrowChapterID;
    }
    //==================================================================
    // Init
    //==================================================================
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
        if(CSDataCenter.s_instance.m_ShowNPC)
        {
            CSDatabase.ChapterInfo Chapter = CSDatabase.instance.GetChapterFirstInfo(CSDatabase.CSChapterType.Noraml);
            CSDataCenter.s_instance.CreateNPC(Chapter);
        }

        InitPool();

        CSDatabase.instance.SetUnLockButten(m_Btn_Elite.gameObject, m_BtnEliteLockType);
        m_EliteObject.alpha = 0;

        // Chapter Level
        if (CSTutorialManager.Instance.IsInTutorial() &&
            CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BoxingCombo)
        {
            // During the BoxingCombo tutorial the target becomes the normal chapter looked up with
            // 1 and 3, so the map opens there.
            s_ArrowChapterID = CSDatabase.instance.GetChapterInfo(CSDatabase.CSChapterType.Noraml, 1, 3).m_ID;
        }
        if (CSSceneManager.s_instance.m_ShowTutorial)
        {
            // The first unfinished of three tutorials, checked in order, decides the target
            // through its unlock data, overriding any target set above.
            TutorialType TypeID = TutorialType.None;
            if (!CSTutorialManager.Instance.CheckIsFinish((int)TutorialType.BattleButton))
            {
                TypeID = TutorialType.BattleButton;
            }
            else if (!CSTutorialManager.Instance.CheckIsFinish((int)TutorialType.BattleFree1))
            {
                TypeID = TutorialType.BattleFree1;
            }
            else if (!CSTutorialManager.Instance.CheckIsFinish((int)TutorialType.BattleAI))
            {
                TypeID = TutorialType.BattleAI;
            }
            if (TypeID != TutorialType.None)
            {
                CSDatabase.CSTutorialAndLock Data = CSDatabase.instance.GetUnLockData(TypeID.ToString());
                if (Data != null)
                {
                    s_ArrowChapterID = Data.m_Value;
                }
            }
        }

        CSPromptManager.s_ReachTatget(CSPromptManager.TargetType.Fight_General);

        SetPrompt();

        m_LastLevel_General = CSDataCenter.s_instance.GetOpenSection(CSDataCenter.m_PKHallRoad.ChapterLevel_General);

        m_NowLevel_General = m_LastLevel_General;


        if (s_ArrowChapterID != 0)
        {
            if (s_ArrowChapterID == int.MaxValue)
            {
                m_NowLevel_General = CSDataCenter.s_instance.m_NpcData.m_ChapterID;
            }
            else
            {

                CSDatabase.ChapterInfo ArrowChapter = CSDatabase.instance.GetChapterInfoById(s_ArrowChapterID);
                if (ArrowChapter != null && ArrowChapter.m_Type == CSDatabase.CSChapterType.Noraml)
                {
                    // A normal-type target is replaced by the open section GetOpenSection returns
                    // for it and looked up again; if no chapter is found, the arrow falls back to
                    // the current level.
                    s_ArrowChapterID = CSDataCenter.s_instance.GetOpenSection(s_ArrowChapterID);
                    ArrowChapter = CSDatabase.instance.GetChapterInfoById(s_ArrowChapterID);
                }

                if (ArrowChapter != null)
                {
                    m_NowLevel_General = ArrowChapter.m_ID;
                }
                else
                {
                    s_ArrowChapterID = m_NowLevel_General;
                }
            }
        }

        // Must run before OnInstObj, because ShowMap sets m_ChapterData synchronously and
        // OnInstObj reads its type.
        OnGeneralClick();
        if (CSInterfaceBasicInfo.s_instance != null)
        {
            OnInstObj(null);
        }
        else
        {
            CSUIsManager.s_Load_BasicInfo(OnInstObj);
        }
    }
    void OnInstObj(GameObject GO)
    {
        // Dream chapters show basic info without buttons and hide the bottom UI; other chapters
        // show the return button and the bottom UI.
        if (m_ChapterData.m_Type == CSDatabase.CSChapterType.Dream)
        {
            CSInterfaceBasicInfo.s_instance.OnBasicDisplay(BASICINFO.ALL_NULL);
            m_BottonUI.SetActive(false);
        }
        else
        {
            CSInterfaceBasicInfo.s_instance.OnBasicDisplay(BASICINFO.ALL_RETURN);
            m_BottonUI.SetActive(true);
        }
    }
    /// <summary>
    /// Two pools are added as components on this object: one for stage buttons and one for clouds.
    /// </summary>
    void InitPool()
    {
        m_ItemPool = gameObject.AddComponent<CSItemPool>();
        m_ItemPool.SetItemPrefab(m_ItemPrefab, false);

        m_CloudPool = gameObject.AddComponent<CSItemPool>();
        m_CloudPool.SetItemPrefab(m_CloudPrefab, false);
    }

    void ShowMap(int Level, int MoveType)
    {
        // Level is read as a decimal string: digits 0–1 give the chapter type and digits 2–3 the
        // chapter number, e.g. 1203045 gives type 12 and chapter 3; Substring throws unless the ID
        // has at least seven digits.
        string StrLevel = Level.ToString().Substring(0, 2);
        CSDatabase.CSChapterType OpenType = (CSDatabase.CSChapterType)System.Convert.ToInt32(StrLevel);

        StrLevel = Level.ToString().Substring(2, 2);
        int OpenLevel = System.Convert.ToInt32(StrLevel);

        //save old gate
        StrLevel = Level.ToString().Substring(6, 1);
        int LastMemory_Mode_General = System.Convert.ToInt32(StrLevel);

        // Mode 0 lists the chapter's stages; the first stage's ID identifies the chapter, so
        // asking for the chapter already shown returns without reloading.
        ArrayList ChapterList = CSDatabase.instance.GetAllChapterInfoById(OpenType, OpenLevel, 0);//Get first  normal gate
        CSDatabase.ChapterInfo ChapterInfo = ChapterList[0] as CSDatabase.ChapterInfo;

        if (m_NowLevel == ChapterInfo.m_ID) { return; }

        m_ChapterData = ChapterInfo;
        m_NowLevel = m_ChapterData.m_ID;

        // Marks a load in progress; it is cleared by DestroyOld or by LoadFinish when no chapter
        // can be loaded.
        m_Box.SetActive(true);
        m_MoveType = MoveType;

        m_NowLevel_General = m_ChapterData.m_ID;

        // Chapter data key: type × 100000 + chapter × 1000, e.g. type 12, chapter 3 gives 1203000.
        int DataKey = (int)m_ChapterData.m_Type * 100000 + m_ChapterData.m_Chapter * 1000;

        CSDatabase.ChapterData Data = CSDatabase.instance.GetChapterData(DataKey);

        string ChpaterName = string.Empty;
        if(m_ChapterData.m_Type != CSDatabase.CSChapterType.Dream)
        {
            // Non-Dream chapters get a localized "Chapter" + number prefix before the chapter's
            // name.
            ChpaterName = Localization.Get("Chapter" + m_ChapterData.m_Chapter) + " ";
        }
        m_StageName.text = ChpaterName + Data.m_Name;


        m_NowChapter = DataKey + m_ChapterData.m_Mode;

        // Loads the prefab named "C" plus the chapter data ID from Prefab/Chapter under
        // m_MapAttachObject and calls LoadFinish with the result.
        CSLoadingGameObject.LoadPrefabAndInstanceByAsync("C" + Data.m_ID.ToString(), "Prefab/Chapter", true, LoadFinish, m_MapAttachObject);
    }
    void LoadFinish(GameObject Panel)
    {
        // A failed load falls back to the previous chapter; if there is none, the level is reset
        // so a later ShowMap is not skipped, the box is hidden and the General button is
        // re-enabled.
        if (Panel == null)
        {
            CSDatabase.ChapterInfo ChapterInfo = GetPreChapterInfo();
            if (ChapterInfo == null)
            {
                m_NowLevel = int.MaxValue;
                m_Box.SetActive(false);
                m_Btn_General.enabled = true;
                return;
            }
            ShowMap(ChapterInfo.m_ID, 0);
        }
        else
        {
            m_NewPlane = Panel;
            // With move type 0 the old panel is removed before the new one is filled; with sliding
            // types DestroyOld runs when the slide tween ends.
            if (m_MoveType == 0)
            {
                DestroyOld();
            }
            ShowCloud();
            ShowPos();
            UpdateButton();
            ShowMove();

            // After one second HideBattleLoading runs the tutorial step and hides the loading UI.
            Invoke("HideBattleLoading", 1.0f);
        }
    }
    void ShowCloud()
    {
        // Each cloud is recorded in the map's m_CloudData so DestroyOld can return it to the cloud
        // pool.
        CSMap Map = m_NewPlane.gameObject.GetComponentInChildren<CSMap>();
        for (int i = 0; i < m_CloudCount; ++i)
        {
            GameObject Obj = m_CloudPool.GetFreeItem();
            Obj.transform.parent = m_NewPlane.transform;
            Obj.transform.localScale = Vector3.one;
            Obj.gameObject.SetActive(true);

            Map.m_CloudData.Add(Obj);
        }
    }
    void ShowPos()
    {
        GameObject Before = null;

        CSMap Map = m_NewPlane.gameObject.GetComponentInChildren<CSMap>();

        ArrayList ChapterList = CSDatabase.instance.GetAllChapterInfoById(m_ChapterData.m_Type, m_ChapterData.m_Chapter, 0);
        foreach (CSDatabase.ChapterInfo ChapterInfo in ChapterList)
        {
            // Stage anchors are found by GameObject.Find using the attach ID as the object name; a
            // missing anchor is logged and skipped, so that stage gets no button or path.
            GameObject Pos = GameObject.Find(ChapterInfo.m_AttachID.ToString());
            if (Pos == null)
            {
                Debug.Log("Not found pos " + ChapterInfo.m_Section);
                continue;
            }
            GameObject Obj = m_ItemPool.GetFreeItem();
            Obj.transform.parent = m_NewPlane.transform;
            Obj.transform.localScale = Vector3.one;
            Obj.transform.localPosition = Pos.transform.localPosition;


            Map.m_PosData.Add(Obj);



            
            // The status entry whose ID matches the attach ID after dropping the last digit
            // replaces it, and the last match wins; e.g. attach 1203045 and status 1203047 both
            // give 120304, so 1203047 is shown.
            int StatusID = ChapterInfo.m_AttachID;
            for (int i = 0; i < CSDataCenter.m_PKHallRoad.ChapterLevel_Status.Count; ++i)
            {
                if (StatusID / 10 == CSDataCenter.m_PKHallRoad.ChapterLevel_Status[i] / 10)
                {
                    StatusID = CSDataCenter.m_PKHallRoad.ChapterLevel_Status[i];
                }
            }
            CSDatabase.ChapterInfo StatusInfo =CSDatabase.instance.GetChapterInfoById(StatusID);

            CSMapGeneralButton Button = Obj.gameObject.GetComponentInChildren<CSMapGeneralButton>();
            Button.Show(StatusInfo);

            // The first button has no path; each later button stretches its path back to the
            // previous button, e.g. an offset of (30, 40) gives width 50 and an angle of about
            // 53.13°.
            if (Before == null)
            {
                Button.m_Path.gameObject.SetActive(false);
            }
            else
            {
                Button.m_Path.gameObject.SetActive(true);

                float Dis = Vector3.Distance(Before.transform.localPosition, Button.gameObject.transform.localPosition);
                Button.m_Path.width = (int)Dis;

                Vector3 Dif = Button.gameObject.transform.localPosition - Before.transform.localPosition;
                Dif = transform.InverseTransformDirection(Dif);
                float angle = Mathf.Atan2(Dif.y, Dif.x) * Mathf.Rad2Deg;

                Button.m_Path.transform.localEulerAngles = new Vector3(0.0f, 0.0f, angle);
            }
            Before = Button.gameObject;
        }
    }
    void ShowMove()
    {
        // The elite sprite's width is the slide distance: the new panel starts one width off to
        // one side and the old panel moves one width to the other side over m_MoveTime; move type
        // 0 skips the tweens.
        int W = m_EliteObject.width;
        if (m_MoveType == 1)
        {
            m_NewPlane.transform.localPosition = new Vector3(-W, 0, 0);
            CSCommonFunctionScript.LocalMoveTo(m_NewPlane.transform, Vector3.zero, m_MoveTime, EaseType.EaseInSine, DestroyOld);
            CSCommonFunctionScript.LocalMoveTo(m_MapPanel.transform, new Vector3(W, 0, 0), m_MoveTime);
        }
        else if (m_MoveType == -1)
        {
            m_NewPlane.transform.localPosition = new Vector3(W, 0, 0);
            CSCommonFunctionScript.LocalMoveTo(m_NewPlane.transform, Vector3.zero, m_MoveTime, EaseType.EaseInSine, DestroyOld);
            CSCommonFunctionScript.LocalMoveTo(m_MapPanel.transform, new Vector3(-W, 0, 0), m_MoveTime);
        }



    }

    void UpdateButton()
    {
        {
            // Left is shown only if a previous chapter exists with the same type and mode.
            CSDatabase.ChapterInfo ChapterInfo = GetPreChapterInfo();
            if (ChapterInfo != null)
            {
                m_Button_Left.gameObject.SetActive(true);
            }
            else
            {
                m_Button_Left.gameObject.SetActive(false);
            }

            ChapterInfo = GetNextChapterInfo();
            if (ChapterInfo != null)
            { 
                // Right is shown only when the player's progress chapter is beyond the one
                // displayed, e.g. progress chapter 3 showing chapter 2 shows it, while showing
                // chapter 3 hides it.
                CSDatabase.ChapterInfo Now = CSDatabase.instance.GetChapterInfoById(CSDataCenter.m_PKHallRoad.ChapterLevel_General);
                if (Now.m_Chapter <= m_ChapterData.m_Chapter)
                {
                    m_Button_Right.gameObject.SetActive(false);
                }
                else {
                    m_Button_Right.gameObject.SetActive(true);
                }
            }
            else
            {
                m_Button_Right.gameObject.SetActive(false);
            }

           
        }
    }

    /// <summary>
    /// Pooled clouds and buttons are parented to the old panel, so they are handed back to their
    /// pools before that panel is destroyed; the new panel then becomes current.
    /// </summary>
    void DestroyOld()
    {
        if (m_MapPanel != null)
        {
            CSMap Map = m_MapPanel.gameObject.GetComponentInChildren<CSMap>();

            foreach (GameObject Obj in Map.m_PosData)
            {
                m_ItemPool.AddToFree(Obj);
            }

            foreach (GameObject Obj in Map.m_CloudData)
            {
                m_CloudPool.AddToFree(Obj);
            }

            Destroy(m_MapPanel);
            Resources.UnloadUnusedAssets();
        }
        m_MapPanel = m_NewPlane;
        m_Box.SetActive(false);
        // OnGeneralClick disabled both mode buttons; only the button of the other mode is
        // re-enabled here. The current mode's picture is drawn at full size, the other at 0.8, and
        // the elite overlay fades accordingly.
        if (m_ChapterData.m_Mode == (int)CSDatabase.CSChapterMode.Normal)
        {
            m_Btn_Elite.enabled = true;
            m_BtnPic_General.transform.localScale = new Vector3(1, 1, 1);
            m_BtnPic_Elite.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            CSCommonFunctionScript.AlphaBlending(m_EliteObject, 0.5f, 0);
        }
        else if (m_ChapterData.m_Mode == (int)CSDatabase.CSChapterMode.Elite)
        {
            m_Btn_General.enabled = true;
            m_BtnPic_General.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            m_BtnPic_Elite.transform.localScale = new Vector3(1, 1, 1);
            CSCommonFunctionScript.AlphaBlending(m_EliteObject, 0.5f, 1);
        }
        else
        {
            m_BtnPic_General.transform.localScale = new Vector3(1, 1, 1);
            m_BtnPic_Elite.transform.localScale = new Vector3(1, 1, 1);
            m_EliteObject.alpha = 0;
        }
    }

    /// <summary>
    /// Previous chapter of the same type and mode, or null when the lookup returns no stages.
    /// </summary>
    CSDatabase.ChapterInfo GetPreChapterInfo()
    {
        ArrayList ChapterList = CSDatabase.instance.GetAllChapterInfoById(m_ChapterData.m_Type,
            m_ChapterData.m_Chapter - 1, m_ChapterData.m_Mode);
        if (ChapterList.Count > 0)
        {
            return ChapterList[0] as CSDatabase.ChapterInfo;
        }
        return null;
    }
    CSDatabase.ChapterInfo GetNextChapterInfo()
    {
        // The next chapter must have chapter data before its stages are looked up, e.g. type 12,
        // chapter 3 checks key 1204000.
        int Key = (int)m_ChapterData.m_Type * 100000 + (m_ChapterData.m_Chapter + 1) * 1000;
        CSDatabase.ChapterData Data = CSDatabase.instance.GetChapterData(Key);
        if (Data == null)
            return null;

        ArrayList ChapterList = CSDatabase.instance.GetAllChapterInfoById(m_ChapterData.m_Type, m_ChapterData.m_Chapter + 1, m_ChapterData.m_Mode);
        if (ChapterList.Count > 0)
        {
            return ChapterList[0] as CSDatabase.ChapterInfo;
        }
        return null;
    }

    public void OnOpenInformation(CSDatabase.ChapterInfo ChapterInfo)
    {
        CSTutorialManager.Instance.Click(float.MaxValue);

        m_ChapterData = ChapterInfo;
        // The map info UI is loaded once, parented under this object by LoadInterfaceInfoOK, and
        // reused afterwards.
        if (m_InterfaceMapInfo != null)
        {
            ShowInformation();
        }
        else
        {
            CSUIsManager.s_LoadChildUI("InterfaceMapInfo", LoadInterfaceInfoOK);
        }
    }
    void LoadInterfaceInfoOK(GameObject GO)
    {
        GO.transform.parent = transform;
        m_InterfaceMapInfo = GO.gameObject.GetComponentInChildren<CSInterfaceMapInfo>();

        ShowInformation();
    }

    void ShowInformation()
    {

        m_InterfaceMapInfo.OnOpenInformation(CSInterfaceMapInfo.InfoType.Normal, m_ChapterData);
        CSTutorialManager.Instance.DoTutorial();
    }

    public void OnGeneralClick()
    {
        if (m_Box.activeSelf)
        {
            return;
        }
        m_Btn_General.enabled = false;
        m_Btn_Elite.enabled = false;
        ShowMap(m_NowLevel_General, 0);
    }
    public void OnEliteClick()
    {
    }
    /// <summary>
    /// Relies on the left button being visible only when a previous chapter exists, because a null
    /// result would be dereferenced here.
    /// </summary>
    public void OnClickLeft()
    {
        CSDatabase.ChapterInfo ChapterData = GetPreChapterInfo();
        ShowMap(ChapterData.m_ID, 1);
    }

    public void OnClickRight()
    {
        CSDatabase.ChapterInfo ChapterData = GetNextChapterInfo();
        // Below the unlock level a message is shown, with "##" replaced by the required level in
        // the message colour, closed by the label colour tag "[-]".
        if(CSDataCenter.m_PKHallRoad.LV < ChapterData.m_UnlockLv)
        {
            string Message = Localization.Get("Message_OpenNeedLv");
            Message = Message.Replace("##", CSMessage.s_Color + ChapterData.m_UnlockLv.ToString() + "[-]");
            CSMessageDisplay.s_instance.OnMessageDisplay(Message, 3.0f);
        }
        else
        {
            ShowMap(ChapterData.m_ID, -1);
        }

    }
    /// <summary>
    /// Dragging right pages to the previous chapter and dragging left to the next; both are blocked
    /// during tutorials and loads and need the matching button to be visible.
    /// </summary>
    public void OnDragRight()
    {
        if (CSTutorialManager.Instance.IsInTutorial())
            return;
        if (m_Box.activeSelf)
        {
            return;
        }
        if (m_Button_Left.activeSelf)
        {
            OnClickLeft();
        }
    }
    public void OnDragLeft()
    {
        if (CSTutorialManager.Instance.IsInTutorial())
            return;
        if (m_Box.activeSelf)
        {
            return;
        }
        if (m_Button_Right.activeSelf)
        {
            OnClickRight();
        }
    }

    void HideBattleLoading()
    {
        CSTutorialManager.Instance.DoTutorial();
        CSTutorialManager.Instance.SetVisible(true);
        //Hide LoadingUI
        CSInterfaceBattleLoading.s_instance.SetVisible(false);
    }

    /// <summary>
    /// Creates an empty anchor half the elite sprite's width above the Elite button, used as the
    /// prompt target for elite fights.
    /// </summary>
    public void SetPrompt()
    {
        // Set Prompt Target. ( Must after local data updated.
        GameObject TargetObj2 = new GameObject();
        TargetObj2.transform.parent = m_Btn_Elite.transform.parent;
        TargetObj2.transform.position = m_Btn_Elite.transform.position;

        TargetObj2.transform.localScale = m_Btn_Elite.transform.localScale;
        UISprite Sprite = m_Btn_Elite.GetComponent<UISprite>();
        if (Sprite != null)
        {
            TargetObj2.transform.localPosition += new Vector3(0.0f, Sprite.width * 0.5f, 0.0f);
        }
        CSPromptManager.s_CheckTargetType(m_Btn_General.transform, CSPromptManager.TargetType.Fight_General);
        CSPromptManager.s_CheckTargetType(TargetObj2.transform, CSPromptManager.TargetType.Fight_Elite);
    }

    /// <summary>
    /// Mode is ignored; the general open section is always returned.
    /// </summary>
    public int GetLastLevel(int Mode)
    {

        return m_LastLevel_General;
    }
}
