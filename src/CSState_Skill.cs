/*
 * Runs a role's special-skill state. On entry it fetches the current skill from the game manager's
 * active battle skill, pays its rage cost, and sets up the animator and camera; when an NPC casts,
 * it also shows defend or dodge prompts. Animation events then report Begin, Use and End back to
 * that battle skill. DoDamage and DoBuff apply the skill's effects, and the debuffs depend on the
 * last DoDamage result. DoRun drives global time and hit-stop from animator curves, trading time
 * control with the slow, cut-in and fast callbacks through m_ControllerTimeScale. DoLastRun undoes
 * the setup and starts the cooldown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CSState_Skill : CSStateBaseScript {
    public const ROLE_STATE m_State=ROLE_STATE.SKILL;//技能
    //--------------------------------------------------------------------------------
    private CSDamageValue DamageValue;
    /// <summary>
    /// Result of the most recent DoDamage call; DoBuff reads it to decide whether the upper, hook
    /// and jab bans land.
    /// </summary>
    private CSAttackResult  AttackResult;
    //--------------------------------------------------------------------------------
    private int m_SkillActionIndex;
    private CSDatabase.SkillInfo m_SkillInfo;
    /// <summary>
    /// Set by AnimationAttachObject so DoLastRun can detach the object if the state ends while it
    /// is still attached.
    /// </summary>
    private string m_AttachObject;//技能攻擊同時要有的物件
    private int m_AttachPosition;//技能攻擊同時要有的物件的位置
    //UI
    private List<int> m_UIBuffIndex;
    //是否攻擊成功
    private bool m_AttackSuccess;
    /// <summary>
    /// Set when a random roll cancels the skill's buffs. It is passed along with the damage and
    /// makes DoBuff return at once; being public, other code can read or change it during the
    /// skill.
    /// </summary>
    public bool m_SkillBuffDamageInvalid;

    //--------------------------------------------------------------------------------
    public bool m_ControllerTimeScale;
    /// <summary>
    /// Animator speed saved on entry; DoRun multiplies it by the Thump curve, so hit-stop scales
    /// from the skill's own speed.
    /// </summary>
    private float m_AnimatorSpeed;
    //--------------------------------------------------------------------------------
    protected override void Awake() {
        base.Awake();
        m_StateID = (int)ROLE_STATE.SKILL;
        // Tag checked in DoRun so hit-stop only alters speed while a Skill-tagged animator state
        // is playing.
        m_AnimatorTag = "Skill";
        DamageValue = new CSDamageValue();
        AttackResult=new CSAttackResult();
        m_UIBuffIndex=new List<int>();
        m_SkillActionIndex=0;
		m_AttackSuccess=false;
    }
    //--------------------------------------------------------------------------------
    public override void DoFirstRun(Hashtable Parameter = null) {
        base.DoFirstRun (Parameter);
        //-----技能統計-----
        m_Role.m_RoleData.IndexSkill++;
        //-----
        m_Role.m_IsInSkill=true;
        // Begin asks the active battle skill for the skill to play. A null result sends the role
        // straight to idle, and every later step relies on m_SkillInfo being set.
        m_SkillInfo= CSGameManager.s_instance.m_NowBattleSkill.Do(CSBattleSkillType.Begin,this);
        if(m_SkillInfo==null)
        {
            TheEnd();
            return;
        }
        // Target 1 skills count their damage hits into both the total-attack and skill-attack
        // statistics; e.g. a damage entry with m_DamageCount 3 adds 3 to each.
        if(m_SkillInfo.m_target==1){
            CSDatabase.SkillEffect tempSkillEffect= m_SkillInfo.GetSkillAttribute(m_Role.m_RoleType,CSDatabase.SkillAttributeType.Damage);
            //-----技能統計-----
            m_Role.m_RoleData.IndexAttackTotal+=tempSkillEffect.m_DamageCount;
            m_Role.m_RoleData.IndexAttackSkill+=tempSkillEffect.m_DamageCount;
            //-----
        }
        
        m_Role.m_FaceManager.ChangeState((int)CSFaceManager.ANIMATIONSTATE.Anime_Gogogo);
        m_Animator.SetTrigger("SkillTrigger");
        m_AnimatorSpeed=m_Animator.speed;//重置動畫速度
        // Rage is paid up front by subtracting the Cost attribute's value for this role type.
        m_Role.m_RoleData.Rage-= m_SkillInfo.GetSkillAttribute(m_Role.m_RoleType,CSDatabase.SkillAttributeType.Cost).m_value;
		// Read after Begin so it reflects the outcome the battle skill decided. A failed skill
		// still plays with SkillSuccess false, and AnimationForSkill then shows a miss.
		m_AttackSuccess= CSGameManager.s_instance.m_NowBattleSkill.m_Successful;
		m_Animator.SetBool("SkillSuccess", m_AttackSuccess);
        // The action index is m_action when it is an integer, otherwise the id from its fourth
        // character on; e.g. id "0301003" gives 1003. If neither parses, TryParse leaves the index
        // at 0 and the animator value is not set.
        if(int.TryParse(m_SkillInfo.m_action, out m_SkillActionIndex))
        {
            m_Animator.SetInteger("Skill", m_SkillActionIndex);
        }else if(int.TryParse(m_SkillInfo.m_id.Substring(3), out m_SkillActionIndex)){
            m_Animator.SetInteger("Skill", m_SkillActionIndex);
        }
        // Defense and dodge flags come from the skill data; SetUIBuffIcon takes dodge first, then
        // block.
        m_CanDefense=m_SkillInfo.m_canDefense;
        m_CanDodge=m_SkillInfo.m_canDodge;
        m_DodgeDisplayForLeft=m_SkillInfo.m_DodgeDisplayForLeft;
        SetUIBuffIcon(m_CanDodge,m_CanDefense);
        // When the enemy casts, the player gets prompts. A skill that can be defended but not
        // dodged shows both buttons. Any other skill shows a single button, 0 when the dodge
        // display is on the left and 1 otherwise, active only if defense or dodge is allowed.
        if(m_Role.m_RoleType==ROLE_TYPE.NPC){//敵人
            if(m_CanDefense && !m_CanDodge){
                CSInterfaceGame.s_Skill.ButtonPromptActive(0,true);//防禦按鈕啟動
                CSInterfaceGame.s_Skill.ButtonPromptActive(1,true);//閃躲按鈕啟動
            }else{
                int tempButton=0;
                if(!m_DodgeDisplayForLeft){
                    tempButton=1; 
                }
                CSInterfaceGame.s_Skill.ButtonPromptActive(tempButton,(m_CanDefense || m_CanDodge));
            }
            if(CSInterfaceGame.s_Instance!=null){
                CSInterfaceGame.s_Instance.ButtonMainActive(false);//畫面攻擊按鈕關閉
            }
        }
        // The camera clip name is the skill's camera prefix plus a side suffix; e.g. prefix X
        // becomes X_Enemy for an NPC caster. DoLastRun later resets any state starting with
        // Camera_Skill.
        if(CSCameraState.s_instance!=null){
            if(m_Role.m_RoleType==ROLE_TYPE.NPC){//敵人
                CSCameraState.s_instance.CameraAnimatorState=m_SkillInfo.m_camera+"_Enemy";//用animator播放鏡頭
            }else{
                CSCameraState.s_instance.CameraAnimatorState=m_SkillInfo.m_camera+"_Player";//用animator播放鏡頭
            }
        }
        if(m_SkillInfo.m_id=="0301003"){//地獄拳
            m_Role.m_CSBodyTrail.OnEnableBodyTrail(true);//開啟身體拖尾
        }
        CSInterfaceGame.s_Skill.SetEnable(true,m_SkillInfo.m_SkillType==CSDatabase.SkillType.Foul,m_SkillInfo.m_name);
        // The same DamageValue and AttackResult objects serve every use of this state, so they are
        // reset each time it starts.
        DamageValue.init();
        AttackResult.init();
        // Empty means nothing is attached, which DoLastRun checks before detaching.
        m_AttachObject=string.Empty;
        m_SkillBuffDamageInvalid=false;
        // Only initiative skills roll. Random.Range with ints returns 1 to 99, so a
        // Skill_SkillProbabilityInvalid of 30 cancels the buffs on rolls 1 to 29, that is 29 of 99
        // cases.
        if(m_SkillInfo.m_SkillType==CSDatabase.SkillType.Initiative)
        {
            int tempR= Random.Range(1, 100);
            if(m_Role.m_RoleData.Skill_SkillProbabilityInvalid>tempR)
            {
                m_SkillBuffDamageInvalid=true;
            }
        }
    }
    //--------------------------------------------------------------------------------
    public override void DoRun () {
        // Skipped while the slow-motion chain owns time (m_ControllerTimeScale true). Otherwise,
        // for state-synced roles, the TimeScale curve sets global time, floored at 0.01 so time
        // never stops.
        if(!m_ControllerTimeScale && m_Role.m_IsStateSync){
            float tempThump= m_Animator.GetFloat("TimeScale");//取得TimeScale腳本幀數
            if(tempThump<=0){//幀數小於等於0
                tempThump=0.01f;
            }
            CSSceneManager.s_instance.TimeScaleController(tempThump);
        }
        // Hit-stop: after a thump hit, animator speed is the saved speed times the Thump curve;
        // e.g. a curve value of 0.25 plays at a quarter of the speed. Values at or below 0 count
        // as 1, and once the curve reaches 1 the thump ends.
        if(m_Animator.GetCurrentAnimatorStateInfo(0).IsTag(m_AnimatorTag) && m_Role.m_ThumpHit){
            float tempThump= m_Animator.GetFloat("Thump");//取得thump腳本幀數
            if(tempThump<=0){//幀數小於等於0
                tempThump=1;
            }
            m_Animator.speed=m_AnimatorSpeed*tempThump;//調整動畫速度
            if(tempThump>=1){
                m_Role.m_ThumpHit=false;//結束thump調整
            }
        }
    }
    //--------------------------------------------------------------------------------
    public override void DoLastRun(){
        base.DoLastRun ();
        CSInterfaceGame.s_Skill.SetEnable(false,false, string.Empty);
        if(CSInterfaceGame.s_Instance!=null){
            CSInterfaceGame.s_Instance.ButtonMainActive(true);//畫面攻擊按鈕啟動
        }
        if(m_Role.m_IsInCounterattack){
            m_Role.OnLeaveSlowMotion();//若被Counterattack打斷的話要回復遊戲速度
        }
		m_AttackSuccess=false;
		// Zeroing Skill and SkillSuccess means the next skill starts from neutral animator values.
		m_Animator.SetInteger("Skill", 0);
		m_Animator.SetBool("SkillSuccess", m_AttackSuccess);
        m_Animator.speed=1;//恢復animator播放速度
        m_Role.m_IsInSkill=false;
        m_Role.m_FaceManager.Change();
        CSGameManager.s_IsInSkillOfDodge=false;
        if(CSInterfaceGame.s_Instance!=null){
            // Removes each buff icon that SetUIBuffIcon placed on the opponent's bar, using the
            // index recorded for it.
            for(int i=0;i<m_UIBuffIndex.Count;i++){
                CSInterfaceGame.s_Instance.m_Buff[(int)m_Role.m_OpponentRole.m_RoleType].End(m_UIBuffIndex[i]);//技能狀態移除
            }
        }
        m_UIBuffIndex.Clear();
        // Detaches only the last object recorded by AnimationAttachObject.
        if(m_AttachObject!=string.Empty){
            m_Role.AttackAndDetackObject(false,m_AttachPosition,m_AttachObject);//解除attachObject
        }
        if(CSCameraState.s_instance!=null){
            string tempState= CSCameraState.s_instance.CameraAnimatorState;
            // Camera_Skill is 12 characters, so any skill camera clip is switched back to the
            // battle camera.
            if(tempState.Substring(0,12)=="Camera_Skill"){
                CSCameraState.s_instance.CameraAnimatorState="Camera_Battle02";
            }
        }
        m_Role.m_CSBodyTrail.OnEnableBodyTrail(false);
        // Cooldown starts on exit only when a skill was fetched. The skill slot is picked by the
        // active battle skill's m_Index, and the length comes from the CDTime attribute.
        if(m_SkillInfo!=null){
            m_Role.m_RoleData.SkillUseTimer(m_Role.m_RoleData.m_SkillData[CSGameManager.s_instance.m_NowBattleSkill.m_Index],m_SkillInfo.GetSkillAttribute(m_Role.m_RoleType,CSDatabase.SkillAttributeType.CDTime).m_value);//技能啟動CD時間
        }
    }
    //--------------------------------------------------------------------------------
    public void DoDamage(CSRoleStateManager targetRole, float tempDamageDurable, float tempDamageBlood, float tempDamageDizzy, float tempDamageDizztTimer){
        if(m_SkillInfo!=null){
            DamageValue.m_OpponentDefense=CalculateOpponentDefense(m_SkillInfo.m_fist);
            DamageValue.m_EffectName=EffectDefense(m_SkillInfo.m_fist, DamageValue.m_EffectName, DamageValue.m_OpponentDefense);
            DamageValue.m_BloodTotal=CalculateDamageBlood(m_SkillInfo.m_fist,tempDamageBlood);
            DamageValue.m_Durable=DamageValue.m_BloodTotal*0.5f+tempDamageDurable;
            DamageValue.m_Dizzy=tempDamageDizzy+15;
            DamageValue.m_DizzyTime=tempDamageDizztTimer;
            DamageValue.m_Rage_Normal=20;
            DamageValue.m_Rage_Crit=30;
            DamageValue.m_State=ROLE_STATE.SKILL;
            DamageValue.m_SkillType=m_SkillInfo.m_SkillType;
            DamageValue.m_ActionIndex=m_Animator.GetInteger("Skill");
            DamageValue.m_AttackerType=m_Role.m_RoleType;
            DamageValue.m_SkillBuffDamageInvalid=m_SkillBuffDamageInvalid;
            AttackResult=targetRole.OnDamage(DamageValue);
            m_Role.OnDamageResult(AttackResult);
        }
    }
    //--------------------------------------------------------------------------------
    public void DoBuff(CSRoleStateManager targetRole, float tempReduceDamage, float tempCantUseUpper, float tempJabInvincible, float tempCantUseHook, float tempCantUseJab){
        if(m_SkillBuffDamageInvalid)
        {
            return;
        }
        if(m_SkillInfo!=null){
            if(tempReduceDamage!=0)
            {
                targetRole.BuffState[(int)BUFF_STATE.REDUCEDAMAGE].Use(tempReduceDamage);//扣傷害技能
            }
            if(tempCantUseUpper!=0 && AttackResult.m_ResultAttack==RESULT_ATTACK.SUCC)
            {
                targetRole.BuffState[(int)BUFF_STATE.CUTUSEUPPER].Use(tempCantUseUpper);//不能勾拳
            }
            if(tempCantUseHook!=0 && AttackResult.m_ResultAttack==RESULT_ATTACK.SUCC)
            {
                targetRole.BuffState[(int)BUFF_STATE.CUTUSEHOOK].Use(tempCantUseHook);//不能鉤拳
            }
            if(tempCantUseJab!=0 && AttackResult.m_ResultAttack==RESULT_ATTACK.SUCC)
            {
                targetRole.BuffState[(int)BUFF_STATE.CUTUSEJAB].Use(tempCantUseJab);//不能刺拳
            }
            if(tempJabInvincible!=0)
            {
                targetRole.BuffState[(int)BUFF_STATE.JABINVINCIBLE].Use(tempJabInvincible);//刺拳無敵
            }
        }
    }
    //--------------------------------------------------------------------------------
	public override void AnimationStart () {
		base.AnimationStart ();
        if(CSInterfaceGame.s_Instance!=null){
            CSInterfaceGame.s_Instance.HideCombineUI();
        }
	}
	//--------------------------------------------------------------------------------
	//動畫events
    //攻擊弄到人時會呼叫
    public override void AnimationHit (string _EffectObj) {
        ParseEventHit (_EffectObj, DamageValue);
        CSGameManager.s_IsInSkillOfDodge=false;
        if(m_AttackSuccess)
			CSGameManager.s_instance.m_NowBattleSkill.Do(CSBattleSkillType.Use, this);
        //以下是技能按鈕向上
        if(m_Role.m_RoleType==ROLE_TYPE.NPC){//敵人
            CSInterfaceGame.s_Skill.ButtonPromptActive(0,false);//防禦按鈕
            CSInterfaceGame.s_Skill.ButtonPromptActive(1,false);//閃躲按鈕
        }
        //以上是技能按鈕向上
    }
    //--------------------------------------------------------------------------------
    //當技能播放結束時會呼叫 (帶入狀態名稱)
    public override void AnimationFinish(string _State){
        base.AnimationFinish(_State);
        if(m_AttackSuccess)
			CSGameManager.s_instance.m_NowBattleSkill.Do(CSBattleSkillType.End, this);
        if(CSTutorialManager.Instance.IsInTutorial() && !m_Role.m_TutorialCanCommand){
            CSTutorialManager.Instance.DoTutorial(null);
            if(m_Role.m_RoleData.m_SkillData[0].m_SkillInfo!=null){
                m_Role.m_OpponentRole.m_TutorialCanCommand=true;
                CSGameManager.s_instance.m_NowBattleSkill=m_Role.m_OpponentRole.m_RoleData.m_BattleSkill[0];
                CSGameManager.s_instance.m_NowBattleSkill.Play();
            }
        }
        TheEnd();
    }
    //--------------------------------------------------------------------------------
    //技能動畫開始播放時會呼叫
    public override void AnimationEnter(){
        base.AnimationEnter ();
        m_ControllerTimeScale=true;
        if(CSCameraState.s_instance!=null){
            CSCameraState.s_instance.OnTimeToSlow(OnToSlowCallBack);//時間變慢
        }
    }
    //--------------------------------------------------------------------------------
    public void OnToSlowCallBack(){
        if(m_Role.m_RoleType==ROLE_TYPE.PLAYER){
            CSInterfaceGame.s_Skill.SkillCutIn(m_Role.m_RoleType, OnCutInCallBack, string.Empty);//讀取技能cut in ui畫面
        }else{//for Npc
            OnCutInCallBack();//read call back
        }
    }
    //--------------------------------------------------------------------------------
    public void OnCutInCallBack(){
        if(CSCameraState.s_instance!=null){
            CSCameraState.s_instance.OnTimeToFast(true,OnToFastCallBack);//時間變快
		}
    }
    //--------------------------------------------------------------------------------
    public void OnToFastCallBack(){
		m_ControllerTimeScale=false;
    }
    //--------------------------------------------------------------------------------
    //攻擊播放sound event
    public override void AnimationEffectAudio(string _EffectAudio){
        base.AnimationEffectAudio (_EffectAudio);
        CSAudioManager.m_AudioManager.PlayRoleSound("Skill", _EffectAudio);
    }
    //--------------------------------------------------------------------------------
    public override void AnimationEffectObj(string str){
        base.AnimationEffectObj (str);
    }
    //--------------------------------------------------------------------------------
    //攻擊結束播放時attach物件
    public override void AnimationAttachObject(string str){
        base.AnimationAttachObject (str);
        // The event string is "name,position"; e.g. "Obj,2" attaches Obj at position 2, and a
        // non-integer position becomes 0. Name and position are kept so DoLastRun can detach the
        // object.
        string[] tempTexts = str.Split (new string[]{","}, System.StringSplitOptions.None);
        int tempPosition=0;
        int.TryParse(tempTexts[1],out tempPosition);
        m_Role.AttackAndDetackObject(true,tempPosition,tempTexts[0]);
        m_AttachObject=tempTexts[0];
        m_AttachPosition=tempPosition;
    }
    //--------------------------------------------------------------------------------
    //攻擊結束播放時detach物件
    public override void AnimationDetachObject(string str){
        base.AnimationDetachObject (str);
        // Uses the same "name,position" format as the attach event.
        string[] tempTexts = str.Split (new string[]{","}, System.StringSplitOptions.None);
        int tempPosition=0;
        int.TryParse(tempTexts[1],out tempPosition);
        m_Role.AttackAndDetackObject(false,tempPosition,tempTexts[0]);
    }
    //--------------------------------------------------------------------------------
    //角色聲音
    public override void AnimationRoleAudio(string _RoleAudio){
        base.AnimationRoleAudio(_RoleAudio);
        // The sp voice picks a variant: Random.Range(0, 100) gives 0 to 99, so modulo 2 plus 1
        // appends 1 or 2, e.g. sp becomes sp2.
        if(_RoleAudio=="sp"){
            int tempAudio= Random.Range(0, 100)%2+1;
            _RoleAudio+=tempAudio.ToString();
        }
        // Enemies take their sound set from the fighting NPC info and the player from the player
        // role info; other role types play nothing.
        if(m_Role.m_RoleType==ROLE_TYPE.NPC){//敵人
            CSAudioManager.m_AudioManager.PlayRoleSound(CSGameManager.s_FightingNpcInfo.m_sound, _RoleAudio);
        }else if(m_Role.m_RoleType==ROLE_TYPE.PLAYER){
            CSAudioManager.m_AudioManager.PlayRoleSound(CSDataCenter.s_instance.m_PlayerRoleInfo.m_sound, _RoleAudio);
        }
    }
    //--------------------------------------------------------------------------------
    //設定buff狀態
    public void SetUIBuffIcon(bool Dodge,bool Block){
        string tempString=string.Empty;
        if(!Dodge){
            tempString="Icon_Buff_undodge";
            if(CSInterfaceGame.s_Instance!=null){
                m_UIBuffIndex.Add(CSInterfaceGame.s_Instance.m_Buff[(int)m_Role.m_OpponentRole.m_RoleType].Use(tempString,-1));//技能狀態設定
            }
        }
        if(!Block){
            tempString="Icon_Buff_undef";
            if(CSInterfaceGame.s_Instance!=null){
                m_UIBuffIndex.Add(CSInterfaceGame.s_Instance.m_Buff[(int)m_Role.m_OpponentRole.m_RoleType].Use(tempString,-1));//技能狀態設定
            }
        }
    }
    //--------------------------------------------------------------------------------
    public override void AnimationForSkill() {
        if(!m_AttackSuccess)
        {
            if(CSInterfaceGame.s_Text!=null){
                CSInterfaceGame.s_Text.PlayMiss();
            }
            CSGameManager.s_instance.m_NowBattleSkill.Do(CSBattleSkillType.Use, this);
            
            return;
        }
        base.AnimationForSkill ();
        switch(m_SkillActionIndex)
        {
        case 5009:
        case 5010:
        case 5011:
            m_Role.m_OpponentRole.ChangeState(ROLE_STATE.MENTALDAMAGE,CSGlobalScript.s_ForSkillParameter(m_SkillActionIndex));//for skill
            break;
        default:
            break; 
        }
    }
    //--------------------------------------------------------------------------------
    public override void AnimationSkillBuff() {
        base.AnimationSkillBuff ();
        if(m_AttackSuccess)
		{
			CSGameManager.s_instance.m_NowBattleSkill.Do(CSBattleSkillType.Use, this);
		}
    }
    //--------------------------------------------------------------------------------
    private void TheEnd(){
        m_Role.ChangeState(ROLE_STATE.IDLE);//change state
        if(CSInterfaceGame.s_Instance!=null){
            CSInterfaceGame.s_Instance.ShowCombineUI(false);
        }
    }
}
