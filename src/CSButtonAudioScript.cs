/*
 * Plays a fixed confirm or cancel sound when the attached widget is clicked. The same lookup is
 * exposed as a static method, so other code can play these sounds without a button.
 */
using UnityEngine;

public class CSButtonAudioScript : MonoBehaviour {

	public enum Button_Type
	{
		CONFIRM,
		CANCEL,
	}

	public Button_Type m_ButtonType;

	private void OnClick()
	{
		ButtonSound(m_ButtonType);
	}
	
	public static void ButtonSound(Button_Type type)
	{
		switch (type)
		{
		case Button_Type.CONFIRM:
			// Skips playback when no audio manager exists, so the click still completes silently.
			if (CSAudioManager.m_AudioManager != null)
			{
				CSAudioManager.m_AudioManager.PlaySound(true, 29, false);
			}
			break;
		case Button_Type.CANCEL:
			if (CSAudioManager.m_AudioManager != null)
			{
				CSAudioManager.m_AudioManager.PlaySound(true, 27, false);
			}
			break;
		}
	}
}
