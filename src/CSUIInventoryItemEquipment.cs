/*
 * Shows one equipment record in the inventory and lets the player preview, equip, inspect and
 * change it. Init stores the category and record and calls Refresh. Refresh casts the record to
 * InventoryInfo and redraws the row from that record and the live role data in
 * CSDataCenter.m_PKRoleInfo: name, icon, stars, frame, level requirement, equipped marker, prompt
 * icon and plug count. CanSelect builds a preview body with the item worn, while Select writes the
 * item into the live role's equip slot and rebuilds the body. Refresh, TestShow and Select use the
 * same slot numbers: Hair 0, Bikini 1, Gloves 2, Waist 3, Shoes 4, Accessory 5.
 */
using UnityEngine;

public class CSUIInventoryItemEquipment : CSUIInventoryItem
{
    [SerializeField]
    protected CSItemObject m_ItemObject;

    [SerializeField]
    protected CSButtonSoftScript    m_SoftScript;

    [SerializeField]
    protected UISprite              m_SoftIcon;

    /// <summary>
    /// Selection highlight. Init and Unselect hide it, and OnItemClick shows it.
    /// </summary>
    public GameObject m_Selected;
    /// <summary>
    /// Holds the change-equipment button. CanSelect shows it for owned items and sets
    /// m_ChangeButtonBG to yellow or red depending on whether the level requirement is met.
    /// </summary>
    public GameObject m_ChangePanel;
    public UISprite m_ChangeButtonBG;
    public UILabel m_ChangeText;

    /// <summary>
    /// True until the end of the first Refresh. PromptIcon checks it, so the prompt animation is
    /// not started during the first Refresh, only on later ones.
    /// </summary>
    private bool m_IsFirstTimeEnter = true;

    /// <summary>
    /// Clears the highlight, change panel and plug badge, stores the category and record, then
    /// redraws. The return value is the equipped marker's state as Refresh left it: true only when
    /// the role's slot for this category holds this item's id.
    /// </summary>
    public override bool Init(CSUICategory.CategoryType type, CSDatabase.BaseInfo info)
    {
        if(m_Selected != null)
            m_Selected.SetActive(false);

        if (m_ChangePanel != null)
            m_ChangePanel.SetActive(false);

        if (m_plugBuff != null)
            m_plugBuff.gameObject.SetActive(false);

        m_categoryType = type;
        m_baseInfo = info;

        m_level.color = Color.white;
        this.Refresh();
        return m_equiped.activeSelf;
    }

