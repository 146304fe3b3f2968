/*
 * Draws one equipment slot from the current role's loadout and opens the matching equipment
 * category when the slot is clicked. Refresh reads the loadout from CSDataCenter and looks up
 * display data through CSDatabase. It then sets the icon, border, frame, stars, rarity badge and
 * buff count. The serialized m_index picks the branch: the two active-skill orders, the
 * passive-skill order, or any other order, which is treated as equipment and indexes EquipIn.
 * Awake and OnPress handle the lock overlays. Refresh is not called from this class, so its owner
 * must call it after the loadout changes.
 */
using UnityEngine;

public class CSUIEquipedSlot : MonoBehaviour
{
    [SerializeField] private UISprite		m_icon;
    [SerializeField] private UISprite		m_border;
    [SerializeField] private UISprite		m_frame;
    /// <summary>
    /// One sprite per star. Refresh shows those whose index is below the item's m_lv, so with m_lv
    /// 3 the stars at 0, 1 and 2 are shown and any later ones are hidden.
    /// </summary>
    [SerializeField] private UISprite[]		m_stars;
    /// <summary>
    /// Chooses the branch in both Refresh and OnSlotClick. For equipment slots its integer value is
    /// also the index into m_PKRoleInfo.EquipIn, so it must match that array's layout.
    /// </summary>
    [SerializeField] private CSDatabase.EquipOrder m_index;
    /// <summary>
    /// Refresh turns this on when the skill-amount check fails. OnPress and OnSlotClick read its
    /// activeSelf as the lock state.
    /// </summary>
    [SerializeField] private GameObject		m_MonthLockIcon;
    /// <summary>
    /// Lock details popup, visible only while the slot is held down and the lock icon is active.
    /// </summary>
    [SerializeField] private GameObject		m_MonthInfo;
    [SerializeField] private GameObject		m_LevelLock;
    [SerializeField] private UILabel		m_MonthInfoText;
    [SerializeField] private UISprite		m_Rare;
    /// <summary>
    /// Shows "+N", where N is the number of entries in the owned item's m_BuffSlot.
    /// </summary>
    [SerializeField] private UILabel		m_PlugBuff;
	
    /// <summary>
    /// Starts with both overlays hidden and fills the lock text once. Later changes to the lock
    /// info are not picked up, because the text is only set here.
    /// </summary>
    void Awake()
    {
        if (m_MonthInfo != null)
        {
            m_MonthInfo.SetActive(false);
        }
		if (m_LevelLock != null)
		{
			m_LevelLock.SetActive(false);
		}

        if (m_MonthInfoText != null)
        {
            m_MonthInfoText.text = CSDatabase.instance.GetLockSkillInfo();
        }
    }

    /// <summary>
    /// NGUI press callback. The popup follows the press state, shown on press and hidden on
    /// release, but only while the lock icon is showing, so an unlocked slot never opens it.
    /// </summary>
    void OnPress(bool isPress)
    {
        if (m_MonthLockIcon != null && m_MonthLockIcon.activeSelf == true && m_MonthInfo != null)
        {
            m_MonthInfo.SetActive(isPress);
        }
    }

