/*
 * Drives the login screen from start-up to the hand-off to the lobby. Start picks a camera,
 * applies the stored network and calls Init, which hides the sub-panels, shows the current server
 * and plays the title animation. The sign-in button appears only when that animation's delay has
 * passed. Clicking it opens an account panel, and a Login overload checks the account over HTTPS
 * and then opens the news UI on success. LoginGmaeServer then connects the socket, gets the game
 * data and sends the login packets. The login and other-roles responses arrive through the events
 * subscribed in OnEnable and end in OnLoginSuccessful, while any error returns through
 * BackLoginOnError to a fresh Init.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CSInterfaceLogin : MonoBehaviour 
{
	public enum s_LoginType { 帳號 = 1 }	// login type of an account with a password (the fast login sends 0)
	/// <summary>
	/// Set in Awake to the component being woken, so a later instance replaces an earlier one.
	/// </summary>
	public static CSInterfaceLogin s_instance;
	//自動登入所需資料
	public static string s_RloeId;
	/// <summary>
	/// Read only by the offline branch of SendLogin as the player name; when null, "Believe" is
	/// sent.
	/// </summary>
	public static string s_PlayerName;
	[SerializeField]
	private UILabel m_Version;
	[SerializeField]
	private GameObject m_Btn_Login;
	
	/// <summary>
	/// Token and account are passed unchanged to every LoginC2S.Send call in SendLogin; nothing in
	/// this class assigns them.
	/// </summary>
	public string m_TokenRecord;
	public string m_AcccountRecord;
	public string m_PasswordRecord;
	/// <summary>
	/// Each Login and LoginSDK overload writes the login type it receives here before the HTTPS
	/// check starts.
	/// </summary>
	public int m_TypeRecord;

	[SerializeField]
	private GameObject m_Camera4_3;
	[SerializeField]
	private GameObject m_Camera16_9;
	
	[SerializeField]
	private CSBoneAnimation m_MainBgAnimation;

	[SerializeField]
	private UIPanel m_LoginPanel;
	/// <summary>
	/// ChangeLoginPanel matches each panel's m_Type against the requested type, and only the
	/// matching panels are shown.
	/// </summary>
	[SerializeField]
	private CSLoginPanel_Base[] m_LoginPanelList;
	
	//AccountContainer
	[SerializeField]
	private GameObject m_Perfab_AccountElement;
	/// <summary>
	/// Vertical offset between rows of the account drop-down, in local units; it is also the height
	/// added to the background for each row.
	/// </summary>
	private int m_ElementSpacing=50;
	
	private ArrayList m_AccountContainer;
	/// <summary>
	/// Rows created when the drop-down opens, kept here so the closing branch of OnAccountContainer
	/// can destroy them.
	/// </summary>
	private GameObject[] m_AccountElement;
	/// <summary>
	/// True while the drop-down is open; OnAccountContainer uses it to choose between opening and
	/// closing.
	/// </summary>
	private bool m_AccountContainerDisplay;
	private UISprite m_ClickIcon;
	private BoxCollider m_Box;
	private UISprite m_BG;
	/// <summary>
	/// Background height from before the drop-down opened, restored when it closes.
	/// </summary>
	private int m_InitBGHeight;

	/// <summary>
	/// When true, SendLogin sends the short new-player packet instead of the full data set.
	/// SetNewPlayer sets it, and no code in this class clears it.
	/// </summary>
	private bool m_IsNewPlayer;
	public UILabel FastLoginNameTX;

	[SerializeField]
	private UIPanel m_NickNamePanel;
	[SerializeField]
	private GameObject m_Btn_NowNetwork;
	[SerializeField]
	private UISprite m_NowNetwork_ID1;
	[SerializeField]
	private UISprite[] m_NowNetwork_ID2;
	[SerializeField]
	private UILabel m_NowNetwork_Name;
	[SerializeField]
	private CSServerController m_ServerPanel;

	/// <summary>
	/// Holds the panel type that was active before the most recent ChangeLoginPanel call.
	/// </summary>
	public CSLoginPanelType lastLoginPanelType { get; private set; }
	public CSLoginPanelType loginPanelType { get; private set; }

	/// <summary>
	/// Stops MainBgAnimation from starting twice; Init clears it, so every Init replays the
	/// animation.
	/// </summary>
	private bool m_IsPlayAnimation;

	private void Awake()
	{
		// Compares the label text with a fixed string, and only on a match removes the stored
		// "name_" preference.
		if (FastLoginNameTX.text=="เล่นทันที")
		{
			PlayerPrefs.DeleteKey("name_");
		}
		s_instance=this;
		// The download UI is removed only when a download component exists; a null instance means
		// there is nothing to remove.
		if (CSDownload.s_instance!=null)
		{
			CSDownload.s_instance.DelDownloadUI();
		}
		CSDatabase.instance.LoadNetworkInfoData();
	}
	
	private void OnEnable()
	{
        // Subscribing here and unsubscribing in OnDisable keeps the static events from calling
        // into a disabled or destroyed login screen.
        LoginS2C.onRespond += OnLoginRespond;
        GetOtherRolesS2C.onRespond += OnGetNonUsingRoleResponse;
	}
	
	private void OnDisable()
	{
        LoginS2C.onRespond -= OnLoginRespond;
        GetOtherRolesS2C.onRespond -= OnGetNonUsingRoleResponse;
	}

	// Use this for initialization
	private void Start () 
	{
       
        // A UI root with a manualHeight of 768 selects the 4:3 camera, and any other height
        // selects the 16:9 camera, so exactly one camera stays active.
        if (CSSceneManager.s_instance.m_UIRoot.manualHeight == 768)
		{
			m_Camera4_3.SetActive(true);
			m_Camera16_9.SetActive(false);
		}
		else
		{
			m_Camera4_3.SetActive(false);
			m_Camera16_9.SetActive(true);
		}

		// The stored network id must be applied before Init, because Init reads
		// CSNetworkManager.s_NowNetwork to show the server.
		CSNetworkManager.s_instance.SetNetwork(CSDataManager.s_instance.GetCurrentNetworkId());
		CSInterfaceBattleLoading.s_instance.SetVisible(false,string.Empty,false);
		CSSceneManager.s_instance.TimeScaleController(1.0f);
		
		CSAudioManager.m_AudioManager.ChangeMusic(CSAudioManager.BGMusicType.InterfaceLogin,true);
		
		ShowVersion();

		// The consent UI opens only when the "CheckGameService" preference has never been stored.
		if (!PlayerPrefs.HasKey("CheckGameService"))
		{
			CSUIsManager.s_LoadChildUI("InterfaceConsent");
		}
		// The button stays hidden until MainBgAnimationEnd turns it on; that call is scheduled by
		// MainBgAnimation, which Init starts.
		SetSignInCollider(false);
		Init();

	}
	private void ShowVersion()
	{
		if (m_Version!=null)
		{
			m_Version.text = CSCommonFunctionScript.GetVersion(false);
		}
	}

	/// <summary>
	/// Shared error exit for the login responses and the token refresh. It clears loaded data,
	/// shows the message and hides the loading and wait overlays. It then returns to the start
	/// state through Init, which replays the title animation and brings the button back.
	/// </summary>
	private void BackLoginOnError(string message) {
		CSDatabase.ResetData();
		CSDataCenter.ResetData();
		CSMessageDisplay.s_instance.OnMessageDisplay(message);
		CSInterfaceBattleLoading.s_instance.SetVisible(false, null, false);
		CSMessageWaitServer.s_instance.SetVisible(false);
		SetSignInCollider(false);
		Init();
	}

	public void Init()
	{
		// Clearing the flag first lets MainBgAnimation run again even if it has already played.
		m_IsPlayAnimation=false;
		MainBgAnimation();
		m_LoginPanel.gameObject.SetActive(false);
		m_ServerPanel.gameObject.SetActive(false);
		m_NickNamePanel.gameObject.SetActive(false);
		SetNowNetworkData(CSNetworkManager.s_NowNetwork);
	}
	
	public void ClickLogin()
	{
		// When the current network's m_Order is 0, login is blocked with a server message and no
		// sound plays.
		if (CSNetworkManager.s_NowNetwork.m_Order == 0)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("MsgServer"));
			return;
		}
		// Random.Range with ints excludes the upper bound, so the index runs from 0 to 6 and the
		// clip path from "Sound/Role/1100001" to "Sound/Role/1100007".
		int l_RandomSoundIndex = UnityEngine.Random.Range(0, 7);
		CSRoleAudio.s_instance.PlayAudio(Localization.Get("Audio_BoxingAngel"), "Sound/Role/" + (1100001 + l_RandomSoundIndex));
		ShowAccountPanel();
	}
	
	private void ShowNews(bool IsSuccess)
	{
		m_LoginPanel.gameObject.SetActive(false);
		CSUIsManager.s_ShowLoading(false);
		CSMessageWaitServer.s_instance.SetVisible(false);
		// On success, the news URL comes from the current network and falls back to the scene's
		// URL when that is null or empty. On failure, the screen resets through Init.
		if (IsSuccess)
		{
			string l_NewsUrl=CSNetworkManager.s_NowNetwork.m_UrlNews;
			if (string.IsNullOrEmpty(l_NewsUrl))
			{
				l_NewsUrl=CSSceneManager.s_instance.m_NewsURL;
			}
			CSLoginPanel_News.s_WebUrl=l_NewsUrl;
			CSUIsManager.s_LoadChildUI("InterfaceNews");
		}
		else
		{
			Init();
		}
	}
	
	/// <summary>
	/// Stores the chosen server id for the account, shows the wait overlay and starts the socket
	/// connection. The login chain continues only through SocketConnectSuccess.
	/// </summary>
	public void LoginGmaeServer()
	{
		CSDataManager.s_instance.SetAccountServerId(CSNetworkManager.s_NowNetwork.m_ID);
		CSMessageWaitServer.s_instance.SetVisible(true);
		CSNetworkManager.s_instance.OnConnectBegin(SocketConnectSuccess);
	}

	private void SocketConnectSuccess()
	{
		CSDatabase.instance.PreInit();
		CSInterfaceBattleLoading.s_instance.SetVisible(true,Localization.Get("LoadingSettingData"),true);
		// Invoke calls the method by its name after half a second, so renaming LoginDownloadFile
		// would silently break this step.
		Invoke("LoginDownloadFile",0.5f);
	}

	private void LoginDownloadFile()
	{
		Debug.Log("載入檔案類型 "+CSSceneManager.s_instance.m_DataType);
		// ALL uses the data already present, Server runs a two-stage check and Zip uses the zip
		// checker. Any other value stops the chain here with the loading screen still shown.
		if (CSSceneManager.s_instance.m_DataType==CSSceneManager.ResourcesDataType.ALL)
		{
			DownloadFinish();
		}
		else if (CSSceneManager.s_instance.m_DataType==CSSceneManager.ResourcesDataType.Server)
		{
			CSCheckData l_CheckData = new CSCheckData();
			// The first stage checks "FileVersion" against the network's m_FileUrl and hands its
			// result list to DownloadUrlFinish for the second stage.
			l_CheckData.CheckData(null,"FileVersion",CSNetworkManager.s_NowNetwork.m_FileUrl,DownloadUrlFinish,false);
		}
		else if (CSSceneManager.s_instance.m_DataType==CSSceneManager.ResourcesDataType.Zip)
		{
			CSCheckZipData l_CheckData = new CSCheckZipData();
			l_CheckData.CheckData(DownloadFinish);
		}
	}

	private void DownloadUrlFinish(ArrayList DownloadData)
	{
		CSCheckData l_CheckData = new CSCheckData();
		// The second stage checks "FileIndex" against m_FileIP using the first stage's list;
		// DownloadServerFinish ignores its result and calls DownloadFinish.
		l_CheckData.CheckData(DownloadData,"FileIndex",CSNetworkManager.s_NowNetwork.m_FileIP,DownloadServerFinish,true);
	}

	private void DownloadServerFinish(ArrayList DownloadData)
	{
		DownloadFinish();
	}

	private void DownloadFinish()
	{
		CSDatabase.instance.LoadData();
		// On a data error, the message is shown with a duration of -1.0f and the no-click panel
		// stays on, which ends the flow. Otherwise login proceeds with the current new-player
		// flag.
		if (CSDatabase.s_IsDataError)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("LoadingDataError")+"\n"+Localization.Get("RestartGame"),-1.0f);
			CSNotClickPanel.s_instance.SetVisible(true);
		}
		else
		{
			SendLogin(m_IsNewPlayer);
		}
	}

	/// <param name="IsNewPlayer">If set to <c>true</c> is new player.</param>
	public void SendLogin(bool IsNewPlayer)
	{
		// The wait overlay stays up until a response handler or an error path hides it.
		CSMessageWaitServer.s_instance.SetVisible(true);
		
		//Old Version
		if (!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			Hashtable data = new Hashtable();
			
			if (IsNewPlayer)
			{
				Debug.LogWarning("NEWWWWWWWWWWWWWWWWWWWWWWW");
				// A new player gets a single packet with res 1005 and step 0, and nothing else is
				// sent.
				data.Add("res",1005);
				data.Add("step",0);
				LoginC2S.Send(m_TokenRecord, m_AcccountRecord, data);
				return;
			}
			
			//Chapter RecordData
			{
				ArrayList chapterArray = new ArrayList();
				
				Dictionary<int, CSDatabase.ChapterInfo> l_chapterTable = CSDatabase.instance.GetChapterTable();
				foreach (KeyValuePair<int, CSDatabase.ChapterInfo> data1 in l_chapterTable)
				{
					ArrayList l_recordScore = new ArrayList();
					// Normal chapters start with three "1" score entries; every other chapter type
					// starts with three "0" entries.
					if (data1.Value.m_Type == CSDatabase.CSChapterType.Noraml)
					{
						l_recordScore.Add("1");
						l_recordScore.Add("1");
						l_recordScore.Add("1");
					}
					else
					{
						l_recordScore.Add("0");
						l_recordScore.Add("0");
						l_recordScore.Add("0");
					}
					
					Hashtable l_recordAdd = new Hashtable();
					l_recordAdd.Add("ch_id", data1.Value.m_ID);
					l_recordAdd.Add("score", l_recordScore);
					l_recordAdd.Add("times", 0);
					l_recordAdd.Add("refresh_times", 0);
					chapterArray.Add(l_recordAdd);
				}
				data.Add("score", chapterArray);
			}
			
			data.Add("res",0);
			data.Add("step", 4);
			data.Add("size", 0);
			
			LoginC2S.Send(m_TokenRecord, m_AcccountRecord, data);
			
			// The same table is reused for each packet. Clearing it after each send is required,
			// because Hashtable.Add throws on the duplicate "res", "step" and "size" keys of the
			// next packet.
			data.Clear();
			
			//Player
			{
				Hashtable player = new Hashtable();
				if (s_PlayerName != null)
				{
					player.Add("name", s_PlayerName);
				}
				else
				{
					player.Add("name", "Believe");
				}
				player.Add("vcoin_tal",0);
				player.Add("status", 10);//修改玩家簽名
				//Max Lv
				CSDatabase.CSExp maxLvExp=CSDatabase.instance.GetMaxExpData();
				// The level is capped at the table's maximum; for example, a hall-road level of 75
				// with a maximum of 60 sends 60.
				if (CSDataCenter.s_instance.m_HallRoadLv>maxLvExp.m_Lv)
				{
					player.Add("lv",maxLvExp.m_Lv);
				}
				else
				{
					player.Add("lv",CSDataCenter.s_instance.m_HallRoadLv);
				}


				
				ArrayList coin = new ArrayList();
				coin.Add(CSDataCenter.s_instance.m_Coin_General);
				coin.Add(CSDataCenter.s_instance.m_Coin_Virtual);
				coin.Add(CSDataCenter.s_instance.m_Coin_PVP);
				coin.Add(CSDataCenter.s_instance.m_Coin_Elite);
				player.Add("coin", coin);
				player.Add("exp", 0);
				player.Add("last_use","1100001");
				player.Add("role_permissions","100000");
				player.Add("ap", 59);
				// The time is in milliseconds and the period is multiplied by 1000. With a period
				// of 300, the stamp is now minus 290000, leaving 10 seconds of the period. The
				// lottery flags below use the same form with 10 and 5.
				player.Add("ap_time", CSCommonFunctionScript.GetGMTInMS() - (CSDataCenter.s_RecoveryAPTime-10)*1000);
				player.Add("ch_progress", CSDataCenter.s_instance.m_ch_progress);
				player.Add("ech_progress", CSDataCenter.s_instance.m_ech_progress);
				player.Add("eb_progress", CSDataCenter.s_instance.m_elite_progress);
				ArrayList ch_outer_times = new ArrayList();
				ch_outer_times.Add(0);
				ch_outer_times.Add(0);
				player.Add("ch_outer_times", ch_outer_times);
				ArrayList ch_special_times = new ArrayList();
				ch_special_times.Add(0);
				ch_special_times.Add(0);
				ch_special_times.Add(0);
				ch_special_times.Add(0);
				player.Add("ch_special_times", ch_special_times);
				player.Add("gacha_cosplay_times", 5);
				player.Add("gacha_choice_times", 2);
				player.Add("gacha_normal_times", 5);
				player.Add("gacha_normal_flag", CSCommonFunctionScript.GetGMTInMS() - (CSDataCenter.s_RecoveryTime_LotteryNormal-10)*1000);
				player.Add("gacha_virtual_times", 1);
				player.Add("gacha_virtual_flag", CSCommonFunctionScript.GetGMTInMS() - (CSDataCenter.s_RecoveryTime_LotteryVirtual-5)*1000);
				player.Add("passers_times", 0);
				player.Add("pvp_times", 0);
				player.Add("pvp_flag", 0);
				player.Add("pvp_rank", 0);
				player.Add("pvp_role", string.Empty);
				player.Add("pvp_victory", 0);
				player.Add("pvp_fail", 0);
				player.Add("buy_pvp_times", 0);
				player.Add("refresh_pvp_times", 0);
				player.Add("teaching_flag", CSDataCenter.s_instance.GetTutorial());
				player.Add("signin_times", 20);//每月補簽第一次免費+10、補簽第二次免費+10
				player.Add("signin_flag", 0);
				player.Add("eb_re_times", 0);
				
				data.Add("player", player);
			}
			
			
			//Role
			{
				Hashtable role = new Hashtable();
				
				CSDatabase.RoleInfo roleInfo;

                if (s_RloeId != null)
                {
                    roleInfo = CSDatabase.instance.GetRoleInfoById(s_RloeId);
                }
                else
                {
                    roleInfo = CSDatabase.instance.GetRoleInfoById("1100001");
                }

				int chgNumber;
				// An equipment field that does not parse as an int is treated as a model name and
				// replaced in CSDataCenter by its inventory id. Later calls then see numeric ids
				// and skip this lookup.
				if (!int.TryParse(CSDataCenter.s_instance.m_RoleHair, out chgNumber))
				{
					CSDataCenter.s_instance.m_RoleHair=CSDatabase.instance.GetInventoryIdNameByModel(CSDataCenter.s_instance.m_RoleHair);
				}
				
				if (!int.TryParse(CSDataCenter.s_instance.m_RoleBikini, out chgNumber))
				{
					CSDataCenter.s_instance.m_RoleBikini=CSDatabase.instance.GetInventoryIdNameByModel(CSDataCenter.s_instance.m_RoleBikini);
				}

				if (!int.TryParse(CSDataCenter.s_instance.m_RoleGloves, out chgNumber))
				{
					CSDataCenter.s_instance.m_RoleGloves=CSDatabase.instance.GetInventoryIdNameByModel(CSDataCenter.s_instance.m_RoleGloves);
				}

				if (!int.TryParse(CSDataCenter.s_instance.m_RoleWaist, out chgNumber))
				{
					CSDataCenter.s_instance.m_RoleWaist=CSDatabase.instance.GetInventoryIdNameByModel(CSDataCenter.s_instance.m_RoleWaist);
				}

				if (!int.TryParse(CSDataCenter.s_instance.m_RoleShoes, out chgNumber))
				{
					CSDataCenter.s_instance.m_RoleShoes=CSDatabase.instance.GetInventoryIdNameByModel(CSDataCenter.s_instance.m_RoleShoes);
				}

				if (!int.TryParse(CSDataCenter.s_instance.m_RoleAccessory, out chgNumber))
				{
					CSDataCenter.s_instance.m_RoleAccessory=CSDatabase.instance.GetInventoryIdNameByModel(CSDataCenter.s_instance.m_RoleAccessory);
				}
				
				ArrayList equip_in = new ArrayList();
				equip_in.Add(CSDataCenter.s_instance.m_RoleHair);
				equip_in.Add(CSDataCenter.s_instance.m_RoleBikini);
				equip_in.Add(CSDataCenter.s_instance.m_RoleGloves);
				equip_in.Add(CSDataCenter.s_instance.m_RoleWaist);
				equip_in.Add(CSDataCenter.s_instance.m_RoleShoes);
				equip_in.Add(CSDataCenter.s_instance.m_RoleAccessory);
				
				// Logs the model names for the six equipped ids; it does not affect the packet.
				string llString="裝備 model ID\n";
				llString+="Hair "+CSDatabase.instance.GetInventoryModelNameByID(CSDataCenter.s_instance.m_RoleHair)+"\n";
				llString+="Bikini "+CSDatabase.instance.GetInventoryModelNameByID(CSDataCenter.s_instance.m_RoleBikini)+"\n";
				llString+="Gloves "+CSDatabase.instance.GetInventoryModelNameByID(CSDataCenter.s_instance.m_RoleGloves)+"\n";
				llString+="Waist "+CSDatabase.instance.GetInventoryModelNameByID(CSDataCenter.s_instance.m_RoleWaist)+"\n";
				llString+="Shoes "+CSDatabase.instance.GetInventoryModelNameByID(CSDataCenter.s_instance.m_RoleShoes)+"\n";
				llString+="Accessory "+CSDatabase.instance.GetInventoryModelNameByID(CSDataCenter.s_instance.m_RoleAccessory);
				Debug.LogWarning(llString);
				
				Hashtable pt = new Hashtable();
				pt.Add("1", 1);
				pt.Add("2", 1);
				pt.Add("3", 1);
				pt.Add("4", 1);
				pt.Add("5", 1);
				pt.Add("6", 1);
				
				role.Add("auid","1110910578");
				role.Add("equip_in", equip_in);
				role.Add("exp", 0);
				role.Add("lv", CSDataCenter.s_instance.m_RoleLv);
				role.Add("pt", pt);
				role.Add("pt_amount", 10);
				role.Add("pt_time", 0);
				role.Add("rid", roleInfo.m_id);
				role.Add("skill", CSDataCenter.s_instance.m_TestSkillID);
				role.Add("skill2", CSDataCenter.s_instance.m_TestSkillID2);
				role.Add("passive_skill", CSDataCenter.s_instance.m_PassiveSkill);
				role.Add("elite_battle_hp", 100);
				role.Add("elite_battle_anger", 0);

				data.Add("role", role);
			}
			
			// The player and role tables go out together in the step 3 packet, stamped with the
			// current GMT time in milliseconds.
			data.Add("res",0);
			data.Add("step", 3);
			data.Add("size", 0);
			data.Add("server_time", CSCommonFunctionScript.GetGMTInMS());
			LoginC2S.Send(m_TokenRecord, m_AcccountRecord, data);
			data.Clear();
			
			//Skill
			{
				// The step 2 packet carries an empty skill list.
				ArrayList skill = new ArrayList();

				data.Add("skill", skill);
			}
			
			data.Add("res",0);
			data.Add("step", 2);
			data.Add("size", 0);
			LoginC2S.Send(m_TokenRecord, m_AcccountRecord, data);
			data.Clear();
			
			//Item
			{
				ArrayList item=new ArrayList();
				
				CSDatabase.ItemTable l_ItemTable = CSDatabase.instance.GetItemTable();
				// Every item and fragment in the database gets an amount of 50.
				foreach (KeyValuePair<string, CSDatabase.ItemInfo> data1 in l_ItemTable)
				{
					item.Add(NewItem(data1.Value.m_id, 50));
				}
				
				CSDatabase.FragmentTable l_FragmentTable = CSDatabase.instance.GetFragmentTable();
				foreach (KeyValuePair<string, CSDatabase.FragmentInfo> data1 in l_FragmentTable)
				{
					item.Add(NewItem(data1.Value.m_id, 50));
				}
				
				//-----test------
				item.Add(NewItem("0503052", 200));
				// These fixed ids and amounts are appended after the table entries, so an id that
				// is also in the tables appears in two entries.
				item.Add(NewItem("0501002", 10));
				item.Add(NewItem("0506052", 7));
				item.Add(NewItem("0504014", 3));
				item.Add(NewItem("0504007", 50));
				item.Add(NewItem("0501004", 1));
				item.Add(NewItem("0202001", 1000));
				item.Add(NewItem("0202004", 10));
				item.Add(NewItem("0504005", 3));
				item.Add(NewItem("0510023", 5));
				item.Add(NewItem("0201039", 104));
				item.Add(NewItem("0201004", 28));
				item.Add(NewItem("0202011", 15));
				item.Add(NewItem("0202012", 2));
				item.Add(NewItem("0510015", 150));
				item.Add(NewItem("0511001", 200));
				item.Add(NewItem("0511002", 100));
				item.Add(NewItem("0503006", 177));
				item.Add(NewItem("0551029", 177));
				item.Add(NewItem("0551002", 1000));
				//--------------
				
				data.Add("item", item);
			}
			
			data.Add("res",0);
			data.Add("step", 1);
			data.Add("size", 0);
			LoginC2S.Send(m_TokenRecord, m_AcccountRecord, data);
			data.Clear();
			
			//Equip
			{
				ArrayList equip=new ArrayList();
				
				CSDatabase.InventoryDatabase l_InventoryDatabase = CSDatabase.instance.GetInventoryTable();
				foreach (KeyValuePair<CSDatabase.InventoryType, CSDatabase.InventoryTable> data1 in l_InventoryDatabase)
				{
					foreach (KeyValuePair<string, CSDatabase.InventoryInfo> data2 in data1.Value)
					{
						// Equipment with this id is left out; every other inventory and logistics
						// entry is built through NewEquip.
						if (data2.Value.m_id.Equals("0103052"))
						{
							continue;
						}
						equip.Add(NewEquip(data2.Value.m_id));
					}
				}
				
				CSDatabase.LogisticsDatabase l_LogisticsDatabase = CSDatabase.instance.GetLogisticsTable();
				foreach (KeyValuePair<CSDatabase.LogisticsType, CSDatabase.LogisticsTable> data1 in l_LogisticsDatabase)
				{
					foreach (KeyValuePair<string, CSDatabase.LogisticsInfo> data2 in data1.Value)
					{
						equip.Add(NewEquip(data2.Value.m_id));
					}
				}
				
				// The final step 0 packet is built inline, and the table is not cleared after it.
				data.Add("res",0);
				data.Add("step", 0);
				data.Add("size", 0);
				data.Add("equip", equip);
				LoginC2S.Send(m_TokenRecord, m_AcccountRecord, data);
			}
		}
		else
		{
			LoginC2S.Send(m_TokenRecord, m_AcccountRecord, null);
		}
	}

	/// <summary>
	/// 1005 opens nickname entry, and 1002 or 1008 returns with a localized message. 1014 refreshes
	/// the token and resends the login with the same new-player flag only when the refresh returns
	/// 0. Any other non-zero code returns with the raw code, so only 0 continues.
	/// </summary>
	private void OnLoginRespond(int error, CSRespondData.LoginResult result)
    {
		switch (error)
		{
			case 1005://Nickname
				{
					ShowNicknamePanel();
				}
				break;
			case 1002://伺服器被封鎖禁止登入
				BackLoginOnError(Localization.Get("Login_1002"));
				break;
			case 1008://伺服器維護中
                BackLoginOnError(Localization.Get("Login_1008"));
                break;
			case 1014:
				CSLoginHttps.s_instance.RefreshToken((int res) =>
				{
					if (res == 0)
					{
						SendLogin(m_IsNewPlayer);
					}
					else
					{
						BackLoginOnError(Localization.Get("Login_1014"));
					}
				});
                break;
			default:
				BackLoginOnError("Login Error Code[" + error + "]");
				break;
			case 0://Login Successful
				{
					// The login result is stored before the other roles are requested; the offline
					// form of that request carries res 0 and an empty list.
					CSDataCenter.s_instance.SetDataWithLoginResult(result);

					if (!CSNetworkManager.s_NowNetwork.m_Connection)
					{
						Hashtable data = new Hashtable();
						data.Add("res",0);
						data.Add("list", new ArrayList());
						GetOtherRolesC2S.Send(data);
					}
					else
					{
						GetOtherRolesC2S.Send(null);
					}
				}
				break;
		}
    }

    /// <summary>
    /// Second response of the login chain. 1005 again opens nickname entry, while 1002, 1003 and
    /// 1015 use messages keyed as "GetOtherRoles_" plus the code. Any other non-zero code shows the
    /// raw code.
    /// </summary>
    private void OnGetNonUsingRoleResponse(int error, List<CSRespondData.Role> roles)
    {
        if (error != 0)
        {
            if (error == 1005)
            {
                ShowNicknamePanel();
            }
            else if (error == 1002 || error == 1003 || error == 1015)
            {
                BackLoginOnError(Localization.Get("GetOtherRoles_" + error));
            }
            else
            {
                BackLoginOnError("錯誤代碼[" + error + "]");
            }
            return;
        }

        // Each role is added both as a full role record and as a rid-to-level entry in m_ownRoles.
        for (int i = 0; i < roles.Count; i++)
        {
            CSDataCenter.s_instance.NewRole(new PacketRoleInfo(roles[i]));
            CSDataCenter.m_PKHallRoad.m_ownRoles.Add(roles[i].rid, roles[i].lv);
        }
        OnLoginSuccessful();
    }

	public void OnLoginSuccessful()
	{
		// Analytics start only when a CSTalkingData instance exists.
		if (CSTalkingData.s_instance!=null)
		{
			CSTalkingData.s_instance.Begin();
			CSTalkingData.s_instance.SetAccount();
		}
		
		CSDataCenter.s_instance.CheckRoleInteractiveSpeacilDay();
		CSMessageWaitServer.s_instance.SetVisible(false);
		CSInterfaceBattleLoading.s_instance.SetText(Localization.Get("LoadingPlayerData"));
		// Hands off to the lobby through the player-loading UI, which shows the loading text set
		// just before this call.
		CSUIsManager.s_LoadMainUI("InterfaceLoadingPlayer","InterfaceLobby");
	}


	public void MainBgAnimation()
	{
		if (m_IsPlayAnimation)
		{
			return;
		}
		// This retries every half second until the bone animation finishes its own setup. The play
		// flag stays false during retries, so the guard above does not block them.
		if (!m_MainBgAnimation.m_IsInitFinish)
		{
			Invoke("MainBgAnimation",0.5f);
			return;
		}
		m_IsPlayAnimation=true;
		float delay=1.5f;

		if (m_MainBgAnimation!=null && m_MainBgAnimation.GetComponent<Animation>()!=null && m_MainBgAnimation.GetComponent<Animation>().GetClip("title")!=null)
		{
			// The button delay comes from the "title" clip, so a length of 60 gives 60 / 30 - 0.5
			// = 1.5. Without that clip, the default of 1.5 seconds is used.
			delay=m_MainBgAnimation.GetComponent<Animation>().GetClip("title").length/30.0f-0.5f;
		}
		m_MainBgAnimation.PlayTakeTurn();
		Invoke("MainBgAnimationEnd",delay);
	}
	
	private void MainBgAnimationEnd()
	{
		SetSignInCollider(true);
	}

	//點進遊戲
	public void SetSignInCollider(bool active)
	{
		// Shows or hides the whole sign-in button object, not only its collider.
		m_Btn_Login.SetActive(active);
	}

	public void ClickOther()
	{
		ChangeLoginPanel(CSLoginPanelType.Login);
	}
	
	private Hashtable NewEquip(string id)
	{
		Hashtable equip = new Hashtable();
		
		ArrayList attr_random = new ArrayList();
		// Six empty strings fill the equipment's "slot" list.
		for (int i=0;i<6;i++)
		{
			attr_random.Add(string.Empty);
		}
		
		equip.Add("id", id);
		equip.Add("quality", 1);
		// The level comes from the inventory entry's initial level, or is 1 when the id is not in
		// the inventory table.
		CSDatabase.InventoryInfo l_InventoryInfo=CSDatabase.instance.GetInventoryInfoById(id);
		if (l_InventoryInfo!=null)
		{
			equip.Add("lv",l_InventoryInfo.m_initLv);
		}
		else
		{
			equip.Add("lv",1);
		}

		equip.Add("slot", attr_random);
		equip.Add("prop", new Hashtable());
		
		return equip;
	}
	
	/// <summary>
	/// Builds a level-1 skill entry in the same Hashtable form as the other packet builders.
	/// </summary>
	private Hashtable NewSkill(string id)
	{
		Hashtable skill = new Hashtable();
		
		skill.Add("id", id);
		skill.Add("lv", 1);
		
		return skill;
	}
	
	private Hashtable NewItem(string id, int amount)
	{
		Hashtable item = new Hashtable();
		
		item.Add("id", id);
		item.Add("amount", amount);
		
		return item;
	}

	/// <summary>
	/// Holds the SDK login type; onLoginSDKResult overwrites it from CSSDK before reading it.
	/// </summary>
	private int m_LoginType=99999;
	private void LoginSDK()
	{
		CSSDK.s_instance.Login(onLoginSDKResult);
	}
	
	public void onLoginSDKResult(string SID)
	{
		m_LoginType=CSSDK.s_instance.GetLoginType();
		if (!string.IsNullOrEmpty(SID))
		{
			// The account is the login type, an underscore and the SDK id, and the password
			// depends only on the type. For example, type 3 with id "abc" gives "3_abc" and
			// "Angel_3". A null or empty id resets the screen instead.
			string l_Account=m_LoginType+"_"+SID;
			string l_Password=("Angel_"+m_LoginType);
			
			LoginSDK(l_Account,l_Password,m_LoginType);
		}
		else
		{
			Init();
		}
	}

	/// <summary>
	/// All three login entry points record the type and pass ShowNews as the completion callback.
	/// They differ only in which CSLoginHttps.OnConditions overload they call.
	/// </summary>
	public void Login(string url, string account, string password, int loginType)
	{
		m_TypeRecord=loginType;
		CSLoginHttps.s_instance.OnConditions(url, account, password, loginType, ShowNews);
	}
	
	public void Login(string Account,string Password,int Type, string Double)
	{
		m_TypeRecord=Type;
		CSLoginHttps.s_instance.OnConditions(Account, Password, Type, Double, ShowNews);
	}

	public void LoginSDK(string Account,string Password,int Type)
	{
		m_TypeRecord =Type;
		// SDK logins pass a fixed string as the fourth argument.
		CSLoginHttps.s_instance.OnConditions(Account, Password, Type, "DoubleDoubleCheck", ShowNews);
	}

	
	//---帳號介面---
	public void ShowAccountPanel()
	{
		m_LoginPanel.gameObject.SetActive(true);
		
		// With no stored accounts, the first-time panel opens. Otherwise the current account
		// decides: type 0 opens Second_Binding, any other type opens Second_NoBinding, and a
		// missing account falls back to First.
		m_AccountContainer = CSDataManager.s_instance.GetAllAccount();
		if (m_AccountContainer.Count==0)
		{
			ChangeLoginPanel(CSLoginPanelType.First);
		}
		else
		{
			CSAccount l_Account=CSDataManager.s_instance.GetAccount(CSDataManager.s_instance.GetCurrentAccount());
			if (l_Account!=null)
			{
				switch (l_Account.m_Type)
				{
					case 0:
					{
						ChangeLoginPanel(CSLoginPanelType.Second_Binding);
					}break;
					default:
					{
						ChangeLoginPanel(CSLoginPanelType.Second_NoBinding);
					}break;
				}
			}
			else
			{
				ChangeLoginPanel(CSLoginPanelType.First);
			}

		}
	}
	
	public void OnAccountContainer(GameObject AccountContainer=null,UILabel Account=null,UISprite ClickIcon=null,BoxCollider Box=null,UISprite BG=null)
	{
		// Toggles the account drop-down. Opening needs a container, so calling while it is open,
		// or calling without a container, takes the closing branch.
		if (!m_AccountContainerDisplay && AccountContainer!=null)
		{
			m_ClickIcon=ClickIcon;
			// A y scale of -1 flips the arrow icon while the list is open; closing restores
			// Vector3.one.
			m_ClickIcon.transform.localScale = new Vector3(1,-1,1);
			m_Box=Box;
			m_BG=BG;

			m_AccountContainer = CSDataManager.s_instance.GetAllAccount();
			m_AccountElement = new GameObject[m_AccountContainer.Count];
			int n=0;
			foreach (CSAccount data in m_AccountContainer)
			{
				m_AccountElement[n] = (GameObject)GameObject.Instantiate(m_Perfab_AccountElement, Vector3.zero, Quaternion.identity);
				m_AccountElement[n].transform.parent = AccountContainer.transform;
				// Rows stack downward from the container; with the default spacing, the first row
				// sits at -50 and the second at -100.
				m_AccountElement[n].transform.localPosition = Vector3.zero  + new Vector3(0,-(n+1) * m_ElementSpacing,0);
				m_AccountElement[n].transform.localScale = Vector3.one;
				CSAccountElement accoutElement=m_AccountElement[n].GetComponentInChildren<CSAccountElement>();
				accoutElement.SetData(data);
				n++;
			}
			
			m_AccountContainerDisplay=true;
			m_InitBGHeight=m_BG.height;
			// The background grows by one spacing per row, so three accounts add 150; the old
			// height is saved so closing can restore it.
			m_BG.height+=n*m_ElementSpacing;
		}
		else
		{
			m_BG.height=m_InitBGHeight;
			
			if (m_ClickIcon!=null)
			{
				m_ClickIcon.transform.localScale = Vector3.one;
			}
			
			if (m_Box!=null)
			{
				m_Box.enabled=false;
			}
			
			foreach(GameObject data in m_AccountElement)
			{
				Destroy(data.gameObject);
			}
			
			m_AccountContainerDisplay=false;
		}
	}

	// 設定登入畫面
	public void ChangeLoginPanel(CSLoginPanelType Type)
	{
		// The previous type is saved before the new one is set, so lastLoginPanelType holds the
		// type shown before this call.
		lastLoginPanelType = loginPanelType;
		loginPanelType = Type;
		
		// Passing a type that no panel carries hides every panel.
		foreach (CSLoginPanel_Base data in m_LoginPanelList)
		{
			if (data.m_Type == Type)
			{
				data.gameObject.SetActive(true);
				data.Show();
			}
			else
			{
				data.gameObject.SetActive(false);
			}
		}
	}
	
	public bool CheckAccountOK(string Account,string Password,int Type)
	{
		// Fails when no server entry exists for CSNetworkManager.serverId, showing a connection
		// message and resetting the screen. On success, the account is stored with the current
		// network's id and all login panels are hidden.
		CSServerList serverData =CSDataCenter.s_instance.GetServerListByID(CSNetworkManager.serverId);
		
		if (serverData==null)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Mes_ConnectServerFailed"));
			CSMessageWaitServer.s_instance.SetVisible(false);
			Init();
			return false;
		}

		CSDataManager.s_instance.SetAccount(Account, Password, Type, CSNetworkManager.s_NowNetwork.m_ID);
		ChangeLoginPanel(CSLoginPanelType.None);
		CSMessageWaitServer.s_instance.SetVisible(false);
		
		return true;
	}
	//輸入暱稱
	public void ShowNicknamePanel()
	{
		// Marks the player as new so the next SendLogin sends the short new-player packet, then
		// clears the overlays and shows the nickname panel.
		SetNewPlayer();
		CSMessageWaitServer.s_instance.SetVisible(false);
		CSInterfaceBattleLoading.s_instance.SetVisible(false,null,false);
		m_NickNamePanel.gameObject.SetActive(true);
	}

	public void SetNewPlayer()
	{
		m_IsNewPlayer=true;
	}



	//目前伺服器狀態
	public void SetNowNetworkData(CSNetwork _network)
	{
		//伺服器清單
		List<CSNetwork> nowNetworkList = CSDatabase.instance.GetNetworkList(false);
		
		//顯示伺服器按鈕
		bool IsShow=true;
		// The server-select button appears only when there are at least two servers; a null list
		// also hides it.
		if (nowNetworkList ==null)
		{
			IsShow= false;
		}
		else
		{
			if (nowNetworkList.Count<2)
			{
				IsShow= false;
			}
		}
		m_Btn_NowNetwork.gameObject.SetActive(IsShow);
		
		//伺服器名稱
		m_NowNetwork_Name.text=_network.m_Name;
		
		//伺服器編號
		if (_network.m_ID<=9)
		{
			// An id up to 9 uses one sprite named "UI_FText_Hit" plus the id, such as
			// "UI_FText_Hit7", and sets the multi-digit sprites to 0 with the "UI00_NumT2_"
			// prefix. A larger id such as 12 hides that sprite and draws all digits through
			// SetNumber.
			m_NowNetwork_ID1.gameObject.SetActive(true);
			
			m_NowNetwork_ID1.spriteName="UI_FText_Hit"+_network.m_ID;
			m_NowNetwork_ID1.MakePixelPerfect();
			
			CSCommonFunctionScript.SetNumber(m_NowNetwork_ID2,0,"UI00_NumT2_",false);
		}
		else
		{
			m_NowNetwork_ID1.gameObject.SetActive(false);
			CSCommonFunctionScript.SetNumber(m_NowNetwork_ID2,_network.m_ID,"UI_FText_Hit",true);
		}
	}
	
	//目前伺服器狀態 - 多按鈕
	public void ShowServerPanel()
	{
		//伺服器清單
		List<CSNetwork> l_NetworkList = CSDatabase.instance.GetNetworkList(false);
		// A null list opens nothing. Unlike SetNowNetworkData, a list with only one server still
		// opens the panel.
		if (l_NetworkList==null)
		{
			Debug.Log("no server list");
			return;
		}

		m_ServerPanel.gameObject.SetActive(true);
		m_ServerPanel.Init();
	}
	
	public void ClickHidePanel(GameObject panel)
	{
		// Hides whichever object the caller passes in.
		panel.SetActive(false);
	}
}
