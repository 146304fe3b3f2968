/*
 * Holds bonuses added on top of a role's own values: an equipment property set and a skill-level
 * bonus, plus five logistics values. Setting SkillLv writes the level into the shared CSDatabase
 * skill table, so the value set last is the one every skill sees. EquipInit and LogisticsInit
 * clear the two groups separately.
 */
using System;
using UnityEngine;

/// <summary>
/// 角色資料-後天屬性加成值 裝備/協力車的nAddition 也會影響角色/玩家 的屬性(Ex裝備可以增加攻防)
/// </summary>
/// 
[Serializable]
public class CSRoleInfoAddition 
{
	//裝備
    private int m_SkillLv;
    public CSPropertyValue m_prop = new CSPropertyValue();

    //須召喚
    public float m_AddPlayerExp;
    public float m_AddRoleExp;
    public float m_DeduceDizzyTime;
    public float m_DeduceSkillDamage;
    public float m_ReplyDurable;

    public int SkillLv
    {
        get { return m_SkillLv; }
        set 
        { 
            m_SkillLv = value;
            // Runs on every set, including the reset to 0 in EquipInit.
            ResetAdditionalSkillLevelToOwnSkills();
        }
    }
	/// <summary>
	/// 裝備初始化
	/// </summary>
    public void EquipInit()
    {
        m_prop.init();
        SkillLv = 0;
    }

    /// <summary>
    /// 協力車群
    /// </summary>
    public void LogisticsInit()
    {
        m_AddPlayerExp = 0;
        m_AddRoleExp = 0;
        m_DeduceDizzyTime = 0;
        m_DeduceSkillDamage = 0;
        m_ReplyDurable = 0f;
    }

    //重置附加跳級至真正技能等級-裝備
    public void ResetAdditionalSkillLevelToOwnSkills()
    {
        // Only entries with skilllv 1 are changed. For each one, the player-side CDTime, Cost,
        // Damage, HpLess and Success attributes all get the same AdditionSkillLv.
        foreach (CSDatabase.SkillInfo info in CSDatabase.instance.GetSkillTable().Values)
        {
            if (info.skilllv == 1)
            {
                info.GetSkillAttribute(ROLE_TYPE.PLAYER, CSDatabase.SkillAttributeType.CDTime).AdditionSkillLv = m_SkillLv;
                info.GetSkillAttribute(ROLE_TYPE.PLAYER, CSDatabase.SkillAttributeType.Cost).AdditionSkillLv = m_SkillLv;
                info.GetSkillAttribute(ROLE_TYPE.PLAYER, CSDatabase.SkillAttributeType.Damage).AdditionSkillLv = m_SkillLv;
                info.GetSkillAttribute(ROLE_TYPE.PLAYER, CSDatabase.SkillAttributeType.HpLess).AdditionSkillLv = m_SkillLv;
                info.GetSkillAttribute(ROLE_TYPE.PLAYER, CSDatabase.SkillAttributeType.Success).AdditionSkillLv = m_SkillLv;
            }
        }
    }

	/// <summary>
	/// 協力車
	/// </summary>
	public void SetLogistics(CSDatabase.LogisticsType _LogisticsType, CSDatabase.LogisticsInfo _LogisticsInfo)
	{
		float _val = 0;
		// A null info leaves _val at 0, which clears the field for this type. Each call sets at
		// most one field, and a type not listed below changes nothing.
		if (_LogisticsInfo != null)
        {
			_val = CSDatabase.instance.CalculateLogisticsValue(_LogisticsInfo);
        }
		//根據條件取別的額外屬性
		switch (_LogisticsType)
		{
			case CSDatabase.LogisticsType.ProtectionStaff:
				m_DeduceDizzyTime = _val;
				break;
			case CSDatabase.LogisticsType.Trainer:
				m_AddPlayerExp = _val;
				break;
			case CSDatabase.LogisticsType.Cheerleading:
				m_AddRoleExp = _val;
				break;
			case CSDatabase.LogisticsType.Mouthguard:
				m_DeduceSkillDamage = _val;
				break;
			case CSDatabase.LogisticsType.FoldingStool:
				m_ReplyDurable = _val;
				break;
		}
	}
}
