/*
 * Row that empties an equipment slot. Init sets the empty-slot icon for Accessory or Waist when no
 * record is given, clears the icon for every other category and always returns false. Select
 * clears slot 3 for Waist or slot 5 for Accessory and rebuilds the body. It then refreshes the
 * role panels for any category.
 */
using UnityEngine;

public class CSUIInventoryItemTakeOff : CSUIInventoryItem
{
	public override bool Init(CSUICategory.CategoryType categoryType, CSDatabase.BaseInfo info)
	{
		m_categoryType = categoryType;

        switch (m_categoryType)
        {
            case CSUICategory.CategoryType.Accessory:
                if (info == null)
                {
                    m_icon.spriteName = Localization.Get("EquipEmptyIconName");
                }
                break;
            case CSUICategory.CategoryType.Waist:
                if (info == null)
                {
                    m_icon.spriteName = Localization.Get("EquipEmptyIconName");
                }
                break;
            default:
                m_icon.spriteName = string.Empty;
                break;
        }

		m_border.color = Color.white;
        m_frame.color = Color.white;
        return false;
	}

	public override bool CanSelect()
	{
		return true;
	}

	public override void Select()
	{
        CSPartAvatarChar partAvatar = CSCharManager.instance.m_Player.GetComponent<CSPartAvatarChar>();
		switch (m_categoryType)
		{
		case CSUICategory.CategoryType.Waist:
             CSDataCenter.m_PKRoleInfo.SetEquipIn(3, string.Empty);
             CSCharManager.instance.CreatePlayerBody(CSDataCenter.m_PKRoleInfo, null);
			break;
		case CSUICategory.CategoryType.Accessory:
             CSDataCenter.m_PKRoleInfo.SetEquipIn(5, string.Empty);
             CSCharManager.instance.CreatePlayerBody(CSDataCenter.m_PKRoleInfo, null);
			break;
		} 
		CSUIRoleAttribute.instance.RefreshInfo();
		CSUIRoleEquiped.instance.RefreshInfo();
	}

	public override void Unselect()
	{
	}

    /// <summary>
    /// Empty override. This row never stores a record in m_baseInfo, which the base version reads.
    /// </summary>
    public override void ShowAlreadySelected() 
    {
    }

	public void OnItemClick()
	{
		CSUIInventory.instance.ChangeEquipItem(this);
	}

}