    public override void Refresh()
    {
        // The cast assumes Init was given an InventoryInfo; any other BaseInfo record throws here.
        CSDatabase.InventoryInfo invInfo = (CSDatabase.InventoryInfo)m_baseInfo;
        
        //-------------------------------物品道具显示---------------------------------------
        m_ItemObject.SetData(invInfo.m_id, 0, null, null, false, false, true);
        //------------------------物品名显示---------------------------------
        m_name.text = invInfo.m_name;
        //---------------------图标显示-------------------------------------      
        CSCommonFunctionScript.SetSpriteIconAuto(m_icon, invInfo.m_icon);
        //-----------------碎片数量所需与碎片最大星等----------------------
        CSDatabase.FragmentInfo fragmentInfo = CSDatabase.instance.GetFragmentInfoById(invInfo.m_CombineFrom);

        // The fragment is looked up through the record's m_CombineFrom id. When no fragment is
        // found, every star is hidden below.
        m_ItemObject.SetItemAmountText(fragmentInfo);

        if (fragmentInfo != null)
        {
            // Sets how many stars are visible. For example, with five star sprites and m_starMaxLv
            // 3, three empty stars are shown and two are hidden. The fill loop further down only
            // changes sprite names, so hidden stars stay hidden.
            for( int i = 0; i < m_stars.Length; ++i)
            {
                m_stars[i].spriteName = "star_icon_em";
                if (i < fragmentInfo.m_starMaxLv)
                {
                    m_stars[i].gameObject.SetActive(true);
                }
                else
                {
                    m_stars[i].gameObject.SetActive(false);
                }
            }
        }
        else 
        {
            for( int i = 0; i < m_stars.Length; ++i)
            {
                m_stars[i].gameObject.SetActive(false);
            }
        }
        
        int effectLev;  //特效等级,0代表白色，1代表蓝色，以此类推
        int lv;         //计算星等显示的临时变量
        // Owned items use their quality for the frame and their current star level. Unowned items
        // get a black icon, frame level 0 and their initial star level.
        if (invInfo.m_currentOwn)
        {
            m_icon.color = Color.white;
            effectLev = invInfo.Quality;

            lv = invInfo.m_lv;
        }
        else
        {
            m_icon.color = Color.black;
            effectLev = 0;

            lv = invInfo.m_initLv;
        }
        
        // The border and the optional frame get the same frame name for the chosen effect level.
        m_border.spriteName = CSDatabase.instance.GetFrameName(effectLev, invInfo);
        if (m_frame != null)
        {
            m_frame.spriteName = CSDatabase.instance.GetFrameName(effectLev, invInfo);
        }

        // Fills the first lv stars. For example, lv 2 fills stars 0 and 1 and leaves the rest
        // empty.
        for( int i = 0; i < m_stars.Length; ++i)
        {
			if (i < lv)
            {
				m_stars[i].spriteName = "star_icon02";
            }
            else
            {
                m_stars[i].spriteName = "star_icon_em";
            }
        }

        // NoLvReq is true when the role's level is below the requirement, and it selects which of
        // the two colour codes is used. The format string places the colour first, then the
        // localized label, then the number. For example, a requirement of 10 renders as colour
        // code, label, "10".
        bool NoLvReq = CSDataCenter.m_PKRoleInfo.LV < invInfo.m_equippedLevel;
        string color = NoLvReq ? CSColor.GetBBCode(255, 60, 153) : CSColor.GetBBCode(200, 60, 0);
        
        string EquipedLevel = Localization.Get("Boxer LV Req:");
        m_level.text = string.Format("{1}{2}{0}", invInfo.m_equippedLevel, color, EquipedLevel);

        // Maps the row's category to the role's equip slot. Any category not listed here falls
        // back to slot 0.
        int i_equip = 0;
        switch (this.m_categoryType)
        {
        case CSUICategory.CategoryType.Hair:
            i_equip = 0;
            break;
        case CSUICategory.CategoryType.Bikini:
            i_equip = 1;
            break;
        case CSUICategory.CategoryType.Gloves:
            i_equip = 2;
            break;
        case CSUICategory.CategoryType.Shoes:
            i_equip = 4;
            break;
        case CSUICategory.CategoryType.Waist:
            i_equip = 3;
            break;
        case CSUICategory.CategoryType.Accessory:
            i_equip = 5;
            break;
        }

        // The item counts as equipped only when the slot holds exactly its id. An empty slot or a
        // different id gives the plain bar and hides the marker.
        if (string.IsNullOrEmpty(CSDataCenter.m_PKRoleInfo.EquipIn[i_equip]) || CSDataCenter.m_PKRoleInfo.EquipIn[i_equip].Equals(invInfo.m_id) == false)
        {
            m_background.color = Color.white;
            m_background.spriteName = "act_bar";

            if (m_equiped != null)
                m_equiped.SetActive(false);
        }
        else
        {
            m_background.color = Color.white;
            m_background.spriteName = "act_bar_y";

            if (m_equiped != null)
                m_equiped.SetActive(true);
        }

        // Runs after the equipped marker is set, because CheckPromptIcon reads
        // m_equiped.activeSelf.
        PromptIcon(CheckPromptIcon(invInfo));
        m_IsFirstTimeEnter = false;

        // Runs last because the plug badge also depends on the equipped marker set above.
        SetPlugBuffCount();
    }

