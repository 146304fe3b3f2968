/*
 * Knockdown state for the losing role. Entry picks a down animation from the opponent's state and
 * action index and stores it in the shared static m_KOAnimationIndex, which the Lose state reads.
 * It also sets the camera shot, switches colliders and starts the KO event and count display.
 * During GAME_KO, each frame drains durability once per whole second and moves the KOClimb blend
 * toward a target driven by KOTouchValue, which key presses raise. Reaching GAME_KOCLIMB plays the
 * climb-up once, and the finished animation sends both roles to IDLE.
 */
using UnityEngine;
using System.Collections;
using CSDefine;

public class CSState_KOLose : CSStateBaseScript {
	//getter, setter
	public const ROLE_STATE m_State  = ROLE_STATE.KOLOSE;


	//<summary>
	//variable
	//<summary>
	float m_KOTimer;
	/// <summary>
	/// Holds the whole-second part of m_KOTimer last seen, so each new second can be detected.
	/// </summary>
	int m_tempKOTimer;
	/// <summary>
	/// Holds the durability at knockdown; each second's loss is 3.3% of this value, not of the
	/// current one.
	/// </summary>
	float m_TempDurable;

	/// <summary>
	/// Makes sure OnClimbEvent runs once per knockdown; DoLastRun resets it.
	/// </summary>
	bool m_Climbing;
	/// <summary>
	/// Seconds left before KOTouchValue starts to decay when no key is pressed.
	/// </summary>
	float m_NoTouchTimer;
	/// <summary>
	/// m_KOClimb is the blend value last written, m_tempClimb its target, and m_tempAnimtor the
	/// animator's current value.
	/// </summary>
	float m_KOClimb;
	float m_tempClimb;
	float m_tempAnimtor;


	ROLE_STATE m_OpponentState;
	int m_OpponentActionIndex;

	//--> State start
	protected override void Awake(){
		base.Awake ();


		m_StateID = 9;
		m_AnimatorTag = "KOLose";
	}


	//<summary>
	//method
	//<summary>

	public override void DoFirstRun (Hashtable Parameter = null){
		base.DoFirstRun (Parameter);

		
		if(Parameter.ContainsKey("RoleState")){
			m_OpponentState = (ROLE_STATE)Parameter["RoleState"];
		}
		if(Parameter.ContainsKey("ActionIndex"))
		{
			m_OpponentActionIndex = (int)Parameter["ActionIndex"];
		}
        
        // When this index is non-zero, the Lose state plays its 300-range animation with it.
        CSStateBaseScript.m_KOAnimationIndex = LoseAnimation(m_OpponentState, m_OpponentActionIndex);
		
        m_Animator.SetInteger("KOLose", CSStateBaseScript.m_KOAnimationIndex);
        m_Animator.SetTrigger("KOLoseTrigger");

        m_Role.m_AnimatorShadow.SetInteger("Down", CSStateBaseScript.m_KOAnimationIndex);
		m_Role.m_AnimatorShadow.SetTrigger("Trigger");

		m_TempDurable = m_Role.m_RoleData.Durable;

		// Gives half a second before an idle KOTouchValue starts to fall.
		m_NoTouchTimer = 0.5f;
		m_tempClimb = 0f;

		// KOClimbMax tracks the highest climb reached; the Lose state reads it.
		m_Animator.SetFloat("KOClimb",0);
		m_Animator.SetFloat("KOClimbMax",0);

		CSGameManager.s_instance.m_GameOver = false;
        CSCharManager.instance.SetColliderEnable(false,true);

        m_Animator.SetLayerWeight(2, 0);

        if (CSCameraState.s_instance != null) {
            if (m_Role.m_RoleType == ROLE_TYPE.ENEMY) {
                CSCameraState.s_instance.CameraAnimatorState = "Camera_Enemy_Down1";
            }
            else if (m_Role.m_RoleType == ROLE_TYPE.PLAYER) {
                if (m_Animator.GetInteger("KOLose") == 1) {
                    CSCameraState.s_instance.CameraAnimatorState = "Camera_Player_Down_B1";
                }
                else if (m_Animator.GetInteger("KOLose") == 2) {
                    CSCameraState.s_instance.CameraAnimatorState = "Camera_Player_Down_C1";
                }
            }
        }

		CSGameManager.s_instance.OnGameKOEvent(m_Role.m_RoleType);

		if (CSInterfaceGame.s_Text != null)
		{
			CSInterfaceGame.s_Text.PlayDown(m_Role.m_RoleType, CSGameManager.s_instance.OnGameKOTimeEvent);
	    }
	}

