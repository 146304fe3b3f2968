/*
 * Hook punch state: entry sets animation speed from the role's hook speed, picks a left or right
 * hook and resets the per-entry damage and result objects. On each hit event the attack is parsed,
 * checked against the opponent's guard and turned into damage, durability, dizzy and rage values.
 * The result goes to the opponent's OnDamage, and the outcome comes back through OnDamageResult.
 * Speed follows the thump curve unless the combination punch is in use, and the finish event
 * returns to IDLE.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 角色状态机 - 勾拳状态.
/// </summary>
public class CSState_Hook : CSStateBaseScript {


    public const ROLE_STATE m_State = ROLE_STATE.HOOK;

    private CSDamageValue DamageValue;
    private CSAttackResult AttackResult;
    /// <summary>
    /// Holds the base hook speed taken at entry; DoRun scales from this value, not from the
    /// Animator's current speed.
    /// </summary>
    private float m_AnimatorSpeed;
    protected override void Awake()
    {
        base.Awake();

        m_StateID = (int)ROLE_STATE.HOOK;
        m_AnimatorTag = "Hook";

        DamageValue = new CSDamageValue();
        AttackResult = new CSAttackResult();
    }

    public override void DoFirstRun(Hashtable Parameter = null)
    {
        base.DoFirstRun(Parameter);

        m_Animator.speed = m_Role.m_RoleData.m_Speed_Hook;
        m_AnimatorSpeed = m_Animator.speed;

        if (Parameter.ContainsKey("Direction"))
        {
            m_Role.m_ActionDirection = (DIRECTION_TYPE)Parameter["Direction"];

            // RIGHT selects 1 and LEFT selects 2; other directions leave Hook at the 0 set by the
            // last exit.
            if (m_Role.m_ActionDirection == DIRECTION_TYPE.RIGHT)
            {
                m_Animator.SetInteger("Hook", 1);
            }
            else if ( m_Role.m_ActionDirection == DIRECTION_TYPE.LEFT)
            {
                m_Animator.SetInteger("Hook", 2);
            }
        }

        // Reset once per entry, not per hit, so fields left unset by a later hit event keep
        // earlier values.
        DamageValue.init();
        AttackResult.init();
    }

    public override void DoRun()
    {
        if(m_Animator.GetCurrentAnimatorStateInfo(0).IsTag(m_AnimatorTag))
        {
            // An active combination punch forces normal speed. Otherwise a thump multiplies the
            // base speed by the Thump curve: base 1.2 with Thump 0.5 gives 0.6.
            if(CSCombinationPunchNew.s_instance != null && CSCombinationPunchNew.s_instance.IsUsing)
            {
                m_Animator.speed = 1;
            }
            else if (m_Role.m_ThumpHit)
            {
                m_Animator.speed = m_AnimatorSpeed * m_Animator.GetFloat("Thump");
            }
            else
            {
                m_Animator.speed = m_AnimatorSpeed;
            }
        }

    }

    public override void DoLastRun()
    {
        base.DoLastRun();

        m_Animator.speed = 1;
        m_Animator.SetInteger("Hook", 0);

        // Leaving a hook ends any counterattack slow motion, which the base entry logic kept
        // running into this state.
        if(m_Role.m_IsInCounterattack)
            m_Role.OnLeaveSlowMotion();

        // Remove attack
        m_Role.RemoveAttackList(m_StateID);
        m_Animator.SetBool("DodgeToATK", false);
    }

    public override void AnimationStart()
    {
        base.AnimationStart();
    }


    public override void AnimationHit(string _EffectObj)
    {
        base.AnimationHit(_EffectObj);

        //0003420:[迭代0.7][战斗]控制敌人勾拳出现次数的方法
        m_Role.m_RoleData.IndexAttackHook = m_Role.m_RoleData.IndexAttackHook + 1;

        // Parsing comes first, so the guard check can replace the effect name from the event and
        // the ray bonus can replace it again.
        ParseEventHit(_EffectObj, DamageValue);

        DamageValue.m_OpponentDefense = CalculateOpponentDefense(CSDatabase.FISTTYPE.HOOK);
        DamageValue.m_EffectName = EffectDefense(CSDatabase.FISTTYPE.HOOK,DamageValue.m_EffectName,DamageValue.m_OpponentDefense);
        // Durability is half the base damage, taken before the ray bonus. ATK 100 against defense
        // 100 gives 35.5 blood and 17.75 durability; a ray proc with a 1000 blood limit then
        // raises blood to 85.5.
        DamageValue.m_BloodTotal = CalculateDamageBlood(CSDatabase.FISTTYPE.HOOK,m_Role.m_RoleData.m_ATK_Hook);
        DamageValue.m_Durable = DamageValue.m_BloodTotal * 0.5f;
        DamageValue.m_BloodTotal += CalculateRay(DamageValue, m_Role.m_OpponentRole.m_RoleData.m_BloodLimit);
        DamageValue.m_Dizzy = 5f;
        DamageValue.m_DizzyTime = m_Role.m_RoleData.BaseDizzyTimer;
        DamageValue.m_Rage_Normal = 3f;
        DamageValue.m_Rage_Crit = 10f;

        DamageValue.m_State = ROLE_STATE.HOOK;

        DamageValue.m_EffectAudio_Normal = FIGHTAUDIO.Punch_HookHit;
        DamageValue.m_EffectAudio_Crit = FIGHTAUDIO.Punch_HookHitO;

        // The action index is the hook direction set at entry, 1 or 2.
        DamageValue.m_ActionIndex = m_Animator.GetInteger("Hook");

        DamageValue.m_AttackerType = m_Role.m_RoleType;

        // The returned object replaces the one created in Awake, and the role reacts to it right
        // away.
        AttackResult = m_Role.m_OpponentRole.OnDamage(DamageValue);
        m_Role.OnDamageResult(AttackResult);

        // Rage rises by twice Rage_Add on every hit event, whatever the result.
        m_Role.m_RoleData.Rage += m_Role.m_RoleData.Rage_Add * 2;

        

        //Face
        m_Role.m_FaceManager.Change();
    }

    public override void AnimationFinish(string _State)
    {
        base.AnimationFinish(_State);

        // During the tutorial, the player's first hook finish advances the tutorial and then
        // allows commands, so this branch runs only once.
        if (CSTutorialManager.Instance.IsInTutorial() && !m_Role.m_TutorialCanCommand && m_Role.m_RoleType == ROLE_TYPE.PLAYER)
        {
            CSTutorialManager.Instance.DoTutorial(null);
            m_Role.m_TutorialCanCommand = true;
        }

        m_Role.ChangeState((int)ROLE_STATE.IDLE, null);
    }

    public override void AnimationEnter()
    {
        base.AnimationEnter();
    }

    public override void AnimationEffectAudio(string _EffectAudio)
    {
        base.AnimationEffectAudio(_EffectAudio);

        //Audio
        CSAudioManager.m_AudioManager.PlaySound(true,1,false);
    }

    public override void AnimationEffectObj(string _EffectObj)
    {
        base.AnimationEffectObj(_EffectObj);
    }
}
