/*
 * Runs one active skill between two fighters in three phases. Init stores the two role types and
 * loads the skill data, and Play resolves both fighters and their state managers and switches the
 * caster into the skill state. Do takes a phase (Begin, Use or End) and calls public methods named
 * by that phase and each effect type, such as Use_21, through reflection; these add into
 * accumulator fields. DoDamag then sends those totals to the CSState_Skill as damage, buffs and
 * healing and zeroes them. Play must run before Do, because the effect methods and DoDamag read
 * the fighters it resolves.
 */
using UnityEngine;
using System.Collections;
using static CSDatabase;

public class CSBattleSkill
{
    /// <summary>
    /// Caster's fight data and state manager; the _Match pair below holds the opponent's, and Play
    /// fills all four.
    /// </summary>
    CSRoleFightInfo m_Role_Use = null;

    CSRoleStateManager m_RoleStateManager_Use = null;

    CSRoleFightInfo m_Role_Match = null;

    CSRoleStateManager m_RoleStateManager_Match = null;

    CSDatabase.SkillInfo m_SkillInfo = null;

    /// <summary>
    /// Totals built up by the effect methods during one phase and zeroed by Clear at the end of
    /// every DoDamag, so nothing carries from one phase into the next.
    /// </summary>
    float m_AccDamageDurable = 0;

    float m_AccDamageBlood = 0;

    float m_AccDizzy = 0;

    float m_AccReplyDurable = 0;

    float m_AccReplyBlood = 0;

    float m_DizzyTime = 0;

    /// <summary>
    /// Buff totals; of the effect methods here, only the End_ ones add to them.
    /// </summary>
    float m_BuffReduceDamage = 0;

    float m_BuffCantUseUpper = 0;

    float m_BuffJabInvincible = 0;

    float m_BuffCantUseHook = 0;

    float m_BuffCantUseJab = 0;

    /// <summary>
    /// Phase names indexed by (int)CSBattleSkillType in Do; on a fresh instance Init adds them as
    /// Begin, Use, End, so those enum values have to match positions 0, 1 and 2.
    /// </summary>
    ArrayList m_TypeFunName = new ArrayList();

    /// <summary>
    /// Result of the success roll made in the Begin phase; DoDamag deals damage to the target only
    /// while it is true.
    /// </summary>
    public bool m_Successful = false;

    ROLE_TYPE m_Use;

    ROLE_TYPE m_Match;

    public int m_Index;

    /// <summary>
    /// Clears the accumulators and loads the skill; if m_SkillInfo ends up null, Do does no work
    /// and returns null.
    /// </summary>
    public void Init(ROLE_TYPE Use, ROLE_TYPE Match, string skillID, int Index)
    {
        m_Use = Use;

        m_Match = Match;

        m_Index = Index;

        m_TypeFunName.Add("Begin");

        m_TypeFunName.Add("Use");

        m_TypeFunName.Add("End");

        this.Clear();

        m_SkillInfo = CSDatabase.instance.GetSkillInfoById(skillID);
    }

    /// <summary>
    /// Only PLAYER and FIRSTMATCH map to a state manager (the PLAYER and OPPONENT characters); any
    /// other role type leaves that field as it was.
    /// </summary>
    public void Play()
    {
        m_Role_Use = CSGameManager.s_instance.m_RoleFightInfo[m_Use];

        m_Role_Match = CSGameManager.s_instance.m_RoleFightInfo[m_Match];

        if (m_Role_Use.RoleType == ROLE_TYPE.PLAYER)
        {
            m_RoleStateManager_Use = CSCharManager.instance.GetRoleStateManager(CSCharType.PLAYER);
        }
        else if (m_Role_Use.RoleType == ROLE_TYPE.FIRSTMATCH)
        {
            m_RoleStateManager_Use = CSCharManager.instance.GetRoleStateManager(CSCharType.OPPONENT);
        }

        if (m_Role_Match.RoleType == ROLE_TYPE.PLAYER)
        {
            m_RoleStateManager_Match = CSCharManager.instance.GetRoleStateManager(CSCharType.PLAYER);
        }
        else if (m_Role_Match.RoleType == ROLE_TYPE.FIRSTMATCH)
        {
            m_RoleStateManager_Match = CSCharManager.instance.GetRoleStateManager(CSCharType.OPPONENT);
        }

        // Switching the caster into ROLE_STATE.SKILL comes last, after both managers are set.
        m_RoleStateManager_Use.ChangeState(ROLE_STATE.SKILL);
    }

