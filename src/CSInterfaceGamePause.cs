/*
 * Pause window for battles. While m_IsPause is set, Update keeps time scale at 0, and once the
 * flag clears, Update hides the window. The window lets the player resume, leave the battle,
 * switch control mode and show or hide control prompts, and it advances the battle-button tutorial
 * when that tutorial is active.
 */
using UnityEngine;

/// <summary>
/// 遊戲暫停視窗
/// </summary>
public class CSInterfaceGamePause : MonoBehaviour
{
    [SerializeField] private GameObject m_ChangeCommand;

    [SerializeField] private UISprite m_BgUseGesture;

    [SerializeField] private UISprite m_IconUseGesture;

    [SerializeField] private UISprite m_BgUseRocker;

    [SerializeField] private UISprite m_IconUseRocker;

    [SerializeField] private UISprite m_BgUseButton;

    [SerializeField] private UISprite m_IconUseButton;

    [SerializeField] private UISprite m_BgUseCatPaw;

    [SerializeField] private UISprite m_IconUseCatPaw;

    [SerializeField] private UISprite m_BgShowPrompt;

    [SerializeField] private UISprite m_IconShowPrompt;

    [SerializeField] private UISprite m_BgHidePrompt;

    [SerializeField] private UISprite m_IconHidePrompt;


    /// <summary>
    /// True while paused; ClickContinue and ClickLeave clear it, and Update then deactivates the
    /// window.
    /// </summary>
    private bool m_IsPause = false;

    void Update()
    {
        // 每次開啟遊戲暫停鈕時都要Time.timeScale = 0
        if (m_IsPause)
        {
            // 要判斷Time.timeScale HOTween.Timescale會造成Update出錯
            if (Time.timeScale != 0)
            {
                // Time scale goes through the scene manager instead of being set directly.
                CSSceneManager.s_instance.TimeScaleController(0);
            }
        }
        else if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 運行
    /// </summary>
    public void SetEnable(bool isEnable)
    {
        m_IsPause = isEnable;
        gameObject.SetActive(isEnable);
        IconUseCommand(CSCommandManager.s_CommandState);
        IconPrompt(CSCommandManager.s_Prompt);
        m_ChangeCommand.SetActive(false);

        if (CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BattleButton)
        {
            CSTutorialManager.Instance.DoTutorial();
        }
    }

    public void ClickContinue()
    {
        m_IsPause = false;
        if (CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BattleButton)
        {
            CSTutorialManager.Instance.Click(float.MaxValue);
        }

        // Time scale is restored before the resume event, and SetEnable(false) then hides the
        // window.
        CSSceneManager.s_instance.TimeScaleController(1);
        CSGameManager.s_instance.OnGamePauseEvent(false);
        SetEnable(false);
    }
    /// <summary>
    /// Restores time scale first, fires the leave event, reports the chapter to the server as a
    /// lose-left result with the current role and NPC properties, and logs a "Quit" failure when an
    /// analytics instance exists.
    /// </summary>
    private void ClickLeave()
    {
        m_IsPause = false;
        CSSceneManager.s_instance.TimeScaleController(1);
        CSGameManager.s_instance.OnGameLeaveEvent();
        if (CSInterfaceGame.s_Instance != null)
        {
            ReportPvEResultC2S.Send(CSGameManager.s_ChapterData, (int)CSGameManager.GAMEOVERRESULT.GAMEOVERLOSELEFT, CSInterfaceGame.s_Instance.GetNowRoleProp(), CSInterfaceGame.s_Instance.GetNowNPCProp());
        }
        if (CSTalkingData.s_instance != null)
        {
            CSTalkingData.s_instance.OnFailed(CSGameManager.s_ChapterData.m_ID.ToString(), "Quit");
        }
    }
    private void ClickChangeCommand()
    {
        m_ChangeCommand.SetActive(!m_ChangeCommand.activeSelf);
        if (CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BattleButton)
        {
            CSTutorialManager.Instance.Click(float.MaxValue);
            CSTutorialManager.Instance.DoTutorial();
        }
    }
    private void ClickModeGesture()
    {
        CSGameManager.s_instance.ModeCommand(COMMAND_STATE.Gesture);
        IconUseCommand(COMMAND_STATE.Gesture);
    }
    private void ClickModeRocker()
    {
        CSGameManager.s_instance.ModeCommand(COMMAND_STATE.Rocker);
        IconUseCommand(COMMAND_STATE.Rocker);
    }
    private void ClickModeButton()
    {
        CSGameManager.s_instance.ModeCommand(COMMAND_STATE.Button);
        IconUseCommand(COMMAND_STATE.Button);
    }
    private void ClickModeCatPaw()
    {
        CSGameManager.s_instance.ModeCommand(COMMAND_STATE.CatPaw);
        IconUseCommand(COMMAND_STATE.CatPaw);
        if (CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BattleButton)
        {
            CSTutorialManager.Instance.Click(float.MaxValue);
            CSTutorialManager.Instance.DoTutorial();
        }
    }

    private void IconUseCommand(COMMAND_STATE state)
    {
        // Only the gesture and cat paw rows are updated, so a Rocker or Button state leaves both
        // unchecked.
        m_IconUseGesture.gameObject.SetActive(state == COMMAND_STATE.Gesture);
        m_IconUseCatPaw.gameObject.SetActive(state == COMMAND_STATE.CatPaw);

        m_BgUseGesture.spriteName = CSGlobalScript.s_GetCheckbox(state == COMMAND_STATE.Gesture);
        m_BgUseCatPaw.spriteName = CSGlobalScript.s_GetCheckbox(state == COMMAND_STATE.CatPaw);
    }

    private void ClickShowPrompt()
    {
        IconPrompt(true);
    }
    private void ClickHidePrompt()
    {
        IconPrompt(false);
    }

    /// <summary>
    /// Applies the prompt setting to rocker, button and cat paw when the game interface exists, and
    /// stores it in CSCommandManager.s_Prompt so the next SetEnable shows the same choice.
    /// </summary>
    private void IconPrompt(bool isShow)
    {
        if (CSInterfaceGame.s_Instance != null)
        {
            CSInterfaceGame.s_Instance.RockerPromptActive(isShow);
            CSInterfaceGame.s_Instance.ButtonPromptActive(isShow);
            CSInterfaceGame.s_Instance.CatPawPromptActive(isShow);
        }

        CSCommandManager.s_Prompt = isShow;

        m_IconShowPrompt.gameObject.SetActive(isShow);
        m_IconHidePrompt.gameObject.SetActive(!isShow);

        // The show and hide checkboxes always hold opposite states.
        m_BgShowPrompt.spriteName = CSGlobalScript.s_GetCheckbox(isShow);
        m_BgHidePrompt.spriteName = CSGlobalScript.s_GetCheckbox(!isShow);
    }

}
