/*
 * Holds the passive skill bonuses for one fighter and applies passive skill effects to them. Init
 * links this instance to the opponent's instance held by CSCharManager. UseInit resets the bonus
 * fields and stores the equipment addition, and Use walks a skill's effects and calls the public
 * method named Buff_ plus the effect type through reflection. Each handler adds to or sets a field
 * here or on the opponent's instance, or changes stats in a CSRoleInfoAddition. Because an effect
 * can write into the opponent, UseInit must run on both fighters before either calls Use, or the
 * later reset wipes values already written.
 */
using UnityEngine;

[System.Serializable]
public class CSBattleSkill_Passive
{
    /// <summary>
    /// Opponent's passive instance, set by Init. While it is null, opponent-targeted counters and
    /// flags fall back onto this instance, and opponent-targeted stat changes do nothing.
    /// </summary>
    CSBattleSkill_Passive m_OpponentInfo = null;

    /// <summary>
    /// Stat additions changed by Buff_12, Buff_13 and Buff_24 to Buff_38; while this is null, the
    /// Self branches of those handlers do nothing.
    /// </summary>
    CSRoleInfoAddition m_RoleInfoAddition = null;

    #region 技能Buff
    //暴击率增加

    public float Buff_CritProbabilityRangeMax = 0;

    //击倒次数

    public float Buff_KOCount = 0;

    //增加金币

    public int Buff_AddCoin = 0;

    //不消耗体力

    public bool Buff_NoDurable = false;
    //多击倒一个回合

    public float Buff_KOClimb = 0;

    //不消耗熏香晕眩
    public bool Buff_NoDizzy = false;

    //满斗
    public bool Buff_FullRage = false;

    //禁用熏香生命
    public bool Buff_NoBlood = false;

    //远程伤害减少
    public float Buff_Ray = 0;

    //一回合晕眩后，下一回合晕眩几率加倍
    public float Buff_AddOpponentDizzy = 0;
    //技能几率无效
    public float Buff_SkillProbabilityInvalid = 0;

    //主动技前，减伤几率
    public float Buff_Probability_ReduceDamage_InitiativeSkill = 0;
    //犯规技前，减伤几率
    public float Buff_Probability_ReduceDamage_FoulSkill = 0;
    #endregion

    /// <summary>
    /// Indexes m_CSCharControl by the Match role's int value, so that array's order has to follow
    /// ROLE_TYPE.
    /// </summary>
    public void Init(ROLE_TYPE Use,ROLE_TYPE Match)
    {
        m_OpponentInfo = CSCharManager.instance.m_CSCharControl[(int)Match].m_BattleSkill_Passive;
    }

    /// <summary>
    /// Calls EquipInit on the addition before any handler changes it, then zeroes every bonus field
    /// of this instance only; the opponent instance is left as it is.
    /// </summary>
    public void UseInit(CSRoleInfoAddition _RoleInfoAddition = null)
    {
        m_RoleInfoAddition = _RoleInfoAddition;

        if (m_RoleInfoAddition != null)
        {
            m_RoleInfoAddition.EquipInit();
        }

        Buff_AddCoin = 0;

        Buff_AddOpponentDizzy = 0;

        Buff_KOCount = 0;

        Buff_CritProbabilityRangeMax = 0;

        Buff_FullRage = false;

        Buff_KOClimb = 0;

        Buff_Ray = 0;

        Buff_NoBlood = false;

        Buff_NoDizzy = false;

        Buff_NoDurable = false;

        Buff_SkillProbabilityInvalid = 0;

        Buff_Probability_ReduceDamage_InitiativeSkill = 0;

        Buff_Probability_ReduceDamage_FoulSkill = 0;
    }

