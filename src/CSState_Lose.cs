/*
 * Final defeat state. Entry chooses the Lose animator value from three ranges: 300 plus the shared
 * knockdown index when one is set, 100 plus a random 1 or 2 when blood remains, or 200 plus the
 * hit-based LoseAnimation index when blood is gone. It then fires the triggers and reports game
 * over. Each frame KOClimbMax drifts, so a low value sinks and a value above 0.5 rises to 1. Time
 * scale, slow motion and zoom happen only once IndexTKO reaches Skill_KOCount.
 */
using UnityEngine;
using System.Collections;

public class CSState_Lose : CSStateBaseScript {
	//getter, setter
	public const ROLE_STATE m_State  = ROLE_STATE.LOSE;


	//<summary>
	//variable
	//<summary>
	ROLE_STATE m_OpponentState;
	int m_OpponentActionIndex;

	//--> State start
	protected override void Awake(){
		base.Awake ();

		m_StateID = 11;
        m_AnimatorTag = "Lose";
	}


	//<summary>
	//method
	//<summary>

	public override void DoFirstRun (Hashtable Parameter = null){
		base.DoFirstRun (Parameter);

		int DeathIndex = CSStateBaseScript.m_KOAnimationIndex;
		if(CSStateBaseScript.m_KOAnimationIndex == 0)
		{			
			if(m_Role.m_RoleData.Blood > 0)
			{
				// Random.Range with ints excludes 100; parity gives 1 or 2, so 37 yields 2 and
				// Lose becomes 102.
				int Ran = Random.Range(0,100);
				DeathIndex = (Ran % 2) + 1;
				m_Animator.SetInteger("Lose",100 + DeathIndex);
				m_Role.m_AnimatorShadow.SetInteger("Down",0);
			}
			else
			{
				
				if(Parameter.ContainsKey("RoleState")){
					m_OpponentState = (ROLE_STATE)Parameter["RoleState"];
				}
				if(Parameter.ContainsKey("ActionIndex"))
				{
					m_OpponentActionIndex = (int)Parameter["ActionIndex"];
				}
                
                DeathIndex = LoseAnimation(m_OpponentState, m_OpponentActionIndex);
                
				// For example, LoseAnimation 1 gives Lose 201 and shadow Down 1.
				m_Animator.SetInteger("Lose",200 + DeathIndex);
				m_Role.m_AnimatorShadow.SetInteger("Down", DeathIndex);
			}
		}
		else
		{
			// A role coming from KOLose keeps its knockdown index, so 2 gives 302 along with the
			// matching player camera shot.
			m_Animator.SetInteger("Lose",300 + DeathIndex);
			m_Role.m_AnimatorShadow.SetInteger("Down", DeathIndex);
            
            if (m_Role.m_RoleType == ROLE_TYPE.PLAYER && CSCameraState.s_instance != null) {
                switch (DeathIndex) {
                    case 1:
                        CSCameraState.s_instance.CameraAnimatorState = "Camera_Player_Down_B3End";
                        break;
                    case 2:
                        CSCameraState.s_instance.CameraAnimatorState = "Camera_Player_Down_C3End";
                        break;
                }
            }
		}
		if(m_Role.m_RoleType == ROLE_TYPE.PLAYER)
		{
			CSAudioManager.m_AudioManager.PlayRoleSound(CSDataCenter.s_instance.m_PlayerRoleInfo.m_sound, "lose");
		}
	
		// A climb maximum below half is replaced by the current KOClimb, which DoRun then lets
		// sink.
		if(m_Animator.GetFloat("KOClimbMax") < 0.5f)
		{
			m_Animator.SetFloat("KOClimbMax",m_Animator.GetFloat("KOClimb"));
		}
		m_Animator.SetTrigger("LoseTrigger");
		m_Role.m_AnimatorShadow.SetTrigger("Trigger");

		CSGameManager.s_instance.OnGameOverEvent(m_Role.m_RoleType);
	}

	public override void DoRun (){	
		m_Role.m_FaceManager.AnimationState = CSFaceManager.ANIMATIONSTATE.Down;	
		// At or below 0.5 and above -0.1, KOClimbMax falls 0.25 per second; for example, 0.4
		// reaches -0.1 in 2 s and then stays.
		if(m_Animator.GetFloat("KOClimbMax") <= 0.5f && m_Animator.GetFloat("KOClimbMax") > -0.1f)
		{
			m_Animator.SetFloat("KOClimbMax",m_Animator.GetFloat("KOClimbMax") - Time.deltaTime * 0.25f);
		}

		// Between 0.5 and 1 it rises 0.5 per second, so 0.8 reaches 1 in 0.4 s; at 1 or more the
		// shadow down pose is cleared.
		if(m_Animator.GetFloat("KOClimbMax") < 1.0f && m_Animator.GetFloat("KOClimbMax") > 0.5f)
		{
			m_Animator.SetFloat("KOClimbMax",m_Animator.GetFloat("KOClimbMax") + Time.deltaTime * 0.5f);
		}
		else if(m_Animator.GetFloat("KOClimbMax") >= 1.0f)
		{
			m_Role.m_AnimatorShadow.SetInteger("Down", 0);
		}
	}

	public override void DoLastRun (){
		base.DoLastRun ();

		m_Animator.SetInteger("Lose",0);
        m_Animator.SetInteger("TKOTimer", 0);
        m_Role.m_AnimatorShadow.SetInteger("Down", 0);
		m_Role.m_FaceManager.Change();
	}

	public override void AnimationFinish (string _State){
		base.AnimationFinish(_State);
	}

	public override void AnimationEffectAudio(string _EffectAudio){
		base.AnimationEffectAudio(_EffectAudio);
        // The event string must name a FIGHTAUDIO value, or Enum.Parse throws.
        FIGHTAUDIO FightAudio = (FIGHTAUDIO)System.Enum.Parse(typeof(FIGHTAUDIO), _EffectAudio);

        CSAudioManager.m_AudioManager.PlaySound(true, (int)FightAudio, false);
        if (m_Role.m_RoleData.IndexTKO >= m_Role.m_RoleData.Skill_KOCount)
		{
			CSSceneManager.s_instance.TimeScaleController(1);
		}
	}

	public override void AnimationRoleAudio(string _EffectAudio){
		base.AnimationRoleAudio(_EffectAudio);

		if(m_Role.m_RoleType == ROLE_TYPE.ENEMY)
		{
			CSAudioManager.m_AudioManager.PlayRoleSound(CSGameManager.s_FightingNpcInfo.m_sound, _EffectAudio);
		}
		else if(m_Role.m_RoleType == ROLE_TYPE.PLAYER)
		{
			CSAudioManager.m_AudioManager.PlayRoleSound(CSDataCenter.s_instance.m_PlayerRoleInfo.m_sound, _EffectAudio);
		}

		if(m_Role.m_RoleData.IndexTKO >= m_Role.m_RoleData.Skill_KOCount)
		{
            if (CSCameraState.s_instance != null) {
                CSCameraState.s_instance.OnSlowMotion();
            }
		}
	}

	public override void AnimationEnter(){
		base.AnimationEnter ();
		if(m_Role.m_RoleData.IndexTKO >= m_Role.m_RoleData.Skill_KOCount)
		{
            if (CSCameraState.s_instance != null) {
                CSCameraState.s_instance.OnCameraZoomOut(1, null);
            }
		}
		
	}
}