	public override void DoRun (){		
		m_Role.m_FaceManager.AnimationState = CSFaceManager.ANIMATIONSTATE.Down;
		if(CSGameManager.s_GameState == GAMESTATE.GAME_KO){
			// Climbing runs only while KO touch is enabled, the KO timer is under 10 and
			// KOTouchValue is below 100.
			if(CSGameManager.s_instance.m_KOTouchEnable && CSGameManager.s_instance.m_KOTimer < 10 && CSGameManager.s_instance.KOTouchValue < 100f)
			{
				m_tempAnimtor = m_Animator.GetFloat("KOClimb");
				m_KOTimer += Time.deltaTime;
				// For example, m_KOTimer going from 0.98 to 1.01 changes its integer part from 0
				// to 1, so durability drops once; Skill_NoDurable skips the drop.
				if((int)m_KOTimer != m_tempKOTimer)
				{
					m_tempKOTimer = (int)m_KOTimer;
					if(!m_Role.m_RoleData.Skill_NoDurable)
						m_Role.m_RoleData.Durable -= m_TempDurable * 0.033f;
				}

				if(m_Role.m_RoleType == ROLE_TYPE.PLAYER && !CSGameManager.s_InAutoFight)
				{
					if(Input.anyKeyDown)
					{
						
						// The target is the touch value before this press, scaled to 0..1. A press
						// adds 2 at PercentDurable 0.3 or above, otherwise 1, and holds off decay
						// for 1 s.
						m_tempClimb = CSGameManager.s_instance.KOTouchValue * 0.01f;
						m_NoTouchTimer = 1f;
						float KOCount = m_Role.m_RoleData.PercentDurable;
						if(KOCount >= 0.3f)
							CSGameManager.s_instance.KOTouchValue +=2f;
						else
							CSGameManager.s_instance.KOTouchValue +=1f;	
					}
					else if(!Input.anyKeyDown && m_Role.m_RoleData.Skill_KOClimb == 0)
					{
						// After the grace time, KOTouchValue falls by 40 per second and is set to
						// 0 once it is no longer positive.
						m_NoTouchTimer -= Time.deltaTime;
						if(m_NoTouchTimer <= 0)
						{
							if(CSGameManager.s_instance.KOTouchValue  > 0)
								CSGameManager.s_instance.KOTouchValue -= 40 * Time.deltaTime;
							else
								CSGameManager.s_instance.KOTouchValue = 0;
						}

						// The target sinks 0.5 per second while the blend is above 0.
						if(m_KOClimb > 0)
						{
							m_tempClimb -= Time.deltaTime * 0.5f;
						}
						else
						{
                            m_tempClimb = 0;
						}
					}
				}
				else
				{
					// Enemy and auto-fight roles take KOTouchValue directly as the target; for
					// example, 60 gives 0.6.
					m_tempClimb = CSGameManager.s_instance.KOTouchValue * 0.01f;
				}

				// The blend moves at most one unit per second from the animator's value toward the
				// target.
				m_KOClimb = Mathf.MoveTowards(m_tempAnimtor, m_tempClimb, Time.deltaTime);
				m_Animator.SetFloat("KOClimb",m_KOClimb);

				if(m_Animator.GetFloat("KOClimbMax") < m_KOClimb)
				{
					m_Animator.SetFloat("KOClimbMax",m_KOClimb);
				}		
			}
		}
		else if(CSGameManager.s_GameState == GAMESTATE.GAME_KOCLIMB && !m_Climbing)
		{
			// Clearing the shared index sends a later Lose entry down its random or hit-based
			// path.
			CSStateBaseScript.m_KOAnimationIndex = 0;
			m_Climbing = true;
			OnClimbEvent();	
		}
		
	}

