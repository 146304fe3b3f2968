/*
 * Runs the serial-code redemption panel. ClickExchange checks the code length, clears earlier
 * results and sends the code; the response arrives through CodeRedemptionS2C.onRespond, which this
 * component listens to only while enabled. A successful response adds currencies to the shared
 * team packet, stores items, replaces AP, level and experience with the server's values, and lays
 * out one icon per reward in a scroll view. A failure shows a localized message keyed by the error
 * code.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 兌換序號
/// </summary>
public class CSInterfaceSettingExchange : MonoBehaviour 
{
	[SerializeField] private UIPanel m_Panel;						// 介面
	[SerializeField] private GameObject m_ExchangeResult;			// 兌換結果容器
	[SerializeField] private UIInput m_ExchangeInput;				// 兌換輸入
	
	[SerializeField] private GameObject m_ItemPrefab;               // 物件預製體
	[SerializeField] private UIScrollView m_ItemScrollView;			// 物件容器

	/// <summary>
	/// Reward icon objects created by ShowReward; Clear destroys them before each new redemption.
	/// </summary>
	private ArrayList m_DataList = new ArrayList();			// 物件資料

	#region 方法
	// 註冊兌換回應
	void OnEnable ()
	{
		// Subscribing here and unsubscribing in OnDisable means that Hide, which deactivates the
		// object, also stops responses from reaching this panel.
		CodeRedemptionS2C.onRespond += CodeRedemptioResult;
	}
	
	// 取消註冊兌換回應
	void OnDisable()
	{
		CodeRedemptionS2C.onRespond -= CodeRedemptioResult;
	}
	
	// 顯示
	public void Show()
	{
		gameObject.SetActive(true);
		CSUIsManager.s_PanelEffect(m_Panel, true);
		
		m_ExchangeResult.SetActive(false);
		
		m_ExchangeInput.defaultText = Localization.Get("Setting_ExchangeNote");
	}

	public void ClickCancel()
	{
		CSMessageItem.s_instance.OnMessageHide();
		CSUIsManager.s_PanelEffect(m_Panel, false, Hide);
	}
	
	// 隱藏
	public void Hide()
	{
		gameObject.SetActive(false);
	}


	// 點選兌換
	public void ClickExchange()
	{
		CSMessageItem.s_instance.OnMessageHide();
		// The code must be exactly as long as the input's character limit; with a limit of 12, an
		// 11-character code is rejected.
		if (m_ExchangeInput.value.Length != m_ExchangeInput.characterLimit) 
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Setting_ExchangeError1"), 3f);
			return;
		}
		
		Clear();
		DoExchange();
	}


  /// <summary>
  /// Builds and sends the same request as DoExchange.
  /// </summary>
  public void AddItem()
  {
    CSMessageWaitServer.s_instance.SetVisible(true);

    Hashtable FakeHallRoad = null;
    
    // Debug
    if (!CSNetworkManager.s_NowNetwork.m_Connection)
    {
      ArrayList TempReward = new ArrayList();
      ArrayList TempVCoin = new ArrayList();

      TempVCoin.Add(100);
      TempVCoin.Add(200);
      TempVCoin.Add(300);
      TempVCoin.Add(100);
      
      FakeHallRoad = new Hashtable(); 
      FakeHallRoad.Add("res", 0);
      FakeHallRoad.Add("lv", CSDataCenter.m_PKHallRoad.LV);
      FakeHallRoad.Add("exp", CSDataCenter.m_PKHallRoad.Exp);
      FakeHallRoad.Add("ap", CSDataCenter.m_PKHallRoad.AP);
      FakeHallRoad.Add("ap_time", CSDataCenter.m_PKHallRoad.APLastAddTime * 1000);
      FakeHallRoad.Add("reward", TempReward);
      FakeHallRoad.Add("vcoin", TempVCoin);
      FakeHallRoad.Add("give_exp", 0);
      FakeHallRoad.Add("give_ap", 0);
    }

    CodeRedemptionC2S.Send(m_ExchangeInput.value, FakeHallRoad);
  }

	// 兌換
	private void DoExchange()
	{
		// The wait indicator stays up until CodeRedemptioResult hides it.
		CSMessageWaitServer.s_instance.SetVisible(true);
		
		// Without a connection, a local table is built from the current level, experience, AP and
		// AP time multiplied by 1000, plus a fixed coin list, and is sent with the code; when
		// connected, null is sent.
		Hashtable FakeHallRoad = null;
		
		// Debug
		if (!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			ArrayList TempReward = new ArrayList();
			ArrayList TempVCoin = new ArrayList();

			TempVCoin.Add(100);
			TempVCoin.Add(200);
			TempVCoin.Add(300);
			TempVCoin.Add(100);
			
			FakeHallRoad = new Hashtable(); 
			FakeHallRoad.Add("res", 0);
			FakeHallRoad.Add("lv", CSDataCenter.m_PKHallRoad.LV);
			FakeHallRoad.Add("exp", CSDataCenter.m_PKHallRoad.Exp);
			FakeHallRoad.Add("ap", CSDataCenter.m_PKHallRoad.AP);
			FakeHallRoad.Add("ap_time", CSDataCenter.m_PKHallRoad.APLastAddTime * 1000);
			FakeHallRoad.Add("reward", TempReward);
			FakeHallRoad.Add("vcoin", TempVCoin);
			FakeHallRoad.Add("give_exp", 0);
			FakeHallRoad.Add("give_ap", 0);
		}

		CodeRedemptionC2S.Send(m_ExchangeInput.value, FakeHallRoad);
	}

	/// <summary>
	/// 兌換序號處理
	/// </summary>
	/// <param name="Result"> 2013/10/09_從0成功_~~~</param>
	public void CodeRedemptioResult(int Error, CSRespondData.CodeRedemptionData Result)
	{
		CSMessageWaitServer.s_instance.SetVisible(false);
		
		if (Error != 0) 
		{
			// Any non-zero error shows the message keyed by that code, e.g. error 3 looks up
			// "CodeRedemption_3", and leaves the input and the results untouched.
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("CodeRedemption_" + Error), 3f);
			return;
		}
		
		m_ExchangeResult.SetActive(true);
		
		m_ExchangeInput.value = string.Empty;
		
		// Currency amounts are added to the current balances rather than replacing them.
		CSDataCenter.m_PKHallRoad.Coin_General += Result.gcoin;
		CSDataCenter.m_PKHallRoad.Coin_Virtual += Result.vcoin;
		CSDataCenter.m_PKHallRoad.Coin_PVP += Result.pcoin;
		CSDataCenter.m_PKHallRoad.Coin_Elite += Result.ecoin;
		
		// 統計talking data
		if (CSTalkingData.s_instance != null && Result.vcoin > 0) 
		{
			CSTalkingData.s_instance.OnReward("CodeRedemption", Result.vcoin);      
		}

		var TheRewardInfo = new System.Collections.Generic.List<CSDatabase.RewardInfo>();
		
		// Each item reward is stored and listed first. The exp, gcoin, vcoin, pcoin and ap entries
		// follow, each only when its amount is above zero.
		foreach (CSRespondData.Reward TheReward in Result.reward) 
		{
			CSDatabase.instance.SetItemData(TheReward.id, TheReward.amount);
			
			TheRewardInfo.Add(CSDatabase.NewRewardInfo(TheReward.id, TheReward.amount, TheReward.original_id, TheReward.original_amount));
		}
		
		if (Result.give_exp > 0)
		{
			TheRewardInfo.Add(
				CSDatabase.NewRewardInfo("exp", Result.give_exp, string.Empty,0)
				);
		}

		if(Result.gcoin > 0){
				TheRewardInfo.Add(
					CSDatabase.NewRewardInfo("gcoin", Result.gcoin, string.Empty,0)
				);
		}

		if(Result.vcoin > 0){
				TheRewardInfo.Add(
					CSDatabase.NewRewardInfo("vcoin", Result.vcoin, string.Empty,0)
				);
		}

		if(Result.pcoin > 0){
				TheRewardInfo.Add(
				CSDatabase.NewRewardInfo("pcoin", Result.pcoin, string.Empty,0)
				);
		}

		if (Result.give_ap > 0)
		{
			TheRewardInfo.Add(
				CSDatabase.NewRewardInfo("ap", Result.give_ap, string.Empty,0)
				);
		}
		
		PacketHallRoad r_NWPKHallRoadInfo = CSDataCenter.m_PKHallRoad;
		
		// AP and level are recorded before the server's values overwrite them, and the new level
		// is recorded after.
		CSGameManager.s_PKHallRoadApBefore = r_NWPKHallRoadInfo.AP;
		CSGameManager.s_PKHallRoadLevelBefore = r_NWPKHallRoadInfo.LV; 
		
		r_NWPKHallRoadInfo.AP = Result.ap;
		r_NWPKHallRoadInfo.APLastAddTime = Result.ap_time;
		
		r_NWPKHallRoadInfo.LV = Result.lv;
		r_NWPKHallRoadInfo.Exp = Result.exp;

		CSGameManager.s_PKHallRoadLevelAfter = r_NWPKHallRoadInfo.LV;
		
		ShowReward(TheRewardInfo);
	}

	private void Clear()
	{
		foreach (GameObject TempItemObject in m_DataList) 
		{
			Destroy(TempItemObject);
		}
		
		m_DataList.Clear();
		
		m_ExchangeResult.SetActive(false);
	}
	
	private void ShowReward(System.Collections.Generic.List<CSDatabase.RewardInfo> Data)
	{
		foreach (CSDatabase.RewardInfo TempData in Data) 
		{
			GameObject ItemObject = (GameObject)GameObject.Instantiate(m_ItemPrefab, Vector3.zero, Quaternion.identity);
			
			ItemObject.transform.parent = m_ItemScrollView.transform;
			ItemObject.transform.localScale = Vector3.one;
			// Icons sit in one row, 105 units apart in creation order: the first at x 0, the
			// second at 105, the third at 210.
			ItemObject.transform.localPosition = new Vector3(105 * m_DataList.Count, 0, 0);
			
			m_DataList.Add(ItemObject);
			
			CSItemObject TempItem = ItemObject.gameObject.GetComponentInChildren<CSItemObject>();
			TempItem.ShowNewJigsawNumber(TempData, true, CSMessageItem.s_instance.OverItem);
				TempItem.SetDragEnable(true);
		}
			
		// Resetting after all icons are added moves the scroll view back to its start.
		m_ItemScrollView.ResetPosition();
	}
	#endregion
}
