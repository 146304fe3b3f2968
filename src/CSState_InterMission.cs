/*
 * Intermission pause state. Entry raises the InterMission flag and trigger and sets
 * m_InInterMission. DoRun lowers the flag once that field becomes false. When the animation
 * finishes, the role returns to IDLE.
 */
using UnityEngine;
using System.Collections;

public class CSState_InterMission : CSStateBaseScript {
	//getter, setter
	public const ROLE_STATE m_State  = ROLE_STATE.INTERMISSION;

	//--> State start
	protected override void Awake(){
		base.Awake ();


		m_StateID = 15;
		m_AnimatorTag = "InterMission";
	}


	//<summary>
	//method
	//<summary>

	public override void DoFirstRun (Hashtable Parameter = null){
		base.DoFirstRun (Parameter);

		m_Animator.SetBool ("InterMission", true);
		m_Animator.SetTrigger ("InterMissionTrigger");

		m_InInterMission = true;
	}

	public override void DoRun (){
		if(!m_InInterMission)
		{
			m_Animator.SetBool("InterMission",false);
		}
	}

	public override void DoLastRun (){
		base.DoLastRun ();


	}

	public override void AnimationFinish (string _State){
		base.AnimationFinish(_State);

		m_Role.ChangeState((int)ROLE_STATE.IDLE, null);
	}
}
