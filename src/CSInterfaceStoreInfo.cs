/*
 * Detail popup for one store offer. Show fills the cloned item preview, name, description, owned
 * amount, purchase amount, level requirement and price. It picks currency icons from the static
 * CSInterfaceStore.s_StoreType and shifts the layout when a try-on preview applies. Click_Buy
 * checks the matching balance locally and sends StoreShoppingC2S. The reply arrives through
 * StoreShoppingS2C.onRespond, which is subscribed only while this object is enabled. On success,
 * StoreShoppingResult deducts the price locally, records the item, refreshes the store's coin
 * labels and runs the callback given to Show.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class CSInterfaceStoreInfo : MonoBehaviour
{
    public UIPanel m_Panel;
    public UILabel m_ItemName;
    public UILabel m_RoleLimit;
    public UILabel m_OwnAmount;
    public UILabel m_Description;
    public UILabel m_Cost;
    public UILabel m_Buy;
    public UISprite m_CoinIcon;

    CSItemObject m_ItemObject;

    public UISprite m_OwnerCoinIcon;
    public UILabel m_OwnerCoinValue;

    CSInterfaceStore m_InterfaceStore;
    CSStoreData m_Data;

    Action m_BuyCallback;

    /// <summary>
    /// Color prefixes are captured in Awake from each label's designer color and placed in front of
    /// the text in Show.
    /// </summary>
    string m_Color_ItemName;
    string m_Color_Description;

    [SerializeField]
    GameObject m_InfoObject;
    [SerializeField]
    GameObject m_ButtonClose;
    [SerializeField]
    GameObject m_ItemPrefab;
    [SerializeField]
    GameObject m_ItemObjectAttach;
    [SerializeField]
    CSTryWearing m_TryWearing;
    [SerializeField]
    GameObject m_AttributeValue;
    [SerializeField]
    CSUIAttributeValueItem[] m_AttributeValueItem;

    void Awake()
    {
        m_Color_ItemName = CSColor.GetBBCode(m_ItemName.color);
        // The tint is set to white once its color has been saved, so the stored prefix alone
        // decides the color that is seen.
        m_ItemName.color = Color.white;

        m_Color_Description = CSColor.GetBBCode(m_Description.color);
        m_Description.color = Color.white;
    }

    void OnEnable()
    {
        // Subscribing here and removing in OnDisable means the popup receives purchase replies
        // only while active. CloseFinish deactivates it after a purchase finishes.
        StoreShoppingS2C.onRespond += StoreShoppingResult;
    }

    void OnDisable()
    {
        StoreShoppingS2C.onRespond -= StoreShoppingResult;
    }

    public void Show(CSInterfaceStore InterfaceStore, CSStoreData Data, Action BuyCallback)
    {
        this.gameObject.SetActive(true);
        m_AttributeValue.SetActive(false);

        m_InterfaceStore = InterfaceStore;
        m_Data = Data;
        m_BuyCallback = BuyCallback;

        // The previous preview object is passed in, and the returned object replaces it. SetData
        // returns the item's base info, which every label below reads.
        m_ItemObject = CSItemObject.CloneAndSetObject(m_ItemObject, m_ItemPrefab, m_ItemObjectAttach, false);
        CSDatabase.BaseInfo baseInfo = m_ItemObject.SetData(m_Data.m_ItemID, m_Data.m_ItemAmount);

        // When a try-on preview applies, the info and try-on panels sit side by side at x = -215
        // and x = 215. The close button then moves out to x = 415 to match the wider layout;
        // otherwise it sits at x = 205.
        bool isShowTryWearing = m_TryWearing.TestShow(baseInfo, false);
        if (isShowTryWearing)
        {
            m_InfoObject.transform.localPosition = new Vector3(-215.0f, 0.0f, 0.0f);

            m_TryWearing.transform.localPosition = new Vector3(215.0f, 0.0f, 0.0f);
            m_TryWearing.gameObject.SetActive(true);

            m_ButtonClose.transform.localPosition = new Vector3(415.0f, 250.0f, 0.0f);
        }
        else
        {
            m_InfoObject.transform.localPosition = Vector3.zero;
            m_TryWearing.gameObject.SetActive(false);

            m_ButtonClose.transform.localPosition = new Vector3(205.0f, 250.0f, 0.0f);
        }

        m_ItemName.text = m_Color_ItemName + baseInfo.m_name;
        m_Description.text = m_Color_Description + baseInfo.m_description;

        // In the Normal store, m_CostType 0 means coins and any other value means cash. PVP and
        // Elite stores ignore m_CostType. The owned-balance label always uses the same currency as
        // the price.
        if (CSInterfaceStore.s_StoreType == StoreType.Normal)
        {
            if (m_Data.m_CostType == 0)
            {
                m_CoinIcon.spriteName = "UI_Icon_Coin";
                m_OwnerCoinIcon.spriteName = "UI_Icon_Coin";
                m_OwnerCoinValue.text = CSDataCenter.m_PKHallRoad.Coin_General.ToString();
            }
            else
            {
                m_CoinIcon.spriteName = "UI_Icon_Cash";
                m_OwnerCoinIcon.spriteName = "UI_Icon_Cash";
                m_OwnerCoinValue.text = CSDataCenter.m_PKHallRoad.Coin_Virtual.ToString();
            }
        }
        else if (CSInterfaceStore.s_StoreType == StoreType.PVP)
        {
            m_CoinIcon.spriteName = "UI_Icon_PVPC";
            m_OwnerCoinIcon.spriteName = "UI_Icon_PVPC";
            m_OwnerCoinValue.text = CSDataCenter.m_PKHallRoad.Coin_PVP.ToString();
        }
        else if (CSInterfaceStore.s_StoreType == StoreType.Elite)
        {
            m_CoinIcon.spriteName = "UI_Icon_Elite";
            m_OwnerCoinIcon.spriteName = "UI_Icon_Elite";
            m_OwnerCoinValue.text = CSDataCenter.m_PKHallRoad.Coin_Elite.ToString();
        }

        // The level requirement stays 0, which hides its label, unless the item is an inventory or
        // logistics entry with m_equippedLevel above 0. Only the inventory branch shows the
        // attribute panel hidden at the start of Show.
        int LevelLimit = 0;
        if (CSDatabase.instance.GetInventoryTypeById(baseInfo.m_id) != CSDatabase.InventoryType.Null)
        {
            CSDatabase.InventoryInfo inventoryInfo = CSDatabase.instance.GetInventoryInfoById(baseInfo.m_id);

            if (inventoryInfo != null)
            {
                if (inventoryInfo.m_equippedLevel > 0)
                { LevelLimit = inventoryInfo.m_equippedLevel; }

                m_AttributeValue.SetActive(true);
                CSPropertyValue propertyValue = CSDatabase.instance.GetEquip_Init_PropertyValue(inventoryInfo);
                CSUIAttributeValueItem.SetOneEquipIconData(m_AttributeValueItem, propertyValue, Color.white);
            }
        }
        else if (CSDatabase.instance.GetLogisticsTypeById(baseInfo.m_id) != CSDatabase.LogisticType.Null)
        {
            CSDatabase.LogisticsInfo logisticsInfo = CSDatabase.instance.GetLogisticsInfoById(baseInfo.m_id);
            if (logisticsInfo != null && logisticsInfo.m_equippedLevel > 0)
            { LevelLimit = logisticsInfo.m_equippedLevel; }
        }

        SetLevelLimit(LevelLimit);

        string Need = Localization.Get("Store_BuyDescription");
        // The purchase amount replaces "##", colored with CSMessage.s_Color and closed by [-].
        Need = Need.Replace("##", CSMessage.s_Color + m_Data.m_ItemAmount + "[-]");
        m_Buy.text = "[FFFFFF]" + Need;

        string Info = Localization.Get("Store_OwnDescription");
        Info = Info.Replace("##", "[00FF00]" + baseInfo.Amount + " [-]");
        m_OwnAmount.text = CSMessage.s_Color + Info;

        m_Cost.text = m_Data.m_Cost.ToString();

        CSUIsManager.s_PanelEffect(m_Panel, true, null, true);
    }

    void SetLevelLimit(int Value)
    {
        if (Value > 0)
        {
            m_RoleLimit.gameObject.SetActive(true);
            m_RoleLimit.text = Localization.Get("Boxer LV:") + Value;
        }
        else
        {
            m_RoleLimit.gameObject.SetActive(false);
        }
    }


    public void Click_Close()
    {
        // CloseFinish runs as the close effect's callback, so the popup stays active until the
        // animation ends.
        CSUIsManager.s_PanelEffect(m_Panel, false, CloseFinish);
    }

    /// <summary>
    /// CSInterfaceStore.Init also calls this directly, hiding the popup and resetting the try-on
    /// preview without any animation.
    /// </summary>
    public void CloseFinish()
    {
        this.gameObject.SetActive(false);
        m_TryWearing.ResetShow();
    }

    public void Click_Buy()
    {
        // A balance counts as short only when subtracting the price goes below zero, so 100 coins
        // can buy a 100-coin offer. In the Normal store, a cash shortage opens the purchase prompt
        // with PurchaseSucceeded instead of showing a message.
        if (CSInterfaceStore.s_StoreType == StoreType.Normal)
        {
            if (m_Data.m_CostType == 1)
            {
                if (CSDataCenter.m_PKHallRoad.Coin_Virtual - m_Data.m_Cost < 0)
                { CSUIsManager.s_Load_Ask_IAP(PurchaseSucceeded); return; }
            }
            else
            {
                if (CSDataCenter.m_PKHallRoad.Coin_General - m_Data.m_Cost < 0)
                { CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Not Enough Money"), 3.0f); return; }
            }
        }
        else if (CSInterfaceStore.s_StoreType == StoreType.PVP)
        {
            if (CSDataCenter.m_PKHallRoad.Coin_PVP - m_Data.m_Cost < 0)
            { CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Not Enough PVP Money"), 3.0f); return; }
        }
        else if (CSInterfaceStore.s_StoreType == StoreType.Elite)
        {
            if (CSDataCenter.m_PKHallRoad.Coin_Elite - m_Data.m_Cost < 0)
            { CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Not Enough Elite Money"), 3.0f); return; }
        }

        // The waiting overlay stays up until StoreShoppingResult hides it.
        CSMessageWaitServer.s_instance.SetVisible(true);
        // Network off
        Hashtable Extra = null;
        // While there is no network connection, the request carries an extra "res" entry set to
        // "0".
        if (CSNetworkManager.s_NowNetwork.m_Connection == false)
        {
            Extra = new Hashtable();
            Extra.Add("res", "0");
        }

        // The request identifies the offer by store type and CSStoreData.m_ID, not by item ID.
        StoreShoppingC2S.Send((int)CSInterfaceStore.s_StoreType, m_Data.m_ID, Extra);
    }

    /// <summary>
    /// After a cash purchase, only the owned-cash label is refreshed. The offer itself is not
    /// bought again automatically.
    /// </summary>
    void PurchaseSucceeded()
    {
        if (CSInterfaceStore.s_StoreType == StoreType.Normal && m_Data.m_CostType == 1)
        {
            m_OwnerCoinValue.text = CSDataCenter.m_PKHallRoad.Coin_Virtual.ToString();
        }
    }

    // Server傳送結果
    public void StoreShoppingResult(int Error, List<CSRespondData.Reward> Result)
    {
        // The overlay is hidden for both errors and successes.
        CSMessageWaitServer.s_instance.SetVisible(false);

        if (Error != 0)
        {
            // Each error code maps to a localization key, so error 3 reads StoreShopping_3. All
            // local state stays unchanged on error.
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("StoreShopping_" + Error), 3.0f);
            return;
        }

        Click_Close();
        // Marks the CSStoreData passed to Show as sold out.
        m_Data.m_IsSoldOut = true;

        if (CSInterfaceStore.s_StoreType == StoreType.Normal)
        {
            // Local balances are reduced by the price here, on the client, after the server
            // reports success.
            if (m_Data.m_CostType == 0)
            { CSDataCenter.m_PKHallRoad.Coin_General -= m_Data.m_Cost; }
            else if (m_Data.m_CostType == 1)
            {
                if (CSTalkingData.s_instance != null)
                { CSTalkingData.s_instance.OnPurchase("StoreShopping", m_Data.m_Cost, 1); }
                CSDataCenter.m_PKHallRoad.Coin_Virtual -= m_Data.m_Cost;
            }

            // CSInterfaceStore.Click_Close passes this flag to AddRoleInteractiveData when the
            // Normal store closes.
            m_InterfaceStore.m_IsUse = 1;
        }
        else if (CSInterfaceStore.s_StoreType == StoreType.PVP)
        {
            CSDataCenter.m_PKHallRoad.Coin_PVP -= m_Data.m_Cost;
        }
        else if (CSInterfaceStore.s_StoreType == StoreType.Elite)
        {
            CSDataCenter.m_PKHallRoad.Coin_Elite -= m_Data.m_Cost;
        }

        // Records the bought item ID and amount in CSDatabase before the store's coin labels are
        // redrawn.
        CSDatabase.instance.SetItemData(m_Data.m_ItemID, m_Data.m_ItemAmount);
        m_InterfaceStore.UpdateCoin();

        CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("StoreBuyOK"), 3.0f);
        // The callback is invoked without a null check, so Show must always receive one.
        m_BuyCallback();
    }
}