    /// <summary>
    /// Returns true at the first check that passes, in this order: quality can rise and is not
    /// already at maximum; star can rise; a blueprint combine is possible. The star-up branch also
    /// hides m_CanCombineOrUpgrade when the item is not equipped, so calling this check changes the
    /// row.
    /// </summary>
    private bool CheckPromptIcon(CSDatabase.InventoryInfo inventoryInfo)
    {
        //检测可升品(条件：可升品 and 不是最高品质)
        bool CanPromotion = CSDatabase.instance.CheckQualityUp(inventoryInfo);
        if (CanPromotion)  CanPromotion = !CSDatabase.instance.CheckQualityIsMax(inventoryInfo);  
        
        if (CanPromotion)
            return true;

        //检测可升星
        if (CSDatabase.instance.CheckStarUp(inventoryInfo))
        {
            if(!m_equiped.activeSelf 
               && m_CanCombineOrUpgrade != null)
                m_CanCombineOrUpgrade.SetActive(false);
            return true;
                }

        //可用蓝图提升装备属性(条件：拥有此装备，材料足够)
        if (CSDatabase.instance.CheckCombineBlueprintEquip(inventoryInfo))
            return true;

        return false;
    }

    /// <summary>
    /// Does nothing when m_SoftScript is unassigned. When enabled, it switches the optional icon to
    /// the "Exclmark" sprite and starts the animation, except during the first Refresh. When
    /// disabled, it switches to "index_icon" and stops the animation.
    /// </summary>
    void PromptIcon(bool enable)
    {
        if (m_SoftScript != null)
        {
            if (enable)
            {
                if (m_SoftIcon != null)
                {
                    m_SoftIcon.spriteName = "Exclmark";
                }

                if (!m_IsFirstTimeEnter)
                {
                    m_SoftScript.enabled = true;
                    m_SoftScript.SoftStart();
                }
            }
            else
            {
                if (m_SoftIcon != null)
                {
                    m_SoftIcon.spriteName = "index_icon";
                }

                m_SoftScript.enabled = false ;
                m_SoftScript.StopSoft();
            }
        }
    }

    /// <summary>
    /// Copies face, skin, breast and all six equip slots from the live role into a new packet. It
    /// then overwrites the slot matching this item's type and requests a preview body. Every
    /// SetEquipIn call here targets the new packet, not m_PKRoleInfo.
    /// </summary>
    void TestShow()
    {
        PacketRoleInfo roleinfo = new PacketRoleInfo();
        roleinfo.BodyFaceId = CSDataCenter.m_PKRoleInfo.BodyFaceId;
        roleinfo.BodySkinId = CSDataCenter.m_PKRoleInfo.BodySkinId;
        roleinfo.BodyBreastId = CSDataCenter.m_PKRoleInfo.BodyBreastId;

        roleinfo.SetEquipIn(1, CSDataCenter.m_PKRoleInfo.EquipIn[1]);
        roleinfo.SetEquipIn(2, CSDataCenter.m_PKRoleInfo.EquipIn[2]);
        roleinfo.SetEquipIn(0, CSDataCenter.m_PKRoleInfo.EquipIn[0]);
        roleinfo.SetEquipIn(4, CSDataCenter.m_PKRoleInfo.EquipIn[4]);
        roleinfo.SetEquipIn(3, CSDataCenter.m_PKRoleInfo.EquipIn[3]);
        roleinfo.SetEquipIn(5, CSDataCenter.m_PKRoleInfo.EquipIn[5]);

        CSDatabase.InventoryInfo invInfo = (CSDatabase.InventoryInfo)m_baseInfo;
        switch (invInfo.m_type)
        {
            case CSDatabase.InventoryType.Bikini:
                roleinfo.SetEquipIn(1, invInfo.m_id);
                break;
            case CSDatabase.InventoryType.Gloves:
                roleinfo.SetEquipIn(2, invInfo.m_id);
                break;
            case CSDatabase.InventoryType.Hair:
                roleinfo.SetEquipIn(0, invInfo.m_id);
                break;
            case CSDatabase.InventoryType.Shoes:
                roleinfo.SetEquipIn(4, invInfo.m_id);
                break;
            case CSDatabase.InventoryType.Waist:
                roleinfo.SetEquipIn(3, invInfo.m_id);
                break;
            case CSDatabase.InventoryType.Accessory:
                roleinfo.SetEquipIn(5, invInfo.m_id);
                break;
        }

        CSCharManager.instance.CreatePlayerTestShowBody(roleinfo);
    }

