/*
 * Holds one skill slot for a role. Serialized fields name the skill and role, and Init looks up
 * the skill info and caches its per-role attributes for cooldown, damage, cost, success and
 * HpLess. Init must run before those attribute properties are read.
 */
using UnityEngine;
using System;
using Holoville.HOTween;
using Holoville.HOTween.Core;

[System.Serializable]
public class CSSkillData
{
	public ROLE_TYPE m_RoleType;
	public int m_Index;

	public string m_SkillID;
	
	private int m_SkillLvRe;
	private float m_SkillUseTimer;
	public bool m_CanUseSkill;

	public CSDatabase.SkillInfo m_SkillInfo;
	
	public CSDatabase.SkillEffect m_SkillEffectDamage { get; private set; }
	public CSDatabase.SkillEffect m_SkillEffectCost { get; private set; }
	public CSDatabase.SkillEffect m_SkillEffectSuccess { get; private set; }
	public CSDatabase.SkillEffect m_SkillEffectHpLess { get; private set; }
	public CSDatabase.SkillEffect m_SkillEffectCdTime { get; private set; }
	
	/// <summary>
	/// Reports cooldown progress as the use timer divided by the cooldown value, so a timer of 1.5
	/// with a cooldown of 3 gives 0.5. With no cooldown attribute it returns 1, and the result is
	/// never clamped.
	/// </summary>
	public float PercentSkillCdTime
	{
		get
		{
			return ((m_SkillEffectCdTime == null) ?		1f	:	(SkillUseTimer / m_SkillEffectCdTime.m_value));
		}
	}
	
	public float SkillUseTimer
	{
		get {return m_SkillUseTimer;}
		set {m_SkillUseTimer = value;}
	}
	
	public void Init()
	{
		m_SkillInfo 	= CSDatabase.instance.GetSkillInfoById( m_SkillID );
		m_CanUseSkill 	= false;
		m_SkillUseTimer = 0.0f;

		// If the skill id is not found, the attribute properties keep whatever values they held
		// before.
		if( m_SkillInfo != null)
		{
			m_SkillEffectCdTime 	= m_SkillInfo.GetSkillAttribute(m_RoleType, CSDatabase.SkillAttributeType.CDTime);
			m_SkillEffectDamage 	= m_SkillInfo.GetSkillAttribute(m_RoleType, CSDatabase.SkillAttributeType.Damage);
			m_SkillEffectCost 		= m_SkillInfo.GetSkillAttribute(m_RoleType, CSDatabase.SkillAttributeType.Cost);
			m_SkillEffectSuccess 	= m_SkillInfo.GetSkillAttribute(m_RoleType, CSDatabase.SkillAttributeType.Success);
			m_SkillEffectHpLess 	= m_SkillInfo.GetSkillAttribute(m_RoleType, CSDatabase.SkillAttributeType.HpLess);
		}		
	}
}
