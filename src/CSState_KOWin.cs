/*
 * Winner pose after a knockdown: entry sets the KOWin integer to 1 and exit sets it back to 0,
 * with no work per frame.
 */
using UnityEngine;
using System.Collections;

public class CSState_KOWin : CSStateBaseScript {
	//getter, setter
	public const ROLE_STATE m_State  = ROLE_STATE.KOWIN;

	//--> State start
	protected override void Awake(){
		base.Awake ();

		m_StateID = 10;
		m_AnimatorTag = "KOWin";
	}


	//<summary>
	//method
	//<summary>

	public override void DoFirstRun (Hashtable Parameter = null){
		base.DoFirstRun (Parameter);

		m_Animator.SetInteger("KOWin",1);
	}

	public override void DoRun (){

	}

	public override void DoLastRun (){
		base.DoLastRun ();

		m_Animator.SetInteger("KOWin",0);
	}
}
