/*
 * Store screen for the type held in the static s_StoreType, which must be set before the screen
 * starts. Init shows the matching currency panel and refresh note, then lays out the cached offers
 * from CSDataCenter, or fetches them from the server first; GetStoreResult draws them either way.
 * Tapping an item opens the shared CSInterfaceStoreInfo popup. Refresh asks for confirmation
 * showing the price and remaining times, checks the balance, and has CSDataCenter refresh the list
 * before coins and offers are redrawn. Closing records store use for the Normal store and destroys
 * the screen after its panel effect.
 */
using UnityEngine;
using System;
using System.Collections;
using Holoville.HOTween;

/// <summary>
/// One store offer. m_ID is the offer ID sent with a purchase, and m_ItemID is the item granted. In
/// the Normal store, m_CostType 0 means coins and any other value means cash. CSInterfaceStoreInfo
/// sets m_IsSoldOut after a successful purchase.
/// </summary>
public class CSStoreData
{
    public int m_ID;
    public string m_ItemID;
    public int m_ItemAmount;
    public int m_CostType;
    public int m_Cost;
    public bool m_IsOnSale;
    public bool m_IsSoldOut;
}

public class CSInterfaceStore : MonoBehaviour
{
    public static CSInterfaceStore s_instance;
    public static StoreType s_StoreType;

    // local
    public UIPanel m_Panel;

    public UILabel m_CoinValue_PVP;
    public UILabel m_CoinValue_General;
    public UILabel m_CoinValue_Virtual;
    public UILabel m_CoinValue_Elite;

    public GameObject m_ItemPrefab;
    public UIScrollView m_ItemScrollView;

    // 前後移動按鈕
    public UISprite m_LeftButton;
    public UISprite m_RightButton;

    public GameObject m_RefreshButton;

    // 商品資訊
    public CSInterfaceStoreInfo m_InfoScript;

    public GameObject m_Object_PVP;
    public GameObject m_Object_Normal;
    public GameObject m_Object_Elite;

    public UILabel m_Time;

    /// <summary>
    /// Stays 0 until a Normal-store purchase sets it to 1. It is reported when the screen closes.
    /// </summary>
    public int m_IsUse = 0;

    ArrayList m_ItemArray = new ArrayList();
    /// <summary>
    /// Written by both Click_Refresh and SetRefreshButton. Refresh_OK reads the last stored value
    /// and treats null as no refresh left to buy.
    /// </summary>
    CSDatabase.CSCostData m_CostData;

    void Awake()
    {
        s_instance = this;
    }

    void OnDestroy()
    {
        s_instance = null;
    }

    void Start()
    {
        // The popup is hidden before Init runs, and Init hides it again through CloseFinish.
        m_InfoScript.gameObject.SetActive(false);
        if (CSTutorialManager.Instance.IsInTutorial())
        {
            CSTutorialManager.Instance.DoTutorial(null);
        }

        CSCharManager.instance.SetRoleLightActive(ROLE_LIGHT.EQUIP);

        Init();
        UpdateCoin();
    }

    public void UpdateCoin()
    {
        if (s_StoreType == StoreType.Normal)
        {
            m_CoinValue_General.text = CSDataCenter.m_PKHallRoad.Coin_General.ToString();
            m_CoinValue_Virtual.text = CSDataCenter.m_PKHallRoad.Coin_Virtual.ToString();
        }
        else if (s_StoreType == StoreType.PVP)
        {
            m_CoinValue_PVP.text = CSDataCenter.m_PKHallRoad.Coin_PVP.ToString();
        }
        else if (s_StoreType == StoreType.Elite)
        {
            m_CoinValue_Elite.text = CSDataCenter.m_PKHallRoad.Coin_Elite.ToString();
        }
    }

