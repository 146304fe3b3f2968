/*
 * Describes one tutorial step as a scene component whose inspector fields set its mask, collider,
 * text box and top banner, which CSTutorialScript reads when the step is shown. Activating the
 * GameObject shows the step and hiding it marks it done. The full-screen click handler moves the
 * shared CSTutorialManager on to the next step.
 */
using System;
using UnityEngine;

public class CSTutorialScene
{
    public string m_Scene;
    public string m_UI;
}

public class CSTutorial : MonoBehaviour
{
    public 	GameObject 			m_TutorialText;
    public 	CSTutorialTextType 	m_TextType;
    public 	string 				m_RoleID = "1100001"; // 預設1100001女主角劇情用
    public 	UIAnchor 			m_Anchor;
    public 	UIAnchor.Side 		m_IconAnchor = UIAnchor.Side.Top;	// 對話框左右問題
    public 	BoxCollider 		m_ClickBox;
    public 	bool 				m_IsShowTopText;
    public 	bool 				m_IsShowMask = true;
    public 	bool 				m_IsCollision = true;
    public 	bool 				m_IsShowClickEffect = true;
    public  CSTutorial 			m_StartTutorial;
    public 	string 				m_TalkLocalizeKey;
    public CSMaskCenter m_MaskCenter;

    public int m_Action;

    /// <summary>
    /// Position of this step in its stage's array, written by CSTutorialScript.HideAll and read
    /// when a stage jumps to m_StartTutorial.
    /// </summary>
    private int m_Index;
    private System.Action m_EventCallback;

    public int Index
    {
        get { return m_Index; }
        set { m_Index = value; }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

	public void DoTutorial()
	{
		gameObject.SetActive(true);
	}

	public void ShowText(GameObject TutorialTextObject, CSTutorialText TutorialText, UIAnchor.Side Side)
	{
		if (m_TutorialText != null)
		{
			TutorialTextObject.gameObject.SetActive(true);
            // m_RoleID is reset on every call, so any inspector value is overwritten before
            // SetData uses it.
            m_RoleID = "1100001"; // 預設1100001女主角劇情用
            TutorialText.SetData(m_RoleID, m_TalkLocalizeKey, Side);
			TutorialTextObject.transform.localPosition = m_TutorialText.transform.localPosition;
		}
		else
			TutorialTextObject.gameObject.SetActive(false);
	}

    public void SetButtonEvent(CSTutorialText TutorialText, string depiction = "", System.Action callback = null)
    {
        TutorialText.SetButtonEvent(depiction, callback);
    }

	public void FullScreenClick()
	{
		// float.MaxValue tells Click to leave the mask alpha unchanged; DoTutorial then shows the
		// step that Click selected.
		CSTutorialManager.Instance.Click(float.MaxValue);
		CSTutorialManager.Instance.DoTutorial();
	}
}
