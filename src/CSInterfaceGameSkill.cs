/*
 * Drives the player's two skill buttons and the skill cut-in animation. Init binds the buttons
 * from the player's fight info, and Run pushes cooldown fractions to them. Most per-index calls
 * forward straight to the matching CSInterfaceGameSkillItem. SetEnable and ButtonPromptActive
 * switch the main interface's command mode to None while they are active and restore
 * CSCommandManager.s_CommandState afterwards. SkillCutIn plays a timed tween sequence whose
 * durations and delays are divided by CSGameManager.s_TimeSpeed and run independent of time scale.
 * A stored callback fires when the final slide ends.
 */
using UnityEngine;
using System;
using Holoville.HOTween;

public class CSInterfaceGameSkill : MonoBehaviour {

	[SerializeField ]
	private CSInterfaceGameSkillItem[] m_Btn_Skill;
	[SerializeField ]
	private GameObject[] m_Btn_Prompt;
    [SerializeField]
	private TweenScale[] m_EffectPrompt;
    [SerializeField]
	private UISprite m_EffectSpeedLine;
	
    [SerializeField]
    private GameObject m_SkillCutInObj;
    [SerializeField]
    private UITexture m_SkillCutInBG_White;
    [SerializeField]
    private UITexture m_SkillCutInBG;
    [SerializeField]
    private CSTexture m_SkillCutIn_Player;
    [SerializeField]
    private CSTexture m_SkillCutIn_Enemy;
    [SerializeField]
    private UILabel m_TextSkill;
    [SerializeField]
    private UILabel m_TextSkillFoul;
    private Action m_SkillCutInCallback;
	
	/// <summary>
	/// Button 0 always gets the player's first skill. Button 1 gets the second skill only when the
	/// VIP skill amount is exactly 2; otherwise it is hidden. The PK role's portrait is then loaded
	/// for the player cut-in. Nothing runs if either singleton is missing.
	/// </summary>
	public void Init()
	{
		m_EffectSpeedLine.gameObject.SetActive(false);
		if(CSGameManager.s_instance != null && CSDatabase.instance !=null)
		{
			CSRoleFightInfo TempRoleInfo = CSGameManager.s_instance.m_RoleFightInfo[ROLE_TYPE.PLAYER];
			m_Btn_Skill[0].SetSkill(TempRoleInfo.m_SkillData[0].m_SkillID);
            if (CSDataCenter.s_instance.m_VIP.m_SkillAmount == 2)
            {
                m_Btn_Skill[1].SetSkill(TempRoleInfo.m_SkillData[1].m_SkillID);
            }
            else
            {
                m_Btn_Skill[1].gameObject.SetActive(false);
            }
        	
			CSDatabase.RoleInfo tRoleInfo = CSDatabase.instance.GetRoleInfoById(CSDataCenter.m_PKRoleInfo.RoleID);
            m_SkillCutIn_Player.SetTexture("Role_Skill", "Texture/Character/" + tRoleInfo.m_id);
			
			
		
		}
	}
	
	/// <summary>
	/// Called repeatedly; each button uses the value as the fill amount of its cooldown overlay and
	/// shows its time prompt while the value is above 0.
	/// </summary>
	public void Run()
	{
		if(CSGameManager.s_instance != null)
		{
			m_Btn_Skill[0].SetCDTime(CSGameManager.s_instance.m_RolePlayer.m_RoleData.m_SkillData[0].PercentSkillCdTime);
			m_Btn_Skill[1].SetCDTime(CSGameManager.s_instance.m_RolePlayer.m_RoleData.m_SkillData[1].PercentSkillCdTime);
		}
	}
	