    void Show(ArrayList AllItmeData)
    {
        // Old items are destroyed before the null check, so a null list leaves the grid empty.
        Clear();

        if (AllItmeData == null)
        { return; }

        foreach (CSStoreData Obj in AllItmeData)
        {
            // Items fill two rows, column by column. Index 5 gives column 2, row 1, placed at
            // (500, -220).
            int Idx_X = m_ItemArray.Count / 2;
            int Idx_Y = m_ItemArray.Count % 2;
            GameObject Item = Instantiate(m_ItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            Item.transform.parent = m_ItemScrollView.transform;
            Item.transform.localScale = Vector3.one;
            Item.transform.localPosition = new Vector3(250 * Idx_X, -220 * Idx_Y, 0);
            m_ItemArray.Add(Item);

            CSInterfaceStoreItem Script = Item.gameObject.GetComponentInChildren<CSInterfaceStoreItem>();
            Script.SetData(this, Obj);
        }

        m_ItemScrollView.ResetPosition();

        // 要不要顯示左右按鈕
        if (AllItmeData.Count <= 6)
        {
            m_LeftButton.gameObject.SetActive(false);
            m_RightButton.gameObject.SetActive(false);
        }
        else
        {
            m_LeftButton.gameObject.SetActive(true);
            m_RightButton.gameObject.SetActive(true);
        }
    }

    void Clear()
    {
        // Item
        if (m_ItemArray != null)
        {
            foreach (GameObject Object in m_ItemArray)
            { Destroy(Object); }
            m_ItemArray.Clear();
        }
    }

    public void Init()
    {
        m_InfoScript.CloseFinish();

        CSDatabase.EventTimeInfo Time = null;
        if (s_StoreType == StoreType.Normal)
        {
            m_Object_Normal.SetActive(true);
            m_Object_PVP.SetActive(false);
            m_Object_Elite.SetActive(false);
            Time = CSDatabase.instance.GetNextEventTimeInfoByType(CSDatabase.EventTimeCode.Normal_Market_Refresh);
        }
        else if (s_StoreType == StoreType.PVP)
        {
            m_Object_Normal.SetActive(false);
            m_Object_PVP.SetActive(true);
            m_Object_Elite.SetActive(false);
            Time = CSDatabase.instance.GetNextEventTimeInfoByType(CSDatabase.EventTimeCode.PVP_Market_Refresh);
        }
        else if (s_StoreType == StoreType.Elite)
        {
            m_Object_Normal.SetActive(false);
            m_Object_PVP.SetActive(false);
            m_Object_Elite.SetActive(true);
            Time = CSDatabase.instance.GetNextEventTimeInfoByType(CSDatabase.EventTimeCode.PVP_Market_Refresh);
        }

        // Refresh time
        if (Time != null)
        { m_Time.text = Localization.Get("Store_Note") + " " + Localization.Get("Store_Note_" + Time.m_TimeString); }

        ArrayList AllItemData = CSDataCenter.s_instance.GetStoreDataByType(s_StoreType);
        // A null list returns before SetRefreshButton, so the refresh button keeps its previous
        // state. An empty list triggers a server fetch, with GetStoreResult as the callback.
        if (AllItemData == null)
        { return; }
        // 如果有資料就顯示，如果沒有就去和Server取
        if (AllItemData.Count > 0)
        { GetStoreResult(); }
        else
        { CSDataCenter.s_instance.GetStoreItemFromServer(s_StoreType, GetStoreResult); }

        SetRefreshButton();
    }

    /// <summary>
    /// Re-reads the list from CSDataCenter, so it draws whatever the fetch or refresh stored there.
    /// </summary>
    public void GetStoreResult()
    {
        ArrayList AllItemData = CSDataCenter.s_instance.GetStoreDataByType(s_StoreType);
        Show(AllItemData);
    }

    public void ClickItem(CSStoreData Data, Action BuyCallback)
    {
        m_InfoScript.Show(this, Data, BuyCallback);
    }

    public void Click_Close()
    {
        if (s_StoreType == StoreType.Normal)
        {
            // m_IsUse tells whether something was bought during this visit.
            CSDataCenter.s_instance.AddRoleInteractiveData(CSRoleInteractiveType.Store, m_IsUse, CSRoleInteractiveLoc.Null);
        }

        // Tutorial
        CSTutorialManager.Instance.Click(float.MaxValue);
        CSTutorialManager.Instance.DoTutorial(null);

        CSUIsManager.s_PanelEffect(m_Panel, false, CloseFinish);
    }

    /// <summary>
    /// Unity destroys the object at the end of the frame, so the following lines can still use
    /// this.gameObject. Unused assets are unloaded afterwards.
    /// </summary>
    public void CloseFinish()
    {
        Destroy(this.gameObject);
        CSUIsManager.s_SetChildList(this.gameObject, false);
        Resources.UnloadUnusedAssets();
    }

    public void Click_Refresh()
    {
        // During the tutorial, the refresh button only advances the tutorial and never refreshes
        // the store.
        if (CSTutorialManager.Instance.IsInTutorial())
        {
            CSTutorialManager.Instance.Click(float.MaxValue);
            CSTutorialManager.Instance.DoTutorial(null);
            return;
        }

        // Any store type other than Normal and PVP uses the Elite refresh cost.
        CSDatabase.CostType costType;
        string Message;

        if (s_StoreType == StoreType.Normal)
        {
            costType = CSDatabase.CostType.StoreRefresh_Normal;
            Message = Localization.Get("RefresStore");
        }
        else if (s_StoreType == StoreType.PVP)
        {
            costType = CSDatabase.CostType.StoreRefresh_PVP;
            Message = Localization.Get("RefresStorePVP");
        }
        else
        {
            costType = CSDatabase.CostType.StoreRefresh_Elite;
            Message = Localization.Get("RefresStoreElite");
        }

        CSDatabase.CSCost Cost = CSDatabase.instance.GetCost(costType);
        // With no cost entry, nothing happens. A null cost-data result goes straight to
        // Refresh_OK, which shows the BuyTimesFull message.
        if (Cost != null)
        {
            m_CostData = CSDatabase.instance.GetCostData(costType, true);
            if (m_CostData == null)
            { Refresh_OK(); return; }
            // Replace substitutes every "##". The price must therefore fill the base message
            // before the times line is added; only then does the second "##" receive the remaining
            // times.
            Message = Message.Replace("##", CSMessage.s_Color + m_CostData.m_Cost + "[-]");

            Message = Message + "\n(" + Localization.Get("Mes_RefreshTimes") + ")";
            Message = Message.Replace("##", CSMessage.s_Color + Cost.m_Times + "[-]");

            CSMessageChoose.s_instance.OnMessageDisplay(Message, Refresh_OK, null, true);
        }
    }

    void Refresh_OK()
    {
        if (m_CostData == null)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("BuyTimesFull"), 3.0f);
            return;
        }

