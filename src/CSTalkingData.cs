/*
 * Forwards account, currency, level-progress and payment events to the CSDataeye wrapper. Awake
 * registers the newest instance, Start initialises the wrapper with the scene manager's version,
 * and OnDestroy reports the exit. OnChargeRequest stores the coin value and an order id on the
 * CSIAP object, and OnChargeSuccess later reports that id with the price.
 */
using UnityEngine;

public class CSTalkingData : MonoBehaviour {

	public static CSTalkingData s_instance;

	void Awake()
	{
		// Each new component overwrites s_instance; CSSceneManager adds one only when none is
		// registered.
		s_instance = this;

	}

	// Use this for initialization
	void Start () {
		// Requires CSSceneManager.s_instance to be set, which is the case when the scene manager
		// added this component.
		CSDataeye.Init(CSSceneManager.s_instance.m_Version);
	}

	void OnDestroy(){
		End();
		CSDataeye.onKillProcessOrExit();
	}

	public void Begin()
	{
	}
	
	public void End()
	{
	}

	//帳號資料
	public void SetAccount()
	{
		// Sends the UID and network id, then one balance for each of the four currency types, each
		// under its own label.
		CSDataeye.DCAccount_login(CSDataCenter.m_PKRoleInfo.UID, CSDataManager.s_instance.GetCurrentNetworkId().ToString());
		CSDataeye.DDCCoin_setCoinNum(CSDataCenter.m_PKHallRoad.Coin_General, "一般");
		CSDataeye.DDCCoin_setCoinNum(CSDataCenter.m_PKHallRoad.Coin_Virtual, "鑽石");
		CSDataeye.DDCCoin_setCoinNum(CSDataCenter.m_PKHallRoad.Coin_Elite, "E幣");
		CSDataeye.DDCCoin_setCoinNum(CSDataCenter.m_PKHallRoad.Coin_PVP, "P幣");
	}

	public void SetLogout()
	{
		CSDataeye.DCAccount_logout();
	}

	//設定玩家等級
	public void SetLevel(int level)
	{
		CSDataeye.DCAccount_setLevel(level);
	}

	//虛擬幣訂單
	string GetOrderData(string ItemID)
	{
		// Turns GetNowTime's seconds into a date counted from the Unix epoch, shifted by eight
		// hours, and builds an id such as UID_ItemID_yyyyMMddHHmmss. Two requests for the same
		// item in the same second get the same id.
		System.DateTime dt = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
		dt = dt.AddSeconds(CSDataCenter.s_instance.GetNowTime());
		dt = dt.AddHours(8);
		string Part1 = CSDataCenter.m_PKRoleInfo.UID + "_" + ItemID + "_" + dt.ToString("yyyyMMddHHmmss");

		return Part1;
	}
	
	//請求充值
	public void OnChargeRequest(CSIAP Data)
	{
		if(Data == null)
			return;
		
		int Value;
		// A false first-purchase check gives m_Value_First; otherwise the value is m_Value_Second
		// plus m_ActivityAdd. For example, 100 plus a bonus of 20 stores 120 in m_TempCoin.
		if(CSDataCenter.s_instance.CheckIsFirstIap(Data.m_ID) == false)
		{
			Value = Data.m_Value_First;
		}
		else
		{
			Value = Data.m_Value_Second  + Data.m_ActivityAdd;
		}
		
		Data.m_TempCoin = Value;
		
		Data.m_orderID_Dataeye = GetOrderData(Data.m_ID);
	}
	
	//通知收到
	public void OnChargeSuccess(CSIAP Data)
	{		
		CSDataeye.DCVirtualCurrency_paymentSuccess(Data.m_orderID_Dataeye, Data.m_Price);
	}

	//开始地图
	public void BeginMission(string MissionID)
	{
	}

	//地图完成
	public void CompletedMission(string MissionID)
	{
	}

	///章节
	public void OnBeginMission(string MissionID, bool IsTutorial)
	{
		// Tutorial levels are not reported.
		if(IsTutorial == false)
			CSDataeye.DCLevels_begin(MissionID);
	}
	
	public void OnCompleted(string MissionID, bool IsTutorial)
	{		
		if(IsTutorial == false)
			CSDataeye.DCLevels_complete(MissionID);
	}

	public void OnFailed(string MissionID, string Cause)
	{		
		CSDataeye.DCLevels_fail(MissionID, Cause);
	}

	/// <summary>
	/// 购买消耗虚拟币
	/// </summary>
	/// <param name="item">购买的物品名称.</param>
	/// <param name="priceInVirtualCurrency">相应价格-虚拟币，不小于0.</param>
	/// <param name="itemNumber">购买物品的数目.</param>
	public void OnPurchase(string item, int priceInVirtualCurrency, int itemNumber = 1)
	{
		// Reports the spend together with the current virtual-coin balance.
		CSDataeye.DCCoin_lost(item, "鑽石", priceInVirtualCurrency, CSDataCenter.m_PKHallRoad.Coin_Virtual);
	}

	/// <summary>
	/// 使用道具.
	/// </summary>
	/// <param name="item">使用的道具名称.</param>
	/// <param name="itemNumber">使用的道具数目.</param>
	public void OnUse(string item, int itemNumber)
	{
	}

	/// <summary>
	/// 奖励虚拟币
	/// </summary>
	/// <param name="reason">奖励理由</param>
	/// <param name="virtualCurrencyAmount">虚拟币数量，数量大于0</param>
	public void OnReward(string reason, int virtualCurrencyAmount)
	{
		CSDataeye.DCCoin_gain(reason, "鑽石", virtualCurrencyAmount, CSDataCenter.m_PKHallRoad.Coin_Virtual);
	}

	/// <summary>
	/// 统计自定义事件.
	/// </summary>
	/// <param name="actionId">活动Id</param>
	/// <param name="title">标题</param>
	/// <param name="content">内容</param>
	public void OnEvent(string actionId, string title, string content)
	{
		CSDataeye.OnEvent(actionId, title, content);
	}

}
