using UnityEngine;
using System.Collections;

/// <summary>
/// Elite training screen. It asks for the stages and for the rival of the stage the player has
/// reached, starts the fight against that rival, and resets the stages for vcoin.
/// </summary>
public class CSInterfaceElite : MonoBehaviour {

	public static CSInterfaceElite s_instance;

	[SerializeField] UILabel m_StageNumber;		// stage reached / stages
	[SerializeField] UISprite m_RivalIcon;
	[SerializeField] UILabel m_RivalName;
	[SerializeField] UILabel m_RivalLv;
	[SerializeField] UILabel m_ResetCost;

	public CSElite_PlayerData m_Rival;			//目前關卡的對手
	CSDatabase.ChapterInfo m_ChapterData;		//目前關卡
	ArrayList m_Stages = new ArrayList();

	void Awake(){
		s_instance = this;
	}

	void OnEnable(){
		GetEliteBattleListS2C.onRespond += GetListResult;
		GetEliteBattleRivalS2C.onRespond += GetRivalResult;
		ReEliteBattleS2C.onRespond += ResetResult;
	}

	void OnDisable(){
		GetEliteBattleListS2C.onRespond -= GetListResult;
		GetEliteBattleRivalS2C.onRespond -= GetRivalResult;
		ReEliteBattleS2C.onRespond -= ResetResult;
	}

	void OnDestroy(){
		s_instance = null;
	}

	void Start(){

		CSInterfaceBasicInfo.s_instance.OnBasicDisplay( BASICINFO.ALL_RETURN );

		CSCharManager.instance.SetRoleLightActive( ROLE_LIGHT.NULL );

		Init();

		//將對戰讀條關掉
		Invoke ("HideBattleLoading", 0.5f);
	}

	/// <summary>
	/// 取得關卡列表, then the rival of the stage reached
	/// </summary>
	public void Init(){

		m_Rival = null;

		CSMessageWaitServer.s_instance.SetVisible( true );

		Hashtable data = null;

		if (!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			data = new Hashtable();
			data.Add ("res" , "0");
			data.Add ("list" , StageList());
		}

		GetEliteBattleListC2S.Send( data );
	}

	/// <summary>
	/// The stages of the chapter table, as the offline replies list them.
	/// </summary>
	ArrayList StageList(){
		ArrayList list = new ArrayList();
		foreach( CSDatabase.ChapterInfo Info in CSDatabase.instance.GetChapterData( CSDatabase.CSChapterType.EliteBattle ) ){
			list.Add( Info.m_ID.ToString() );
		}
		return list;
	}

	public void GetListResult( int Error , ArrayList ResultData ){

		CSMessageWaitServer.s_instance.SetVisible( false );

		if( Error != 0 ){
			CSMessageDisplay.s_instance.OnMessageDisplay( Localization.Get( "GetEliteBattleList_" + Error ) , 3f);
			return;
		}

		m_Stages = ResultData;

		GetRival();
	}

	/// <summary>
	/// 取得對手: the stage index is the player's progress; past the last stage there is none.
	/// </summary>
	void GetRival(){

		int _Index = Progress();
		m_ChapterData = CSDatabase.instance.GetChapterInfoById( CSDatabase.instance.GetFirstEliteBattleChapterData().m_ID + _Index );

		Show();

		if( _Index >= m_Stages.Count || m_ChapterData == null ){
			return;
		}

		CSMessageWaitServer.s_instance.SetVisible( true );

		Hashtable data = null;

		if (!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			data = new Hashtable();
			data.Add ("res" , "0");
			data.Add ("rival" , CSElite_NPC.NewOpponent( CSDatabase.instance.GetRandomRole().m_id ));
		}

		GetEliteBattleRivalC2S.Send( _Index , data );
	}

	/// <summary>
	/// Stages won; a login without elite progress (offline) starts at the first.
	/// </summary>
	int Progress(){
		return System.Math.Max( 0 , CSDataCenter.m_PKHallRoad.ChapterLevel_EliteBattle - CSDatabase.instance.GetFirstEliteBattleChapterData().m_ID );
	}

	public void GetRivalResult( int Error , CSRespondData.EliteData ResultData ){

		CSMessageWaitServer.s_instance.SetVisible( false );

		if( Error != 0 ){
			CSMessageDisplay.s_instance.OnMessageDisplay( Localization.Get( "GetEliteBattleRival_" + Error ) , 3f);
			return;
		}

		if( ResultData.rival == null ){
			return;
		}

		m_Rival = CSElite_NPC.ParseOpponentData( ResultData.rival );

		Show();
	}

