/*
 * Shows one skill record in the inventory and lets the player place it in the skill slot currently
 * chosen in the role attribute panel. That index is CSUIRoleAttribute.NowSelectSkillIndex, or 0
 * when the panel instance is absent. Indices inside Nirvana_Use address that array, and any higher
 * index addresses PassiveSkill. Init stores the record, redraws it through Refresh and reports
 * whether it is selected. CanSelect blocks unlearned or under-level skills, and Select writes the
 * id and refreshes the matching category slot.
 */
using UnityEngine;
using System.Text;

public class CSUIInventoryItemSkill : CSUIInventoryItem
{
    public GameObject m_selected;
    
    public GameObject m_Lock;

    /// <summary>
    /// Set by Init through an as-cast and read by every other member, so Init must run first.
    /// </summary>
    private CSDatabase.SkillInfo m_skillInfo;

    public override bool Init(CSUICategory.CategoryType type, CSDatabase.BaseInfo info)
    {
        m_categoryType = type;
        m_baseInfo = info;
        m_skillInfo = info as CSDatabase.SkillInfo;

        m_level.color = Color.white;
        this.Refresh();

        int index = 0;
        if (CSUIRoleAttribute.instance != null)
            index = CSUIRoleAttribute.instance.NowSelectSkillIndex;

        // The row counts as selected only when the chosen slot holds this skill's id and the
        // equipped marker is on. Init returns that selected state.
        bool selected = false;
        if (index < CSDataCenter.m_PKRoleInfo.Nirvana_Use.Length)
        {
            if (CSDataCenter.m_PKRoleInfo.Nirvana_Use[index].Equals(m_skillInfo.m_id))
                selected = true;
        }
        else
        {
            if (CSDataCenter.m_PKRoleInfo.PassiveSkill.Equals(m_skillInfo.m_id))
                selected = true;
        }

        if (selected)
            m_selected.SetActive(m_equiped.gameObject.activeSelf);
        else
            m_selected.SetActive(false);

        return m_selected.gameObject.activeSelf;
    }

    public override void Refresh()
    {
        // A skill level of 0 or less is drawn with the white frame and a black icon. The lock is
        // shown while m_PKHallRoad.LV is below m_BuySkillLimitLv. A learned skill gets the blue
        // frame and a white icon.
        if (m_skillInfo.skilllv <= 0)
        {
            if (CSDataCenter.m_PKHallRoad.LV < m_skillInfo.m_BuySkillLimitLv)
                m_Lock.SetActive(true);
            else
                m_Lock.SetActive(false);
            m_border.spriteName = "item_frame_witer";
            m_frame.spriteName = "BG_witer"; 
            m_icon.color = Color.black;
        }
        else
        {
            m_Lock.SetActive(false);
            m_border.spriteName = "item_frame_blue";
            m_frame.spriteName = "BG_blue";
            m_icon.color = Color.white;
        }

        m_icon.spriteName = m_skillInfo.m_icon;
        m_border.color = Color.white;

        int index = 0;
        if (CSUIRoleAttribute.instance != null)
            index = CSUIRoleAttribute.instance.NowSelectSkillIndex;

        m_background.color = Color.white;
        if (RegionShowEquipedSkill())
        {
            m_equiped.gameObject.SetActive(true);
        }
        else
        {
            m_equiped.gameObject.SetActive(false);
        }

        m_name.text = string.Empty; 
    }

    /// <summary>
    /// True when either of the first two Nirvana_Use entries holds this id. PassiveSkill and any
    /// later entries are not checked.
    /// </summary>
    bool RegionShowEquipedSkill()
    {
        bool rt = false;

        if (CSDataCenter.m_PKRoleInfo.Nirvana_Use[0].Equals(m_skillInfo.m_id))
        {
            return true;
        }
        if (CSDataCenter.m_PKRoleInfo.Nirvana_Use[1].Equals(m_skillInfo.m_id))
        {
            return true;
        }
        return rt;
    }

