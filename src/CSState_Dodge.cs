/*
 * Dodge state: the entry direction picks a left or right dodge animation and sets the role's
 * action direction, and any queued attacks are discarded. Each frame, attacks queued during the
 * dodge are run, and CSCharManager's character state is set to rotate away or, when both roles
 * dodge toward each other, to move. The animation-finish event ends slow motion, clears DodgeToATK
 * and returns to IDLE.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 角色状态机 - 闪避状态.
/// </summary>
public class CSState_Dodge : CSStateBaseScript {


    public const ROLE_STATE m_State = ROLE_STATE.DODGE;

    public DIRECTION_TYPE m_DirectionType;

    protected override void Awake()
    {
        base.Awake();

        m_StateID = (int)ROLE_STATE.DODGE;
        m_AnimatorTag = "Dodge";
    }

    public override void DoFirstRun(Hashtable Parameter = null)
    {
        base.DoFirstRun(Parameter);

        // Only RIGHT and LEFT set the Dodge integer, and the dodge counter rises only when a
        // direction is supplied. Parameter must not be null.
        if (Parameter.ContainsKey("Direction"))
        {
            m_DirectionType = (DIRECTION_TYPE)Parameter["Direction"];
            m_Role.m_ActionDirection = m_DirectionType;

            if (m_DirectionType == DIRECTION_TYPE.RIGHT)
            {
                m_Animator.SetInteger("Dodge", 1);
            }
            else if (m_DirectionType == DIRECTION_TYPE.LEFT)
            {
                m_Animator.SetInteger("Dodge", 2);
            }
            //0003420:[迭代0.7][战斗]控制敌人闪避出现次数的方法
            m_Role.m_RoleData.IndexDodge += 1;
        }

        m_Animator.SetBool("DodgeToATK", true);

        // Attacks queued before the dodge are dropped, so only commands given during it are run by
        // DoRun.
        if(m_Role.m_AttackList.Count >0)
        {
            m_Role.m_AttackList.Clear();
        }

        // Against an opponent in ONESELF_KO the dodge counts as active at once, not only from the
        // animation start event.
        if(m_Role.m_OpponentRole.CurrentStateIndex == (int)ROLE_STATE.ONESELF_KO)
        {
            m_Role.m_IsInDodge = true;
        }
    }

    public override void DoRun()
    {
        if(m_Role.m_AttackList.Count >0)
        {
            m_Role.CheckRunAttackList();
        }

        // A right dodge normally rotates left. If the opponent is also dodging, toward the left,
        // it moves left instead. The left branch mirrors this, and it is reapplied every frame.
        if (m_DirectionType == DIRECTION_TYPE.RIGHT)
        {
            if(m_Role.m_OpponentRole.m_RoleState == ROLE_STATE.DODGE && m_Role.m_OpponentRole.m_ActionDirection == DIRECTION_TYPE.LEFT)
            {
                CSCharManager.m_CharState = CSCharManager.CHAR_STATE.MOVLEFT;
            }
            else
            {
                CSCharManager.m_CharState = CSCharManager.CHAR_STATE.ROTLEFT;
            }
        }
        else if(m_DirectionType == DIRECTION_TYPE.LEFT)
        {
            if (m_Role.m_OpponentRole.m_RoleState == ROLE_STATE.DODGE && m_Role.m_OpponentRole.m_ActionDirection == DIRECTION_TYPE.RIGHT)
            {
                CSCharManager.m_CharState = CSCharManager.CHAR_STATE.MOVRIGHT;
            }
            else
            {
                CSCharManager.m_CharState = CSCharManager.CHAR_STATE.ROTRIGHT;
            }
        }
    }

    public override void DoLastRun()
    {
        base.DoLastRun();

        m_Animator.SetInteger("Dodge", 0);
        // Clears the flag set at entry or by AnimationStart.
        m_Role.m_IsInDodge = false;
    }

    public override void AnimationStart()
    {
        base.AnimationStart();

        // In the normal case the dodge becomes active only when its animation reports a start.
        m_Role.m_IsInDodge = true;
    }

    public override void AnimationFinish(string _State)
    {
        base.AnimationFinish(_State);

        if (m_Role.m_IsInCounterattack)
            m_Role.OnLeaveSlowMotion();
        
        // DodgeToATK was raised on entry; it is lowered here and not in DoLastRun, and Hook's exit
        // also lowers it.
        m_Animator.SetBool("DodgeToATK", false);
        m_Role.ChangeState((int)ROLE_STATE.IDLE, null);
    }
}
