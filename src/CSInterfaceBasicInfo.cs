/*
 * Drives the top info bar of the hall screens: head icon, name, level, general and virtual coins,
 * and an AP counter with a press-and-hold recovery timer. The instance registers itself in Awake
 * and fills every label from CSDataCenter.m_PKHallRoad in Start; other code calls the Update
 * methods when that data changes. OnBasicDisplay picks which parts of the bar are shown.
 * OnReturnClick goes back to the last UI recorded in CSUIsManager.s_FrontList, showing the battle
 * loading screen when needed. Each frame the bar also chooses between the two in-app purchase
 * widgets and keeps the AP timer text current.
 */
using UnityEngine;

public class CSInterfaceBasicInfo : MonoBehaviour
{
    /// <summary>
    /// Update sets this to true when the bar sits under one of the two named scene managers;
    /// nothing shown here sets it back to false.
    /// </summary>
    public bool MonoAPK = false;
    public GameObject NormalIAP;
    public GameObject MonoIAP;

    #region Singleton

    /// <summary>
    /// Holds the last instance to run Awake; only DestroyInstance clears it.
    /// </summary>
    public static CSInterfaceBasicInfo s_instance;

    #endregion

    #region public region
    public GameObject m_All;
    public GameObject m_BG;
    public GameObject m_BasicAll;
    public GameObject m_HallroaInfo = null;
    public GameObject m_HallroaInfoNoLv = null;
    public GameObject m_Return = null;
    public UISprite m_RoleIcon;
    public UILabel Lab_Hallroad;
    public UILabel Lab_Hallroad_1;
    public UILabel Lab_CoinVirtual;
    public UILabel Lab_CoinGeneral;
    public UILabel Lab_AP;
    public UILabel Lab_LevelHallroad;
    public UILabel Lab_LevelHallroad2;

    public GameObject m_APTimeInfo;
    public UILabel m_Lab_APTime;

    #endregion

    #region Unity base function
    private void Awake()
    {
        s_instance = this;
    }

    public void DeletePVP()
    {
        PlayerPrefs.DeleteKey("PVP");
    }

    void Start()
    {
        // The AP timer popup starts hidden and is shown only while the AP counter is held, through
        // OnPressAP and OnReleaseAP.
        m_APTimeInfo.SetActive(false);
        UpdateRoleIcon();
        UpdateName();
        UpdateAP();
        UpdateLV();
        UpdateCoinGeneral();
        UpdateCoinVirtual();
    }

    public static void DestroyInstance()
    {
        if (s_instance != null)
        {
            Destroy(s_instance.gameObject);
            s_instance = null;
        }
    }
    #endregion

    #region public function
    public void UpdateRoleIcon()
    {
        // Sprite names follow the pattern "head_" plus the role returned by GetNowRole.
        m_RoleIcon.spriteName = "head_" + CSDataCenter.s_instance.GetNowRole();
    }
    public void UpdateName()
    {
        Lab_Hallroad.text = CSDataCenter.m_PKHallRoad.Name;
        Lab_Hallroad_1.text = CSDataCenter.m_PKHallRoad.Name;
    }
    public void UpdateCoinGeneral()
    {
        Lab_CoinGeneral.text = CSDataCenter.m_PKHallRoad.Coin_General.ToString();
    }
    public void UpdateCoinVirtual()
    {
        Lab_CoinVirtual.text = CSDataCenter.m_PKHallRoad.Coin_Virtual.ToString();
    }  
    public void UpdateAP()
    {
        // The cap depends on level. Example: AP 30 with a cap of 30 gives "[00FFFF]30[-]/30",
        // where the NGUI colour tag marks a full bar; AP 12 gives plain "12/30".
        int MaxAP = CSDatabase.instance.GetMaxAP(CSDataCenter.m_PKHallRoad.LV);
        string vString = "";
        if (CSDataCenter.m_PKHallRoad.AP >= MaxAP)
        {
            vString += "[00FFFF]";
        }
        vString += CSDataCenter.m_PKHallRoad.AP.ToString();
        if (CSDataCenter.m_PKHallRoad.AP >= MaxAP)
        {
            vString += "[-]";
        }
        vString += "/" + MaxAP.ToString();

        Lab_AP.text = vString;
    }
    public void UpdateLV()
    {
        Lab_LevelHallroad.text = CSDataCenter.m_PKHallRoad.LV.ToString();
        Lab_LevelHallroad2.text = CSDataCenter.m_PKHallRoad.LV.ToString();
    }
    public void init(bool enable)
    {
        // Shows or hides the whole bar object, which also stops or resumes its per-frame Update.
        gameObject.SetActive(enable);
    }