	public override void DoLastRun (){
		base.DoLastRun ();

		m_Climbing = false;
		m_Animator.SetInteger("KOLose",0);
		m_Role.m_FaceManager.Change();
		// Reverses the collider call made on entry.
		CSCharManager.instance.SetColliderEnable(true,false);
        
        m_Animator.SetLayerWeight(2, 0);
	}

	public override void AnimationFinish (string _State){
		base.AnimationFinish(_State);

		// Stops any pending Invoke on this component and pins KOClimb to 1 before both roles
		// return to IDLE.
		CancelInvoke();
        m_Animator.SetFloat("KOClimb", 1);
		m_Role.ChangeState((int)ROLE_STATE.IDLE, null);
		m_Role.m_OpponentRole.ChangeState((int)ROLE_STATE.IDLE, null);
	}

	public override void AnimationEffectAudio(string _EffectAudio){
		base.AnimationEffectAudio(_EffectAudio);
        // The event string must name a FIGHTAUDIO value, or Enum.Parse throws. After the sound,
        // time scale is restored and the opponent enters KOWIN.
        FIGHTAUDIO FightAudio = (FIGHTAUDIO)System.Enum.Parse(typeof(FIGHTAUDIO), _EffectAudio);

		CSAudioManager.m_AudioManager.PlaySound(true, (int)FightAudio,false);
		CSSceneManager.s_instance.TimeScaleController(1);
		m_Role.m_OpponentRole.ChangeState((int)ROLE_STATE.KOWIN, null);
	}

	public override void AnimationRoleAudio(string _EffectAudio){
		base.AnimationRoleAudio(_EffectAudio);

		if(m_Role.m_RoleType == ROLE_TYPE.ENEMY)
		{
			// The voice comes from the NPC's or the player's sound set, followed by camera slow
			// motion.
			CSAudioManager.m_AudioManager.PlayRoleSound(CSGameManager.s_FightingNpcInfo.m_sound, _EffectAudio);
		}
		else if(m_Role.m_RoleType == ROLE_TYPE.PLAYER)
		{
			CSAudioManager.m_AudioManager.PlayRoleSound(CSDataCenter.s_instance.m_PlayerRoleInfo.m_sound, _EffectAudio);
		}
        if (CSCameraState.s_instance != null) {
            CSCameraState.s_instance.OnSlowMotion();
        }

		
	}

	public override void AnimationEnter(){
		base.AnimationEnter ();
        CSCameraState.s_instance.OnCameraZoomOut(1, null);
	}

	public override void AnimationEffectObj(string str){
		base.AnimationEffectObj(str);

	}

	void OnClimbEvent(){
        // Resets the animator and shadow from the down pose to the climb-up.
        m_Animator.SetInteger("KOLose", 0);
        m_Animator.SetFloat("KOClimb", 1);
		m_Role.m_AnimatorShadow.SetInteger("Down", 0);

		if(m_Role.m_RoleType == ROLE_TYPE.ENEMY)
		{
			CSAudioManager.m_AudioManager.PlayRoleSound(CSGameManager.s_FightingNpcInfo.m_sound, "down");
		}
		else if(m_Role.m_RoleType == ROLE_TYPE.PLAYER)
		{
			CSAudioManager.m_AudioManager.PlayRoleSound(CSDataCenter.s_instance.m_PlayerRoleInfo.m_sound, "down");
		}
	}
}
