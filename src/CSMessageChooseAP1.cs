/*
 * Shows a dialog for restoring AP, either with the owned AP item or with a coin purchase limited
 * by the VIP allowance. OnMessageDisplay fills the labels from CSDatabase and stores a one-shot
 * callback. ClickBuy and ClickUse check locally, raise the wait overlay and send requests; without
 * a network connection the request carries a locally built result table. Replies come through
 * static events subscribed only while enabled, and the two handlers update AP and coin in
 * CSDataCenter, show the result and run the callback. Start leaves the object's active state as it
 * was loaded.
 */
using UnityEngine;
using System.Collections;

public class CSMessageChooseAP1 : MonoBehaviour 
{
    public static CSMessageChooseAP1 s_instance = null;

    public UIPanel m_Panel;
   
	public CSItemObject			m_ItemObject;

	public UILabel				m_BuyTimes;
	public UILabel				m_ItemAmount;
	public UILabel				m_BuyAdd;
	public UILabel				m_ItemAdd;
	public UILabel				m_BuyCost;

	// database buy data
	private CSDatabase.ItemInfo m_ItemInfo;

	/// <summary>
	/// Set on each display and cleared after it runs once on success.
	/// </summary>
	private System.Action		m_UseCallback = null;

	//-------------------------
	private string				m_ColorItemAdd;
	private string				m_ColorItemAmount;
	private string				m_ColorBuyAdd;
	private string				m_ColorBuyAmount;

	void Awake() 
	{
		// Only registers the instance. The m_Color fields are never assigned, so they stay null
		// and concatenate as empty strings, and each label keeps its own color.
		s_instance = this;
	}
 	
	void OnEnable()
	{
		// Subscribed for as long as the object is enabled; OnDisable removes the same handlers.
		UseItemS2C.onRespond += UseItemResponse;
		BuyAPS2C.onRespond += RecoveryAPOK;
	}

	void OnDisable()
	{
		UseItemS2C.onRespond -= UseItemResponse;
		BuyAPS2C.onRespond -= RecoveryAPOK;
	}
 
	void Start () 
	{
	}

	public void OnMessageDisplay( System.Action UseCallback )
	{
        this.gameObject.SetActive( true );
        CSUIsManager.s_SetChildList( this.gameObject, true );

		// A null result hides the icon and shows 0 for both item values.
		m_ItemInfo = CSDatabase.instance.GetApIem();

        m_UseCallback = UseCallback;

        int ItemValue = 0;
		int ItemAmount = 0;
		if ( m_ItemInfo != null )
		{
			m_ItemObject.gameObject.SetActive( true );
            m_ItemObject.SetData( m_ItemInfo.m_id, 0, null, null, false, false, true );

            ItemValue = m_ItemInfo.m_effectValue;
			ItemAmount = m_ItemInfo.Amount;
		}
		else
		{
			m_ItemObject.gameObject.SetActive( false );
		}
        
		string ColorMes = "[FFB900]";
		string OnMessage = Localization.Get("MessageApAdd");
        OnMessage = OnMessage.Replace( "##", ColorMes + ItemValue.ToString() + "[-]" );
        m_ItemAdd.text = m_ColorItemAdd + OnMessage + "[-]";

		OnMessage = Localization.Get("OwnAcccessoryCount");
        OnMessage = OnMessage.Replace( "##", ColorMes + ItemAmount.ToString() + "[-]" );
		m_ItemAmount.text =  m_ColorItemAmount + OnMessage + "[-]";

		// m_Cost is the coin price of the next purchase, and m_Value is the AP it grants.
		CSDatabase.CSCostData CurrentFellowCostData = CSDatabase.instance.GetCostData( CSDatabase.CostType.BuyAP, true );
        m_BuyCost.text = CurrentFellowCostData.m_Cost.ToString() ;

		CSDatabase.CSCost CSData = CSDatabase.instance.GetCost( CSDatabase.CostType.BuyAP );

		OnMessage = Localization.Get("MessageApAdd");
		OnMessage = OnMessage.Replace( "##", ColorMes + CurrentFellowCostData.m_Value.ToString() + "[-]" );
		m_BuyAdd.text = m_ColorBuyAdd + OnMessage + "[-]";

		OnMessage = "(" + Localization.Get("Mes_BuyTimes") + ")";
		// Remaining purchases, shown next to the allowance: 2 bought of 5 gives "3/5".
		int TimesCount = CSDataCenter.s_instance.m_VIP.m_BuyApTimes - CSData.m_Times;
		OnMessage = OnMessage.Replace("##", ColorMes + TimesCount.ToString() + "/" + CSDataCenter.s_instance.m_VIP.m_BuyApTimes + "[-]");

		m_BuyTimes.text = m_ColorBuyAmount + OnMessage + "[-]";
	}
 
	private void Close()
	{
		this.CloseFinish();
	}

	public void CloseFinish()
	{
	}

