/*
 * Plays a victory pose chosen at random. For the player it also switches to the win camera and
 * plays a win voice, and for any role it tells the game manager to show the game-over UI.
 */
using UnityEngine;
using System.Collections;

public class CSState_Win : CSStateBaseScript {
    public const ROLE_STATE m_State=ROLE_STATE.WIN;//勝利
    //--------------------------------------------------------------------------------
    protected override void Awake() {
        base.Awake();
        m_StateID = (int)ROLE_STATE.WIN;
        m_AnimatorTag = "Win";
    }
    //--------------------------------------------------------------------------------
    public override void DoFirstRun(Hashtable Parameter = null) {
        base.DoFirstRun (Parameter);
        int tempResult= Random.Range(1, 6);//隨機播放win1~win5
        m_Animator.SetInteger("Win", tempResult);
        m_Animator.SetTrigger("WinTrigger");
		if(m_Role.m_RoleType==ROLE_TYPE.PLAYER)
		{
            if(CSCameraState.s_instance!=null){
                CSCameraState.s_instance.CameraAnimatorState="Camera_Player_Win";
            }
			CSAudioManager.m_AudioManager.PlayRoleSound("1100905", "win");
		}
		CSGameManager.s_instance.OnGameOverShowUI(); 
    }
    //--------------------------------------------------------------------------------
    public override void DoRun () {
        // Sets the happy face on every DoRun call, overriding any other face change made in
        // between.
        m_Role.m_FaceManager.AnimationState=CSFaceManager.ANIMATIONSTATE.Emotion_happy;
    }
    //--------------------------------------------------------------------------------
    public override void DoLastRun(){
        base.DoLastRun ();
        // Clears the pose index so it does not carry over into a later state.
        m_Animator.SetInteger("Win", 0);
    }
}