    /// <summary>
    /// Effects are handled in list order, so for Buff_39 to Buff_41, which overwrite instead of
    /// add, the last effect of that type wins.
    /// </summary>
    public void Use(CSDatabase.SkillInfo info)
    {
        if (info == null) return;
            
        foreach (CSDatabase.SkillEffect item in info.m_effect)
        {
            // int.MaxValue marks an effect slot with no buff, and no lookup is made for it.
            if (item.m_type != int.MaxValue)
            {
                DoMethod("Buff_" + item.m_type.ToString(), item);
            }
            else
            {
                //没有buff
            }
            
        } 
    }

    /// <summary>
    /// Type.GetMethod looks up only public methods by exact name, so a handler must be public and
    /// named Buff_ plus the type number; if none exists, the effect is logged and skipped.
    /// </summary>
    void DoMethod(string Method, CSDatabase.SkillEffect _SkillEffect)
    {
        System.Type Type = this.GetType();

        System.Reflection.MethodInfo info = Type.GetMethod(Method);

        if (info != null)
        {
            info.Invoke(this, new object[1] { _SkillEffect});
        }
        else
        {
            Debug.Log(Method.ToString() + " not found");
        }
    }

    #region 技能Buff

    //暴击概率上限

    public void Buff_8(CSDatabase.SkillEffect _SkillEffect)
    {
        // Additive: two effects of value 5 raise the cap by 10. Only an Opponent target with a
        // linked opponent goes there; any other target, Self included, lands on this instance.
        if (_SkillEffect.Target == CSDatabase.SkillAttributeTarget.Opponent && m_OpponentInfo != null)
        {
            m_OpponentInfo.Buff_CritProbabilityRangeMax += _SkillEffect.m_value;
        }
        else
        {
            Buff_CritProbabilityRangeMax += _SkillEffect.m_value;
        }
    }

    //击倒次数增加

    public void Buff_9(CSDatabase.SkillEffect _SkillEffect)
    {
        // Adds to the knockdown count, routed the same way as Buff_8.
        if (_SkillEffect.Target == CSDatabase.SkillAttributeTarget.Opponent && m_OpponentInfo != null)
        {
            m_OpponentInfo.Buff_KOCount += _SkillEffect.m_value;
        }
        else
        {
            Buff_KOCount += _SkillEffect.m_value;
        }
    }

    //增加玩家金币

    public void Buff_10(CSDatabase.SkillEffect _SkillEffect)
    {
        // The cast truncates toward zero before adding, so a value of 2.7 adds 2 and -2.7 adds -2.
        if (_SkillEffect.Target == CSDatabase.SkillAttributeTarget.Opponent && m_OpponentInfo != null)
        {
            m_OpponentInfo.Buff_AddCoin += (int)_SkillEffect.m_value;
        }
        else
        {
            Buff_AddCoin += (int)_SkillEffect.m_value;
        }
    }

    //不消耗体力

    public void Buff_11(CSDatabase.SkillEffect _SkillEffect)
    {
        // Flags here only ever become true; within this class only UseInit sets them back to
        // false.
        if (_SkillEffect.Target == CSDatabase.SkillAttributeTarget.Opponent && m_OpponentInfo != null)
        {
            m_OpponentInfo.Buff_NoDurable = true;
        }
        else
        {
            Buff_NoDurable = true;
        }
    }

    //技能等级发生变化

    public void Buff_12(CSDatabase.SkillEffect _SkillEffect)
    {
        // Self only, and it needs the addition; an Opponent target changes nothing. The value is
        // truncated to int, as in Buff_10.
        if (_SkillEffect.Target == CSDatabase.SkillAttributeTarget.Self && m_RoleInfoAddition != null)
        {
            m_RoleInfoAddition.SkillLv += (int)_SkillEffect.m_value;
        }
    }

    //能力上升(获得附加技)

