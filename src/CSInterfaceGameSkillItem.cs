/*
 * Shows one skill button along with its requirement tooltip. SetSkill looks up the skill and
 * caches five player-side attributes. It decides usability from rage and blood percent, then fills
 * up to four tooltip rows and widens the tooltip to fit them. A click runs ClickSkill, then Use
 * and CheckUseSkill, and finally hands m_Index to CSInterfaceGame.s_Skill.UseSkill.
 * CanUseSkillButton and CannotUseSkillButton keep m_NowState, m_CanUse and the UIButton in step.
 */
using UnityEngine;

public class CSInterfaceGameSkillItem : MonoBehaviour {
	
	[SerializeField]
	private int m_Index;
	[SerializeField]
	private UISprite m_SkillIcon;
	[SerializeField]
	private UIButton m_SkillButton;
	[SerializeField]
	private UISprite m_SkillEffect;
	[SerializeField]
	private UISprite m_SkillCD;
	[SerializeField]
	private UISprite m_SkillHeart;
    [SerializeField]
    private UISprite m_NeedMessage;
    [SerializeField]
    private CSUITrainingSuperSkillLearnItem[] m_NeedContent;
    [SerializeField]
    private UISprite m_NeedPromptCost;
    [SerializeField]
    private UISprite m_NeedPromptBlood;
    [SerializeField]
    private UISprite m_NeedPromptTime;
	public CSDatabase.SkillInfo m_SkillInfo;
	/// <summary>
	/// 1 means unusable and 2 means usable. It starts at 0, so the first call to either state
	/// method always applies.
	/// </summary>
	public int m_NowState;
	

	private CSDatabase.SkillEffect m_skillEffect;
	private string m_color;
	
	private CSDatabase.SkillEffect m_SkillEffectDamage;
	private CSDatabase.SkillEffect m_SkillEffectCost;
	private CSDatabase.SkillEffect m_SkillEffectSuccess;
	private CSDatabase.SkillEffect m_SkillEffectHpLess;
    private CSDatabase.SkillEffect m_SkillEffectCdTime;

	
	
	private bool m_CanUse;
    
