/*
 * Plays through a stage's list of CSTutorial steps one at a time. SetStartStage installs the list
 * and picks the first step. DoTutorial shows that step and logs it, and Update waits a few frames
 * before laying out the mask, text box and top banner. Click closes the current step and moves the
 * index on; after the last step it ends through CSTutorialManager, saving the flag when the stage
 * asks for it. DoTutorial has to follow each Click, because Click only selects the next step.
 */
using System;
using UnityEngine;

public class CSTutorialScript : MonoBehaviour
{
    public static CSTutorialScript s_instance;

    public CSTutorialText[] m_TutorialText;
    public CSTutorialMaskScript m_TutorialMaskScript;
	public GameObject m_TopObject;
	public UILocalize m_TopText;
	public UILabel m_TopTextValue;
	public CSTutorial[] m_AllTutorial;
	/// <summary>
	/// SubStageIndex lowers this value before a Click: after SubStageIndex(1), the next Click
	/// selects the same step again.
	/// </summary>
	public int m_StageIndex = 0;
    public bool m_IsSaveInEnd;
    public float m_MaskAlpha = 0.39215687f;

    private CSTutorial m_NowTutorial;
    private bool m_IsCanClick = false;
    private Action m_ChangeModuleCallback;
    private Action m_ClickCallback;

    private bool m_IsShow = false;
    /// <summary>
    /// Frame counter for Update's delay, reset by DoTutorial.
    /// </summary>
    private int m_AccCount = 0;
    private bool m_ShowButton = false;
    private string m_ButtonDepiction;
    private Action m_ButtonCallback;

    void Awake()
    {
        s_instance = this;

        foreach (CSTutorialText NowTutorialText in m_TutorialText)
        {
            NowTutorialText.gameObject.SetActive(false);
        }

        // The overlay starts in full-mask mode until the first step's layout is applied.
        m_TutorialMaskScript.SetFullMask(true);
		m_TopObject.gameObject.SetActive (false);

        SetMaskAlpha(m_MaskAlpha);
    }

    void OnDestroy()
    {
        s_instance = null;
    }

	private void HideAll()
	{
		for (int i = 0; i < m_AllTutorial.Length; i++)
		{
			CSTutorial NowTutorial = m_AllTutorial[i];

            if (NowTutorial != null)
            {
                // Each step learns its array position here; SetStartStage relies on it when it
                // jumps to m_StartTutorial.
                NowTutorial.Index = i;
                NowTutorial.Hide();
            }
		}
	}

    public void SetStartStage(int Index, CSTutorial[] AllTutorial, bool IsSaveInEnd)
    {
        m_StageIndex = Index;
        m_AllTutorial = AllTutorial;
        m_IsSaveInEnd = IsSaveInEnd;

        HideAll();

        // A start index at or past the end ends the tutorial at once, without showing any step.
        if (m_StageIndex < m_AllTutorial.Length)
        {
            m_NowTutorial = m_AllTutorial[m_StageIndex];

            // A step can send the start to another step, and the index follows that step's own
            // position: starting at 0 with an m_StartTutorial stored at index 4 resumes from 4.
            if (m_NowTutorial.m_StartTutorial != null)
            {
                m_NowTutorial = m_NowTutorial.m_StartTutorial;
                m_StageIndex = m_NowTutorial.Index;
            }
        }
        else
        {
            TutorialEnd();
        }
    }

    private void TutorialEnd()
    {
        // The stage's m_IsSaveInEnd decides whether finishing saves the flag; otherwise the panels
        // are only destroyed.
        if (m_IsSaveInEnd)
        {
            CSTutorialManager.Instance.TutorialEnd(true);
        }
        else
        {
            CSTutorialManager.Instance.DirectEnd();
        }
    }

    public void ClearCallback()
    {
        m_ClickCallback = null;
    }
    
    public void DoTutorial(Action ClickCallback = null)
    {
        m_ClickCallback = ClickCallback;

        // Each shown step logs one stage to the manager, which raises its counter.
        CSTutorialManager.Instance.SendTutorialStage();
        m_NowTutorial.DoTutorial();
        SetCollisionActive(m_NowTutorial.m_IsCollision);

        if (m_NowTutorial.m_IsShowMask)
        {
            SetMaskAlpha(m_MaskAlpha);
        }
        else
        {
            // Steps without a mask get alpha 0, which the mask script turns into 0.01.
            SetMaskAlpha(0);
        }

        m_IsShow = true;
        m_AccCount = 0;
        m_ShowButton = false;
    }

