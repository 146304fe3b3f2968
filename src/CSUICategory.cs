/*
 * Drives the category bar of the role-equip screen. Each category button disables itself as the
 * current choice, swaps the role and inventory panels, points the camera, and reports to the
 * prompt manager. The static instance is set in Awake and cleared in OnDestroy only when it still
 * points at this object. On a non-quit destroy, it records an Equip interaction unless some equip
 * or skill action was flagged, and it rebuilds the player body from CSDataCenter.m_PKRoleInfo.
 */
using UnityEngine;
using Holoville.HOTween;

public class CSUICategory : MonoBehaviour
{
    // Tween Info
    [SerializeField] private Transform m_contents;

    // Category Button
    [SerializeField] private UIButton m_hairButton;
    [SerializeField] private UIButton m_bikiniButton;
    [SerializeField] private UIButton m_glovesButton;
    [SerializeField] private UIButton m_shoesButton;
    [SerializeField] private UIButton m_waistButton;
    [SerializeField] private UIButton m_accessoryButton;
    [SerializeField] private UIButton m_skillButton;
    [SerializeField] private UIButton m_skill2Button;
    [SerializeField] private UIButton m_passiveSkillButton;

    // 技能部分
    public CSUIEquipedSlot[] m_skillSlots;

    /// <summary>
    /// Null is an alias of None (both 0). Skill2 and PassiveSkill take 8 and 9 implicitly,
    /// following Skill at 7.
    /// </summary>
    public enum CategoryType
    {
        None           = 0,
        Null           = None,

        // 装备
        Hair           = 1,
        Bikini         = 2,
        Gloves         = 3,
        Shoes          = 4,
        Waist          = 5,
        Accessory      = 6,

        Skill          = 7,
        Skill2,
        PassiveSkill,
    }

    // Functions
    private UIButton m_currentButton  = null;
    private static CSUICategory s_instance = null;


    public static CSUICategory instance
    {
        get { return s_instance; }
        private set { s_instance = value; }
    }

    public bool m_HaveAction = false; // 背包里面是否进行过操作（装备或卸载装备）
    
    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // Accessing m_skillSlots assumes the array has been assigned. Only the six equipment
        // buttons are registered with CSPromptManager; the three skill buttons are not.
        foreach(CSUIEquipedSlot slot in m_skillSlots) {
            slot.Refresh();
        }