    public void Buff_13(CSDatabase.SkillEffect _SkillEffect)
    {
        // Adds the same value to five stats, so a value of 3 raises Jab, Hook, Upper, Spirit and
        // Vigor by 3 each.
        if (_SkillEffect.Target == CSDatabase.SkillAttributeTarget.Self && m_RoleInfoAddition != null)
        {
            m_RoleInfoAddition.m_prop.Jab += _SkillEffect.m_value;

            m_RoleInfoAddition.m_prop.Hook += _SkillEffect.m_value;

            m_RoleInfoAddition.m_prop.Upper += _SkillEffect.m_value;

            m_RoleInfoAddition.m_prop.Spirit += _SkillEffect.m_value;

            m_RoleInfoAddition.m_prop.Vigor += _SkillEffect.m_value;
        }
    }

    //多击倒一个回合

    public void Buff_14(CSDatabase.SkillEffect _SkillEffect)
    {
        // Additive and routed like Buff_8.
        if (_SkillEffect.Target == CSDatabase.SkillAttributeTarget.Opponent && m_OpponentInfo != null)
        {
            m_OpponentInfo.Buff_KOClimb += _SkillEffect.m_value;
        }
        else
        {
            Buff_KOClimb += _SkillEffect.m_value;
        }
    }

    //不消耗熏香晕眩

    public void Buff_15(CSDatabase.SkillEffect _SkillEffect)
    {
        // Sets a flag, routed like Buff_11; a repeat has no further effect.
        if (_SkillEffect.Target == CSDatabase.SkillAttributeTarget.Opponent && m_OpponentInfo != null)
        {
            m_OpponentInfo.Buff_NoDizzy = true;
        }
        else
        {
            Buff_NoDizzy = true;
        }
    }

    //斗志满

    public void Buff_16(CSDatabase.SkillEffect _SkillEffect)
    {
        // Same one-way flag pattern as Buff_11.
        if (_SkillEffect.Target == CSDatabase.SkillAttributeTarget.Opponent && m_OpponentInfo != null)
        {
            m_OpponentInfo.Buff_FullRage = true;
        }
        else
        {
            Buff_FullRage = true;
        }
    }

    //不消耗熏香生命

    public void Buff_17(CSDatabase.SkillEffect _SkillEffect)
    {
        // Same one-way flag pattern as Buff_11.
        if (_SkillEffect.Target == CSDatabase.SkillAttributeTarget.Opponent && m_OpponentInfo != null)
        {
            m_OpponentInfo.Buff_NoBlood = true;
        }
        else
        {
            Buff_NoBlood = true;
        }
    }

    //远程伤害减少

    public void Buff_18(CSDatabase.SkillEffect _SkillEffect)
    {
        // Additive reduction total: two effects of 10 give 20.
        if (_SkillEffect.Target == CSDatabase.SkillAttributeTarget.Opponent && m_OpponentInfo != null)
        {
            m_OpponentInfo.Buff_Ray += _SkillEffect.m_value;
        }
        else
        {
            Buff_Ray += _SkillEffect.m_value;
        }
    }

    //一回合晕眩后，下一回合晕眩几率加倍

    public void Buff_19(CSDatabase.SkillEffect _SkillEffect)
    {
        // Additive and routed like Buff_8.
        if (_SkillEffect.Target == CSDatabase.SkillAttributeTarget.Opponent && m_OpponentInfo != null)
        {
            m_OpponentInfo.Buff_AddOpponentDizzy += _SkillEffect.m_value;
        }
        else
        {
            Buff_AddOpponentDizzy += _SkillEffect.m_value;
        }
    }

    //直拳 +

    public void Buff_24(CSDatabase.SkillEffect _SkillEffect)
    {
        // Unlike the counter and flag handlers, this stat group needs an explicit Self target for
        // the local branch. An Opponent target with no opponent or no opponent addition, or any
        // other target value, changes nothing.
        if (_SkillEffect.Target == CSDatabase.SkillAttributeTarget.Opponent && m_OpponentInfo != null && m_OpponentInfo.m_RoleInfoAddition != null)
        {
            m_OpponentInfo.m_RoleInfoAddition.m_prop.Jab += _SkillEffect.m_value;
        }
        else if (_SkillEffect.Target == CSDatabase.SkillAttributeTarget.Self && m_RoleInfoAddition != null)
        {
            m_RoleInfoAddition.m_prop.Jab += _SkillEffect.m_value;
        }
    }

