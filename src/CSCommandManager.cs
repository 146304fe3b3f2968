/*
 * Turns keyboard keys and the selected touch scheme into fight commands, all funnelled through
 * OnSendChangeState, which drops them during auto fight or restricted tutorial steps before
 * handing them to CSPlayerStateManager. The static properties and helpers act on the single
 * instance registered in Awake, so they must not be used before it awakes. The control mode and
 * the prompt flag persist in PlayerPrefs under "CommandMode" and "Prompt".
 */
using UnityEngine;
using System.Collections;

public class CSCommandManager : MonoBehaviour {

	static CSCommandManager s_instance;

	COMMAND_STATE m_CommandState;
	bool m_Prompt;

	[SerializeField]	CSRockerCommand m_RockerL;
	[SerializeField]	CSRockerCommand m_RockerR;
	[SerializeField]	CSButtonCommand m_ButtonL;
	[SerializeField]	CSButtonCommand m_ButtonR;
	[SerializeField]	CSGestureCommand m_Gesture;



	/// <summary>
	/// Each read reloads the mode from PlayerPrefs into the instance field, saving Gesture as the
	/// default when nothing was stored yet.
	/// </summary>
	public static COMMAND_STATE s_CommandState
	{
		set
		{
			s_instance.m_CommandState = value;
			PlayerPrefs.SetInt("CommandMode", (int)s_instance.m_CommandState);
		}
		get
		{
			if ( !PlayerPrefs.HasKey("CommandMode") )
			{
				s_instance.m_CommandState = COMMAND_STATE.Gesture;
				PlayerPrefs.SetInt("CommandMode", (int)s_instance.m_CommandState);
			}
			else
			{
				s_instance.m_CommandState = (COMMAND_STATE)PlayerPrefs.GetInt("CommandMode", 1);
			}
			return s_instance.m_CommandState;
		}
	}
	/// <summary>
	/// Reads false only when the stored value is 0; a missing key is saved as 1 and reads true.
	/// </summary>
	public static bool s_Prompt
	{
		set
		{
			s_instance.m_Prompt = value;
			if ( !s_instance.m_Prompt )
			{
				PlayerPrefs.SetInt("Prompt", 0);
			}
			else
			{
				PlayerPrefs.SetInt("Prompt", 1);
			}
		}
		get
		{
			int Prompt = 1;
			if ( !PlayerPrefs.HasKey("Prompt") )
			{
				s_instance.m_Prompt = true;
				PlayerPrefs.SetInt("Prompt", Prompt);
			}
			else
			{
				Prompt = PlayerPrefs.GetInt("Prompt");
			}
			if ( Prompt == 0 ){	return false;	}
			return true;
		}
	}



	void Awake()
	{
		s_instance = this;
	}

	// Update is called once per frame
	void Update()
	{
		// Debug keys mirror the gesture actions; the else-if chain handles at most one key per
		// frame, with earlier keys taking precedence.
		if ( Input.GetKeyDown(KeyCode.Q) )
		{
			OnSendChangeState((int)ACTION.RightAttck,CSGlobalScript.s_LeftDefaultParameter);
		}
		else if ( Input.GetKeyDown(KeyCode.A) )
		{
			OnSendChangeState((int)ACTION.RightAttck,CSGlobalScript.s_RightDefaultParameter);
		}
		else if ( Input.GetKeyDown(KeyCode.W) )
		{
			OnSendChangeState((int)ACTION.RightJab,CSGlobalScript.s_LeftDefaultParameter);
		}
		else if ( Input.GetKeyDown(KeyCode.S) )
		{
			OnSendChangeState((int)ACTION.RightJab,CSGlobalScript.s_RightDefaultParameter);
		}
		else if ( Input.GetKeyDown(KeyCode.E) )
		{
			OnSendChangeState((int)ACTION.RightAppercut,CSGlobalScript.s_LeftDefaultParameter);
		}
		else if ( Input.GetKeyDown(KeyCode.D) )
		{
			OnSendChangeState((int)ACTION.RightAppercut,CSGlobalScript.s_RightDefaultParameter);
		}
		else if ( Input.GetKeyDown(KeyCode.R) )
		{
			OnSendChangeState((int)ACTION.LeftJab,CSGlobalScript.s_RightDefaultParameter);
		}
		else if ( Input.GetKeyDown(KeyCode.F) )
		{
			OnSendChangeState((int)ACTION.LeftJab,CSGlobalScript.s_LeftDefaultParameter);
		}
		else if ( Input.GetKey(KeyCode.X) )
		{
			// Holding X sends IsBlock each frame until the player state reports blocking; blocking
			// ends once no key at all is held.
			if ( !CSPlayerStateManager.s_instance.m_IsInBlock )
			{
				OnSendChangeState((int)ACTION.IsBlock,null);
			}
		}
		else if ( !Input.anyKey )
		{
			if ( CSPlayerStateManager.s_instance.m_IsInBlock )
			{
				CSPlayerStateManager.s_instance.m_IsInBlock = false;
			}
		}

		// Update reads the cached field, not the property, so gestures run only after the field
		// has been loaded or set to Gesture.
		if ( m_CommandState == COMMAND_STATE.Gesture )
		{
			m_Gesture.Run();
		}
	}



	/// <summary>
	/// Recentres both sticks without the tap a normal release would send.
	/// </summary>
	public static void RemoveRockerPress()
	{
		s_instance.m_RockerL.RemovePress();
		s_instance.m_RockerR.RemovePress();
	}



	public static void OnSendChangeState( int ID , System.Collections.Hashtable Parameter )
	{
		if ( CSGameManager.s_InAutoFight )
		{
			return;
		}
		// During a BoxingCombo tutorial step whose action is not Click, player commands are
		// ignored.
		if ( CSTutorialManager.Instance.IsInTutorial() 
		     && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BoxingCombo 
		     && CSTutorialManager.Instance.GetNowTutorial() != null 
		     && CSTutorialManager.Instance.GetNowTutorial().m_Action != CSTutorialManager.ActionType.Click )
		{
			return;
		}
		CSPlayerStateManager.s_instance.ChangeState(ID,Parameter);
	}



}
