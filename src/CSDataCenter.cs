/*
 * Client-side store for the logged-in player's game state, kept as one MonoBehaviour instance in
 * s_instance. It holds roles, chapters, friends, mail, missions, stores, lottery, IAP, PVP,
 * sign-in, activities and the wish pool, and provides static helpers that compute role and
 * equipment stats. Most features follow one pattern: a ...FromServer method stores a callback and
 * sends a request through a C2S sender, and the matching S2C handler, subscribed in OnEnable,
 * parses the reply into fields and then runs the callback. When
 * CSNetworkManager.s_NowNetwork.m_Connection is false, the request method builds a response table
 * with the server's keys and passes it to the sender; when connected it passes null.
 * SetDataWithLoginResult fills the state after login, and ResetData empties it. Pushed server
 * messages are held until LoginComplete becomes true and are then replayed.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public class CSDataCenter : MonoBehaviour
{
	/// <summary>
	/// Choosing a value other than None in the Inspector makes ShowLogKey log the matching state
	/// once on the next Update and then reset the field to None.
	/// </summary>
	public enum LogKeyType
	{
		None,
		GameState,
		TutorialIsFinish,
		TutorialIsUnLock,
		CurrentTimeScale,
		CurrentServerTime,
		HallroadLv,
		ChapterStatus
	}
	
	/// <summary>
	/// Serializable so it shows as a foldout in the Inspector; Note is only an Inspector label and
	/// has no other use in this class.
	/// </summary>
	[System.Serializable]
	public class ExceptionHandling
	{
		[SerializeField]
		private string Note = "按F12 送出封包";
		public TutorialType SendChangeTeachingFlag = TutorialType.None;
	}
	
	/// <summary>
	/// Set by server message type 1 in ServerMessageEvent; nothing in this class reads or resets
	/// it.
	/// </summary>
	public static bool s_anotherForceLogin = false;
	
    public static int s_RecoveryAPTime = 360;
    public static int s_RecoveryPointTime = 600;
	public static CSDataCenter s_instance;
    public static string CS_Tutorial = "Tutorial_";
	
	public static int s_BattleNpcTimesMax = 60;
	public static int s_SpecialMaxTime = 5;
	public static int s_OutSideMaxTime = 2;
	public static int s_EliteResetFreeTimes = 1;
	
	public static int s_FriendMax = 40;
	public static int s_SendCdTime = 86400;
	public static int s_GetApMax = 50;
	public static int s_GetApValue = 2;
	
	public static int s_RecoveryTime_LotteryNormal = 600;
	public static int s_RecoveryTime_LotteryVirtual = 144000;
	public static int s_LotteryFreeChooseTimes = 6;
	
	public static int s_PVP_RecoveryTime = 600;
	public static int s_PVP_TimesMax = 5;
	
	/// <summary>
	/// Backing fields for the two static properties below. The getters refresh these fields from
	/// PlayerPrefs on every read, so PlayerPrefs is the real store and these only hold the last
	/// value seen.
	/// </summary>
	private static CSDatabase.FISTTYPE m_FightFist;//攻擊方式
	private static CSDatabase.FIGHTMODE m_FightMode;//攻擊模式
	
	/// <summary>
	/// Stored in PlayerPrefs under "FightFist" as an int, so the choice survives restarts and is
	/// shared by every account on the device. The setter saves at once.
	/// </summary>
	public static CSDatabase.FISTTYPE s_FightFist
	{
		set 
		{
			m_FightFist = value;
			
			PlayerPrefs.SetInt ("FightFist", (int)m_FightFist);
			PlayerPrefs.Save();			
		}
		
		get
		{	
			// The first read on a device with no saved value writes JAB as the default, so later
			// reads take the else branch.
			if (PlayerPrefs.HasKey ("FightFist") == false)
			{
				m_FightFist = CSDatabase.FISTTYPE.JAB;
				
				PlayerPrefs.SetInt ("FightFist", (int)m_FightFist);
				PlayerPrefs.Save();		
			}
			else
			{
				m_FightFist = (CSDatabase.FISTTYPE)PlayerPrefs.GetInt ("FightFist");
			}
			
			return m_FightFist;
		}
	}
	
	/// <summary>
	/// Works the same way as s_FightFist, under the "FightMode" key, with ATTACK as the default
	/// that is written on the first read.
	/// </summary>
	public static CSDatabase.FIGHTMODE s_FightMode
	{
		set
		{
			m_FightMode = value;
			
			PlayerPrefs.SetInt ("FightMode", (int)m_FightMode);
			PlayerPrefs.Save();			
		}
		
		get
		{
			if (PlayerPrefs.HasKey ("FightMode") == false)
			{
				m_FightMode = CSDatabase.FIGHTMODE.ATTACK;
				
				PlayerPrefs.SetInt ("FightMode", (int)m_FightMode);
				PlayerPrefs.Save();	
			}
			else
			{
				m_FightMode = (CSDatabase.FIGHTMODE)PlayerPrefs.GetInt ("FightMode");
			}
			
			return m_FightMode;
		}
	}
	
	/// <summary>
	/// Inspector toggles read by other classes; Start forces all of them to false, so values set
	/// before entering play mode do not carry over, and only changes made while running take
	/// effect.
	/// </summary>
	public LogKeyType m_LogKeyType;	//Log Key訊息
	public ExceptionHandling m_ExceptionHandling;
	
	public bool m_FightJabKill;		//格擊一招擊倒
	public bool m_FightInvincible;		//無敵
	public bool m_FightNoDizzy;		//無DIZZY條
	public bool m_FightStopTime;		//暫停TIME
	public bool m_FightUseSkill;		//隨便使用技能
	public bool m_FightAIShutdown;		//關閉AI 敵人很乖
	
	public bool m_UIFightInfo;         //顯示遊戲內的訊息
	public bool m_UIGetNeed;           //顯示交換時所需的條件
	public bool m_UIServer;            //顯示伺服器類型
	public bool m_ShowNPC;             //強制顯示NPC
	
	public bool m_BrokenToNaked;        //突破完角色換裡裝
	public bool m_BrokenAutoName;       //突破完自動創造名子
    
	//---------------------------------------------------//
	public int m_HallRoadLv = 10;         //最高開放地圖
	public int m_RoleLv = 90;             //角色最高等級
	public int m_Coin_General = 99999;         //最高金幣
	public int m_Coin_Virtual = 99999;         //最高乳孔
	public int m_Coin_PVP = 99999;             //最高PVP幣
	public int m_Coin_Elite = 99999;           //最高菁英幣
	public string m_TestSkillID = "0301001";  //最高技能ID
	public string m_TestSkillID2 = "0301002";  //最高技能ID
	public string m_PassiveSkill = string.Empty;       //測試技能ID
    public string m_RoleHair = "0101006";              //頭冠
    public string m_RoleBikini = "0102020";            //戰袍
    public string m_RoleGloves = "0103006";            //拳套
    public string m_RoleWaist = "";             //腰飾
    public string m_RoleShoes = "0105006";             //鞋子
    public string m_RoleAccessory = "";          //掛勾
    public string m_BrokenMolde = "CH00BC51";           //面板突破圖片
    public float m_BrokenMoldeHP = 0.4f;                 //已慢扣低於多少時切換破裂網特效
    /// <summary>
    /// Indexed by combo step; the array is created with three entries, and Inspector serialization
    /// may replace it.
    /// </summary>
    public float[] m_CombineIntervalTime = new float[3];          //三個動作搓招間隔時間
	public int m_AITypeInit_PVP = 1001;
	//---------------------------------------------------//
	
	[SerializeField]
	private Color[] m_QualityColor;	//品質顏色
	
	private List<CSActivityData> m_ActivityData = new List<CSActivityData>();		//活動資料
	
	public string m_ch_progress = "1001180";
	public string m_ech_progress = "1001181";
	public string m_elite_progress = "";
	public List<CSDatabase.WeekInfo> m_OpenChapter = new List<CSDatabase.WeekInfo>();
	/// <summary>
	/// Static and shared; null before login and after ResetData. GetNowTime, Update and many
	/// handlers read it, so most methods here assume a login has completed.
	/// </summary>
	public static PacketHallRoad m_PKHallRoad = null;	//目前登入本地圖
	public string m_sessionKey;

	private bool m_LoginComplete = false;//ServerPushMsg類型 0~2 影響登入，藉由這個變數判定是否暫存在m_MessageList
	/// <summary>
	/// Local clock minus server clock, set by SetPacketTime and used by GetPacketTime to estimate
	/// server time.
	/// </summary>
	private TimeSpan m_deltaTime;

	private Action m_GetActivityDataCB;
	private Action m_GetActivityRecordCB;
	private Action m_GetUserItemActivityRecordCB;

	/// <summary>
	/// Remaining entries per special and outside chapter. SetChapterData writes them by index, so
	/// each list must already hold as many entries as the login data sends, because setting an
	/// index does not grow a List.
	/// </summary>
	public List<int> m_SpecialTimes = new List<int>();	//指定地圖次數
	public List<int> m_OutSideTimes = new List<int>();	//境外地圖次數
	
	public CSActivityData m_NowAsnActivity = null;	//目前暗殺進度
	public int m_NowAsnChapter = 0;
	public int m_NowAsnProgress = 0;
	public CSDatabase.ChapterInfo m_NowChapterInfo = null;
	public bool m_AsnFinished = false;
	
	public Texture2D m_EnterButton = null;
	public Texture2D m_BossImage = null;
	public Texture2D m_BossLogo = null;
	public Texture2D m_BossWarn = null;
	
	private Action m_LoadCallback;
	
	public int m_BattleNpcTimes = 0;				//隨機出現的神秘NPC出現的次數
	private Action m_GetGeneralChapterCB = null;
	
	private Action m_GetTodayOpenChapterCB;
	
	private Dictionary<string, CSFriendData> m_FriendData = new Dictionary<string, CSFriendData>();//好友資料
	private Dictionary<string, CSFriendData> m_FriendRequestData = new Dictionary<string, CSFriendData>(); //好友邀請資料
	public int m_GetApVale = 0;
	public bool m_FriendNote_Friend = false;
	public bool m_FriendNote_Request = false;
	private Action m_FriendDataCB;
	private Action m_FriendRequestDataCB;
	
	/// <summary>
	/// Queue of server message types (boxed doubles) received before LoginComplete; RunServerMsg
	/// replays it, and ServerMessageEvent then swaps in a new empty list.
	/// </summary>
	private ArrayList m_MessageList = new ArrayList();
	
	private int m_IapType = 1;			//目前的儲值類型
	private Action m_GetIapDataCB;
	
	public List<string> m_IAP_BuyList = new List<string>(); 				//目前儲值列表
	public Dictionary<string, CSIAP> m_IAPData = new Dictionary<string, CSIAP>();	//儲值資料
	
	public static string s_DmmProductId;
	public static string s_DmmOrderId;
	
	/// <summary>
	/// Cursor into m_TransactionInfoList while DoPurchase sends unfinished store transactions one
	/// at a time; m_DoPurchase stays true until the list has been walked.
	/// </summary>
	private int m_TransactionIndex = 0;
	private bool m_DoPurchase = false;
	private CSIAP m_IAP;
	private CSIAPManager.TransactionInfo m_TransactionInfo;
	private List<CSIAPManager.TransactionInfo> m_TransactionInfoList = new List<CSIAPManager.TransactionInfo>();
	public bool m_ShowErrorMessage = true;
	
	/// <summary>
	/// Server replies keyed by pay_order, used by CheckProducte to skip a reply already handled;
	/// none of the Clear methods here empty it.
	/// </summary>
	private Dictionary<string, CSRespondData.IAP> m_ProducteData = new Dictionary<string, CSRespondData.IAP>();
	
	public string m_SelfInviteCode = string.Empty;					//我的邀請碼
	public string m_InputInviteCode = string.Empty;					//輸入的邀請碼
	public int m_InviteCount = 0;									//還能邀請領獎的次數
	
	private Action m_GetInviteDataFromServerCB = null;				//領取邀請碼時要到SERVER拿資料
	
	public bool m_LotteryWithFree = false;							//是否獲得免費一抽
	
	public int s_LotteryTimes_Normal = 5;							//普通抽獎一次抽數
	
	public int m_LotteryTimes_Normal = 0;							//普通抽獎互動次數
	public long m_LotteryTime_Normal = 0;							//普通抽獎上次抽獎時間
	public int m_LotteryTimes_Virtual = 0;							//虛擬抽獎上次互動次數
	public long m_LotteryTime_Virtual = 0;							//虛擬抽獎上次抽獎時間
	public int m_LotteryAccTimes_Choice = 0;						//精選推累計抽獎次數
	public int m_LotteryAccTimes_Cosplay = 0;						//cosplay累計次數
	public static int GachaType;
	
	public ArrayList m_LotteryItemArray = new ArrayList();			//抽獎資料
	public ArrayList GachaEventID = new ArrayList();			//抽獎樂透ID列表
	
	public LotteryDetialItemArray m_LotteryItemArrayNormal = new LotteryDetialItemArray();			//抽獎資料
	public LotteryDetialItemArray m_LotteryItemArrayVirtual = new LotteryDetialItemArray();			//抽獎資料
	public LotteryDetialItemArray m_LotteryItemArrayChoice = new LotteryDetialItemArray();			//抽獎資料
	public LotteryDetialItemArray m_LotteryItemArrayCosplay = new LotteryDetialItemArray();			//抽獎資料
	
	public Sprite[] m_GachaEventImage = new Sprite[3];
	
	public Action m_GetLotteryItemFromServerCB;					//抽獎資料到SERVER拿資料
	
	/// <summary>
	/// Unread is an alias of NotRead, so both compare equal and both count as unread in
	/// UpdateMailIcon.
	/// </summary>
	public enum MailState
	{
		NotRead = 0,		//未讀取
		Read = 1,		//已讀取
		Unread = NotRead,
	}
	
	public class MailData
	{
		public long m_ID;
		public string m_Title;
		public string m_Description;
		public string m_Sender;
		public long m_Day;
		public long m_DayDelete;
		public MailState m_State;		//信件狀態
		public ArrayList m_ItemData = new ArrayList();	
	}
	
	private Dictionary<long, MailData> m_Mail = new Dictionary<long, MailData>();	//信件實體
	private Action m_GetMailCB;
	
	private Action m_GetMissionCB;
	
	//有關PVP
	///////////////
	public class CSNpcData
	{
		public int m_ChapterID;	//出現關卡編號
		public CSDatabase.NpcInfo m_NpcInfo;	//NPC資料
		
		public string m_Role;	//出場角色
		public string m_RoleName;	//出場角色人名
		
		public bool m_IsDead;	//Npc死掉了
		public bool m_IsWin;	//玩家打贏了，打完要把這個值在設回false;
	}
	
	/// <summary>
	/// Null when no NPC is pending; CreateNPC fills it only while it is null, and ClearNPC resets
	/// it.
	/// </summary>
	public CSNpcData m_NpcData = null; //目前npc數值和裝備資料
	public int m_PVP_Times = 0;			//PVP次數
	public long m_PVP_Time = 0;			//PVP冷卻時間
	public int m_PVP_Rank = 0;			//PVP目前名次
	public string m_PVP_Role = string.Empty;			//PVP目前使用角色
	public int m_PVP_Win = 0;			//PVP勝利次數
	public int m_PVP_Lose = 0;			//PVPS失敗次數
	public ArrayList m_PVP_RecordData = new ArrayList();	//pvp紀錄 {玩家名稱, 名次變化}
	public bool m_IsGetPvpRecord;		//PVP 紀錄是否拿過
	public bool m_PvpLogChange;			//PVP log有無更新
	//////////////////////////////
	
	//角色資料
	/////////////////////////////
	public static PacketRoleInfo m_PKRoleInfo = null;	//目前角色
	private string m_nowRoleID;
	private Dictionary<string, PacketRoleInfo> m_roleData = new Dictionary<string, PacketRoleInfo>();

	//更換角色要到SERVER拿資料
	private Action<CSRespondData.Role> m_ChangeRoleCB = null;
	
	public CSDatabase.RoleInfo m_PlayerRoleInfo = new CSDatabase.RoleInfo();	//玩家角色資料
	/////////////////////////////
		
	private int m_AccTouch;
	/// <summary>
	/// One slot per CSRoleInteractiveLoc, indexed by the enum's int value; a priority-99 reaction
	/// added at a location invokes that location's callback.
	/// </summary>
	private Action[] m_TouchRoleCallBack = new Action[3];//觸碰角色
	/// <summary>
	/// Per-location queue of pending role reactions; index 0 is the one shown next.
	/// InitRoleInteractive creates the HallRoad and Lobby lists, and other methods index the
	/// dictionary without checking, so only those two locations are usable.
	/// </summary>
	private Dictionary<CSRoleInteractiveLoc, List<CSDatabase.CSRoleInteractive>> m_ShowList = new Dictionary<CSRoleInteractiveLoc, List<CSDatabase.CSRoleInteractive>>();
	
	///////////////
	//Server伺服器列表
	private List<CSServerList> m_ServerList = new List<CSServerList>();
	///////////////
	
	public int m_AccSignIn = 0;//累計簽到總次數
	public bool m_SignInCanGet = false;//今天是否有簽到
	public long m_SignInStartTime = 0;//簽到有效時間起始
	public long m_SignInEndTime = 0;//簽到有效時間結束
	public ArrayList m_SignInReward = new ArrayList();	
	private Action m_GetSignInDataFromServerCB = null;//簽到資料到SERVER拿資料
	
	public ArrayList m_StoreItemArray_Normal = new ArrayList();			//普通商店資料
	public ArrayList m_StoreItemArray_PVP = new ArrayList();			//PVP商店資料
	public ArrayList m_StoreItemArray_Elite = new ArrayList();			//菁英商店資料
	private Action m_GetStoreItemCB;				//詢問商店資料
	private Action m_RefreshStoreCB;				//重整商店
	private StoreType m_StoreType;					//商店類型
	private StoreType m_RefreshStoreType;			//商店類型
	
	private int m_Month;							//餘下月卡天數
	
	public CSDatabase.CSVIP m_VIP;
	
	private List<CSWishPoolData> m_WishPoolDataList = new List<CSWishPoolData>();
	
	public CSDataCenter() {
	}
	
	/// <summary>
	/// Setting this always replays the queued push messages through RunServerMsg, even when the
	/// value is set to false.
	/// </summary>
	public bool LoginComplete
	{
		get { return m_LoginComplete; }
		set { m_LoginComplete = value; RunServerMsg(); }
	}
	
	private void Awake()
	{
		// s_instance must be assigned here because static methods such as SetPacketTime and
		// ResetData dereference it, and the interactive lists must exist before any reaction is
		// added.
		s_instance = this;
		InitRoleInteractive();
	}
	
	/// <summary>
	/// Builds a server-message packet carrying message type 2 when offline. The type is added as a
	/// double because ServerMessageEvent iterates the list with foreach(double), which would fail
	/// on a boxed int.
	/// </summary>
	private void ServerMsg()
	{
		if (CSNetworkManager.s_NowNetwork.m_Connection)
			return;

		ArrayList msg_type_list = new ArrayList();
		msg_type_list.Add (2d);

		Hashtable res = new Hashtable();
		res.Add ("res", "0");
		res.Add ("msg_type_list", msg_type_list);
		ServerMsgC2S.Send(res);
	}
	
	private void Start ()
	{
		m_FightJabKill = false;
		m_FightInvincible = false;
		m_FightNoDizzy = false;
		m_FightStopTime = false;
		m_FightUseSkill = false;
		m_FightAIShutdown = false;
		
		m_UIFightInfo = false;
		m_UIGetNeed = false;
		m_UIServer = false;
		m_ShowNPC = false;
	}
	
	private void OnEnable()
	{
		// Each handler added here has a matching removal in OnDisable, so a disabled component
		// receives no replies; a new handler has to be added to both lists.
		CSIAPManager.onQueryProductListSucceeded += OnQueryProductListSucceeded;
		CSIAPManager.onQueryProductListFailed += OnQueryProductListFailed;
		CSIAPManager.onPurchaseSucceeded += OnPurchaseSucceeded;
		CSIAPManager.onPurchaseFailed += OnPurchaseFailed;
		
		IAPBS2C.onRespond += OnIAPBRespond;					//收到伺服器回應儲值平台
		ServerMsgS2C.onRespond += GetServerMsg;				//收到伺服器訊息	
		GetTodayOpenChapterS2C.onRespond += GetTodayOpenChapterOK;        //收到伺服器回應今日開啟的章節
		BulletinBattleFailS2C.onRespond += PvpRankChange;                 //PVP失敗名次改變
		GetMailS2C.onRespond += GetMailResult;						//收到伺服器回應郵件資料
		NoticeNewMailS2C.onRespond += GetMail;						//收到伺服器回應郵件資料
		GetMissionS2C.onRespond += GetMissionResult; //拿到任務資料
		NoticeUpdateMissionS2C.onRespond += GetMission; //拿到任務資料
		GetSigninS2C.onRespond += GetSignInDataOK;			//每日簽到
		GetStoreS2C.onRespond += GetStoreResult;				//商店抽獎
		GetGachaInfoS2C.onRespond += GetLotteryItemDataOK;			//商店抽獎
		RefreshStoreS2C.onRespond += RefreshStoreOK;			//商店刷新
		GetIapbInfoS2C.onRespond += GetIapDataOK;								//更新IAP列表
		GetActivityS2C.onRespond += GetActivityDataOK;						//更新活動資料
		GetActivityRecordS2C.onRespond += GetActivityRecordOK;
		NoticeUpdateEntertainS2C.onRespond += UpdateInviteCount;			//更新領取邀請碼次數
		ChangeRoleS2C.onRespond += OnChangeRoleRespond;						//收到伺服器回應更換角色
		GetFriendS2C.onRespond += GetFriendDataOK;								//好友資料
		GetAskAddFriendS2C.onRespond += GetFriendRequestDataOK;						//好友邀請資料
		NoticeUpdateFriendS2C.onRespond += NoticeUpdateFriend;						//被加好友
		NoticeFriendGvieS2C.onRespond += FriendGvieAp;						//被贈送AP
		getAdditionalReward.onRespond += DropAddItem;					//打倒怪物掉落額外物品
		addItemActivityRecord.onRespond += UpdatActivityData;	//新增一筆活動紀錄
		getUserItemActivityRecordS2C.onRespond += GetUserItemActivityRecordOK; //拿到角色的扭蛋活動紀錄
		getPlayerAssassinInfoS2C.onRespond += GetAssassinInfoOK;
		getWishPoolDataS2C.onRespond += WishPoolDataOK;
		getGeneralChapterS2C.onRespond += GetGeneralChapterOK;
	}
	
	private void OnDisable()
	{
		// Mirror of OnEnable; the removal must match the delegate added there, or the static
		// events keep a reference to a disabled component.
		CSIAPManager.onQueryProductListSucceeded -= OnQueryProductListSucceeded;
		CSIAPManager.onQueryProductListFailed -= OnQueryProductListFailed;
		CSIAPManager.onPurchaseSucceeded -= OnPurchaseSucceeded;
		CSIAPManager.onPurchaseFailed -= OnPurchaseFailed;

		IAPBS2C.onRespond -= OnIAPBRespond;					//收到伺服器回應儲值平台
		ServerMsgS2C.onRespond -= GetServerMsg;				//收到伺服器訊息	
		GetTodayOpenChapterS2C.onRespond -= GetTodayOpenChapterOK;        //收到伺服器回應今日開啟的章節
		BulletinBattleFailS2C.onRespond -= PvpRankChange;                 //PVP失敗名次改變
		GetMailS2C.onRespond -= GetMailResult;						//收到伺服器回應郵件資料
		NoticeNewMailS2C.onRespond -= GetMail;						//收到伺服器回應郵件資料
		GetMissionS2C.onRespond -= GetMissionResult; //拿到任務資料
		NoticeUpdateMissionS2C.onRespond -= GetMission; //拿到任務資料
		GetSigninS2C.onRespond -= GetSignInDataOK;			//每日簽到
		GetStoreS2C.onRespond -= GetStoreResult;				//商店抽獎
		GetGachaInfoS2C.onRespond -= GetLotteryItemDataOK;			//商店抽獎
		RefreshStoreS2C.onRespond -= RefreshStoreOK;			//商店刷新
		GetIapbInfoS2C.onRespond -= GetIapDataOK;								//更新IAP列表
		GetActivityS2C.onRespond -= GetActivityDataOK;						//更新活動資料
		GetActivityRecordS2C.onRespond -= GetActivityRecordOK;
		NoticeUpdateEntertainS2C.onRespond -= UpdateInviteCount;			//更新領取邀請碼次數
		ChangeRoleS2C.onRespond -= OnChangeRoleRespond;						//收到伺服器回應更換角色
		GetFriendS2C.onRespond -= GetFriendDataOK;								//好友資料
		GetAskAddFriendS2C.onRespond -= GetFriendRequestDataOK;						//好友邀請資料
		NoticeUpdateFriendS2C.onRespond -= NoticeUpdateFriend;						//被加好友
		NoticeFriendGvieS2C.onRespond -= FriendGvieAp;						//被贈送AP
		getAdditionalReward.onRespond -= DropAddItem;					//打倒怪物掉落額外物品
		addItemActivityRecord.onRespond -= UpdatActivityData;	//新增一筆活動紀錄
		getUserItemActivityRecordS2C.onRespond -= GetUserItemActivityRecordOK; //拿到角色的扭蛋活動紀錄
		getPlayerAssassinInfoS2C.onRespond -= GetAssassinInfoOK;
		getWishPoolDataS2C.onRespond -= WishPoolDataOK;
		getGeneralChapterS2C.onRespond -= GetGeneralChapterOK;
	}
	
	private void Update()
	{
		// Runs every frame so an Inspector LogKey choice is printed promptly; the hall road timer
		// only ticks after login.
		ShowLogKey();
		
		if (m_PKHallRoad == null) 
			return;
		
		m_PKHallRoad.UpdateTime();
	}
	
	/// <summary>
	/// Static teardown for logout or restart. It stops tutorial and prompt systems, drops the
	/// shared hall road, clears every per-player collection on the instance and closes any open
	/// popups. m_LoginComplete is cleared directly instead of through LoginComplete, so queued
	/// messages are not replayed here.
	/// </summary>
	public static void ResetData()
	{
		if (CSTalkingData.s_instance != null)
		{
			CSTalkingData.s_instance.End();
		}

		CSTutorialManager.Instance.StopTutorial();
		CSTutorialUnlock.s_ClearWaitList();
		CSPromptManager.s_ClearPrompt();
		
		m_PKHallRoad = null;
		
		if (s_instance != null)
		{
			// Writes the field, not the property, because the property setter would run
			// RunServerMsg.
			s_instance.m_LoginComplete = false;
			s_instance.ClearRole();
			s_instance.ClearMail();
			s_instance.ClearNPC();
			s_instance.ClearPvpData();
			s_instance.ClearRoleInteractive();
			s_instance.ClearSignIn();
			s_instance.ClearStore();
			s_instance.ClearIAP();
			s_instance.ClearActivityData();
			s_instance.ClearInvoteCode();
			s_instance.ClearFriendData();
			s_instance.ClearLotteryData();
			s_instance.ClearServerList();
			s_instance.ClearAssassin();
			s_instance.ClearWishPoolData();
		}
		
		if (CSMessageItem.s_instance != null)
		{
			CSMessageItem.s_instance.OnMessageHide();
		}
	
		if (CSMessageMultiItem.s_instance != null)
		{
			CSMessageMultiItem.s_instance.OnMessageHide();
		}

		if (CSMessageItemClick.s_instance != null)
		{
			CSMessageItemClick.s_instance.CloseFinish();
		}

		if (CSMessageRolePVP.s_instance != null)
		{
			CSMessageRolePVP.s_instance.OnMessageHide();
		}
		
		//Equip info
		if (CSMessageEquipInfo.s_instance != null)
		{
			CSMessageEquipInfo.s_instance.OnMessageHide();
		}
		//SkillInfo
		if (CSMessageSkillInfo.s_instance != null)
		{
			CSMessageSkillInfo.s_instance.OnMessageHide();
		}
		//Unlock
		if (CSMessageUnlock.s_instance != null)
		{
			CSMessageUnlock.s_instance.CloseMessage();
		}
		//Levelup
		if (CSMessageLevelUp.s_instance != null)
		{
			CSMessageLevelUp.s_instance.ClickOK_Finish();
		}
		//StarUp
		if (CSMessageStarUp.s_instance != null)
		{
			CSMessageStarUp.s_instance.ClickOK_Finish();
		}
		//QualityUp
		if (CSMessageQualityUp.s_instance != null)
		{
			CSMessageQualityUp.s_instance.ClickOK_Finish();
		}
		//MessageMissionClose
		if (CSMessageMissionDisplay.s_instance != null)
		{
			CSMessageMissionDisplay.s_instance.DirectHide();
		}
		//MessageChooseAP
		if (CSMessageChooseAP.s_instance != null)
		{
			CSMessageChooseAP.s_instance.CloseFinish();
		}
		//MessageItemAdd
		if (CSMessageItemAdd.s_instance != null)
		{
			CSMessageItemAdd.s_instance.DirectHide();
		}
	}

	/// <summary>
	/// Current time from the hall road packet, in the seconds the rest of this class assumes (it
	/// multiplies the value by 1000 for milliseconds); returns 0 before login.
	/// </summary>
	public long GetNowTime()
	{
		if(m_PKHallRoad != null)
		{
			return m_PKHallRoad.GetNowTime();
		}

		return 0;
	}
	
	/// <summary>
	/// Fills the player state from the login reply. The order matters: the hall road must exist
	/// before roles and VIP data are set (ResetVipData reads its level), NewRole must run before
	/// SetNowRole, which looks the role up in m_roleData, and equipment ownership is set before the
	/// sub-parsers at the end run.
	/// </summary>
	public void SetDataWithLoginResult(CSRespondData.LoginResult result)
	{
		m_sessionKey = result.sessionKey;

		m_PKHallRoad = new PacketHallRoad(result.player);
		
		m_PKHallRoad.PT_Amount = result.player.tp;
		m_PKHallRoad.PT_Time = result.player.tp_time;	
		
		m_PKHallRoad.ServerTime = result.server_time;
		
		// m_PKHallRoad is new on every login, so this Add cannot hit an existing key; the first
		// owned role is the one in the login reply.
		m_PKHallRoad.m_ownRoles.Add (result.role.rid, result.role.lv);
		
		NewRole(new PacketRoleInfo(result.role));
		
		SetNowRole(result.role.rid);
		
		// An equipment id can count as both an inventory and a logistics entry; each table that
		// recognizes it gets the ownership record.
		foreach (CSRespondData.Equip equip in result.equipList)
		{
			if (CSDatabase.instance.GetInventoryTypeById(equip.id) != CSDatabase.InventoryType.None)
			{
				CSDatabase.instance.SetInventoryOwn(equip, true);
			}
			
			if (CSDatabase.instance.GetLogisticsTypeById(equip.id) != CSDatabase.LogisticsType.None)
			{
				CSDatabase.instance.SetLogisticsOwn(equip);
			}
		}
		
		// Links each fragment to the item it combines into. The three lookups are tried in order
		// (inventory, logistics, item) and the first match gets m_CombineFrom, after which
		// continue skips the rest.
		CSDatabase.FragmentTable fragmentList = CSDatabase.instance.GetFragmentTable();
		
		if (fragmentList != null)
		{
			foreach (KeyValuePair<string, CSDatabase.FragmentInfo> pair in fragmentList)
			{
				CSDatabase.DataType fragDataType = CSDatabase.instance.GetDataTypeById(pair.Value.m_id);
				
				if (fragDataType == CSDatabase.DataType.Fragment)
				{
					CSDatabase.InventoryInfo equipmentInfo = CSDatabase.instance.GetInventoryInfoById(pair.Value.m_correspondingEquipment);
					
					if (equipmentInfo != null)
					{
						equipmentInfo.m_CombineFrom = pair.Value.m_id;

						continue;
					}

					CSDatabase.LogisticsInfo equipInfo = CSDatabase.instance.GetLogisticsInfoById(pair.Value.m_correspondingEquipment);
					
					if (equipInfo != null)
					{
						equipInfo.m_CombineFrom = pair.Value.m_id;

						continue;
					}

					CSDatabase.ItemInfo portAbleEquip = CSDatabase.instance.GetItemInfoById(pair.Value.m_correspondingEquipment);
					
					if (portAbleEquip != null)
					{
						portAbleEquip.m_CombineFrom = pair.Value.m_id;
						
						continue;
					}
				}
			}
		}
		
		foreach (CSRespondData.Item item in result.itemList)
		{
			CSDatabase.instance.SetItemData(item.id, item.amount);
		}

		foreach (CSRespondData.Skill skill in result.skillList)
		{
			CSDatabase.instance.SetSkillLv(skill.id, skill.lv);
			CSDatabase.instance.SetSkillAttributesLv(skill.id, skill.strengthen_prop);
		}
		
		//Gacha Times
		UpdateGacha(result.player.gacha_cosplay_times,
					result.player.gacha_choice_times,
					result.player.gacha_normal_times,
					result.player.gacha_normal_flag,
					result.player.gacha_virtual_times,
					result.player.gacha_virtual_flag);
		
		CSDatabase.instance.SetCostTimes(CSDatabase.CostType.ChangeCoin, result.player.gold_finger_times);
		CSDatabase.instance.SetCostTimes(CSDatabase.CostType.BuyAP, result.player.buy_ap_times);
		CSDatabase.instance.SetCostTimes(CSDatabase.CostType.TrainingPoint, result.player.buy_pt_times);
		CSDatabase.instance.SetCostTimes(CSDatabase.CostType.BuyBlood, result.player.buy_blood_times);

		//解析章節資料
		SetChapterData(result);
		//解析PVP資料
		SetPvpData(result);
		//解析簽到資料
		SetSignInData(result);
		//解析IAP資料
		SetIapData(result);
		//解析vip資料
		SetVipData(result);
		//解析邀請資料
		SetInviteData(result);
		//解析朋友資料
		SetFriendData(result);
	}
	
	public void SaveTutorial(long Value)
	{
		// The key is CS_Tutorial plus the current account, so each account on the device keeps its
		// own tutorial value.
		PlayerPrefs.SetString(CS_Tutorial + CSDataManager.s_instance.GetCurrentAccount(), Value.ToString()); 
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Reads the value written by SaveTutorial. A missing key or an empty string gives 0; any other
	/// stored text goes through long.Parse, so it must be a plain integer.
	/// </summary>
	public long GetTutorial()
	{
		string Str = string.Empty;
		if (PlayerPrefs.HasKey(CS_Tutorial + CSDataManager.s_instance.GetCurrentAccount()) == true)
		{
			Str = PlayerPrefs.GetString(CS_Tutorial + CSDataManager.s_instance.GetCurrentAccount());
		}
		
		long Value = 0;
		if (Str != string.Empty)
		{
			Value = long.Parse(Str);
		}
		
		return Value;
	}
	
	public void SaveIntValue( string Type , int Value)
	{
		PlayerPrefs.SetInt(Type, Value); 
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// A missing key returns 1, not 0, so callers that see 1 cannot tell a stored 1 from a missing
	/// one.
	/// </summary>
	public int GetIntValue(string Type)
	{
		int Value = 1;
		if (PlayerPrefs.HasKey(Type) == true)
		{
			Value = PlayerPrefs.GetInt(Type);
		}
		
		return Value;
	}
	
	public Color GetQualityColor(CSDatabase.QualityCode code)
	{
		if ((int)code < m_QualityColor.Length)
		{
			return m_QualityColor[(int)code];
		}
		
		Debug.Log("查無品質顏色");
		return Color.white;
    }
	
	/// <summary>
	/// Debug helper: sends one extra reward of 5 units of "vcoin" through getAdditionalRewardC2S
	/// and asks the test channel to add coins; the reply reaches DropAddItem.
	/// </summary>
	public void TestDropAddItem()
	{
		ArrayList rewardList = new ArrayList();
		Hashtable AddItem = new Hashtable();
		
		AddItem = new Hashtable();
		AddItem.Add("itemID", "vcoin");
		AddItem.Add("amount", 5);
		rewardList.Add(AddItem);
		

		Hashtable res = new Hashtable();
		res.Add("res", 0);
		res.Add("rewadList", rewardList);
		getAdditionalRewardC2S.Send(res);
		
		testC2S.Send_add_coin(1, 5);
	}
	
	/// <summary>
	/// Handler for getAdditionalReward; each reward goes to the item-add popup one by one, in list
	/// order.
	/// </summary>
	private void DropAddItem(List<CSRespondData.Reward> Reward)
	{
		foreach (CSRespondData.Reward Item in Reward) 
		{
			CSMessageItemAdd.s_instance.AddItem(Item);
		}
	}
	
	/// <summary>
	/// One-shot diagnostic log. The HallroadLv and ChapterStatus cases read m_PKHallRoad, so they
	/// need a completed login.
	/// </summary>
	private void ShowLogKey() 
	{
		if (m_LogKeyType == LogKeyType.None)
			return;
		
		string Message = string.Empty;
		
		switch(m_LogKeyType)
		{
		case LogKeyType.GameState:
			Message = CSGameManager.s_GameState.ToString();
			break;
		case LogKeyType.TutorialIsFinish:
			// Reports finish flags for tutorial ids 0 to 31, labelled with the TutorialType name
			// for each id.
			for (int i = 0; i < 32; i++)
			{
				Message += "\n[" + (TutorialType)i + "]_" + CSTutorialManager.Instance.CheckIsFinish(i);
			}
			break;
		case LogKeyType.TutorialIsUnLock:
			ArrayList waitList = CSTutorialUnlock.s_GetWaitList();
			for (int i = 0; i < waitList.Count; i++)
			{
				Message += "\n" + waitList[i];
			}
			break;
		case LogKeyType.CurrentTimeScale:
			Message = Time.timeScale.ToString();
			break;
		case LogKeyType.CurrentServerTime:
			Message = GetPacketTime();
			break;
		case LogKeyType.HallroadLv:
			Message = m_PKHallRoad.LV.ToString();
			break;
		case LogKeyType.ChapterStatus:
			// Joins statuses with "::"; for example, statuses 1001005 and 1002003 give
			// "1001005::1002003", since the separator is added only once Message is non-empty.
			for (int i = 0; i < m_PKHallRoad.ChapterLevel_Status.Count; i++)
			{
				if (!string.IsNullOrEmpty(Message))
				{
					Message +=  "::";
				}
				Message += m_PKHallRoad.ChapterLevel_Status[i];
			}
			break;
		}
		
		Debug.Log("LogKey_<<" + m_LogKeyType + ">>_" + Message);
		// Reset so the log prints once per selection rather than every frame.
		m_LogKeyType = LogKeyType.None;
	}
	
	/// <summary>
	/// Stores the local-minus-server offset from a date string. For example, a local time of
	/// 12:00:05 and a server time of 12:00:00 give a 5-second delta.
	/// </summary>
	public static void SetPacketTime(string time)
	{
		DateTime ServerDateTime = Convert.ToDateTime(time);
		s_instance.m_deltaTime = DateTime.Now - ServerDateTime;
	}
	
	/// <summary>
	/// Same as the string overload, with the server time given in milliseconds and converted by
	/// CSCommonFunctionScript.
	/// </summary>
	public static void SetPacketTime(long time)
	{
		DateTime ServerDateTime = CSCommonFunctionScript.GetTimeOfMilliseconds(time);
		s_instance.m_deltaTime = DateTime.Now - ServerDateTime;
	}
	
	/// <summary>
	/// Estimated server time: local now minus the stored offset. With a 5-second delta, a local
	/// 12:10:05 reads as 12:10:00.
	/// </summary>
	public static string GetPacketTime()
	{
		return (DateTime.Now - s_instance.m_deltaTime).ToString("yyy-MM-dd HH:mm:ss.fff");
	}
	
	///////////////////////////////////////////////
	//活動資料

	public class ActivityDoingComparer : IComparer
	{
		public ActivityDoingComparer()
		{
			
		}
		public int Compare( object x, object y )
		{
			if (!(x is CSActivityData && y is CSActivityData))
			{
				return 0;
			}
			CSActivityData xData = (CSActivityData)x;
			CSActivityData yData = (CSActivityData)y;
			
			if (xData.m_TimeEnd < yData.m_TimeEnd)
			{
				return -1;
			}
			else if (xData.m_TimeEnd > yData.m_TimeEnd)
			{
				return 1;
			}
			return 0;
		}
	}
	
	/// <summary>
	/// Sorts ended activities by end time, descending, so the most recently ended comes first.
	/// </summary>
	public class ActivityCloseComparer : IComparer
	{
		public ActivityCloseComparer()
		{
			
		}
		public int Compare( object x, object y )
		{
			if (!(x is CSActivityData && y is CSActivityData))
			{
				return 0;
			}
			CSActivityData xData = (CSActivityData)x;
			CSActivityData yData = (CSActivityData)y;

			if (xData.m_TimeEnd < yData.m_TimeEnd)
			{
				return 1;
			}
			else if (xData.m_TimeEnd > yData.m_TimeEnd)
			{
				return -1;
			}
			return 0;
		}
	}

	/// <summary>
	/// Sorts not-yet-open activities by start time, ascending, so the next to open comes first.
	/// </summary>
	public class ActivityNotOpenComparer : IComparer
	{
		public ActivityNotOpenComparer()
		{

		}
		public int Compare( object x, object y )
		{
			if (!(x is CSActivityData && y is CSActivityData))
			{
				return 0;
			}
			CSActivityData xData = (CSActivityData)x;
			CSActivityData yData = (CSActivityData)y;

			if (xData.m_TimeStart < yData.m_TimeStart)
			{
				return -1;
			}
			else if (xData.m_TimeStart > yData.m_TimeStart)
			{
				return 1;
			}
			return 0;
		}
	}

	public void ClearActivityData()
	{
		m_ActivityData.Clear();
	}

	/// <summary>
	/// Builds an activity table with the keys GetActivityS2C parses. "note" comes from NoteList
	/// when given, otherwise from a non-empty TargetItem. Because Hashtable.Add throws on a
	/// repeated key, at most one of Reward and RewardList may be non-null.
	/// </summary>
	private Hashtable NewActivityData( string ID ,int Type, string Title, int StartTime, int EndTime, string Description, string TargetItem, List<CSDatabase.RewardInfo> Reward = null, List<int> Value = null, ArrayList RewardList = null, ArrayList NoteList=null)
	{
		Hashtable Act = new Hashtable();
		Act.Add("id", ID);
		Act.Add("title", Title);
		Act.Add("stime", RandomActivityTime(StartTime));
		Act.Add("etime", RandomActivityTime(EndTime));
		Act.Add("icon", string.Empty);
		Act.Add("contents", Description);
		Act.Add("type", Type); //只需轉原型刺客ＯＫ
		
		if(NoteList!=null){
			Act.Add("note", NoteList);
		}else if (TargetItem != string.Empty)
		{
			Act.Add("note", TargetItem);
		}
		
		if (Reward != null)
		{
			Hashtable rewardHash = new Hashtable();
			foreach (CSDatabase.RewardInfo Item in Reward)
			{
				rewardHash.Add(Item.m_ID, Item.m_Amount);
			}
			Act.Add("reward", rewardHash);
		}
		
		if (RewardList != null)
		{
			Act.Add("reward", RewardList);
		}

		if (Value != null)
		{
			ArrayList List = new ArrayList();
			if (Value != null)
			{
				foreach (int Item in Value)
				{
					List.Add(Item);
				}
			}
			Act.Add("rule", List);
		}
		
		return Act;
	}

	/// <summary>
	/// Turns a day offset into a millisecond timestamp: (now + days × 86400) × 1000. For example,
	/// with now = 1,000,000 s and -2 days the result is (1,000,000 − 172,800) × 1000 = 827,200,000.
	/// </summary>
	private long RandomActivityTime(int TimeValue)
	{
		long nowTime = s_instance.GetNowTime() + TimeValue * 24 * 60 * 60;
		nowTime = nowTime * 1000;
		return nowTime;
	}

	/// <summary>
	/// Clears the activity list before the request, so GetActivityData returns an empty list until
	/// GetActivityDataOK runs. Offline, it builds six activities of several types with their note,
	/// reward and rule lists.
	/// </summary>
	public void GetActivityDataFromServer(Action GetActivityDataCB)
	{
		m_GetActivityDataCB = GetActivityDataCB;
		m_ActivityData.Clear();

		Hashtable res = null;

		if(!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			ArrayList list = new ArrayList();
			List<int> Value = new List<int>();
			ArrayList aRewardList = new ArrayList();

			// TargetItem is empty and no NoteList is passed here, so NewActivityData adds no
			// "note" key, and the Add just below does not collide.
			Hashtable Act = NewActivityData( "1", 25, "刺客衝衝衝", -2, 5, "CACACA",string.Empty );
			ArrayList aNote = new ArrayList();
			Act.Add("note", aNote);
			for(int q=1; q<=6; q++){
				aNote.Add(q);
			}		
			
			list.Add(Act);

			aRewardList.Clear();
			Hashtable exchange = new Hashtable();
			exchange.Add( "0201002", 1 );
			exchange.Add( "0501001", 5 );
			aRewardList.Add( exchange );
			exchange = new Hashtable();
			exchange.Add( "0201004", 1 );
			exchange.Add( "0501001", 5 );
			exchange.Add( "0501002", 5 );
			aRewardList.Add( exchange );
			
			Value.Clear();
			Value.Add(10);
			Value.Add(100);
			list.Add(NewActivityData("2011", 500, "排行榜-一次兌換", 0, 6, "排行榜-一次兌換","0201001", null, Value, aRewardList));		//需求：多個
			list.Add(NewActivityData("2021", 400, "排行榜-多次兌換", 0, 6, "排行榜-多次兌換","0201001", null, Value, aRewardList));		//需求：多個
			
			list.Add(NewActivityData("2031", 600, "排行榜-累計", 0, 6, "排行榜-累計","0202011", null, Value, aRewardList));			//需求：單個
		
			ArrayList aNoteList = new ArrayList();
			exchange = new Hashtable();
			exchange.Add( "0201005", 4 );
			exchange.Add( "0201006", 8 );
			aNoteList.Add( exchange );
			exchange = new Hashtable();
			exchange.Add( "0201005", 5 );
			exchange.Add( "0201006", 3 );
			aNoteList.Add( exchange );

			list.Add(NewActivityData("900", 1000, "排行榜-多需求一次兌換", 0, 6, "排行榜-多需求一次兌換","0201001", null, null, aRewardList, aNoteList));		//需求：多個
			list.Add(NewActivityData("1000", 900, "排行榜-多需求多次兌換", 0, 6, "排行榜-多需求多次兌換","0201001", null, null, aRewardList, aNoteList));		//需求：多個
			
			res = new Hashtable();
			res.Add ("res", "0");
			res.Add ("list", list);
		}

		GetActivityC2S.Send(res); 
	}
	
	/// <summary>
	/// Converts each reply into a CSActivityData. Activities whose type has no entry in CSDatabase
	/// are logged and dropped. The callback runs whether or not Error is zero, and is then cleared
	/// so a later reply does not fire it again.
	/// </summary>
	public void GetActivityDataOK(int Error, List<CSRespondData.ActivityData> Result)
	{
		if (Error != 0)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("GetActivity_" + Error), 3f);
		}
		else
		{
			foreach (CSRespondData.ActivityData Item in Result)
			{
				CSActivityData Activity = new CSActivityData();
				Activity.m_ID = Item.id;
				Activity.m_OriginalType = Item.originalType;	//只需轉原型刺客ＯＫ
				Activity.m_Type = (ActivityType)Item.type;
				Activity.m_Title = CSLocalization.Get(Item.title);
				Activity.m_TimeStart = Item.stime;
				Activity.m_TimeEnd = Item.etime;
				Activity.m_Description = CSLocalization.Get(Item.contents);
				Activity.m_Icon = Item.icon;
				Activity.m_TargetItem = Item.targetItem;
				Activity.m_Note = Item.note;
				Activity.m_ActivityTypeData = CSDatabase.instance.GetActivityTypeData(Activity.m_Type);
				Activity.m_Reward = Item.reward;
				Activity.m_LabelNote = Item.Labelnote;
				//目標要是空值，強制處理然資料合理
				if (Item.reward.Count>0 && Item.reward[0].m_TargetItem.Count > 0)
				{
					Activity.m_TargetItem = string.Empty;
				}
				
				if (Activity.m_ActivityTypeData != null)
				{
					//方卡片項目
					m_ActivityData.Add(Activity);
				}
				else
				{
					Debug.LogWarning(Activity.m_ID + " not found type " + Activity.m_Type);
				}
			}
		}
		
		if (m_GetActivityDataCB != null)
		{
			m_GetActivityDataCB();
			m_GetActivityDataCB = null;
		}

	}

	public List<CSActivityData> GetActivityData()
	{
		return m_ActivityData;
	}
	
	/// <summary>
	/// Appends to ResultData, without clearing it, the activities of SourceData in the given state.
	/// Doing, Close and NotOpen are sorted with the comparers above; any other state keeps source
	/// order. ArrayList.Sort is not stable, so activities with equal keys may swap.
	/// </summary>
	public void SortActivityData(List<CSActivityData> SourceData, List<CSActivityData> ResultData, CSActivityData.OpenState State)
	{
		ArrayList firstData = new ArrayList();
		
		foreach(CSActivityData Item in SourceData)
		{
			if (Item.GetOpenState() == State)
            {
				firstData.Add(Item);
			}
		}
		
		//即將進行
		if (State == CSActivityData.OpenState.Doing)
		{
			firstData.Sort(new ActivityDoingComparer());
		}
		//活動已結束
		else if (State == CSActivityData.OpenState.Close)
		{
			firstData.Sort(new ActivityCloseComparer());
		}
		//即將開始
		else if (State == CSActivityData.OpenState.NotOpen)
        {
            firstData.Sort(new ActivityNotOpenComparer());
		}
		
		foreach (CSActivityData Item in firstData)
		{
			//方卡片項目
			ResultData.Add(Item);
		}
	}

	/// <summary>
	/// Offline, it sends an empty record list; each record in a reply updates reward states through
	/// SetActivityDataState.
	/// </summary>
	public void GetActivityRecordDataFromServer(Action GetActivityRecordCB)
	{
		m_GetActivityRecordCB = GetActivityRecordCB;

		Hashtable res = null;

			if(!CSNetworkManager.s_NowNetwork.m_Connection)
			{
				ArrayList list = new ArrayList();
				res = new Hashtable();
				res.Add ("res", "0");
				res.Add ("list", list);
			}

		GetActivityRecordC2S.Send(res);
	}
	
	public void GetActivityRecordOK(int Error, List<CSRespondData.ActivitRecordData> Result)
	{
		if (Error != 0)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("GetActivityRecord_" + Error), 3f);
		}
		else
		{
			foreach (CSRespondData.ActivitRecordData Item in Result)
			{
				SetActivityDataState(Item.id, Item.progress);
			}
		}

		if (m_GetActivityRecordCB != null)
		{
			m_GetActivityRecordCB();
			m_GetActivityRecordCB = null;
		}
	}

	/// <summary>
	/// Asks only for the three rank activity types, so GetActivityDataFromServer must have filled
	/// m_ActivityData first. With none present, it calls the OK handler directly with null so the
	/// callback still runs.
	/// </summary>
	public void GetUserItemActivityRecord(Action GetUserItemActivityRecordCB)
	{
		m_GetUserItemActivityRecordCB = GetUserItemActivityRecordCB;
		
		Hashtable res = null;

		if(!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			ArrayList result=new ArrayList();		
			
			ArrayList rs=new ArrayList();
			rs.Add(1);
			
			Hashtable act=new Hashtable();
			act.Add("item_count",15);
			act.Add("activity_id",2031);
			act.Add("activity_type",600);
			act.Add("flag",rs);
			
			result.Add(act);
				
			rs=new ArrayList();
			rs.Add(0);
			rs.Add(0);
			
			act=new Hashtable();
			act.Add("item_count",500);
			act.Add("activity_id",2011);
			act.Add("activity_type",500);
			act.Add("flag",rs);
			result.Add(act);
			
			res = new Hashtable();
			res.Add ("rs", result);
		}
		
		ArrayList queryId=new ArrayList();
		
		//將所有特殊題目放進query buffer
		foreach(CSActivityData a in m_ActivityData){
			if (a.m_Type==ActivityType.Rank_Acc || a.m_Type==ActivityType.Rank_ExchangeOne || a.m_Type==ActivityType.Rank_ManyExchangeOne)
			{
				queryId.Add(a.m_ID);
			}
		}
		
		if(queryId.Count>0){
			getUserItemActivityRecordC2S.Send(queryId, res);
		}else{
			GetUserItemActivityRecordOK(null);
		}
	}
	
	/// <summary>
	/// A null Result skips the update loop but still runs and clears the callback.
	/// </summary>
	public void GetUserItemActivityRecordOK(List<CSRespondData.ActivitRecordData> Result)
	{
		if(Result!=null){
			foreach (CSRespondData.ActivitRecordData a in Result) 
			{
				SetActivityDataState(a.id, a.progress);
			}
		}
		
		if (m_GetUserItemActivityRecordCB != null)
		{
			m_GetUserItemActivityRecordCB();
			m_GetUserItemActivityRecordCB = null;
		}
	}


	//////////////////////
	//查詢某活動是否存在
	public CSActivityData GetActivityDataByID(string ID)
	{
		// Linear search, first match by ID; null means the activity is not loaded.
		foreach (CSActivityData Item in m_ActivityData 
		         )
		{
			if (Item.m_ID == ID)
			{
				return Item;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the first activity of the type in load order; later ones of the same type are not
	/// reachable here.
	/// </summary>
	public CSActivityData GetActivityDataByType(ActivityType _type)
	{
		foreach (CSActivityData Item in m_ActivityData 
		         )
		{
			if (Item.m_Type == _type)
			{
				return Item;
			}
		}
		return null;
	}

	/// <summary>
	/// Writes server progress into reward states according to the activity type. The accumulate
	/// types read a reward's ID as an integer threshold: with progress 15 and reward IDs "10" and
	/// "100", the states become 1 and 0. The two exchange types copy flags by index and ignore
	/// entries past the reward count. An unknown ID returns without changes.
	/// </summary>
	public void SetActivityDataState(string ID, List<int> Data)
	{
		CSActivityData Activity = GetActivityDataByID(ID);
		if (Activity ==null)
		{
			return;
		}
		
		if (Activity.m_Type == ActivityType.IAP_One)
		{
			Activity.m_Reward[0].m_State = Data[0];
		}
		else if (Activity.m_Type == ActivityType.IAP_Acc)
		{
			Activity.m_Progress = Data[0];
			foreach (CSActivityReward Item in Activity.m_Reward)
			{
				if (Activity.m_Progress >= int.Parse(Item.m_ID))
				{
					Item.m_State = 1;	//已領取
				}
				else
				{
					Item.m_State = 0;	//未領取
				}
			}
		}
		else if (Activity.m_Type == ActivityType.TimeSign)
        {
            Activity.m_Reward[0].m_State = Data[0];
		}
		else if (Activity.m_Type == ActivityType.IAP_Item)
        {
            for (int i = 0; i < Data.Count; i++)
            {
                Activity.m_Reward[i].m_State = Data[i];
            }
		}
		else if(Activity.m_Type == ActivityType.Rank_ExchangeOne)
        {
			for (int i=0; i<Data.Count; i++)
			{
				if (i < Activity.m_Reward.Count)
				{
					Activity.m_Reward[i].m_State = Data[i];
				}
			}
		}
		else if(Activity.m_Type == ActivityType.Rank_Acc)
		{
			Activity.m_Progress = Data[0];
			foreach (CSActivityReward Item in Activity.m_Reward)
			{
				if (Activity.m_Progress >= int.Parse(Item.m_ID))
				{
					Item.m_State = 1;	//已領取
				}
				else
				{
					Item.m_State = 0;	//未領取
				}
			}
		}
		else if(Activity.m_Type == ActivityType.Rank_ManyExchangeOne)
		{
			for(int i =0;i<Data.Count;i++)
			{
				if (i < Activity.m_Reward.Count)
				{
					Activity.m_Reward[i].m_State = Data[i];
				}
			}	
		}
	}
	
	/// <summary>
	/// Pushed activity update; it applies only to Rank_Acc activities whose target item matches,
	/// passing the new item count as the progress value.
	/// </summary>
	private void UpdatActivityData(CSRespondData.UpdateActivitRecordData Data)
	{
		CSActivityData activityInfo= GetActivityDataByID(Data.activity_id);
		
		if(activityInfo==null){
			return;
		}
		
		//need check activity's item_id
		if(activityInfo.m_TargetItem==Data.item_id && activityInfo.m_Type==ActivityType.Rank_Acc)
		{
			List<int> Value = new List<int>();
			Value.Add(Data.item_count);
			SetActivityDataState(Data.activity_id, Value);
		}
	}

	//////////////////

	public void LoadAssassinInfo(Action loadCallback=null)
	{
		m_LoadCallback = loadCallback;
		
		CSMessageWaitServer.s_instance.SetVisible(true);
		
		Hashtable res = new Hashtable();

		if(!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			res.Add ("rs", 0);
			string chapterId=string.Empty;
			
       			if(m_NowAsnChapter==0){
				CSDatabase.ChapterInfo c = CSDatabase.instance.GetChapterFirstInfo(CSDatabase.CSChapterType.Assassin, 1,0);	//假設目前名字只有一關
				
				if(c==null){
					chapterId=m_NowAsnChapter.ToString();
				}else{
					chapterId=c.m_ID.ToString();
				}
			}else{
				chapterId=m_NowAsnChapter.ToString();
			}
			
			res.Add ("chapterId", chapterId);
            res.Add ("progressRate", 0);
		}else{
			res=null;	
		}

		getPlayerAssassinInfoC2S.Send(res);
	}

	/// <summary>
	/// Codes 0 and 1 both carry valid chapter data: 1 marks the run as finished and 0 as in
	/// progress. An unknown chapter ID shows a message and returns before the callback and before
	/// m_AsnFinished is set.
	/// </summary>
	public void GetAssassinInfoOK(int error,string result, int result_2)
	{
		CSMessageWaitServer.s_instance.SetVisible(false);
		
		if (error==0 || error==1)
		{
			m_NowAsnChapter = int.Parse(result.ToString());
			m_NowAsnProgress = result_2;
			m_NowChapterInfo = CSDatabase.instance.GetChapterInfoById(m_NowAsnChapter);
            
			if (m_NowChapterInfo == null)
			{
                CSMessageDisplay.s_instance.OnMessageDisplay("沒有關卡資料", 1f);
                return;
            }
			
            if (m_LoadCallback != null)
				m_LoadCallback();

			//error=1已刺殺完畢,0正在進行中
            if (error == 1)
			{
				m_AsnFinished = true;
			}else{
				m_AsnFinished = false;
			}
		}else{
			CSMessageDisplay.s_instance.OnMessageDisplay("error "+error, 1f);	
		}
	}

	/// <summary>
	/// Coroutine that loads an image into one of the four boss texture fields named by _target. The
	/// cache file is temporaryCachePath/{networkId}_{filename}.png; when it exists, its bytes are
	/// loaded, otherwise the image is downloaded and written there. The random query value makes
	/// each request URL different. A download error logs and ends without touching any field.
	/// </summary>
	public IEnumerator AsnDownloadImages(string _filename, string _target)
	{
		WWW wwwImage=null;
		string FileName=_filename;
		string _Server = CSDataManager.s_instance.GetCurrentNetworkId().ToString();
		
		string targetPath=Path.Combine(Application.temporaryCachePath, _Server+"_"+FileName+".png");
		
		Texture2D _texture = new Texture2D(4, 4, TextureFormat.DXT1, false);
		
		if (File.Exists(targetPath))
		{
			FileStream fs = new FileStream(targetPath, FileMode.Open, FileAccess.Read);
			byte[] bs = new byte[fs.Length];
			fs.Read(bs, 0, (int)fs.Length);
			_texture.LoadImage(bs);
		}        
		else
		{ 
			string _URL = CSSceneManager.s_instance.m_LotteryEventImage;

			_URL = _URL + FileName + ".png";

			wwwImage = new WWW (_URL +"?abc="+ UnityEngine.Random.Range(100000, 999999).ToString ());
			
			yield return wwwImage;
			
			if (string.IsNullOrEmpty(wwwImage.error) == false)
			{
				Debug.LogWarning("Assassin" + _URL + "  圖片ID不存在 " + wwwImage.error);
				
				if (CSTalkingData.s_instance != null)
				{
					CSTalkingData.s_instance.OnEvent("下載錯誤", "下載pic錯誤", wwwImage.error);
				}
				yield break;
			}
			try 
			{
				// If writing the cache file throws, _texture keeps the initial 4×4 texture, and
				// that is what gets assigned below.
				File.WriteAllBytes(targetPath, wwwImage.bytes);		
				_texture = wwwImage.texture;
			}
			catch(IOException e)
			{
				Debug.Log(e);
				if (CSTalkingData.s_instance != null)
				{
					CSTalkingData.s_instance.OnEvent("資料儲存錯誤", "pic", e.ToString());
				}
				CSUIsManager.BalckAndCanNotClick(e.ToString());
			}
		}

		if (_target != null) {
			switch (_target) {
			case "EnterButton":
				m_EnterButton = _texture;
				break;
			case "BossImage":
				m_BossImage = _texture;
				break;
			case "BossLogo":
				m_BossLogo = _texture;
				break;
			case "BossWarn":
				m_BossWarn = _texture;
				break;
			}
		}
	}


	/// <summary>
	/// Sets empty objects rather than null, so readers of m_NowAsnActivity and m_NowChapterInfo
	/// after a reset get defaults instead of null.
	/// </summary>
	public void ClearAssassin()
    {
        m_NowAsnActivity = new CSActivityData();
		m_NowAsnChapter = 0;
		m_NowAsnProgress = 0;
		m_NowChapterInfo = new CSDatabase.ChapterInfo();
		m_AsnFinished = false;

		m_EnterButton = null;
        m_BossImage = null;
        m_BossLogo = null;
        m_BossWarn = null;
	}	
	
	/// <summary>
	/// For a normal chapter, returns the given ID capped at the last stage the player's level can
	/// reach; other chapter types return the ID unchanged. The key is type×100000 + chapter×1000,
	/// stepping back 1000 until chapter data exists. It then takes that chapter's last stage and
	/// moves to earlier chapters while the hall road level is below the stage's unlock level.
	/// </summary>
	public int GetOpenSection(int ID)//將取區段最後關
	{
		CSDatabase.ChapterInfo Info = CSDatabase.instance.GetChapterInfoById(ID);
		
		if (Info.m_Type != CSDatabase.CSChapterType.Noraml)
		{
			return ID;
		}

		int Type = (int)(Info.m_Type) * 100000 + Info.m_Chapter * 1000;

		CSDatabase.ChapterData CD = CSDatabase.instance.GetChapterData(Type);

		while (CD == null)
		{	
			Type -= 1000;
			CD = CSDatabase.instance.GetChapterData(Type);	
		}

		Info = CSDatabase.instance.GetChapterLastInfo(CD.m_Type, CD.m_Chapter);

		while (m_PKHallRoad.LV < Info.m_UnlockLv)
		{	
			Info = CSDatabase.instance.GetChapterLastInfo(Info.m_Type, Info.m_Chapter - 1);	
		}
		
		// min(ID, reachable last stage): an ID past the player's reach is pulled back to that
		// stage's ID.
		if (ID < Info.m_ID)
		{
			return ID;
		}
		else
		{
			return Info.m_ID;
		}
	}
	
	/// <summary>
	/// Applies login scores and daily counters. Remaining special and outside entries are max minus
	/// used: with s_OutSideMaxTime 2 and one use, 1 remains.
	/// </summary>
	private void SetChapterData(CSRespondData.LoginResult result)
	{	
		foreach (CSRespondData.Score Item in result.scoreList)
		{
			int ChapterID = int.Parse(Item.ch_id);
			CSDatabase.ChapterInfo info = CSDatabase.instance.GetChapterInfoById(ChapterID);
			for (int i = 0; i < Item.score.Count; i++)
			{
				info.m_Evaluate[i] = Item.score[i];
			}
			info.m_DayAccTimes = Item.times;
			info.m_DayResetTimes = Item.refresh_times;
		}
		
		//複寫今日關卡次數
		for(int i = 0; i < result.player.ch_outer_times.Count; i++)
		{
			m_OutSideTimes[i] = s_OutSideMaxTime - result.player.ch_outer_times[i];
		}
		
		for(int i = 0; i < result.player.ch_special_times.Count; i++)
		{
			m_SpecialTimes[i] = s_SpecialMaxTime - result.player.ch_special_times[i];
		}
		
		m_BattleNpcTimes = result.player.passers_times;
		CSDatabase.instance.SetCostTimes(CSDatabase.CostType.EliteBattleReset, result.player.eb_re_times);
	}

	/// <summary>
	/// Offline, it builds one stage ID per normal chapter up to m_ch_progress. Stage IDs sharing
	/// their first six digits count as one group, and the highest such ID is kept: 1001171 is
	/// replaced by 1001175. A new group is started only by a stage with m_PosType 1.
	/// </summary>
	public void GetGeneralChapterFromServer(Action getGeneralChapterCB)
	{
		m_GetGeneralChapterCB = getGeneralChapterCB;
		Hashtable res = null;

		if(!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			res = new Hashtable();
			res.Add ("res","0");
			res.Add ("size","0");
			ArrayList chapters = new ArrayList();
			ArrayList commonChapterList = CSDatabase.instance.GetChapterData( CSDatabase.CSChapterType.Noraml );
			for (int i=0; i < commonChapterList.Count; i++)
			{
				CSDatabase.ChapterInfo info = commonChapterList[i] as CSDatabase.ChapterInfo;
                int nowProgress = int.Parse( m_ch_progress );
                if (info.m_ID > nowProgress)
					continue;
				
				//第二話開始取最後一關
				bool conditionBool = false;
				
				for ( int k=0; k < chapters.Count; k++ )
				{
					int checkId = int.Parse( chapters[k].ToString() );
					
					//取前六碼比對
					if ( chapters[k].ToString().Substring(0, 6) == info.m_ID.ToString().Substring(0, 6))
					{
						conditionBool = true;
						
						//若checkId較小,代表後面有關數
						if ( info.m_ID > checkId )
						{
							chapters[k] = info.m_ID;
						}
					}
				}

				if (conditionBool == false && info.m_PosType == 1)
				{
					chapters.Add( info.m_ID );
				}
			}

			res.Add ("chapters", chapters);
		}
		getGeneralChapterC2S.Send(res);
	}
	
	/// <summary>
	/// Appends to ChapterLevel_Status without clearing it, so each call adds entries. The callback
	/// is run but kept, so a later reply runs it again.
	/// </summary>
	public void GetGeneralChapterOK(int res, List<int> status)
	{
		for (int i = 0; i < status.Count ;++i)
		{
			m_PKHallRoad.ChapterLevel_Status.Add(status[i]);
		}
		if (m_GetGeneralChapterCB != null) 
		{
			m_GetGeneralChapterCB();
		}
	}


	//解析報告關卡結果
	public bool SetDataWithReportChapterResult(CSRespondData.ReportChapterResult result)
	{
		if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Dream)
			return false;
		
		bool newPass = false;
		
		int progress = 0;
		if (result.progress != string.Empty && result.progress != null)
		{
			progress = int.Parse (result.progress);
		}
		
		CSDatabase.ChapterInfo cdinfo = CSDatabase.instance.GetChapterInfoById( progress );
		if ( cdinfo!=null && cdinfo.m_Type == CSDatabase.CSChapterType.Noraml)
		{
			if (progress > m_PKHallRoad.ChapterLevel_General)
			{
				newPass = true;
			}
			
			m_PKHallRoad.ChapterLevel_General = progress;
		}
	
		// On a pass, the next stage is ID+1. When it is not new progress, status entries in the
		// same group (ID/10) are replaced: passing 1001173 makes an entry 1001173 become 1001174.
		// New progress appends the next stage instead.
		if (CSGameManager.s_ChapterData.m_IsPass)
		{
			CSDatabase.ChapterInfo info = CSDatabase.instance.GetChapterInfoById(CSGameManager.s_ChapterData.m_ID + 1);	
			
			if (info!=null)
			{
				if (newPass == false)
				{
					for(int i=0; i < m_PKHallRoad.ChapterLevel_Status.Count; i++)
					{
						int checkId = m_PKHallRoad.ChapterLevel_Status[i] / 10;
						int newId = info.m_ID / 10;	

						if (checkId == newId)
						{
							m_PKHallRoad.ChapterLevel_Status[i] = info.m_ID;	
						}
					}				
				}
				else
				{
					m_PKHallRoad.ChapterLevel_Status.Add(info.m_ID);
				}		
			}
		}

		if (newPass == false)
		{
			CSInterfaceMapGeneral.SetArrow(CSGameManager.s_ChapterData.m_ID);
		}
		else
		{
			CSInterfaceMapGeneral.ClearTarget();
		}
		
		return newPass;
	}
	
	/// <summary>
	/// Offline, it sends a fixed list of six chapter codes as today's open chapters.
	/// </summary>
	public void GetTodayOpenChapter(Action GetTodayOpenChapterCB)
	{
		m_GetTodayOpenChapterCB = GetTodayOpenChapterCB;
		
		Hashtable res = null;

		if(!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			res = new Hashtable();
			res.Add ("res", "0");
			ArrayList list = new ArrayList();
			list.Add("1501");
			list.Add("1502");
			list.Add("1601");
			list.Add("1602");
			list.Add("1603");
			list.Add("1604");

			res.Add ("list", list);
		}
		
		GetTodayOpenChapterC2S.Send(res); 
	}
	
	/// <summary>
	/// An error empties the open list; success replaces the list reference with the reply. Open
	/// special or outside screens are then re-initialized so they show the new set.
	/// </summary>
	private void GetTodayOpenChapterOK(int Error, List<CSDatabase.WeekInfo> Data)
	{
		if (Error != 0)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("GetTodayOpenChapter_" + Error), 3f);
			
			m_OpenChapter.Clear();
		}
		else
		{
			m_OpenChapter = Data;
		}
		
		if (CSInterfaceSpecial.s_instance != null)
		{
			CSInterfaceSpecial.s_instance.Init();

			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("MessageDownload") ,2f );  	
		}
		
		if (CSInterfaceOutSide.s_instance != null)
		{
			CSInterfaceOutSide.s_instance.Init();

			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("MessageDownload") ,2f );  
		}

		if (m_GetTodayOpenChapterCB != null)
		{
			m_GetTodayOpenChapterCB();
			m_GetTodayOpenChapterCB = null;
		}
	}
	
	/// <summary>
	/// True when an open entry matches both type and subtype; an empty list means nothing is open.
	/// </summary>
	public bool CheckWeekChapterIsOpen(int type, int subType)
	{
		List<CSDatabase.WeekInfo> openList = m_OpenChapter;
		
		foreach(CSDatabase.WeekInfo a in openList)
		{
			if (a.m_Type == type && a.m_SubType == subType)
			{
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Friend cap grows with hall road level: 10 + floor(LV × 0.5), so level 25 gives 22. Needs a
	/// completed login.
	/// </summary>
	public int GetFriendMaxValue()
	{
		int Value = 10 + (int)Mathf.Floor(m_PKHallRoad.LV * 0.5f);
		return Value;
	}

	public int GetFriendCount()
	{
		return m_FriendData.Count;
	}

	private void SetFriendData(CSRespondData.LoginResult result)
	{
		m_GetApVale = result.player.friend_times;
	}

	/// <summary>
	/// Clears friends, the daily AP count and both badges; pending requests stay in
	/// m_FriendRequestData.
	/// </summary>
	private void ClearFriendData()
	{
		m_FriendData.Clear();
		m_GetApVale = 0;
		SetFriendNote_Friend(false);
		SetFriendNote_Request(false);
	}

	/// <summary>
	/// Daily reset from server message 27: every friend becomes giftable again and has nothing to
	/// receive.
	/// </summary>
	private void ClearFriendDayData()
	{
		m_GetApVale = 0;
		foreach(KeyValuePair<string, CSFriendData> pair in m_FriendData)
		{
			pair.Value.m_GiveState = CSFriendData.GiveState.CanGive;
			pair.Value.m_GetState = CSFriendData.GetState.CanNotGat;
		}
	}

	public void SetFriendNote_Friend(bool IsNew)
	{
		m_FriendNote_Friend = IsNew;
	}
	
	public void SetFriendNote_Request(bool IsNew)
	{
		m_FriendNote_Request = IsNew;
	}

	public Dictionary<string, CSFriendData> GetFriendData()
	{
		return m_FriendData;
	}

	public CSFriendData GetFriendByID(string UID)
	{
		if (!m_FriendData.ContainsKey(UID))
		{
			return null;
		}

		return m_FriendData[UID];
	}

	/// <summary>
	/// Insert or replace by UID, so a repeated friend updates the existing entry instead of
	/// throwing.
	/// </summary>
	public void AddFriend(CSFriendData Data)
	{
		if (!m_FriendData.ContainsKey(Data.m_UID))
		{
			m_FriendData.Add(Data.m_UID, Data);
		}
		else
		{
			m_FriendData[Data.m_UID] = Data;
		}
	}
	
	public void AddFriend(CSRespondData.FriendData Data)
	{
		CSFriendData newData = NewFriend(Data);
		AddFriend(newData);
	}
	
	/// <summary>
	/// Matches the text against either the display name or the UID.
	/// </summary>
	public bool CheckIsFriend(string Text)
	{
		foreach (KeyValuePair<string, CSFriendData> Item in m_FriendData)
		{
			if (Item.Value.m_Name == Text || Item.Value.m_UID == Text)
			{
				return true;
			}
		}

		return false;
	}
	
	/// <summary>
	/// Pushed friend change. type 0 is the friend list (action 0 adds the friend, marks the badge
	/// and drops any pending request from that UID; action 1 removes) and type 1 is pending
	/// requests. Any other type returns before the friend screen refreshes.
	/// </summary>
	public void NoticeUpdateFriend(CSRespondData.FriendData Data)
	{
		CSFriendData newData = NewFriend(Data);
		
		if (Data.type == 0)	//好友資料
		{
			if (Data.action == 0)
			{
				SetFriendNote_Friend(true);
				AddFriend(newData);
				RemoveFriendRequest(newData.m_UID);
			}
			else if (Data.action == 1)
			{
				RemoveFriend(newData.m_UID);
			}
		}
		else if (Data.type == 1)	//好友邀請
		{
			if (Data.action == 0)
			{
				AddFriendRequest(newData);
				SetFriendNote_Request(true);
			}
			else if (Data.action == 1)
			{
				RemoveFriendRequest(newData.m_UID);
			}
		}
		else	//黑名單
		{
			return;
		}

		if (CSInterfaceFriend.s_instance != null)
		{
			CSInterfaceFriend.s_instance.ReShow();
		}
	}
	
	public void RemoveFriend(string UID)
	{
		if (!m_FriendData.ContainsKey(UID))
		{
			return;
		}
		
		m_FriendData.Remove(UID);

		if (CSInterfaceFriend.s_instance != null)
		{
			CSInterfaceFriend.s_instance.ReShow();
		}
	}
	public Dictionary<string, CSFriendData> GetFriendRequestData()
	{
		return m_FriendRequestData;
	}
	
	public void AddFriendRequest(CSFriendData Data)
	{
		if (!m_FriendRequestData.ContainsKey(Data.m_UID))
		{
			m_FriendRequestData.Add(Data.m_UID, Data);
		}
		else
		{
			m_FriendRequestData[Data.m_UID] = Data;
		}
	}
	
	public void RemoveFriendRequest(string UID)
	{
		if (m_FriendRequestData.ContainsKey(UID))
		{
			m_FriendRequestData.Remove(UID);
		}
	}

	/// <summary>
	/// Marks the sender as having AP to collect; ignored when the UID is not a friend.
	/// </summary>
	public void FriendGvieAp(string UID)
	{
		CSFriendData Player = GetFriendByID(UID);
		if (Player != null)
		{
			Player.m_GetState = CSFriendData.GetState.CanGet;
			SetFriendNote_Friend(true);
			if (CSInterfaceFriend.s_instance != null)
			{
				CSInterfaceFriend.s_instance.ReShow();
			}
		}
	}
	
	/// <summary>
	/// Builds a friend entry with the wire keys GetFriendS2C parses; LoginTime is expected in
	/// milliseconds.
	/// </summary>
	public Hashtable NewFriendData(string UID, string Name, int Lv, long LoginTime, string RoleIcon, int GiveState, int GetState = 0)
	{
		Hashtable Data = new Hashtable();
		Data.Add("f_auid", UID);
		Data.Add("f_name", Name);
		Data.Add("f_lv", Lv);
		Data.Add("f_ltime", LoginTime);
		Data.Add("f_rid", RoleIcon);
		Data.Add("give_flag", GiveState);
		Data.Add("receive_flag", GetState);
		return Data;
	}
	
	public CSFriendData NewFriend(CSRespondData.FriendData _Data)
	{
		CSFriendData Player = new CSFriendData();
		Player.m_UID = _Data.uid;
		Player.m_Name = _Data.name;
		Player.m_Lv = _Data.lv;
        Player.m_LoginTime = _Data.ltime;
		Player.m_RoleIcon = _Data.rid;
		Player.m_GiveState = (CSFriendData.GiveState)_Data.give_flag;
		Player.m_GetState = (CSFriendData.GetState)_Data.receive_flag;
		return  Player; 
	}
	
	/// <summary>
	/// Empties the friend list before the request, so it is empty until the reply arrives. Offline,
	/// it makes seven entries whose login time is 1 to 29 days before now, in milliseconds.
	/// </summary>
	public void GetFriendDataFromServer(Action GetFriendDataCB)
	{
		m_FriendDataCB = GetFriendDataCB;
		m_FriendData.Clear();
		
		Hashtable res = null;

		if(!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			ArrayList list = new ArrayList();
			for(int i = 0; i < 7; i++)
			{
				list.Add(NewFriendData(UnityEngine.Random.Range(100000, 199999).ToString(), 
				                                    "Friend" + i.ToString() , 
				                                    UnityEngine.Random.Range (10, 29), 
				                       				(GetNowTime() - UnityEngine.Random.Range(1, 30) * 24 * 60 * 60) * 1000, 
				                                    (1100000+ UnityEngine.Random.Range (1, 6)).ToString(),
				                                    UnityEngine.Random.Range (0, 2), 
				                                    UnityEngine.Random.Range (0, 3)));
			}
		
		
			res = new Hashtable();
			res.Add ("res", "0");
			res.Add ("list", list);
		}
		GetFriendC2S.Send( res);
	}
	
	/// <summary>
	/// Merges replies into the list with AddFriend; the callback runs whether or not Error is zero
	/// and is then cleared.
	/// </summary>
	public void GetFriendDataOK(int Error, List<CSRespondData.FriendData> Result)
	{
		if (Error != 0)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("GetFriend_" + Error), 3f);
		}
		else
		{
			foreach (CSRespondData.FriendData Item in Result)
			{
				AddFriend(Item);
			}
		}

		if (m_FriendDataCB != null)
		{
			m_FriendDataCB();
			m_FriendDataCB = null;
		}
	}
	
	/// <summary>
	/// Same flow as the friend list but for pending requests. The offline entries have give and
	/// receive flags of 0.
	/// </summary>
	public void GetFriendRequestDataFromServer(Action GetFriendRequestDataCB)
	{
		m_FriendRequestDataCB = GetFriendRequestDataCB;
		m_FriendRequestData.Clear();
		
		Hashtable res = null;

		if(!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			ArrayList list = new ArrayList();
			for(int i = 0; i < 5; i++)
			{
				list.Add(NewFriendData(UnityEngine.Random.Range(100000, 199999).ToString(), 
				                                    "Request" + i.ToString() , 
				                                    UnityEngine.Random.Range (10, 29), 
				                       				(GetNowTime() - UnityEngine.Random.Range(1, 30) * 24 * 60 * 60) * 1000, 
				                                    (1100000+ UnityEngine.Random.Range (1, 6)).ToString(),
				                                     0, 0));
			}
		
		
			res = new Hashtable();
			res.Add ("res", "0");
			res.Add ("list", list);
		}
		GetAskAddFriendC2S.Send(res);
	}
	
	/// <summary>
	/// Turns on the request badge whenever at least one request is stored after the reply.
	/// </summary>
	public void GetFriendRequestDataOK(int Error, List<CSRespondData.FriendData> Result)
	{
		if (Error != 0)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("GetFriendInfo_" + Error), 3f);
		}
		else
		{
			foreach (CSRespondData.FriendData Item in Result)
			{
				CSFriendData newData = NewFriend(Item);
				AddFriendRequest(newData);
			}
			
			if (m_FriendRequestData.Count > 0)
			{
				SetFriendNote_Request(true);
			}
		}

		if (m_FriendRequestDataCB != null)
		{
			m_FriendRequestDataCB();
			m_FriendRequestDataCB = null;
		}
	}
	
	/// <summary>
	/// Debug push of a type 1, action 1 notice, which NoticeUpdateFriend handles as removing a
	/// pending request.
	/// </summary>
	private void TestAddFriend()
	{		
		Hashtable Data = NewFriendData(UnityEngine.Random.Range(300000, 399999).ToString(), 
		                                    "Add",
		                                    UnityEngine.Random.Range (10, 29), 
		                       				(GetNowTime() - UnityEngine.Random.Range(1, 30) * 24 * 60 * 60) * 1000, 
		                                    (1100000+ UnityEngine.Random.Range (1, 6)).ToString(),
		                                    0, 0);
		Data.Add("type", 1);
		Data.Add("action", 1);
		NoticeUpdateFriendC2S.Send(Data);
	}
	
	/// <summary>
	/// Sends a removal notice for the first friend in enumeration order only; the break stops after
	/// one.
	/// </summary>
	private void TestRemoveFriend()
	{
		foreach(KeyValuePair<string, CSFriendData> pair in m_FriendData)
		{
			Hashtable Data = new Hashtable();
			Data.Add("type", 0);
			Data.Add("action", 1);
			Data.Add("f_auid", pair.Value.m_UID);
			NoticeUpdateFriendC2S.Send(Data);
			break;
		}
	}
	
	private void TestRequestFriend()
	{
		Hashtable Data = NewFriendData(UnityEngine.Random.Range(300000, 399999).ToString(), 
		                                    "Add",
		                                    UnityEngine.Random.Range (10, 29), 
		                       				(GetNowTime() - UnityEngine.Random.Range(1, 30) * 24 * 60 * 60) * 1000, 
		                                    (1100000+ UnityEngine.Random.Range (1, 6)).ToString(),
		                                    0, 0);
		Data.Add("type", 1);
		Data.Add("action", 0);
		NoticeUpdateFriendC2S.Send(Data);
	}
	
	private void TestRemoveRequestFriend()
	{
		foreach(KeyValuePair<string, CSFriendData> pair in m_FriendData)
		{
			Hashtable Data = new Hashtable();
			Data.Add("type", 1);
			Data.Add("action", 1);
			Data.Add("f_auid", pair.Value.m_UID);
			NoticeUpdateFriendC2S.Send(Data);
			break;
		}
	}
	
	private void TestFriendGiveAp()
	{
		foreach(KeyValuePair<string, CSFriendData> pair in m_FriendData)
		{
			Hashtable Data = new Hashtable();
			Data.Add("f_auid", pair.Value.m_UID);
			NoticeFriendGvieC2S.Send(Data);
			break;
		}
	}
	
	//server msg
	private void GetServerMsg(int Error, ArrayList Message)
	{
		if(Error == -1)
		{
			return;
		}
		
		ServerMessageEvent(Message, !s_instance.LoginComplete);
	}
	
	/// <summary>
	/// Replays the queued types with recording off, so every type is handled now and the queue is
	/// then replaced.
	/// </summary>
	public void RunServerMsg()
	{
		ServerMessageEvent(m_MessageList, false);
	}
	
	//server msg
	private void ServerMessageEvent(ArrayList _Message, bool _Record)
	{
		bool Next = false;
		bool IsNew = false;

		// The list holds boxed doubles; foreach(double) unboxes each element, and an element of
		// another boxed type would throw here.
		foreach(double type in _Message)
		{
			Debug.Log ("GetServerMsg " + type);
			
			if (_Record)
			{
				if((int)type != 0 && (int)type != 1)
				{
					m_MessageList.Add(type);
					continue;
				}
			}
            
			switch((int)type)
			{
			case 0:
				// The click message uses int.MaxValue as its last argument, and its callback sends
				// the player back to login.
				CSMessageClick.s_instance.OnMessageDisplay(Localization.Get ("MsgServer") , ()=>{

					CSNetworkManager.s_instance.BackLogin(true, "Server close !!!!!!!!");
					
				}, false, int.MaxValue);
				break;
			case 1:
				s_anotherForceLogin = true;
				break;
			case 2:
                //刷普通池ID
                m_LotteryItemArray.Clear();
				CSInterfaceLottery.LotteryReNewType = 1;
				IsNew = true;
				break;
			case 3:
                //刷商城池ID
                m_LotteryItemArray.Clear();
				CSInterfaceLottery.LotteryReNewType = 1;
				IsNew = true;
				break;
			case 4:
                //刷PVP池ID
                break;
			case 5:
				//初始化PVP商店
				m_StoreItemArray_PVP.Clear();
				if (CSInterfaceStore.s_instance != null && CSInterfaceStore.s_StoreType == StoreType.PVP)
				{
					CSInterfaceStore.s_instance.Init();
					CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("MessageDownload") ,2f );  
				}	
				break;
			case 6:
				//初始化一般商店
				m_StoreItemArray_Normal.Clear();
				if (CSInterfaceStore.s_instance != null && CSInterfaceStore.s_StoreType == StoreType.Normal)
				{
					CSInterfaceStore.s_instance.Init();
					CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("MessageDownload") ,2f );  
				}
				AddRoleInteractiveData(CSRoleInteractiveType.UpdateStore, 0);
				break;
			case 7:
				//reset apbuy
				CSDatabase.instance.SetCostTimes(CSDatabase.CostType.BuyAP, 0);
				break;
			case 8:
				//reset pointbuy
				CSDatabase.instance.SetCostTimes(CSDatabase.CostType.TrainingPoint, 0);
				break;
			case 9:
				//黃幣交換
				CSDatabase.instance.SetCostTimes(CSDatabase.CostType.ChangeCoin, 0);
				if (CSInterfaceChangeCoin.s_instance != null)
				{
					CSInterfaceChangeCoin.s_instance.Init();
					CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("MessageDownload") ,2f );  
				}
				break;
			case 10:
				//清裝備底階素材時間
				CSDatabase.instance.SetCostTimes(CSDatabase.CostType.SlotRemove, 0);
				break;
			case 11:
			//刷新地圖進入次數
				CSDatabase.instance.ResetDailyChapterData();
			if (CSInterfaceMapInfo.s_instance != null)
			{
				CSInterfaceMapInfo.s_instance.Reset();
				CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("MessageDownload") ,2f );  
			}
				break;
			case 12:
				//重置時間
				for(int i = 0; i < m_SpecialTimes.Count; i++)
				{
					m_SpecialTimes[i] = s_SpecialMaxTime;
				}
				for(int i = 0; i < m_OutSideTimes.Count; i++)
				{
					m_OutSideTimes[i] = s_OutSideMaxTime;
				}	
				GetTodayOpenChapter(null);
				break;
			case 13:
				//隨機戰鬥
				m_BattleNpcTimes = s_BattleNpcTimesMax;
				break;
			case 14:
                //PVP迴圈
                m_PVP_Times = s_PVP_TimesMax;
                CSDatabase.instance.SetCostTimes(CSDatabase.CostType.PVP_CD, 0);
                CSDatabase.instance.SetCostTimes(CSDatabase.CostType.PVP_Times, 0);
				
                if (CSInterfacePVP.s_instance != null)
				{
					CSInterfacePVP.s_instance.UpdateTimes();
					CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("MessageDownload") ,2f );  
				}
				break;
			case 15:
				//任務刷新
				ClearDailyMission();
				if (!CSTutorialManager.Instance.IsInTutorial() && CSInterfaceMission.s_instance != null)
    			{
					CSInterfaceMission.s_instance.Init();
					CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("MessageDownload") ,2f );  
				}
				if (CSInterfaceMission.s_instance != null)
				{
					CSInterfaceMission.s_instance.UpdateButtonIcon();
				}
				break;
			case 16:
				//簽到開啟
				m_SignInCanGet = true;
				if (CSInterfaceLobby.s_instance != null)
					CSInterfaceLobby.s_instance.UpdateNote(CSLobbyButton.LOBBYBUTTONTYPE.SIGNIN_REWARD, m_SignInCanGet);
				break;
			case 17:
				//午夜自動簽到
				Next = true;
				m_SignInCanGet = true;
				m_AccSignIn = 0;
				break;
			case 18:
				//扭蛋重置
				m_LotteryTimes_Normal = s_LotteryTimes_Normal;
				break;
			case 19:
				//要塞次數重置
				break;
			case 20:
				//BLOOD購買次數刷新
				CSDatabase.instance.SetCostTimes(CSDatabase.CostType.BuyBlood, 0);
				break;
			case 21:
				//早上自動簽到
				Next = true;
				break;
			case 22:
				//IAP
				s_instance.ClearIapList();
				if (CSInterfaceIAP.s_instance != null)
				{
					CSInterfaceIAP.s_instance.Init();
				}
				break;
			case 23:
				//更新章節
				GetTodayOpenChapter(null);
				break;
			case 24:
				//vip
				SubMonth();
				break;
			case 25:
					m_StoreItemArray_Elite.Clear();
					if (CSInterfaceStore.s_instance != null && CSInterfaceStore.s_StoreType == StoreType.Elite)
					{
						CSInterfaceStore.s_instance.Init();
						CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("MessageDownload") ,2f );  
					}
				break;
			case 26:
				//精英戰鬥要塞
				CSDatabase.instance.SetCostTimes(CSDatabase.CostType.EliteBattleReset, 0);
				break;
			case 27:
				ClearFriendDayData();
				if (CSInterfaceFriend.s_instance != null)
				{
					CSInterfaceFriend.s_instance.UpdateFriendButtonState();
				}
				break;
			case 28:
				//扭蛋池刷新
				CSInterfaceLottery.LotteryReNewType = 1;
				IsNew = true;
				break;
			case 29:
				//扭蛋池刷新
				CSInterfaceLottery.LotteryReNewType = 1;
				IsNew = true;
				break;
			}
		}
		
		// The fetch's callback re-initializes the sign-in screen; without a fetch, an open sign-in
		// screen claims the reward when m_SignInCanGet is set.
		if (Next)
		{
			GetSignInDataFromServer(
				()=>
				{
					if (CSInterfaceSignInReward.s_instance != null)
					{
						CSInterfaceSignInReward.s_instance.Init();
						CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("MessageDownload") ,2f );  
					}
				}
				);
		}
		else if (m_SignInCanGet && CSInterfaceSignInReward.s_instance != null)
		{
			CSInterfaceSignInReward.s_instance.ClickGet();
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("MessageDownload") ,2f );  
		}
		
		if (IsNew && CSInterfaceLottery.s_instance != null)
		{
			GachaType = 0;
			CSInterfaceLottery.s_instance.Init();
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("MessageDownload") ,2f );  
		}
		
		// Replaced only in replay mode, so a recording pass keeps what it queued.
		if (_Record == false)
		{
			m_MessageList = new ArrayList();
		}
	}
	
	/// <summary>
	/// Writes m_Month directly, so ResetVipData does not run and m_VIP keeps its current value.
	/// </summary>
	public void ClearIAP()
	{
		m_Month = 0;
		m_IAP_BuyList.Clear();
	}
	
	public void ClearIapList()
	{
		m_IAPData.Clear();
	}
	
	/// <summary>
	/// Records the product's note (its m_Note), not its ID, as bought; CheckIsFirstIap compares
	/// against notes.
	/// </summary>
	public void AddFirstIap(string ID)
	{
		CSIAP Iap = GetIAPData(ID);
		ID = Iap.m_Note;
		
		m_IAP_BuyList.Add(ID);	
	}
	
	/// <summary>
	/// True when the first-purchase bonus has been used: the buy list holds the product's note, or
	/// holds "1", which matches every product. ClientTestIapResult pays the first-purchase amount
	/// only when this returns false.
	/// </summary>
	public bool CheckIsFirstIap(string ID)
	{
		CSIAP Iap = GetIAPData(ID);
		ID = Iap.m_Note;
		
		foreach(string Item in m_IAP_BuyList)
		{
			if (Item == "1")
			{
				return true;	
			}
			else if (Item == ID)
			{
				return true;	
			}
		}
		return false;
	}
	
	/// <summary>
	/// The monthly product is the one whose m_IsMonth equals 30.
	/// </summary>
	public CSIAP GetMonthIAP()
	{
		foreach(KeyValuePair <string, CSIAP> Item in m_IAPData)
		{
			if (Item.Value.m_IsMonth == 30)
			{
				return Item.Value;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Also sets m_AccSignIn, which SetSignInData sets again from the same field.
	/// </summary>
	public void SetIapData(CSRespondData.LoginResult result)
	{
		m_AccSignIn = result.player.signin_times;
		m_IAP_BuyList = result.player.frist_buy_iapb;
	}
	
	/// <summary>
	/// When IAP is disabled, the callback runs at once without a request. Otherwise the callback
	/// may run from GetIapDataOK or from the store's query handlers, whichever ends the chain.
	/// </summary>
	public void GetIapDataFromServer(Action GetIapDataCB)
	{
		m_IAPData.Clear();
		
		m_GetIapDataCB = GetIapDataCB;

		if (!CSIAPManager.instance.m_IsUseIAP)
		{
			DoGetIapDataCallback();
			return;
		}

		m_IapType = 1;

		m_IapType = 1;
		
		Hashtable res = null;

		if(!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			
			Debug.Log ("IAP_TEST");
			
			res = new Hashtable();
			ArrayList list = new ArrayList();
			list.Add(NewIapData("mono.gp_dia175", "9098001", "70", 175, 350, 0, "UI_Money_01", 0, 0, 0));
			list.Add(NewIapData("mono.gp_dia260", "9098002", "100", 260, 520, 0, "UI_Money_02", 0, 0, 0));
			list.Add(NewIapData("mono.gp_dia650", "9098003", "250", 650, 1300, 0, "UI_Money_03", 0, 0, 0));
			list.Add(NewIapData("mono.gp_dia1220", "9098004", "450", 1220, 2440, 0, "UI_Money_04", 0, 0, 0));
			list.Add(NewIapData("mono.gp_dia2700", "9098005", "1000", 2700, 5400, 0, "UI_Money_05", 0, 0, 0));
			list.Add(NewIapData("mono.gp_dia3750", "9098006", "1500", 4500, 7500, 0, "UI_Money_06", 0, 0, 0));
			list.Add(NewIapData("mono.gp_dia8400", "9098007", "3000", 8400, 16800, 0, "UI_Money_07", 0, 0, 0));
			res.Add ("res", "0");
			res.Add ("list", list);
		}
		
		GetIapbInfoC2S.Send(m_IapType, res); 
	}
	
	/// <summary>
	/// Builds one product entry with the keys GetIapbInfoS2C parses; first_percentage is always 200
	/// and price equals coin.
	/// </summary>
	private Hashtable NewIapData(string id, string name, string note, int coin, int first_coin, int preferential, string icon, int vip, int hiden, float activity_coin)
	{
		Hashtable Value = new Hashtable();
		//Old
		Value.Add("id", id);
		Value.Add("name", name);
		Value.Add("note", note);
		Value.Add("coin", coin);
		Value.Add("first_coin", first_coin);
		Value.Add("first_percentage", 200);
		Value.Add("icon", icon);
		//New
		Value.Add("vip", vip);
		Value.Add("hiden", hiden);
		Value.Add("preferential", preferential);
		Value.Add("activity_coin", activity_coin);
		Value.Add("price", coin);
		return Value;
	}
	
	/// <summary>
	/// Upserts each product by ID. hiden and preferential are read as flags: non-zero means hidden
	/// or on sale. When billing is supported, it returns without the callback and waits for the
	/// product query handlers to finish.
	/// </summary>
	public void GetIapDataOK(int Error, CSRespondData.IapAllData Result)
	{
		if (Error != 0)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("GetIapbInfo_" + Error), 3f);
		}
		else
		{
			foreach (CSRespondData.IapData Item in Result.list)
			{
				CSIAP Iap = new CSIAP();
				Iap.m_ID = Item.id;
				Iap.m_ItemName = CSLocalization.Get(Item.name);
				Iap.m_Description = CSLocalization.Get(Item.note);
				Iap.m_Value_Second = Item.coin;
				Iap.m_Value_First = Item.first_coin;
				Iap.m_Bonus_First = Item.first_percentage;
				Iap.m_Bonus = Item.preferential;
				Iap.m_Icon = Item.icon;
				Iap.m_ActivityAdd = Item.activity_coin;
				Iap.m_Note = Item.note;
				Iap.m_Price = Item.price;
				Iap.m_IsMonth = Item.vip;
				if (Item.hiden == 0)
				{
					Iap.m_IsHide = false;
				}
				else
				{
					Iap.m_IsHide = true;
				}
				if (Item.preferential == 0)
				{
					Iap.m_IsOnSale = false;
				}
				else
				{
					Iap.m_IsOnSale = true;
				}
				
				if (!m_IAPData.ContainsKey(Iap.m_ID))
				{
					m_IAPData.Add(Iap.m_ID, Iap);
				}
				else
				{
					m_IAPData[Iap.m_ID] =  Iap;
				}
			}
			
			if (CSIAPManager.isBillingSupported)
			{
				List<CSIAP> Data = GetAllIAPData();
				string[] PruductId = new string[Data.Count];
				
				for (int i=0; i<Data.Count; i++)
				{
					PruductId[i] = Data[i].m_ID;	
				}

				CSIAPManager.QueryProductList(PruductId);
				return;
			}
		}

		DoGetIapDataCallback();
		
	}
	
	public void IAP_Change(bool IsSupport)
	{
		CSSceneManager.s_instance.ResetGame(true, true, "IAP_Change !!!!!!!!!", 1);
	}
	
	/// <summary>
	/// Copies unfinished store purchases into m_TransactionInfoList. If there are any, they are
	/// sent one by one with error popups turned off; otherwise the IAP callback runs now.
	/// </summary>
	private void OnQueryProductListSucceeded(List<CSIAPManager.ProductInfo> productInfoList)
	{
		m_TransactionInfoList.Clear();
		
		if (CSIAPManager.s_purchases != null && CSIAPManager.s_purchases.Count > 0)
		{
			foreach (var purchase in CSIAPManager.s_purchases)
			{
				CSIAPManager.TransactionInfo info = new CSIAPManager.TransactionInfo();
				info.productIdentifier = purchase.productId;
				info.transactionIdentifier = purchase.orderId;
				info.signature = purchase.signature;
				info.originalJson = purchase.originalJson;

				m_TransactionInfoList.Add(info);
			}
		}
		
		if (m_TransactionInfoList.Count > 0)
		{
			Debug.Log("********************** 有尚未處理完成的交易 " + m_TransactionInfoList.Count);
			m_TransactionIndex = 0;
			m_DoPurchase = true;
			m_ShowErrorMessage = false;
			DoPurchase();
		}
		else
		{
			DoGetIapDataCallback();
		}
	}

	/// <summary>
	/// Sends one transaction and advances the index; OnIAPBRespond calls this again while
	/// m_DoPurchase is true, so only one request is in flight at a time. With two pending, indexes
	/// 0 and 1 are sent, and the third call restores the flags and runs the callback.
	/// </summary>
	private void DoPurchase()
	{
		if (m_TransactionIndex >= m_TransactionInfoList.Count)
		{
			Debug.Log("************* DoPurchase 處理未完成的交易結束");
			m_DoPurchase = false;
			m_ShowErrorMessage = true;
			DoGetIapDataCallback();
			return;
		}
		
		Debug.Log("************* DoPurchase 處理未完成的交易 " + m_TransactionIndex);

		m_TransactionInfo = m_TransactionInfoList[m_TransactionIndex];
		m_TransactionIndex++;

		SendPurchaseSucceeded();
	}
	
	/// <summary>
	/// A failed product query still ends the chain so the waiting screen gets its callback.
	/// </summary>
	private void OnQueryProductListFailed(string error)
	{
		DoGetIapDataCallback();
	}
	
	/// <summary>
	/// Runs the stored callback once and clears it, so the several paths that end the IAP chain do
	/// not run it twice.
	/// </summary>
	private void DoGetIapDataCallback()
	{
		if (m_GetIapDataCB != null)
		{
			m_GetIapDataCB();
			m_GetIapDataCB = null;
		}
	}
	
	public CSIAP GetIAPDataByNote(string note)
	{
		foreach (KeyValuePair<string, CSIAP> Item in m_IAPData)
		{
			if (Item.Value.m_Note == note)
			{
				return Item.Value;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Null or empty id returns null without logging; an unknown id logs and returns null.
	/// </summary>
	public CSIAP GetIAPData(string id)
	{
		if (string.IsNullOrEmpty(id))
			return null;

		if (!m_IAPData.ContainsKey(id))
		{
			Debug.Log ("can not found iap:" + id);
			return null;
		}
		return m_IAPData[id];
	}
	
	public List<CSIAP> GetAllIAPData()
	{
		List<CSIAP> Data = new List<CSIAP>();
		
		foreach (KeyValuePair <string, CSIAP> Item in m_IAPData)
		{
			Data.Add(Item.Value);
		}
		return Data;
	}
	
	/// <summary>
	/// Shows the wait overlay, reports the request to analytics outside sandbox, and starts the
	/// store purchase with an empty payload; OnPurchaseSucceeded or OnPurchaseFailed hides the
	/// overlay.
	/// </summary>
	public void PurchaseProduct( CSIAP Data )
	{
		Debug.Log ("***************** PurchaseProduct " + Data.m_ID);
			
		CSMessageWaitServer.s_instance.SetVisible(true);

		if (!CSIAPManager.instance.isSandBox && CSTalkingData.s_instance != null)
		{
			CSTalkingData.s_instance.OnChargeRequest(Data);
		}

		CSIAPManager.PurchaseProduct(Data.m_ID, string.Empty);
		
	}
	
	//debug
	private void ClientTestIapResult()
	{
		CSDatabase.MissionInfo mInfo = CSDatabase.instance.GetMissionInfoById ("3006901");
		if (mInfo != null && mInfo.m_State == CSDatabase.MissionState.Doing) {
			ArrayList aList = new ArrayList();
			aList.Add("3006901");
			SetMissionFromServer (aList);		
		}

		Hashtable res = new Hashtable();
		res.Add("res", "0");
		
		m_IAP = GetIAPData(m_TransactionInfo.productIdentifier);
		
		if (CheckIsFirstIap(m_IAP.m_ID) == false)
		{
			//first
			res.Add("coin", m_IAP.m_Value_First);
		}
		else
		{
			//second
			res.Add("coin", (m_IAP.m_Value_Second + m_IAP.m_ActivityAdd));	
		}

		res.Add("vip_times", Month + m_IAP.m_IsMonth);
		res.Add("tp_time", GetNowTime() * 1000);//現在時間
		res.Add("purchaseID", m_IAP.m_ID);
		
		IAPBC2S.Send(m_IapType,string.Empty, string.Empty, string.Empty, res);
	}
	
	/// <summary>
	/// Keeps the transaction in m_TransactionInfo for SendPurchaseSucceeded. When connected and
	/// CSIAPManager.s_IsWaitServerResult is set, nothing is sent here.
	/// </summary>
	private void OnPurchaseSucceeded(CSIAPManager.TransactionInfo info)
	{
		Debug.Log ("***************** OnPurchaseSucceeded");
		
		CSMessageWaitServer.s_instance.SetVisible(false);
		
		m_IAP = GetIAPData(info.productIdentifier);
		
		m_TransactionInfo = info;

		if (m_IAP != null && !CSIAPManager.instance.isSandBox && CSTalkingData.s_instance != null)
		{
			CSTalkingData.s_instance.OnChargeSuccess(m_IAP);
		}
		
		if (!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			SendPurchaseSucceeded();
			return;
		}
		
		if (!CSIAPManager.s_IsWaitServerResult)
		{
			SendPurchaseSucceeded();
		}
		else
		{
			Debug.Log ("***************** Waiting server result");
		}
	}

	/// <summary>
	/// Maps store errors to messages: "PayCancel" and any error containing "-1005" show the cancel
	/// text; "PayFailed" and everything else show the failure text. Analytics events are skipped
	/// when the analytics instance is absent.
	/// </summary>
	private void OnPurchaseFailed(string error)
	{
		CSMessageWaitServer.s_instance.SetVisible(false);

		if (error.Equals("PayCancel"))
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("PurchaseCancel"), 3f);
		}
		else if (error.Equals("PayFailed"))
		{
			if (CSTalkingData.s_instance != null)
			{
				CSTalkingData.s_instance.OnEvent("充值", "SDK", "失敗");
			}
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("PurchaseFailed"), 3f);
		}
		else if (error.Contains("-1005"))
		{
			if (CSTalkingData.s_instance != null)
			{
				CSTalkingData.s_instance.OnEvent("充值", "server", "取消 " + error);
			}
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("PurchaseCancel"), 3f);
		}
		else
		{
			if (CSTalkingData.s_instance != null)
			{
				CSTalkingData.s_instance.OnEvent("充值", "server", "失敗 " + error);
			}
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("PurchaseFailed"), 3f);
		}
		
		Debug.Log ("***************** OnPurchaseFailed " + error);
	}

	/// <summary>
	/// Uses m_TransactionInfo, so one of the purchase paths must have set it first. The receipt
	/// JSON must hold packageName, productId and purchaseToken; otherwise the request goes out with
	/// empty strings.
	/// </summary>
	public void SendPurchaseSucceeded()
	{
		Debug.Log ("************** PurchaseSucceeded");
		CSMessageWaitServer.s_instance.SetVisible(true);

        if (!CSNetworkManager.s_NowNetwork.m_Connection)
        {
            ClientTestIapResult();
            return;
        }

        Hashtable obj = MiniJSON.jsonDecode(m_TransactionInfo.originalJson) as Hashtable;
        if (obj == null || !obj.ContainsKey ("packageName") || !obj.ContainsKey ("productId") || !obj.ContainsKey ("purchaseToken")) {
            IAPBC2S.Send (m_IapType,
                          string.Empty,
            string.Empty,
            string.Empty,
            null);
        }else{
            string package = obj ["packageName"].ToString ();
            string productId = obj ["productId"].ToString ();
            string token = obj ["purchaseToken"].ToString ();
            IAPBC2S.Send (m_IapType,
                          token,
            productId,
            package,
            null);
        }
	}
	
	/// <summary>
	/// Server reply to a purchase. On success it reports the pay order, skips repeats, consumes the
	/// store product, applies the month count and AP timer, shows a message, adds coins and
	/// refreshes the IAP screen. Error 1020 still consumes the product. While pending transactions
	/// are being sent, the next one follows.
	/// </summary>
	public void OnIAPBRespond(int error, CSRespondData.IAP result)
	{
		CSMessageWaitServer.s_instance.SetVisible(false);

		if (error == 0)
		{
            //Server and not report to me.
			if (CSNetworkManager.s_NowNetwork.m_Connection && !string.IsNullOrEmpty(result.pay_order))
			{
				ReportIAPBC2S.Send(result.pay_order, null);
			}
            
			// A pay_order already seen returns here, before every step below, so the same order
			// does not add coins twice.
			if (CheckProducte(result))
			{
				return;
			}
		
			if (m_TransactionInfo != null)
			{
				CSIAPManager.ConsumeProduct(m_TransactionInfo.productIdentifier);
			}

			//月卡剩餘天數
			if (result.vip_times != int.MaxValue)
			{
				Month = result.vip_times;
			}

			//更新體力回復
			if (result.tp_time != long.MaxValue)
			{
				m_PKHallRoad.PT_Time = result.tp_time;
			}

			//顯示訊息
			CSIAP info = s_instance.GetIAPData(result.purchaseID);
			if (info != null)
			{
				string Message = "";
				if (info.m_IsMonth > 0)
				{
					Message = Localization.Get("IAP_MonthSuccess");
					Message = Message.Replace("##", CSMessage.s_Color + Month.ToString() + "[-]");
				}
				else
				{
					Message = Localization.Get("IAP_Success");
					Message = Message.Replace("##", CSMessage.s_Color + result.coin.ToString() + "[-]");
					AddFirstIap(info.m_ID);
				}
				
				CSMessageClick.s_instance.OnMessageDisplay(Message, null, true, int.MaxValue);
			}

			//增加虛擬乳擺
			m_PKHallRoad.Coin_Virtual += result.coin;
            
			if (CSTalkingData.s_instance != null)
			{
				CSTalkingData.s_instance.OnReward("IAP", result.coin);
			}

			//是否顯示商品ok
			if (CSInterfaceIAP.s_instance != null)
			{
				CSInterfaceIAP.s_instance.ProductFinish();
			}
		}
		else
		{
			if (m_ShowErrorMessage)
			{
			    CSMessageDisplay.s_instance.OnMessageDisplay (Localization.Get ("IAPB_" + error), 3f);
			}

			if (error == 1020 && m_TransactionInfo != null)
			{
				CSIAPManager.ConsumeProduct(m_TransactionInfo.productIdentifier);
			}
		}
		
		if (m_TransactionInfo != null && CSTalkingData.s_instance != null)
		{
			CSIAP info = s_instance.GetIAPData(result.purchaseID);
			if (info != null)
			{
				CSTalkingData.s_instance.OnEvent("充值", "金額", info.m_Price.ToString());
			}
		}
		
		if (m_DoPurchase)
		{
			DoPurchase();
		}
	}
	
	/// <summary>
	/// Returns true only for a non-empty pay_order that was stored before; the first sighting is
	/// stored and returns false.
	/// </summary>
	private bool CheckProducte(CSRespondData.IAP Data)
	{
		if (string.IsNullOrEmpty(Data.pay_order))
			return false;

		if (m_ProducteData.ContainsKey(Data.pay_order))
		{
			return true;
		}
		
		m_ProducteData.Add(Data.pay_order, Data);
		
		return false;		
	}
	
	/// <summary>
	/// The player's own code is the account id from the role data; the entered code is kept only
	/// when the server sends a non-empty one.
	/// </summary>
	public void SetInviteData(CSRespondData.LoginResult result)
	{
		m_SelfInviteCode = result.role.auid;
		m_InviteCount = result.player.entertain_times;
		
		if (result.player.entertain_flag.Length > 0)
		{
			m_InputInviteCode = result.player.entertain_flag;
		}
	}
	
	public void ClearInvoteCode()
	{
		m_SelfInviteCode = string.Empty;
		m_InputInviteCode = string.Empty;
		m_InviteCount = 0;
	}
	
	/// <summary>
	/// Refreshes the invite screen only while it is active.
	/// </summary>
	public void UpdateInviteCount(int Count)
	{
		m_InviteCount = Count;

		if (CSInterfaceSettingInvite.s_instance != null)
		{
			if (CSInterfaceSettingInvite.s_instance.gameObject.activeSelf)
			{
				CSInterfaceSettingInvite.s_instance.UpdateInfo();
			}
		}
	}
	

	private void ClearLotteryData()
	{
		m_LotteryItemArray.Clear();
		
		m_GachaEventImage = new Sprite[3];
	}
	
	/// <summary>
	/// Overwrites the cost at position Times for this cost type; a missing entry is ignored.
	/// </summary>
	public void UpdateGachaCost(CSDatabase.CostType Type, int Times, int Value)
	{
		CSDatabase.CSCostData Cost = CSDatabase.instance.GetCostDataByIndex(Type, Times, true);
		
		if (Cost != null)
		{
			Cost.m_Cost = Value;
		}
	}
	
	//server push times update
	public void UpdateGacha(int gacha_cosplay_times, int gacha_choice_times, int gacha_normal_times, long gacha_normal_flag, int gacha_virtual_times, long gacha_virtual_flag)
	{
		m_LotteryAccTimes_Cosplay = gacha_cosplay_times;
		m_LotteryAccTimes_Choice = gacha_choice_times;
		
		m_LotteryTimes_Normal = gacha_normal_times;
		if(gacha_normal_flag==0)gacha_normal_flag=s_instance.GetNowTime()-s_RecoveryTime_LotteryNormal;
		m_LotteryTime_Normal = gacha_normal_flag;
		
		m_LotteryTimes_Virtual = gacha_virtual_times;
		if(gacha_virtual_flag==0)gacha_virtual_flag=s_instance.GetNowTime()-s_RecoveryTime_LotteryVirtual;
		m_LotteryTime_Virtual = gacha_virtual_flag;
	}
	
	//取得抽獎免費時間 
	public long GetLotteryFreeTime(CSInterfaceLottery.LotteryType Type)
	{		
		long freeTime = long.MaxValue;
		
		if (Type == CSInterfaceLottery.LotteryType.Normal)
		{
			freeTime = m_LotteryTime_Normal + s_RecoveryTime_LotteryNormal - GetNowTime();
		}
		else if (Type == CSInterfaceLottery.LotteryType.Virtual)
		{
			freeTime = m_LotteryTime_Virtual + s_RecoveryTime_LotteryVirtual - GetNowTime();
		}

		return freeTime;
	}
	
	/// <summary>
	/// Shows the wait overlay until the reply. Offline, it sends six pool items, three event IDs
	/// and cost lists for the normal, virtual and choice pools.
	/// </summary>
	public void GetLotteryItemFromServer(Action GetLotteryItemFromServerCB)
	{
		m_GetLotteryItemFromServerCB = GetLotteryItemFromServerCB;
		
		Hashtable res = null;

		CSMessageWaitServer.s_instance.SetVisible(true);

		if(!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			ArrayList info = new ArrayList();
			info.Add(NewLobbyData("0102052", 1));
			info.Add(NewLobbyData("0105053", 1));
			info.Add(NewLobbyData("0106053", 1));
			info.Add(NewLobbyData("0105056", 1));
			info.Add(NewLobbyData("0102058", 1));
			info.Add(NewLobbyData("0106061", 1));

			ArrayList id = new ArrayList();
			id.Add("1");
			id.Add("2");
			id.Add("精選推1");
			
			ArrayList coin = new ArrayList();
			
			ArrayList coinnor = new ArrayList();
			coinnor.Add(10000);
			coinnor.Add(90000);
			coin.Add(coinnor);
			ArrayList coinvirt = new ArrayList();
			coinvirt.Add(250);
			coinvirt.Add(2390);
			coin.Add(coinvirt);
			ArrayList coinchoice = new ArrayList();
			coinchoice.Add(500);
			coin.Add(coinchoice);

			
			res = new Hashtable();
			res.Add ("res", "0");
			res.Add ("info", info);
			res.Add ("type", 2);
			res.Add ("id", id);
			res.Add ("coin", coin);
		}
		
		GetGachaInfoC2S.Send(0, res);
	}
	
	private Hashtable NewLobbyData(string ID, int Amount)
	{
		Hashtable data = new Hashtable();
		data.Add("id", ID);
		data.Add("amount", Amount);
		
		return data;
	}
	
	/// <summary>
	/// Replaces the item list and event IDs with the reply's own lists, so later clears act on the
	/// reply's objects. Type 1 costs update the normal pool, type 2 the virtual pool, and type 3
	/// the choice pool at index 0 or 1 depending on gachatype.
	/// </summary>
	public void GetLotteryItemDataOK(int Error, CSRespondData.GachaData GachaData)
	{
		CSMessageWaitServer.s_instance.SetVisible(false);
		
		m_LotteryItemArray.Clear();
		GachaEventID.Clear();
		
		if (Error == 0)
		{
            m_LotteryItemArray = GachaData.info;
			GachaType = GachaData.gachatype;
			GachaEventID = GachaData.eventid;
			
			PraseLotteryItemArray();
			
			foreach(CSRespondData.GachaCost Item in GachaData.cost)
			{
				if (Item.type == 1)
				{
					UpdateGachaCost(CSDatabase.CostType.Lottery_Normal, 0, Item.coin1);
					UpdateGachaCost(CSDatabase.CostType.Lottery_Normal, 1, Item.coin2);
				}
				else if (Item.type == 2)
				{
					UpdateGachaCost(CSDatabase.CostType.Lottery_Virtual, 0, Item.coin1);
					UpdateGachaCost(CSDatabase.CostType.Lottery_Virtual, 1, Item.coin2);
				}
				else if (Item.type == 3)
				{
					if (GachaData.gachatype == 1)
					{
						UpdateGachaCost(CSDatabase.CostType.Lottery_Choice, 0, Item.coin1);
					}
					else
					{
						UpdateGachaCost(CSDatabase.CostType.Lottery_Choice, 1, Item.coin1);
					}
				}
			}
		}
		else
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("GetGachaInfo_" + Error), 3f);
		}

		if (m_GetLotteryItemFromServerCB != null)
		{
			m_GetLotteryItemFromServerCB();
			m_GetLotteryItemFromServerCB = null;
		}
	}
	
	/// <summary>
	/// LotteryReNewType 0 parses every pool, reading event IDs at 0, 1 and 2. Modes 1 to 3 refresh
	/// one pool, read its ID from index 0 and update that panel's banner, so they need
	/// CSInterfaceLottery.s_instance.
	/// </summary>
	public void PraseLotteryItemArray()
	{
		string Url = CSDatabase.instance.LoadTextData("Lottery_Info", "UrlFile", true);
		
		switch (CSInterfaceLottery.LotteryReNewType)
		{
		case 0:
			m_LotteryItemArrayNormal.PraseLotteryEventData(Url, "Normal", GachaEventID[0].ToString());
			m_LotteryItemArrayVirtual.PraseLotteryEventData(Url, "Virtual", GachaEventID[1].ToString());
			if (GachaType == 1)
			{
				m_LotteryItemArrayChoice.PraseLotteryEventData(Url, "Choice", GachaEventID[2].ToString());
			}
			else if (GachaType == 2)
			{
				m_LotteryItemArrayCosplay.PraseLotteryEventData(Url, "Cosplay", GachaEventID[2].ToString());
			}
			
			break;
		case 1:
			m_LotteryItemArrayNormal.PraseLotteryEventData(Url, "Normal", GachaEventID[0].ToString());
			CSInterfaceLottery.s_instance.m_Panel[0].UpdateBanner();
			break;
		case 2:
			m_LotteryItemArrayVirtual.PraseLotteryEventData(Url, "Virtual", GachaEventID[0].ToString());
			CSInterfaceLottery.s_instance.m_Panel[1].UpdateBanner();
			break;
		case 3:
			if (GachaType == 1)
			{
				m_LotteryItemArrayChoice.PraseLotteryEventData(Url, "Choice", GachaEventID[0].ToString());
				CSInterfaceLottery.s_instance.m_Panel[2].UpdateBanner();
			}
			else if (GachaType == 2)
			{
				m_LotteryItemArrayCosplay.PraseLotteryEventData(Url, "Cosplay", GachaEventID[0].ToString());
				CSInterfaceLottery.s_instance.m_Panel[3].UpdateBanner();
			}
			break;
		}		
	}

    /// <summary>
    /// Runs the downloads one after another; type 0 fetches the three banners and types 1 to 3
    /// fetch one.
    /// </summary>
    public IEnumerator GetImages(int _type)
	{
		switch(_type)
		{
			case 0:
				yield return StartCoroutine(DownloadImages(0));
				yield return StartCoroutine(DownloadImages(1));
				yield return StartCoroutine(DownloadImages(2));
			break;
			case 1:
				yield return StartCoroutine(DownloadImages(0));
			break;
			case 2:
				yield return StartCoroutine(DownloadImages(1));
			break;
			case 3:
				yield return StartCoroutine(DownloadImages(2));
			break;
		}

		yield return true;
	}
	
	/// <summary>
	/// Loads a pool banner into m_GachaEventImage[_gachatype], using the cache file
	/// {networkId}_{pool}.png or a download. Index 2 follows GachaType (1 for choice, 2 for
	/// cosplay); with any other GachaType the file name and image ID are empty. A download error
	/// ends the coroutine before the sprite is set.
	/// </summary>
	public IEnumerator DownloadImages(int _gachatype)
	{
		string _URL = CSSceneManager.s_instance.m_LotteryEventImage;

		WWW wwwImage=null;
		
		string FileName=string.Empty;

		if(_gachatype == 0)
		{
			_URL = _URL + m_LotteryItemArrayNormal.ImageID + ".png";
			FileName = "Normal";
		}
		else if(_gachatype == 1)
		{
			_URL = _URL + m_LotteryItemArrayVirtual.ImageID + ".png";
			FileName = "Virtual";
		}
		else if (_gachatype == 2)
		{
			if (GachaType == 1)
			{
				_URL = _URL + m_LotteryItemArrayChoice.ImageID + ".png";
				FileName = "Choice";
			}
			else if (GachaType == 2)
			{
				_URL = _URL + m_LotteryItemArrayCosplay.ImageID + ".png";
				FileName = "Cosplay";
			}
		}
		
		string _Server = CSDataManager.s_instance.GetCurrentNetworkId().ToString();
		string targetPath=Path.Combine(Application.temporaryCachePath, _Server+"_"+FileName+".png");

		Texture2D _texture = new Texture2D(4, 4, TextureFormat.DXT1, false);

		if (File.Exists(targetPath))
		{
			FileStream fs = new FileStream(targetPath, FileMode.Open, FileAccess.Read);
			byte[] bs = new byte[fs.Length];
			fs.Read(bs, 0, (int)fs.Length);
			_texture.LoadImage(bs);
		}
		else
		{
			wwwImage = new WWW (_URL +"?abc="+ UnityEngine.Random.Range(100000, 999999).ToString ());
			
			yield return wwwImage;
			
			if (string.IsNullOrEmpty(wwwImage.error) == false)
			{
				Debug.LogWarning("gachatype:" + _gachatype +" "+ _URL + "  圖片ID不存在 " + wwwImage.error);
				
				if (CSTalkingData.s_instance != null)
				{
					CSTalkingData.s_instance.OnEvent("下載錯誤", "下載pic錯誤", wwwImage.error);
				}
				
				yield break;
			}
			try 
			{
				File.WriteAllBytes(targetPath, wwwImage.bytes);	
				_texture = wwwImage.texture;
			}
			catch(IOException e)
			{
				Debug.Log(e);
				if (CSTalkingData.s_instance != null)
				{
					CSTalkingData.s_instance.OnEvent("資料儲存錯誤", "pic", e.ToString());
				}
				CSUIsManager.BalckAndCanNotClick(e.ToString());
			}
		}

		// The sprite covers the whole texture with a centered pivot, and it is built even when
		// writing the cache failed, from whatever texture is held.
		m_GachaEventImage[_gachatype] = Sprite.Create(_texture, new Rect(0, 0, _texture.width, _texture.height), new Vector2(0.5f, 0.5f));
	}
	
	public Dictionary<long, MailData> GetAllMail()
	{
		return m_Mail;
	}
	
	public void ClearMail()
	{
		m_Mail.Clear();
	}
	
	/// <summary>
	/// Ignores an ID already stored. PVP above 0 replaces "%s" in the localized description with
	/// that number.
	/// </summary>
	public void AddMail(long ID, string Title, string Description, string Sender, long Day, List<CSRespondData.MailItemData> ItemData, long DayDelete, int State, int PVP)
	{
		if (m_Mail.ContainsKey(ID))
		{
			return;
		}
		
		MailData mail = new MailData();
		
		mail.m_ID = ID;
		mail.m_Title = CSLocalization.Get(Title);
		mail.m_Description = CSLocalization.Get(Description);
		if(PVP>0) mail.m_Description = mail.m_Description.Replace("%s", PVP.ToString());
		mail.m_Sender = CSLocalization.Get(Sender);
		mail.m_Day = Day;
		mail.m_DayDelete = DayDelete;
		foreach (CSRespondData.MailItemData Item in ItemData)
		{
			mail.m_ItemData.Add(CSDatabase.NewRewardInfo(Item.id, Item.amount, string.Empty, 0));
		}
		mail.m_State = (MailState)State;
		m_Mail.Add(mail.m_ID, mail);
	}
	
	/// <summary>
	/// Each change refreshes the lobby badge, so the badge matches the stored states.
	/// </summary>
	public void RemoveMail(long MailID)
	{
		m_Mail.Remove(MailID);
		UpdateMailIcon();
	}

	public void SetMailState(long MailID, MailState State)
	{
		MailData Data = GetMail(MailID);
		if (Data != null)
		{
			Data.m_State = State;
			UpdateMailIcon();
		}
	}
	
	public MailData GetMail(long MailID)
	{
		if (!m_Mail.ContainsKey(MailID))
		{
			return null;
		}
		
		return m_Mail[MailID];
	}
	
	/// <summary>
	/// Offline mail entry: a random read flag, an attachment list built from that flag, and an
	/// expiry 2,592,000 seconds after now, in milliseconds.
	/// </summary>
	private Hashtable NewTestMail(long ID, string Title, string Description, string Sender)
	{
		Hashtable Data = new Hashtable();
		Data.Add("serial", ID);
		
        Data.Add("sendTime", GetNowTime() * 1000);
		
        Data.Add("sender", "9011001");
        Data.Add("sender_uid", "A" + ID);
        Data.Add("title", "9755101");
        Data.Add("content", "9765001");
		Data.Add("read_flag", UnityEngine.Random.Range(0, 2));
		
		Data.Add("annex", NewItem(int.Parse(Data["read_flag"].ToString())));
		
		Data.Add("expiryTime", (GetNowTime() + 2592000L) * 1000);

        ArrayList aList = new ArrayList();
        aList.Add(0);
        aList.Add(100);
        Data.Add("content_parm", aList);
        return Data;
	}
	
	private Hashtable NewItem(string ID, int Amount)
	{
		Hashtable Data = new Hashtable();
		Data.Add("id", ID);
		Data.Add("amount", Amount);
		return Data;
	}

	/// <summary>
	/// Attachments only for unread mail, and then in 7 of 10 cases (Range(0, 10) &gt; 2): four
	/// currencies, up to nine numbered items and one fixed item.
	/// </summary>
	private ArrayList NewItem( int State )
	{
		
		ArrayList list = new ArrayList();
		
		if (State == 0 && UnityEngine.Random.Range(0, 10) > 2)
		{
			list.Add(NewItem("gcoin", UnityEngine.Random.Range(1000, 9999)));
			list.Add(NewItem("vcoin", UnityEngine.Random.Range(1000, 9999)));
			list.Add(NewItem("pcoin", UnityEngine.Random.Range(1000, 9999)));
			list.Add(NewItem("ecoin", UnityEngine.Random.Range(1000, 9999)));
			
			int Amount = UnityEngine.Random.Range(0, 10);
			for(int i = 0; i < Amount; i++)
			{
				list.Add(NewItem("0" + (201001 + i).ToString(), UnityEngine.Random.Range(5, 10)));
			}
			
			list.Add(NewItem("0101001", 1));
		}
		
		return list;
	}
	
	/// <summary>
	/// Offline, it sends ten entries from NewTestMail.
	/// </summary>
	public void GetMailFromServer(Action GetMailCB)
	{
		m_GetMailCB = GetMailCB;
		
		Hashtable res = null;

		if(!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			ArrayList list = new ArrayList();
			for(int i = 0; i < 10; i++)
			{
                list.Add(NewTestMail(i, "系統維護通知", "系統維護補償", "客服一號"));
			}
            res = new Hashtable();
            res.Add("res", 0);
            res.Add("size", 0);
            res.Add("list", list);
		}
		
		GetMailC2S.Send(0, res); 
	}
	
	/// <summary>
	/// On error it shows a message and returns before the callback, so the callback stays stored
	/// until the next request replaces it.
	/// </summary>
	public void GetMailResult(int Error, List<CSRespondData.MailData> Result)
	{
		if (Error != 0)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("GetMail_" + Error), 3f);
			return;
		}
		
		AddMail(Result);

		if (m_GetMailCB != null)
		{
			m_GetMailCB();
			m_GetMailCB = null;
		}		
	}
	
	/// <summary>
	/// Pushed new mail also queues the mail reaction for the character.
	/// </summary>
	public void GetMail(List<CSRespondData.MailData> Result)
	{
		AddRoleInteractiveData(CSRoleInteractiveType.Mail, 0);
		
		AddMail(Result);		
	}
	
	public void AddMail(List<CSRespondData.MailData> Result)
	{
		foreach (CSRespondData.MailData Item in Result)
		{
            AddMail(Item.serial, Item.title, Item.content, Item.sender, Item.send_time, Item.annex, Item.expiry_time, Item.read_flag, Item.pvp);
		}
		
		UpdateMailIcon();
	}
	/// <summary>
	/// Any unread mail turns the lobby mail badge on; otherwise it is turned off.
	/// </summary>
	public void UpdateMailIcon() 
	{
		foreach (KeyValuePair <long, MailData> Item in m_Mail)
		{
			if (Item.Value.m_State == MailState.NotRead)
			{
				if (CSInterfaceLobby.s_instance != null)
					CSInterfaceLobby.s_instance.UpdateNote(CSLobbyButton.LOBBYBUTTONTYPE.MAIL, true);
				return;
			}
		}
		if (CSInterfaceLobby.s_instance != null)
			CSInterfaceLobby.s_instance.UpdateNote(CSLobbyButton.LOBBYBUTTONTYPE.MAIL, false);
	}
	
	/// <summary>
	/// Offline, every listed mission is sent with status 1 and progress 1.
	/// </summary>
	public void GetMissionFromServer(Action GetMissionCB)
	{
		m_GetMissionCB = GetMissionCB;
		
		Hashtable res = null;

		if(!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			ArrayList list = new ArrayList();
			//main
			list.Add(NewTestMission("3005001"));
			list.Add(NewTestMission("3005002"));
			list.Add(NewTestMission("3005003"));
			//Server
			list.Add(NewTestMission("3006001"));
			//Daily
			list.Add(NewTestMission("3016001"));
			list.Add(NewTestMission("3016002"));
			list.Add(NewTestMission("3006013"));
			list.Add(NewTestMission("3006014"));
			list.Add(NewTestMission("3006015"));
			//Limit
			list.Add(NewTestMission("3011001"));
			list.Add(NewTestMission("3011002"));
			list.Add(NewTestMission("3011003"));
			list.Add(NewTestMission("3011004"));
			list.Add(NewTestMission("3011005"));
			//Activity
			list.Add(NewTestMission("3017001"));

			//促銷 限制一次
			list.Add(NewTestMission("3018001"));
			list.Add(NewTestMission("3018002"));
			
			res = new Hashtable();
			res.Add ("res", 0);
			res.Add ("list", list);
		}

		GetMissionC2S.Send(res); 
	}
	
	private Hashtable NewTestMission(string ID)
	{
		Hashtable Data = new Hashtable();
		Data.Add("id", ID);
		Data.Add("status", 1);
		Data.Add("progress", 1);
		return Data;
	}
	
	/// <summary>
	/// Applies the list silently (no completion popups); on error it returns before the callback,
	/// leaving it stored.
	/// </summary>
	public void GetMissionResult(int Error, List<CSRespondData.MissionData> Result)
	{
		if (Error != 0)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("GetMission_" + Error), 3f);
			return;
		}
		
		UpdataMissionData(Result, false);

		if (m_GetMissionCB != null)
		{
			m_GetMissionCB();
			m_GetMissionCB = null;
		}
	}
	
	/// <summary>
	/// When mission 3006016 is in progress, sends a notice marking it with status 1 and progress 1.
	/// </summary>
	public void SetMission() 
	{
			CSDatabase.MissionInfo mInfo = CSDatabase.instance.GetMissionInfoById ("3006016");
		if (mInfo != null)
		{
			Debug.Log("mmmmmmmmmmmmmmmmmmmmmmmm"+mInfo.m_State);
		}
			if (mInfo != null && mInfo.m_State == CSDatabase.MissionState.Doing) {
				ArrayList aList = new ArrayList ();
				aList.Add ("3006016");
				SetMissionFromServer (aList);
			Debug.Log("mmmmmmmmmmmmmmmmmmmmmmmm"+mInfo.m_State);
			}
	}
	public void SetMission2() 
	{
	}
	
	/// <summary>
	/// Sends a mission-update notice with status 1 and progress 1 for each id; the reply reaches
	/// GetMission, which shows completion popups.
	/// </summary>
	public void SetMissionFromServer(ArrayList DataList) 
	{
		ArrayList list = new ArrayList();

		foreach(string Data in DataList)
		{
			Hashtable Value = new Hashtable();
			Value.Add("id", Data);
			Value.Add("status", 1);
			Value.Add("progress", 1);
			Debug.Log("mmmmmmmmmmmmmmmmmmmmmmmmXXXXXXXXs");
			list.Add(Value);
		}
		
		Hashtable res = new Hashtable();
		res.Add ("res", 0);
		res.Add ("list", list);
		NoticeUpdateMissionC2S.Send(res);
	}
	
	public void GetMission(List<CSRespondData.MissionData> Result) 
	{
		UpdataMissionData(Result, true);
		
		if (CSInterfaceMission.s_instance != null)
		{
			CSInterfaceMission.s_instance.Show();
		}
	}
	
	/// <summary>
	/// Stores each mission's status in CSDatabase. With IsShow, finished missions are announced,
	/// except daily ones while tutorial 22 is unfinished and the daily lock is set, and main ones
	/// while tutorial 10 is unfinished and the gloves lock is set.
	/// </summary>
	public void UpdataMissionData(List<CSRespondData.MissionData> Result, bool IsShow)
	{
		foreach (CSRespondData.MissionData Item in Result)
		{
			
			CSDatabase.MissionInfo Mission = CSDatabase.instance.SetMissionData( Item.id, Item.status, Item.progress );	
			
			if (IsShow == false)
			{
				continue;
			}
			if (Mission != null)
			{
				if (Mission.m_State == CSDatabase.MissionState.Finish)
				{
					if (Mission.m_cycle == CSDatabase.MissionCycleType.Daily)
					{
						if (!CSTutorialManager.Instance.CheckIsFinish(22) &&((CSDatabase.instance.GetLockResult(CSDatabase.LockType.MissionDaily, false) == true)))
						{
							continue;
						}
					}
					else if (Mission.m_cycle == CSDatabase.MissionCycleType.Mission)
					{
						if (!CSTutorialManager.Instance.CheckIsFinish(10) &&((CSDatabase.instance.GetLockResult(CSDatabase.LockType.EquipGloves, false) == true)))
						{
							continue;
						}
					}
					CSMessageMissionDisplay.s_instance.AddText(Mission.m_name);
				}
			}
	    }

		UpdateMissionIcon();
	}
	
	public void UpdateMissionIcon() 
	{
		if (CSInterfaceLobby.s_instance != null)
		{
            CSInterfaceLobby.s_instance.UpdateNote(CSLobbyButton.LOBBYBUTTONTYPE.ACTIVITY_CENTER, CSDatabase.instance.IsMissionFinish());
		}

	}
	
	/// <summary>
	/// Daily reset from server message 15: every daily mission goes back to Doing with zero
	/// progress, then the badge is recalculated.
	/// </summary>
	public void ClearDailyMission()
	{
		CSDatabase.MissionTable allMission = CSDatabase.instance.GetMissionTable();
		foreach (KeyValuePair<string, CSDatabase.MissionInfo> missionInfoPair in allMission)
		{
			if(missionInfoPair.Value.m_cycle == CSDatabase.MissionCycleType.Daily)
			{
				missionInfoPair.Value.m_State = CSDatabase.MissionState.Doing;
				missionInfoPair.Value.m_finishAmount = 0;
			}
		}
		
		UpdateMissionIcon();
	}
	public class CSWishPoolData
	{
		public string m_Id;
		public int m_Type;
		public string m_Ttile;
		public string m_Icon;
		public string m_Content;
		public string m_Note;
		public DateTime m_StartTime;
		public DateTime m_EndTime;
		/// <summary>
		/// Item id to amount; the reply dictionary is stored as is.
		/// </summary>
		public Dictionary<string, int> m_Consumables = new Dictionary<string, int>();
		/// <summary>
		/// Star threshold to the item ids in that tier.
		/// </summary>
		public Dictionary<int, List<string>> m_StarInterval = new Dictionary<int, List<string>>();
	}
	
	//NPC關卡
	public void CreateNPC(CSDatabase.ChapterInfo ChapterInfo)
	{
		if (m_NpcData != null)
		{
			return;
		}
		
		if (ChapterInfo == null)
			return;

		if (!CSSceneManager.s_instance.m_IsNPC)
		{
			return;
		}

		if (s_instance.m_BattleNpcTimes > s_BattleNpcTimesMax)
		{
			return;
		}

		if (s_instance.m_ShowNPC == false)
		{
			if (UnityEngine.Random.Range (0, 100) < 90)
			{
				return;
			}
		}
		
		m_NpcData = new CSNpcData();
		m_NpcData.m_IsDead = false;
		int Section = ChapterInfo.m_Chapter;
		int Mode = ChapterInfo.m_Mode;
		
		CSDatabase.ChapterInfo info = CSDatabase.instance.GetChapterFirstInfo(CSDatabase.CSChapterType.Noraml, Section, Mode);	
		m_NpcData.m_ChapterID = s_instance.GetOpenSection(info.m_ID);
		info = CSDatabase.instance.GetChapterInfoById(m_NpcData.m_ChapterID);
		// Encoded NPC stage: 1,000,000 + chapter × 1000 + mode, so chapter 3 in mode 1 gives
		// 1,003,001.
		m_NpcData.m_ChapterID = 1000000 + info.m_Chapter * 1000 + Mode;

		CSDatabase.RoleInfo roleInfo = CSDatabase.instance.GetOpenRandomRole();
		m_NpcData.m_Role = roleInfo.m_id;

		CSDatabase.NpcInfo npcInfo = new CSDatabase.NpcInfo();
		m_NpcData.m_NpcInfo = npcInfo;
		
		//名字
		npcInfo.m_name = CSReadNickname.s_instance.GetRandomName();
		
		//等級
		npcInfo.m_lv = m_PKHallRoad.LV;

		// Each stat is rolled in [lv × 3, lv × 6), since the int Range excludes the top: level 20
		// gives 60 to 119.
		int baseValue = npcInfo.m_lv * 3;
		int maxValue = npcInfo.m_lv * 6;
		
		//num
		npcInfo.m_jab = UnityEngine.Random.Range(baseValue, maxValue);
		npcInfo.m_hook = UnityEngine.Random.Range(baseValue, maxValue);
		npcInfo.m_uppercut = UnityEngine.Random.Range(baseValue, maxValue);
		npcInfo.m_spirit = UnityEngine.Random.Range(baseValue, maxValue);
		npcInfo.m_vigor = UnityEngine.Random.Range(baseValue, maxValue);
		
		npcInfo.m_jabSpeed = 1.0f;
		npcInfo.m_hookSpeed = 1.0f;
		npcInfo.m_uppercutSpeed = 1.0f;
		npcInfo.m_critLv = 0;
		npcInfo.m_bloodReply = 0.0f;
		npcInfo.m_cirtDamage = 0.0f;
		npcInfo.m_bloodAddition = 0.0f;
		npcInfo.m_faceId = roleInfo.m_defaultFace;
		npcInfo.m_skinId = roleInfo.m_defaultSkin;
		npcInfo.m_breastId = roleInfo.m_defaultBreast;
		npcInfo.m_sound = roleInfo.m_sound;
		npcInfo.m_jabDefense = roleInfo.m_baseDefenseJab;
		npcInfo.m_hookDefense = roleInfo.m_baseDefenseHook;
		npcInfo.m_uppercutDefense = roleInfo.m_baseDefenseUpper;

        //equip
        ArrayList equipList = CSDatabase.instance.GetNpcEquipRandom();
		npcInfo.m_equipIn = new string[6];
		npcInfo.m_equipIn[0] = roleInfo.m_defaultHair;                  //頭冠
		// The random list is read as gloves at 0, shoes at 1 and outfit at 2, written into the
		// fixed six-slot equipment order.
		npcInfo.m_equipIn[1] = equipList[2].ToString();                  //戰袍
		npcInfo.m_equipIn[2] = equipList[0].ToString();                  //拳套
		npcInfo.m_equipIn[3] = string.Empty;                   //腰飾
		npcInfo.m_equipIn[4] = equipList[1].ToString();                  //鞋子
		npcInfo.m_equipIn[5] = string.Empty;                   //掛勾
		
		//skill
		for (int i = 0; i < 2; i++)
		{
			CSDatabase.NpcInfo.Skill Skill = new CSDatabase.NpcInfo.Skill();
			
			//暫時固定每人關技一招
			if (i == 0 && UnityEngine.Random.Range(0, 100) > 30)
			{
				Skill.m_Id = "0" + UnityEngine.Random.Range(301001, 301006).ToString();
				Skill.m_LvBlood = UnityEngine.Random.Range(1, 6);
				Skill.m_LvDamage = UnityEngine.Random.Range(1, 6);
				Skill.m_LvRage = UnityEngine.Random.Range(1, 6);
				Skill.m_LvTime = UnityEngine.Random.Range(1, 6);
				Skill.m_LvSuccess = UnityEngine.Random.Range(1, 6);
			}
			else
			{
				Skill.m_Id = string.Empty;
				Skill.m_LvBlood = 0;
				Skill.m_LvDamage = 0;
				Skill.m_LvRage = 0;
				Skill.m_LvTime = 0;
				Skill.m_LvSuccess = 0;
			}
			
			npcInfo.m_Skill[i] = Skill;
		}
		
		CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("NpcAppear"), 3f);
	}
	
	/// <summary>
	/// Both setters need an NPC created first; m_NpcData is null otherwise.
	/// </summary>
	public void SetNPCIsDead()
	{
		m_NpcData.m_IsDead = true;
	}
	
	public void SetNPCIsWin()
	{
		m_NpcData.m_IsWin = true;
	}
	
	public void ClearNPC()
	{
		m_NpcData = null;
	}

	//pvp
	public void ClearPvpData()
	{
		m_PVP_RecordData.Clear();
		m_IsGetPvpRecord = false;
	}
	
	/// <summary>
	/// Remaining PVP fights are max minus used, so 2 used of 5 leaves 3.
	/// </summary>
	public void SetPvpData(CSRespondData.LoginResult result)
	{
		m_PVP_Times = s_PVP_TimesMax - result.player.pvp_times;
		m_PVP_Time = result.player.pvp_flag; 
		m_PVP_Rank = result.player.pvp_rank;
		m_PVP_Role = result.player.pvp_role;
		m_PVP_Win = result.player.pvp_victory;
		m_PVP_Lose = result.player.pvp_fail;	
		CSDatabase.instance.SetCostTimes(CSDatabase.CostType.PVP_CD, result.player.refresh_pvp_times);
		CSDatabase.instance.SetCostTimes(CSDatabase.CostType.PVP_Times, result.player.buy_pvp_times);
	}
	
	/// <summary>
	/// Random opponent with six default-equipment entries and two empty skills. A random role is
	/// picked only when CSInterfaceLogin.s_RloeId is set; otherwise role 1100001 is used.
	/// </summary>
	public CSPVP_PlayerData NewPlayerData(int Rank)
	{
		CSPVP_PlayerData Data = new CSPVP_PlayerData();
		
		Data.m_RoleUID = UnityEngine.Random.Range(100000, 999999).ToString();
		Data.m_RoleRank = Rank;
		Data.m_RoleID = (1100001 + UnityEngine.Random.Range(0, 6)).ToString();
		Data.m_RoleName = "Beleive" + UnityEngine.Random.Range(1, 100).ToString();
		Data.m_RoleLv = UnityEngine.Random.Range(50, 100);
		Data.m_Win = UnityEngine.Random.Range(50, 100);
	
		CSDatabase.RoleInfo RoleInfo;	
		if (CSInterfaceLogin.s_RloeId != null)
		{
			RoleInfo = CSDatabase.instance.GetRoleInfoById(Data.m_RoleID);
		}
		else
		{
			RoleInfo = CSDatabase.instance.GetRoleInfoById("1100001");
		}
		
		//裝備
		Data.m_Equip.Add(NewEquip(UnityEngine.Random.Range(1, 3), UnityEngine.Random.Range(1, 3), RoleInfo.m_defaultHair));
		Data.m_Equip.Add(NewEquip(UnityEngine.Random.Range(1, 3), UnityEngine.Random.Range(1, 3), RoleInfo.m_defaultBikini));
		Data.m_Equip.Add(NewEquip(UnityEngine.Random.Range(1, 3), UnityEngine.Random.Range(1, 3), RoleInfo.m_defaultGloves));
		Data.m_Equip.Add(NewEquip(UnityEngine.Random.Range(1, 3), UnityEngine.Random.Range(1, 3), RoleInfo.m_defaultWaist));
		Data.m_Equip.Add(NewEquip(UnityEngine.Random.Range(1, 3), UnityEngine.Random.Range(1, 3), RoleInfo.m_defaultShoes));
		Data.m_Equip.Add(NewEquip(UnityEngine.Random.Range(1, 3), UnityEngine.Random.Range(1, 3), RoleInfo.m_defaultAccessory));
		
		//skill
		for (int i = 0; i < 2; i++)
		{
			CSDatabase.NpcInfo.Skill Skill = new CSDatabase.NpcInfo.Skill();
			
			Skill.m_Id = string.Empty;
			Skill.m_LvBlood = 0;
			Skill.m_LvDamage = 0;
			Skill.m_LvRage = 0;
			Skill.m_LvTime = 0;
			
			Data.m_Skill[i] = Skill;
		}
		
		return Data;
	}
	
	public CSPVP_PlayerEquip NewEquip(int Lv, int Quality, string ID)
	{
		CSPVP_PlayerEquip Equip = new CSPVP_PlayerEquip();
		Equip.m_Lv = Lv;
		Equip.m_Quality = Quality;
		Equip.m_ID = ID;
		return Equip;
	}
	
	public void AddPvpRecord(long ctime, string opponent_auid, string opponent_name, string opponent_rid, int opponent_lv, int variation)
	{
		CSPVP_PlayerData Data = new CSPVP_PlayerData();
		Data.m_BattleTime = ctime;
		Data.m_RoleUID = opponent_auid;
		Data.m_RoleName = opponent_name;
		Data.m_RoleID = opponent_rid;
		Data.m_RoleLv = opponent_lv;
		Data.m_Change = variation;
		m_PVP_RecordData.Add(Data);
	}
	
	/// <summary>
	/// Appends the battle to the history only when the history is non-empty; the loss count comes
	/// from the server's total; rank minus variation, so rank 10 with variation −3 becomes 13.
	/// </summary>
	public void PvpRankChange(CSRespondData.PvpBattleRecord result)
	{
        m_PvpLogChange = true;
		
		if(m_PVP_RecordData.Count>0){
				AddPvpRecord(result.ctime, result.opponent_auid, result.opponent_name, result.opponent_rid, result.opponent_lv, result.variation);
		}
		
        //增加PVP失敗次數
        m_PVP_Lose = result.fail;
        m_PVP_Rank -= result.variation;

        if (CSInterfaceLobby.s_instance != null)
        {
            CSInterfaceLobby.s_instance.UpdateNote(CSLobbyButton.LOBBYBUTTONTYPE.PVP, true);
        }

        if (CSInterfacePVP.s_instance != null)
        {
			CSInterfacePVP.s_instance.Init();
        }
	}

	//角色資料
	public Dictionary<string, PacketRoleInfo> GetAllRoleData()
	{
		return m_roleData;
	}
	
	/// <summary>
	/// Returns the first entry in Dictionary enumeration order, which the dictionary does not
	/// define; null when empty.
	/// </summary>
	public PacketRoleInfo GetFirstRole()
	{
		foreach (KeyValuePair <string, PacketRoleInfo> item in m_roleData)
		{
			return item.Value;
		}
		
		return null;
	}
	
	public void ClearRole()
	{
		m_roleData.Clear();
	}
	
	public void ResetRoleEliteData()
	{
		foreach (KeyValuePair <string, PacketRoleInfo> item in m_roleData)
		{
			item.Value.EliteHP = 100;
			item.Value.EliteRage = 0;
		}
	}
	
	//添加角色
	public void NewRole(PacketRoleInfo role)
	{
		if (m_roleData.ContainsKey(role.RoleID))
		{
			Debug.Log("玩家角色資料重複");
			return;
		}
		
		m_roleData.Add(role.RoleID, role);
	}
	
	public PacketRoleInfo GetRoleById(string roleID)
	{
		if (m_roleData.ContainsKey(roleID))
		{
			return m_roleData[roleID];
		}
		
		return null;
	}
	
	//慢扣端的
	public void SetNowRole(string roleID)
	{
		if (!m_roleData.ContainsKey(roleID))
		{
			Debug.Log("找不到玩家角色資料");
			return;
		}
		
		m_nowRoleID = roleID;
		
		m_PKRoleInfo = m_roleData[roleID];
		
		m_PlayerRoleInfo = CSDatabase.instance.GetRoleInfoById(roleID);
		
		CSDatabase.instance.CalculatePassiveSkillLv();

		if (CSInterfaceBasicInfo.s_instance != null)
		{
			CSInterfaceBasicInfo.s_instance.UpdateRoleIcon();
		}
	}
	
	public string GetNowRole()
	{
		return m_nowRoleID;
	}
	

	//取裝備附加的PT
	public static CSPropertyValue GetRoleEquipPropertyValue()
	{
		CSPropertyValue Property = GetRoleEquipPropertyValue(m_PKRoleInfo);
		
		//腳色被動技能會影響PT
		Property.Add(CSCharManager.instance.m_CSCharControl[1].m_RoleInfoAddition.m_prop);
		
		return Property;
	}
	
	public static CSPropertyValue GetRoleEquipPropertyValue(PacketRoleInfo RoleInfo)
	{
		CSPropertyValue Property = new CSPropertyValue();

		foreach (string ID in RoleInfo.EquipIn)
		{
			CSPropertyValue Value = GetEquipmentPropertyValue(ID);
			Property.Add(Value);
		}

		return Property;
	}
	
	//計算套裝被動技能的附加數值
	public static CSPropertyValue GetEquipAddition(string[] _EquipIn)
	{
		CSPropertyValue Property = new CSPropertyValue();
		//被動技能會影響PT
		CSRoleInfoAddition RoleAddition = new CSRoleInfoAddition();
		CSBattleSkill_Passive Passive = new CSBattleSkill_Passive();
		Passive.UseInit(RoleAddition);
		
		//啟用被動技能
		CSDatabase.SuitSkill EquipSkill = CSDatabase.instance.GetSuitSkillByEquip(_EquipIn);
		
		if (EquipSkill != null)
		{
			foreach (CSDatabase.SuitInfo info in EquipSkill.Values)
			{
				Passive.Use(info.m_skillInfo);
			}
		}
		
		Property.Add(RoleAddition.m_prop);
		return Property;
	}

	public static CSPropertyValue GetEquipmentPropertyValue(string equipId, int type = 0)
	{
		CSDatabase.InventoryInfo equipInfo = CSDatabase.instance.GetInventoryInfoById(equipId);
		return CalculateEquipmentPropertyValue(equipInfo, type);
	}
	
	/// <summary>
	/// Owned gear: type 0 adds rolled attributes, base values, the level multiplier, slot
	/// components and buffs; type 1 leaves out the rolled attributes, type 2 the components. The
	/// multiplier comes after attributes and base, so it scales only those. Unowned gear gets base
	/// × the initial-level multiplier. A null info gives zero.
	/// </summary>
	public static CSPropertyValue CalculateEquipmentPropertyValue(CSDatabase.InventoryInfo equipInfo, int type = 0)
	{
		CSPropertyValue Property = new CSPropertyValue();

		if (equipInfo == null)
		{
			return Property;    
		}
		
		//剩餘裝備	
		if (equipInfo.m_currentOwn == true)
		{
			if (type == 0 || type == 2)
			{
				Property.AddAttribute(equipInfo.m_prop);
			}
				
			Property.Add(equipInfo.m_EquipBaseProperty);
				
			if (equipInfo.m_lv > 0)
			{
				// Level 1 uses multiplier index 0; a level past the table is left unscaled.
				int Index = equipInfo.m_lv - 1;
				if (equipInfo.m_levelAddition.Count > Index)
				{
					Property.Mul(equipInfo.m_levelAddition[Index]);
				}
			}
			
			if (type == 0 || type == 1)
			{
				foreach(string ID in equipInfo.Slot)
				{
					if (!string.IsNullOrEmpty(ID))
					{
						AddPropertyValue(Property, ID);
					}
				}
			}
				
			Property.Add(equipInfo.m_BuffProperty);
		}
		//尚未穿戴
		else
		{
			Property.Add(equipInfo.m_EquipBaseProperty);
			int Index = equipInfo.m_initLv - 1;
			if (equipInfo.m_levelAddition.Count > Index)
			{
				Property.Mul(equipInfo.m_levelAddition[Index]);
			}
		}

		return Property;
	}
	
	/// <summary>
	/// Same calculation from a wire table that must hold id, lv, slot and prop. The buff map is
	/// matched by attribute number, and keys without a case are ignored. The buff is added last,
	/// after the level multiplier, so it is not scaled. An unknown id returns zero.
	/// </summary>
	public static CSPropertyValue GetEquipmentPropertyValue(System.Collections.Hashtable paramater)
	{
		CSPropertyValue Property = new CSPropertyValue();
		
		if (paramater == null || !paramater.Contains("id") || !paramater.Contains("lv")
		  || !paramater.Contains("slot") || !paramater.Contains("prop"))
		{
			return Property;
		}

		string id = paramater["id"].ToString();
		int lv = int.Parse(paramater["lv"].ToString());
		List<string> slot = new List<string>();
		foreach (object Item in (ArrayList)paramater["slot"])
		{
			slot.Add(Item.ToString());
		}
		
		Dictionary<string, float> prop = new Dictionary<string, float>();
		foreach (System.Collections.DictionaryEntry DE in (System.Collections.Hashtable)paramater["prop"])
		{
			prop.Add(DE.Key.ToString(), float.Parse(DE.Value.ToString()));
		}

		CSPropertyValue Addition = new CSPropertyValue();
		if (paramater.ContainsKey("buff") && !string.IsNullOrEmpty(paramater["buff"].ToString()) )
		{
			foreach (System.Collections.DictionaryEntry DE in (System.Collections.Hashtable)paramater["buff"])
	        {
											
				int Key = -1;
				int.TryParse (DE.Key.ToString (), out Key);
				
				if (Key == -1) {
					continue;
				}

				switch (Key) {
					case (int)CSDatabase.ATTRIBUTE.JAB:float.TryParse( DE.Value.ToString(), out Addition.Jab); break;
					case (int)CSDatabase.ATTRIBUTE.HOOK:float.TryParse( DE.Value.ToString(), out Addition.Hook); break;
					case (int)CSDatabase.ATTRIBUTE.UPPER:float.TryParse( DE.Value.ToString(), out Addition.Upper); break;
					case (int)CSDatabase.ATTRIBUTE.SPIRIT:float.TryParse( DE.Value.ToString(), out Addition.Spirit); break;
					case (int)CSDatabase.ATTRIBUTE.VIGOR:float.TryParse( DE.Value.ToString(), out Addition.Vigor); break;
					case (int)CSDatabase.ATTRIBUTE.DEFENSE_JAB:float.TryParse( DE.Value.ToString(), out Addition.Defense_Jab); break;
					case (int)CSDatabase.ATTRIBUTE.DEFENSE_HOOK:float.TryParse( DE.Value.ToString(), out Addition.Defense_Hook); break;
					case (int)CSDatabase.ATTRIBUTE.DEFENSE_UPPER:float.TryParse( DE.Value.ToString(), out Addition.Defense_Upper); break;
					case (int)CSDatabase.ATTRIBUTE.SPEED_JAB:float.TryParse( DE.Value.ToString(), out Addition.Speed_Jab); break;
					case (int)CSDatabase.ATTRIBUTE.SPEED_HOOK:float.TryParse( DE.Value.ToString(), out Addition.Speed_Hook); break;
					case (int)CSDatabase.ATTRIBUTE.SPEED_UPPER:float.TryParse( DE.Value.ToString(), out Addition.Speed_Upper); break;
					case (int)CSDatabase.ATTRIBUTE.CRITLV:float.TryParse( DE.Value.ToString(), out Addition.CritLV); break;
					case (int)CSDatabase.ATTRIBUTE.BLOODREPLY:float.TryParse( DE.Value.ToString(), out Addition.BloodReply); break;
					case (int)CSDatabase.ATTRIBUTE.CRITDAMAGE:float.TryParse( DE.Value.ToString(), out Addition.CritDamage); break;
					case (int)CSDatabase.ATTRIBUTE.BLOODADDITION:float.TryParse( DE.Value.ToString(), out Addition.BloodAddition); break;
					default:
					break;
				}
	        }
		}
	
		CSDatabase.InventoryInfo InventoryInfo = CSDatabase.instance.GetInventoryInfoById(id);
		
		if (InventoryInfo == null)
		{
			return Property;
		}
		
		Property.AddAttribute(prop);
		Property.Add(InventoryInfo.m_EquipBaseProperty);
		
		if (lv > 0)
		{
			int Index = lv - 1;
			if (InventoryInfo.m_levelAddition.Count > Index)
			{
				Property.Mul(InventoryInfo.m_levelAddition[Index]);
			}
		}
				
		foreach(string ID in slot)
		{
			if (!string.IsNullOrEmpty(ID))
			{
				AddPropertyValue(Property, ID);
			}
		}
		
		Property.Add(Addition);
		return Property;
	}
	
	public static CSPropertyValue GetRoleSelfPropertyValue()
	{
		CSPropertyValue Property = GetRolePropertyValue(m_PKRoleInfo);
		return Property;
	}
	
	public static CSPropertyValue GetRolePropertyValue(PacketRoleInfo PKRoleInfo)
	{
		CSPropertyValue Property = GetRolePropertyValue(PKRoleInfo.RoleID, PKRoleInfo.PT);
		return Property;
	}
	
	/// <summary>
	/// Attack and body stats are (base + trained) × growth, so base 10, trained 5 and growth 1.2
	/// give 18. Defenses are base plus trained, with no growth.
	/// </summary>
	public static CSPropertyValue GetRolePropertyValue(string RoleId, CSPropertyValue PT)
	{
		CSPropertyValue Property = new CSPropertyValue();
		
		CSDatabase.RoleInfo info = CSDatabase.instance.GetRoleInfoById(RoleId);
		Property.Jab = (info.m_baseJab + PT.Jab) * info.m_grownJab;
		Property.Hook = (info.m_baseHook + PT.Hook) * info.m_grownHook;
		Property.Upper = (info.m_baseUppercut + PT.Upper) * info.m_grownUppercut;
		Property.Vigor = (info.m_baseVigor + PT.Vigor) * info.m_grownVigor;
        Property.Spirit = (info.m_baseSpirit + PT.Spirit) * info.m_grownSpirit;		
		Property.Defense_Jab = info.m_baseDefenseJab + PT.Defense_Jab;
		Property.Defense_Hook = info.m_baseDefenseHook + PT.Defense_Hook;
		Property.Defense_Upper = info.m_baseDefenseUpper + PT.Defense_Upper;

		return Property;
	}
	
	public static CSPropertyValue GetComponentPropertyValue(string componentId)
	{
		CSPropertyValue Property = new CSPropertyValue();
		
		AddPropertyValue(Property, componentId);
		
		return Property;
	}
	
	/// <summary>
	/// Only items whose effect code is Components contribute; others log a warning and add nothing,
	/// and unknown ids are skipped silently.
	/// </summary>
	public static void AddPropertyValue(CSPropertyValue PropertyValue, string componentId)
	{
		CSDatabase.ItemInfo data = CSDatabase.instance.GetItemInfoById(componentId);
		
		if(data != null)
		{
			if(data.m_effectCode != CSDatabase.ItemEffectCode.Components)
			{
				Debug.LogWarning(data.m_id + " " + data.m_name + " 的裝備零件的效果編號設定錯誤!");
				return;   
			}

			AddPropertyValue(PropertyValue, data.m_attrValue);
		}
	}

	/// <summary>
	/// Adds a single attribute value; keys without a case, including the speed and blood-addition
	/// attributes, are ignored.
	/// </summary>
	private static void AddPropertyValue(CSPropertyValue PropertyValue, CSDatabase.AttrValue attrValue)
	{
		switch(attrValue.m_key)
		{
			case (int)CSDatabase.ATTRIBUTE.JAB:	PropertyValue.Jab += attrValue.m_value; break;
			case (int)CSDatabase.ATTRIBUTE.HOOK:  PropertyValue.Hook += attrValue.m_value; break;
			case (int)CSDatabase.ATTRIBUTE.UPPER:  PropertyValue.Upper += attrValue.m_value; break;
			case (int)CSDatabase.ATTRIBUTE.SPIRIT: PropertyValue.Spirit += attrValue.m_value; break;
			case (int)CSDatabase.ATTRIBUTE.VIGOR: PropertyValue.Vigor += attrValue.m_value; break;
			case (int)CSDatabase.ATTRIBUTE.DEFENSE_JAB: PropertyValue.Defense_Jab += attrValue.m_value; break;
			case (int)CSDatabase.ATTRIBUTE.DEFENSE_HOOK: PropertyValue.Defense_Hook += attrValue.m_value; break;
			case (int)CSDatabase.ATTRIBUTE.DEFENSE_UPPER: PropertyValue.Defense_Upper += attrValue.m_value; break;
			case (int)CSDatabase.ATTRIBUTE.CRITLV: PropertyValue.CritLV += attrValue.m_value; break;
			case (int)CSDatabase.ATTRIBUTE.BLOODREPLY: PropertyValue.BloodReply += attrValue.m_value; break;
			case (int)CSDatabase.ATTRIBUTE.CRITDAMAGE: PropertyValue.CritDamage += attrValue.m_value; break;
		}
	}
	
	/// <summary>
	/// After buying a role: records ownership at the role's level, gives both free skills level 1
	/// (with their upgradeable effects) when not yet learned, and deducts the price from virtual
	/// coins.
	/// </summary>
	public void SetDataWithBuyRoleResult(CSDatabase.RoleInfo roleInfo)
	{
		//等級
		if (!m_PKHallRoad.m_ownRoles.ContainsKey(roleInfo.m_id))
		{
			m_PKHallRoad.m_ownRoles.Add(roleInfo.m_id, roleInfo.m_lv);
		}

		//加赠技能
		CSDatabase.SkillInfo info = CSDatabase.instance.GetSkillInfoById(roleInfo.m_GiveFreeSkill1);
		if (info != null)
		{
			if (info.skilllv < 1)
			{
				info.skilllv = 1;
				
				CSDatabase.SkillEffect Effect = null;
				for (int i = 0; i < info.m_CanLevelUpSkillEffects.Count; i++)
				{
					Effect = CSDatabase.instance.GetCanLevelUpAttribute(info.m_id, info.m_CanLevelUpSkillEffects[i]);
					if (Effect != null)
					{
						Effect.Lv = 1;  
					}				
				}
			}
		}
		
		info = CSDatabase.instance.GetSkillInfoById(roleInfo.m_GiveFreeSkill2);
		if (info != null)
		{
			if (info.skilllv < 1)
			{
				info.skilllv = 1;
				
				CSDatabase.SkillEffect Effect = null;
				for (int i = 0; i < info.m_CanLevelUpSkillEffects.Count; i++)
				{
					Effect = CSDatabase.instance.GetCanLevelUpAttribute(info.m_id, info.m_CanLevelUpSkillEffects[i]);
					if (Effect != null)
					{
						Effect.Lv = 1;  
					}				
				}
			}
		}

		m_PKHallRoad.Coin_Virtual = m_PKHallRoad.Coin_Virtual - roleInfo.m_price;
		CSUIJumpOutNumberPanel.ShowVirtualCoin(-roleInfo.m_price);
	}
	
	//由server主動
	public void SetDataWithChangeRoleResult(CSRespondData.Role role, bool IsNow = true)
	{
		m_PKHallRoad.Last_Use = role.rid;
		
		if (IsNow && !m_roleData.ContainsKey(role.rid))
		{// 不存在，增加角色信息
			NewRole(new PacketRoleInfo(role));
			
			for (int i = 0; i < role.equip_in.Count; i++)
			{
				CSDatabase.InventoryInfo Info = CSDatabase.instance.GetInventoryInfoById(role.equip_in[i]);
				
				if (Info == null)
				{
					continue;
				}
				
				if (Info.m_currentOwn == false)
				{
					CSRespondData.Equip equip = new CSRespondData.Equip();
					equip.id = Info.m_id;
					equip.lv = 1;
                    equip.prop = Info.m_prop;
                    equip.quality = Info.Quality;
                    equip.slot = Info.Slot;
                    equip.buffProperty = Info.m_BuffProperty;
                    equip.buffSlot = Info.m_BuffSlot;
					CSDatabase.instance.SetInventoryOwn(equip, true);
				}
				Info.m_currentOwn = true;
			}
		}
		
		CheckEquipInOwn(m_roleData[role.rid]);
		
		//更新目前角色
		SetNowRole(role.rid);
	}
	
	/// <summary>
	/// For each slot holding gear the player does not own, equips the first owned item whose equip
	/// order equals the slot index and sends the change; offline the request carries res 0.
	/// </summary>
	public void CheckEquipInOwn(PacketRoleInfo roleInfo)
	{
		for (int i = 0; i < roleInfo.EquipIn.Length; i++)
		{
			if (string.IsNullOrEmpty(roleInfo.EquipIn[i]) == false && 
				CSDatabase.instance.GetInventoryOwn(roleInfo.EquipIn[i]) == null)
			{
				// 无，从已拥有的装备里找一件，装上
				CSDatabase.InventoryOwn ownList = CSDatabase.instance.GetInventoryInfoOwn();
				foreach (CSDatabase.InventoryInfo EquipmentInfo in ownList.Values)
				{
					CSDatabase.EquipOrder enorder = CSDatabase.instance.GetEquipOrderById(EquipmentInfo.m_id);
					
					if ((int)enorder == i)
					{
						roleInfo.EquipIn[i] = EquipmentInfo.m_id;
						
						Hashtable res = null;

						if(!CSNetworkManager.s_NowNetwork.m_Connection)
						{
							res = new Hashtable();
							res.Add ("res", 0);
						}

						SetupEquipC2S.Send(EquipmentInfo.m_id, i, roleInfo.RoleID, res);
						break;
					}
				}
			}
		}
	}
	
	//由client換腳色服去要資料
	public void ChangeRole(string RoleId, Action<CSRespondData.Role> ChangeRoleCB)
	{
		m_ChangeRoleCB = ChangeRoleCB;
		
		CSMessageWaitServer.s_instance.SetVisible(true);

		Hashtable res = null;

		if(!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			CSDatabase.RoleInfo Role = CSDatabase.instance.GetRoleInfoById(RoleId);
			ArrayList list = new ArrayList();
			list.Add(Role.m_defaultHair);
			list.Add(Role.m_defaultBikini);
			list.Add(Role.m_defaultGloves);
			list.Add(Role.m_defaultWaist);
			list.Add(Role.m_defaultShoes);
			list.Add(Role.m_defaultAccessory);
			
			Hashtable pt = new Hashtable();
			pt.Add("1", 1); //玩家固定
			pt.Add("2", 1); //玩家固定
			pt.Add("3", 1); //玩家固定
			pt.Add("4", 1); //玩家固定
			pt.Add("5", 1); //玩家固定
			pt.Add("6", 1); //玩家固定
			
			Hashtable play = new Hashtable();
			play.Add("auid", "1110910578");
			play.Add("rid", Role.m_id);
			play.Add("exp", 0);
			play.Add("pt", pt);
			play.Add("lv", 1);
			play.Add("pt_amount", 10);
			play.Add("pt_time", 0);
			play.Add("skill", s_instance.m_TestSkillID);
			play.Add("skill2", s_instance.m_TestSkillID2);
			play.Add("equip_in", list);

			res = new Hashtable();
			res.Add ("role", play);
			res.Add ("res", 0);
		}

		ChangeRoleC2S.Send(RoleId, res);
	}
	
	/// <summary>
	/// Codes 1002, 1003 and 1005 have localized texts; others show the raw code. The callback runs
	/// only on success.
	/// </summary>
	private void OnChangeRoleRespond(int error, CSRespondData.Role role)
	{
		CSMessageWaitServer.s_instance.SetVisible(false);
		
		if (error != 0)
		{
			if (error == 1002 || error == 1003 || error == 1005)
			{
				CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("ChangeRole_" + error), 3f);
			}
			else
			{
				CSMessageDisplay.s_instance.OnMessageDisplay("錯誤代碼[" + error + "]", 3f);
			}	
			
			return;
		}

		if (m_ChangeRoleCB != null)
		{
			m_ChangeRoleCB(role);
			m_ChangeRoleCB = null;
		}
	}
	
	public void SetTouchRoleCallback(CSRoleInteractiveLoc Loc, Action TouchRoleCallBack)
	{
		m_TouchRoleCallBack[(int)Loc] = TouchRoleCallBack;
	}
	
	public void ClearTouchRoleCallback(CSRoleInteractiveLoc Loc)
	{
		m_TouchRoleCallBack[(int)Loc] = null;
	}
	
	/// <summary>
	/// Runs from Awake; the count check keeps a second call from throwing on duplicate keys.
	/// </summary>
	private void InitRoleInteractive()
	{
		if (m_ShowList.Count == 0)
		{
			m_ShowList.Add(CSRoleInteractiveLoc.HallRoad, new List<CSDatabase.CSRoleInteractive>());
			m_ShowList.Add(CSRoleInteractiveLoc.Lobby, new List<CSDatabase.CSRoleInteractive>());
		}
	}
	
	/// <summary>
	/// Also drops the touch counter and every touch callback.
	/// </summary>
	public void ClearRoleInteractive()
	{
		m_ShowList[CSRoleInteractiveLoc.HallRoad].Clear();
		m_ShowList[CSRoleInteractiveLoc.Lobby].Clear();
		m_AccTouch = 0;
		m_TouchRoleCallBack = new Action[3];
	}
	
	
	//判斷今天是不是特別的日子
	public void CheckRoleInteractiveSpeacilDay()
	{
		DateTime NowTime = CSCommonFunctionScript.GetTime(s_instance.GetNowTime());
		
		List<CSDatabase.CSRoleInteractive> list = CSDatabase.instance.GetRoleInteractiveDataByType(CSRoleInteractiveType.SpecialDay);
		
		if (list != null && list.Count > 0)
		{
			foreach (CSDatabase.CSRoleInteractive Info in list)
			{
				if (Info.m_Params_1 == NowTime.Month && Info.m_Params_2 == NowTime.Day)
				{
					AddRoleInteractiveDataAtLoc(Info);
				}
			}
		}
	}
	
	//新增角色反應資料
	public void AddRoleInteractiveData(CSRoleInteractiveType Type, int Params, CSRoleInteractiveLoc RoleLoc = CSRoleInteractiveLoc.Null)
	{
		int range = -1;
		
		if (Type == CSRoleInteractiveType.TouchRole)
		{
			if (m_TouchRoleCallBack == null)
			{
				return;
			}          
			m_AccTouch++;
		
			//取得同類型最大要求次數
		    List<CSDatabase.CSRoleInteractive> dataList = CSDatabase.instance.GetRoleInteractiveDataByType(Type, 0, -1);
			
			if (dataList == null || dataList.Count == 0)
			{
				return;
			}
			
			range = 1;//預設範圍	
			CSDatabase.CSRoleInteractive maxTouchData = dataList[dataList.Count - 1];
			
			if (m_AccTouch >= maxTouchData.m_Params_2)
			{
				range = maxTouchData.m_Params_2;
			}
			else
			{
				foreach (CSDatabase.CSRoleInteractive Item in dataList)
				{
					if (Item.m_Params_2 > 1 && m_AccTouch > Item.m_Params_2)
					{
						Params = 0;
						range = Item.m_Params_2;
						break;
					}
				}
			}
		}
		else if (Type == CSRoleInteractiveType.Training || Type == CSRoleInteractiveType.SkillPoint)
		{
			//若有相同事件則可以交互播放，不同事件則清除前事件
			List<CSDatabase.CSRoleInteractive> dataList = CSDatabase.instance.GetRoleInteractiveDataByType(Type);
			
			if (dataList == null || dataList.Count == 0)
			{
				return;
			}
			
			CSDatabase.CSRoleInteractive resData = null;					
			CSDatabase.CSRoleInteractive backData = null;  
			
			foreach (CSDatabase.CSRoleInteractive Item in dataList)
			{
				if (Params == Item.m_Params_1)
				{
					resData = Item;
					break;
				} 
				else if (backData == null)
				{
					backData = Item;
				}
				else
				{
					if (Params > backData.m_Params_1 && Params <= Item.m_Params_1)
					{
						//大於前一個小於等於就乘立即交互範圍
						resData = Item;
						break;
					}
					else
					{
						backData = Item;
					}
				}
			}
			
			if (resData != null)
			{
				Params = resData.m_Params_1;
			}
			else
			{
				Params = backData.m_Params_1;
			} 
		}
		else
		{
			range = -1;//絕對範圍
		}
		
		List<CSDatabase.CSRoleInteractive> ResultList = CSDatabase.instance.GetRoleInteractiveDataByType(Type, Params, range);
		
		if (ResultList != null && ResultList.Count > 0)
		{
			CSDatabase.CSRoleInteractive Data = ResultList[UnityEngine.Random.Range(0, ResultList.Count)];
			AddRoleInteractiveDataAtLoc(Data, RoleLoc);		
		}
	}
	
	private void AddRoleInteractiveDataAtLoc(CSDatabase.CSRoleInteractive Data, CSRoleInteractiveLoc RoleLoc = CSRoleInteractiveLoc.Null)
	{
		//指定位置
		if (RoleLoc != CSRoleInteractiveLoc.Null)
		{
			AddRoleInteractiveData(Data, RoleLoc);
		}
		//不指定到資料寫的位置 
		else
		{
			AddRoleInteractiveData(Data, Data.m_RoleLoc);
		}
	}
	
	/// <summary>
	/// Priority below 90 replaces the queue only when nothing queued is 90 or higher, or higher
	/// than the new one. 90 to 98 drops the entries under 90 and inserts in descending order, so 93
	/// into [95, 92] gives [95, 93, 92]. 99 goes first and fires the location's touch callback.
	/// Values above 99 are ignored.
	/// </summary>
	private void AddRoleInteractiveData(CSDatabase.CSRoleInteractive Data, CSRoleInteractiveLoc RoleLoc)
	{
		List<CSDatabase.CSRoleInteractive> RoleData = m_ShowList[RoleLoc];
		
		if (Data.m_Priority < 90)
		{
			//較低的Priority播放都必須要用當前是Priority較高才播放
			foreach (CSDatabase.CSRoleInteractive Item in RoleData)
			{
				//高於或等於90為隨機播放
				if (Item.m_Priority >= 90)
				{
					return;
				}
				
				if (Item.m_Priority > Data.m_Priority)
				{
					return;
				}
			}

			RoleData.Clear();
			RoleData.Add(Data);
		}
		else if (Data.m_Priority >= 90 && Data.m_Priority < 99)
		{
			//高於90為隨機播放，觸碰為最高，其他為隨機播放
			List<CSDatabase.CSRoleInteractive> newRoleList = new List<CSDatabase.CSRoleInteractive>();
			bool isAdd = false;
			
			foreach (CSDatabase.CSRoleInteractive Item in RoleData)
			{
				//低於90為被靜置播放
				if (Item.m_Priority < 90)
				{
					continue;
				}
				
				if (!isAdd && Data.m_Priority > Item.m_Priority)
				{
					newRoleList.Add(Data);
					isAdd = true;
				}
				
				newRoleList.Add(Item);
			}
			
			if (!isAdd)
			{
				newRoleList.Add(Data);
			}
			
			m_ShowList[RoleLoc] = newRoleList;
		}
		else if (Data.m_Priority == 99)
		{
			//最高99為每日登入，不須送回重置
			List<CSDatabase.CSRoleInteractive> newRoleList = new List<CSDatabase.CSRoleInteractive>();
			newRoleList.Add(Data);
			
			foreach (CSDatabase.CSRoleInteractive Item in RoleData)
			{
				//高於或等於90為隨機播放
				if (Item.m_Priority >= 90)
				{
					newRoleList.Add(Item);
				}
			}
			
			m_ShowList[RoleLoc] = newRoleList;
			
			if (m_TouchRoleCallBack[(int)RoleLoc] != null)
			{
				m_TouchRoleCallBack[(int)RoleLoc]();
			}
		}
	}
	
	//重要資料需要判斷是不是重複
	private List<CSDatabase.CSRoleInteractive> RemoveRoleInteractiveSameData(CSDatabase.CSRoleInteractive Data, List<CSDatabase.CSRoleInteractive> DataList)
	{
		List<CSDatabase.CSRoleInteractive> newList = new List<CSDatabase.CSRoleInteractive>();
		
		for (int i = 0; i < DataList.Count; i++)
		{
			if (DataList[i].m_Type != Data.m_Type)
			{
				newList.Add(DataList[i]);
			}
		}
		return newList;
	}
	
	//取得角色將送顯示的內容清除顯示資料
	public CSDatabase.CSRoleInteractive GetRoleInteractiveData(CSRoleInteractiveLoc RoleLoc)
	{
		if (m_ShowList[RoleLoc].Count > 0)
		{
			return m_ShowList[RoleLoc][0];
		}
		
		//沒有強迫插入資料從資料表中取得
		List<CSDatabase.CSRoleInteractive> list = null;
		
		if (RoleLoc == CSRoleInteractiveLoc.HallRoad)
		{
			list = CSDatabase.instance.GetRoleInteractiveDataByType(CSRoleInteractiveType.IdleHallRoad);
		}
		else if (RoleLoc == CSRoleInteractiveLoc.Lobby)
		{
			list = CSDatabase.instance.GetRoleInteractiveDataByType(CSRoleInteractiveType.IdleLobby);
		} 
		
		if (list != null && list.Count > 0)
		{
			int Index = UnityEngine.Random.Range(0, list.Count);
			CSDatabase.CSRoleInteractive Data = list[Index];
			AddRoleInteractiveData(Data, RoleLoc);
			return list[Index];
		}
		
		return null;
	}
	
	//移除角色反應資料
	public void RemoveRoleInteractiveData(CSRoleInteractiveLoc RoleLoc)
	{
		List<CSDatabase.CSRoleInteractive> oldRoleData = m_ShowList[RoleLoc];
		
		List<CSDatabase.CSRoleInteractive> newRoleList = new List<CSDatabase.CSRoleInteractive>();
		
		for (int i = 0; i < oldRoleData.Count; i++)
		{
			if (i > 0)
			{
				newRoleList.Add(oldRoleData[i]);
			}
		}
		
		m_ShowList[RoleLoc] = newRoleList;
	}
	
	//Server伺服器列表
	public List<CSServerList> GetServerListAll()
	{
		return m_ServerList;
	}
	
	public void ClearServerList()
	{
		m_ServerList.Clear();
	}
	
	
	/// <summary>
	/// An unknown ID falls back to the first server; an empty list gives null.
	/// </summary>
	public CSServerList GetServerListByID(string _ID)
	{
		if (m_ServerList == null)
			return null;

		if (m_ServerList.Count <= 0)
			return null;
		
		foreach(CSServerList Item in m_ServerList)
		{
			if (Item.m_ID == _ID)
			{
				return Item;
			}
		}
		return m_ServerList[0];
	}
	
	/// <summary>
	/// Each saved server also becomes the network target, so the last one saved is the one used to
	/// connect.
	/// </summary>
	public void SaveServerList(CSServerList _ServerList)
	{
		m_ServerList.Add(_ServerList);
        
		CSNetworkManager.host = _ServerList.m_IP;
		CSNetworkManager.port = _ServerList.m_Port;
		CSNetworkManager.serverId = _ServerList.m_ID;
	}
	
	/// <summary>
	/// A flag of 0 means today's sign-in has not been taken.
	/// </summary>
	public void SetSignInData(CSRespondData.LoginResult result)
	{
		m_AccSignIn = result.player.signin_times;
		if(result.player.signin_flag == 0)
		{
			m_SignInCanGet = true;
		}
		else
		{
			m_SignInCanGet = false;
		}
	}
	
	private void ClearSignIn()
	{
		m_SignInReward.Clear();
		m_SignInCanGet = false;
		m_SignInStartTime = 0;
		m_SignInEndTime = 0;
	}
	
	public ArrayList GetSignInData()
	{
		return m_SignInReward;
	}
	
	/// <summary>
	/// Clears the cached rewards and shows the wait overlay. Offline, up to 31 rewards are built: a
	/// fragment when the roll is 9, otherwise coins, with a window 518,400,000 ms either side of
	/// now.
	/// </summary>
	public void GetSignInDataFromServer(Action GetSignInDataFromServerCB)
	{
		m_SignInReward.Clear();
		m_SignInStartTime = 0;
		m_SignInEndTime = 0;
		CSMessageWaitServer.s_instance.SetVisible(true);
		m_GetSignInDataFromServerCB = GetSignInDataFromServerCB;
		
		Hashtable res = null;

		if(!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			res = new Hashtable ();
			
			CSDatabase.FragmentTable FragmentInfo = CSDatabase.instance.GetFragmentTable();
			
			ArrayList list = new ArrayList();
			foreach (KeyValuePair<string, CSDatabase.FragmentInfo> pair in FragmentInfo)
			{
				Hashtable ItemHash = new Hashtable();
				
				if (UnityEngine.Random.Range(0, 10) > 8)
				{
					ItemHash.Add("id", pair.Value.m_id);
					ItemHash.Add("amount", UnityEngine.Random.Range(5, 8));        
				}
				else
				{
					if (UnityEngine.Random.Range(0, 10) > 3)
					{
						ItemHash.Add("id", "vcoin");
					}
					else if (UnityEngine.Random.Range(0, 10) > 3)
					{
						ItemHash.Add("id", "gcoin");
					}
					else
					{
						ItemHash.Add("id", "pcoin");
					}        
					ItemHash.Add("amount", UnityEngine.Random.Range(100, 1000));  
				}

				list.Add(ItemHash);
				
				//31天滿
				if (list.Count >= 31)
				{
					break;
				}
			}

			ArrayList expiration = new ArrayList();
			expiration.Add( CSCommonFunctionScript.GetGMTInMS()-518400000L );
			expiration.Add( CSCommonFunctionScript.GetGMTInMS()+518400000L );
			res.Add("res", "0");
			res.Add("list", list);
			res.Add("expiration", expiration);
		}

		GetSigninC2S.Send(res);
	}
	
	/// <summary>
	/// The callback is run but kept, so each later reply runs it again.
	/// </summary>
	public void GetSignInDataOK(int Error, CSRespondData.SignInAllData ResultData)
	{
		CSMessageWaitServer.s_instance.SetVisible(false);
		
		if (Error != 0)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("GetSignin_" + Error), 3f);
		}
		else
		{
			m_SignInReward =  ResultData.data;
			m_SignInStartTime = ResultData.start;
			m_SignInEndTime = ResultData.end;
		}
		
		if (m_GetSignInDataFromServerCB != null)
		{
			m_GetSignInDataFromServerCB();
		}
	}
		
	public void ClearStore()
	{
		m_StoreItemArray_Normal.Clear();
		m_StoreItemArray_PVP.Clear();
		m_StoreItemArray_Elite.Clear();
	}
	
	/// <summary>
	/// Returns the cached array for the type; StoreType values without a case give null.
	/// </summary>
	public ArrayList GetStoreDataByType(StoreType Type)
	{
		ArrayList Data = null;
		
		if (Type == StoreType.Normal)
		{
			return s_instance.m_StoreItemArray_Normal;
		}
		else if (Type == StoreType.PVP)
		{
			return s_instance.m_StoreItemArray_PVP;
		}
		else if (Type == StoreType.Elite)
        {
			return m_StoreItemArray_Elite;
		}
		return Data;
	}

	/// <summary>
	/// Offline store: six entries of [flag 0/1, item id, amount 1–3, price, currency id]. Currency
	/// 0 prices run 1000 to 1900 in steps of 100; currency 1 prices run 10 to 90 in steps of 10.
	/// </summary>
	private ArrayList RandomStoreItem()
	{
		ArrayList list = new ArrayList();
		string[] itemID = new string[]
        {
            "0201001", "0201005", "0503060", "0503061", "0201017", "0201021", "0201022", "0201026", "0201030", "0201032"
        };

		for (int i = 0; i < 6; i ++)
		{
			ArrayList aList = new ArrayList();
			aList.Add(UnityEngine.Random.Range(0, 2));
			aList.Add(itemID[i]);
			aList.Add(UnityEngine.Random.Range(1, 4));
			
			int id = UnityEngine.Random.Range(0, 2);
			
			if (id == 0)
			{
				aList.Add(UnityEngine.Random.Range(10, 20) * 100);	
			}
			else
			{
				aList.Add(UnityEngine.Random.Range(1, 10) * 10);	
			}	
			
			aList.Add(id);	
			
			list.Add(aList);
		}
		
		return list;
	}
	
	/// <summary>
	/// The store type is kept so GetStoreResult knows where to put the reply; a second request
	/// before the reply overwrites it and the callback.
	/// </summary>
	public void GetStoreItemFromServer(StoreType Type, Action GetStoreItemCB)
	{
		CSMessageWaitServer.s_instance.SetVisible(true);
		m_GetStoreItemCB = GetStoreItemCB;
		m_StoreType = Type;
		Hashtable res = null;

		if(!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			res = new Hashtable ();
			res.Add ("res", "0");
			res.Add ("commodity_list", RandomStoreItem());
		}
		
		GetStoreC2S.Send((int)m_StoreType, res);
	}
	
	public void GetStoreResult(int Error, CSRespondData.StoreData ResultData)
	{
		CSMessageWaitServer.s_instance.SetVisible(false);
		
		if (Error != 0)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("GetStore_" + Error), 3f);
		}
		else
		{
			SetStoreData(ResultData.commodity_list, m_StoreType, 0, ResultData.refresh_times);
		}
		
		if (m_GetStoreItemCB != null)
		{
			m_GetStoreItemCB();
			m_GetStoreItemCB = null;
		}
	}

	/// <summary>
	/// Maps the store to its refresh cost type. Offline, it sends the current cost, the next cost
	/// (0 when there is none) and the refresh count plus one.
	/// </summary>
	public void RefreshStore(StoreType Type, Action RefreshStoreCB)
	{
		m_RefreshStoreType = Type;
		m_RefreshStoreCB = RefreshStoreCB;
		
		CSDatabase.CostType costType;
		if (Type == StoreType.Normal)
		{
			costType = CSDatabase.CostType.StoreRefresh_Normal;
		}
		else if (Type == StoreType.PVP)
		{
			costType = CSDatabase.CostType.StoreRefresh_PVP;
		}
		else
		{
			costType = CSDatabase.CostType.StoreRefresh_Elite;
		}
		
		CSMessageWaitServer.s_instance.SetVisible(true);

		Hashtable res = null;

		if(!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			CSDatabase.CSCostData coin = CSDatabase.instance.GetCostData(costType, true);
			
			res = new Hashtable();
			res.Add("res", "0");
			res.Add("new_commodity_list", RandomStoreItem());
			res.Add("coin", coin.m_Cost);
			var c = CSDatabase.instance.GetCost(costType);
			coin = CSDatabase.instance.GetCostDataByIndex(costType, c.m_Times + 1, true);
			if(coin != null){
				res.Add("next_coin", coin.m_Cost);
			}else{
				res.Add("next_coin", 0);
			}
			res.Add("refresh_times", c.m_Times + 1);
        }

		RefreshStoreC2S.Send((int)Type, res); 
	}

	/// <summary>
	/// Only normal-store refreshes are reported to analytics; the cost is deducted in SetStoreData.
	/// </summary>
	public void RefreshStoreOK(int Error, CSRespondData.RefreshStore RefreshStore)
	{
		CSMessageWaitServer.s_instance.SetVisible(false);
		
		if (Error != 0)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("RefreshStore_" + Error), 3f);
		}
		else
		{
			if (CSTalkingData.s_instance != null && m_RefreshStoreType == StoreType.Normal)
			{
				CSTalkingData.s_instance.OnPurchase("RefreshStore", RefreshStore.coin, 1);
			}
			SetStoreData(RefreshStore.new_commodity_list, m_RefreshStoreType, RefreshStore.coin, RefreshStore.refresh_times);
		}
		
		if (m_RefreshStoreCB != null)
		{
			m_RefreshStoreCB();
			m_RefreshStoreCB = null;
		}
	}
	
	/// <summary>
	/// buyFlag 0 is for sale and 1 sold out; other values keep the default. A non-zero coin cost is
	/// taken from the store's currency, then the refresh count and cached array are replaced.
	/// </summary>
	private void SetStoreData(List<CSRespondData.StoreItem> DataList, StoreType Type, int Coin, int RefreshTimes)
	{
		ArrayList list = new ArrayList();
		foreach (CSRespondData.StoreItem Item in DataList)
		{
			CSStoreData Data = new CSStoreData();
			Data.m_ID = Item.index;
			Data.m_ItemID = Item.itemID;
			Data.m_ItemAmount = Item.itemAmount;
			Data.m_Cost = Item.itemCost;
			Data.m_CostType = Item.coinType;
			if (Item.buyFlag == 0)
			{
				Data.m_IsSoldOut = false;
			}
			else if (Item.buyFlag == 1)
			{
				Data.m_IsSoldOut = true;
			}
			
			list.Add(Data);
		}
		
		if (Type == StoreType.Normal)
		{
			if (Coin != 0)
			{
				m_PKHallRoad.Coin_Virtual -= Coin;
			}
                
			CSDatabase.instance.SetCostTimes(CSDatabase.CostType.StoreRefresh_Normal, RefreshTimes);
			m_StoreItemArray_Normal = list;
		}
		else if (Type == StoreType.PVP)
		{
			if (Coin != 0)
			{
				m_PKHallRoad.Coin_PVP -= Coin;
			}

			CSDatabase.instance.SetCostTimes(CSDatabase.CostType.StoreRefresh_PVP, RefreshTimes);
			m_StoreItemArray_PVP = list;
		}
		else if (Type == StoreType.Elite)
        {
			if (Coin != 0)
			{
				m_PKHallRoad.Coin_Elite -= Coin;
			}

			CSDatabase.instance.SetCostTimes(CSDatabase.CostType.StoreRefresh_Elite, RefreshTimes);
				m_StoreItemArray_Elite = list;
		}
	}
	
	/// <summary>
	/// Days left on the monthly card; assigning recalculates m_VIP through ResetVipData.
	/// </summary>
	public int Month 
	{
		set
		{
			m_Month = value;
			ResetVipData();
		}
		
		get
		{
			return m_Month;
		}
	}
	
	//1.Exchange(換裝時會確認vip等級) 2.玩家資料 3.取得收入
	public void SetVipData(CSRespondData.LoginResult result)
	{
		Month = result.player.vip_times;
	}
	
	/// <summary>
	/// VIP level is 1 while days remain, otherwise 0. At level 0 after login, the skill count
	/// equals level 1's once the player reaches the Skill2 unlock level; before that it is the
	/// initial amount.
	/// </summary>
	public void ResetVipData()
	{
        int Lv = 0;
        if (m_Month > 0)
        {
            Lv = 1;
        }

        m_VIP = CSDatabase.instance.GetVipDataByLevel(Lv);

        if (Lv == 0 && m_PKHallRoad != null)
        {
            CSDatabase.CSTutorialAndLock tal = CSDatabase.instance.GetUnLockData(CSDatabase.LockType.Skill2.ToString());
            if (m_PKHallRoad.LV >= tal.m_Value)
            {
                m_VIP.m_SkillAmount = CSDatabase.instance.GetVipDataByLevel(1).m_SkillAmount;
            }
            else
            {
                m_VIP.m_SkillAmount = m_VIP.m_InitSkillAmount;
            }
        }
	}
	
	/// <summary>
	/// Decrements the field directly, so ResetVipData does not run. With one skill allowed, it
	/// clears the second Nirvana slot and, when connected, sends the unload.
	/// </summary>
	public void SubMonth()
	{
		if (m_Month <= 0)
		{
			return;
		}

		m_Month--;
		if (m_VIP.m_SkillAmount == 1)
		{
				m_PKRoleInfo.Nirvana_Use[1] = string.Empty;
			if ( CSNetworkManager.s_NowNetwork.m_Connection)
            {
                UnloadSkillC2S.Send(1, null);
				m_PKRoleInfo.Nirvana_Use[1] = string.Empty;
            }
		}
		
	}

    
    private Action m_WishPoolCallback;
    
    public List<CSDataCenter.CSWishPoolData> GetWishPoolDataList()
    {
        return m_WishPoolDataList;
    }

    public void SetWishPoolDataList(List<CSDataCenter.CSWishPoolData> _dataList)
    {
        m_WishPoolDataList = _dataList;
    }
    /// <summary>
    /// Offline, it sends two tables: step 1 lists the first 35 component items as costs (so at
    /// least 35 must exist), and step 0 holds one pool with four star tiers.
    /// </summary>
    public void GetWishPoolDataFromServer(Action _checkCallback)
    {
		m_WishPoolCallback = _checkCallback;

		if (!CSNetworkManager.s_NowNetwork.m_Connection) {
				Hashtable res = new Hashtable ();
				res.Add ("res", 0);
				res.Add ("step", 1);
				res.Add ("size", 0);
				res.Add ("type", 31);
		
				ArrayList consume = new ArrayList ();
				List<CSDatabase.ItemInfo> ComponentIDList = CSDatabase.instance.GetItemListByItemEffectCode (CSDatabase.ItemEffectCode.Components);
				for (int i = 0; i < 35; i++) {
						Hashtable componentHash = new Hashtable ();
						componentHash.Add (ComponentIDList [i].m_id, i);
						consume.Add (componentHash);
				}
				CSDatabase.InventoryOwn inventoryList = CSDatabase.instance.GetInventoryInfoOwn ();
				foreach (KeyValuePair<string, CSDatabase.InventoryInfo> Item in inventoryList) {
						Hashtable inventoryHash = new Hashtable ();
						inventoryHash.Add (Item.Key, 20);
				}
				res.Add ("consume", consume);
				getWishPoolDataC2S.Send (res);

				res = new Hashtable ();
				res.Add ("res", 0);
				res.Add ("step", 0);
				res.Add ("size", 0);
				ArrayList res_data = new ArrayList ();
				Hashtable aHash = new Hashtable ();
				res_data.Add (aHash);
				res.Add ("data", res_data);
				aHash.Add ("id", "TEST99999"); 
				aHash.Add ("type", 31);
				aHash.Add ("icon", string.Empty); 
				aHash.Add ("title", "許願池-1");  
				aHash.Add ("content", "萬惡許願池扭蛋測試" ); 
				aHash.Add ("note", "許願池測試" ); 
				aHash.Add ("stime", "1462258800000" );
				aHash.Add ("etime", "1469001600000" ); 
				Hashtable bHash = new Hashtable ();
				ArrayList cArray = new ArrayList ();
				cArray.Add ( "0101001" );
				cArray.Add ( "0101002" );
				cArray.Add ( "0101003" );
				ArrayList _0101 = cArray;
				bHash.Add("100", _0101);
				cArray = new ArrayList ();
				cArray.Add ( "0102001" );
				cArray.Add ( "0102002" );
				cArray.Add ( "0102003" );
				cArray.Add ( "0102004" );
				ArrayList _0102 = cArray;
				bHash.Add("300", _0102);
				cArray = new ArrayList ();
				cArray.Add ( "0103001" );
				cArray.Add ( "0103002" );
				cArray.Add ( "0103003" );
				cArray.Add ( "0103004" );
				cArray.Add ( "0103005" );
				ArrayList _0103 = cArray;
				bHash.Add("500", _0103);
				cArray = new ArrayList ();
				cArray.Add ( "0104001" );
				cArray.Add ( "0104002" );
				cArray.Add ( "0104003" );
				cArray.Add ( "0104004" );
				cArray.Add ( "0104005" );
				cArray.Add ( "0104006" );
				ArrayList _0104 = cArray;
				bHash.Add("1000", _0104);
				aHash.Add("interval", bHash);
				getWishPoolDataC2S.Send (res);
		} else {
				getWishPoolDataC2S.Send (null);
		}
    }
	
	/// <summary>
	/// On success, replaces the list with new CSWishPoolData objects; the callback runs on any
	/// result and is kept.
	/// </summary>
	private void WishPoolDataOK (int res, List<CSRespondData.WishPoolData> wishPoolData)
	{
		if(res == 0){
			List<CSDataCenter.CSWishPoolData> list = new List<CSDataCenter.CSWishPoolData>();

			foreach(CSRespondData.WishPoolData item in wishPoolData){
				CSDataCenter.CSWishPoolData wishPoolItem = new CSDataCenter.CSWishPoolData();
                int.TryParse (item.type, out wishPoolItem.m_Type);
                wishPoolItem.m_Id = item.id;
                wishPoolItem.m_Ttile = item.title;
                wishPoolItem.m_Icon = item.icon;
                wishPoolItem.m_Content = item.content;
                wishPoolItem.m_Note = item.note;
                wishPoolItem.m_StartTime = item.stime;
                wishPoolItem.m_EndTime = item.etime;
                wishPoolItem.m_Consumables = item.consume;
                wishPoolItem.m_StarInterval = item.interval;
				list.Add(wishPoolItem);
			}
			s_instance.SetWishPoolDataList(list);
		}
		
		if(m_WishPoolCallback != null){
			 m_WishPoolCallback();
		}
	}

	public void ClearWishPoolData()
	{
		m_WishPoolDataList.Clear();
	}
}