    //勾拳 + 

    public void Buff_25(CSDatabase.SkillEffect _SkillEffect)
    {
        // Same routing as Buff_24, applied to Hook.
        if (_SkillEffect.Target == CSDatabase.SkillAttributeTarget.Opponent && m_OpponentInfo != null && m_OpponentInfo.m_RoleInfoAddition != null)
        {
            m_OpponentInfo.m_RoleInfoAddition.m_prop.Hook += _SkillEffect.m_value;
        }
        else if (_SkillEffect.Target == CSDatabase.SkillAttributeTarget.Self && m_RoleInfoAddition != null)
        {
            m_RoleInfoAddition.m_prop.Hook += _SkillEffect.m_value;
        }
    }

    //上勾拳 +

    public void Buff_26(CSDatabase.SkillEffect _SkillEffect)
    {
        // Same routing as Buff_24, applied to Upper.
        if (_SkillEffect.Target == CSDatabase.SkillAttributeTarget.Opponent && m_OpponentInfo != null && m_OpponentInfo.m_RoleInfoAddition != null)
        {
            m_OpponentInfo.m_RoleInfoAddition.m_prop.Upper += _SkillEffect.m_value;
        }
        else if (_SkillEffect.Target == CSDatabase.SkillAttributeTarget.Self && m_RoleInfoAddition != null)
        {
            m_RoleInfoAddition.m_prop.Upper += _SkillEffect.m_value;
        }
    }

    //集中 +

    public void Buff_27(CSDatabase.SkillEffect _SkillEffect)
    {
        // Same routing as Buff_24, applied to Spirit.
        if (_SkillEffect.Target == CSDatabase.SkillAttributeTarget.Opponent && m_OpponentInfo != null && m_OpponentInfo.m_RoleInfoAddition != null)
        {
            m_OpponentInfo.m_RoleInfoAddition.m_prop.Spirit += _SkillEffect.m_value;
        }
        else if (_SkillEffect.Target == CSDatabase.SkillAttributeTarget.Self && m_RoleInfoAddition != null)
        {
            m_RoleInfoAddition.m_prop.Spirit += _SkillEffect.m_value;
        }
    }

    //续力 +

    public void Buff_28(CSDatabase.SkillEffect _SkillEffect)
    {
        // Same routing as Buff_24, applied to Vigor.
        if (_SkillEffect.Target == CSDatabase.SkillAttributeTarget.Opponent && m_OpponentInfo != null && m_OpponentInfo.m_RoleInfoAddition != null)
        {
            m_OpponentInfo.m_RoleInfoAddition.m_prop.Vigor += _SkillEffect.m_value;
        }
        else if (_SkillEffect.Target == CSDatabase.SkillAttributeTarget.Self && m_RoleInfoAddition != null)
        {
            m_RoleInfoAddition.m_prop.Vigor += _SkillEffect.m_value;
        }
    }

    //直拳防御 +

    public void Buff_29(CSDatabase.SkillEffect _SkillEffect)
    {
        // Defense stats follow the Buff_24 routing too, one handler per punch type.
        if (_SkillEffect.Target == CSDatabase.SkillAttributeTarget.Opponent && m_OpponentInfo != null && m_OpponentInfo.m_RoleInfoAddition != null)
        {
            m_OpponentInfo.m_RoleInfoAddition.m_prop.Defense_Jab += _SkillEffect.m_value;
        }
        else if (_SkillEffect.Target == CSDatabase.SkillAttributeTarget.Self && m_RoleInfoAddition != null)
        {
            m_RoleInfoAddition.m_prop.Defense_Jab += _SkillEffect.m_value;
        }
    }

    //勾拳防御 + 

