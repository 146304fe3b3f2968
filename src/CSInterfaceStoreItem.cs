/*
 * Fills one store entry widget from a CSStoreData record and passes clicks on to the owning
 * CSInterfaceStore. SetData must run before OnClick, because it stores the store and record that
 * the click hands over. ClickItem receives SetSoldOut as a callback, so the store can switch the
 * entry to sold out after a purchase. The sold-out overlay's active state also works as the click
 * guard.
 */
using UnityEngine;

public class CSInterfaceStoreItem : MonoBehaviour
{
    [SerializeField]
    private 	GameObject 				m_ItemPrefab;
    [SerializeField]
    private 	GameObject 				m_ItemObjectAttach;
    [SerializeField]
    private 	UILabel 				m_Amount;
    public 		GameObject 				m_OnSaleIcon;
    public 		GameObject 				m_SoldOut;
    public 		UISprite 				m_CoinIcon;
    public 		UILabel 				m_ItemName;
    public 		UILabel 				m_Cost;

    private 	CSItemObject 			m_ItemObject;
	private 	CSInterfaceStore		m_InterfaceStore;
	private 	CSStoreData 			m_Data;
	private 	string 					m_NameColor;

	void Awake()
	{
		// The label's inspector colour is captured once as a BBCode prefix and the label is reset
		// to white, so the name's colour comes only from the markup that SetData wraps around it.
		m_NameColor = CSColor.GetBBCode(m_ItemName.color);
        m_ItemName.color = Color.white;
	}

	public void SetData(CSInterfaceStore InterfaceStore, CSStoreData Data)
	{
		m_InterfaceStore = InterfaceStore;
		m_Data = Data;

        m_OnSaleIcon.gameObject.SetActive(m_Data.m_IsOnSale);
		m_Cost.text = m_Data.m_Cost.ToString();

		// The previous item object is handed in and the returned one is stored back, so each
		// SetData call works from the last returned instance.
		m_ItemObject = CSItemObject.CloneAndSetObject(m_ItemObject, m_ItemPrefab, m_ItemObjectAttach);
		CSDatabase.BaseInfo Info = m_ItemObject.SetData(m_Data.m_ItemID, m_Data.m_ItemAmount);

		// Zero or negative amounts leave the count label empty; an amount of 3 shows x3.
		if (m_Data.m_ItemAmount > 0) {
			m_Amount.text = "x" + m_Data.m_ItemAmount.ToString ();
		}
		else{
			m_Amount.text =  string.Empty;
		}
        m_ItemName.text = m_NameColor + Info.m_name + "[-]";

        // Store types other than Normal, PVP and Elite leave the icon sprite as it was.
        if (CSInterfaceStore.s_StoreType == StoreType.Normal)
        {
            if (m_Data.m_CostType == 0)
            {
                m_CoinIcon.spriteName = "UI_Icon_Coin";
            }
            else
            {
                m_CoinIcon.spriteName = "UI_Icon_Cash";
            }
        }
        else if (CSInterfaceStore.s_StoreType == StoreType.PVP)
        {
            m_CoinIcon.spriteName = "UI_Icon_PVPC";
        }
        else if (CSInterfaceStore.s_StoreType == StoreType.Elite)
        {
            m_CoinIcon.spriteName = "UI_Icon_Elite";
        }

        if (m_Data.m_IsSoldOut)
        {
            SetSoldOut();
        }
        else
        {
            m_SoldOut.SetActive(false);
        }
    }
    public void OnClick()
    {
        // A sold-out entry ignores clicks: it plays no sound and makes no call to the store.
        if (m_SoldOut.activeSelf)
        {
            return;
        }
        CSButtonAudioScript.ButtonSound(CSButtonAudioScript.Button_Type.CONFIRM);
        m_InterfaceStore.ClickItem(m_Data, SetSoldOut);
    }
    public void SetSoldOut()
    {
        m_SoldOut.SetActive(true);
    }
}
