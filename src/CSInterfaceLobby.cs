/*
 * Drives the lobby screen. Awake clears the three battle-mode flags, registers the static instance
 * and checks the entry tutorial. Start loads the role and background textures, and the background
 * callback chains the remaining setup: the basic-info panel, button notes, clouds and the NPC,
 * then hiding the loading screen after half a second. Each frame, Update picks which purchase
 * panel to show from the name of the third ancestor object. Number keys 1 and 2 recenter the
 * scroll view on a button.
 */
using UnityEngine;
using System;
using Holoville.HOTween.Core;

public class CSInterfaceLobby : MonoBehaviour
{
    public bool MonoAPK;
    public GameObject NormalIAP;
    public GameObject MonoIAP;

    /// <summary>
    /// Set in Awake and reset to null in OnDestroy, so other code sees null while no lobby exists.
    /// </summary>
    public static CSInterfaceLobby s_instance = null;

    public GameObject FBCanvas;

    [SerializeField]
    UICenterOnChild[] m_CenterOnChild;
    [SerializeField]
    CSLobbyButton[] m_LobbyBtn;
    [SerializeField]
    GameObject m_SpecialBattlePanel;
    [SerializeField]
    CSTexture m_RoleInteractive;
    [SerializeField]
    CSTexture m_Background;
    [SerializeField]
    CSInterfaceNPC m_NpcMessage;
    [SerializeField]
    GameObject m_NPCPrefab;
    [SerializeField]
    GameObject m_NPCAttach;
    [SerializeField]
    GameObject m_CloudPrefab;
    [SerializeField]
    GameObject m_CloudAttach;
    [SerializeField]
    CSMap m_NPC;
    [SerializeField]
    GameObject m_ScrollView;
    public GameObject m_TutorialEffect;

    private CSMapAI m_MapAI = null;
    /// <summary>
    /// Number of clouds ShowCloud takes from the pool on each call.
    /// </summary>
    private int m_CloudCount = 3;
    private CSItemPool m_CloudPool;

    private void Awake()
    {
        if (CSDataManager.s_instance.GetCurrentType() != GAMETYPE.MODE)
        {
            FBCanvas.SetActive(true);
        }

        // Removing the mode flags makes every lobby visit start with none set; PVP, ASSASSIN and
        // DUAL set them to 1 again.
        PlayerPrefs.DeleteKey("PVP");
        PlayerPrefs.DeleteKey("ASSASSIN");
        PlayerPrefs.DeleteKey("DUAL");

        s_instance = this;

        // Runs in Awake, so the blueprint tutorial is chosen before Start begins loading textures.
        DoTutorial();
    }

    public void PVP()
    {
        PlayerPrefs.SetInt("PVP", 1);
        Debug.Log("SetPVP//////////////////////////////////////////////////////////////////////");
    }

    public void ASSASSIN()
    {
        PlayerPrefs.SetInt("ASSASSIN", 1);
        Debug.Log("Set ASSASSIN//////////////////////////////////////////////////////////////////////");
    }

    public void DUAL()
    {
        PlayerPrefs.SetInt("DUAL", 1);
        Debug.Log("Set DUAL//////////////////////////////////////////////////////////////////////");
    }
    void OnDestroy()
    {
        s_instance = null;
    }

    void Start()
    {
        CSInterfaceMapGeneral.ClearTarget();
        m_NpcMessage.gameObject.SetActive(false);
        // The pool must exist before ShowCloud runs, which happens later through the background
        // texture callback.
        InitPool();
        m_RoleInteractive.SetTexture("NPC", "Texture/Character/" + CSDataCenter.m_PKRoleInfo.RoleID, (int)NearTextureId.LOBBY_SELF_AND_NPC, null);
        // LoadBackgroundFinish runs once the background is loaded and drives the rest of the lobby
        // setup.
        m_Background.SetTexture("Lobby_bg", "Texture/BG", (int)NearTextureId.LOBBY_BG, LoadBackgroundFinish);
        CSCharManager.instance.SetRoleLightActive(ROLE_LIGHT.EQUIP);
    }