    void Clear()
    {
        m_AccDamageDurable = 0;

        m_AccDamageBlood = 0;

        m_AccDizzy = 0;

        m_DizzyTime = 0;

        m_AccReplyBlood = 0;

        m_AccReplyDurable = 0;

        m_BuffReduceDamage = 0;

        m_BuffCantUseUpper = 0;

        m_BuffJabInvincible = 0;

        m_BuffCantUseHook = 0;

        m_BuffCantUseJab = 0;
    }

    /// <summary>
    /// Within one phase the order is fixed: effect methods run first, then in Begin the success
    /// roll, then DoDamag applies and clears the totals.
    /// </summary>
    public SkillInfo Do(CSBattleSkillType Type, CSState_Skill _StateSkill)
    {
        if (m_SkillInfo != null)
        {
            this.DoMethod(m_TypeFunName[(int)Type].ToString());

            if (Type == CSBattleSkillType.Begin)
            {
                // Random.Range with int arguments excludes the upper bound, so the roll is 1 to
                // 99; a Success value of 30 succeeds on rolls 1 to 29, and a value of 100 or more
                // always succeeds.
                int RandomResult = UnityEngine.Random.Range(1, 100);

                if (m_SkillInfo.GetSkillAttribute(m_Use, SkillAttributeType.Success).m_value > RandomResult)
                {
                    m_Successful = true;
                }
                else
                {
                    m_Successful = false;
                }
            }

            this.DoDamag(Type,_StateSkill);
        }
        return m_SkillInfo;
    }

    void DoDamag(CSBattleSkillType Type,CSState_Skill _StateSkill)
    {
        if (m_SkillInfo == null) return;
        CSRoleStateManager DamageTargetStateManager = null;
        // m_target 1 aims at the opponent's manager and 2 at the caster's; any other value leaves
        // the target null, so damage, buffs and healing are all skipped.
        if (m_SkillInfo.m_target == 1)
        {
            DamageTargetStateManager = m_RoleStateManager_Match;
        }
        else if (m_SkillInfo.m_target == 2)
        {
            DamageTargetStateManager = m_RoleStateManager_Use;
        }
        if (DamageTargetStateManager != null)
        {
            // Any nonzero total means some effect added damage or dizziness in this phase.
            if (m_AccDamageDurable != 0 || m_AccDamageBlood != 0 || m_AccDizzy != 0 || m_DizzyTime != 0)
            {
                // A Foul skill also hits the caster with the accumulated damage scaled by
                // m_selfDamage, and this happens even when the success roll failed.
                if (m_SkillInfo.m_SkillType == SkillType.Foul)
                {
                    float Damage_Blood = 0;
                    Damage_Blood = m_AccDamageBlood * m_SkillInfo.m_selfDamage;

                    float Damage_Durable = 0;
                    Damage_Durable = m_AccDamageDurable * m_SkillInfo.m_selfDamage;

                    // Each self-hit is cut so that the value in _StateSkill.m_Role.m_RoleData
                    // minus the hit stays at 1: with Blood 50, accumulated 100 and m_selfDamage
                    // 0.6, the 60 is cut to 49.
                    if ((_StateSkill.m_Role.m_RoleData.Blood - Damage_Blood) < 1)
                    {
                        Damage_Blood = _StateSkill.m_Role.m_RoleData.Blood - 1;
                    }

                    if ((_StateSkill.m_Role.m_RoleData.Durable - Damage_Durable) < 1)
                    {
                        Damage_Durable = _StateSkill.m_Role.m_RoleData.Durable - 1;
                    }

                    _StateSkill.DoDamage(m_RoleStateManager_Use, Damage_Durable, Damage_Blood, m_AccDizzy, m_DizzyTime);
                }

                if (m_Successful)
                {
                    _StateSkill.DoDamage(DamageTargetStateManager, m_AccDamageDurable, m_AccDamageBlood, m_AccDizzy, m_DizzyTime);
                }
            }
            else
            {
                // With nothing accumulated, only a Damage attribute of type 3 in the Use phase
                // still reaches DoDamage, and it passes the all-zero totals.
                CSDatabase.SkillEffect attribute = m_SkillInfo.GetSkillAttribute(m_Use, CSDatabase.SkillAttributeType.Damage);

                if (attribute.m_type == 3 && Type == CSBattleSkillType.Use)
                {
                    _StateSkill.DoDamage(DamageTargetStateManager, m_AccDamageDurable, m_AccDamageBlood, m_AccDizzy, m_DizzyTime);
                }
            }

            // Buffs go to the target on every phase, whether or not the skill succeeded.
            _StateSkill.DoBuff(DamageTargetStateManager, m_BuffReduceDamage, m_BuffCantUseUpper, m_BuffJabInvincible, m_BuffCantUseHook, m_BuffCantUseJab);
        }

        // The healing block sits outside the target null check, so it checks the target itself
        // and skips healing when m_target is neither 1 nor 2.
        if (DamageTargetStateManager != null && !_StateSkill.m_SkillBuffDamageInvalid)
        {
            DamageTargetStateManager.Durable += m_AccReplyDurable;

            DamageTargetStateManager.Blood += m_AccReplyBlood;
        }

        // Zeroing here keeps the totals of one phase from being applied again in the next.
        this.Clear();
    }

