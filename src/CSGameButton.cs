/*
 * Handles the left and right dodge buttons. Each one sends the same state change with a
 * side-specific parameter. When the button has a touch prompt, it also spawns a copy of the prompt
 * and hides itself. Presses are ignored during the BoxingCombo tutorial and while more than one
 * finger is down.
 */
using UnityEngine;
public class CSGameButton : MonoBehaviour {

	public GameObject m_PromptTouch;

    public void OnClickDodge_L()
    {
        // Dodging is blocked during the BoxingCombo tutorial step.
        if (CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BoxingCombo)
        {
            return;
        }
        // A second finger on screen cancels the press, so dodges only register from single-touch
        // input.
        if (Input.touches.Length > 1)
        {
            return;
        }
        // State 6 is sent with the left-side default parameter. OnClickDodge_R sends the
        // right-side one.
        CSCommandManager.OnSendChangeState(6, CSGlobalScript.s_LeftDefaultParameter);
		//111UI改版 新手教學閃
		if(m_PromptTouch != null)
		{	
			CSGameManager.s_IsInSkillOfDodge = true;
			// The clone is spawned without a parent, and its world position is then copied from
			// the template. The template itself is left untouched.
			GameObject b = (GameObject)Instantiate(m_PromptTouch, Vector3.zero, Quaternion.identity);
			b.gameObject.SetActive(true);
			b.transform.position = m_PromptTouch.transform.position;
		
			// Hiding the button means it cannot be pressed again until something reactivates it.
			this.gameObject.SetActive(false);
		}
    }

    public void OnClickDodge_R()
    {
        if (CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BoxingCombo)
        {
            return;
        }
        if (Input.touches.Length > 1)
        {
            return;
        }
        CSCommandManager.OnSendChangeState(6, CSGlobalScript.s_RightDefaultParameter);

		//111UI改版 新手教學閃
		if(m_PromptTouch != null)
		{
			CSGameManager.s_IsInSkillOfDodge = true;
			GameObject b = (GameObject)Instantiate(m_PromptTouch, Vector3.zero, Quaternion.identity);
			b.gameObject.SetActive(true);
			b.transform.position = m_PromptTouch.transform.position;
		
			this.gameObject.SetActive(false);
		}
	
    }
}