	/// <summary>
	/// Enabling this object hides the skill buttons, and disabling it shows them again. The skill
	/// label is always shown with skillName, while the foul label follows isFoul. Both labels are
	/// hidden again in SkillCutInOver.
	/// </summary>
	public void SetEnable(bool enable, bool isFoul = false, string skillName = "")
	{
		gameObject.SetActive(enable);
		ButtonSkillActive(!enable);
        m_TextSkillFoul.gameObject.SetActive(isFoul);
        m_TextSkill.gameObject.SetActive(true);
        m_TextSkill.text = skillName;
		if(CSInterfaceGame.s_Instance != null)
		{
			if(enable)
				CSInterfaceGame.s_Instance.ModeCommand(COMMAND_STATE.None);
			else
				CSInterfaceGame.s_Instance.ModeCommand(CSCommandManager.s_CommandState);
		}
		
	}
	
	public void CanUseSkillButton(int Index)
	{
		m_Btn_Skill[Index].CanUseSkillButton();
		
		if(CSInterfaceGame.s_Instance != null)
		{
			CSInterfaceGame.s_Instance.SetRockerPromptEffect(true,Index);
			CSInterfaceGame.s_Instance.SetButtonPromptEffect(true,Index);
		}
		
	}
	
	public void CannotUseSkillButton(int Index)
	{
		m_Btn_Skill[Index].CannotUseSkillButton();
		
		if(CSInterfaceGame.s_Instance != null)
		{
			CSInterfaceGame.s_Instance.SetRockerPromptEffect(false,Index);
			CSInterfaceGame.s_Instance.SetButtonPromptEffect(false,Index);
		}
	}
	
	/// <summary>
	/// In auto fight a request to show the heart marker is forced off, so only a disable reaches
	/// the button; SetSkillRageEnable follows the same rule.
	/// </summary>
	public void SetSkillHeartEnable(int Index, bool enable)
	{
		if(enable)
		{
			if(CSGameManager.s_InAutoFight)
				enable = false;
		}
		m_Btn_Skill[Index].SetHeartEnable(enable);
	}
	
	public void SetSkillRageEnable(int Index, bool enable)
	{
		if(enable)
		{
			if(CSGameManager.s_InAutoFight)
				enable = false;
		}
		m_Btn_Skill[Index].SetRageEnable(enable);
	}
	
	/// <summary>
	/// Sets the chosen battle skill as the manager's current one before playing it, so other code
	/// reading m_NowBattleSkill sees the skill being played.
	/// </summary>
	public void UseSkill(int Index)
	{
		CSRoleFightInfo TempRoleInfo = CSGameManager.s_instance.m_RoleFightInfo[ROLE_TYPE.PLAYER];
		CSGameManager.s_instance.m_NowBattleSkill = TempRoleInfo.m_BattleSkill[Index];
       
		CSGameManager.s_instance.m_NowBattleSkill.Play();
	}

    /// <summary>
    /// The player portrait is first pushed to twice the screen width off to the left before it
    /// slides in. It is hidden for enemy cut-ins. The white flash, portrait slide and background
    /// fade are all scheduled in the same call, and their delays set the order.
    /// </summary>
    public void SkillCutIn(ROLE_TYPE m_type, Action SkillCutInCallback, string SkillId = "")
    {
        m_SkillCutInObj.SetActive(true);
        m_SkillCutInCallback = SkillCutInCallback;
        m_SkillCutIn_Player.transform.localPosition = new Vector3(Screen.width * -2f, 0f, m_SkillCutIn_Player.transform.localPosition.z);
        m_SkillCutIn_Player.gameObject.SetActive(m_type == ROLE_TYPE.PLAYER);
        SkillCutInBG_White();
        if (m_type == ROLE_TYPE.PLAYER)
        {
            SkillCutIn_Player();
        }
        else
        {
            SkillCutIn_Enemy();
        }
        SkillCutInBG();
    }