    /// <summary>
    /// Always builds the preview first. An unowned item hides the change panel and returns false.
    /// An owned item whose requirement exceeds the role level shows a yellow button and returns
    /// false; for example, requirement 20 at level 15. Otherwise it shows a red button and returns
    /// true, so an equal level passes.
    /// </summary>
    public override bool CanSelect()
    {
        CSDatabase.InventoryInfo invInfo = (CSDatabase.InventoryInfo)m_baseInfo;
        TestShow();

        if (invInfo.m_currentOwn == false)
        {
            m_ChangePanel.SetActive(false);
            return false;
        }

        m_ChangeText.text = Localization.Get("ChangeEquip");
        if (invInfo.m_equippedLevel > CSDataCenter.m_PKRoleInfo.LV)
        {
            m_ChangePanel.SetActive(true);
            m_ChangeButtonBG.spriteName = "pillbutton_yellow";
            return false;
        }
        else
        {
            m_ChangePanel.SetActive(true);
            m_ChangeButtonBG.spriteName = "pillbutton_red";
            return true;
        }
    }

    /// <summary>
    /// Writes the id into the live role's slot for this item's type; types not listed leave the
    /// role unchanged. It then rebuilds the body. When CreatePlayerBody invokes the callback, the
    /// callback refreshes the attribute and equipped panels, marks this row as equipped and updates
    /// the plug badge.
    /// </summary>
    public override void Select()
    {
        CSDatabase.InventoryInfo invInfo = (CSDatabase.InventoryInfo)m_baseInfo;
        switch (invInfo.m_type)
        {
            case CSDatabase.InventoryType.Bikini:
                CSDataCenter.m_PKRoleInfo.SetEquipIn(1, invInfo.m_id);
                break;
            case CSDatabase.InventoryType.Gloves:
                CSDataCenter.m_PKRoleInfo.SetEquipIn(2, invInfo.m_id);
                break;
            case CSDatabase.InventoryType.Hair:
                CSDataCenter.m_PKRoleInfo.SetEquipIn(0, invInfo.m_id);
                break;
            case CSDatabase.InventoryType.Shoes:
                CSDataCenter.m_PKRoleInfo.SetEquipIn(4, invInfo.m_id);
                break;
            case CSDatabase.InventoryType.Waist:
                CSDataCenter.m_PKRoleInfo.SetEquipIn(3, invInfo.m_id); ;
                break;
            case CSDatabase.InventoryType.Accessory:
                CSDataCenter.m_PKRoleInfo.SetEquipIn(5, invInfo.m_id);
                break;
        }

        System.Action callBack = () => 
        {
            CSUIRoleAttribute.instance.RefreshInfo();
            CSUIRoleEquiped.instance.RefreshInfo();

            m_background.color = Color.white;
            m_background.spriteName = "act_bar_y";

            if (m_equiped != null)
            {
                m_equiped.SetActive(true);
                SetPlugBuffCount();
            }
        };
        CSCharManager.instance.CreatePlayerBody(CSDataCenter.m_PKRoleInfo, callBack);
    }

