/*
 * Hit-reaction state: the attacker's state and the hit direction pick one of several hit
 * animations. An explicit "AniIndex" takes priority and starts a broken-model sequence, which
 * slows the opponent's animator and turns on Animator layer 2. Each frame the reaction's speed is
 * set, following the opponent's thump curve during thumps. Exit and the animation-finish event
 * restore speeds, flags and the face.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 角色状态机 - 受击状态.
/// </summary>
public class CSState_Hit : CSStateBaseScript {


    public const ROLE_STATE m_State = ROLE_STATE.HIT;

    public DIRECTION_TYPE m_DirectionType;

    private bool m_broke;

    private ROLE_STATE m_OpponentState;

    protected override void Awake()
    {
        base.Awake();

        m_StateID = (int)ROLE_STATE.HIT;
        m_AnimatorTag = "Hit";
    }

    public override void DoFirstRun(Hashtable Parameter = null)
    {
        base.DoFirstRun(Parameter);

        m_Role.m_IsInHit = true;

        // "Direction" and "RoleState" must both be present; a missing key gives null, and unboxing
        // null to an enum throws.
        m_DirectionType = (DIRECTION_TYPE)Parameter["Direction"];
        m_OpponentState = (ROLE_STATE)Parameter["RoleState"];

        m_Role.m_ActionDirection = m_DirectionType;

        m_Animator.SetTrigger("HitTrigger");

        if(Parameter.ContainsKey("AniIndex"))
        {
            // Parsing the text form accepts either a boxed int or a numeric string.
            int aniIndex = int.Parse(Parameter["AniIndex"].ToString());
            m_Animator.SetInteger("Hit", aniIndex);

            m_broke = true;
            // The opponent runs at half speed and layer 2 is fully weighted until DoLastRun
            // restores both.
            m_Role.m_OpponentRole.m_Animator.speed = 0.5f;
            m_Role.m_Animator.SetLayerWeight(2, 1);          
        }
        else if (m_OpponentState == ROLE_STATE.UPPER || m_OpponentState == ROLE_STATE.SKILL)
        {
            switch (m_DirectionType)
            {
                case DIRECTION_TYPE.RIGHT:
                    // UPPER and SKILL hits map RIGHT to 1, CENTER to 2, LEFT to 3 and STOMACH to
                    // 7.
                    m_Animator.SetInteger("Hit", 1);
                    break;
                case DIRECTION_TYPE.CENTER:
                    m_Animator.SetInteger("Hit", 2);
                    break;
                case DIRECTION_TYPE.LEFT:
                    m_Animator.SetInteger("Hit", 3);
                    break;
                case DIRECTION_TYPE.STOMACH:
                    m_Animator.SetInteger("Hit", 7);
                    break;
            }
        }
        else if (m_OpponentState == ROLE_STATE.JAB)
        {
            // A JAB always uses 5, whatever the direction.
            m_Animator.SetInteger("Hit", 5);
        }
        else if (m_OpponentState == ROLE_STATE.HOOK)
        {
            // A HOOK to the STOMACH, and any attacker state not listed, leaves Hit at the 0 set by
            // the last exit.
            switch (m_DirectionType)
            {
                case DIRECTION_TYPE.RIGHT:
                    m_Animator.SetInteger("Hit", 4);
                    break;
                case DIRECTION_TYPE.CENTER:
                    m_Animator.SetInteger("Hit", 5);
                    break;
                case DIRECTION_TYPE.LEFT:
                    m_Animator.SetInteger("Hit", 6);
                    break;
            }
        }
        
        m_Role.m_FaceManager.AnimationState = CSFaceManager.ANIMATIONSTATE.Damage;
    }
    public override void DoRun()
    {
        // Speed changes apply only while layer 0's current state carries the "Hit" tag, so
        // transitions keep their existing speed.
        if(m_Animator.GetCurrentAnimatorStateInfo(0).IsTag(m_AnimatorTag))
        {
            if(m_broke)
            {
                // The BrokenModel trigger is set again on every tagged frame while the broken flag
                // holds.
                m_Animator.SetTrigger("BrokenModel");
                m_Animator.speed = 1;
            }
            else if(m_Role.m_OpponentRole.m_ThumpHit)
            {
                // During a thump, this role's speed copies the opponent's Thump Animator float,
                // keeping both animations in step.
                m_Animator.speed = m_Role.m_OpponentRole.m_Animator.GetFloat("Thump");
            }
            else
            {
                m_Animator.speed = 1;
            }
        }
    }

    public override void DoLastRun()
    {
        base.DoLastRun();

        m_Role.m_IsInHit = false;
        // Hit chained into another hit keeps the damage face; the face is reset only when leaving
        // for a different state.
        if(m_Role.m_NextStateIndex != (int)ROLE_STATE.HIT)
        {
            m_Role.m_FaceManager.Change();
        }

        m_broke = false;
        m_Animator.speed = 1;
        m_Role.m_Animator.SetLayerWeight(2, 0);
        m_Role.m_OpponentRole.m_Animator.speed = 1;
        m_Animator.SetInteger("Hit",0);
    }

    public override void AnimationStart()
    {
        base.AnimationStart();
    }

    public override void AnimationFinish(string _State)
    {
        base.AnimationFinish(_State);

        m_Role.m_IsInHit = false;

        m_Role.ChangeState((int)ROLE_STATE.IDLE, null);
    }
}
