/*
 * Drives the training-hall character panel. It shows the current PK role's name, level and eight
 * combat attributes (base value plus a colored equipment bonus), previews attribute changes
 * between two equipment ids, and shows one skill's description, extra effects and one row per
 * levelable attribute. Two content blocks slide in from the left with HOTween: BringPanel slides
 * the previous block out through DropPanel and records which block is shown in m_NowShowType.
 * SetSkillInfo is the hub: RefreshInfo, RefreshSkillInfo, ShowNonLearnSkillInfo and the buy
 * response all redraw through it, and it stores the shown skill in m_NowShowingSkillInfo for the
 * buy and strengthen actions. Buying is a chain: BuySkill prices the skill into m_WaitBuySkillCost
 * and asks for confirmation, YesLearnNewSkill sends the request, and BuySkillResponse, subscribed
 * only while enabled, deducts the coins and redraws.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween.Core.Easing;
using Holoville.HOTween;


/// <summary>
/// 訓練場的人物面版
/// </summary>
public class CSUIRoleAttribute : MonoBehaviour
{
    /// <summary>
    /// Which content block is on screen. NONE is the default value of m_NowShowType, and BringPanel
    /// treats it as meaning the panel has never been opened.
    /// </summary>
    public enum ShowType
    {
        NONE, BASE_INFO, SKILL_INFO
    }

    [SerializeField]
    Transform m_contents;

    [SerializeField]
    UILabel m_roleName;
    [SerializeField]
    UILabel m_roleLevel;
    /// <summary>
    /// RefreshInfo fills slots 0 to 7 in the order Jab, Hook, Upper, Vigor, Spirit, Defense_Jab,
    /// Defense_Hook, Defense_Upper. ShowTempEquipInfo pairs each slot with the change item at the
    /// same index, so this array needs at least eight entries in that order.
    /// </summary>
    [SerializeField]
    CSUIAttributeValueItem[] m_UIAttributeValueItems;  // 拳擊數值

    [SerializeField]
    Transform m_contentsSkill;
    [SerializeField]
    Transform m_SkillIconContent;

    [SerializeField]
    UILabel m_SkillNameAndLevel;
    [SerializeField]
    UILabel m_LimitLevel;   // 需求等級
    [SerializeField]
    UIScrollView m_SkillDescriptionScrollView;
    [SerializeField]
    GameObject m_SkillDescriptionContent;
    [SerializeField]
    Transform m_SkillDescriptionPanel;
    [SerializeField]
    UILabel m_SkillDescription;

    [SerializeField]
    CSUITrainingSuperSkillLearnItem m_SkillDesItem;
    [SerializeField]
    Transform m_SkillDesItemParent;
    [SerializeField]
    GameObject m_BuyPanel;
    [SerializeField]
    UISprite m_BuyButtonBG;
    [SerializeField]
    UILabel m_BuyCost;
    [SerializeField]
    GameObject m_StrongPanel;
    [SerializeField]
    UILabel m_UseLimitText;
    
    /// <summary>
    /// Indexed 0 to 7 by ShowTempEquipInfo in the same attribute order as m_UIAttributeValueItems.
    /// All of them are hidden in Awake.
    /// </summary>
    [SerializeField]
    CSUIAttributeChangeItem[] m_UIAttributeChangeItems;

    [SerializeField]
    GameObject m_SkillButton;

    /// <summary>
    /// Updated only at the end of BringPanel, so DropPanel, called from inside it, still sees the
    /// block being replaced.
    /// </summary>
    private ShowType m_NowShowType;
    /// <summary>
    /// Captured from m_contents in Awake. It is the resting position for all three slid blocks:
    /// m_contents, m_contentsSkill and m_SkillIconContent.
    /// </summary>
    private Vector3 m_OriginalPosition;
    /// <summary>
    /// Added to the description panel's original y in SetSkillInfo. Nothing here changes it from 0,
    /// so the panel returns exactly to its captured position.
    /// </summary>
    private float m_BaseLimitOtherLengthWithButton = 0;
    private List<CSUITrainingSuperSkillLearnItem> m_SkillDesItems = new List<CSUITrainingSuperSkillLearnItem>();
    /// <summary>
    /// Horizontal offset of a hidden block. With a resting x of 0, a block starts its slide at x
    /// -400 and DropPanel sends it 400 further left.
    /// </summary>
    private float m_DropDistance = 400f;
    /// <summary>
    /// Spacing used in the row layout. Together with the fixed -5 it gives the gaps computed in
    /// SetSkillInfo.
    /// </summary>
    private float m_SkillDesItemDeltaLength = 24f;
    private Vector3 m_SkillDescriptionPanelOriginalPos;
    private Vector3 m_SkillDesItemStartPosition;
    /// <summary>
    /// Set by BuySkill, checked again in YesLearnNewSkill, and deducted then zeroed in
    /// BuySkillResponse. A second BuySkill call before the response arrives overwrites it.
    /// </summary>
    private int m_WaitBuySkillCost = 0;
    /// <summary>
    /// Index into Nirvana_Use. When it is past the end of that array, RefreshInfo shows
    /// PassiveSkill instead.
    /// </summary>
    private int m_NowSelectSkillIndex = 0;
    public int NowSelectSkillIndex
    {
        get { return m_NowSelectSkillIndex; }
        set { m_NowSelectSkillIndex = value; }
    }
    //-- 拿技能的，正在顯示的那一個方便打開技能後，直接可以更新
    private CSDatabase.SkillInfo m_NowShowingSkillInfo;



    /// <summary>
    /// Set in Awake. OnDestroy clears it only if it still points at this object.
    /// </summary>
    public static CSUIRoleAttribute instance
    {
        get;
        private set;
    }



    /// <summary>
    /// Captures the resting positions before any tween or layout moves these transforms, then hides
    /// the panel until BringPanel activates it.
    /// </summary>
    void Awake()
    {
        CSUIRoleAttribute.instance = this;

        m_NowSelectSkillIndex = 0;

        m_SkillDescriptionPanelOriginalPos = m_SkillDescriptionPanel.localPosition;
        m_OriginalPosition = m_contents.localPosition;
        // The template row is cloned for each skill attribute row. Its own position becomes the
        // first row's position, and the template itself stays hidden.
        m_SkillDesItemStartPosition = m_SkillDesItem.transform.localPosition;
        m_SkillDesItem.gameObject.SetActive(false);
        
        if (m_UIAttributeChangeItems != null)
        {
            for (int i = 0; i < m_UIAttributeChangeItems.Length; i++)
            {
                m_UIAttributeChangeItems[i].gameObject.SetActive(false);
            }
        }


        this.gameObject.SetActive(false);
    }

    void OnEnable()
    {
        // The handler is attached only while the object is enabled, so a buy response that arrives
        // while the panel is inactive is not handled here.
        BuySkillS2C.onRespond += BuySkillResponse;
    }

    void OnDisable()
    {
        BuySkillS2C.onRespond -= BuySkillResponse;
    }

    void OnDestroy()
    {
        m_NowShowingSkillInfo = null;

        if (m_SkillDesItems != null)
        {
            m_SkillDesItems.Clear();
            m_SkillDesItems = null;
        }

        // The check keeps a destroyed older panel from clearing an instance that a newer panel has
        // already registered.
        if (CSUIRoleAttribute.instance == this)
        {
            CSUIRoleAttribute.instance = null;
        }
    }



    /// <summary>
    /// Start runs on the first frame the object is active. It resets the static buy flag and fills
    /// every label once.
    /// </summary>
    void Start()
    {
        ms_HaveDoSkillAction = false;
        RefreshInfo();
    }



    /// <summary>
    /// Activates the panel, then slides the requested block in from m_DropDistance to the left over
    /// 0.3 seconds along a linear path. Asking for the block that is already shown only reactivates
    /// the object and plays no tween.
    /// </summary>
    public void BringPanel(ShowType showtype = ShowType.BASE_INFO)
    {
        this.gameObject.SetActive(true);

        if (showtype == m_NowShowType) return;
        // Slides the currently shown block out. On the first open m_NowShowType is NONE, so
        // nothing moves.
        DropPanel();

        var originalpos = m_OriginalPosition;


        switch (showtype)
        {
        case ShowType.BASE_INFO:
            // The start position is set before the tween so that the block travels from the hidden
            // spot to m_OriginalPosition.
            m_contents.localPosition = new Vector3(originalpos.x - m_DropDistance, originalpos.y, originalpos.z);
            HOTween.To(m_contents, 0.3f, new TweenParms().Prop("localPosition", m_OriginalPosition)
                                                .Ease(EaseType.Linear)
                                                .AutoKill(true));
            break;
        case ShowType.SKILL_INFO:
            m_contentsSkill.localPosition = new Vector3(originalpos.x - m_DropDistance, originalpos.y, originalpos.z);
            HOTween.To(m_contentsSkill, 0.3f, new TweenParms().Prop("localPosition", m_OriginalPosition)
                                                .Ease(EaseType.Linear)
                                                .OnComplete(() =>
                                                {
                                                    // After the skill block finishes sliding in, the
                                                    // description scroll view is shifted by Vector3.up.
                                                    m_SkillDescriptionScrollView.MoveRelative(Vector3.up);
                                                })
                                                .AutoKill(true));
            break;
        }

        // 第一次打開時所有都要動
        if (m_NowShowType == ShowType.NONE)
        {
            m_SkillIconContent.localPosition = new Vector3(originalpos.x - m_DropDistance, originalpos.y, originalpos.z);
            HOTween.To(m_SkillIconContent, 0.3f, new TweenParms().Prop("localPosition", m_OriginalPosition)
                                                .Ease(EaseType.Linear)
                                                .AutoKill(true));

            // On the first open, the block that was not requested is parked at the hidden offset,
            // so only the chosen block and the skill icons appear.
            switch (showtype)
            {
            case ShowType.BASE_INFO:
                m_contentsSkill.localPosition = new Vector3(originalpos.x - m_DropDistance, originalpos.y, originalpos.z);
                break;
            case ShowType.SKILL_INFO:
                m_contents.localPosition = new Vector3(originalpos.x - m_DropDistance, originalpos.y, originalpos.z);
                break;
            }
        }

        // Recorded last so that the DropPanel call above acted on the previous block.
        m_NowShowType = showtype;
    }

    /// <summary>
    /// Tweens the shown block m_DropDistance to the left of where it currently sits, not of
    /// m_OriginalPosition. It leaves m_NowShowType unchanged and does nothing when the type is
    /// NONE.
    /// </summary>
    public void DropPanel()
    {
        var originalpos = m_OriginalPosition;
        switch (m_NowShowType)
        {
        case ShowType.BASE_INFO:
            originalpos = m_contents.localPosition;
            HOTween.To(m_contents, 0.3f, new TweenParms().Prop("localPosition", new Vector3(originalpos.x - m_DropDistance, originalpos.y, originalpos.z))
                                                .Ease(EaseType.Linear)
                                                .AutoKill(true));
            break;
        case ShowType.SKILL_INFO:
            originalpos = m_contentsSkill.localPosition;
            HOTween.To(m_contentsSkill, 0.3f, new TweenParms().Prop("localPosition", new Vector3(originalpos.x - m_DropDistance, originalpos.y, originalpos.z))
                                                .Ease(EaseType.Linear)
                                                .AutoKill(true));
            break;
        }
    }

    /// <summary>
    /// Re-reads the shown skill from the database by id and redraws it. It does nothing when no
    /// skill is shown.
    /// </summary>
    public void RefreshSkillInfo()
    {
        if (m_NowShowingSkillInfo != null)
        {
            SetSkillInfo(m_NowShowingSkillInfo.m_id);
        }
    }

    /// <summary>
    /// Fills the name, level and skill section from CSDataCenter.m_PKRoleInfo, then the eight
    /// attribute rows. The name label is left untouched if the role id has no database entry. For
    /// example, with two Nirvana_Use entries and m_NowSelectSkillIndex 2, PassiveSkill is shown.
    /// </summary>
    public void RefreshInfo()
    {
        if (CSDataCenter.m_PKRoleInfo != null)
        {
            var roleInfo = CSDatabase.instance.GetRoleInfoById(CSDataCenter.m_PKRoleInfo.RoleID);
            if (roleInfo != null) m_roleName.text = roleInfo.m_name;
            m_roleLevel.text = string.Format(Localization.Get("LvText") + "{0}", CSDataCenter.m_PKRoleInfo.LV);

            if (m_NowSelectSkillIndex < CSDataCenter.m_PKRoleInfo.Nirvana_Use.Length)
            {
                SetSkillInfo(CSDataCenter.m_PKRoleInfo.Nirvana_Use[m_NowSelectSkillIndex]);
            }
            else
            {
                SetSkillInfo(CSDataCenter.m_PKRoleInfo.PassiveSkill);
            }
        }


        if (CSDataCenter.s_instance != null)
        {
            CSPropertyValue RolePropertyValue = CSDataCenter.GetRoleSelfPropertyValue();
            CSPropertyValue EquipPropertyValue = CSDataCenter.GetRoleEquipPropertyValue();

            // color1 (255,255,255) colors the base value and color2 (6,255,1) colors the equipment
            // bonus.
            string color1 = CSColor.GetBBCode(255, 255, 255);
            string color2 = CSColor.GetBBCode(6, 255, 1);

            int index = 0;
            // The sign of the equipment value decides whether PropertyValueToString adds a "+"
            // before the bonus.
            m_UIAttributeValueItems[index].m_PropertyValue.text = PropertyValueToString(EquipPropertyValue.Jab >= 0, RolePropertyValue.Jab, EquipPropertyValue.Jab, color1, color2);

            index++;
            m_UIAttributeValueItems[index].m_PropertyValue.text = PropertyValueToString(EquipPropertyValue.Hook >= 0, RolePropertyValue.Hook, EquipPropertyValue.Hook, color1, color2);

            index++;
            m_UIAttributeValueItems[index].m_PropertyValue.text = PropertyValueToString(EquipPropertyValue.Upper >= 0, RolePropertyValue.Upper, EquipPropertyValue.Upper, color1, color2);

            index++;
            m_UIAttributeValueItems[index].m_PropertyValue.text = PropertyValueToString(EquipPropertyValue.Vigor >= 0, RolePropertyValue.Vigor, EquipPropertyValue.Vigor, color1, color2);


            index++;
            m_UIAttributeValueItems[index].m_PropertyValue.text = PropertyValueToString(EquipPropertyValue.Spirit >= 0, RolePropertyValue.Spirit, EquipPropertyValue.Spirit, color1, color2);


            index++;
            // Each defense row also passes the summed role and equipment value to ShowIcon,
            // together with CSGlobalScript.s_StandardAttributeValue, and to ShowIconRange. The
            // label color is set to white before the text.
            m_UIAttributeValueItems[index].ShowIcon(CSDatabase.PropertyCode.Defense_Jab, RolePropertyValue.Defense_Jab + EquipPropertyValue.Defense_Jab, CSGlobalScript.s_StandardAttributeValue);
            m_UIAttributeValueItems[index].ShowIconRange(CSDatabase.PropertyCode.Defense_Jab, RolePropertyValue.Defense_Jab + EquipPropertyValue.Defense_Jab);
            m_UIAttributeValueItems[index].m_PropertyValue.color = Color.white;
            m_UIAttributeValueItems[index].m_PropertyValue.text = PropertyValueToString(EquipPropertyValue.Defense_Jab >= 0, RolePropertyValue.Defense_Jab, EquipPropertyValue.Defense_Jab, color1, color2);


            index++;
            m_UIAttributeValueItems[index].ShowIcon(CSDatabase.PropertyCode.Defense_Hook, RolePropertyValue.Defense_Hook + EquipPropertyValue.Defense_Hook, CSGlobalScript.s_StandardAttributeValue);
            m_UIAttributeValueItems[index].ShowIconRange(CSDatabase.PropertyCode.Defense_Hook, RolePropertyValue.Defense_Hook + EquipPropertyValue.Defense_Hook);
            m_UIAttributeValueItems[index].m_PropertyValue.color = Color.white;
            m_UIAttributeValueItems[index].m_PropertyValue.text = PropertyValueToString(EquipPropertyValue.Defense_Hook >= 0, RolePropertyValue.Defense_Hook, EquipPropertyValue.Defense_Hook, color1, color2);


            index++;
            m_UIAttributeValueItems[index].ShowIcon(CSDatabase.PropertyCode.Defense_Upper, RolePropertyValue.Defense_Upper + EquipPropertyValue.Defense_Upper, CSGlobalScript.s_StandardAttributeValue);
            m_UIAttributeValueItems[index].ShowIconRange(CSDatabase.PropertyCode.Defense_Upper, RolePropertyValue.Defense_Upper + EquipPropertyValue.Defense_Upper);
            m_UIAttributeValueItems[index].m_PropertyValue.color = Color.white;
            m_UIAttributeValueItems[index].m_PropertyValue.text = PropertyValueToString(EquipPropertyValue.Defense_Upper >= 0, RolePropertyValue.Defense_Upper, EquipPropertyValue.Defense_Upper, color1, color2);
        }
    }

    /// <summary>
    /// Builds "color1 base color2 bonus". The base is rounded to the nearest integer and the bonus
    /// is truncated toward zero by the int cast. For example, 12.6 and 3.9 give "13 +3", while 12.6
    /// and -2.7 take the non-add branch and give "13 -2", the minus coming from the number itself.
    /// </summary>
    private string PropertyValueToString(bool IsAdd, float value1, float value2, string color1, string color2)
    {
        string returnString;

        if (IsAdd)
        {
            returnString = string.Format("{2}{0} {3}+{1}", Mathf.RoundToInt(value1), (int)value2, color1, color2);
        }
        else
        {
            returnString = string.Format("{2}{0} {3}{1}", Mathf.RoundToInt(value1), (int)value2, color1, color2);
        }

        return returnString;
    }

    /// <summary>
    /// Equal ids hide every change item and return. Otherwise each equipment's property values are
    /// fetched with 0 as the second argument and truncated to int. Each change item gets its before
    /// and after values plus the value label of the attribute row at the same index.
    /// </summary>
    public void ShowTempEquipInfo(string beforeid, string afterid)
    {
        if (beforeid.Equals(afterid))
        {
            for (int i = 0; i < m_UIAttributeChangeItems.Length; i++)
            {
                m_UIAttributeChangeItems[i].gameObject.SetActive(false);
            }
            return;
        }

        CSPropertyValue BeforePropertyValue = CSDataCenter.GetEquipmentPropertyValue(beforeid, 0);
        CSPropertyValue AfterPropertyValue = CSDataCenter.GetEquipmentPropertyValue(afterid, 0);

        m_UIAttributeChangeItems[0].SetValue((int)BeforePropertyValue.Jab, (int)AfterPropertyValue.Jab, m_UIAttributeValueItems[0].m_PropertyValue);

        m_UIAttributeChangeItems[1].SetValue((int)BeforePropertyValue.Hook, (int)AfterPropertyValue.Hook, m_UIAttributeValueItems[1].m_PropertyValue);

        m_UIAttributeChangeItems[2].SetValue((int)BeforePropertyValue.Upper, (int)AfterPropertyValue.Upper, m_UIAttributeValueItems[2].m_PropertyValue);

        m_UIAttributeChangeItems[3].SetValue((int)BeforePropertyValue.Vigor, (int)AfterPropertyValue.Vigor, m_UIAttributeValueItems[3].m_PropertyValue);


        m_UIAttributeChangeItems[4].SetValue((int)BeforePropertyValue.Spirit, (int)AfterPropertyValue.Spirit, m_UIAttributeValueItems[4].m_PropertyValue);


        m_UIAttributeChangeItems[5].SetValue((int)BeforePropertyValue.Defense_Jab, (int)AfterPropertyValue.Defense_Jab, m_UIAttributeValueItems[5].m_PropertyValue);


        m_UIAttributeChangeItems[6].SetValue((int)BeforePropertyValue.Defense_Hook, (int)AfterPropertyValue.Defense_Hook, m_UIAttributeValueItems[6].m_PropertyValue);


        m_UIAttributeChangeItems[7].SetValue((int)BeforePropertyValue.Defense_Upper, (int)AfterPropertyValue.Defense_Upper, m_UIAttributeValueItems[7].m_PropertyValue);

    }

    /// <summary>
    /// Hides every change item. It does nothing if the array is unassigned.
    /// </summary>
    public void HideTempEquipInfo()
    {
        if (m_UIAttributeChangeItems != null)
        {
            for (int i = 0; i < m_UIAttributeChangeItems.Length; i++)
            {
                m_UIAttributeChangeItems[i].gameObject.SetActive(false);
            }
        }
    }

    // 還沒學到的技能顯示
    public void ShowNonLearnSkillInfo(CSUIInventoryItem item)
    {
        // A missing item or a missing baseInfo passes a null id to SetSkillInfo.
        if (item == null || item.baseInfo == null)
        {
            SetSkillInfo(null);
        }
        else
        {
            SetSkillInfo(item.baseInfo.m_id);
        }
    }

    /// <summary>
    /// Looks up the skill and toggles the description content. It fills either the buy information
    /// (not yet learned) or the strengthen information (learned), appends extra effects to the
    /// description, then lays out one row per levelable attribute. Finally it places the
    /// description under the last row, hides the unused pooled rows, remembers the skill and resets
    /// the scroll view.
    /// </summary>
    private void SetSkillInfo(string skillid)
    {
        var skillinfo = CSDatabase.instance.GetSkillInfoById(skillid);

        m_SkillDescriptionContent.SetActive((skillinfo != null));

        if (skillinfo != null)
        {
            m_SkillNameAndLevel.text = skillinfo.m_name;
            m_SkillDescription.text = "[FFFFFF]" + skillinfo.m_description + "[-]";

            // The shared SkillInfo object gets skilllv 1 further down while the rows are built,
            // and is restored at the end. This local copy keeps the real level for both checks.
            int skilllv = skillinfo.skilllv;

            if (skilllv < 1)
            {
                // 還沒學到就要顯示購買相關資訊
                m_StrongPanel.SetActive(false);
                m_BuyPanel.SetActive(true);
                // The cases are checked in order. A skill given by a role, or given with a passive
                // skill level, hides the buy panel. A hall road level below m_BuySkillLimitLv, or
                // the plain equip level limit, keeps the buy panel visible with a yellow or red
                // button sprite.
                var giveRoleId = CSDatabase.instance.GetGiveSkillRole(skillinfo.m_id);
                var givePassiveSkillLv = CSDatabase.instance.GetGivePassiveSkillLv(skillinfo.m_id);
                if (giveRoleId != null)
                {
                    m_UseLimitText.text = Localization.Get("PurchaseLimit");
                    // 贈送技能
                    string roleName = giveRoleId.m_name;
                    string giveSkill = Localization.Get("BuyRoleLearnSkill");
                    // The "##" in the localized text is replaced with the giving role's name.
                    giveSkill = giveSkill.Replace("##", roleName);
                    m_LimitLevel.text = giveSkill;
                    // 不能購買
                    m_BuyPanel.SetActive(false);
                }
                else if (givePassiveSkillLv != null)
                {
                    m_UseLimitText.text = Localization.Get("Use Req:");
                    // 角色等級
                    string givePassiveSkill = Localization.Get("Boxer LV:");
                    m_LimitLevel.text = givePassiveSkill + givePassiveSkillLv;
                    // 特殊處理顏色
                    m_BuyButtonBG.spriteName = "pillbutton_red";
                    // 不能購買
                    m_BuyPanel.SetActive(false);
                }
                else if (CSDataCenter.m_PKHallRoad.LV < skillinfo.m_BuySkillLimitLv)
                {
                    m_UseLimitText.text = Localization.Get("PurchaseLimit");
                    // 台道贈送技能
                    string roadLv = Localization.Get("LevelUp_HallRoad");
                    m_LimitLevel.text = roadLv + skillinfo.m_BuySkillLimitLv;
                    // 特殊處理顏色
                    m_BuyButtonBG.spriteName = "pillbutton_yellow";
                }
                else
                {
                    // 等級限制
                    m_UseLimitText.text = Localization.Get("Use Req:");
                    string needlv = Localization.Get("Boxer LV:");
                    m_LimitLevel.text = needlv + skillinfo.m_equipedLevelLimit;
                    // 只是使用者的等級不足....
                    m_BuyButtonBG.spriteName = "pillbutton_red";
                }

                // 總價用，但不該直接改寫結構
                int costsummary = 0;
                // 計算購買所需價格
                CSDatabase.LevelUpSkillCost costinfo = null;

                // The price is the sum of m_CoinRequire from the level-0 cost entry of each
                // levelable attribute. Attributes without an entry, or without a cost, add
                // nothing. For example, costs of 100 and 250 show 350. BuySkill repeats this same
                // sum to charge the price, so the two must stay in step.
                for (int i = 0; i < skillinfo.m_CanLevelUpSkillEffects.Count; i++)
                {
                    var canlevelupattr = CSDatabase.instance.GetCanLevelUpAttribute(skillinfo.m_id, skillinfo.m_CanLevelUpSkillEffects[i]);

                    if (canlevelupattr == null) continue;
                    // 計算升級所需
                    costinfo = CSDatabase.instance.GetSkillLevelCost(canlevelupattr.m_LevelUpModeCode, 0);//發現另一個問題，還沒學到都要是0，而不是提示的+1
                    if (costinfo != null)
                    {
                        costsummary += costinfo.m_CoinRequire;
                    }
                }

                m_BuyCost.text = costsummary.ToString();
                // This temporary level 1 is undone after the rows are built, further down, where
                // skilllv < 1.
                skillinfo.skilllv = 1;
            }
            else
            {
                // 等級限制
                m_UseLimitText.text = Localization.Get("Use Req:");
                string needlv = Localization.Get("Boxer LV:");
                m_LimitLevel.text = needlv + skillinfo.m_equipedLevelLimit;
                // Passive skills never show the strengthen panel, even once learned.
                m_StrongPanel.SetActive(skillinfo.m_SkillType != CSDatabase.SkillType.Passive);
                m_BuyPanel.SetActive(false);

                CSTutorialManager.Instance.DoTutorial();
            }

            
            // The "AdditionalEffect" heading is written once, before the first non-null effect,
            // and non-SkillEffect entries are skipped. In each effect text, "##" becomes the value
            // in green. HpLess effects, and Null-attribute effects of type 2 or 3, are scaled by
            // 100, so 0.15 prints as 15.
            int appendEffOffset = 0;
            for (int i = 0; i < skillinfo.m_appendEffect.Count; i++)
            {
                var effect = skillinfo.m_appendEffect[i] as CSDatabase.SkillEffect;
                if (effect == null) continue;
                // 這是在加描述，還有一些附加效果不展示
                if (appendEffOffset == 0) m_SkillDescription.text += "\n\n" + CSMessage.s_Color + Localization.Get("AdditionalEffect") + ":\n";

                string desc = effect.Description;
                float value = effect.m_value;
                if (effect.m_AttributeType == CSDatabase.SkillAttributeType.HpLess || (effect.m_AttributeType == CSDatabase.SkillAttributeType.Null && (effect.m_type == 2 || effect.m_type == 3)))
                {
                    value *= 100f;
                }
                desc = desc.Replace("##", " [00FF00]" + value.ToString() + "[-] ");
                m_SkillDescription.text += "\n" + desc + "[-]";
                appendEffOffset++;
            }





            // Rows come from m_SkillDesItems by position. The pool only grows, and a new clone is
            // made when offset reaches its count. Attributes with no levelable entry are skipped
            // without using up a row.
            int offset = 0;
            CSDatabase.SkillEffect btwinfo = null;
            // Set when HpLess is already in the list, so the extra HpLess row after the loop is
            // not added a second time.
            bool SpecialSkillExist = false;                                                //<<550生命較少的技能，優先，其他再排。

            for (int i = 0; i < skillinfo.m_CanLevelUpSkillEffects.Count; i++)
            {
                if (skillinfo.m_CanLevelUpSkillEffects[i] == CSDatabase.SkillAttributeType.HpLess)
                {
                    SpecialSkillExist = true;
                }
                    

                btwinfo = CSDatabase.instance.GetCanLevelUpAttribute(skillinfo.m_id, skillinfo.m_CanLevelUpSkillEffects[i]);

                if (btwinfo == null)
                    continue;

                CSUITrainingSuperSkillLearnItem item = null;

                if (offset < m_SkillDesItems.Count)
                {
                    item = m_SkillDesItems[offset];
                }
                else
                {
                    GameObject itemprefab = Instantiate(m_SkillDesItem.gameObject) as GameObject;
                    if (itemprefab == null) continue;

                    itemprefab.SetActive(true);
                    itemprefab.transform.parent = m_SkillDesItemParent;
                    itemprefab.transform.localScale = Vector3.one;

                    if (offset == 0)
                    {
                        itemprefab.transform.localPosition = m_SkillDesItemStartPosition;
                    }
                    else
                    {
                        float anchor_ypos = -5;
                        // Each later row sits 5 units plus the printed label height below the
                        // previous one: prev.y + (-5 + 24 - h) - 24. For example, a previous label
                        // 40 high puts this row 45 below it.
                        float ydistance = anchor_ypos + m_SkillDesItemDeltaLength - m_SkillDesItems[offset - 1].m_LearnName.printedSize.y;
                        itemprefab.transform.localPosition = Vector3.up * ydistance + m_SkillDesItems[offset - 1].transform.localPosition + Vector3.down * m_SkillDesItemDeltaLength;
                    }

                    item = itemprefab.GetComponent<CSUITrainingSuperSkillLearnItem>();
                    if (item == null)
                    {
                        Destroy(itemprefab);
                        continue;
                    }

                    m_SkillDesItems.Add(item);
                }


                // A pooled entry is used as it is here, so a null element in the pool is skipped.
                if (item == null) continue;


                item.gameObject.SetActive(true);

                // 根據是否主動攻擊類型（拳攻擊類型），來修正一下文字顯示框的大小
                if (btwinfo.m_AttributeType == CSDatabase.SkillAttributeType.Null && 
                    (skillinfo.m_fist == CSDatabase.FISTTYPE.JAB || skillinfo.m_fist == CSDatabase.FISTTYPE.HOOK || skillinfo.m_fist == CSDatabase.FISTTYPE.UPPER))
                {
                    // Null-attribute rows of JAB, HOOK and UPPER skills get a 225-wide label, and
                    // every other row gets 270. The width is set before SetData so the label's
                    // printed size reflects it.
                    item.m_LearnName.width = 225;        // 主動攻擊
                }
                else
                {
                    item.m_LearnName.width = 270;        // 被動技與連動加持狀況
                }


                item.SetData(skillinfo, btwinfo, "[FFFFFF]");

                // Placement uses the previous row's printedSize, which that row's SetData set
                // earlier in the loop, so data must be set before the next row is positioned. Row
                // 0 keeps its placement from when it was created.
                if (offset > 0)
                {
                    float anchor_ypos = -5;
                    float ydistance = anchor_ypos + m_SkillDesItemDeltaLength - m_SkillDesItems[offset - 1].m_LearnName.printedSize.y;
                    item.transform.localPosition = Vector3.up * ydistance + m_SkillDesItems[offset - 1].transform.localPosition + Vector3.down * m_SkillDesItemDeltaLength;
                }

                if (item.m_AttributeIcon != null)
                {
                    item.m_AttributeIcon.transform.localPosition = item.m_AttributeIcon.transform.localPosition + Vector3.down * 10f;
                } 

                // offset counts the rows filled so far. It is the index of the next row and, after
                // the loop, the number of visible rows.
                offset++;
            }


            
            //<<46、<<50讓<550生命較少技能，排到底，保證顯示在其他屬性下面
            if (!SpecialSkillExist && skillinfo.m_SkillType != CSDatabase.SkillType.Passive)
            {
                // For non-passive skills whose list lacks HpLess, an HpLess row is still added if
                // the database has one. It is added after the loop so it lands below every other
                // row.
                btwinfo = CSDatabase.instance.GetCanLevelUpAttribute(skillinfo.m_id, CSDatabase.SkillAttributeType.HpLess);

                if (btwinfo != null)
                {
                    CSUITrainingSuperSkillLearnItem item = null;

                    if (offset < m_SkillDesItems.Count)
                    {
                        item = m_SkillDesItems[offset];
                    }
                    else
                    {

                        GameObject itemprefab = Instantiate(m_SkillDesItem.gameObject) as GameObject;



                        itemprefab.SetActive(true);
                        itemprefab.transform.parent = m_SkillDesItemParent;
                        itemprefab.transform.localScale = Vector3.one;

                        if (offset == 0)
                        {
                            itemprefab.transform.localPosition = m_SkillDesItemStartPosition;
                        }
                        else
                        {
                            float anchor_ypos = -5;
                            float ydistance = anchor_ypos + m_SkillDesItemDeltaLength - m_SkillDesItems[offset - 1].m_LearnName.printedSize.y;
                            itemprefab.transform.localPosition = Vector3.up * ydistance + m_SkillDesItems[offset - 1].transform.localPosition + Vector3.down * m_SkillDesItemDeltaLength;
                        }

                        item = itemprefab.GetComponent<CSUITrainingSuperSkillLearnItem>();

                        m_SkillDesItems.Add(item);
                    }



                    // The rest of this row is filled and positioned exactly like the rows in the
                    // loop above.
                    item.gameObject.SetActive(true);

                    // 根據是否主動攻擊類型（拳攻擊類型），來修正一下文字顯示框的大小
                    if (btwinfo.m_AttributeType == CSDatabase.SkillAttributeType.Null &&
                        (skillinfo.m_fist == CSDatabase.FISTTYPE.JAB || skillinfo.m_fist == CSDatabase.FISTTYPE.HOOK || skillinfo.m_fist == CSDatabase.FISTTYPE.UPPER))
                    {
                        item.m_LearnName.width = 225;
                    }
                    else
                    {
                        item.m_LearnName.width = 270;
                    }
                    item.SetData(skillinfo, btwinfo, "[FFFFFF]");


                    if (offset > 0)
                    {
                        float anchor_ypos = -5;
                        float ydistance = anchor_ypos + m_SkillDesItemDeltaLength - m_SkillDesItems[offset - 1].m_LearnName.printedSize.y;
                        item.transform.localPosition = Vector3.up * ydistance + m_SkillDesItems[offset - 1].transform.localPosition + Vector3.down * m_SkillDesItemDeltaLength;
                    }

                    if (item.m_AttributeIcon != null)
                    {
                        item.m_AttributeIcon.transform.localPosition = item.m_AttributeIcon.transform.localPosition + Vector3.down * 10f;
                    }

                    offset++;
                }
            }

            // Without rows, the description sits 127 to the left of the first row's start. With
            // rows, it goes x -127 relative to the last row and last.y + 24 - h - 48 down. For
            // example, a last label 40 high puts the description 64 below that row.
            if (offset == 0)
            {
                m_SkillDescription.transform.localPosition = m_SkillDesItemStartPosition + Vector3.left * 127f;
            }
            else
            {
                // <<調整5: 技能完美值 
                float anchor_ypos = m_SkillDesItemDeltaLength - m_SkillDesItems[offset - 1].m_LearnName.printedSize.y;
                m_SkillDescription.transform.localPosition = new Vector3(-127f, anchor_ypos) + m_SkillDesItems[offset - 1].transform.localPosition + Vector3.down * m_SkillDesItemDeltaLength * 2;
            }

            // Rows past offset are hidden rather than destroyed, so a later call can reuse them.
            for (int i = offset; i < m_SkillDesItems.Count; i++)
            {
                m_SkillDesItems[i].gameObject.SetActive(false);
            }

            if (skilllv < 1)
            {
                skillinfo.skilllv = skilllv;
            }
        }
        else
        {
            // With no skill found, the labels are blanked and both the buy and strengthen panels
            // are hidden.
            m_SkillNameAndLevel.text = string.Empty;
            m_LimitLevel.text = string.Empty;
            m_SkillDescription.text = string.Empty;
            m_BuyPanel.SetActive(false);
            m_StrongPanel.SetActive(false);
        }

        // Stored even when null, which makes BuySkill and StrongSkill return early.
        m_NowShowingSkillInfo = skillinfo;

        float yoffset = m_BaseLimitOtherLengthWithButton;
        m_SkillDescriptionPanel.localPosition = new Vector3(m_SkillDescriptionPanelOriginalPos.x, m_SkillDescriptionPanelOriginalPos.y + yoffset);
        // The description panel goes back to its base position and the scroll view is reset to fit
        // the new content.
        m_SkillDescriptionScrollView.ResetPosition();
    }

    #region 購買
    /// <summary>
    /// 購買技能
    /// </summary>
    public void BuySkill()
    {
        // Does nothing for a missing or already learned skill. In that case it also ends the
        // TrainSkill tutorial when that tutorial is running.
        if (m_NowShowingSkillInfo == null || m_NowShowingSkillInfo.skilllv > 0)
        {
			if (CSTutorialManager.Instance.IsInTutorial () && CSTutorialManager.Instance.GetNowTutorialType () == TutorialType.TrainSkill)
			{
				CSTutorialManager.Instance.TutorialEnd (true);
			}
            return;
        }

        // Repeats the hall road level limit that SetSkillInfo displays, because the buy button
        // stays reachable in that case.
        if (CSDataCenter.m_PKHallRoad.LV < m_NowShowingSkillInfo.m_BuySkillLimitLv)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("BoxHallLvReqNotEnoughCanNotBuy"), 3f);
            return;
        }

        // The same price sum as in SetSkillInfo. It is kept in m_WaitBuySkillCost so that the
        // confirmation, the recheck and the deduction all use one value.
        m_WaitBuySkillCost = 0;
        // 計算購買所需價格
        CSDatabase.LevelUpSkillCost costinfo = null;
        for (int i = 0; i < m_NowShowingSkillInfo.m_CanLevelUpSkillEffects.Count; i++)
        {
            var canlevelupattr = CSDatabase.instance.GetCanLevelUpAttribute(m_NowShowingSkillInfo.m_id, m_NowShowingSkillInfo.m_CanLevelUpSkillEffects[i]);

            if (canlevelupattr == null) continue;
            // 計算升級所需
            costinfo = CSDatabase.instance.GetSkillLevelCost(canlevelupattr.m_LevelUpModeCode, 0);  //發現問題，還沒學到都要是0，而不是提示的+1
            if (costinfo != null)
            {
                m_WaitBuySkillCost += costinfo.m_CoinRequire;
            }
        }

        if (CSDataCenter.m_PKHallRoad.Coin_General < m_WaitBuySkillCost)
        {
			if (CSTutorialManager.Instance.IsInTutorial () && CSTutorialManager.Instance.GetNowTutorialType () == TutorialType.TrainSkill)
			{
				CSTutorialManager.Instance.TutorialEnd (true);
			}
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Not Enough Money"), 3f);
            return;
        }

        // The localized text's "##" becomes the colored price, the skill name is appended in
        // color, and the whole message is wrapped in white.
        string notice = Localization.Get("LearnNewSkill") + CSMessage.s_Color + m_NowShowingSkillInfo.m_name + "[-]";
        notice = notice.Replace("##", CSMessage.s_Color + m_WaitBuySkillCost.ToString() + "[-]");
        notice = "[FFFFFF]" + notice + "[-]";
        // Nothing is sent yet; YesLearnNewSkill runs only if the player confirms.
        CSMessageChoose.s_instance.OnMessageDisplay(notice, YesLearnNewSkill);

        CSTutorialManager.Instance.Click(float.MaxValue);
        CSTutorialManager.Instance.DoTutorial();


    }

    /// <summary>
    /// Rechecks the coins at confirmation time, shows the wait-for-server message and sends the
    /// request. Without a connection, a table holding the skill id and res 0 is passed to Send;
    /// with one, null is passed.
    /// </summary>
    private void YesLearnNewSkill()
    {
        if (CSDataCenter.m_PKHallRoad.Coin_General < m_WaitBuySkillCost)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Not Enough Money"), 3f);
			CSTutorialManager.Instance.TutorialEnd (true);
            return;
        }

		CSTutorialManager.Instance.Click (float.MaxValue);
		CSTutorialManager.Instance.TutorialEnd (false);

        // 等待伺服器回應
        CSMessageWaitServer.s_instance.SetVisible(true);

        // 離線時的模擬回應資料
        Hashtable unitydata = null;
		if (!CSNetworkManager.s_NowNetwork.m_Connection)
        {
            unitydata = new Hashtable();
            unitydata.Add("id", m_NowShowingSkillInfo.m_id);
            unitydata.Add("res", 0);
        }
        BuySkillC2S.Send(m_NowShowingSkillInfo.m_id, unitydata);
    }
    #endregion

    /// <summary>
    /// Cleared in Start and set to true by each successful skill purchase in BuySkillResponse.
    /// </summary>
    public static bool ms_HaveDoSkillAction = false;
    /// <summary>
    /// 強化技能
    /// </summary>
    public void StrongSkill()
    {
        // Acts only on a learned skill. It toggles the learn panel, showing it for this skill or
        // dropping it when it is already open.
        if (m_NowShowingSkillInfo == null || m_NowShowingSkillInfo.skilllv < 1) return;
        CSTutorialManager.Instance.Click(float.MaxValue);


        if (!CSUITrainingSuperSkillLearnPanel.isShow)
        {
            CSUITrainingSuperSkillLearnPanel.Show(m_NowShowingSkillInfo);
        }
        else
        {
            CSUITrainingSuperSkillLearnPanel.instance.DropPanel();
        }
    }


    /// <summary>
    /// The wait message is hidden first, whatever the outcome. Known error codes show the localized
    /// "BuySkill_" plus code text, any other code shows the raw number, and failure ends the
    /// tutorial.
    /// </summary>
    private void BuySkillResponse(int error)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);
        if (error != 0)        //0為成功，1002有一個以上技能、1003技能不存在、1015金錢不足、1019還不到學習條件
        {
            if (error == 1002 || error == 1003 || error == 1015 || error == 1019)
            {
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("BuySkill_" + error), 3f);
            }
            else
            {
                CSMessageDisplay.s_instance.OnMessageDisplay("錯誤代碼[" + error + "]", 3f);
            }
            CSTutorialManager.Instance.TutorialEnd(true);
            return;
        }
        if (CSTutorialManager.Instance != null) CSTutorialManager.Instance.TutorialEndOther(TutorialType.TrainSkill);
        CSDataCenter.s_instance.AddRoleInteractiveData(CSRoleInteractiveType.LearnSkill, 1, CSRoleInteractiveLoc.Null);
        ms_HaveDoSkillAction = true;
        // The deduction uses the price BuySkill stored. It is shown as a jump-out number and then
        // cleared.
        CSDataCenter.m_PKHallRoad.Coin_General -= this.m_WaitBuySkillCost;
        // 時髦數字
        CSUIJumpOutNumberPanel.ShowGeneralCoin(-this.m_WaitBuySkillCost);
        this.m_WaitBuySkillCost = 0;

        // The skill and all of its levelable attributes are marked level 1 locally, before the
        // player's additional skill levels are reset and the inventory refreshes.
        this.m_NowShowingSkillInfo.skilllv = 1;
        //-- 設置可以學習的所有屬性為lv1
        for (int i = 0; i < this.m_NowShowingSkillInfo.m_CanLevelUpSkillEffects.Count; i++)
        {
            var canlevelupattr = CSDatabase.instance.GetCanLevelUpAttribute(this.m_NowShowingSkillInfo.m_id, this.m_NowShowingSkillInfo.m_CanLevelUpSkillEffects[i]);
            if (canlevelupattr != null)
            {
                canlevelupattr.Lv = 1;
            }
        }

        CSCharManager.instance.m_CSCharControl[(int)ROLE_TYPE.PLAYER].m_RoleInfoAddition.ResetAdditionalSkillLevelToOwnSkills();

        if (CSUIInventory.instance != null)
        {
            CSUIInventory.instance.RefreshSkillInfoAfterBuy();
        }

        // Redrawing with skilllv now at 1 takes the learned branch: the buy panel is hidden and
        // the strengthen panel shows for non-passive skills.
        SetSkillInfo(m_NowShowingSkillInfo.m_id);
    }

    /// <summary>
    /// 透過指導員設置，技能鈕是否顯示
    /// </summary>
    /// <param name="IsActive"></param>
    public void SetSkillButtonActive(bool IsActive) 
    {
        m_SkillButton.SetActive(IsActive);
    }
}
