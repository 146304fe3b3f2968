/*
 * Jab attack state. Entry sets the animation speed from role data, picks a left or right jab from
 * the Direction parameter and resets the reused damage objects. The hit event fills a
 * CSDamageValue, passes it to the opponent's OnDamage, feeds the result back to the role and adds
 * rage. Exit restores speed and removes the jab from the attack queue, and the finished animation
 * returns to IDLE.
 */
using UnityEngine;
using System.Collections;
using CSDefine;

public class CSState_Jab : CSStateBaseScript {
	//getter, setter
	public const ROLE_STATE m_State  = ROLE_STATE.JAB;


	//<summary>
	//variable
	//<summary>
    CSDamageValue DamageValue;
	CSAttackResult AttackResult;

	//--> State start
	protected override void Awake (){
		base.Awake ();


		m_StateID = 2;
		m_AnimatorTag = "Jab";

        DamageValue = new CSDamageValue();
		AttackResult = new CSAttackResult();
	}


	//<summary>
	//method
	//<summary>

	public override void DoFirstRun (Hashtable Parameter = null){
		base.DoFirstRun (Parameter);

		m_Animator.speed = m_Role.m_RoleData.m_Speed_Jab;

		// RIGHT sets Jab to 1 and LEFT to 2; any other direction leaves the Jab integer as it was.
		if (Parameter.ContainsKey ("Direction")) {
			m_Role.m_ActionDirection = (DIRECTION_TYPE)Parameter["Direction"];
			if(m_Role.m_ActionDirection == DIRECTION_TYPE.RIGHT){
				m_Animator.SetInteger("Jab",1);
			}else if(m_Role.m_ActionDirection == DIRECTION_TYPE.LEFT){
				m_Animator.SetInteger("Jab",2);
			}
		}

		// Both objects are created once in Awake and reused, so each jab resets them here.
		DamageValue.init();
		AttackResult.init();
	}

	public override void DoRun (){

	}

	public override void DoLastRun (){
		base.DoLastRun ();


		m_Animator.speed = 1.0f;
		m_Animator.SetInteger("Jab",0);
		// Removing by m_StateID (2) takes this jab off the attack list that the Idle state works
		// through.
		m_Role.RemoveAttackList(m_StateID);

		m_Animator.SetBool("DodgeToATK",false);

		if(m_Role.m_IsInCounterattack)
		{
			m_Role.OnLeaveSlowMotion();
		}
	}


	public override void AnimationStart (){
		base.AnimationStart ();

	}

	public override void AnimationHit(string _EffectObj){
		base.AnimationHit(_EffectObj);

		m_Role.m_RoleData.IndexAttackJab++;


		ParseEventHit(_EffectObj, DamageValue);
			
		DamageValue.m_OpponentDefense = CalculateOpponentDefense( CSDatabase.FISTTYPE.JAB );
		DamageValue.m_EffectName = EffectDefense(CSDatabase.FISTTYPE.JAB, DamageValue.m_EffectName, DamageValue.m_OpponentDefense);	

        DamageValue.m_BloodTotal = CalculateDamageBlood(CSDatabase.FISTTYPE.JAB, m_Role.m_RoleData.m_ATK_Jab);
        // Durability damage is three quarters of the blood damage and is taken before CalculateRay
        // adds to blood only. For example, 20 blood gives 15 durable, and the ray amount then
        // raises blood alone.
        DamageValue.m_Durable = DamageValue.m_BloodTotal * 0.75f;
        DamageValue.m_BloodTotal += CalculateRay(DamageValue, m_Role.m_OpponentRole.m_RoleData.m_BloodLimit);

        DamageValue.m_Dizzy = 2f;
        DamageValue.m_DizzyTime = m_Role.m_RoleData.BaseDizzyTimer;
        DamageValue.m_Rage_Normal = 2f;
        DamageValue.m_Rage_Crit = 8f;
        DamageValue.m_State = ROLE_STATE.JAB;

        DamageValue.m_EffectAudio_Normal = FIGHTAUDIO.Punch_JabHit;
        DamageValue.m_EffectAudio_Crit = FIGHTAUDIO.Punch_JabHitO;
        // Passes the 1 or 2 chosen in DoFirstRun so the opponent receives which side the jab came
        // from.
        DamageValue.m_ActionIndex = m_Animator.GetInteger("Jab");
        DamageValue.m_AttackerType = m_Role.m_RoleType;
		AttackResult = m_Role.m_OpponentRole.OnDamage(DamageValue);		

		m_Role.OnDamageResult(AttackResult);

		// Each hit adds a fifth of Rage_Add; for example, Rage_Add 10 adds 2.
		m_Role.m_RoleData.Rage += m_Role.m_RoleData.Rage_Add * 0.2f;
		m_Role.m_FaceManager.Change();
	}

	public override void AnimationFinish (string _State){
		base.AnimationFinish(_State);

		// During the BattleButton tutorial step, a finished jab advances the tutorial and allows
		// commands again.
		if (CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BattleButton)
		{
			CSTutorialManager.Instance.DoTutorial(null);
			m_Role.m_TutorialCanCommand = true;
		}

		m_Role.ChangeState((int)ROLE_STATE.IDLE, null);
	}

	public override void AnimationEnter(){
		base.AnimationEnter ();


	}

	public override void AnimationEffectAudio(string _EffectAudio){
				
		base.AnimationEffectAudio(_EffectAudio);
		// PunchHit is played whatever string the animation event carries.
		CSAudioManager.m_AudioManager.PlaySound(true, (int)FIGHTAUDIO.PunchHit,false);
	}

	public override void AnimationEffectObj(string _EffectObj){
		base.AnimationEffectObj(_EffectObj);

	}
}
