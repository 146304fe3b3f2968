/*
 * Runs a combo input check against one combo per round. InitRamdom picks the combo: the first
 * entry during the BoxingCombo tutorial, otherwise a random one. Punches are accepted only while
 * CanUse is set or a combo is already under way (IsUsing). During the tutorial, mistakes notify
 * CSTutorialManager, and from the third mistake on a skip button is offered. Finishing sets
 * m_IsSuccess and clears m_CanUse; GetCombineVale then reports a value based on the combo's
 * length. ClearCommand resets progress and hides or refreshes the combo UI.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CSCombinationPunchNew : MonoBehaviour
{
	/// <summary>
	/// GetCombineVale returns s_Success3 for three-command combos and s_Success4 for any other
	/// length.
	/// </summary>
	public static int s_Success3 = 5;
	public static int s_Success4 = 8;

    [SerializeField]
    public static CSCombinationPunchNew s_instance = null;
    public CSInterfaceGameCombineNew m_InterfaceGameCombine;
    private List<CSDatabase.CSCombineData> m_AllCSCommandData;
    private bool m_IsSuccess = false;

    private CSDatabase.CSCombineData m_CurrentData = null;
    private int m_CurrentIndex = 0;
    private CSDatabase.FISTTYPE m_CurrentInput = CSDatabase.FISTTYPE.NONE;

    private bool m_IsInSuccess = false;
    private int m_ErrorCount = 0;

    private bool m_CanUse = false;
    /// <summary>
    /// Setting true shows the UI. Setting false hides it only when no combo is in progress, so a
    /// running combo can finish.
    /// </summary>
    public bool CanUse
    {
        get { return m_CanUse; }
        set {
            m_CanUse = value;
            if(m_CanUse)
            {
                if(CSInterfaceGame.s_Instance != null)
                {
                    CSInterfaceGame.s_Instance.ShowCombineUI(true);
                }
            }
            else if(!m_IsUsing)
            {
                if (CSInterfaceGame.s_Instance != null)
                {
                    CSInterfaceGame.s_Instance.HideCombineUI();
                }
            }
        }
    }

    /// <summary>
    /// Set once a correct punch advances while CanUse is true; it lasts until ClearCommand, which
    /// keeps input open after CanUse turns off.
    /// </summary>
    private bool m_IsUsing = false;
    public bool IsUsing
    {
        get { return m_IsUsing; }
    }

    void Awake()
    {
        s_instance = this;
    }

    /// <summary>
    /// The combo list is loaded once. Command ignores input until this has selected a combo.
    /// ClearCommand keeps the selection, so the same combo repeats until this runs again. An empty
    /// list makes the index lookup throw.
    /// </summary>
    public void InitRamdom()
    {
        if (m_AllCSCommandData == null)
        {
            m_AllCSCommandData = CSDatabase.instance.GetCombineDataByRoleID(CSDataCenter.m_PKRoleInfo.RoleID);
        }
        if (IsInTutorial())
        {
            m_CurrentData = m_AllCSCommandData[0];
        }
        else
        {
            m_CurrentData = m_AllCSCommandData[UnityEngine.Random.Range(0, m_AllCSCommandData.Count)];
        }
        m_InterfaceGameCombine.InitData(m_CurrentData);
    }

    void OnDestroy()
    {
        s_instance = null;
    }

    public void Command(int Type)
    {
        if (Type == 2)
        {
            Command(CSDatabase.FISTTYPE.JAB);
        }
        else if (Type == 3)
        {
            Command(CSDatabase.FISTTYPE.HOOK);
        }
        else if (Type == 4)
        {
            Command(CSDatabase.FISTTYPE.UPPER);
        }
        else if (Type == 1)
        {
            //左右都沒按到 未作任何事
            return;
        }
        else if (Type == 0)
        {
            //左右都按到了 未作任何事
            return;
        }
        else
        {
            ClearCommand();
        }
    }

    private void Command(CSDatabase.FISTTYPE Type)
    {
        if (m_CurrentData == null)
        {
            return;
        }

        if (!m_CanUse && !m_IsUsing)
        {
            return;
        }

        if (m_IsInSuccess)
        {
            return;
        }

        m_CurrentInput = Type;
        // At the first step a wrong punch counts as an error, instead of searching for another
        // combo.
        if (m_CurrentIndex == 0)
        {
            if(m_CurrentData.m_Command[m_CurrentIndex] == Type)
            {
                m_InterfaceGameCombine.Begin(m_CurrentIndex);
                m_InterfaceGameCombine.ShowSuccess(m_CurrentIndex);
                ShowNext();
            }
            else
            {
                if (IsInTutorial())
                {
                    CSTutorialManager.Instance.Click();
                    CSTutorialManager.Instance.DoTutorial(ResetTutorial);
                    // The error count is only ever incremented here and in ShowError, so it
                    // accumulates across attempts; every error after the second re-offers the skip
                    // button.
                    m_ErrorCount++;
                    if (m_ErrorCount > 2)
                    {
                        CSTutorialManager.Instance.SetButtonEvent(Localization.Get("Battle_Skip"), () => { CSTutorialManager.Instance.TutorialEnd(true); });
                    }
                }
                m_InterfaceGameCombine.ShowError(m_CurrentIndex);
                m_IsInSuccess = true;
                Invoke("ClearCommand", 0.8f);
            }
        }
        else
        {
            DoCommand(Type);
        }
    }

    private bool IsInTutorial()
    {
        if (CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BoxingCombo)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Passed to DoTutorial as a callback. It acts only while the combo tutorial is still running:
    /// it calls SubStageIndex(3), clears tutorial callbacks and replays the tutorial step.
    /// </summary>
    private void ResetTutorial()
    {
        if (IsInTutorial())
        {
            CSTutorialManager.Instance.SubStageIndex(3);
            CSTutorialManager.Instance.ClearCallback();
            CSTutorialManager.Instance.Click();
            CSTutorialManager.Instance.DoTutorial();
        }
    }

    void ShowNext()
    {
        float timer = CSDataCenter.s_instance.m_CombineIntervalTime[(int)m_CurrentInput - 1];
        m_CurrentInput = CSDatabase.FISTTYPE.NONE;
        m_CurrentIndex++;
        m_InterfaceGameCombine.Begin(m_CurrentIndex);
        // Because Command requires CanUse or IsUsing, the first correct punch made while CanUse is
        // true marks the combo as in use.
        if (m_CanUse)
        {
            m_IsUsing = true;
        }
        // A timeout goes straight to ShowError.
        Invoke("ShowError", timer);
    }

	void DoCommand(CSDatabase.FISTTYPE Type){
		if (m_IsInSuccess)
			return;
		
		if (m_CurrentData.m_Command [m_CurrentIndex] == Type) {
			CancelInvoke ();
			m_InterfaceGameCombine.ShowSuccess (m_CurrentIndex);
			if(m_CurrentIndex + 1 == m_CurrentData.m_Command.Count){
                if (IsInTutorial())
                {
                    CSTutorialManager.Instance.SubStageIndex(-1);
                    CSTutorialManager.Instance.Click();
                    CSTutorialManager.Instance.DoTutorial();
                }
				m_IsSuccess = true;
				m_IsInSuccess = true;
				m_InterfaceGameCombine.CombineSuccess ();
				Invoke ("ClearCommand", 0.8f);
                // The field is cleared without the property, so the UI is not hidden here.
                // ClearCommand, 0.8 s later, hides it once m_IsUsing is also false.
                m_CanUse = false;
				return;
			}
		} else {
            ShowError();
            return;
		}
		ShowNext ();
	}

    private void ShowError()
    {
        // Cancels the pending timeout so ShowError cannot run twice for one mistake.
        CancelInvoke();
        if (IsInTutorial())
        {
            CSTutorialManager.Instance.Click();
            CSTutorialManager.Instance.DoTutorial(ResetTutorial);
            m_ErrorCount++;
            if (m_ErrorCount > 2)
            {
                CSTutorialManager.Instance.SetButtonEvent(Localization.Get("Battle_Skip"), () => { CSTutorialManager.Instance.TutorialEnd(true); });
            }
        }
        m_InterfaceGameCombine.ShowError(m_CurrentIndex);

        m_IsInSuccess = true;
        Invoke("ClearCommand", 0.5f);
    }

	/// <summary>
	/// When still usable, the UI is refreshed with ShowCombineUI(false) rather than hidden.
	/// </summary>
	public void ClearCommand(){
		CancelInvoke ();
		m_InterfaceGameCombine.Clear ();
		m_IsInSuccess = false;
		m_IsSuccess = false;
		m_CurrentIndex = 0;
		m_CurrentInput = CSDatabase.FISTTYPE.NONE;
        m_IsUsing = false;
        if (CSInterfaceGame.s_Instance != null)
        {
            if (!m_CanUse && !m_IsUsing)
            {
                CSInterfaceGame.s_Instance.HideCombineUI();
            }
            else
            {
                CSInterfaceGame.s_Instance.ShowCombineUI(false);
            }
        }
    }

	public void ClearSuccess(){
		m_InterfaceGameCombine.PlayEffect ();
		m_IsSuccess = false;
	}

	public bool IsSuccess(){
		return m_IsSuccess;
	}

    public bool CheckShow()
    {
        if (!m_CanUse && !m_IsUsing)
        {
            return false;
        }
        return true;
    }

    public void Hide()
    {
        m_InterfaceGameCombine.Hide();
    }

    public void Show()
    {
        m_InterfaceGameCombine.Show();
    }

    public bool IsShow()
    {
        return m_InterfaceGameCombine.IsShow();
    }

    /// <summary>
    /// Returns 1 when no combo has been selected.
    /// </summary>
    public int GetCombineVale()
    {
        if (m_CurrentData != null)
        {
            if (m_CurrentData.m_Command.Count == 3)
            {
                return s_Success3;
            }
            return s_Success4;
        }
        return 1;
    }

    /// <summary>
    /// Needs a selected combo; before InitRamdom, m_CurrentData is null.
    /// </summary>
    public bool IsLast
    {
        get
        {
            if (m_CurrentIndex + 1 == m_CurrentData.m_Command.Count)
            {
                return true;
            }
            return false;
        }
    }
}
