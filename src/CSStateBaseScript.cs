/*
 * Base class for the per-state scripts of a role's state machine. Each subclass sets its own
 * m_StateID and m_AnimatorTag in Awake after base.Awake. The role then drives it through
 * DoFirstRun on entry, DoRun each frame and DoLastRun on exit. DoFirstRun subscribes this script's
 * handlers to the role's animation events and DoLastRun removes them, so the two calls must come
 * in pairs, and overrides must call the base versions. The protected helpers turn fist type,
 * attack value and opponent defense into damage, guard effects and hit-event data for
 * CSDamageValue.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 角色状态机基类.
/// </summary>
public class CSStateBaseScript : MonoBehaviour {

    /// <summary>
    /// 动画控制器.
    /// </summary>
    public Animator m_Animator;

    /// <summary>
    /// 角色控制器.
    /// </summary>
    public CSRoleStateManager m_Role;

    /// <summary>
    /// 控制器状态名.
    /// </summary>
    public string m_AnimatorTag;

    /// <summary>
    /// 状态ID.
    /// </summary>
    protected int m_StateID;

    /// <summary>
    /// 状态ID.
    /// </summary>
    public int StateID
    {
        get { return m_StateID; }
    }

    private GameObject Clone;

    /// <summary>
    /// 可防御.
    /// </summary>
    public bool m_CanDefense;

    /// <summary>
    /// 可闪避.
    /// </summary>
    public bool m_CanDodge;

    /// <summary>
    /// 闪避方向.
    /// </summary>
    public bool m_DodgeDisplayForLeft;

    /// <summary>
    /// 是否处于回合间休息.
    /// </summary>
    public bool m_InInterMission;

    /// <summary>
    /// Static, so one value is shared by every state script of every role; any Init call resets it
    /// for all of them.
    /// </summary>
    public static int m_KOAnimationIndex;

    /// <summary>
    /// Virtual so subclasses can run their own setup, but they must call base.Awake first or
    /// m_Animator and m_Role stay unset.
    /// </summary>
    protected virtual void Awake()
    {
        m_Animator = gameObject.GetComponent<Animator>();
        // Both components must sit on the same GameObject as this script; nothing here checks for
        // null.
        m_Role = gameObject.GetComponent<CSRoleStateManager>();
    }

    void Start()
    {
    }

    /// <summary>
    /// 第一次进入状态.
    /// </summary>
    public virtual void Init()
    {
        // Because the field is static, initialising any one state resets the KO index seen by all
        // the others.
        m_KOAnimationIndex = 0;
    }

    /// <summary>
    /// 标记Trigger第一次运行.
    /// </summary>
    public virtual void DoFirstRun(Hashtable Parameter = null)
    {
        // Effects are cleared on entry as well as in AnimationFinish, so a state that ends without
        // its finish event still leaves none behind for the next state.
        m_Role.ClearAttackEffect(EFFECT_POS.Max, false);

        // C# event += adds one more copy each time, so a second DoFirstRun without a DoLastRun in
        // between would make every handler fire twice.
        m_Role.OnAnimationStart += AnimationStart;
        m_Role.OnAnimationHit += AnimationHit;
        m_Role.OnAnimationFinish += AnimationFinish;
        m_Role.OnAnimationEnter += AnimationEnter;
        m_Role.OnAnimationEffectAudio += AnimationEffectAudio;
        m_Role.OnAnimationEffectObj += AnimationEffectObj;
        m_Role.OnAnimationAttachObject += AnimationAttachObject;
        m_Role.OnAnimationDetachObject += AnimationDetachObject;
        m_Role.OnAnimationRoleAudio += AnimationRoleAudio;
        m_Role.OnAnimationForSkill += AnimationForSkill;
        m_Role.OnAnimationSkillBuff += AnimationSkillBuff;

        // Counterattack slow motion survives only into JAB, HOOK, UPPER and ONESELF_KO; entering
        // any other state while it is active ends it at once.
        if (m_StateID != (int)ROLE_STATE.JAB && m_StateID != (int)ROLE_STATE.HOOK && m_StateID != (int)ROLE_STATE.UPPER && m_StateID != (int)ROLE_STATE.ONESELF_KO && m_Role.m_IsInCounterattack)
            m_Role.OnLeaveSlowMotion();

        // The AI is told about every state entry whenever the role has an AI command.
        if(m_Role.m_AICommand != null)
            m_Role.m_AICommand.OnReceiveCommandDoFirst(m_StateID);
    }

    /// <summary>
    /// 运行状态.
    /// </summary>
    public virtual void DoRun()
    {
    }

    /// <summary>
    /// Undoes DoFirstRun; it is the only place the handlers are removed, so skipping it leaves this
    /// state reacting to later states' animation events.
    /// </summary>
    public virtual void DoLastRun()
    {
        m_Role.OnAnimationStart -= AnimationStart;
        m_Role.OnAnimationHit -= AnimationHit;
        m_Role.OnAnimationFinish -= AnimationFinish;
        m_Role.OnAnimationEnter -= AnimationEnter;
        m_Role.OnAnimationEffectAudio -= AnimationEffectAudio;
        m_Role.OnAnimationEffectObj -= AnimationEffectObj;
        m_Role.OnAnimationAttachObject -= AnimationAttachObject;
        m_Role.OnAnimationDetachObject -= AnimationDetachObject;
        m_Role.OnAnimationRoleAudio -= AnimationRoleAudio;
        m_Role.OnAnimationForSkill -= AnimationForSkill;
        m_Role.OnAnimationSkillBuff -= AnimationSkillBuff;

        // Unlike entry, the AI hears about the exit only when the role has state sync turned on.
        if (m_Role.m_IsStateSync)
            if (m_Role.m_AICommand != null)
                m_Role.m_AICommand.OnReceiveCommandDoLast(m_StateID);

        // The thump flag is cleared on every exit; Hook and Hit read m_ThumpHit to scale animation
        // speed, so a stale true would carry the slowed speed into the next state.
        m_Role.m_ThumpHit = false;
    }

    #region - Animation Event -

    /// <summary>
    /// 动画开始.
    /// </summary>
    public virtual void AnimationStart()
    {
       
    }

    /// <summary>
    /// 动画打击开始.
    /// </summary>
    public virtual void AnimationHit(string _EffectObj)
    {
        // Every hit event counts toward the role's total; overrides keep the count only if they
        // call base.AnimationHit.
        m_Role.m_RoleData.IndexAttackTotal += 1;
    }

    /// <summary>
    /// 动画结束.
    /// </summary>
    public virtual void AnimationFinish(string _State)
    {
        m_Role.ClearAttackEffect(EFFECT_POS.Max, false);
    }

    /// <summary>
    /// 进场动画开始.
    /// </summary>
    public virtual void AnimationEnter()
    {
       
    }

    /// <summary>
    /// 动画触发音效.
    /// </summary>
    public virtual void AnimationEffectAudio(string _EffectAudio)
    {
       
    }

    /// <summary>
    /// 动画触发特效.
    /// </summary>
    public virtual void AnimationEffectObj(string str)
    {
        // The event string is "name[,position[,flag]]". For example, "FX_Trail,2" in any state but
        // ONESELF_KO becomes "FX_Trail_" plus the glove quality of this role's entry in
        // CSCharManager, attached at position 2.
        string[] t = str.Split(',');
        int pos = 0;
        string effectName = t[0];
        bool isEffect = false;
        bool isRedEffect = false;
        if (t.Length > 1)
        {
            // If the position text is not a number, TryParse leaves pos at 0.
            int.TryParse(t[1], out pos);
            // The glove suffix is added only when a position field is present.
            if(effectName == "FX_Trail" && m_StateID != (int)ROLE_STATE.ONESELF_KO)
            {
                effectName += "_" + CSCharManager.instance.m_CSCharControl[(int)m_Role.m_RoleType].m_GloveQuality;
            }
        }
        if (t.Length > 2)
        {
            // Only the exact text "1" turns the flag on; anything else, or a missing field, leaves
            // it false.
            isEffect = (t[2] == "1");
        }
        // The red-effect variant is chosen only for this exact name at position 8.
        if(effectName == "FX_Weakup_G" && pos == 8)
        {
            isRedEffect = true;
        }
        m_Role.AttachAttackEffect(pos, effectName, isEffect,false,isRedEffect);
    }
    public virtual void AnimationAttachObject(string str)
    {

    }
    public virtual void AnimationDetachObject(string str)
    {

    }

    /// <summary>
    /// 动画触发角色语音.
    /// </summary>
    public virtual void AnimationRoleAudio(string _RoleAudio)
    {
    }

    /// <summary>
    /// 动画触发大招.
    /// </summary>
    public virtual void AnimationForSkill()
    {
    }

    /// <summary>
    /// 动画触发大招附带Buff.
    /// </summary>
    public virtual void AnimationSkillBuff()
    {
    }

    #endregion


    #region - Internal Public Method -

    /// <summary>
    /// 计算必杀技.
    /// </summary>
    protected float CalculateRay(CSDamageValue m_Damage, float m_Blood)
    {
        // Random.Range with floats can return anything from 0 to 100, so Skill_Ray acts as a
        // percent chance. With Skill_Ray 30, rolls up to 30 trigger and larger rolls return 0.
        float Random = UnityEngine.Random.Range(0F, 100F);
        if (m_Role.m_RoleData.Skill_Ray < Random)
            return 0;

        // When the roll succeeds, the damage's effect name and position are overwritten, replacing
        // any guard effect chosen earlier.
        m_Damage.m_EffectName = "FX_Skill_P011";
        m_Damage.m_EffectPosition = 3;
        // The bonus is 5% of the blood value passed in; with 1000 it adds 50.
        return m_Blood * 0.05f;
    }

    /// <summary>
    /// 计算伤害.
    /// </summary>
    protected float CalculateDamageBlood(CSDatabase.FISTTYPE fist, float DamageBloodorATK)
    {
        // The formula is chosen by this state's ID. Any state other than the three punches and
        // ONESELF_KO gets 0, whatever fist is passed.
        float CalculateDamage = 0f;

        switch (m_StateID)
        {
            case (int)ROLE_STATE.JAB:
            case (int)ROLE_STATE.HOOK:
            case (int)ROLE_STATE.UPPER:
                switch (fist)
                {
                    case CSDatabase.FISTTYPE.JAB:
                        // Defense 100 is neutral, and each 3 points above it remove 1%. For
                        // example, ATK 100 and defense 100 give (10+10)*1 = 20, and defense 160
                        // gives 20*0.8 = 16. Defense 400 gives 0; beyond that the result is
                        // negative, which CSDamageValue's setter later clamps to 0.
                        CalculateDamage = (DamageBloodorATK * 0.1F + 10F) * (1 - (m_Role.m_OpponentRole.m_RoleData.Defense_Jab - 100F) / 300F);
                        break;
                    case CSDatabase.FISTTYPE.HOOK:
                        // ATK 100 against defense 100 gives 18+17.5 = 35.5; defense 250 halves it
                        // to 17.75.
                        CalculateDamage = (DamageBloodorATK * 0.18F + 17.5F) * (1 - (m_Role.m_OpponentRole.m_RoleData.Defense_Hook - 100F) / 300F);
                        break;
                    case CSDatabase.FISTTYPE.UPPER:
                        // ATK 100 against defense 100 gives 27+27 = 54.
                        CalculateDamage = (DamageBloodorATK * 0.27F + 27F) * (1 - (m_Role.m_OpponentRole.m_RoleData.Defense_Uppercut - 100F) / 300F);
                        break;
                    case CSDatabase.FISTTYPE.NONE:
                        // FISTTYPE.NONE passes the value through unchanged in both branches.
                        CalculateDamage = DamageBloodorATK;
                        break;
                }

                break;
            // For ONESELF_KO the value is divided by defense/100: defense 100 leaves it unchanged
            // and 200 halves it. Defense 0 makes the float division return infinity rather than
            // throw.
            case (int)ROLE_STATE.ONESELF_KO:
                switch (fist)
                {
                    case CSDatabase.FISTTYPE.JAB:
                        CalculateDamage = DamageBloodorATK / (m_Role.m_OpponentRole.m_RoleData.Defense_Jab * 0.01F);
                        break;
                    case CSDatabase.FISTTYPE.HOOK:
                        CalculateDamage = DamageBloodorATK / (m_Role.m_OpponentRole.m_RoleData.Defense_Hook * 0.01F);
                        break;
                    case CSDatabase.FISTTYPE.UPPER:
                        CalculateDamage = DamageBloodorATK / (m_Role.m_OpponentRole.m_RoleData.Defense_Uppercut * 0.01F);
                        break;
                    case CSDatabase.FISTTYPE.NONE:
                        CalculateDamage = DamageBloodorATK;
                        break;
                }

                break;
        }

        return CalculateDamage;
    }

    /// <summary>
    /// 计算对方是否防御.
    /// </summary>
    protected bool CalculateOpponentDefense(CSDatabase.FISTTYPE fist)
    {
        // The opponent counts as guarding when the defense stat for this fist reaches the global
        // threshold. FISTTYPE.NONE never counts as guarded.
        if (fist == CSDatabase.FISTTYPE.JAB && m_Role.m_OpponentRole.m_RoleData.Defense_Jab >= CSGlobalScript.s_PositiveAndNormalAttributeValue)
            return true;

        if (fist == CSDatabase.FISTTYPE.HOOK && m_Role.m_OpponentRole.m_RoleData.Defense_Hook >= CSGlobalScript.s_PositiveAndNormalAttributeValue)
            return true;

        if (fist == CSDatabase.FISTTYPE.UPPER && m_Role.m_OpponentRole.m_RoleData.Defense_Uppercut >= CSGlobalScript.s_PositiveAndNormalAttributeValue)
            return true;

        return false;
    }

    /// <summary>
    /// 对方防御时的效果.
    /// </summary>
    protected string EffectDefense(CSDatabase.FISTTYPE fist, string effectName, bool defense)
    {
        // The incoming name is kept unless the opponent is guarding a real fist; all three fists
        // then switch to the same guard effect, and NONE keeps the original name.
        string effectStr = effectName;

        if (defense == true)
        {
            switch (fist)
            {
                case CSDatabase.FISTTYPE.JAB:
                    effectStr = "FX_Hit_04Guad";
                    break;
                case CSDatabase.FISTTYPE.HOOK:
                    effectStr = "FX_Hit_04Guad";
                    break;
                case CSDatabase.FISTTYPE.UPPER:
                    effectStr = "FX_Hit_04Guad";
                    break;
            }
        }

        return effectStr;
    }

    /// <summary>
    /// 计算碎模动画索引.
    /// </summary>
    /// <returns></returns>
    public int LoseAnimation(ROLE_STATE state, int actionIndex)
    {
        // JAB maps to 1, HOOK and UPPER to 2, and SKILL to 1 or 2 by action index, with unlisted
        // indices falling back to 1. Any other state returns 0.
        int AnimationIndex = 0;
        switch (state)
        {
            case ROLE_STATE.JAB:
                AnimationIndex = 1;
                break;
            case ROLE_STATE.HOOK:
                AnimationIndex = 2;
                break;
            case ROLE_STATE.UPPER:
                AnimationIndex = 2;
                break;
            case ROLE_STATE.SKILL:
                switch (actionIndex)
                {
                    case 5001:
                    case 5002:
                    case 5004:
                    case 5007:
                    case 5008:
                    case 5009:
                    case 5011:
                    case 1002:
                    case 1004:
                    case 1005:
                    case 1009:
                    case 1010:
                    case 1012:
                        AnimationIndex = 1;
                        break;
                    case 5003:
                    case 5005:
                    case 5006:
                    case 5010:
                    case 1001:
                    case 1003:
                    case 1007:
                        AnimationIndex = 2;
                        break;
                    default:
                        AnimationIndex = 1;
                        break;
                }
                break;
        }

        return AnimationIndex;
    }

    #endregion

    /// <summary>
    /// 攻击判定参数.
    /// </summary>
    /// <param name="str">传入的参数</param>
    /// <param name="damageValue">伤害结构体</param>
    public void ParseEventHit(string str,CSDamageValue damageValue)
    {
        // The comma fields are: 0 effect name, 1 position, 2 attack direction, 3 skill audio, 5
        // thump flag, 6 hit direction and 7 clear-trail flag; field 4 is never read. Split on a
        // non-null string always returns at least one element, so an empty string sets the effect
        // name to an empty string.
        string[] string_Split = str.Split(',');
        if(string_Split.Length>0)
        {
            damageValue.m_EffectName = string_Split[0];
        }
        if(string_Split.Length>1)
        {
            // TryParse writes straight into the field, so a non-numeric position resets it to 0
            // instead of keeping the old value.
            int.TryParse(string_Split[1],out damageValue.m_EffectPosition);
        }
        if(string_Split.Length>2)
        {
            int value = 0;
            // The attack direction and the role's action direction change only when field 2
            // parses; otherwise both keep their previous values.
            if(int.TryParse(string_Split[2],out value))
            {
                damageValue.m_AtkDirection = (DIRECTION_TYPE)value;
                m_Role.m_ActionDirection = damageValue.m_AtkDirection;
            }
        } 
        if (string_Split.Length > 3)
        {
            damageValue.m_EffectAudio_Skill = string_Split[3];
        }
        // The thump flag is overwritten only when field 5 exists; otherwise the earlier value
        // stays.
        if(string_Split.Length>5)
        {
            damageValue.m_ThumpHit = (string_Split[5] == "1");    
        }
        // The hit direction falls back to the attack direction when field 6 is missing or not a
        // number. For example, "FX_Hit,1,2" gives both directions the value 2.
        if (string_Split.Length > 6)
        {
            int value;
            if (int.TryParse(string_Split[6], out value))
            {
                damageValue.m_HitDirection = (DIRECTION_TYPE)value;
            }
            else
            {
                damageValue.m_HitDirection = damageValue.m_AtkDirection;
            }
        }
        else
        {
            damageValue.m_HitDirection = damageValue.m_AtkDirection;
        }
        if (string_Split.Length > 7)
        {
            // When field 7 is missing, the trail flag keeps its value, which init sets to true.
            damageValue.m_ClearAtkTrail = (string_Split[7]=="1");
        }
    }
}