    /// <summary>
    /// In auto fight the whole item is hidden as soon as it starts.
    /// </summary>
    void Start()
    {
        if (CSGameManager.s_InAutoFight)
        {
            gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// The tooltip starts hidden every time the item is enabled.
    /// </summary>
    void OnEnable()
    {
        m_NeedMessage.gameObject.SetActive(false);
    }
	
	/// <summary>
	/// An unknown id hides the button, sets the icon sprite to "NULL", marks the skill unusable and
	/// turns the heart marker off.
	/// </summary>
	public void SetSkill(string SkillID)
	{
		m_SkillInfo = CSDatabase.instance.GetSkillInfoById(SkillID);
		if(m_SkillInfo == null)
		{
			m_SkillButton.gameObject.SetActive(false);
			m_SkillIcon.spriteName = "NULL";
			CannotUseSkillButton();
			SetHeartEnable(false);
		}
		else
		{	
            m_SkillEffectCdTime = m_SkillInfo.GetSkillAttribute(ROLE_TYPE.PLAYER, CSDatabase.SkillAttributeType.CDTime);
			m_SkillEffectDamage = m_SkillInfo.GetSkillAttribute(ROLE_TYPE.PLAYER, CSDatabase.SkillAttributeType.Damage);
			m_SkillEffectCost = m_SkillInfo.GetSkillAttribute(ROLE_TYPE.PLAYER, CSDatabase.SkillAttributeType.Cost);
			m_SkillEffectSuccess = m_SkillInfo.GetSkillAttribute(ROLE_TYPE.PLAYER, CSDatabase.SkillAttributeType.Success);
			m_SkillEffectHpLess = m_SkillInfo.GetSkillAttribute(ROLE_TYPE.PLAYER, CSDatabase.SkillAttributeType.HpLess);
			m_SkillIcon.spriteName = m_SkillInfo.m_icon;
			
			
			// Example: with Cost 50 and HpLess 30, Rage 60 with PercentBlood 25 enables the
			// button, while PercentBlood 40 disables it.
			CSRoleFightInfo TempRoleInfo = CSGameManager.s_instance.m_RoleFightInfo[ROLE_TYPE.PLAYER];
			// A skill with no Cost or HpLess attribute has no rage or health requirement.
			if((m_SkillEffectCost == null || TempRoleInfo.Rage >= m_SkillEffectCost.m_value) && (m_SkillEffectHpLess == null || TempRoleInfo.PercentBlood <= m_SkillEffectHpLess.m_value))
				CanUseSkillButton();
			else
				CannotUseSkillButton();
            // The tooltip starts 250 wide, and each shown row widens it to its label width plus
            // 50. A 230-wide label gives 280; a 180-wide one leaves 250. Rows run cost (yellow),
            // cooldown (white), HP threshold (green), success (cyan).
            m_NeedMessage.width = 250;
            CSUITrainingSuperSkillLearnItem t_data = m_NeedContent[0];
            if (t_data != null)
            {
                t_data.gameObject.SetActive(false);
            }
            if (m_SkillEffectCost != null)
            {
                t_data.gameObject.SetActive(true);
                m_color = CSColor.GetBBCode(255, 255, 0);
                t_data.SetData(m_SkillInfo, m_SkillEffectCost, m_color);
                if (t_data.GetComponent<UILabel>().width + 50 > m_NeedMessage.width)
                {
                    m_NeedMessage.width = t_data.GetComponent<UILabel>().width + 50;
                }
            }
            t_data = m_NeedContent[1];
            if (t_data != null)
            {
                t_data.gameObject.SetActive(false);
            }
            if (m_SkillEffectCdTime != null)
            {
                t_data.gameObject.SetActive(true);
                m_color = CSColor.GetBBCode(255, 255, 255);
                t_data.SetData(m_SkillInfo, m_SkillEffectCdTime, m_color);
                if (t_data.GetComponent<UILabel>().width + 50 > m_NeedMessage.width)
                {
                    m_NeedMessage.width = t_data.GetComponent<UILabel>().width + 50;
                }
            }

            t_data = m_NeedContent[2];
            if (t_data != null)
            {
                t_data.gameObject.SetActive(false);
            }
            if (m_SkillEffectHpLess != null)
            {
                t_data.gameObject.SetActive(true);
                m_color = CSColor.GetBBCode(33, 240, 76);
                t_data.SetData(m_SkillInfo, m_SkillEffectHpLess, m_color);
                if (t_data.GetComponent<UILabel>().width + 50 > m_NeedMessage.width)
                {
                    m_NeedMessage.width = t_data.GetComponent<UILabel>().width + 50;
                }
            }
            t_data = m_NeedContent[3];
            if (t_data != null)
            {
                t_data.gameObject.SetActive(false);
            }
            if (m_SkillEffectSuccess != null)
            {
                t_data.gameObject.SetActive(true);
                m_color = CSColor.GetBBCode(0, 255, 255);
                t_data.SetData(m_SkillInfo, m_SkillEffectSuccess, m_color);
                if (t_data.GetComponent<UILabel>().width + 50 > m_NeedMessage.width)
                {
                    m_NeedMessage.width = t_data.GetComponent<UILabel>().width + 50;
                }
            }

        }

	}
	
	/// <summary>
	/// CDTime is a fill fraction; any value above 0 shows the time requirement prompt.
	/// </summary>
	public void SetCDTime(float CDTime)
	{
		m_SkillCD.fillAmount = CDTime;
        m_NeedPromptTime.gameObject.SetActive(CDTime > 0f);
	}
	
	/// <summary>
	/// Without a bound skill, both the heart sprite and the blood prompt stay hidden.
	/// </summary>
	public void SetHeartEnable(bool enable)
	{
		if(m_SkillInfo == null)
			enable = false;
		
		m_SkillHeart.gameObject.SetActive(enable);
        m_NeedPromptBlood.gameObject.SetActive(enable);
        
	}
	
	public void SetRageEnable(bool enable)
	{
		if(m_SkillInfo == null)
			enable = false;

        m_NeedPromptCost.gameObject.SetActive(enable);
        
	}
	
	/// <summary>
	/// Ignores clicks while the UIButton component is disabled, which CannotUseSkillButton does.
	/// </summary>
	public void ClickSkill()
	{
		if(!m_SkillButton.enabled)
			return ;
		
		Use();
	}
	
	
	public void Use()
	{
		if(!CheckUseSkill())
			return;

		CSInterfaceGame.s_Skill.UseSkill(m_Index);
	}
	
	/// <summary>
	/// A skill can be used only if it is bound, the player state manager allows skills and the item
	/// is in the usable state.
	/// </summary>
	public bool CheckUseSkill()
	{
		if(m_SkillInfo == null)
			return false;
		
		if(!CSPlayerStateManager.s_instance.CheckCanUseSkill())
			return false;
		
		if(!m_CanUse)
			return false;
		
		return true;
	}
	
	/// <summary>
	/// A button without a skill is hidden whatever enable says.
	/// </summary>
	public void SkillButtonEnable(bool enable)
	{
		if(m_SkillInfo == null)
			m_SkillButton.gameObject.SetActive(false);
		else
			m_SkillButton.gameObject.SetActive(enable);
		
	}
	
	/// <summary>
	/// The early return stops repeated calls from re-applying the Disabled state.
	/// </summary>
	public void CannotUseSkillButton()
	{
		if(m_NowState == 1)
			return ;
		
		m_NowState = 1;
		m_SkillEffect.gameObject.SetActive(false);
		m_CanUse = false;
		m_SkillButton.enabled = false;
		m_SkillButton.SetState(UIButtonColor.State.Disabled, true);
		
	}
	
	public void CanUseSkillButton()
	{
		if(m_NowState == 2)
			return ;
		
		m_NowState = 2;
		m_SkillEffect.gameObject.SetActive(true);
		m_CanUse = true;
		m_SkillButton.enabled = true;
		m_SkillButton.SetState(UIButtonColor.State.Normal, true);
		
	}
    /// <summary>
    /// During a tutorial step with action 99, showing the tooltip advances the tutorial.
    /// </summary>
    private void ShowNeedMessage()
    {
        if(CSTutorialManager.Instance.IsInTutorial()&&CSTutorialManager.Instance.GetNowTutorial().m_Action==99)
        {
            CSTutorialManager.Instance.Click();
            CSTutorialManager.Instance.DoTutorial();
        }
        if (m_SkillInfo != null)
        {
            m_NeedMessage.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// In that same tutorial step the hide is delayed by 2 seconds. ToHideNeedMessage re-checks the
    /// step and advances the tutorial again if it still applies.
    /// </summary>
    private void HideNeedMessage()
    {
        if (CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorial().m_Action == 99)
        {
            Invoke("ToHideNeedMessage", 2f);
            return;
        }
        ToHideNeedMessage();
        
    }
    private void ToHideNeedMessage()
    {
        if (CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorial().m_Action == 99)
        {
            CSTutorialManager.Instance.Click();
            CSTutorialManager.Instance.DoTutorial();
        }
        m_NeedMessage.gameObject.SetActive(false);
    }
	/// <summary>
	/// Restores the button's enabled flag from m_CanUse and resets the effect alpha. The effect's
	/// alpha tween runs only in Gesture mode.
	/// </summary>
	public void ModeCommand(COMMAND_STATE state)
	{
		m_SkillButton.enabled = m_CanUse;
		m_SkillEffect.alpha = 1;
		if(state == COMMAND_STATE.Gesture)
		{
			TweenAlpha m_tw = m_SkillEffect.GetComponent<TweenAlpha>();
			m_tw.enabled = true;
		}
		else
		{
			TweenAlpha m_tw = m_SkillEffect.GetComponent<TweenAlpha>();
			m_tw.enabled = false;
		}
	}
	
}