    public void InterfaceSwitch(bool enable)
    {
    }

    public void OnReturnClick()
    {
        // ===== 取得前一場景 =====
        if (CSUIsManager.s_FrontList.Count == 0)
        {
            return;
        }
        // The last entry of s_FrontList is the UI to return to. The empty-list check above also
        // lets CheckReturnLoading index that entry.
        string vChildUI = CSUIsManager.s_FrontList[CSUIsManager.s_FrontList.Count - 1];
        // The main panel name is read before any load call, so the music switch below refers to
        // the panel being left.
        string vFightUI = CSUIsManager.s_MainPanel.name;
        // GetFrontScene gives "Hallroad" for the known hall UIs and "Null" otherwise.
        string vScene = GetFrontScene(vChildUI);

        bool vLoading = CheckReturnLoading();
        if (vLoading)
        {
            CSInterfaceBattleLoading.s_instance.SetVisible(true, null);
        }

        CSTutorialManager.Instance.Click(float.MaxValue);

        // When the target scene differs, the scene and front UI are loaded together; otherwise
        // only the front UI is reloaded in place.
        if (CSUIsManager.s_CurrentScene != vScene)
        {
            CSUIsManager.s_LoadScene_FrontUI(vScene);
        }
        else
        {
            CSUIsManager.s_LoadFrontUI(null);
        }
        // Leaving the fighting panel switches the music to the InGameEnd track.
        switch (vFightUI)
        {
            case "InterfaceFighting":
                CSAudioManager.m_AudioManager.ChangeMusic((int)CSAudioManager.AD_Type.InGameEnd);
                break;
        }
    }

    /// <summary>
    /// Returns true, so a loading screen is shown, in three cases: the scene is not Hallroad, the
    /// main panel is BoxingHall, or the Character panel is returning anywhere except BoxingHall.
    /// </summary>
    private bool CheckReturnLoading()
    {
        if (CSUIsManager.s_CurrentScene != "Hallroad")
        {
            return true;
        }
        if (CSUIsManager.s_MainPanel.name == "InterfaceBoxingHall")
        {
            return true;
        }
        if (CSUIsManager.s_MainPanel.name == "InterfaceCharacter" && CSUIsManager.s_FrontList[CSUIsManager.s_FrontList.Count - 1] != "InterfaceBoxingHall")
        {
            return true;
        }
        return false;
    }

    private string GetFrontScene(string frontUI)
    {
        // Only the six hall UIs listed map to "Hallroad". Any other name yields "Null", which
        // OnReturnClick treats as a scene to load whenever the current scene has another name.
        string vResult = "Null";

        switch (frontUI)
        {
            case "InterfaceBoxingHall":
            case "InterfaceCharacter":
            case "InterfaceEquipment":
            case "InterfaceTraining":
            case "InterfaceLogistics":
            case "InterfaceItem":
                vResult = "Hallroad";
                break;
        }
        return vResult;
    }

    public void OnBasicDisplay(BASICINFO Index)
    {
        // Each mode except NULL sets every child explicitly, so the result does not depend on the
        // previous mode. NULL hides only the root m_All and leaves the children for the next mode
        // to overwrite.
        switch (Index)
        {
            case BASICINFO.ALL_HALLROAL:
                m_All.SetActive(true);
                // ALL_HALLROAL shows the info block with level. ALL_RETURN and ALL_NULL swap it
                // for m_HallroaInfoNoLv and differ only in the return button. RETURN shows only
                // the return button, without background.
                m_HallroaInfo.SetActive(true);
                m_BasicAll.SetActive(true);
                m_Return.SetActive(false);
                m_BG.SetActive(true);
                m_HallroaInfoNoLv.SetActive(false);
                break;
            case BASICINFO.ALL_RETURN:
                m_All.SetActive(true);
                m_HallroaInfo.SetActive(false);
                m_BasicAll.SetActive(true);
                m_Return.SetActive(true);
                m_BG.SetActive(true);
                m_HallroaInfoNoLv.SetActive(true);
                break;
            case BASICINFO.ALL_NULL:
                m_All.SetActive(true);
                m_HallroaInfo.SetActive(false);
                m_BasicAll.SetActive(true);
                m_Return.SetActive(false);
                m_BG.SetActive(true);
                m_HallroaInfoNoLv.SetActive(true);
                break;
            case BASICINFO.RETURN:
                m_All.SetActive(true);
                m_Return.SetActive(true);
                m_HallroaInfo.SetActive(false);
                m_BasicAll.SetActive(false);
                m_BG.SetActive(false);
                m_HallroaInfoNoLv.SetActive(false);
                break;
            case BASICINFO.NULL:
                m_All.SetActive(false);
                break;
        }
    }
    #endregion
    #region Click Event

