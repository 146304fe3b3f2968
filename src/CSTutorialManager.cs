/*
 * Runs one tutorial at a time and keeps the player's completion flags as a bitmask. ShowTutorial
 * checks the flag, records the request, and then loads a base panel and a type-specific stage
 * panel one after the other, both asynchronously. The second load hands the stage's step list to
 * CSTutorialScript and starts the first step. Clicks, alpha changes and callbacks are forwarded to
 * that script while it exists. Finishing sets the type's bit and sends the new mask to the server,
 * or saves it through CSDataCenter when offline.
 */
using System;
using System.Collections;
using UnityEngine;

public class CSTutorialManager : MonoBehaviour
{
    public static class ActionType { public const int Click = 1; }	// CSTutorial.m_Action of a step that waits for a click
	/// <summary>
	/// Set in Awake; the instance that woke last is the one Instance returns.
	/// </summary>
	protected static CSTutorialManager s_Instance;
    public static CSTutorialManager Instance
    {
        get { return s_Instance; }
    }

    private GameObject m_Panel;
    private GameObject m_StagePanel;
    private CSTutorialScript m_TutorialScript;

    /// <summary>
    /// Kept across the asynchronous loads: the first-click callback goes to the first step, and the
    /// stage callback runs once after the stage panel is ready.
    /// </summary>
    private Action m_FirstTimeClickCallback;
    private Action m_FinishTutorialCallback;
    private Action m_LoadingStageCallBack;

    private bool m_IsInTutorial = false;
    /// <summary>
    /// Bit (n-1) set means tutorial type n is finished; type 3 is bit value 4.
    /// </summary>
    private long m_FinishValue;
    /// <summary>
    /// Count of stage logs sent for the current tutorial; ShowTutorial resets it and each
    /// SendTutorialStage raises it.
    /// </summary>
    private int m_AccStage = 0;
    private int m_StageStartIndex;
    private bool m_IsAutoShow;

    private TutorialType m_Type = TutorialType.None;

    public bool m_SkipTrainBaseAttribute = false;
    public bool m_SkipTrainSkill = false;
    public bool m_SkipEquipStarUp = false;
    public bool m_SkipLottery = false;
    public bool m_SkipPVP = false;
    public bool m_SkipEquipGloves = false;       // 穿戴裝備
    public bool m_SkipEliteBattle = false;       // 菁英關卡
    public bool m_SkipBoxingCombo = false;       // 組合技
    public bool m_SkipBattleButton = false;      // 戰鬥按鈕教學
    public bool m_SkipBattleFree1 = false;      // 戰鬥自由教學
    public bool m_SkipBattleAI = false;          // 戰鬥AI說明
    public bool m_SkipKnowBlueprint = false;     // 認識圖鑑
    public bool m_SkipKnowElite = false;
    public bool m_SkipMissionDaily = false;      // 每日任務
    public bool m_SkipChangeRole = false;        // 換人
    public bool m_SkipStore = false;             // 商城
    public bool m_SkipExchangeCoin = false;      // 金錢交易
    public bool m_SkipOutSide = false;           // 調查教學
    public bool m_SkipFriend = false;            // 好友教學
    public bool m_SkipSpecial = false;           // EX技教學
    public bool m_SkipSupply_Trainer = false;    // 支援指揮官
    public bool m_SkipSupply_Physician = false;  // 支援醫師
    public bool m_SkipSkill2 = false;  // 針刺及貫拳

	void Awake()
	{
		s_Instance = this;
    }

    void OnEnable()
    {
        // Handlers are removed again in OnDisable, so the static events hold none while the
        // manager is disabled.
        ChangeTeachingFlagS2C.onRespond += OnChangeTeachingFlagRespond;
        LogTeachingFlagS2C.onRespond += OnCLogTeachingFlagRespond;
    }

    void OnDisable()
    {
        ChangeTeachingFlagS2C.onRespond -= OnChangeTeachingFlagRespond;
        LogTeachingFlagS2C.onRespond -= OnCLogTeachingFlagRespond;
    }

    public long FinishValue
    {
        get { return m_FinishValue; }
    }

	public void Init(long TeachingFlag)
	{
		SetFinishValue(TeachingFlag);
	}