    public void Refresh()
    {
        // Both active-skill slots share this branch. SkillIndex selects the Nirvana_Use entry: 0
        // for Skill, 1 for Skill2.
        if (m_index == CSDatabase.EquipOrder.Skill || m_index == CSDatabase.EquipOrder.Skill2)
        {
            var SkillIndex = 0;
            if (m_index == CSDatabase.EquipOrder.Skill2)
            {
                SkillIndex = 1;
            }
            // When the TrainSkill lock check reports locked, the level-lock overlay is shown.
            // Nothing in this method hides it again, except the month-lock case just below.
            if (CSDatabase.instance.GetLockResult(CSDatabase.LockType.TrainSkill, false))
            {
                if (m_LevelLock != null)
                    m_LevelLock.SetActive(true);
            }

            //月卡未購買
            if(m_MonthLockIcon != null)
            {
				// A skill amount above 1 unlocks the slot. At 1 or less the month lock icon is
				// shown and the level-lock overlay is hidden, so only one overlay is visible. This
				// step runs after the check above, so it takes precedence.
				if(CSDataCenter.s_instance.m_VIP.m_SkillAmount > 1)
				{
					m_MonthLockIcon.SetActive(false);
				}
				else
				{
					m_MonthLockIcon.SetActive(true);
					if (m_LevelLock != null)
						m_LevelLock.SetActive(false);
				}
			}

            // A null or empty id means nothing is equipped in this position and gives the empty
            // look. A non-empty id that CSDatabase cannot resolve gets the same look.
            if (CSDataCenter.m_PKRoleInfo != null && string.IsNullOrEmpty(CSDataCenter.m_PKRoleInfo.Nirvana_Use[SkillIndex]) == false)
            {
                var info = CSDatabase.instance.GetSkillInfoById(CSDataCenter.m_PKRoleInfo.Nirvana_Use[SkillIndex]);
                if ( info != null )
                {
                    m_icon.spriteName = info.m_icon;
                    if (m_border != null)
                    {
                        // A filled skill slot uses frame 3 with the blue background. The empty
                        // cases below use frame 1 and hide the rarity badge and buff label.
                        m_border.spriteName = CSDatabase.instance.GetFrameName(3);
                    }
                    if (m_frame != null)
                    {
                        m_frame.spriteName = "BG_blue";
                    }
                }
                else
                {
                    m_icon.spriteName = string.Empty;
                    if (m_border != null)
                    {
                        m_border.spriteName = CSDatabase.instance.GetFrameName(1);
                    }
                    if (m_frame != null)
                    {
                        m_frame.spriteName = "BG_witer";
                    }
                    if(m_Rare != null)
                    {
                        m_Rare.gameObject.SetActive(false);
                    }
                    if(m_PlugBuff != null)
                    {
                        m_PlugBuff.gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                m_icon.spriteName = string.Empty;
                if (m_border != null)
                {
                    m_border.spriteName = CSDatabase.instance.GetFrameName(1);
                }
                if (m_frame != null)
                {
                    m_frame.spriteName = "BG_witer";
                }
                if (m_Rare != null)
                {
                    m_Rare.gameObject.SetActive(false);
                }
                if (m_PlugBuff != null)
                {
                    m_PlugBuff.gameObject.SetActive(false);
                }
            }
        }
        else if (m_index == CSDatabase.EquipOrder.PassiveSkill)
        {
            // The passive slot reads a single PassiveSkill id and has no lock overlays. A missing
            // role info and an unknown id both produce the empty look.
            if (CSDataCenter.m_PKRoleInfo != null)
            {
                var info = CSDatabase.instance.GetSkillInfoById(CSDataCenter.m_PKRoleInfo.PassiveSkill);
                if(info != null)
                {
                    m_icon.spriteName = info.m_icon;
                    if (m_border != null)
                    {
                        m_border.spriteName = CSDatabase.instance.GetFrameName(3);
                    }
                    if (m_frame != null)
                    {
                        m_frame.spriteName = "BG_blue";
                    }
                }
                else
                {

                    m_icon.spriteName = string.Empty;
                    if (m_border != null)
                    {
                        m_border.spriteName = CSDatabase.instance.GetFrameName(1);
                    }
                    if (m_frame != null)
                    {
                        m_frame.spriteName = "BG_witer";
                    }
                    if (m_Rare != null)
                    {
                        m_Rare.gameObject.SetActive(false);
                    }
                    if (m_PlugBuff != null)
                    {
                        m_PlugBuff.gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                m_icon.spriteName = string.Empty;
                if (m_border != null)
                {
                    m_border.spriteName = CSDatabase.instance.GetFrameName(1);
                }
                if (m_frame != null)
                {
                    m_frame.spriteName = "BG_witer";
                }
                if (m_Rare != null)
                {
                    m_Rare.gameObject.SetActive(false);
                }
                if (m_PlugBuff != null)
                {
                    m_PlugBuff.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            // All remaining orders are equipment, and the enum is cast to int to index EquipIn. If
            // m_PKRoleInfo is null, nothing on the slot is changed.
            if (CSDataCenter.m_PKRoleInfo != null)
            {
                var itemInfo = CSDatabase.instance.GetInventoryInfoById(CSDataCenter.m_PKRoleInfo.EquipIn[(int)m_index]);
                if (itemInfo != null)
                {
                    // The tint is reset to white because the not-owned and empty paths below tint
                    // the icon black, and the same slot can be refreshed again later.
                    m_icon.color = Color.white;
                    if (m_Rare != null)
                    {
                        m_Rare.gameObject.SetActive(true);
                        m_Rare.spriteName = CSDatabase.instance.GetRareName(itemInfo.m_Rare);
                    }
                    CSCommonFunctionScript.SetSpriteIconAuto(m_icon, itemInfo.m_icon);
                    // An owned item shows its quality frame, stars and buff count. An item that is
                    // known but not owned is drawn like an empty slot, using the order's default
                    // icon tinted black.
                    if (itemInfo.m_currentOwn)
                    {
                        // Border and frame both use the same name, derived from the item's Quality
                        // together with the item itself.
                        m_border.spriteName = CSDatabase.instance.GetFrameName(itemInfo.Quality, itemInfo);
                        m_frame.spriteName = CSDatabase.instance.GetFrameName(itemInfo.Quality, itemInfo);
                        for (int i = 0; i < m_stars.Length; ++i)
                        {
                            m_stars[i].gameObject.SetActive(itemInfo.m_lv > i);
                        }
                        if (m_PlugBuff != null)
                        {
                            // The text is set even when the label is hidden. With zero buff slots
                            // it reads "+0" but stays inactive.
                            m_PlugBuff.gameObject.SetActive(itemInfo.m_BuffSlot.Count > 0);
                            m_PlugBuff.text = "+" + itemInfo.m_BuffSlot.Count.ToString();
                        }
                    }
                    else
                    {
                        // Replaces the item icon set above with the order's default icon before
                        // tinting it black.
                        CSCommonFunctionScript.SetSpriteIconAuto(m_icon, CSDatabase.instance.GetDefaultIconByEquipOrder(m_index));
                        m_icon.color = Color.black;
                        m_border.spriteName = CSDatabase.instance.GetFrameName(0);
                        m_frame.spriteName = CSDatabase.instance.GetFrameName(0);
                        for (int i = 0; i < m_stars.Length; ++i)
                        {
                            m_stars[i].gameObject.SetActive(false);
                        }
                        if (m_Rare != null)
                        {
                            m_Rare.gameObject.SetActive(false);
                        }
                        if (m_PlugBuff != null)
                        {
                            m_PlugBuff.gameObject.SetActive(false);
                        }
                    }
                }
                else
                {
                    // No inventory entry for the equipped id gives the same look as a not-owned
                    // item.
                    CSCommonFunctionScript.SetSpriteIconAuto(m_icon, CSDatabase.instance.GetDefaultIconByEquipOrder(m_index));

                    m_icon.color = Color.black;
                    m_border.spriteName = CSDatabase.instance.GetFrameName(0);
                    m_frame.spriteName = CSDatabase.instance.GetFrameName(0);
                    for (int i = 0; i < m_stars.Length; ++i)
                    {
                        m_stars[i].gameObject.SetActive(false);
                    }
                    if (m_Rare != null)
                    {
                        m_Rare.gameObject.SetActive(false);
                    }
                    if (m_PlugBuff != null)
                    {
                        m_PlugBuff.gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Opens CSUIEquipmentPanel on the category that matches m_index. Both active-skill slots first
    /// drop the click without any message while the month lock icon is showing or the TrainSkill
    /// lock reports locked. Orders not listed below do nothing on click.
    /// </summary>
    public void OnSlotClick()
    {
        if (m_index == CSDatabase.EquipOrder.Skill)
        {
            //月卡狀態沒解鎖
            if (m_MonthLockIcon != null && m_MonthLockIcon.activeSelf == true)
            {
                return;
            }
            //未拿到集氣技
            var lockResult = CSDatabase.instance.GetLockResult(CSDatabase.LockType.TrainSkill);
            // This call passes a single argument, while Refresh passes false as a second argument.
            // A true result means the skill is still locked.
            if(lockResult == true)
            {
                return;
            }

			// Only the two active-skill slots and Hair report a tutorial click, and they do so
			// before opening the panel.
			CSTutorialManager.Instance.Click(float.MaxValue);
			CSUIEquipmentPanel.OpenPanel(CSUICategory.CategoryType.Skill);
		}
		else
        if (m_index == CSDatabase.EquipOrder.Skill2)
        {
            //月卡狀態沒解鎖
            if (m_MonthLockIcon != null && m_MonthLockIcon.activeSelf == true)
            {
                return;
            }
 
            //未拿到集氣技
            var lockResult = CSDatabase.instance.GetLockResult(CSDatabase.LockType.TrainSkill);
            if (lockResult == true)
            {
                return;
            }

            CSTutorialManager.Instance.Click(float.MaxValue);
            CSUIEquipmentPanel.OpenPanel(CSUICategory.CategoryType.Skill2);
        }
        else if (m_index == CSDatabase.EquipOrder.PassiveSkill)
        {
            // The passive slot opens without any lock checks.
            CSUIEquipmentPanel.OpenPanel(CSUICategory.CategoryType.PassiveSkill);
        }
        else
        switch (m_index)
        {
            case CSDatabase.EquipOrder.Hair:
                {
					CSTutorialManager.Instance.Click( float.MaxValue );
					CSUIEquipmentPanel.OpenPanel(CSUICategory.CategoryType.Hair);
					break;
                }
            case CSDatabase.EquipOrder.Bikini:
                {
                    CSUIEquipmentPanel.OpenPanel(CSUICategory.CategoryType.Bikini);
                    break;
                }
            case CSDatabase.EquipOrder.Gloves:
                {
                    CSUIEquipmentPanel.OpenPanel(CSUICategory.CategoryType.Gloves);
                    break;
                }
            case CSDatabase.EquipOrder.Waist:
                {
                    CSUIEquipmentPanel.OpenPanel(CSUICategory.CategoryType.Waist);
                    break;
                }
            case CSDatabase.EquipOrder.Shoes:
                {
                    CSUIEquipmentPanel.OpenPanel(CSUICategory.CategoryType.Shoes);
                    break;
                }
            case CSDatabase.EquipOrder.Accessory:
                {
                    CSUIEquipmentPanel.OpenPanel(CSUICategory.CategoryType.Accessory);
                    break;
                }
        }
    }
}