        // A Normal-store refresh is paid from Coin_Virtual. A shortage opens the purchase prompt,
        // whose success only redraws the coins.
        if (s_StoreType == StoreType.Normal)
        {
            if (CSDataCenter.m_PKHallRoad.Coin_Virtual - m_CostData.m_Cost < 0)
            { CSUIsManager.s_Load_Ask_IAP(PurchaseSucceeded); return; }
        }
        else if (s_StoreType == StoreType.PVP)
        {
            if (CSDataCenter.m_PKHallRoad.Coin_PVP - m_CostData.m_Cost < 0)
            { CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Not Enough PVP Money"), 3.0f); return; }
        }

        else if (s_StoreType == StoreType.Elite)
        {
            if (CSDataCenter.m_PKHallRoad.Coin_Elite - m_CostData.m_Cost < 0)
            { CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Not Enough Elite Money"), 3.0f); return; }

        }

        // After CSDataCenter finishes the refresh, RefreshStoreResult redraws both coins and
        // offers.
        CSDataCenter.s_instance.RefreshStore(s_StoreType, RefreshStoreResult);
    }

    void PurchaseSucceeded()
    {
        UpdateCoin();
    }

    public void RefreshStoreResult()
    {
        UpdateCoin();
        GetStoreResult();
    }
    /// <summary>
    /// The button appears when no further cost data is returned or the next refresh has a positive
    /// price. It is hidden when no cost entry exists or the price is 0 or less.
    /// </summary>
    public void SetRefreshButton()
    {
        CSDatabase.CostType costType;

        if (s_StoreType == StoreType.Normal)
        { costType = CSDatabase.CostType.StoreRefresh_Normal; }
        else if (s_StoreType == StoreType.PVP)
        { costType = CSDatabase.CostType.StoreRefresh_PVP; }
        else
        { costType = CSDatabase.CostType.StoreRefresh_Elite; }

        CSDatabase.CSCost Cost = CSDatabase.instance.GetCost(costType);
        if (Cost != null)
        {
            m_CostData = CSDatabase.instance.GetCostData(costType, true);
            if (m_CostData == null || m_CostData.m_Cost > 0)
            { m_RefreshButton.SetActive(true); return; }
        }

        m_RefreshButton.SetActive(false);
    }
}
