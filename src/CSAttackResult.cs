using UnityEngine;

/// <summary>
/// Result of one attack, filled by the defender and handed back to the attacker; init resets only
/// the three judgement fields, so the effect, audio and flag fields keep whatever the last attack
/// left.
/// </summary>
public class CSAttackResult {

    /// <summary>
    /// 攻击判定结果.
    /// </summary>
    public RESULT_ATTACK m_ResultAttack;

    /// <summary>
    /// 防御判定结果.
    /// </summary>
    public RESULT_DEFENSE m_ResultDefense;

    /// <summary>
    /// 致命判定结果.
    /// </summary>
    public RESULT_CRIT m_ResultCrit;

    /// <summary>
    /// 最后一击.
    /// </summary>
    public bool m_LastAttack;

    /// <summary>
    /// 打击光效.
    /// </summary>
    public string m_EffectName;

    /// <summary>
    /// 打击光效位置.
    /// </summary>
    public int m_EffectPosition;

    /// <summary>
    /// 打击声音(一般攻击).
    /// </summary>
    public FIGHTAUDIO m_EffectAudio_Normal;

    /// <summary>
    /// 打击声音(致命一击).
    /// </summary>
    public FIGHTAUDIO m_EffectAudio_Crit;

    /// <summary>
    /// 技能声音.
    /// </summary>
    public string m_EffectAudio_Skill;

    /// <summary>
    /// 震动角色.
    /// </summary>
    public bool m_ThumpHit;

    public ROLE_TYPE m_BeAtkType;

    /// <summary>
    /// 播放攻击拖尾.
    /// </summary>
    public bool m_ClearAtkTrail;

    public DIRECTION_TYPE m_AtkDirection;

    /// <summary>
    /// 赋初始值.
    /// </summary>
    public void init()
    {
        m_ResultAttack = RESULT_ATTACK.FAIL;
        m_ResultDefense = RESULT_DEFENSE.NONE;
        m_ResultCrit = RESULT_CRIT.FAIL;
    }
}

/// <summary>
/// Damage description the attacker builds and passes to the opponent; one instance is reused per
/// state, so init must run before each attack.
/// </summary>
public class CSDamageValue {

    /// <summary>
    /// 角色状态.
    /// </summary>
    public ROLE_STATE m_State;

    /// <summary>
    /// 角色方向.
    /// </summary>
    public DIRECTION_TYPE m_AtkDirection;
    public DIRECTION_TYPE m_HitDirection;

    /// <summary>
    /// Backing field for m_BloodTotal; the setter clamps negatives to 0, but assigning this field
    /// directly bypasses the clamp.
    /// </summary>
    private float m_BloodRecord;
    /// <summary>
    /// 伤害值(总血量).
    /// </summary>
    public float m_BloodTotal
    {
        get
        {
            return m_BloodRecord;
        }
        set
        {
            // Every write, including "+=", goes through the clamp, so a negative total is stored
            // as 0.
            m_BloodRecord = DamageRange(value);
        }
    }

    /// <summary>
    /// 耐久伤害.
    /// </summary>
    public float m_Durable;

    /// <summary>
    /// 眩晕值.
    /// </summary>
    public float m_Dizzy;

    /// <summary>
    /// 眩晕时间.
    /// </summary>
    public float m_DizzyTime;

    /// <summary>
    /// 怒气增加值(普通动作).
    /// </summary>
    public float m_Rage_Normal;

    /// <summary>
    /// 怒气增加值(致命一击).
    /// </summary>
    public float m_Rage_Crit;

    /// <summary>
    /// 打击光效.
    /// </summary>
    public string m_EffectName;

    /// <summary>
    /// 打击光效位置.
    /// </summary>
    public int m_EffectPosition;

    /// <summary>
    /// 打击声音(一般攻击).
    /// </summary>
    public FIGHTAUDIO m_EffectAudio_Normal;

    /// <summary>
    /// 打击声音(致命一击).
    /// </summary>
    public FIGHTAUDIO m_EffectAudio_Crit;

    /// <summary>
    /// 技能声音.
    /// </summary>
    public string m_EffectAudio_Skill;

    /// <summary>
    /// 技能类型.
    /// </summary>
    public CSDatabase.SkillType m_SkillType;

    /// <summary>
    /// 大招索引.
    /// </summary>
    public int m_ActionIndex;

    /// <summary>
    /// 对方防御状态.
    /// </summary>
    public bool m_OpponentDefense;

    /// <summary>
    /// 震动角色.
    /// </summary>
    public bool m_ThumpHit;

    /// <summary>
    /// 攻击者类型.
    /// </summary>
    public ROLE_TYPE m_AttackerType;

    /// <summary>
    /// 播放攻击拖尾.
    /// </summary>
    public bool m_ClearAtkTrail;

    /// <summary>
    /// 碎模音效.
    /// </summary>
    public bool m_IsPlayBrokenModelSound;

    /// <summary>
    /// 是否是最后一次合击.
    /// </summary>
    public bool m_LastCombinationSucc;

    /// <summary>
    /// 大招附带Buff伤害无效.
    /// </summary>
    public bool m_SkillBuffDamageInvalid;

    /// <summary>
    /// 确保伤害值不小于0.
    /// </summary>
    private float DamageRange(float damage)
    {
        if (damage < 0)
            return 0;

        return damage;
    }

    /// <summary>
    /// 赋初始值.
    /// </summary>
    public void init()
    {
        // Writes the backing field so the reset does not go through the clamp.
        m_BloodRecord = 0f;
        m_State = ROLE_STATE.NONE;
        m_AtkDirection = DIRECTION_TYPE.CENTER;
        m_HitDirection = DIRECTION_TYPE.CENTER;
        m_Durable = 0f;
        m_Dizzy = 0f;
        m_DizzyTime = 0f;
        m_Rage_Normal = 0f;
        m_Rage_Crit = 0f;
        m_EffectName = string.Empty;
        m_EffectPosition = 0;
        m_EffectAudio_Skill = string.Empty;
        m_SkillType = CSDatabase.SkillType.None;
        m_ThumpHit = false;
        // Defaults to true, so a hit string with fewer than eight fields still clears the trail.
        m_ClearAtkTrail = true;
        m_IsPlayBrokenModelSound = false;
        m_LastCombinationSucc = false;
        m_SkillBuffDamageInvalid = false;
    }
}