	void Show(){

		m_StageNumber.text = Mathf.Min( Progress() + 1 , m_Stages.Count ) + "/" + m_Stages.Count;

		m_ResetCost.text = CSDatabase.instance.GetCostData( CSDatabase.CostType.EliteBattleReset , true ).m_Cost.ToString();

		if( m_Rival == null ){
			m_RivalName.text = string.Empty;
			m_RivalLv.text = string.Empty;
			return;
		}

		m_RivalIcon.spriteName = "head_" + m_Rival.m_RoleID;
		m_RivalName.text = m_Rival.m_RoleName;
		m_RivalLv.text = Localization.Get("LvText") + m_Rival.m_PlayerLv.ToString();
	}

	//---------------------------------------------------------------------------

	/// <summary>
	/// 按下 挑戰 按鈕
	/// </summary>
	public void ClickFight(){

		if( m_Rival == null ){
			return;
		}

		//顯示讀條
		CSInterfaceBattleLoading.s_instance.SetVisible( true );

		Invoke("InitBattleUI" , 0.2f);
	}

	/// <summary>
	/// 先組好角色再進界面: the rival goes on the stage, which becomes the fight's chapter.
	/// </summary>
	void InitBattleUI(){

		m_ChapterData.m_ElitePlayerInfo = m_Rival;
		m_ChapterData.m_EliteNpcInfo = CSElite_NPC.ParseNpcData( m_Rival );

		CSGameManager.s_ChapterData = m_ChapterData;

		CSGameManager.s_CreateEnemyBodyCB = LoadBodyOK;

		CSGameManager.s_FightingNpcInfo = m_ChapterData.m_EliteNpcInfo;
	}

	void LoadBodyOK(){
		//进入战斗界面
		CSUIsManager.s_LoadMainUI( "InterfaceFighting" , "InterfaceElite" );
	}

	//---------------------------------------------------------------------------

	/// <summary>
	/// 重置關卡
	/// </summary>
	public void ClickReset(){

		CSDatabase.CSCostData _CSCostData = CSDatabase.instance.GetCostData( CSDatabase.CostType.EliteBattleReset , true );

		//判斷費用是否足夠
		if( CSDataCenter.m_PKHallRoad.Coin_Virtual - _CSCostData.m_Cost < 0 ){
			CSUIsManager.s_Load_Ask_IAP();
			return;
		}

		string _Text = Localization.Get("Mes_ResetElite");
		_Text = _Text.Replace ("##" , CSMessage.s_Color + _CSCostData.m_Cost + "[-]" );

		CSMessageChoose.s_instance.OnMessageDisplay( _Text , ClickResetOK , null , true, 140 );
	}

	void ClickResetOK(){

		CSMessageWaitServer.s_instance.SetVisible( true );

		Hashtable data = null;

		if (!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			CSDatabase.CSCost _CSCost = CSDatabase.instance.GetCost( CSDatabase.CostType.EliteBattleReset );

			data = new Hashtable();
			data.Add ("res" , "0");
			data.Add ("coin" , CSDatabase.instance.GetCostData( CSDatabase.CostType.EliteBattleReset , true ).m_Cost);
			data.Add ("next_coin" , CSDatabase.instance.GetCostDataByIndex( CSDatabase.CostType.EliteBattleReset , _CSCost.m_Times + 1 , true ).m_Cost);
			data.Add ("times" , _CSCost.m_Times + 1);
			data.Add ("list" , StageList());
		}

		ReEliteBattleC2S.Send( data );
	}

	/// <summary>
	/// The reply's list is the stages after the reset, played again from the first.
	/// </summary>
	public void ResetResult( int Error , CSRespondData.RestartEliteBattle ResultData ){

		CSMessageWaitServer.s_instance.SetVisible( false );

		if( Error != 0 ){
			CSMessageDisplay.s_instance.OnMessageDisplay( Localization.Get( "ReEliteBattle_" + Error ) , 3f);
			return;
		}

		//扣掉點數
		CSDataCenter.m_PKHallRoad.Coin_Virtual -= ResultData.coin;

		if( CSTalkingData.s_instance != null ){
			CSTalkingData.s_instance.OnPurchase( "ReEliteBattle" , ResultData.coin , 1 );
		}

		CSDatabase.instance.SetCostTimes( CSDatabase.CostType.EliteBattleReset , ResultData.times );

		CSDataCenter.m_PKHallRoad.ChapterLevel_EliteBattle = CSDatabase.instance.GetFirstEliteBattleChapterData().m_ID;
		CSDataCenter.s_instance.ResetRoleEliteData();

		m_Rival = null;
		m_Stages = new ArrayList( ResultData.data );

		GetRival();
	}

	void HideBattleLoading(){
		CSInterfaceBattleLoading.s_instance.SetVisible( false );
	}
}
