/*
 * Holds one fighter's combat numbers: attack and speed stats, health ("blood"), durability,
 * dizziness, rage, per-fight counters and two skill slots. Init binds the face display and
 * character control and must run before any setter, since the setters and buff-derived properties
 * read both. Writes to Blood, Rage and the skill cooldown push results to the face display, the
 * character's UV ball and the skill buttons. Rage changes and cooldown writes recheck each skill's
 * usability through UpdatUse. While a battle tutorial step is active, most setters ignore writes,
 * which freezes the fight state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class CSRoleFightInfo {
	/// <summary>
	/// Decides which side owns the skills built in NewBattleSkill and whether UpdatUse drives the
	/// on-screen skill buttons.
	/// </summary>
	public ROLE_TYPE m_RoleType;

	private CSFaceManager m_FaceManager;
	private CSCharControl m_CharControl;

	public float m_ATK_Jab;
	public float m_ATK_Hook;
	public float m_ATK_Uppercut;
	public float m_Speed_Jab;
	public float m_Speed_Hook;
	public float m_Speed_Uppercut;

	public float m_BloodLimit;
	public float m_DurableLimit;
	public float m_DizzyLimit;

	private float m_Durable;
	private float m_Blood;
	private float m_Dizzy;
	public float m_Rage;
	public float Rage_Add{get{return m_Rage_Add;}}
	public float BaseDizzyTimer{get{return m_BaseDizzyTimer;}}

	private float m_Defense_Jab;
	private float m_Defense_Hook;
	private float m_Defense_Uppercut;

	private int m_IndexTKO;
	private int m_IndexTKOTotal;
	private int m_IndexAttackTotal;
	private int m_IndexAttackJab;
	private int m_IndexAttackHook;
	private int m_IndexAttackUpper;
	private int m_IndexAttackSkill;
	private int m_IndexDodge;
	private int m_IndexAttackTotalSuccess;
	private int m_IndexAttackJabSuccess;
	private int m_IndexAttackHookSuccess;
	private int m_IndexAttackUpperSuccess;
	private int m_IndexAttackSkillSuccess;
	private int m_IndexDefenseSuccess;
	private int m_IndexDodgeSuccess;
	private int m_IndexDizzy;
	private int m_IndexSkill;

	/// <summary>
	/// Only reachable through the BloodAdd and BloodMax accessors; Init zeroes both.
	/// </summary>
	private float m_BloodAdd;
	private float m_BloodMax;
	private float m_Rage_Add;
	private float m_BaseDizzyTimer;

	public float m_CritLv;
	/// <summary>
	/// The getter subtracts the passive buff from the stored base, but the setter writes the base
	/// directly. With a base of 10 and a buff of 3, writing 10 reads back as 7.
	/// </summary>
	public float Skill_CritProbabilityRangeMax {
		get{
			return m_CritProbabilityRangeMax - m_CharControl.m_BattleSkill_Passive.Buff_CritProbabilityRangeMax;
		}
		set {
			m_CritProbabilityRangeMax = value;
		}
	}
	/// <summary>
	/// Base KO count from Init is 3, so a buff of 1 reads as 4.
	/// </summary>
	public float Skill_KOCount{
		get{return m_KOCount + m_CharControl.m_BattleSkill_Passive.Buff_KOCount;}
	}
	public float m_BloodReply;
	public float m_CritDamage;
	public float Skill_AddCoin{
		get{return m_CharControl.m_BattleSkill_Passive.Buff_AddCoin;}
	}
	public float m_BloodAddition;
	public float m_WeaknessDamageAddition;
	public bool Skill_NoDurable{
		get{return m_CharControl.m_BattleSkill_Passive.Buff_NoDurable;}
	}
	public float Skill_KOClimb{
		get{return m_CharControl.m_BattleSkill_Passive.Buff_KOClimb;}
	}
	public bool Skill_NoDizzy{
		get{return m_CharControl.m_BattleSkill_Passive.Buff_NoDizzy;}
	}
	public bool Skill_FullRage{
		get{return m_CharControl.m_BattleSkill_Passive.Buff_FullRage;}
	}
	public bool Skill_NoBlood{
		get{return m_CharControl.m_BattleSkill_Passive.Buff_NoBlood;}
	}
	public float Skill_Ray{
		get{return m_CharControl.m_BattleSkill_Passive.Buff_Ray;}
	}
	public float Skill_AddOpponentDizzy{
		get{return m_CharControl.m_BattleSkill_Passive.Buff_AddOpponentDizzy;}
	}
	public float Skill_SkillProbabilityInvalid{
		get{return m_CharControl.m_BattleSkill_Passive.Buff_SkillProbabilityInvalid;}
	}
	public float Skill_Probability_ReduceDamage_InitiativeSkill{
		get{return m_CharControl.m_BattleSkill_Passive.Buff_Probability_ReduceDamage_InitiativeSkill;}
	}
	public float Skill_Probability_ReduceDamage_FoulSkill{
		get{return m_CharControl.m_BattleSkill_Passive.Buff_Probability_ReduceDamage_FoulSkill;}
	}

	/// <summary>
	/// Always two slots; the constructor fills both, so loops over this array never see null
	/// entries.
	/// </summary>
	public CSSkillData[] m_SkillData = new CSSkillData[2];

	private float m_CritProbabilityRangeMax;
	private float m_KOCount;

	public List<CSBattleSkill> m_BattleSkill = new List<CSBattleSkill>();

	/// <summary>
	/// Each slot's m_Index is its array position, 0 or 1, which UpdatUse passes to the skill button
	/// calls.
	/// </summary>
	public CSRoleFightInfo() {
		for (int i = 0; i < m_SkillData.Length; i++) {
			m_SkillData [i] = new CSSkillData ();
			m_SkillData [i].m_Index = i;
		}

	}

	/// <summary>
	/// Requires CharControl to expose m_BattleSkill_Passive, because the FullRage check below reads
	/// it immediately.
	/// </summary>
	public void Init(CSFaceManager FaceManager, CSCharControl CharControl) {
		m_FaceManager = FaceManager;
		m_CharControl = CharControl;
		
		m_Dizzy = 0f;
		m_BaseDizzyTimer = 4f;
		if(m_CharControl.m_BattleSkill_Passive.Buff_FullRage)
			m_Rage = 100f;
		else
			m_Rage = 0f;
		m_IndexTKO = 0;
		m_IndexAttackTotal = 0;
		m_IndexAttackJab = 0;
		m_IndexAttackHook = 0;
		m_IndexAttackUpper = 0;
		m_IndexAttackSkill = 0;
		m_IndexAttackTotalSuccess = 0;
		m_IndexAttackJabSuccess = 0;
		m_IndexAttackHookSuccess = 0;
		m_IndexAttackUpperSuccess = 0;
		m_IndexAttackSkillSuccess = 0;
		m_IndexDefenseSuccess = 0;
		m_IndexDodge = 0;
		m_IndexDodgeSuccess = 0;
		m_IndexDizzy = 0;
		m_IndexSkill = 0;
		m_IndexTKOTotal = 0;

		m_BloodAdd = 0f;
		m_BloodMax = 0f;
		m_CritProbabilityRangeMax = 0f;
		// Skill_KOCount adds the passive buff on top of this base of 3.
		m_KOCount = 3f;

		// Assigning Rage to itself runs the setter's side effects: the UV ball toggles, every
		// skill's usability is refreshed, and the face display receives the starting rage. Inside
		// a battle tutorial step the setter returns early, so none of these run.
		Rage = Rage;
		m_Rage_Add = 2f;
		m_WeaknessDamageAddition = 0f;

		// Rewriting each slot's current cooldown applies the clamp and tutorial override, then
		// refreshes that skill's button.
		foreach (CSSkillData SkillData in m_SkillData) {
			SkillUseTimer(SkillData,SkillData.SkillUseTimer);
		}


	}

	/// <summary>
	/// Clearing the list first makes m_BattleSkill.Count equal the slot position, so each new skill
	/// receives index 0 or 1.
	/// </summary>
	public void InitBattleSkill() {
		m_BattleSkill.Clear();
		foreach (CSSkillData SkillData in m_SkillData) {
			NewBattleSkill(SkillData.m_SkillID);
		}
	}
	private void NewBattleSkill(string skillId){
		CSBattleSkill newSkill = new CSBattleSkill();
		// The owner comes first and the opponent second, so an enemy's skills target the player.
		if (m_RoleType == ROLE_TYPE.PLAYER){
			newSkill.Init(ROLE_TYPE.PLAYER, ROLE_TYPE.ENEMY, skillId, m_BattleSkill.Count);
		}
		else{
			newSkill.Init(ROLE_TYPE.ENEMY, ROLE_TYPE.PLAYER, skillId, m_BattleSkill.Count);
		}
		m_BattleSkill.Add(newSkill);
	}

	public ROLE_TYPE RoleType {
		get{return m_RoleType;}
		set{m_RoleType = value;}
	}
	public float Blood {
		get{return m_Blood;}	
		// Blood is clamped to the range 0 to m_BloodLimit, then capped by the current durability.
		// With a limit of 100 and a durability of 60, writing 80 stores 60, so durability must be
		// set before blood.
		set{
			if (IsInBattleTutorial())
				return;
			m_Blood = value;

			if (m_Blood > m_BloodLimit)
				m_Blood = m_BloodLimit;
			else if (m_Blood < 0f)
				m_Blood = 0f;

			if (m_Blood > m_Durable)
				m_Blood = m_Durable;

			m_FaceManager.PercentBlood = (m_Blood / m_BloodLimit);
		}
	}
	public float Durable {
		get{return m_Durable;}
		set{
			if (IsInBattleTutorial())
				return;
			m_Durable = value;

			if (m_Durable > m_DurableLimit)
				m_Durable = m_DurableLimit;
			else if (m_Durable < 0f)
				m_Durable = 0f;
		}
	}
	public float Dizzy {
		get{return m_Dizzy;}
		set{
			if (IsInBattleTutorial())
				return;
			// The NoDizzy passive drops every write, including writes that lower the value. Only
			// the upper bound is clamped.
			if(m_CharControl.m_BattleSkill_Passive.Buff_NoDizzy)
				return;
			m_Dizzy = value;

			if (m_Dizzy > m_DizzyLimit)
				m_Dizzy = m_DizzyLimit;

		}
	}
	public float Rage {
		get{return m_Rage;}
		// Only the upper bound of 100 is clamped. The UV ball is on only at exactly 100, so
		// writing 150 stores 100 and turns the ball on.
		set{
			if (IsInBattleTutorial())
				return;
			m_Rage = value;
			if (m_Rage > 100)
				m_Rage = 100;
			if(m_Rage == 100)
			{
				m_CharControl.EnableUVBall(true);
			}
			else{
				m_CharControl.EnableUVBall(false);
			}
			foreach (CSSkillData skillData in m_SkillData) {
				UpdatUse(skillData);
			}

			m_FaceManager.Rage = m_Rage;
		}
	}

	public float Defense_Jab {
		get{return m_Defense_Jab;}
		set{m_Defense_Jab = value;}
	}
	public float Defense_Hook {
		get{return m_Defense_Hook;}
		set{m_Defense_Hook = value;}
	}
	public float Defense_Uppercut {
		get{return m_Defense_Uppercut;}
		set{m_Defense_Uppercut = value;}
	}
	public int IndexTKO {
		get{return m_IndexTKO;}
		set{m_IndexTKO = value;}
	}
	public int IndexTKOTotal {
		get{return m_IndexTKOTotal;}
		set{m_IndexTKOTotal = value;}
	}
	public int IndexAttackTotal {
		get{return m_IndexAttackTotal;}
		set{
			if (IsInBattleTutorial())
				return;
			m_IndexAttackTotal = value;
		}
	}
	public int IndexAttackJab {
		get{return m_IndexAttackJab;}
		set{
			if (IsInBattleTutorial())
				return;
			m_IndexAttackJab = value;
		}
	}
	public int IndexAttackHook {
		get{return m_IndexAttackHook;}
		set{
			if (IsInBattleTutorial())
				return;
			m_IndexAttackHook = value;
		}
	}
	public int IndexAttackUpper {
		get{return m_IndexAttackUpper;}
		set{
			if (IsInBattleTutorial())
				return;
			m_IndexAttackUpper = value;
		}
	}
	public int IndexAttackSkill {
		get{return m_IndexAttackSkill;}
		set{
			if (IsInBattleTutorial())
				return;
			m_IndexAttackSkill = value;
		}
	}
	public int IndexDodge {
		get{return m_IndexDodge;}
		set{
			if (IsInBattleTutorial())
				return;
			m_IndexDodge = value;
		}
	}
	public int IndexAttackTotalSuccess {
		get{return m_IndexAttackTotalSuccess;}
		set{
			if (IsInBattleTutorial())
				return;
			m_IndexAttackTotalSuccess = value;
		}
	}
	public int IndexAttackJabSuccess {
		get{return m_IndexAttackJabSuccess;}
		set{
			if (IsInBattleTutorial())
				return;
			m_IndexAttackJabSuccess = value;
		}
	}
	public int IndexAttackHookSuccess {
		get{return m_IndexAttackHookSuccess;}
		set{
			if (IsInBattleTutorial())
				return;
			m_IndexAttackHookSuccess = value;
		}
	}
	public int IndexAttackUpperSuccess {
		get{return m_IndexAttackUpperSuccess;}
		set{
			if (IsInBattleTutorial())
				return;
			m_IndexAttackUpperSuccess = value;
		}
	}
	public int IndexAttackSkillSuccess {
		get{return m_IndexAttackSkillSuccess;}
		set{
			if (IsInBattleTutorial())
				return;
			m_IndexAttackSkillSuccess = value;
		}
	}
	public int IndexDefenseSuccess {
		get{return m_IndexDefenseSuccess;}
		set{
			if (IsInBattleTutorial())
				return;
			m_IndexDefenseSuccess = value;
		}
	}
	public int IndexDodgeSuccess {
		get{return m_IndexDodgeSuccess;}
		set{
			if (IsInBattleTutorial())
				return;
			m_IndexDodgeSuccess = value;
		}
	}
	public int IndexDizzy {
		get{return m_IndexDizzy;}
		set{m_IndexDizzy = value;}
	}
	public int IndexSkill {
		get{return m_IndexSkill;}
		set{m_IndexSkill = value;}
	}

	public float PercentBlood{
		get{
			// Each read also calls EnableBikini with value > 0.5, so this getter has a visible
			// side effect. UpdatUse reads it up to twice per call.
			float value = m_Blood / m_BloodLimit;
			m_CharControl.EnableBikini(value > 0.5f);
			return value;
		}
	}
	public float PercentDurable{
		get{return m_Durable / m_DurableLimit;}
	}
	public float PercentDizzy{
		get{return m_Dizzy / m_DizzyLimit;}
	}

	public float BloodAdd {
		get{return m_BloodAdd;}
		set{m_BloodAdd = value;}
	}
	public float BloodMax {
		get{return m_BloodMax;}
		set{m_BloodMax = value;}
	}

	/// <summary>
	/// Recomputes whether one skill can be used and, for the player, updates its button state. The
	/// call returns early with no game interface or no skill info.
	/// </summary>
	public void UpdatUse(CSSkillData SkillData) {
		if (CSInterfaceGame.s_Instance == null)
			return;
		if (SkillData.m_SkillInfo == null)
			return;
		
		if (m_RoleType == ROLE_TYPE.PLAYER) {
			// For the player, the heart and rage indicators are set from the health threshold and
			// rage cost before the usability decision below.
			if(PercentBlood<=SkillData.m_SkillEffectHpLess.m_value)
				CSInterfaceGame.s_Skill.SetSkillHeartEnable(SkillData.m_Index, false);					
			else
				CSInterfaceGame.s_Skill.SetSkillHeartEnable(SkillData.m_Index, true);
			if(Rage >= SkillData.m_SkillEffectCost.m_value)
				CSInterfaceGame.s_Skill.SetSkillRageEnable(SkillData.m_Index, false);					
			else
				CSInterfaceGame.s_Skill.SetSkillRageEnable(SkillData.m_Index, true);
		}

		// A tutorial step marks the skill usable regardless of cooldown, rage or health.
		if (UseSkill_SpecialCondition()) {
			SkillData.m_CanUseSkill = true;
			if (m_RoleType == ROLE_TYPE.PLAYER) {
				CSInterfaceGame.s_Skill.SetSkillHeartEnable(SkillData.m_Index, false);
				CSInterfaceGame.s_Skill.CanUseSkillButton(SkillData.m_Index);
			}
		}
		else if (SkillData.SkillUseTimer == 0 && m_Rage >= SkillData.m_SkillEffectCost.m_value && PercentBlood <= SkillData.m_SkillEffectHpLess.m_value) {
			SkillData.m_CanUseSkill = true;
			if (m_RoleType == ROLE_TYPE.PLAYER) {
				CSInterfaceGame.s_Skill.CanUseSkillButton(SkillData.m_Index);
			}
		}
		else {
			SkillData.m_CanUseSkill = false;
			if (m_RoleType == ROLE_TYPE.PLAYER) {
				CSInterfaceGame.s_Skill.CannotUseSkillButton (SkillData.m_Index);
			}
		}
	}

	/// <summary>
	/// Stores a skill's cooldown and refreshes its usability.
	/// </summary>
	public void SkillUseTimer(CSSkillData SkillData,float Value) {
		//Tutorial
		if (CSTutorialManager.Instance.IsInTutorial()) {
			// The BattleButton tutorial forces the cooldown to 0, so its skills stay ready.
			if (CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BattleButton) {
				Value = 0;
			}
		}
		if (Value < 0)
			Value = 0;

		SkillData.SkillUseTimer = Value;

		if (SkillData.m_SkillInfo == null)
			return;
		UpdatUse(SkillData);
	}

	/// <summary>
	/// True only when a tutorial is running during GAMEING, its type is BattleButton or
	/// BoxingCombo, and the current step's m_Action is nonzero.
	/// </summary>
	private bool IsInBattleTutorial(){
		if (CSTutorialManager.Instance.IsInTutorial() == false)
			return false;
		if (CSGameManager.s_GameState != GAMESTATE.GAMEING)
			return false;
		if (CSTutorialManager.Instance.GetNowTutorialType() != TutorialType.BattleButton 
			&& CSTutorialManager.Instance.GetNowTutorialType() != TutorialType.BoxingCombo)
			return false;
		if (CSTutorialManager.Instance.GetNowTutorial().m_Action == 0)
			return false;
		return true;
	}

	/// <summary>
	/// True only at the BattleButton tutorial step whose m_Action is 13. The null check guards the
	/// m_Action read.
	/// </summary>
	private bool UseSkill_SpecialCondition() {
		if (CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorial() != null) 
		{
			if (CSTutorialManager.Instance.GetNowTutorial().m_Action == 13 && 
				CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BattleButton)
				return true;
		}
		return false;
	}
}
