/*
 * Plays a role's uppercut. Entry sets the animator speed from the role's uppercut speed and picks
 * the left or right variant from an optional Direction parameter. DoRun adjusts the speed on each
 * call for combo mode or hit-stop. The hit event builds the damage, applies it to the opponent and
 * adds rage. When the animation finishes the state returns to idle, first advancing the tutorial
 * for the player, and DoLastRun resets the speed and animator values and removes the state from
 * the role's attack list.
 */
using UnityEngine;
using System.Collections;

public class CSState_Upper : CSStateBaseScript {
    public const ROLE_STATE m_State=ROLE_STATE.UPPER;//上鉤拳
    //--------------------------------------------------------------------------------
    private CSDamageValue DamageValue;
    /// <summary>
    /// Result of the last hit, passed to the caster's OnDamageResult.
    /// </summary>
    private CSAttackResult  AttackResult;
    //--------------------------------------------------------------------------------
    private float m_AnimatorSpeed;
    protected override void Awake() {
        base.Awake();
        m_StateID = (int)ROLE_STATE.UPPER;
        m_AnimatorTag = "Upper";
        DamageValue = new CSDamageValue();
        AttackResult=new CSAttackResult();
    }
    //--------------------------------------------------------------------------------
    public override void DoFirstRun(Hashtable Parameter = null) {
        base.DoFirstRun (Parameter);
        m_Animator.speed=m_Role.m_RoleData.m_Speed_Uppercut;
        m_AnimatorSpeed=m_Animator.speed;//重置動畫速度
        // Direction must be a boxed DIRECTION_TYPE. RIGHT selects variant 1 and LEFT variant 2;
        // any other value leaves the Upper integer unchanged.
        if(Parameter!=null && Parameter.ContainsKey("Direction"))
        {
            m_Role.m_ActionDirection=(DIRECTION_TYPE) Parameter["Direction"];   
            if(m_Role.m_ActionDirection== DIRECTION_TYPE.RIGHT){
                m_Animator.SetInteger("Upper", 1);
            }else if(m_Role.m_ActionDirection== DIRECTION_TYPE.LEFT){
                m_Animator.SetInteger("Upper", 2);
            }  
        }
        DamageValue.init();
        AttackResult.init();
    }
    //--------------------------------------------------------------------------------
    public override void DoRun () {
        // Applies only inside an Upper-tagged animator state. An active combination punch forces
        // normal speed, a thump hit scales the base speed by the Thump curve as read, and
        // otherwise the base speed holds. ThumpHit is not cleared here.
        if(m_Animator.GetCurrentAnimatorStateInfo(0).IsTag(m_AnimatorTag)){
            if(CSCombinationPunchNew.s_instance!=null && CSCombinationPunchNew.s_instance.IsUsing)
                m_Animator.speed=1;
            else if(m_Role.m_ThumpHit){
                m_Animator.speed= m_AnimatorSpeed * m_Animator.GetFloat("Thump");//動畫根據thump速度調整
            }else{
                m_Animator.speed=m_AnimatorSpeed;
            }
        }
    }
    //--------------------------------------------------------------------------------
    public override void DoLastRun(){
        base.DoLastRun ();
        m_Animator.speed=1;//恢復動畫速度
        m_Animator.SetInteger("Upper", 0);
        if(m_Role.m_IsInCounterattack){
            m_Role.OnLeaveSlowMotion();//若被Counterattack打斷的話要回復遊戲速度
        }
        m_Role.RemoveAttackList(m_StateID);
        m_Animator.SetBool("DodgeToATK", false);
    }
    //--------------------------------------------------------------------------------
	public override void AnimationStart () {
		base.AnimationStart ();
	}
	//--------------------------------------------------------------------------------
	//動畫events
	//攻擊弄到人時會呼叫
    public override void AnimationHit (string _EffectObj) {
        base.AnimationHit (_EffectObj);
        m_Role.m_RoleData.IndexAttackUpper++;
        ParseEventHit (_EffectObj, DamageValue);
        DamageValue.m_OpponentDefense=CalculateOpponentDefense(CSDatabase.FISTTYPE.UPPER);
        DamageValue.m_EffectName=EffectDefense(CSDatabase.FISTTYPE.UPPER, DamageValue.m_EffectName, DamageValue.m_OpponentDefense);
        DamageValue.m_BloodTotal=CalculateDamageBlood(CSDatabase.FISTTYPE.UPPER,m_Role.m_RoleData.m_ATK_Uppercut);
        // Durability damage is a quarter of the blood damage before CalculateRay adds its bonus;
        // e.g. 40 blood gives 10 durability whatever the bonus.
        DamageValue.m_Durable=DamageValue.m_BloodTotal*0.25f;
        DamageValue.m_BloodTotal+=CalculateRay(DamageValue,m_Role.m_OpponentRole.m_RoleData.m_BloodLimit);
        DamageValue.m_Dizzy=15f;
        DamageValue.m_DizzyTime=m_Role.m_RoleData.BaseDizzyTimer;
        DamageValue.m_Rage_Normal=5f;
        DamageValue.m_Rage_Crit=15f;
        DamageValue.m_State=ROLE_STATE.UPPER;
        DamageValue.m_EffectAudio_Normal=FIGHTAUDIO.Punch_UpperHit;
        DamageValue.m_EffectAudio_Crit=FIGHTAUDIO.Punch_UpperHitO;
        DamageValue.m_ActionIndex=m_Animator.GetInteger("Upper");
        DamageValue.m_AttackerType=m_Role.m_RoleType;
        AttackResult=m_Role.m_OpponentRole.OnDamage(DamageValue);
        m_Role.OnDamageResult(AttackResult);
        // Each uppercut hit adds twice the role's Rage_Add to its rage.
        m_Role.m_RoleData.Rage+= m_Role.m_RoleData.Rage_Add*2;
        m_Role.m_FaceManager.Change();
    }
    //--------------------------------------------------------------------------------
    //當動畫播放結束時會呼叫 (帶入狀態名稱)
    public override void AnimationFinish(string _State){
         base.AnimationFinish(_State);
        // The tutorial step runs only for the player with commands locked. It advances the
        // tutorial, unlocks the player and sets the opponent AI's tutorial mode to BLOCK.
        if(CSTutorialManager.Instance.IsInTutorial() && !m_Role.m_TutorialCanCommand && m_Role.m_RoleType==ROLE_TYPE.PLAYER)
        {
            CSTutorialManager.Instance.DoTutorial(null);
            m_Role.m_TutorialCanCommand=true;
            m_Role.m_OpponentRole.m_AICommand.m_InTutorial=CSAICommand.INTUTORIAL.BLOCK;
        }
        m_Role.ChangeState(ROLE_STATE.IDLE);//change state
    }
    //--------------------------------------------------------------------------------
    //動畫開始播放時會呼叫
    public override void AnimationEnter(){
        base.AnimationEnter ();
    }
    //--------------------------------------------------------------------------------
    //攻擊播放sound event
    public override void AnimationEffectAudio(string _EffectAudio){
        base.AnimationEffectAudio (_EffectAudio);
        // The event's audio name is ignored, and a fixed sound call plays instead.
        CSAudioManager.m_AudioManager.PlaySound(true, 2, false);
    }
    //--------------------------------------------------------------------------------
    public override void AnimationEffectObj(string _EffectObj){
        base.AnimationEffectObj (_EffectObj);
    }
}
