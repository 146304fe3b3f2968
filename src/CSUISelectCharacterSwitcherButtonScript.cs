/*
 * Plays the confirm sound on click and asks CSUISelectCharacter to pick the character numbered
 * m_ButtonType.
 */
using UnityEngine;

public class CSUISelectCharacterSwitcherButtonScript : MonoBehaviour {
	public int m_ButtonType;
	
	void OnClick()
	{
		CSButtonAudioScript.ButtonSound(CSButtonAudioScript.Button_Type.CONFIRM);
		CSUISelectCharacter.instance.PickCharacter(m_ButtonType);
	}
}