    /// <summary>
    /// Builds names such as Use_21 from the phase and each effect's m_type. Append effects run
    /// first, in list order, then the skill's Damage attribute. Type.GetMethod finds only public
    /// methods by exact name, so a handler must be public and follow the Phase_number pattern; a
    /// missing one is only logged.
    /// </summary>
    void DoMethod(string Method)
    {
        Method = Method + "_";

        foreach (SkillEffect item in m_SkillInfo.m_effect)
        {
            if (item.m_AttributeType == CSDatabase.SkillAttributeType.Append)
            {
                System.Type Type = this.GetType();

                System.Reflection.MethodInfo info = Type.GetMethod(Method + item.m_type.ToString());

                if (info != null)
                {
                    info.Invoke(this, new object[1] { item });
                }
                else
                {
                    Debug.Log("skill type " + item.m_type.ToString() + " not found");
                }
            }
        }

        CSDatabase.SkillEffect damage = m_SkillInfo.GetSkillAttribute(m_Use, CSDatabase.SkillAttributeType.Damage);

        {
            System.Type Type = this.GetType();

            System.Reflection.MethodInfo info = Type.GetMethod(Method + damage.m_type.ToString());

            if (info != null)
            {
                info.Invoke(this, new object[1] { damage });
            }
            else
            {
                Debug.Log("skill type " + damage.m_type.ToString() + " not found");
            }
        }
    }


    #region 效果  

    public void Begin_1(SkillEffect _SkillEffect)
    { }

    /// <summary>
    /// Flat blood damage, taken straight from the effect value.
    /// </summary>
    public void Use_1(SkillEffect _SkillEffect)
    {
        m_AccDamageBlood += _SkillEffect.m_value;
    }

    public void End_1(SkillEffect _SkillEffect)
    { }


    //生命伤害

    public void Begin_2(SkillEffect _SkillEffect) 
    { }

    /// <summary>
    /// Percent of the target's blood limit: with m_BloodLimit 200 and value 15 this adds 30.
    /// </summary>
    public void Use_2(SkillEffect _SkillEffect)
    {
        if (m_SkillInfo.m_target == 1)
        {
            m_AccDamageBlood += m_Role_Match.m_BloodLimit * _SkillEffect.m_value * 0.01f;
        }
        else if (m_SkillInfo.m_target == 2)
        {
            m_AccDamageBlood += m_Role_Use.m_BloodLimit * _SkillEffect.m_value * 0.01f;
        }
    }