    public void Buff_30(CSDatabase.SkillEffect _SkillEffect)
    {
        if (_SkillEffect.Target == CSDatabase.SkillAttributeTarget.Opponent && m_OpponentInfo != null && m_OpponentInfo.m_RoleInfoAddition != null)
        {
            m_OpponentInfo.m_RoleInfoAddition.m_prop.Defense_Hook += _SkillEffect.m_value;
        }
        else if (_SkillEffect.Target == CSDatabase.SkillAttributeTarget.Self && m_RoleInfoAddition != null)
        {
            m_RoleInfoAddition.m_prop.Defense_Hook += _SkillEffect.m_value;
        }
    }

    //上勾拳防御 + 

    public void Buff_31(CSDatabase.SkillEffect _SkillEffect)
    {
        if (_SkillEffect.Target == CSDatabase.SkillAttributeTarget.Opponent && m_OpponentInfo != null && m_OpponentInfo.m_RoleInfoAddition != null)
        {
            m_OpponentInfo.m_RoleInfoAddition.m_prop.Defense_Upper += _SkillEffect.m_value;
        }
        else if (_SkillEffect.Target == CSDatabase.SkillAttributeTarget.Self && m_RoleInfoAddition != null)
        {
            m_RoleInfoAddition.m_prop.Defense_Upper += _SkillEffect.m_value;
        }
    }

    //直拳速度 + 

    public void Buff_32(CSDatabase.SkillEffect _SkillEffect)
    {
        // Speed stats follow the Buff_24 routing, one handler per punch type.
        if (_SkillEffect.Target == CSDatabase.SkillAttributeTarget.Opponent && m_OpponentInfo != null && m_OpponentInfo.m_RoleInfoAddition != null)
        {
            m_OpponentInfo.m_RoleInfoAddition.m_prop.Speed_Jab += _SkillEffect.m_value;
        }
        else if (_SkillEffect.Target == CSDatabase.SkillAttributeTarget.Self && m_RoleInfoAddition != null)
        {
            m_RoleInfoAddition.m_prop.Speed_Jab += _SkillEffect.m_value;
        }
    }

    //勾拳速度 + 

    public void Buff_33(CSDatabase.SkillEffect _SkillEffect)
    {
        if (_SkillEffect.Target == CSDatabase.SkillAttributeTarget.Opponent && m_OpponentInfo != null && m_OpponentInfo.m_RoleInfoAddition != null)
        {
            m_OpponentInfo.m_RoleInfoAddition.m_prop.Speed_Hook += _SkillEffect.m_value;
        }
        else if (_SkillEffect.Target == CSDatabase.SkillAttributeTarget.Self && m_RoleInfoAddition != null)
        {
            m_RoleInfoAddition.m_prop.Speed_Hook += _SkillEffect.m_value;
        }
    }

    //上勾拳速度 + 

    public void Buff_34(CSDatabase.SkillEffect _SkillEffect)
    {
        if (_SkillEffect.Target == CSDatabase.SkillAttributeTarget.Opponent && m_OpponentInfo != null && m_OpponentInfo.m_RoleInfoAddition != null)
        {
            m_OpponentInfo.m_RoleInfoAddition.m_prop.Speed_Upper += _SkillEffect.m_value;
        }
        else if (_SkillEffect.Target == CSDatabase.SkillAttributeTarget.Self && m_RoleInfoAddition != null)
        {
            m_RoleInfoAddition.m_prop.Speed_Upper += _SkillEffect.m_value;
        }
    }

    //暴击 + 

    public void Buff_35(CSDatabase.SkillEffect _SkillEffect)
    {
        // Same routing as Buff_24, applied to CritLV.
        if (_SkillEffect.Target == CSDatabase.SkillAttributeTarget.Opponent && m_OpponentInfo != null && m_OpponentInfo.m_RoleInfoAddition != null)
        {
            m_OpponentInfo.m_RoleInfoAddition.m_prop.CritLV += _SkillEffect.m_value;
        }
        else if (_SkillEffect.Target == CSDatabase.SkillAttributeTarget.Self && m_RoleInfoAddition != null)
        {
            m_RoleInfoAddition.m_prop.CritLV += _SkillEffect.m_value;
        }
    }