    public bool ShowTutorial(TutorialType Type, Action FirstTimeClickCallback = null, bool IsAutoShow = true, int StageStartIndex = 0)
	{
        // If tutorials are switched off or this type's bit is already set, nothing loads, and
        // false tells the caller that no tutorial started.
        if (CSSceneManager.s_instance.m_ShowTutorial == false)
        {
            return false;
        }

        if (CheckIsFinish((int)Type))
		{
			return false;
		}

        m_Type = Type;
        m_AccStage = 0;
        m_IsAutoShow = IsAutoShow;
        m_StageStartIndex = StageStartIndex;
        m_FirstTimeClickCallback = FirstTimeClickCallback;
		m_IsInTutorial = true;

        CSPromptManager.s_DirectHide();
        // analytics
        if (CSTalkingData.s_instance != null)
        {
            CSTalkingData.s_instance.OnBeginMission("Tutorial_" + m_Type.ToString(), true);
        }

		// The base panel must load first: its callback finds CSTutorialScript, which the stage
		// panel's callback needs.
		CSLoadingGameObject.LoadPrefabAndInstanceByAsync("TutorialPanel_Base", "Prefab/UIs/Tutorial", true, LoadingCallBack, CSUIsManager.s_UIAttach);

        return true;
	}

	private void LoadingCallBack(GameObject _Panel)
	{
		m_Panel = _Panel;
        m_TutorialScript = m_Panel.gameObject.GetComponentInChildren<CSTutorialScript>();

		// Stage prefabs are found by type name; TutorialType.Lottery loads TutorialPanel_Lottery.
		CSLoadingGameObject.LoadPrefabAndInstanceByAsync("TutorialPanel_" + m_Type.ToString(), "Prefab/UIs/Tutorial", true, LoadingStageCallBack, CSUIsManager.s_UIAttach);
	}

	private void LoadingStageCallBack(GameObject _Panel)
	{
		m_StagePanel = _Panel;
		CSTutorialStage NowStage = m_StagePanel.gameObject.GetComponentInChildren<CSTutorialStage>();
        // The stage sets the step list and whether finishing saves the flag; StageStartIndex lets
        // a caller start partway through.
        m_TutorialScript.SetStartStage(m_StageStartIndex, NowStage.m_AllTutorial, NowStage.m_IsSaveInEnd);
        DoTutorial(m_FirstTimeClickCallback);
        
        // The step starts even when IsAutoShow is false; the panels stay hidden until
        // SetVisible(true) is called.
        SetVisible(m_IsAutoShow);

        if(m_LoadingStageCallBack != null)
        {
            m_LoadingStageCallBack();
            m_LoadingStageCallBack = null;
        }
	}

    public void SetLoadingStageCallBack(Action callback)
    {
        m_LoadingStageCallBack = callback;
    }

	public void SetVisible(bool IsVisible)
	{
        if (m_Panel != null)
            m_Panel.gameObject.SetActive(IsVisible);

        if (m_StagePanel != null)
            m_StagePanel.gameObject.SetActive(IsVisible);
	}

	private void SetFinishValue(long FinishValue)
	{
        m_FinishValue = FinishValue;
	}

    public void SetTutorialFinishCallback(Action callback)
    {
        m_FinishTutorialCallback = callback;
    }

    /// <summary>
    /// Destroys both panels without touching the completion flags or the finish callback;
    /// TutorialEnd(true) calls this before saving.
    /// </summary>
    public void DirectEnd()
    {
        if (m_Panel != null)
        {
            Destroy(m_Panel);
            m_Panel = null;
        }

        m_TutorialScript = null;

        if (m_StagePanel != null)
        {
            Destroy(m_StagePanel);
            m_StagePanel = null;
        }

        m_IsInTutorial = false;
    }

	public void TutorialEnd(bool IsDirectEnd = false)
	{
        // Only the direct path tears down the panels and runs the finish callback; both paths go
        // on to set the current type's bit.
        if (IsDirectEnd)
        {
            DirectEnd();

            m_IsInTutorial = false;

            if (m_FinishTutorialCallback != null)
            {
                m_FinishTutorialCallback();
                m_FinishTutorialCallback = null;
            }
        }
        
        TutorialEndOther(m_Type);
    }

    public void TutorialEndOther(TutorialType tutorialtype)
    {
        // Same bit layout as CheckIsFinish: type 5 gives 1 << 4 = 16.
        long TypeFlag = 1 << ((int)tutorialtype - 1);
        long NewFlag = m_FinishValue | TypeFlag;

        if (m_FinishValue == NewFlag) // 已經教學過就沒必要重複存資料
            return;

        m_FinishValue = NewFlag;
		SaveTutorial(m_FinishValue);

        // The prompt flag follows the last type finished: it is true after one of the listed types
        // and false after any other.
        CSPromptManager.s_Prompt_FightGeneral =
            (tutorialtype == TutorialType.EquipGloves ||
            tutorialtype == TutorialType.EquipShoes ||
            tutorialtype == TutorialType.EquipStarUp ||
            tutorialtype == TutorialType.EquipSuit ||
            tutorialtype == TutorialType.KnowBlueprint ||
            tutorialtype == TutorialType.TrainBaseAttribute ||
            tutorialtype == TutorialType.TrainSkill ||
            tutorialtype == TutorialType.MissionDaily ||
            tutorialtype == TutorialType.Lottery ||
            tutorialtype == TutorialType.ChangeRole ||
            tutorialtype == TutorialType.ExchangeCoin);

        // Reached only when a new bit was set; a repeated finish returns before this.
        CSTutorialUnlock.s_DoWaitList();
    }

