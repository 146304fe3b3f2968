/*
 * Builds the in-app purchase shop: a scrolling two-column grid of product rows, a monthly-VIP
 * teaser and a VIP benefits popup. Init clears any existing rows and rebuilds them from the data
 * centre's IAP list, grouped by the month flag in descending order. Entries that are hidden or
 * have no store product info are skipped. Each row is a CSInterfaceIAPItem that shows its own
 * price, frame and bonus badges, and forwards clicks back to the shop, which passes them to the
 * data centre's purchase call. ProductFinish refreshes every row's text and fires a one-shot
 * callback. CSInterfaceIAP_VIP fills its benefit labels once in Awake by comparing VIP levels 0
 * and 1.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween.Core;
using System;

//*******************************
// IAP介面
//*******************************
public class CSInterfaceIAP : MonoBehaviour
{
    public static CSInterfaceIAP s_instance;

    [SerializeField]
    private UIPanel m_Panel;
    [SerializeField]
    private GameObject m_ItemPrefab;
    [SerializeField]
    private UIScrollView m_ItemScrollView;
    [SerializeField]
    private UILabel m_VIP_Info;
    [SerializeField]
    private CSInterfaceIAP_VIP m_InterfaceIAP_VIP;
    [SerializeField]
    private UILabel m_WarnMessage;

    /// <summary>
    /// One-shot hook: ProductFinish invokes it once and then sets it to null, so a caller must
    /// assign it again before each purchase.
    /// </summary>
    public static System.Action s_PurchaseSucceededCB;

    List<GameObject> m_ItemArray = new List<GameObject>();
    List<CSInterfaceIAPItem> m_ScriptArray = new List<CSInterfaceIAPItem>();    

    void Awake()
    {
        s_instance = this;
        m_VIP_Info.color = Color.white;
    }

    void Start()
    {
        Init();
    }

    void OnDestroy()
    {
        s_instance = null;
    }

    public void Init()
    {
        String IAP_Warn = "IAP_Warn";
        // The warning is hidden when its localization entry is empty or equals the key itself; the
        // code treats both as having no text.
        if (String.IsNullOrEmpty(Localization.Get(IAP_Warn))
            || Localization.Get(IAP_Warn) == IAP_Warn)
        {
            m_WarnMessage.gameObject.SetActive(false);
        }
        else
        {
            m_WarnMessage.gameObject.SetActive(true);
            m_WarnMessage.text = Localization.Get(IAP_Warn);
        }
        
        CSIAP MonthIAP = CSDataCenter.s_instance.GetMonthIAP();
        if(MonthIAP != null && MonthIAP.m_Value_First > 0)
        {
            String VIPInfo = Localization.Get("VIP_Info");
            VIPInfo = VIPInfo.Replace("##", "[FF0000]" + MonthIAP.m_Value_First + "[135BAB]");
            m_VIP_Info.text = "[135BAB]" + VIPInfo;
        }
        else
        {
            m_VIP_Info.text = String.Empty;
        }

        // Old rows are destroyed and both lists cleared before rebuilding, so Init can be called
        // again without duplicating rows.
        for (Int32 i = 0; i < m_ItemArray.Count; ++i)
        {
            GameObject Item = m_ItemArray[i] as GameObject;
            Destroy(Item);
        }
        m_ItemArray.Clear();
        m_ScriptArray.Clear();

        // 獲取資料
        SortingData();

        m_ItemScrollView.ResetPosition();
    }

    private void SortingData()
    {
        List<CSIAP> ItemValue = CSDataCenter.s_instance.GetAllIAPData();
        // Products are grouped by m_IsMonth. Each pass of the while loop takes the largest
        // remaining key and adds that whole group, so with keys 1 and 0 the monthly group comes
        // first. Order within a group follows GetAllIAPData.
        Dictionary<Int32, List<CSIAP>> MonthArray = new Dictionary<Int32, List<CSIAP>>();

        foreach(CSIAP Data in ItemValue)
        {
            if (MonthArray.ContainsKey(Data.m_IsMonth) == true)
            {
                MonthArray[Data.m_IsMonth].Add(Data);
            }
            else
            {
                List<CSIAP> NewMonthArray = new List<CSIAP>();
                NewMonthArray.Add(Data);
                MonthArray.Add(Data.m_IsMonth, NewMonthArray);
            }
        }

        while(MonthArray.Count > 0)
        {
            Int32 SelectKey = 0;
            foreach (Int32 Key in MonthArray.Keys)
            {
                if (Key > SelectKey)
                    SelectKey = Key;
            }

            foreach (CSIAP Data in MonthArray[SelectKey])
            {
                AddItem(Data);
            }

            MonthArray.Remove(SelectKey);
        }
    }

    private void AddItem(CSIAP _Data)
    {
        if (_Data.m_IsHide == true)
            return;

        CSIAPManager.ProductInfo _ProductInfo = CSIAPManager.instance.GetItemByID(_Data.m_ID);

        if (_ProductInfo == null)
            return;

        // Grid position comes from the count of rows already added, so skipped entries leave no
        // gaps. Example: the fourth row (count 3) goes to column 1, row 1, at (460, -155).
        Int32 I = m_ItemArray.Count % 2;
        Int32 J = m_ItemArray.Count / 2;

        GameObject Item = (GameObject)Instantiate(m_ItemPrefab, Vector3.zero, Quaternion.identity);
        Item.transform.parent = m_ItemScrollView.transform;
        Item.transform.localScale = Vector3.one;
        Item.transform.localPosition = new Vector3(I * 460, J * -155, 0);
        m_ItemArray.Add(Item);

        CSInterfaceIAPItem InterfaceIAPItem = Item.gameObject.GetComponentInChildren<CSInterfaceIAPItem>();
        InterfaceIAPItem.SetData(this, _Data, _ProductInfo);
        m_ScriptArray.Add(InterfaceIAPItem);
    }

    public void ClickVIP()
    {
        m_InterfaceIAP_VIP.Show();
    }

    public void ClickClose()
    {
        CSUIsManager.s_PanelEffect(m_Panel, false, CloseFinish);
    }

    public void CloseFinish()
    {
        if(CSUIRoleNameplate.instance != null)
        {
            // The nameplate's second skill slot is refreshed on close, since a purchase can change
            // what VIP level 1 unlocks.
            CSUIRoleNameplate.instance.m_skillSlot2.Refresh();
        }
        Destroy(this.gameObject);
        CSUIsManager.s_SetChildList(this.gameObject, false);
        Resources.UnloadUnusedAssets();
    }

    public void ClickItem(CSIAP data)
    {
        CSDataCenter.s_instance.PurchaseProduct(data);
    }

    public void ProductFinish()
    {
        foreach(CSInterfaceIAPItem UI in m_ScriptArray)
        {
            UI.UpdateText();
        }

        if (s_PurchaseSucceededCB != null)
        {
            s_PurchaseSucceededCB();
            s_PurchaseSucceededCB = null;
        }
    }
}


//*******************************
// IAP介面Item
//*******************************
public class CSInterfaceIAPItem : MonoBehaviour
{
    public bool Fixed1st;
	public GameObject UI3750;
	public GameObject UI350;
    
    [SerializeField]
    private UILabel m_Titel;
    [SerializeField]
    private UILabel m_Value;
    [SerializeField]
    private UILabel m_Day;
    [SerializeField]
    private UILabel m_Description;
    [SerializeField]
    private UISprite m_Icon;
    [SerializeField]
    private UISprite m_Ribbon;

    // v2.0 特價（折扣）
    [SerializeField]
    private UISprite m_OnSale;
    [SerializeField]
    private UILabel m_OnSaleValue;

    [SerializeField]
    private UISprite m_Frame;

    [SerializeField]
    private UISprite m_Double;
    [SerializeField]
    private UILabel m_DoubleValue;

    private CSInterfaceIAP m_InterfaceIAP;
    private CSIAP m_Data;

    private Color m_InitColor;

    void Awake()
    {
        m_InitColor = m_Description.color;
        m_Day.color = Color.white;
        m_Day.text = String.Empty;
    }

    void OnEnable()
    {
        if (Fixed1st)
        {
        }
    }

    public void SetData(CSInterfaceIAP InterfaceIAP, CSIAP Data, CSIAPManager.ProductInfo _ProductInfo)
    {
        m_InterfaceIAP = InterfaceIAP;
        m_Data = Data;

        m_Titel.text = m_Data.m_ItemName;

        m_Value.text = _ProductInfo.price;

        m_Icon.spriteName = m_Data.m_Icon;

        m_Ribbon.gameObject.SetActive(m_Data.m_IsRibbon);

        m_OnSale.gameObject.SetActive(m_Data.m_IsOnSale);

        // The frame is picked from the last character of the icon name. A non-digit or "0" gives
        // frame 0, 1 to 5 give that number minus one (so "...3" gives 2), and 6 to 9 give frame 6.
        // Monthly products always get the red frame instead.
        String Icon = m_Data.m_Icon.Substring(m_Data.m_Icon.Length - 1, 1);

        Int32 IconLevel = 0;
        Int32.TryParse(Icon, out IconLevel);

        if (IconLevel == 0)
        {
            m_Frame.spriteName = CSDatabase.instance.GetFrameName(0);
        }
        else if (IconLevel < 6)
        {
            m_Frame.spriteName = CSDatabase.instance.GetFrameName(IconLevel - 1);
        }
        else
        {
            m_Frame.spriteName = CSDatabase.instance.GetFrameName(6);
        }

        if (m_Data.m_IsMonth > 0)
            m_Frame.spriteName = "item_frame_red";

        UpdateText();
    }

	void Update(){
		// When the title equals one of two fixed strings, a bonus suffix and a 20% badge are
		// added. After the suffix is added the title no longer matches, so this runs once per row.
		if (m_Titel.text == "3750 เพชร" || m_Titel.text == "3750 Daimond")
		{
            m_Titel.text += " [FF0000FF] +750[-]";
            m_DoubleValue.text = "20%";
            m_Double.gameObject.SetActive(true);
		}
	}

    public void UpdateText()
    {
        m_Description.color = Color.white;

		// The sale badge turned on in SetData is reset here and shown again only for a non-monthly
		// product with m_Bonus above zero in the else branch below.
		m_OnSale.gameObject.SetActive(false);

        if (m_Data.m_IsMonth > 0)
        {
            m_Double.gameObject.SetActive(false);

            // A monthly product shows the remaining month count from the data centre, or nothing
            // when that count is zero or less.
            if (CSDataCenter.s_instance.Month > 0)
            {
                String MonthLast = Localization.Get("IAP_MonthLast");
                m_Day.text = MonthLast.Replace("##", CSMessage.s_Color + CSDataCenter.s_instance.Month.ToString() + "[-]");
            }
            else
            {
                m_Day.text = String.Empty;
            }
        }
        else
        {
            Debug.Log("xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxFirst1");
            // When CheckIsFirstIap returns false, the first-purchase bonus badge shows if
            // m_Bonus_First is positive. Otherwise the regular bonus appears in the sale badge.
            if (!CSDataCenter.s_instance.CheckIsFirstIap(m_Data.m_ID))
            {
                Debug.Log("xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxFirst2ID" + m_Data.m_ID);
                Debug.Log("xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxFirst3Bonus" + m_Data.m_Bonus_First);
				m_Double.gameObject.SetActive(m_Data.m_Bonus_First > 0);

				m_DoubleValue.text = m_Data.m_Bonus_First.ToString() + "%";
            }
            else
            {
                m_Double.gameObject.SetActive(false);
                Debug.Log("xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxFirst4ID" + m_Data.m_ID);
                Debug.Log("xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxFirst5Bonus" + m_Data.m_Bonus);
				if (m_Data.m_Bonus > 0f)
                {
					m_OnSaleValue.text = "+" + m_Data.m_Bonus.ToString() + "%";
                    m_OnSale.gameObject.SetActive(true);
                }
            }
        }

        // The label stays white so the BBCode colour captured in Awake decides the text colour.
        m_Description.text = CSColor.GetBBCode(m_InitColor) + m_Data.GetDescription(true) + "[-]";
    }

    void ClickItem()
    {
        CSButtonAudioScript.ButtonSound(CSButtonAudioScript.Button_Type.CONFIRM);

        m_InterfaceIAP.ClickItem(m_Data);
    }
}


//*******************************
// IAP_VIP說明介面
//*******************************
public class CSInterfaceIAP_VIP : MonoBehaviour
{
    [SerializeField]
    private UILabel[] m_Label;

    void Awake()
    {
        // Every label is cleared first, so slots not filled below stay empty.
        foreach (UILabel Label in m_Label)
        {
            Label.text = String.Empty;
        }

        CSDatabase.CSVIP NowVIP = CSDatabase.instance.GetVipDataByLevel(0);
        CSDatabase.CSVIP MoneyGMonthVIP = CSDatabase.instance.GetVipDataByLevel(1);

        // Count is the next free label slot. Each shown row moves it on by one, so optional rows
        // leave no gaps; Count must stay below m_Label.Length.
        Int32 Count = 0;

        #region VIP固定獎勵
        CSDatabase.MissionInfo MissionData = CSDatabase.instance.GetMissionInfoById(MoneyGMonthVIP.m_MissionID);
        if (MissionData != null)
        {
            Int32 VcoinValue = -1;
            // 聯賽通行證
            Int32 PassTicketValue = -1;
            
            // Only the "vcoin" reward and any item whose effect code is PassTicket are picked from
            // VIP level 1's mission. A row appears only when the amount is above zero.
            foreach (CSDatabase.RewardInfo Reward in MissionData.m_reward)
            {
                if (Reward.m_ID == "vcoin")
                {
                    VcoinValue = Reward.m_Amount; 
                }
                else
                {
                    CSDatabase.ItemInfo _itemInfo = CSDatabase.instance.GetItemInfoById(Reward.m_ID);
                    // LeagueTicket_M
                    if (_itemInfo != null && _itemInfo.m_effectCode == CSDatabase.ItemEffectCode.PassTicket)
                    {
                        PassTicketValue = Reward.m_Amount;
                    }
                }
            }

            if (VcoinValue > 0)
            {
                SetData(Count, "VIP_Mission1", VcoinValue);
                ++Count;
            }

            if (PassTicketValue > 0)
            {
                SetData(Count, "VIP_Mission2", PassTicketValue);
                ++Count;
            }
        }

        SetData(Count, "VIP_BuyAP", NowVIP.m_BuyApTimes, MoneyGMonthVIP.m_BuyApTimes);
        ++Count;

        SetData(Count, "VIP_BuyTP", NowVIP.m_BuyTrainingTimes, MoneyGMonthVIP.m_BuyTrainingTimes);
        ++Count;

        SetData(Count, "VIP_MaxTP", NowVIP.m_TrainingPointMax, MoneyGMonthVIP.m_TrainingPointMax);
        ++Count;

        SetData(Count, "VIP_ResetElite", NowVIP.m_EliteBattleRestartTimes, MoneyGMonthVIP.m_EliteBattleRestartTimes);
        ++Count;

        SetData(Count, "VIP_ChangeCoin", NowVIP.m_ChangeCoinTimes, MoneyGMonthVIP.m_ChangeCoinTimes);
        ++Count;
        #endregion

        // VIP加入的獎勵
        if (MoneyGMonthVIP.m_SkillAmount > 1)
        {
            SetData(Count, "VIP_UnlockSkill2");
            ++Count;
        }

        Hide();
    }

    /// <summary>
    /// -999 means "no value". Value1 goes into "##" and Value2 into "@@", each in red, then the
    /// text switches back to the base blue.
    /// </summary>
    private void SetData(Int32 Acc, String Text, Int32 Value1 = -999, Int32 Value2 = -999)
    {
        String LocalText = Localization.Get(Text);
        if (Value1 != -999)
        {
            LocalText = LocalText.Replace("##", "[FF0000]" + Value1 + "[135BAB]");
        }
        if (Value2 != -999)
        {
            LocalText = LocalText.Replace("@@", "[FF0000]" + Value2 + "[135BAB]");
        }

        m_Label[Acc].color = Color.white;
        m_Label[Acc].text = "[135BAB]" + LocalText;
    }

    public void Show()
    {
        this.gameObject.SetActive(true);
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }
}