    //恢复 + 

    public void Buff_36(CSDatabase.SkillEffect _SkillEffect)
    {
        if (_SkillEffect.Target == CSDatabase.SkillAttributeTarget.Opponent && m_OpponentInfo != null && m_OpponentInfo.m_RoleInfoAddition != null)
        {
            m_OpponentInfo.m_RoleInfoAddition.m_prop.BloodReply += _SkillEffect.m_value;
        }
        else if (_SkillEffect.Target == CSDatabase.SkillAttributeTarget.Self && m_RoleInfoAddition != null)
        {
            m_RoleInfoAddition.m_prop.BloodReply += _SkillEffect.m_value;
        }
    }

    //暴击加成 + 

    public void Buff_37(CSDatabase.SkillEffect _SkillEffect)
    {
        // Same routing as Buff_24, applied to CritDamage.
        if (_SkillEffect.Target == CSDatabase.SkillAttributeTarget.Opponent && m_OpponentInfo != null && m_OpponentInfo.m_RoleInfoAddition != null)
        {
            m_OpponentInfo.m_RoleInfoAddition.m_prop.CritDamage += _SkillEffect.m_value;
        }
        else if (_SkillEffect.Target == CSDatabase.SkillAttributeTarget.Self && m_RoleInfoAddition != null)
        {
            m_RoleInfoAddition.m_prop.CritDamage += _SkillEffect.m_value;
        }
    }

    //生命加成 + 

    public void Buff_38(CSDatabase.SkillEffect _SkillEffect)
    {
        // Same routing as Buff_24, applied to BloodAddition.
        if (_SkillEffect.Target == CSDatabase.SkillAttributeTarget.Opponent && m_OpponentInfo != null && m_OpponentInfo.m_RoleInfoAddition != null)
        {
            m_OpponentInfo.m_RoleInfoAddition.m_prop.BloodAddition += _SkillEffect.m_value;
        }
        else if (_SkillEffect.Target == CSDatabase.SkillAttributeTarget.Self && m_RoleInfoAddition != null)
        {
            m_RoleInfoAddition.m_prop.BloodAddition += _SkillEffect.m_value;
        }
    }

    //技能无效概率

    public void Buff_39(CSDatabase.SkillEffect _SkillEffect)
    {
        // Assigns rather than adds, so a later effect replaces an earlier one: 20 then 15 leaves
        // 15.
        if (_SkillEffect.Target == CSDatabase.SkillAttributeTarget.Opponent && m_OpponentInfo != null)
        {
            m_OpponentInfo.Buff_SkillProbabilityInvalid = _SkillEffect.m_value;
        }
        else
        {
            Buff_SkillProbabilityInvalid = _SkillEffect.m_value;
        }
    }

    //主动技前，减伤不发动概率
    public void Buff_40(CSDatabase.SkillEffect _SkillEffect)
    {
        // Also an overwrite, routed like Buff_39.
        if (_SkillEffect.Target == CSDatabase.SkillAttributeTarget.Opponent && m_OpponentInfo != null)
        {
            m_OpponentInfo.Buff_Probability_ReduceDamage_InitiativeSkill = _SkillEffect.m_value;
        }
        else
        {
            Buff_Probability_ReduceDamage_InitiativeSkill = _SkillEffect.m_value;
        }
    }

    //犯规技前，减伤不发动概率
    public void Buff_41(CSDatabase.SkillEffect _SkillEffect)
    {
        // Also an overwrite, routed like Buff_39.
        if (_SkillEffect.Target == CSDatabase.SkillAttributeTarget.Opponent && m_OpponentInfo != null)
        {
            m_OpponentInfo.Buff_Probability_ReduceDamage_FoulSkill = _SkillEffect.m_value;
        }
        else
        {
            Buff_Probability_ReduceDamage_FoulSkill = _SkillEffect.m_value;
        }
    }

    #endregion

}