	public bool CheckIsFinish(int Type)
	{
        if (CSSceneManager.s_instance.m_ShowTutorial == false)
        {
            return true; //當教學關閉時模擬已看過這段教學
        }
        // A negative mask reports every type as unfinished, even if its bits are set.
        if (m_FinishValue < 0)
		{
			return false;
		}

		long TypeFlag = 1 << (Type - 1);
		long Answer = m_FinishValue & TypeFlag;

		if (Answer > 0)
		{
			return true;
		}

		return false;	
	}

    public void ClearCallback()
    {
        if (m_TutorialScript != null)
        {
            m_TutorialScript.ClearCallback();
        }
    }

    public void DoTutorial(Action ClickCallback = null)
    {
        if (m_TutorialScript != null)
        {
            m_TutorialScript.DoTutorial(ClickCallback);
        }
    }

	/// <summary>
	/// With no arguments it logs the current type and its running stage count; with a type it logs
	/// that type and the given stage. The counter rises in both cases.
	/// </summary>
	public void SendTutorialStage(TutorialType Type = TutorialType.None, int AccStage = -1)
	{
	
		Hashtable HT = null;
		
		//若為離線則帶入參數測試
		if (!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			HT = new Hashtable();
			HT.Add("res", "0");	
		}
		
		if (Type == TutorialType.None)
		{
			LogTeachingFlagC2S.Send((int)m_Type, m_AccStage, HT);
		}
		else
		{
			LogTeachingFlagC2S.Send((int)Type, AccStage, HT);
		}
		
		m_AccStage++;
	}
	
    void OnCLogTeachingFlagRespond(int res)
	{
	
	}

	public void Click(float Alpha = float.MaxValue)
	{
		if (m_TutorialScript != null)
		{
			m_TutorialScript.Click();

			// Click can end the tutorial, and DirectEnd then clears m_TutorialScript, so the
			// script is checked again before the alpha is set.
			if (m_TutorialScript != null)
			{
				// float.MaxValue is the default and means the alpha is left unchanged.
				if (Alpha != float.MaxValue)
				{
					m_TutorialScript.SetMaskAlpha(Alpha);
				}
			}
		}
	}

	public void SetMaskAlpha(float Alpha)
	{
		if (m_TutorialScript != null)
		{
			m_TutorialScript.SetMaskAlpha(Alpha);
        }
	}

	public void SaveTutorial(long Type)
	{
		// Online, analytics records the completion and the server receives the value passed in,
		// which TutorialEndOther sets to the full mask; offline, the value is stored through
		// CSDataCenter.
		if (CSNetworkManager.s_NowNetwork.m_Connection)
		{
            // analytics
            if (CSTalkingData.s_instance != null)
            {
                CSTalkingData.s_instance.OnCompleted("Tutorial_" + m_Type.ToString(), true);
                CSTalkingData.s_instance.OnEvent("教學", "完成", "Tutorial_" + m_Type.ToString());
            }

			ChangeTeachingFlagC2S.Send(Type);
		}
		else
		{
			CSDataCenter.s_instance.SaveTutorial(Type);
		}	
	}
	
	void OnChangeTeachingFlagRespond(long res)
	{
	}

	public bool IsInTutorial()
	{
		return m_IsInTutorial;
	}

	public void StopTutorial()
	{
		m_IsInTutorial = false;
	}

	public void SetChangeModuleCallback(Action Callback)
	{
        if (m_TutorialScript != null)
        {
            m_TutorialScript.SetChangeModuleCallback(Callback);
        }
	}

	public CSTutorial GetNowTutorial()
	{
		if (m_TutorialScript != null)
		{
            return m_TutorialScript.GetNowTutorial();
		}
		
		return null;
	}
	
	public void SubStageIndex(int Value)
	{
		if (m_TutorialScript != null)
		{
			m_TutorialScript.SubStageIndex (Value);
		}
	}

	public TutorialType GetNowTutorialType()
	{
		return m_Type;
	}
	
	public bool IsCanClick()
	{
		return m_TutorialScript.IsCanClick();
	}

    /// <summary>
    /// The script stores the button and applies it to the text box at the next layout pass.
    /// </summary>
    public void SetButtonEvent(string depiction = "", System.Action callback = null)
    {
        if (m_TutorialScript != null)
        {
            m_TutorialScript.SetButtonEvent(depiction, callback);
        }
    }
}
