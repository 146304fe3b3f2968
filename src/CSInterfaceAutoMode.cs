/*
 * Shows the fight mode and punch type pickers of a battle AI panel, and reads and writes the
 * shared selections CSDataCenter.s_FightMode and CSDataCenter.s_FightFist. Show fills both labels
 * and icons from those fields and collapses both option lists. The two top buttons each open one
 * list at a time. Each option handler writes its value, refreshes its own label and icon, then
 * asks a running game to reset its AI. Some handlers also advance the BattleAI tutorial step when
 * that tutorial is active.
 */
using UnityEngine;

public class CSInterfaceAutoMode : MonoBehaviour
{
    [SerializeField]
    private UISprite m_ModeOption;
    [SerializeField]
    private UILabel m_ModeOptionText;
    [SerializeField]
    private UISprite m_ModeIcon;
    [SerializeField]
    private UISprite m_FistOption;
    [SerializeField]
    private UILabel m_FistOptionText;
    [SerializeField]
    private UISprite m_FistIcon;

    private void Start()
    {
        // Show is called by name after a quarter-second delay, so renaming Show stops the panel
        // from filling in.
        this.Invoke("Show", 0.25f);

    }
    #region function region
    public void Show()
    {
        // Visibility comes from CSGlobalScript.s_FightModeDisplay(2); the labels and icons below
        // are still filled in when the object ends up hidden.
        gameObject.SetActive(CSGlobalScript.s_FightModeDisplay(2));

        m_ModeOptionText.text = CSGlobalScript.s_FightModeText(CSDataCenter.s_FightMode);
        m_FistOptionText.text = CSGlobalScript.s_FightFistText(CSDataCenter.s_FightFist);

        m_ModeIcon.spriteName = CSGlobalScript.s_FightModeIcon(CSDataCenter.s_FightMode);
        m_FistIcon.spriteName = CSGlobalScript.s_FightFistIcon(CSDataCenter.s_FightFist);

        // Both option lists start collapsed, whatever state they were left in.
        m_ModeOption.gameObject.SetActive(false);
        m_FistOption.gameObject.SetActive(false);
    }
    #endregion

    #region public function for click event
    public void ClickFightMode()
    {
        // Both lists are closed first, so the check below always passes. A second tap reopens the
        // mode list instead of toggling it closed, and the punch list is never open at the same
        // time.
        CloseMode();
        CloseFist();
        if (!m_ModeOption.gameObject.activeSelf)
        {
            m_ModeOption.gameObject.SetActive(true);
        }
        // During the BattleAI tutorial, the tap is reported with float.MaxValue and the tutorial
        // moves to its next step.
        if (CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BattleAI)
        {
            CSTutorialManager.Instance.Click(float.MaxValue);
            CSTutorialManager.Instance.DoTutorial(null);
        }
    }

    public void ClickFightFist()
    {
        // Same order as ClickFightMode, so this leaves the punch list as the only open list.
        CloseMode();
        CloseFist();
        if (!m_FistOption.gameObject.activeSelf)
        {
            m_FistOption.gameObject.SetActive(true);
        }
        if (CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BattleAI)
        {
            CSTutorialManager.Instance.Click(float.MaxValue);
            CSTutorialManager.Instance.DoTutorial(null);
        }
    }

    private void CloseMode()
    {
        if (!m_ModeOption.gameObject.activeSelf)
        {
            return;
        }
        m_ModeOption.gameObject.SetActive(false);
    }

    private void CloseFist()
    {
        if (!m_FistOption.gameObject.activeSelf)
        {
            return;
        }
        m_FistOption.gameObject.SetActive(false);
    }

    public void ClickFightMode_Attack()
    {
        CloseMode();
        CSDataCenter.s_FightMode = CSDatabase.FIGHTMODE.ATTACK;
        m_ModeOptionText.text = CSGlobalScript.s_FightModeText(CSDataCenter.s_FightMode);
        m_ModeIcon.spriteName = CSGlobalScript.s_FightModeIcon(CSDataCenter.s_FightMode);
        InGameResetAI();
        // Attack is the only mode option that advances the tutorial, and it does so after the AI
        // reset with the new mode.
        if (CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BattleAI)
        {
            CSTutorialManager.Instance.Click(float.MaxValue);
            CSTutorialManager.Instance.DoTutorial(null);
        }
    }
    public void ClickFightMode_Dodge()
    {
        CloseMode();
        // Dodge and Defense repeat the Attack steps but do not report to the tutorial.
        CSDataCenter.s_FightMode = CSDatabase.FIGHTMODE.DODGE;
        m_ModeOptionText.text = CSGlobalScript.s_FightModeText(CSDataCenter.s_FightMode);
        m_ModeIcon.spriteName = CSGlobalScript.s_FightModeIcon(CSDataCenter.s_FightMode);
        InGameResetAI();
    }
    public void ClickFightMode_Defense()
    {
        CloseMode();
        CSDataCenter.s_FightMode = CSDatabase.FIGHTMODE.DEFENSE;
        m_ModeOptionText.text = CSGlobalScript.s_FightModeText(CSDataCenter.s_FightMode);
        m_ModeIcon.spriteName = CSGlobalScript.s_FightModeIcon(CSDataCenter.s_FightMode);
        InGameResetAI();
    }
    public void ClickFightFist_Jab()
    {
        CloseFist();
        // Jab and Hook likewise do not advance the tutorial.
        CSDataCenter.s_FightFist = CSDatabase.FISTTYPE.JAB;
        m_FistOptionText.text = CSGlobalScript.s_FightFistText(CSDataCenter.s_FightFist);
        m_FistIcon.spriteName = CSGlobalScript.s_FightFistIcon(CSDataCenter.s_FightFist);
        InGameResetAI();
    }
    public void ClickFightFist_Hook()
    {
        CloseFist();
        CSDataCenter.s_FightFist = CSDatabase.FISTTYPE.HOOK;
        m_FistOptionText.text = CSGlobalScript.s_FightFistText(CSDataCenter.s_FightFist);
        m_FistIcon.spriteName = CSGlobalScript.s_FightFistIcon(CSDataCenter.s_FightFist);
        InGameResetAI();
    }
    public void ClickFightFist_Upper()
    {
        // Unlike Attack, this advances the tutorial step before the punch type is written and the
        // AI is reset.
        if (CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BattleAI)
        {
            CSTutorialManager.Instance.Click(float.MaxValue);
            CSTutorialManager.Instance.DoTutorial(null);
        }
        CloseFist();
        CSDataCenter.s_FightFist = CSDatabase.FISTTYPE.UPPER;
        m_FistOptionText.text = CSGlobalScript.s_FightFistText(CSDataCenter.s_FightFist);
        m_FistIcon.spriteName = CSGlobalScript.s_FightFistIcon(CSDataCenter.s_FightFist);
        InGameResetAI();
    }
    private void InGameResetAI()
    {
        // While the game state is NONE, only the shared fields change. Otherwise ResetAIBehavior
        // is called on the live game manager, if one exists.
        if (CSGameManager.s_GameState == CSGameManager.GAMESTATE.NONE)
        {
            return;
        }
        if (CSGameManager.s_instance != null)
        {
            CSGameManager.s_instance.ResetAIBehavior();
        }
    }
    #endregion
}