    public void Update()
    {
        
		// This check guards the whole if/else below, so an object with no parent changes neither
		// purchase panel; the key checks after it run either way.
		if(this.transform.parent != null)
            
        if (this.transform.parent.transform.parent.transform.parent.gameObject.name == "SceneManagerMonoAPK" || this.transform.parent.transform.parent.transform.parent.gameObject.name == "SceneManagerMonoAPKTest")
        {
            MonoAPK = true;

            if (MonoAPK == true)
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
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            CenterOnChild(CSLobbyButton.LOBBYBUTTONTYPE.FRIEND);
        }
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            CenterOnChild(CSLobbyButton.LOBBYBUTTONTYPE.HALLROAD);
        }
    }

    /// <summary>
    /// Every button whose type matches gets the flag, so duplicated types are all updated.
    /// </summary>
    public void UpdateNote(CSLobbyButton.LOBBYBUTTONTYPE BtnType, bool Flag)
    {
        foreach (CSLobbyButton data in m_LobbyBtn)
        {
            if (data.m_LobbyButtonType == BtnType)
            {
                data.SetNoteActive(Flag);
            }
        }
    }

    /// <summary>
    /// The enum value is used as an array index, so m_CenterOnChild must be ordered by
    /// LOBBYBUTTONTYPE and hold an entry for each value used. Enabling then disabling at once lets
    /// the component run its enable handling a single time and leaves it off.
    /// </summary>
    public void CenterOnChild(CSLobbyButton.LOBBYBUTTONTYPE type)
    {
        if (m_CenterOnChild[(int)type] != null)
        {
            m_CenterOnChild[(int)type].enabled = true;
            m_CenterOnChild[(int)type].enabled = false;
        }
    }

    void LoadBackgroundFinish()
    {
        if (CSInterfaceBasicInfo.s_instance != null)
        {
            // The panel already exists, so the callback is called directly; its argument is not
            // used.
            OnInstObj(null);
        }
        else
        {
            CSUIsManager.s_Load_BasicInfo(OnInstObj);
        }
        UpdateNote(CSLobbyButton.LOBBYBUTTONTYPE.SIGNIN_REWARD, CSDataCenter.s_instance.m_SignInCanGet);
        CSDataCenter.s_instance.UpdateMailIcon();
        CSDataCenter.s_instance.UpdateMissionIcon();
        // Clouds and the NPC are placed only after the background has loaded.
        ShowCloud();
        ShowNPC();
    }
    void OnInstObj(GameObject obj)
    {
        CSInterfaceBasicInfo.s_instance.init(true);
        CSInterfaceBasicInfo.s_instance.OnBasicDisplay(BASICINFO.ALL_HALLROAL);
        CSAudioManager.m_AudioManager.ChangeMusic(ENUM_MUSIC_TYPE.HALL_ROAD, true);
        // Invoke finds the method by its name as a string, so renaming HideLoading breaks this
        // call without a compile error.
        Invoke("HideLoading", 0.5f);
    }
    void HideLoading()
    {
        CSInterfaceBattleLoading.s_instance.SetVisible(false);
        if (CSTutorialManager.Instance.IsInTutorial())
        {
            CSTutorialManager.Instance.DoTutorial();
            // Moves the lobby scroll view back to the world origin so the tutorial starts from a
            // known position.
            m_ScrollView.transform.position = Vector3.zero;
        }
        else
        {
            CSTutorialUnlock.s_ShowTutorialCallback();
            CSTutorialUnlock.s_DoWaitList();
            CSMessageEvaluation.s_instance.OnMessageDisplay();
        }
    }
    public void ClickShowSpecialBattlePanel()
    {
    }
    void DoTutorial()
    {
        if (!CSTutorialManager.Instance.IsInTutorial())
        {
            // The blueprint tutorial is shown only if step one is unfinished and the owned
            // blueprints include Bikini. It returns at the first match.
            if (!CSTutorialManager.Instance.CheckIsFinish((int)TutorialType.Step01))
            {
                foreach (CSDatabase.InventoryType data in CSDatabase.instance.FindOwnBlueprint(false))
                {
                    if (data == CSDatabase.InventoryType.Bikini)
                    {
                        CSTutorialManager.Instance.ShowTutorial(TutorialType.KnowBlueprint, null, true, 2);
                        m_ScrollView.transform.position = Vector3.zero;
                        return;
                    }
                }
            }
            if (!CSTutorialManager.Instance.CheckIsFinish((int)TutorialType.UnlockGlove))
                if (!CSDatabase.instance.GetLockResult(CSDatabase.LockType.EquipGloves, false))
                    return;
            if (!CSTutorialManager.Instance.CheckIsFinish((int)TutorialType.UnlockSuit))
                if (!CSDatabase.instance.GetLockResult(CSDatabase.LockType.EquipSuit, false))
                    return;
            if (!CSTutorialManager.Instance.CheckIsFinish((int)TutorialType.UnlockShoes))
                if (!CSDatabase.instance.GetLockResult(CSDatabase.LockType.EquipShoes, false))
                    return;
            if (!CSTutorialManager.Instance.CheckIsFinish((int)TutorialType.UnlockLottery))
                if (!CSDatabase.instance.GetLockResult(CSDatabase.LockType.Lottery, false))
                    return;
        }
    }

    public int GetPassState(TutorialType Type)
    {
        // Defaults to 2. It returns the StartTutorial step only when the mission targeted by this
        // unlock's value is in the GetFinish state.
        int StartStep = 2;
        CSDatabase.CSTutorialAndLock UnLockData = CSDatabase.instance.GetUnLockData(Type.ToString());
        CSDatabase.MissionInfo MisData = CSDatabase.instance.GetMissionInfoByTargetId(UnLockData.m_Value);
        if (MisData != null)
            if (MisData.m_State == CSDatabase.MissionState.GetFinish)
                StartStep = (int)TutorialStep.StartTutorial;
        return StartStep;
    }

    void InitPool()
    {
        m_CloudPool = gameObject.AddComponent<CSItemPool>();
        m_CloudPool.SetItemPrefab(m_CloudPrefab, false);
    }

    void ShowCloud()
    {
        for (int i = 0; i < m_CloudCount; i++)
        {
            // Each cloud is also added to m_NPC.m_CloudData, so calling this again adds three more
            // rather than replacing them.
            GameObject cloud = m_CloudPool.GetFreeItem();
            cloud.transform.parent = m_CloudAttach.transform;
            cloud.transform.localScale = Vector3.one;
            cloud.gameObject.SetActive(true);
            m_NPC.m_CloudData.Add(cloud);
        }
    }

    public void ShowNPC()
    {
        if (CSDataCenter.s_instance.m_NpcData != null)
        {
            // The NPC object is created once and reused, and later calls only reactivate it and
            // refresh its data.
            if (m_MapAI == null)
            {
                GameObject CloneNPC = Instantiate(m_NPCPrefab, Vector3.zero, Quaternion.identity) as GameObject;
                CloneNPC.transform.parent = m_NPCAttach.transform;
                CloneNPC.transform.localScale = Vector3.one;
                CloneNPC.transform.localPosition = Vector3.one;
                m_MapAI = CloneNPC.GetComponent<CSMapAI>();
            }
            m_MapAI.gameObject.SetActive(true);
            m_MapAI.SetData(m_NPC.m_MoveRange, CSDataCenter.s_instance.m_NpcData.m_Role, CSDataCenter.s_instance.m_NpcData.m_IsDead, (int)NearTextureId.LOBBY_SELF_AND_NPC);
        }
        else
        {
            // With no NPC data, an existing NPC is hidden rather than destroyed.
            if (m_MapAI != null)
                m_MapAI.gameObject.SetActive(false);
        }
    }

    public void HideNPC()
    {
        // After destruction, Unity's overloaded null check treats m_MapAI as null, so a later
        // ShowNPC creates a fresh NPC.
        Destroy(m_MapAI.gameObject);
        CSDataCenter.s_instance.ClearNPC();
    }

    public void ShowNpcMessage()
    {
        m_NpcMessage.SetData(CSDataCenter.s_instance.m_NpcData);
    }
}