    private void ClickName()
    {
        // Plays the confirm sound, then opens the InterfaceSetting child UI.
        CSButtonAudioScript.ButtonSound(CSButtonAudioScript.Button_Type.CONFIRM);
        CSUIsManager.s_LoadChildUI("InterfaceSetting");
    }
    #endregion

    private void Update()
    {
        // Runs every frame. When a parent exists, the chain parent.parent.parent must also exist
        // for the name checks below.
        if (transform.parent != null)
        {
            // Under SceneManagerMonoAPK or SceneManagerMonoAPKTest, the Mono purchase widget
            // replaces the normal one. With no parent at all, neither widget is touched.
            if (transform.parent.transform.parent.transform.parent.gameObject.name == "SceneManagerMonoAPK" ||
                transform.parent.transform.parent.transform.parent.gameObject.name == "SceneManagerMonoAPKTest"
                )
            {
                MonoAPK = true;

                if (MonoAPK)
                {
                    NormalIAP.SetActive(false);
                    MonoIAP.SetActive(true);
                }
                else
                {
                    NormalIAP.SetActive(true);
                    MonoIAP.SetActive(false);
                }
            }
            else
            {
                NormalIAP.SetActive(true);
                MonoIAP.SetActive(false);
            }
        }

        // The recovery text is rebuilt every frame while the popup is open.
        if (m_APTimeInfo.activeSelf)
        {
            string ttString;
            int vMaxAP = CSDatabase.instance.GetMaxAP(CSDataCenter.m_PKHallRoad.LV);
            if (CSDataCenter.m_PKHallRoad.AP >= vMaxAP)
            {
                ttString = Localization.Get("ApIsFull");
            }
            else
            {
                // Time until the next point is the last add time plus one recovery interval, minus
                // now.
                long vNextRecoveryTime = CSDataCenter.m_PKHallRoad.APLastAddTime + CSDataCenter.s_RecoveryAPTime - CSDataCenter.s_instance.GetNowTime();
                ttString = Localization.Get("RecoveryApOne");
                ttString = ttString.Replace("##", CSCommonFunctionScript.TimeLongToString(vNextRecoveryTime, 2));

                // The total adds one full interval for each point still missing after the next
                // one. Example: interval 300, last add 1000, now 1100, AP 27, cap 30 gives next
                // 200 and total 200 + 300 × (30 − 28) = 800.
                long vAllRecoveryTime = (
                    CSDataCenter.m_PKHallRoad.APLastAddTime + CSDataCenter.s_RecoveryAPTime - CSDataCenter.s_instance.GetNowTime()
                    + CSDataCenter.s_RecoveryAPTime * (vMaxAP - (CSDataCenter.m_PKHallRoad.AP + 1))
                    );
                // The first "##" is already replaced before this line is appended, so the next
                // Replace reaches only the placeholder in the RecoveryApAll text.
                ttString += "\n" + Localization.Get("RecoveryApAll");
                ttString = ttString.Replace("##", CSCommonFunctionScript.TimeLongToString(vAllRecoveryTime, 3));
            }
            m_Lab_APTime.text = ttString;
        }

        if (m_Return.activeSelf)
        {
            // While the return button is visible, its transform is passed to
            // CSPromptManager.s_ForReturn every frame.
            CSPromptManager.s_ForReturn(m_Return.transform);
        }
    }

    public void OnPressAP()
    {
        m_APTimeInfo.SetActive(true);
    }

    public void OnReleaseAP()
    {
        m_APTimeInfo.SetActive(false);
    }
}