        CSPromptManager.s_CheckTargetType(m_hairButton.transform, CSPromptManager.TargetType.Hallroad_Equip_Hair);
        CSPromptManager.s_CheckTargetType(m_bikiniButton.transform, CSPromptManager.TargetType.Hallroad_Equip_Bikini);
        CSPromptManager.s_CheckTargetType(m_glovesButton.transform, CSPromptManager.TargetType.Hallroad_Equip_Glove);
        CSPromptManager.s_CheckTargetType(m_shoesButton.transform, CSPromptManager.TargetType.Hallroad_Equip_Shoes);
        CSPromptManager.s_CheckTargetType(m_accessoryButton.transform, CSPromptManager.TargetType.Hallroad_Equip_Decorative);
        CSPromptManager.s_CheckTargetType(m_waistButton.transform, CSPromptManager.TargetType.Hallroad_Equip_Waist);
    }

    void OnDestroy()
    {
        // 当不是由于Quit而Destroy的时候,做以下操作
        if(!CSGameApplication.isQuitting) {
            if(!m_HaveAction && !CSUIRoleAttribute.ms_HaveDoSkillAction) {
                CSDataCenter.s_instance.AddRoleInteractiveData(CSRoleInteractiveType.Equip, 0, CSRoleInteractiveLoc.Null);
            }
            // 保证PlayerBody总是更新为最新的图
            if(CSCharManager.instance != null) {
                CSCharManager.instance.CreatePlayerBody(CSDataCenter.m_PKRoleInfo);
            }
        }

        // The instance is cleared only if it still refers to this object, so a newer instance set
        // in its own Awake is not wiped.
        if(s_instance == this) {
            s_instance = null;
        }
    }

    /// <summary>
    /// Re-enables the previous button before disabling the new one. Passing null re-enables all
    /// buttons and leaves no current category.
    /// </summary>
    private void ChangeButtonStatus(UIButton button)
    {
        if (m_currentButton != null) {
            m_currentButton.isEnabled = true;
        }

        if (button != null) {
            button.isEnabled = false;
        }

        m_currentButton = button;
    }

    // 上拉界面 2014.3.9
    public void BringPanel()
    {
        // The current position is taken as the resting point. The panel jumps 160 units below it,
        // then tweens back linearly over 0.5 seconds.
        Vector3 finalPos = m_contents.localPosition;
        m_contents.localPosition = new Vector3(finalPos.x, finalPos.y - 160, finalPos.z);
        HOTween.To(m_contents, 0.5f, new TweenParms().Prop("localPosition", finalPos)
            .Ease(EaseType.Linear).AutoKill(true));
    }

    public void DropPanel()
    {
        Vector3 finalPos = m_contents.localPosition;
        // Slides 160 units down from wherever the panel is now. A later BringPanel treats that
        // lowered spot as its resting point rather than the earlier one.
        HOTween.To(m_contents, 0.5f, new TweenParms().Prop("localPosition", new Vector3(finalPos.x, finalPos.y - 160, finalPos.z))
            .Ease(EaseType.Linear).AutoKill(true));
    }

    // Button Click Functions
    public void OnTakeCameraToAllClick()
    {
        if (m_currentButton == null)
            return;

        // Clearing the current button first makes a repeated click return early at the null check
        // above.
        ChangeButtonStatus(null);
        CSUIInventory.instance.DropPanel();
        CSUIRoleEquiped.instance.BringPanel();
        if (CSTakeCamera.instance != null)
            CSTakeCamera.instance.TakeCamera(0);

        if (CSUIRoleAttribute.instance != null) {
            CSUIRoleAttribute.instance.HideTempEquipInfo();
        }
    }

    /// <summary>
    /// The body is rebuilt before any panel moves, and the inventory is then opened on the chosen
    /// category. CSUIRoleEquiped, CSUIInventory, CSUIRoleAttribute and CSCharManager instances are
    /// all used without null checks here.
    /// </summary>
    public void OnButtonClick(UIButton button, CategoryType categoryType, CSUIRoleAttribute.ShowType showtype, int cameraIndex)
    {
        // 2014-02-27 重置Role，如果不重置卸下装备的时候模型会没有变化
        CSCharManager.instance.CreatePlayerBody(CSDataCenter.m_PKRoleInfo);

        ChangeButtonStatus(button);
        CSUIRoleEquiped.instance.DropPanel();
        CSUIInventory.instance.BringPanel(categoryType);
        CSUIRoleAttribute.instance.BringPanel(showtype);
        CSTakeCamera.TakeCameraTo(cameraIndex);
    }

    public void OnHairClick()
    {
        OnButtonClick(m_hairButton, CategoryType.Hair, CSUIRoleAttribute.ShowType.BASE_INFO, 1);
        // 新手引导
        CSPromptManager.s_ReachTatget(CSPromptManager.TargetType.Hallroad_Equip_Hair);
    }

    public void OnBikiniClick()
    {
        OnButtonClick(m_bikiniButton, CategoryType.Bikini, CSUIRoleAttribute.ShowType.BASE_INFO, 2);
        // 新手引导
        CSPromptManager.s_ReachTatget(CSPromptManager.TargetType.Hallroad_Equip_Bikini);
    }

    public void OnGloveClick()
    {
        OnButtonClick(m_glovesButton, CategoryType.Gloves, CSUIRoleAttribute.ShowType.BASE_INFO, 3);
        // 新手引导
        CSPromptManager.s_ReachTatget(CSPromptManager.TargetType.Hallroad_Equip_Glove);
    }

    public void OnShoesClick()
    {
        OnButtonClick(m_shoesButton, CategoryType.Shoes, CSUIRoleAttribute.ShowType.BASE_INFO, 4);
        // 新手引导
        CSPromptManager.s_ReachTatget(CSPromptManager.TargetType.Hallroad_Equip_Shoes);
    }

    public void OnWaistClick()
    {
        // Waist uses camera index 2, the same as Bikini.
        OnButtonClick(m_waistButton, CategoryType.Waist, CSUIRoleAttribute.ShowType.BASE_INFO, 2);
        // 新手引导
        CSPromptManager.s_ReachTatget(CSPromptManager.TargetType.Hallroad_Equip_Waist);
    }

    public void OnAccessoryClick()
    {
        // Accessory uses camera index 1, the same as Hair.
        OnButtonClick(m_accessoryButton, CategoryType.Accessory, CSUIRoleAttribute.ShowType.BASE_INFO, 1);
        // 新手引导
        CSPromptManager.s_ReachTatget(CSPromptManager.TargetType.Hallroad_Equip_Decorative);
    }

    public void OnSkillClick()
    {        
        // The three skill buttons differ only in this index (0, 1 or 2). Each sets it before
        // OnButtonClick, and each uses camera 0 with SKILL_INFO and no prompt-manager call.
        CSUIRoleAttribute.instance.NowSelectSkillIndex = 0;
        OnButtonClick(m_skillButton, CategoryType.Skill, CSUIRoleAttribute.ShowType.SKILL_INFO, 0);
    }

    public void OnSkill2Click()
    {
        CSUIRoleAttribute.instance.NowSelectSkillIndex = 1;
        OnButtonClick(m_skill2Button, CategoryType.Skill2, CSUIRoleAttribute.ShowType.SKILL_INFO, 0);
    }

    public void OnPassiveSkillClick()
    {
        CSUIRoleAttribute.instance.NowSelectSkillIndex = 2;
        OnButtonClick(m_passiveSkillButton, CategoryType.PassiveSkill, CSUIRoleAttribute.ShowType.SKILL_INFO, 0);
    }
}