    /// <summary>
    /// A skill at level 0 is rejected without a message. A learned skill below its level limit
    /// shows a three-second popup listing the level requirement and each attribute requirement;
    /// attribute types 1 to 6 get localized labels, and other types are skipped.
    /// </summary>
    public override bool CanSelect()
    {
        if (CheckDontEquiped())
        {
            if (m_skillInfo.skilllv == 0)
                return false;

            StringBuilder str = new StringBuilder();
            string Lv = Localization.Get("Boxer LV Req:");
            string Cannot = Localization.Get("CanNotSelect");
            str.Append(string.Format(CSMessage.s_Color + "{2}\t[FFFFFF]{1}{0}", m_skillInfo.m_equipedLevelLimit, Lv,Cannot));

            foreach (CSDatabase.SkillEffect effect in m_skillInfo.m_attributeLimit)
            {
                switch (effect.m_type)
                {
                    case 1:
                        str.Append(string.Format("\n{1}{0}", effect.m_value, Localization.Get("Need_Jab")));
                        break;
                    case 2:
                        str.Append(string.Format("\n{1}{0}", effect.m_value, Localization.Get("Need_Hook")));
                        break;
                    case 3:
                        str.Append(string.Format("\n{1}{0}", effect.m_value, Localization.Get("Need_UpperCut")));
                        break;
                    case 4:
                        str.Append(string.Format("\n{1}{0}", effect.m_value, Localization.Get("Need_Spirit")));
                        break;
                    case 5:
                        str.Append(string.Format("\n{1}{0}", effect.m_value, Localization.Get("Need_Vigor")));
                        break;
                    case 6:
                        str.Append(string.Format("\n{1}{0}", effect.m_value, Localization.Get("Need_Defence")));
                        break;
                }
            }
            CSMessageDisplay.s_instance.OnMessageDisplay(str.ToString(), 3f);
            return false;
        }

        return true;
    }

    public override void Select()
    {
        int index = 0;
        if (CSUIRoleAttribute.instance != null)
            index = CSUIRoleAttribute.instance.NowSelectSkillIndex;

        // Writes into the chosen Nirvana_Use entry, or into PassiveSkill when the index is past
        // the array.
        if (index < CSDataCenter.m_PKRoleInfo.Nirvana_Use.Length)
            CSDataCenter.m_PKRoleInfo.Nirvana_Use[index] = m_skillInfo.m_id;
        else
            CSDataCenter.m_PKRoleInfo.PassiveSkill = m_skillInfo.m_id;

        if (CSUICategory.instance != null)
        {
            // Refreshes the category's slot only when that index exists in m_skillSlots.
            if (index < CSUICategory.instance.m_skillSlots.Length)
                CSUICategory.instance.m_skillSlots[index].Refresh();
        }

        m_background.color = Color.yellow;
        m_equiped.gameObject.SetActive(RegionShowEquipedSkill());
        m_selected.SetActive(true);

    }

    public override void Unselect()
    {
        m_background.color = Color.white;
        m_equiped.gameObject.SetActive(RegionShowEquipedSkill());
        m_selected.SetActive(false);
    }

    /// <summary>
    /// Advances the tutorial only during the TrainSkill step, then hands this row to the
    /// inventory's ChangeEquipItem.
    /// </summary>
    public void OnItemClick()
    {
        CSTutorialManager.Instance.Click();
        if (CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.TrainSkill)
        {
            CSTutorialManager.Instance.DoTutorial();
        }
    
        CSUIInventory.instance.ChangeEquipItem(this);
    }

    public void OnHintsClick()
    {
        CSUISkillInfoPanel.Show((CSDatabase.SkillInfo)m_baseInfo);
    }

    /// <summary>
    /// True for an unlearned skill, or when the role level is below the limit; for example, limit
    /// 12 at level 10.
    /// </summary>
    bool CheckDontEquiped()
    {
        if (m_skillInfo.skilllv == 0)
        {
            return true;
        }
        if (m_skillInfo.m_equipedLevelLimit > CSDataCenter.m_PKRoleInfo.LV)
        {
            return true;
        }
        return false;
    }
}