	public void ClickBuy()
	{
		// check coin
		CSDatabase.CSCostData CurrentFellowCostData = CSDatabase.instance.GetCostData( CSDatabase.CostType.BuyAP, true );
		// A shortfall opens the purchase prompt, for example 30 coin against a price of 50.
		if ( CSDataCenter.m_PKHallRoad.Coin_Virtual - CurrentFellowCostData.m_Cost < 0 )
		{
			CSUIsManager.s_Load_Ask_IAP( null );
			return;
		}

		// check buy times
		CSDatabase.CSCost CSData = CSDatabase.instance.GetCost( CSDatabase.CostType.BuyAP );

		int TimesCount = CSDataCenter.s_instance.m_VIP.m_BuyApTimes - CSData.m_Times;
		// Zero or fewer remaining, as with 5 bought of 5, stops with a notice and no request.
		if( TimesCount <= 0 )
		{
			CSMessageDisplay.s_instance.OnMessageDisplay( Localization.Get("BuyTimesFull"), 3.0f );
			return;
		}

		CSMessageWaitServer.s_instance.SetVisible( true );
		
		Hashtable LocalParams = null;

        // Without a connection, the table carries the reply values: current price and AP, the last
        // AP time times 1000, and the next purchase count.
        if (!CSNetworkManager.s_NowNetwork.m_Connection)
        {
            LocalParams = new Hashtable();
            LocalParams.Add("res", "0");
            LocalParams.Add("coin", CurrentFellowCostData.m_Cost);
            LocalParams.Add("ap", CurrentFellowCostData.m_Value);
            LocalParams.Add("ap_time", CSDataCenter.m_PKHallRoad.APLastAddTime * 1000L);

            // next_coin is read from the ChangeCoin cost entry at index m_Times + 1.
            CurrentFellowCostData = CSDatabase.instance.GetCostDataByIndex(CSDatabase.CostType.ChangeCoin, CSData.m_Times + 1, true);
            LocalParams.Add("next_coin", CurrentFellowCostData.m_Cost);
            LocalParams.Add("buy_ap_times", CSData.m_Times + 1);
        }

        BuyAPC2S.Send( LocalParams );
	}

	void RecoveryAPOK( int Error, CSRespondData.BuyAP CostData )
	{
		CSMessageWaitServer.s_instance.SetVisible( false );

		// A failure shows the "BuyAP_" text for the code and keeps the current AP and coin.
		if( Error != 0 )
		{
			CSMessageDisplay.s_instance.OnMessageDisplay( Localization.Get( "BuyAP_" + Error ), 3.0f );
			return;
		}
		
		this.Close();

		// Totals change by the amounts in the reply, not by the displayed figures.
		CSDataCenter.m_PKHallRoad.AP += CostData.ap;
		CSDataCenter.m_PKHallRoad.APLastAddTime = CostData.ap_time;
		CSDataCenter.m_PKHallRoad.Coin_Virtual -= CostData.coin;

		if ( null != CSTalkingData.s_instance )
		{
			CSTalkingData.s_instance.OnPurchase("BuyAP", CostData.coin, 1 );
		}

		// The stored purchase count comes from the reply and feeds the next remaining-times check.
		CSDatabase.instance.SetCostTimes( CSDatabase.CostType.BuyAP, CostData.buy_ap_times );

		string HitMessage = Localization.Get("Message_RecoveryAP");
		HitMessage = HitMessage.Replace("##", CSMessage.s_Color + CostData.ap.ToString() + "[-]" );

		CSMessageDisplay.s_instance.OnMessageDisplay( HitMessage, 3.0f );

		if ( null != m_UseCallback )
		{
			m_UseCallback();
			m_UseCallback= null;
		}
	}

	/// <summary>
	/// Returns without a request when there is no AP item, or when offline with none owned.
	/// </summary>
	public void ClickUse()
	{
        // When connected, a zero item count does not stop the request; the error code in the reply
        // decides what is shown.
        if ( m_ItemInfo == null || ( !CSNetworkManager.s_NowNetwork.m_Connection && m_ItemInfo.Amount <= 0 ) )
        {
            return;
        }

        CSMessageWaitServer.s_instance.SetVisible( true );

        if ( CSNetworkManager.s_NowNetwork.m_Connection )
        {
				Debug.Log( "xxxxxxxxxxxxxxxxxxxxxxUSE" );
				UseItemC2S.Send( m_ItemInfo.m_id, 1, string.Empty, null );
        }
        else
        {
            Hashtable LocalParams = new Hashtable();
            LocalParams.Add( "res", 0 );
            LocalParams.Add( "id", m_ItemInfo.m_id );
            LocalParams.Add( "amount", 1 );
            UseItemC2S.Send( m_ItemInfo.m_id, 1, string.Empty, LocalParams );
        }
        
    }

    void UseItemResponse( int error, Hashtable parameter )
    {
        CSMessageWaitServer.s_instance.SetVisible( false );
        if ( error != 0 )
        {
            // These four codes have localized "UseItem_" texts; other codes show fixed text with
            // the number.
            if ( error == 1002 || error == 1003 || error == 1015 || error == 1022 )
            {
                CSMessageDisplay.s_instance.OnMessageDisplay( Localization.Get( "UseItem_" + error ), 3.0f );
            }
            else
            {
                CSMessageDisplay.s_instance.OnMessageDisplay( "錯誤代碼[" + error + "]", 3.0f );
            }
            return;
        }

        this.Close();

        // One item per use, matching the amount of 1 sent by ClickUse.
        --m_ItemInfo.Amount;

        CSDataCenter.m_PKHallRoad.AP += m_ItemInfo.m_effectValue;

        string HitMessage = Localization.Get( "Message_RecoveryAP" );
        HitMessage = HitMessage.Replace( "##", CSMessage.s_Color + m_ItemInfo.m_effectValue.ToString() + "[-]" );

        CSMessageDisplay.s_instance.OnMessageDisplay( HitMessage, 3.0f );

        if ( null != m_UseCallback )
        {
            m_UseCallback();
            m_UseCallback = null;
        }
	}

	public void ClickCancel()
	{
		this.Close();
	}
}