    /// <summary>
    /// Scales the white strip's height to 0 at once, up to full height over 0.17s after 0.1s, then
    /// back to 0 over 0.47s after 0.2s, all divided by s_TimeSpeed.
    /// </summary>
    private void SkillCutInBG_White()
    {
        CSCommonFunctionScript.LocalScaleTo(m_SkillCutInBG_White.transform, new Vector3(1f, 0f, 1f), 0f / CSGameManager.s_TimeSpeed, EaseType.EaseInSine, null, 0f / CSGameManager.s_TimeSpeed, false, UpdateType.TimeScaleIndependentUpdate);
        CSCommonFunctionScript.LocalScaleTo(m_SkillCutInBG_White.transform, new Vector3(1f, 1f, 1f), 0.17f / CSGameManager.s_TimeSpeed, EaseType.EaseInSine, null, 0.1f / CSGameManager.s_TimeSpeed, false, UpdateType.TimeScaleIndependentUpdate);
        CSCommonFunctionScript.LocalScaleTo(m_SkillCutInBG_White.transform, new Vector3(1f, 0f, 1f), 0.47f / CSGameManager.s_TimeSpeed, EaseType.EaseInSine, null, 0.2f / CSGameManager.s_TimeSpeed, false, UpdateType.TimeScaleIndependentUpdate);
    }
    /// <summary>
    /// The portrait overshoots to -5% of the background width, drifts to +5% over one second, then
    /// exits to twice the width. SkillCutInOver runs when that exit completes. At s_TimeSpeed 1
    /// this is 1.35s + 0.15s = 1.5s; at 2 it is 0.75s.
    /// </summary>
    private void SkillCutIn_Player()
    {
        CSCommonFunctionScript.LocalMoveTo(m_SkillCutIn_Player.transform, new Vector3(m_SkillCutInBG.width * -0.05f, 0f, 0f), 0.15f / CSGameManager.s_TimeSpeed, EaseType.EaseInSine, null, 0.2f / CSGameManager.s_TimeSpeed, UpdateType.TimeScaleIndependentUpdate);
        CSCommonFunctionScript.LocalMoveTo(m_SkillCutIn_Player.transform, new Vector3(m_SkillCutInBG.width * 0.05f, 0f, 0f), 1f / CSGameManager.s_TimeSpeed, EaseType.EaseInSine, null, 0.35f / CSGameManager.s_TimeSpeed, UpdateType.TimeScaleIndependentUpdate);
        CSCommonFunctionScript.LocalMoveTo(m_SkillCutIn_Player.transform, new Vector3(m_SkillCutInBG.width * 2f, 0f, 0f), 0.15f / CSGameManager.s_TimeSpeed, EaseType.EaseInSine, SkillCutInOver, 1.35f / CSGameManager.s_TimeSpeed, UpdateType.TimeScaleIndependentUpdate);
    }
    /// <summary>
    /// This mirrors the player cut-in towards the left. SkillCutIn calls it for enemy cut-ins, and
    /// SkillCutInOver runs when its last move completes.
    /// </summary>
    private void SkillCutIn_Enemy()
    {
        CSCommonFunctionScript.LocalMoveTo(m_SkillCutIn_Enemy.transform, new Vector3(m_SkillCutInBG.width * 0.05f, 0f, 0f), 0.15f / CSGameManager.s_TimeSpeed, EaseType.EaseInSine, null, 0.2f / CSGameManager.s_TimeSpeed, UpdateType.TimeScaleIndependentUpdate);
        CSCommonFunctionScript.LocalMoveTo(m_SkillCutIn_Enemy.transform, new Vector3(m_SkillCutInBG.width * -0.05f, 0f, 0f), 1f / CSGameManager.s_TimeSpeed, EaseType.EaseInSine, null, 0.35f / CSGameManager.s_TimeSpeed, UpdateType.TimeScaleIndependentUpdate);
        CSCommonFunctionScript.LocalMoveTo(m_SkillCutIn_Enemy.transform, new Vector3(m_SkillCutInBG.width * -2f, 0f, 0f), 0.15f / CSGameManager.s_TimeSpeed, EaseType.EaseInSine, SkillCutInOver, 1.35f / CSGameManager.s_TimeSpeed, UpdateType.TimeScaleIndependentUpdate);
    }