    void Update()
    {
        if (m_IsShow == false)
        {
            return;
        }

        // The layout waits until the fourth Update after DoTutorial: the frames that see counts 0,
        // 1 and 2 return, and the frame that sees 3 applies it.
        if (m_AccCount < 3)
        {
            ++m_AccCount;
            return;
        }

        m_IsShow = false;
        m_TutorialMaskScript.SetCollisionActive(m_NowTutorial.m_IsCollision);

        // A step with no click box accepts a click anywhere and uses the full mask; a step with a
        // click box frames it and blocks full-screen clicks.
        if (m_NowTutorial.m_ClickBox == null)
        {
			m_IsCanClick = true;
		    m_TutorialMaskScript.ShowFullMask();
		}
		else
		{
			m_IsCanClick = false;
	  		m_TutorialMaskScript.ShowButtonMask(m_NowTutorial.m_ClickBox, m_NowTutorial.m_Anchor, m_NowTutorial.m_IsShowClickEffect, m_NowTutorial.m_MaskCenter);
		}

        // m_TextType is used as an index into m_TutorialText, so its values must stay inside that
        // array.
        m_NowTutorial.ShowText(m_TutorialText[(int)m_NowTutorial.m_TextType].gameObject, m_TutorialText[(int)m_NowTutorial.m_TextType], m_NowTutorial.m_IconAnchor);

        if (m_ShowButton)
        {
            // DoTutorial clears m_ShowButton, so SetButtonEvent must be called after DoTutorial
            // and before this layout frame for the button to appear.
            m_NowTutorial.SetButtonEvent(m_TutorialText[(int)m_NowTutorial.m_TextType], m_ButtonDepiction, m_ButtonCallback);
        }

	    if (m_NowTutorial.m_IsShowTopText)
		{
			m_TopObject.gameObject.SetActive (true);
			m_TopText.key = m_NowTutorial.m_TalkLocalizeKey;
			// Turning the label off and on again makes UILocalize apply the new key when it is
			// re-enabled.
			m_TopText.gameObject.SetActive (false);
			m_TopText.gameObject.SetActive (true);
		}
		else
		{
			m_TopObject.gameObject.SetActive (false);
		}
    }

    public void Click()
    {
        // The click callback runs once and is cleared before the step advances.
        if (m_ClickCallback != null)
        {
            m_ClickCallback();
            m_ClickCallback = null;
        }

        if (m_NowTutorial != null)
        {
            m_NowTutorial.Hide();
        }

        foreach (CSTutorialText NowTutorialText in m_TutorialText)
        {
            NowTutorialText.gameObject.SetActive(false);
        }

        m_TopObject.gameObject.SetActive(false);
        ++m_StageIndex;

        bool NeedCallback = false;

        // If steps remain, the mask returns to full mode and the next step is selected but not
        // shown; past the end, everything hides, the tutorial ends, and the change-module callback
        // runs once.
        if (m_StageIndex < m_AllTutorial.Length)
        {   
            m_IsCanClick = false;
            m_TutorialMaskScript.ShowOrHide(false);
            m_TutorialMaskScript.SetFullMask(true);
            
            m_NowTutorial = m_AllTutorial[m_StageIndex];
        }
        else
        {	
			m_TutorialMaskScript.Hide();
            TutorialEnd();

			NeedCallback = true;
        }

		if (NeedCallback && m_ChangeModuleCallback != null)
		{
			m_ChangeModuleCallback();
			m_ChangeModuleCallback = null;
		}
    }

	/// <summary>
	/// Ignores the click while a button-framed step is up; otherwise it advances and shows the next
	/// step.
	/// </summary>
	private void FullScreenClick()
	{
		if (!m_IsCanClick)
		{
			return;
		}
		
		Click();
		DoTutorial();
	}

	private void ClickAndDoTutorial()
	{
        Click();
        DoTutorial();
	}

	public void SetChangeModuleCallback(Action Callback)
	{
        m_ChangeModuleCallback = Callback;
	}

	public void SetMaskAlpha(float Alpha)
	{
        m_TutorialMaskScript.SetMaskAlpha(Alpha);
	}

	public void SetCollisionActive(bool Active)
	{
        m_TutorialMaskScript.SetCollisionActive(Active);
	}

	public bool IsCanClick()
	{
		return !m_IsCanClick;
	}

	public CSTutorial GetNowTutorial()
	{
		return m_NowTutorial;
	}
	
	public void SubStageIndex(int Value)
	{
		m_StageIndex -= Value;
	}

    public void SetButtonEvent(string depiction = "", System.Action callback = null)
    {
        m_ButtonDepiction = depiction;
        m_ButtonCallback = callback;
        m_ShowButton = true;
    }
}
