/*
 * Drives the PVP lobby screen from the shared data center. Init draws the win-loss record, rank
 * rewards, challenge count, costs, rank digits, role and opponents, and three server replies are
 * handled only while the object is enabled. Buying challenges and resetting the cooldown share one
 * chain: a click checks virtual coin, then a confirm dialog calls the matching OK method. That
 * method sends a request or, when offline, builds a local reply table, and the reply handler
 * deducts coin, stores new counts and redraws prices. ClickBattle gates a fight, then hands the
 * opponent over after a delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CSInterfacePVP : MonoBehaviour {

	/// <summary>
	/// Set in Awake and reset to null in OnDestroy, so it refers to this screen only while the
	/// screen exists.
	/// </summary>
	public static CSInterfacePVP s_instance;

	//RightBase
	[SerializeField] GameObject m_RankButton;
	[SerializeField] GameObject m_ChangeRoleButton;
	/// <summary>
	/// Drawn in white for a chosen PVP role and in black when UpdateRole falls back to the first
	/// role.
	/// </summary>
	[SerializeField] UISprite m_RoleIcon;
	[SerializeField] UISprite m_RoleBG;
	[SerializeField] UILabel m_RoleLv;

	//BottomBase
	[SerializeField] UILabel m_RankRecord;
	/// <summary>
	/// Digit sprites for the rank number, filled by CSCommonFunctionScript.SetNumber using the
	/// "UI00_NumT2_" sprite prefix.
	/// </summary>
	[SerializeField] UISprite[] m_RankNumber;
	[SerializeField] UISprite m_CrownIcon;
	[SerializeField] UISprite m_RankIcon;
	[SerializeField] UILabel m_Coin_PVP;

	//Center	
	[SerializeField] CSInterfacePVP_OpponentItem[] m_OpponentItem;
	[SerializeField] GameObject m_RankMax;

	//Left
	[SerializeField] GameObject m_Times_BuyTimes;
	/// <summary>
	/// Price labels for buying challenges and resetting the cooldown; UpdateCost rewrites both from
	/// the current cost rows.
	/// </summary>
	[SerializeField] UILabel m_Times_BuyTimes_Cost;
	[SerializeField] GameObject m_Times_ResetCD;
	[SerializeField] GameObject m_Times_ResetCD_Info;
	[SerializeField] UILabel m_Times_ResetCD_Cost;
	[SerializeField] UILabel m_Times_ResetCDTime;
	[SerializeField] UILabel m_Times_ResetCDTimes;		//可以挑戰的次數

	//Reward
	[SerializeField] GameObject m_ItemPrefab;
	[SerializeField] UIScrollView m_ItemScrollView;
	/// <summary>
	/// Reward items currently under the scroll view, in creation order. NewRewardItem uses the
	/// count to place the next item, and Clear destroys them all.
	/// </summary>
	ArrayList m_ItemArray = new ArrayList();

	//Other
	[SerializeField] UISprite m_LogNote;

	/// <summary>
	/// Set by ClickBattle just before the delayed InitBattleUI reads it.
	/// </summary>
	CSPVP_PlayerData m_Data;			//玩家準備挑戰的PVP對手資料
	/// <summary>
	/// 1 selects the cooldown-reset prompt and any other value the buy-challenges prompt.
	/// ShowMessage sets it and MessageClickOK branches on it.
	/// </summary>
	int m_MessageType;

	void Awake(){
		s_instance = this;
	}

	void OnEnable(){
		// Handlers are attached only while enabled, and OnDisable removes the same three, so
		// re-enabling never registers a handler twice.
		GetPvPOpponentS2C.onRespond += GetOpponentResult;
		BuyPvPTimesS2C.onRespond += BuyPvpTimesOK;
		RefreshPvPCoolDownS2C.onRespond += RefreshCDTime;
	}
	
	void OnDisable(){
		GetPvPOpponentS2C.onRespond -= GetOpponentResult;
		BuyPvPTimesS2C.onRespond -= BuyPvpTimesOK;
		RefreshPvPCoolDownS2C.onRespond -= RefreshCDTime;
	}

	void OnDestroy(){
		s_instance = null;
		
		// Closes the role, skill and equip popups that this screen can open, except while the
		// application is quitting.
		if( !CSGameApplication.isQuitting ){
			CSMessageRolePVP.s_instance.OnMessageHide();
			CSMessageSkillInfo.s_instance.OnMessageHide();
			CSMessageEquipInfo.s_instance.OnMessageHide();
		}
	}

	void Start(){

		//設定基礎資訊
		CSInterfaceBasicInfo.s_instance.OnBasicDisplay( BASICINFO.ALL_RETURN );

		//關掉大廳角色燈光
		CSCharManager.instance.SetRoleLightActive( ROLE_LIGHT.NULL );

		//如果是PVP就會有排行榜
		m_RankButton.SetActive( CSSceneManager.s_instance.m_IsPVP );

		// Init redraws every section from CSDataCenter and requests opponents if a PVP role is
		// set.
		Init();

		//任務提醒操作
		SetPromptPVP();

		//將對戰讀條關掉
		Invoke ("HideBattleLoading", 0.5f);
	}

	/// <summary>
	/// 界面初始化
	/// </summary>
	public void Init(){

		//查看記錄提醒
		m_LogNote.gameObject.SetActive( CSDataCenter.s_instance.m_PvpLogChange );
		
		//戰績
		string _RecordText = Localization.Get("PVP_Record");
		// Both placeholders get padded numbers. For example, 12 wins and 3 losses put "12 " in
		// place of "##" and " 3 " in place of "@@".
		_RecordText = _RecordText.Replace ( "##" , CSDataCenter.s_instance.m_PVP_Win.ToString() + " " );
		_RecordText = _RecordText.Replace ( "@@" , " " + CSDataCenter.s_instance.m_PVP_Lose.ToString() + " " );
		m_RankRecord.text = _RecordText;

		//獎勵
		UpdateReward();

		//次數
		UpdateTimes();

		//更新貨幣
		UpdateCoin();

		//更新排名
		UpdateRankNumber();

		//消耗
		UpdateCost();

		//角色
		UpdateRole();

		//排名冠軍旗子
		if( CSDataCenter.s_instance.m_PVP_Rank == 1 ){
			// Rank 1 shows the top-rank marker. GetOpponentData also returns early at rank 1, so
			// at that rank the opponent slots stay hidden.
			m_RankMax.SetActive( true );	
		}
		else{
			m_RankMax.SetActive( false );
		}

		//對手
		foreach(CSInterfacePVP_OpponentItem item in m_OpponentItem ){
			// Every slot is hidden first, so earlier opponents do not show until GetOpponentResult
			// refills the slots.
			item.Hide();
		}

		// With no PVP role chosen yet, no opponents are requested; SetPVP_Role requests them once
		// the first role is assigned.
		if( CSDataCenter.s_instance.m_PVP_Role != string.Empty ){
			GetOpponentData();
		}
	}

	/// <summary>
	/// 提醒
	/// </summary>
	public void SetPromptPVP(){
		CSPromptManager.s_CheckTargetType( m_ChangeRoleButton.transform , CSPromptManager.TargetType.PVP ,null );
	}

	//---------------------------------------------------------------------------


	//完成角色設定
	//動作:換角色	
	// 更新角色資料
	// 如果是第一次設定則要更新對手排名、獎勵、對手
	//完成角色設定
	public void SetPVP_Role( string RoleID ){

		// True only if no role existed before this call, so the empty check has to run before
		// m_PVP_Role is overwritten.
		bool _FrisetSetting = false;
		if( CSDataCenter.s_instance.m_PVP_Role == string.Empty ){
			_FrisetSetting = true;
		}

		CSDataCenter.s_instance.m_PVP_Role = RoleID;

		//教學提示
		CSPromptManager.s_ReachTatget( CSPromptManager.TargetType.PVP );

		UpdateRole();

		// Rank, rewards and opponents are refreshed only on the first assignment; later role
		// changes redraw just the role display.
		if( _FrisetSetting ){
			UpdateRankNumber();
			UpdateReward();
			GetOpponentData();
		}
	}
	
	//---------------------------------------------------------------------------

	/// <summary>
	/// 取得對手
	/// </summary>
	void GetOpponentData(){

		//如果是第1名，排名不用變一樣
		if( CSDataCenter.s_instance.m_PVP_Rank == 1 ){
			// At rank 1 no request is sent and the wait indicator is not turned on, so no reply is
			// awaited.
			return;
		}

		//對戰讀條
		CSMessageWaitServer.s_instance.SetVisible( true );

		System.Collections.Hashtable data = null;

		// Offline, a local reply is built with three opponents from CSPVP_NPC.NewOpponent and
		// "res" set to "0". Connected, data stays null when passed to Send.
		if (!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			data = new System.Collections.Hashtable();
			
			var list = new System.Collections.ArrayList();
			
			if (CSDataCenter.s_instance.m_PVP_Rank != 1) 	//機器人
			{
				list.Add(CSPVP_NPC.NewOpponent(1));
				list.Add(CSPVP_NPC.NewOpponent(50));
				list.Add(CSPVP_NPC.NewOpponent(100));
			}
			
			data.Add ("res" , "0");
            data.Add ("list" , list);
        }

        GetPvPOpponentC2S.Send( data );

	}

	//解析排行榜回傳資料
	public void GetOpponentResult( int Error , List<CSRespondData.PvpOpponent> ResultData ){
		
		// The wait indicator is cleared before the error check, so it closes on failure as well as
		// on success.
		CSMessageWaitServer.s_instance.SetVisible( false );
		
		if( Error != 0 ){
			// The error code picks the localized text; for example, error 2 looks up
			// "GetPvPOpponent_2".
			CSMessageDisplay.s_instance.OnMessageDisplay( Localization.Get( "GetPvPOpponent_" + Error ) , 3f);	
			//錯誤訊息
			
			return;
		}
		
		//檢查資料庫，有沒有這個挑戰的角色
		for(int i = 0; i < ResultData.Count; i++ ){
			
			CSRespondData.PvpOpponent _Data = ResultData[i];
			
			// The same index goes to ParseOpponentData and selects the slot, so the order of
			// results fixes which slot shows which opponent.
			CSPVP_PlayerData _OpponentData = CSPVP_NPC.ParseOpponentData( i , _Data );
			
			CSInterfacePVP_OpponentItem _OpponentItem = m_OpponentItem[i];
			
			_OpponentItem.SetData( _OpponentData );
		}
	}

	//-----------------------------------------------------------------------------------

	/// <summary>
	/// 清除獎勵
	/// </summary>
	void Clear(){
		// Destroys each item's game object and empties the list. UpdateReward calls this first, so
		// items from an earlier update never stay alongside new ones.
		foreach( CSInterfacePVP_RewardItem Item in m_ItemArray ){
			Destroy( Item.gameObject );	
		}
		m_ItemArray.Clear();
	}

	/// <summary>
	/// 更新獎勵
	/// </summary>
	void UpdateReward(){

		//先清除原本的獎勵
		Clear();

		//取得獎勵
		CSDatabase.CSPvpReward _PvpReward = CSDatabase.instance.GetPvpRewardByRank( CSDataCenter.s_instance.m_PVP_Rank );

		// With no reward row for the current rank, the list stays empty after Clear and the scroll
		// view is not reset.
		if( _PvpReward == null ){
			return;
		}
		//新增獎勵
		CSInterfacePVP_RewardItem _Item = null;

		//General幣
		if( _PvpReward.m_Coin_General > 0 ){
			 // Each currency with a positive amount adds one item, in the order General, Virtual,
			 // PVP, followed by one item per reward entry. This order fixes the grid positions.
			 _Item = NewRewardItem( (int)CSInterfacePVP_RewardItem.Type.PVP_Coin_General , string.Empty , _PvpReward.m_Coin_General );
		}

		//Virtual幣
		if( _PvpReward.m_Coin_Virtual > 0 ){
			_Item = NewRewardItem( (int)CSInterfacePVP_RewardItem.Type.PVP_Coin_Virtual , string.Empty , _PvpReward.m_Coin_Virtual );
		}

		//PVP幣
		if( _PvpReward.m_Coin_PVP > 0 ){
			_Item = NewRewardItem( (int)CSInterfacePVP_RewardItem.Type.PVP_Coin_PVP , string.Empty , _PvpReward.m_Coin_PVP );
		}

		//物品
		foreach( CSDatabase.RewardInfo _Info in _PvpReward.m_ItemData ){
			_Item = NewRewardItem( (int)CSInterfacePVP_RewardItem.Type.PVP_Item, _Info.m_ID , _Info.m_Amount );
		}
		
		// The items on the last row get HideLine. An even count hides both items of the final
		// pair, and an odd count hides only the lone last item. For example, 4 items hide items 3
		// and 2 (zero-based), while 5 items hide only item 4. An empty list matches neither
		// branch.
		if( m_ItemArray.Count > 0 && m_ItemArray.Count % 2 == 0 ){
			
			_Item = null;
			
			_Item = m_ItemArray[ m_ItemArray.Count - 1] as CSInterfacePVP_RewardItem;
			
			if( _Item != null ){
				_Item.HideLine();				
			}
			
			_Item = null;
			
			_Item = m_ItemArray[ m_ItemArray.Count - 2] as CSInterfacePVP_RewardItem;
			
			if( _Item != null ){
				_Item.HideLine();				
			}			
		}
		else if( m_ItemArray.Count % 2 == 1 ){
			
			_Item = null;
			
			_Item = m_ItemArray[ m_ItemArray.Count - 1] as CSInterfacePVP_RewardItem;
			
			if( _Item != null ){
				_Item.HideLine();				
			}
		}
		
		//lock the position
		m_ItemScrollView.ResetPosition();
	}	


	private CSInterfacePVP_RewardItem NewRewardItem( int Type , string ID , int Amount ){

		// Places items two per row using the count before this item is added: x = (count % 2) *
		// 180 and y = -60 * (count / 2) - 60. For example, the third item (count 2) lands at (0,
		// -120) and the fourth at (180, -120).
		GameObject _OB = GameObject.Instantiate( m_ItemPrefab , Vector3.zero , Quaternion.identity ) as GameObject;
		_OB.transform.parent = m_ItemScrollView.transform;
		// Assigning transform.parent keeps the world transform, so the local scale and position
		// are set after parenting.
		_OB.transform.localScale = Vector3.one;
		
		//位置計算
		//兩個一排，共幾排
		_OB.transform.localPosition = new Vector3(
			(float)(m_ItemArray.Count % 2) * 180 , 
			(-60) * (int)(m_ItemArray.Count / 2) - 60  , 0.0f );
		
		CSInterfacePVP_RewardItem _Da = _OB.gameObject.GetComponentInChildren<CSInterfacePVP_RewardItem>();
		_Da.SetData( Type , ID , Amount );
		
		// The item is added only after positioning, so the next call sees the larger count.
		m_ItemArray.Add( _Da );
		
		return _Da;
	}

	void UpdateRankNumber(){
		CSCommonFunctionScript.SetNumber( m_RankNumber , CSDataCenter.s_instance.m_PVP_Rank , "UI00_NumT2_");
		// The crown and rank icons also depend on m_PVP_Rank; the helper receives the rank, not a
		// tier.
		CSCommonFunctionScript.SetCrownIcon( m_CrownIcon , m_RankIcon , CSDataCenter.s_instance.m_PVP_Rank );
	}

	void UpdateRole(){
		// With no valid PVP role, the first role's sprites are shown, tinted black and without
		// level text.
		PacketRoleInfo _RoleData = CSDataCenter.s_instance.GetRoleById( CSDataCenter.s_instance.m_PVP_Role );

		//沒有設定就……
		if( _RoleData == null ){
			_RoleData = CSDataCenter.s_instance.GetFirstRole();
			m_RoleIcon.color = Color.black;
			m_RoleLv.text = string.Empty;
		}
		else{
			m_RoleIcon.color = Color.white;
			m_RoleLv.text = Localization.Get("LvText") + _RoleData.LV.ToString();
		}
		
		// Sprite names are built from the role ID; a role ID X gives "head_X" and "bar_X".
		m_RoleIcon.spriteName = "head_" + _RoleData.RoleID;
		m_RoleBG.spriteName = "bar_" + _RoleData.RoleID;
	}

	//---------------------------------------------------------------------------

	/// <summary>
	/// 更新幣別資訊
	/// </summary>
	public void UpdateCoin(){
		// Reads the PVP coin from CSDataCenter.m_PKHallRoad. The reply handlers change only
		// virtual coin and do not call this.
		m_Coin_PVP.text = CSDataCenter.m_PKHallRoad.Coin_PVP.ToString();
	}

	/// <summary>
	/// 更新冷卻時間
	/// </summary>
	void FixedUpdate(){

		//是否在次數CD時間內，決定顯示CD時間還是重置時間按鈕
		if( CSDataCenter.s_instance.m_PVP_Times > 0 ){

			//是否有設定CD
			long _CD = CSDataCenter.s_PVP_RecoveryTime + CSDataCenter.s_instance.m_PVP_Time - CSDataCenter.s_instance.GetNowTime() ;
			
			// Remaining cooldown is recovery time plus m_PVP_Time minus now. For example, 600 +
			// 1000 - 1300 = 300, so the timer shows; at zero or below the info is hidden. With no
			// challenges left this block is skipped and the info keeps its last state.
			if( _CD > 0 ){
				string _TimeStr = CSCommonFunctionScript.TimeLongToString( _CD , 2 );
				m_Times_ResetCDTime.text = _TimeStr;
				m_Times_ResetCD_Info.gameObject.SetActive(true);
			}
			else{
				m_Times_ResetCD_Info.gameObject.SetActive(false);
			}
		}
		
	}
	//---------------------------------------------------------------------------

	public void ClickSettingRole(){

		CSTutorialManager.Instance.Click( float.MaxValue );

		CSUIsManager.s_LoadChildUI( "InterfacePVP_SettingRole" );
	}
	
	/// <summary>
	/// 更新冷卻時間
	/// </summary>
	public void Click_Refresh(){

		//花費銀幣數量
		CSDatabase.CSCostData _CSCostData = CSDatabase.instance.GetCostData( CSDatabase.CostType.PVP_CD , true );
		//判斷費用是否足夠
		if( CSDataCenter.m_PKHallRoad.Coin_Virtual - _CSCostData.m_Cost < 0 ){
			// If the current virtual coin minus the cost would go negative, the purchase prompt
			// loads instead of the confirm dialog. For example, 30 coin against a cost of 50 gives
			// -20.
			CSUIsManager.s_Load_Ask_IAP();
			return;
		}

		string _Text = GetMessageText(1);

		// Confirming calls Click_RefreshOK; the cancel action is null.
		CSMessageChoose.s_instance.OnMessageDisplay( _Text , Click_RefreshOK , null  , true, 140 );
		//確認是否刷新		
	}

	void Click_RefreshOK(){

		CSMessageWaitServer.s_instance.SetVisible( true );
		
		//無伺服器 
		System.Collections.Hashtable data = null;
		
		// Offline reply: "coin" is the current cost, "next_coin" is the cost at count + 1 or 0
		// when no such row exists, and "refresh_pvp_times" is the used count plus one.
		if (!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			//花費銀幣數量
			CSDatabase.CSCostData _CSCostData_1 = CSDatabase.instance.GetCostData( CSDatabase.CostType.PVP_CD , true );
			//花費幾次
			CSDatabase.CSCost _CSCost = CSDatabase.instance.GetCost( CSDatabase.CostType.PVP_CD );
			CSDatabase.CSCostData _CSCostData_2 = CSDatabase.instance.GetCostDataByIndex( CSDatabase.CostType.PVP_CD, _CSCost.m_Times + 1 , true );		
			
			data = new System.Collections.Hashtable();
			data.Add ("res" , "0");
			data.Add ("coin" , _CSCostData_1.m_Cost);
			
			if( _CSCostData_2 != null ){
				data.Add ("next_coin" , _CSCostData_2.m_Cost);
			}
			else{
				data.Add ("next_coin" , 0);
			}
			data.Add ("refresh_pvp_times" , _CSCost.m_Times + 1 );				//現在累積的次數+1
			data.Add ("pvp_flag" , CSDataCenter.s_instance.GetNowTime() * 1000);	//相對目前時間，產生秒數		
		}
		
		RefreshPvPCoolDownC2S.Send( data );
	}

	public void RefreshCDTime( int Error , CSRespondData.PvpResetCDTime ResultData ){

		CSMessageWaitServer.s_instance.SetVisible(false);
		
		// On error the error code picks the localized text, and coin, cooldown and counts are left
		// unchanged.
		if( Error != 0 ){
			CSMessageDisplay.s_instance.OnMessageDisplay( Localization.Get( "RefreshPvPCoolDown_" + Error ) , 3f);	
			return;
		}

		//扣掉點數
		CSDataCenter.m_PKHallRoad.Coin_Virtual -= ResultData.coin;

			//更新資訊
		if( CSTalkingData.s_instance != null ){
			// Purchase tracking is reported only when the CSTalkingData instance exists.
			CSTalkingData.s_instance.OnPurchase( "RefreshPvPCoolDown" , ResultData.coin , 1 );
		}

		
		//更新CD時間
		CSDataCenter.s_instance.m_PVP_Time = ResultData.pvp_flag - CSDataCenter.s_instance.GetNowTime();

		// The refresh count from the reply is stored, and UpdateCost then redraws both prices from
		// the database.
		CSDatabase.instance.SetCostTimes( CSDatabase.CostType.PVP_CD , ResultData.refresh_pvp_times );

		UpdateCost();
	}
	//---------------------------------------------------------------------------

	/// <summary>
	/// 購買挑戰次數
	/// </summary>
	public void Click_BuyTimes(){

		//花費銀幣數量
		CSDatabase.CSCostData _CSCostData = CSDatabase.instance.GetCostData( CSDatabase.CostType.PVP_Times , true );

		//判斷費用是否足夠
		if( CSDataCenter.m_PKHallRoad.Coin_Virtual - _CSCostData.m_Cost < 0 ){
			// Same coin check as Click_Refresh, but against the cost of buying challenges.
			CSUIsManager.s_Load_Ask_IAP();
			return;
		}
		
		//確認是否刷新		
		string _Text = GetMessageText(2);
		
		CSMessageChoose.s_instance.OnMessageDisplay( _Text , Click_BuyTimesOK , null  , true, 140 );
	}
	
	void Click_BuyTimesOK(){

		//每日次數限制
		CSDatabase.CSCost _CSCost = CSDatabase.instance.GetCost( CSDatabase.CostType.PVP_Times );

		// Remaining buys equal the VIP buy limit minus buys already made. For example, a limit of
		// 5 with 5 used gives 0, so the full message shows and nothing is sent.
		int _Times = CSDataCenter.s_instance.m_VIP.m_BuyPvpTimes - _CSCost.m_Times;

		if( _Times <= 0 ){
			CSMessageDisplay.s_instance.OnMessageDisplay( Localization.Get( "BuyTimesFull" ) , 3f);	
			return;
		}

		CSMessageWaitServer.s_instance.SetVisible( true );
		
		//無伺服器 
		System.Collections.Hashtable data = null;

		
		// Offline reply grants one challenge and reports the buy count as the used count plus one,
		// with "next_coin" 0 when no cost row exists for that count.
		if (!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			//花費銀幣數量
			CSDatabase.CSCostData _CSCostData_1 = CSDatabase.instance.GetCostData( CSDatabase.CostType.PVP_Times , true );
			CSDatabase.CSCostData _CSCostData_2 = CSDatabase.instance.GetCostDataByIndex( CSDatabase.CostType.PVP_Times , _CSCost.m_Times + 1 , true );
		
			data = new System.Collections.Hashtable();
			data.Add ("res" , "0");
			data.Add ("coin" , _CSCostData_1.m_Cost);

			data.Add ("pvp_times" , 1);

			if( _CSCostData_2 != null ){
				data.Add ("next_coin" , _CSCostData_2.m_Cost);
			}
			else{
				data.Add ("next_coin" , 0);
			}
			data.Add ("buy_pvp_times" , _CSCost.m_Times + 1 );
		}
		
		BuyPvPTimesC2S.Send( data );
	}
	
	public void BuyPvpTimesOK( int Error , CSRespondData.PvpBuyTimes ResultData ){
		
		CSMessageWaitServer.s_instance.SetVisible(false);
		
		if( Error != 0 ){
			CSMessageDisplay.s_instance.OnMessageDisplay( Localization.Get( "BuyPvPTimes_" + Error ) , 3f);	
			return;
		}	
		
		//扣掉點數
		CSDataCenter.m_PKHallRoad.Coin_Virtual -= ResultData.coin;

		//更新資訊
		if( CSTalkingData.s_instance != null ){
			CSTalkingData.s_instance.OnPurchase( "BuyPvPTimes" , ResultData.coin , 1 );
		}

		//增加次數
		CSDataCenter.s_instance.m_PVP_Times += ResultData.pvp_times;
		// The challenge count grows by the reply's pvp_times; UpdateTimes then swaps the buy panel
		// for the cooldown panel once the count is above zero.
		UpdateTimes();

		CSDatabase.instance.SetCostTimes( CSDatabase.CostType.PVP_Times , ResultData.buy_pvp_times );

		UpdateCost();
	}

	//---------------------------------------------------------------------------

	/// <summary>
	/// 排行按下
	/// </summary>
	public void Click_Rank(){

		CSUIsManager.s_LoadChildUI( "InterfacePVP_Rank" );
	}

	public void ClickBattleLog(){		
		// Opening the log clears the new-log marker on this screen.
		m_LogNote.gameObject.SetActive( false );

		CSUIsManager.s_LoadChildUI( "InterfacePVP_Log" );
	}

	//---------------------------------------------------------------------------

	/// <summary>
	/// 商店按下
	/// </summary>
	public void ClickExchange(){
		// The store type is set before the store UI loads.
		CSInterfaceStore.s_StoreType = StoreType.PVP;
		CSUIsManager.s_LoadChildUI( "InterfaceStore" );
	}

	/// <summary>
	/// 更新花費
	/// </summary>
	void UpdateCost(){

		//获取当前购买次数的花费---PVP表单
		CSDatabase.CSCostData _CSCostData_BuyCost = CSDatabase.instance.GetCostData( CSDatabase.CostType.PVP_Times , true );
		// Both prices come from GetCostData for their cost type, so they change after SetCostTimes
		// stores a new count.
		m_Times_BuyTimes_Cost.text = _CSCostData_BuyCost.m_Cost.ToString();	
		
		//获取当前重置的花费---PVP表单
		CSDatabase.CSCostData _CSCostData_ResetCost = CSDatabase.instance.GetCostData( CSDatabase.CostType.PVP_CD , true );
		m_Times_ResetCD_Cost.text = _CSCostData_ResetCost.m_Cost.ToString();	
	}

	/// <summary>
	/// 更新次數
	/// </summary>
	public void UpdateTimes(){

		//判斷購買是否顯示
		if( CSDataCenter.s_instance.m_PVP_Times > 0 ){
			// With challenges left the cooldown panel shows, otherwise the buy panel. The label
			// reads count over s_PVP_TimesMax, for example "3/5".
			m_Times_ResetCD.gameObject.SetActive(true);
			m_Times_BuyTimes.gameObject.SetActive(false);
		}
		else{
			m_Times_ResetCD.gameObject.SetActive(false);
			m_Times_BuyTimes.gameObject.SetActive(true);
		}

		//顯示次數
		m_Times_ResetCDTimes.text = CSDataCenter.s_instance.m_PVP_Times.ToString() + "/" + CSDataCenter.s_PVP_TimesMax.ToString();
	}
	
	/// <summary>
	/// 按下 挑戰 按鈕
	/// </summary>
	/// <param name="Data">Data.</param>
	public bool ClickBattle( CSPVP_PlayerData Data ){

		//判斷CD時間是否已經到了
		if( CSDataCenter.s_instance.m_PVP_Times > 0 ){

			//判斷是否超過重置冷卻時間，可以挑戰任意次數，時間-CD*刷新=剩餘CD時間
			long _CD = CSDataCenter.s_PVP_RecoveryTime + CSDataCenter.s_instance.m_PVP_Time - CSDataCenter.s_instance.GetNowTime() ;
						
			// A running cooldown opens the reset prompt (type 1) and returns false, without
			// storing the opponent.
			if( _CD > 0 ){
				ShowMessage( 1 );
				return false ;
			}
		}
		else{
			// No challenges left opens the buy prompt (type 2) and returns false.
			ShowMessage( 2 );
			return false ;
		}

		// InitBattleUI runs 0.2 seconds later through Invoke and reads m_Data, so m_Data has to be
		// set before that call.
		m_Data = Data;

		//顯示讀條
		CSInterfaceBattleLoading.s_instance.SetVisible( true );

		Invoke("InitBattleUI" , 0.2f);

		return true;
	}	


	/// <summary>
	/// 先組好角色再進界面
	/// </summary>
	private void InitBattleUI() {
		
		// The chapter is looked up by the opponent's role ID in the PVP chapter type.
		CSGameManager.s_ChapterData = CSDatabase.instance.GetChapterInfoByNpcId( m_Data.m_PvpOpponentData.roleId.ToString() , CSDatabase.CSChapterType.PVP);

		CSDatabase.NpcInfo _NpcInfo = CSPVP_NPC.ParseNpcData( m_Data );

		CSGameManager.s_PVP_Opponent = m_Data;

		// LoadBodyOK loads the fighting UI with "InterfacePVP" as the second argument.
		CSGameManager.s_CreateEnemyBodyCB = LoadBodyOK;

		CSGameManager.s_FightingNpcInfo = _NpcInfo;

	}
	
	/// <summary>
	/// 身體都造好了 進界面
	/// </summary>
	private void LoadBodyOK ()
	{
		//进入战斗界面
		CSUIsManager.s_LoadMainUI( "InterfaceFighting" , "InterfacePVP" );
	}




	/// <summary>
	/// 顯示提示訊息
	/// </summary>
	void ShowMessage( int Type ){

		//訊息起始設定
		m_MessageType = Type;

		//決定訊息標題
		string _Title;
		// The title is wrapped in CSMessage.s_Color, and the cost text from GetMessageText goes on
		// the line below it.
		if( m_MessageType == 1 ){
			_Title = Localization.Get("PVP_ResetCDTimeNote");
		}
		else{
			_Title = Localization.Get("PVP_BuyTimesNote");
		}

		_Title = CSMessage.s_Color + _Title + "[-]";
		// Confirming goes to MessageClickOK, which checks coin again before acting.
		_Title = _Title + "\n" + GetMessageText ( m_MessageType );
		//刷新冷卻時間或是購買挑戰金額

		CSMessageChoose.s_instance.OnMessageDisplay( _Title , MessageClickOK , null  , true, 140 );
	}

	/// <summary>
	/// 訊息上的文字後端
	/// </summary>
	private string GetMessageText( int Type ){



		//使用花費的部分數值
		CSDatabase.CSCostData _CSCostData;
		CSDatabase.CSCost _CSCost;

		//訊息模板
		string _Text;

		// Type 1 uses the cooldown-reset cost and template; any other value uses the
		// buy-challenges ones.
		if( Type == 1 ){
			_CSCostData = CSDatabase.instance.GetCostData( CSDatabase.CostType.PVP_CD , true );
			_CSCost = CSDatabase.instance.GetCost( CSDatabase.CostType.PVP_CD);

			//訊息顯示格式，花費得銀幣
			_Text = Localization.Get("Mes_BuyPvpCDTime");
		}
		else{
			_CSCostData = CSDatabase.instance.GetCostData( CSDatabase.CostType.PVP_Times , true );
			_CSCost = CSDatabase.instance.GetCost( CSDatabase.CostType.PVP_Times);
			
			//訊息顯示格式，花費得銀幣
			_Text = Localization.Get("Mes_BuyPvpTimes");
		}

		//金額
		_Text = _Text.Replace ("##" , CSMessage.s_Color + _CSCostData.m_Cost + "[-]" );



		// The count line is appended only after the cost Replace, because Replace changes every
		// "##"; appending it first would put the cost in both places.
		if( Type == 1 ){
		
			//購買數量
			_Text = _Text + "\n(" + Localization.Get("Mes_ResetTimes" ) + ")";
			_Text = _Text.Replace ("##" , CSMessage.s_Color + _CSCost.m_Times + "[-]" );
		}
		else{
			
			//花費數量
			_Text = _Text + "\n(" + Localization.Get("Mes_BuyTimes" ) + ")";
			int _Times = CSDataCenter.s_instance.m_VIP.m_BuyPvpTimes - _CSCost.m_Times;
			// For example, a limit of 5 with 2 buys used shows "3/5".
			_Text = _Text.Replace ("##" , CSMessage.s_Color + _Times + "/" + CSDataCenter.s_instance.m_VIP.m_BuyPvpTimes + "[-]" );
		
		}

		return _Text;
	}

	public void MessageClickOK(){
		
		//重置時間
		if( m_MessageType == 1 ){

			CSDatabase.CSCostData _CSCostData = CSDatabase.instance.GetCostData( CSDatabase.CostType.PVP_CD , true );

			// Coin is checked here because ShowMessage is reached from ClickBattle, which skips
			// the checks in Click_Refresh and Click_BuyTimes.
			if( CSDataCenter.m_PKHallRoad.Coin_Virtual - _CSCostData.m_Cost< 0 ){
				
				CSUIsManager.s_Load_Ask_IAP();
				return;
				
			}

			Click_RefreshOK();
			
		}
		//購買次數
		else{

			CSDatabase.CSCostData _CSCostData = CSDatabase.instance.GetCostData( CSDatabase.CostType.PVP_Times , true );

			if( CSDataCenter.m_PKHallRoad.Coin_Virtual - _CSCostData.m_Cost< 0 ){
				
				CSUIsManager.s_Load_Ask_IAP();
				return;
				
			}
			
			CSDatabase.CSCost _CSCost = CSDatabase.instance.GetCost( CSDatabase.CostType.PVP_Times );
			int _Times = CSDataCenter.s_instance.m_VIP.m_BuyPvpTimes - _CSCost.m_Times;
			
			// Click_BuyTimesOK repeats this limit check itself.
			if( _Times <= 0 ){
				CSMessageDisplay.s_instance.OnMessageDisplay( Localization.Get( "BuyTimesFull" ) , 3f);	
				return;
			}

			Click_BuyTimesOK();
		}

			
	}



	/// <summary>
	/// 隐藏 Hide Battle loading screen
	/// </summary>
	private void HideBattleLoading() 
	{
		
		// Runs 0.5 seconds after Start through Invoke; a running tutorial continues after the
		// loading screen hides.
		CSInterfaceBattleLoading.s_instance.SetVisible( false );
		
		//教學
		if ( CSTutorialManager.Instance.IsInTutorial() ) {
			
			CSTutorialManager.Instance.DoTutorial( null );
			
		}
		
	}


	//---------------------------------------------------------------------------	
	
	//---------------------------------------------------------------------------


	//生產一筆PVP物品
	public CSPVP_PlayerEquip NewEquipData( string ID ){

		// Level, quality and buff fields keep their defaults when the inventory has no entry for
		// the ID; the ID is set in every case.
		CSDatabase.InventoryInfo _InventoryInfo = CSDatabase.instance.GetInventoryInfoById( ID );
		
		CSPVP_PlayerEquip _PVP_PlayerEquip = new CSPVP_PlayerEquip();
		
		if( _InventoryInfo != null ){
			_PVP_PlayerEquip.m_Lv = _InventoryInfo.m_lv;
			_PVP_PlayerEquip.m_Quality = _InventoryInfo.Quality;
			_PVP_PlayerEquip.m_BuffSlot = _InventoryInfo.m_BuffSlot;
			_PVP_PlayerEquip.m_BuffProperty = _InventoryInfo.m_BuffProperty;
		}
		
		_PVP_PlayerEquip.m_ID = ID;

		return _PVP_PlayerEquip;

	}

	void IconPress(){

		// Without a PVP role, pressing the icon shows nothing.
		if( CSDataCenter.s_instance.m_PVP_Role == string.Empty ){
			return;
		}

		CSPVP_PlayerData _Data = new CSPVP_PlayerData();
		
		//排名
		_Data.m_RoleRank = CSDataCenter.s_instance.m_PVP_Rank;                   
		
		//挑戰希望的角色
		PacketRoleInfo _RoleData = CSDataCenter.s_instance.GetRoleById( CSDataCenter.s_instance.m_PVP_Role );
		_Data.m_RoleLv = _RoleData.LV;           
		_Data.m_RoleID =_RoleData.RoleID;                 
		_Data.m_RoleName = CSDataCenter.m_PKHallRoad.Name;

			//勝利次數
		_Data.m_Win = CSDataCenter.s_instance.m_PVP_Win;

		//数值
		CSPropertyValue _PropertyValue = CSDataCenter.GetRolePropertyValue( _RoleData );

		//装备数值
		CSPropertyValue _R_Ratio = CSDataCenter.GetRoleEquipPropertyValue( _RoleData );
		// Stats add up in three steps: base role values, then equipment values, then rune
		// additions from the equipped items.
		_PropertyValue.Add( _R_Ratio );
		
		//镶嵌符文的数值
		CSPropertyValue _Addition = CSDataCenter.GetEquipAddition( _RoleData.EquipIn );
		_PropertyValue.Add( _Addition );
		
		//记入数值
		_Data.m_PropertyValue = _PropertyValue;
		
		//装备
		_Data.m_Equip.Add( NewEquipData ( _RoleData.EquipIn[0] ));
		// Six equip slots are read, indices 0 through 5 of EquipIn.
		_Data.m_Equip.Add( NewEquipData ( _RoleData.EquipIn[1] ));
		_Data.m_Equip.Add( NewEquipData ( _RoleData.EquipIn[2] ));
		_Data.m_Equip.Add( NewEquipData ( _RoleData.EquipIn[3] ));
		_Data.m_Equip.Add( NewEquipData ( _RoleData.EquipIn[4] ));
		_Data.m_Equip.Add( NewEquipData ( _RoleData.EquipIn[5] ));

		// The popup opens at (-100, 100, 0); IconRelease hides it again.
		CSMessageRolePVP.s_instance.OnMessageDisplay( _Data , new Vector3( -100 , 100 , 0 ) , false ); 
	}

	void IconRelease(){
		CSMessageRolePVP.s_instance.OnMessageHide();
	}
}