    /// <summary>
    /// Fades the background in over 0.25s, then out over 1.2s from 0.3s. Its height snaps to 80%
    /// and shrinks to 0 over the same 1.2s.
    /// </summary>
    private void SkillCutInBG()
    {
        CSCommonFunctionScript.AlphaBlending(m_SkillCutInBG, 0.25f / CSGameManager.s_TimeSpeed, 1f, null, 0f / CSGameManager.s_TimeSpeed, EaseType.EaseOutSine, UpdateType.TimeScaleIndependentUpdate);
        CSCommonFunctionScript.AlphaBlending(m_SkillCutInBG, 1.2f / CSGameManager.s_TimeSpeed, 0f, null, 0.3f / CSGameManager.s_TimeSpeed, EaseType.EaseOutSine, UpdateType.TimeScaleIndependentUpdate);
        CSCommonFunctionScript.LocalScaleTo(m_SkillCutInBG.transform, new Vector3(1f, 0.8f, 1f), 0f / CSGameManager.s_TimeSpeed, EaseType.EaseInSine, null, 0f/ CSGameManager.s_TimeSpeed, false, UpdateType.TimeScaleIndependentUpdate);
        CSCommonFunctionScript.LocalScaleTo(m_SkillCutInBG.transform, new Vector3(1f, 0f, 1f), 1.2f / CSGameManager.s_TimeSpeed, EaseType.EaseInSine, null, 0.3f / CSGameManager.s_TimeSpeed, false, UpdateType.TimeScaleIndependentUpdate);
    }
    /// <summary>
    /// The stored callback is invoked directly, so SkillCutIn must always be given one.
    /// </summary>
    private void SkillCutInOver()
    {
        m_SkillCutInObj.SetActive(false);
        m_SkillCutInCallback();
        m_TextSkill.gameObject.SetActive(false);
        m_TextSkillFoul.gameObject.SetActive(false);
    }
	/// <summary>
	/// Button 1 is shown only when enable is true and the VIP skill amount is 2. It is left
	/// untouched when CSInterfaceGame.s_Instance is missing.
	/// </summary>
	public void ButtonSkillActive(bool enable)
	{
		m_Btn_Skill[0].SkillButtonEnable(enable);
		
		if(CSInterfaceGame.s_Instance != null)
        {
            m_Btn_Skill[1].SkillButtonEnable(enable && CSDataCenter.s_instance.m_VIP.m_SkillAmount == 2);
		}
		
	}
	
	/// <summary>
	/// Auto fight forces the prompt off. Main buttons are shown exactly when the prompt is hidden.
	/// Both prompt objects toggle whatever the index, but only the TweenScale at index changes.
	/// </summary>
	public void ButtonPromptActive(int index, bool enable)
	{
		if(enable)
		{
			if(CSGameManager.s_InAutoFight)
				enable = false;
		}
		
		if(CSInterfaceGame.s_Instance != null)
		{
			CSInterfaceGame.s_Instance.ButtonMainActive(!enable);
			if(enable)
				CSInterfaceGame.s_Instance.ModeCommand(COMMAND_STATE.None);
			else
				CSInterfaceGame.s_Instance.ModeCommand(CSCommandManager.s_CommandState);
		}
		
		m_Btn_Prompt[0].SetActive(enable);
		m_Btn_Prompt[1].SetActive(enable);
		m_EffectPrompt[index].enabled = enable;
	}
	
	public void ModeCommand(int index, COMMAND_STATE state)
	{
		m_Btn_Skill[index].ModeCommand(state);
	}
	
	public bool CheckUseSkill(int index)
	{
		return m_Btn_Skill[index].CheckUseSkill();
	}
	
	public void Use(int index)
	{
		m_Btn_Skill[index].Use();
	}
	
	/// <summary>
	/// Returns an empty string when the button has no skill bound.
	/// </summary>
	public string GetName(int index)
	{
		string name = string.Empty;
		if(m_Btn_Skill[index].m_SkillInfo != null)
			name = m_Btn_Skill[index].m_SkillInfo.m_name;
		
		return name;
	}
	

}
