/*
 * Dizzy state: the entry parameters choose a direction animation and a duration, shortened by the
 * character's dizzy-time reduction. The duration also starts the role's first buff slot. DoRun
 * counts the timer down each frame and returns to IDLE when it runs out. Entry and exit zero the
 * dizzy gauge, toggle the dizzy flag effect and, for the player, switch the combination punch on
 * for the duration.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 角色状态机 - 眩晕状态.
/// </summary>
public class CSState_Dizzy : CSStateBaseScript {

    public const ROLE_STATE m_State = ROLE_STATE.DIZZY;

    public DIRECTION_TYPE m_DirectionType;

    /// <summary>
    /// 眩晕时间.
    /// </summary>
    public float m_DizzyTimer;

    protected override void Awake()
    {
        base.Awake();

        m_StateID = (int)ROLE_STATE.DIZZY;
        m_AnimatorTag = "Dizzy";
    }

    public override void DoFirstRun(Hashtable Parameter = null)
    {
        base.DoFirstRun(Parameter);

        // Parameter must not be null here, since ContainsKey is called on it directly.
        if (Parameter.ContainsKey("Direction"))
        {
            m_DirectionType = (DIRECTION_TYPE)Parameter["Direction"];

            switch (m_DirectionType)
            {
                case DIRECTION_TYPE.RIGHT:
                    // Directions map to 1 for RIGHT, 2 for CENTER, 3 for LEFT and 4 for STOMACH;
                    // any other direction leaves the Dizzy integer at the 0 set by the last exit.
                    m_Animator.SetInteger("Dizzy", 1);
                    break;
                case DIRECTION_TYPE.CENTER:
                    m_Animator.SetInteger("Dizzy", 2);
                    break;
                case DIRECTION_TYPE.LEFT:
                    m_Animator.SetInteger("Dizzy", 3);
                    break;
                case DIRECTION_TYPE.STOMACH:
                    m_Animator.SetInteger("Dizzy", 4);
                    break;
            }
        }

        if (Parameter.ContainsKey("Timer"))
        {
            // The boxed value must be a float; a boxed int or double throws InvalidCastException
            // on this cast.
            m_DizzyTimer = (float)Parameter["Timer"];
            if (m_DizzyTimer == 0)
            {
                // A timer of 0 means "use the role's base dizzy time".
                m_DizzyTimer = m_Role.m_RoleData.BaseDizzyTimer;
            }

            // The character's reduction is then subtracted. For example, base 3 minus 0.5 gives
            // 2.5 seconds; a result at or below 0 ends the state on the first DoRun. Without a
            // "Timer" key the value stays at the 0 left by DoLastRun.
            m_DizzyTimer -= CSCharManager.instance.m_CSCharControl[(int)m_Role.m_RoleType].m_RoleInfoAddition.m_DeduceDizzyTime;
            m_Role.BuffState[0].Use(m_DizzyTimer);
        }

        m_Animator.SetTrigger("DizzyTrigger");

        // Entering dizzy empties the dizzy gauge that caused it.
        m_Role.m_RoleData.Dizzy = 0f;

        //0003420:[迭代0.7][战斗]控制敌人眩晕出现次数的方法
        m_Role.m_RoleData.IndexDizzy += 1;

        m_Role.m_FlagEffectDizzy.SetActive(true);

		CSAudioManager.m_AudioManager.PlaySound(true,8,false);
        if(m_Role.m_RoleType == ROLE_TYPE.PLAYER  && CSCombinationPunchNew.s_instance != null)
        {
            CSCombinationPunchNew.s_instance.CanUse = true;
        }
    }

    public override void DoRun()
    {
        m_DizzyTimer -= Time.deltaTime;
        // While CSGameManager.s_IsBrokenModel is set, the state holds even after the timer
        // expires.
        if (m_DizzyTimer <= 0 && !CSGameManager.s_IsBrokenModel)
        {
            m_Role.ChangeState((int)ROLE_STATE.IDLE, null);
        }
        // Face
        m_Role.m_FaceManager.AnimationState = CSFaceManager.ANIMATIONSTATE.Damage;
    }

    public override void DoLastRun()
    {
        base.DoLastRun();

        m_Animator.SetInteger("Dizzy", 0);
        // Reset face animation
        m_Role.m_FaceManager.Change();

        m_DizzyTimer = 0f;
        // The gauge is zeroed again on exit, so dizzy built up during the stun does not carry
        // over.
        m_Role.m_RoleData.Dizzy = 0f;
        m_Role.BuffState[0].End();

        m_Role.m_FlagEffectDizzy.SetActive(false);
        if (m_Role.m_RoleType == ROLE_TYPE.PLAYER && CSCombinationPunchNew.s_instance != null)
        {
            CSCombinationPunchNew.s_instance.CanUse = false;
        }
    }

    public override void AnimationFinish(string _State)
    {
        base.AnimationFinish(_State);
    }
}
