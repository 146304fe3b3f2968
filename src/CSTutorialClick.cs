/*
 * Turns a click on this object into advancing the tutorial and showing the next step.
 */
using UnityEngine;

public class CSTutorialClick : MonoBehaviour
{
	void OnClick()
	{
		CSTutorialManager.Instance.Click(float.MaxValue);
		CSTutorialManager.Instance.DoTutorial();
	}
}
