/*
 * Idle state for a fighter role. On entry it raises the Idle animator flag and lets any pending AI
 * command run. Each frame it checks whether the opponent is finally knocked out, and otherwise
 * works through queued attacks or dodges. On exit it lowers the Idle flag.
 */
using UnityEngine;
using System.Collections;

public class CSState_Idle : CSStateBaseScript {
	//getter, setter
	public const ROLE_STATE m_State  = ROLE_STATE.IDLE;

	//--> State start
	protected override void Awake(){
		base.Awake ();


		m_StateID = 1;
		m_AnimatorTag = "Idle";
	}


	//<summary>
	//method
	//<summary>

	public override void DoFirstRun (Hashtable Parameter = null){
		base.DoFirstRun (Parameter);

		// DodgeToATK is cleared on entry so it does not stay set while idle.
		m_Animator.SetBool("DodgeToATK",false);
		m_Animator.SetBool("Idle",true);

        if (m_Role.m_AICommand != null)
        {
            m_Role.m_AICommand.OnRunCommand();
        }
	}

	public override void DoRun (){
        // Nothing is processed during GAME_IDLE, so queued input waits.
        if (CSGameManager.s_GameState == GAMESTATE.GAME_IDLE)
        {
            return;
        }

        // When the opponent has reached its KO count or has zero durability, and is already in
        // LOSE, this role moves to TKOWIN.
        if (m_Role.m_OpponentRole.m_RoleData.IndexTKO == m_Role.m_OpponentRole.m_RoleData.Skill_KOCount ||
            m_Role.m_OpponentRole.m_RoleData.Durable == 0)
        {
            if (m_Role.m_OpponentRole.CurrentStateIndex == (int)ROLE_STATE.LOSE)
            {
                m_Role.ChangeState((int)ROLE_STATE.TKOWIN, null);
            }
        }

        // Queued attacks win over dodges; the dodge queue is cleared before an attack runs and
        // checked only when no attack is queued.
        if (m_Role.m_AttackList.Count > 0)
        {
            m_Role.ClearDodgeAndDodge();

            m_Role.CheckRunAttackList();
        }
        else
        {
            m_Role.CheckRunDodgeAndDodge();
        }
	}

	public override void DoLastRun (){
		base.DoLastRun ();

		m_Animator.SetBool("Idle",false);
	}
}