    public void End_2(SkillEffect _SkillEffect)
    { }

    //损失生命伤害
    public void Begin_3(SkillEffect _SkillEffect)
    { }

    /// <summary>
    /// Percent of missing blood; target 1 reads the caster's own loss and target 2 the opponent's.
    /// A limit of 200, current Blood 120 and value 25 add 20.
    /// </summary>
    public void Use_3(SkillEffect _SkillEffect)
    {
        if (m_SkillInfo.m_target == 1)
        {
            m_AccDamageBlood += (m_Role_Use.m_BloodLimit - m_Role_Use.Blood) * _SkillEffect.m_value * 0.01f;
        }
        else if (m_SkillInfo.m_target == 2)
        {
            m_AccDamageBlood += (m_Role_Match.m_BloodLimit - m_Role_Match.Blood) * _SkillEffect.m_value * 0.01f;
        }
    }

    public void End_3(SkillEffect _SkillEffect)
    { }


    //晕眩

    public void Begin_4(SkillEffect _SkillEffect)
    { }

    /// <summary>
    /// Splits the opponent's dizzy limit over the hit count of the caster's Damage attribute, so a
    /// limit of 90 and 3 hits add 30 per call, while the effect value adds to the dizzy time.
    /// </summary>
    public void Use_4(SkillEffect _SkillEffect)
    {
        int count = m_SkillInfo.GetSkillAttribute(m_Role_Use.m_RoleType, CSDatabase.SkillAttributeType.Damage).m_DamageCount;

        m_AccDizzy += (m_Role_Match as CSRoleFightInfo).m_DizzyLimit / count;

        m_DizzyTime += _SkillEffect.m_value;
    }

    public void End_4(SkillEffect _SkillEffect)
    { }

    //受到远程伤害减少

    public void Begin_5(SkillEffect _SkillEffect)
    { }

    public void Use_5(SkillEffect _SkillEffect)
    { }

    public void End_5(SkillEffect _SkillEffect)
    { m_BuffReduceDamage += _SkillEffect.m_value;  }

    //不能使用上段攻击

    public void Begin_6(SkillEffect _SkillEffect)
    { }

    public void Use_6(SkillEffect _SkillEffect)
    { }

    public void End_6(SkillEffect _SkillEffect) 
    { m_BuffCantUseUpper += _SkillEffect.m_value; }

    //直拳无敌

    public void Begin_7(SkillEffect _SkillEffect)
    { }

    public void Use_7(SkillEffect _SkillEffect)
    { }

    public void End_7(SkillEffect _SkillEffect)
    { m_BuffJabInvincible += _SkillEffect.m_value;}

    //对方冒烟反弹伤害
    public void Begin_20(SkillEffect _SkillEffect)
    { }

    /// <summary>
    /// The same value goes to both reply totals, which DoDamag adds to the target's Durable and
    /// Blood.
    /// </summary>
    public void Use_20(SkillEffect _SkillEffect)
    { m_AccReplyDurable += _SkillEffect.m_value; m_AccReplyBlood += _SkillEffect.m_value; }

    public void End_20(SkillEffect _SkillEffect)
    { }

    //体力伤害

    public void Begin_21(SkillEffect _SkillEffect)
    { }

    public void Use_21(SkillEffect _SkillEffect)
    { m_AccDamageDurable += _SkillEffect.m_value; }

    public void End_21(SkillEffect _SkillEffect)
    { }



    //不能使用勾拳

    public void Begin_22(SkillEffect _SkillEffect)
    { }

    public void Use_22(SkillEffect _SkillEffect)
    { }

    public void End_22(SkillEffect _SkillEffect)
    { m_BuffCantUseHook += _SkillEffect.m_value; }

    //不能使用直拳

    public void Begin_23(SkillEffect _SkillEffect)
    { }

    public void Use_23(SkillEffect _SkillEffect)
    { }

    public void End_23(SkillEffect _SkillEffect)
    { m_BuffCantUseJab += _SkillEffect.m_value; }
    #endregion
}
