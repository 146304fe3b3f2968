/*
 * Shows one equipment item as a rarity sprite plus an icon, and shows a detail tooltip while it is
 * pressed. Setting InventoryId looks up the inventory record and copies its values into a
 * CSPVP_PlayerEquip, which OnPress passes to CSMessageEquipInfo.
 */
using UnityEngine;

public class CSUIEquipDetailSuitScript : MonoBehaviour
{
	public UISprite m_Rare;
	public UISprite m_Frame;
	public UISprite m_Icon;

    private CSPVP_PlayerEquip m_EquipInfo;
    private CSDatabase.InventoryInfo m_InventoryInfo;
	protected string m_InventoryId = string.Empty;

	public string InventoryId
	{
		get
		{
			return m_InventoryId;
		}

		set
		{
			m_InventoryId = value;
			m_EquipInfo = new CSPVP_PlayerEquip();
			m_EquipInfo.m_ID = m_InventoryId;
			CSDatabase.InventoryInfo info = CSDatabase.instance.GetInventoryInfoById(m_InventoryId);
			m_InventoryInfo = info;
			// An unknown id hides both sprites, and m_EquipInfo then holds only the id.
			if(null == info)
			{
				m_Rare.gameObject.SetActive(false);
				m_Icon.gameObject.SetActive(false);
				return;
			}

            m_EquipInfo.m_Lv = info.m_lv;
            // A level of 0 or below falls back to the initial level.
            if (m_EquipInfo.m_Lv <= 0)
            {
                m_EquipInfo.m_Lv = info.m_initLv;
            }
			m_EquipInfo.m_Prop = info.m_prop;
            m_EquipInfo.m_PropertyValue = CSDataCenter.GetEquipmentPropertyValue(info.m_id, 0);
            m_EquipInfo.m_Quality = info.Quality;
            m_EquipInfo.m_Slot = info.Slot;
			m_Rare.gameObject.SetActive(true);
			m_Rare.spriteName = CSDatabase.instance.GetRareName(info.m_Rare);
			m_Icon.gameObject.SetActive(true);
			CSCommonFunctionScript.SetSpriteIconAuto(m_Icon, info.m_icon);
		}
	}

    void OnPress(bool isPress)
    {
        if(isPress)
        {
            // The tooltip is anchored 50 units to the right of this item, and releasing the press
            // hides it.
            CSMessageEquipInfo.s_instance.OnMessageDisplay(m_EquipInfo,
                transform.localPosition + Vector3.right * 50);
        }
        else
        {
            CSMessageEquipInfo.s_instance.OnMessageHide();
        }
    }

	void OnDestroy()
	{
		// Hiding is skipped while the application is quitting.
		if (!CSGameApplication.isQuitting)
		{
			CSMessageEquipInfo.s_instance.OnMessageHide();
		}
	}



}
