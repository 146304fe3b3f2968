/*
 * Backs one equipment slot on the character screen. Assigning InventoryId looks the item up in
 * CSDatabase, builds a CSPVP_PlayerEquip snapshot and sets the fragment badge. Pressing the slot
 * shows that snapshot in the shared CSMessageEquipInfo tooltip, and releasing it hides the tooltip
 * again.
 */
using UnityEngine;

//角色裝備
public class CSUICharacterEquipScript : MonoBehaviour
{

    public GameObject m_FragmentIndicator = null;
    public UILabel m_FragmentAmount = null;

	private CSPVP_PlayerEquip m_EquipInfo = null;

	protected string m_InventoryId = string.Empty;
	public string InventoryId
	{
		set {
			m_InventoryId = value;
			
			// A fresh snapshot carrying the ID is made before the lookup. So even when the item is
			// unknown, OnPress still has a non-null record with only m_ID set.
			m_EquipInfo = new CSPVP_PlayerEquip();
			m_EquipInfo.m_ID = m_InventoryId;

			CSDatabase.InventoryInfo info = CSDatabase.instance.GetInventoryInfoById(m_InventoryId);
			if( info == null )
            {
                m_FragmentIndicator.SetActive(false);
				return;
            }

            m_EquipInfo.m_Lv = info.m_lv;
            
            // A level of zero or less falls back to the initial level and hides the badge; for
            // example m_lv 0 with m_initLv 1 shows level 1.
            if (m_EquipInfo.m_Lv <= 0)
            {
                m_FragmentIndicator.SetActive(false);
                m_EquipInfo.m_Lv = info.m_initLv;
            }
            else
            {
                m_FragmentIndicator.SetActive(true);
                m_FragmentAmount.text = info.m_ToFragmentAmount.ToString();
            }

            m_EquipInfo.m_Prop = info.m_prop;
            m_EquipInfo.m_PropertyValue = CSDataCenter.GetEquipmentPropertyValue(info.m_id, 0);
			m_EquipInfo.m_Quality = info.Quality;
			m_EquipInfo.m_Slot = info.Slot;
		}
		
		get { return m_InventoryId; }
	}

    void OnDestroy()
    {
        // The tooltip is hidden when the slot is destroyed, except while the application is
        // quitting.
        if( !CSGameApplication.isQuitting )
        {
            CSMessageEquipInfo.s_instance.OnMessageHide();
        }
    }

	void OnPress(bool isPress)
	{
        if (m_EquipInfo == null || string.IsNullOrEmpty(m_EquipInfo.m_ID)) return;

        if (isPress)
        {
            CSMessageEquipInfo.s_instance.OnMessageDisplay(m_EquipInfo, transform.localPosition + Vector3.left * 100f, false);
        }
        else
        {
            CSMessageEquipInfo.s_instance.OnMessageHide();
        }
	}
}   //CSUICharacterEquipScript