    /// <summary>
    /// Hides the highlight and change panel. When the combine marker exists, it may also hide that
    /// marker based on star progress and fragment stock.
    /// </summary>
    public override void Unselect()
    {
        if (m_Selected != null)
            m_Selected.SetActive(false);

        if (m_ChangePanel != null)
            m_ChangePanel.SetActive(false);

        if (m_CanCombineOrUpgrade != null)
        {
            CSDatabase.InventoryInfo invInfo = (CSDatabase.InventoryInfo)m_baseInfo;
            if (m_baseInfo == null)
                return;

            //升星置灰赋值
            if (invInfo.m_lv < CSGlobalScript.s_MaxStarCount)
            {
                CSDatabase.FragmentInfo nextStarInfo = CSDatabase.instance.GetFragmentInfoById(invInfo.m_CombineFrom);
                // With no fragment record, the marker is left as it is.
                if (nextStarInfo == null) 
                    return;

                int amountRequire = 1;
                if (invInfo.m_currentOwn)
                {
                    int starLevel = invInfo.m_lv;
                    if (starLevel >= CSGlobalScript.s_MaxStarCount)
                        starLevel = CSGlobalScript.s_MaxStarCount - 1;
                    amountRequire = nextStarInfo.m_condition[starLevel];
                }
                else
                    amountRequire = nextStarInfo.m_condition[0];

                if(nextStarInfo.Amount > amountRequire)
                    m_CanCombineOrUpgrade.SetActive(false);
            }
            else
            {
                m_CanCombineOrUpgrade.SetActive(false);
            }
        }
    }


    /// <summary>
    /// Rejects unowned or under-level items with a popup and returns without changing anything.
    /// Otherwise it passes this row to the inventory's ChangeEquipItem and then advances and ends
    /// the current tutorial step.
    /// </summary>
    public void OnChangeEquipClick()
    {

        CSDatabase.InventoryInfo invInfo = (CSDatabase.InventoryInfo)m_baseInfo;
		
		if (invInfo.m_currentOwn == false)
		{
            string notOwner = Localization.Get("EquipNotOwner");
            string content = "[FF5699]" + invInfo.m_name + "\n[FFFFFF]" + notOwner;
            CSMessageClick.s_instance.OnMessageDisplay(content, null);
            return;
		}

		if (invInfo.m_equippedLevel > CSDataCenter.m_PKRoleInfo.LV)
        {
            string noLevelInUse = Localization.Get("EquipNotEnoughLv");
            string content = noLevelInUse + "\n[FF5699]" + invInfo.m_name;
            CSMessageClick.s_instance.OnMessageDisplay(content, null);
			return;
		}
        CSUIInventory.instance.ChangeEquipItem(this);

        CSTutorialManager.Instance.Click();
        CSTutorialManager.Instance.DoTutorial();
        CSTutorialManager.Instance.TutorialEnd(false);
	}

    /// <summary>
    /// Lets the inventory switch its selected row first. Afterwards, an already equipped item has
    /// its change panel hidden, the highlight is shown, and the tutorial is advanced.
    /// </summary>
    public void OnItemClick()
    {
        CSUIInventory.instance.ChangeSelectedItem(this);
        if(m_equiped.activeSelf) m_ChangePanel.SetActive(false);
        m_Selected.SetActive(true);

        CSTutorialManager.Instance.Click();
        CSTutorialManager.Instance.DoTutorial();
    }

    public void OnHintsClick()
    {
        CSTutorialManager.Instance.Click();
        CSUIEquipInfoPanel.Show((CSDatabase.InventoryInfo)m_baseInfo);
    }

    /// <summary>
    /// The badge shows "+N" for the number of buff slots, for example "+2" for two slots. It is
    /// visible only when there is at least one slot and the item is not equipped. Nothing happens
    /// when the label is unassigned or the record is not an InventoryInfo.
    /// </summary>
    private void SetPlugBuffCount()
    {
        if (m_plugBuff != null)
        {
            CSDatabase.InventoryInfo info = m_baseInfo as CSDatabase.InventoryInfo;
            if (info != null)
            {
                bool active = (info.m_BuffSlot.Count > 0 && !m_equiped.activeSelf);
                m_plugBuff.gameObject.SetActive(active);

                m_plugBuff.text = "+" + info.m_BuffSlot.Count.ToString();
            }
        }
    }
}
