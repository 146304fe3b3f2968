/*
 * Builds the settings screen. On Start it fills the labels with team and role level, experience
 * and player ID from the shared data center. It matches each pair of on/off indicator objects to
 * the push-notification and story flags, and shows or hides feature buttons according to
 * scene-manager switches. Click handlers flip those indicator pairs together with the matching
 * flag, pass slider values to the audio manager, and open the exchange, binding, invite, favorite
 * and language sub-panels. Closing the binding panel calls back into UpdateBindingButton. Clearing
 * data and changing language both end by covering the screen with a restart message.
 */
using UnityEngine;

/// <summary>
/// 設定 => 控制按鈕開否
/// 20131111
/// </summary>
public class CSInterfaceSetting : MonoBehaviour 
{

	public GameObject FM_; // 幫CSDebug用

	/// <summary>
	/// Panel that ClickClose animates out before CloseFinish destroys this object.
	/// </summary>
	[SerializeField] private UIPanel m_Panel;						        // 面版容器
	[SerializeField] private UISprite m_RoleIcon;									// 主角ICON
	[SerializeField] private UILabel m_HallRoadName;						// 主角名字
	[SerializeField] private UILabel m_HallRoadLv;							// 戰隊等級
	[SerializeField] private UILabel m_HallRoadLvMax;						// 戰隊等級(Max)
	[SerializeField] private UILabel m_HallRoadExp;						// 戰隊經驗值
	[SerializeField] private UILabel m_RoleLv;						// 主角等級
	[SerializeField] private UILabel m_RoleLvMax;								// 主角等級(Max)
	[SerializeField] private UILabel m_RoleExp;						// 主角經驗值
	[SerializeField] private UILabel m_Account;                     // 玩家ID
	/// <summary>
	/// Each of these arrays holds a pair: index 0 is shown while the setting is on and index 1
	/// while it is off. Start activates exactly one of them, and each click flips both.
	/// </summary>
	[SerializeField] private GameObject[] m_GetAP;					// 體力Get推播通知
	[SerializeField] private GameObject[] m_RefreshStore;					// 重新整理推播通知
	[SerializeField] private GameObject[] m_FullAP;                 // 體力滿推播通知
	[SerializeField] private GameObject[] m_FullSkillPoint;         // 技能點滿推播通知
	[SerializeField] private GameObject[]m_ShowStory;	    //戰鬥劇情
	[SerializeField] private UIButton m_RoleButton;               // 更改使用圖片 
	
	/////////////////////////////////////////////////////
	// 與遊戲外輸出串聯                                //
	/////////////////////////////////////////////////////
	[SerializeField] private GameObject m_ExchangeButton;           // 兌換序號 
	[SerializeField] private CSInterfaceSettingExchange m_SettingExchange;	// 兌換序號區塊
	
	/////////////////////////////////////////////////////
	// 這個遊戲內修改button                             //
	/////////////////////////////////////////////////////
	[SerializeField] private GameObject m_LogOutButton;             // 登出按鈕
	[SerializeField] private UILabel m_Version;                     // 版本號碼
	[SerializeField] private GameObject m_BindingButton;            // 帳號綁定
	[SerializeField] private CSInterfaceSettingBinding m_SettingBinding;	// 帳號綁定區塊
	[SerializeField] private GameObject m_LanguageButton;           // 語言按鈕
	[SerializeField] private UIPanel m_LanguageObject;              // 語言選單
	[SerializeField] private GameObject m_InviteButton;             // 邀請好夥伴
	[SerializeField] private CSInterfaceSettingInvite m_SettingInvite;
	/////////////////////////////////////////////////////////
	// 臨時做的額外功能
	/////////////////////////////////////////////////////////
	[SerializeField] private GameObject m_AmountCenter;			//唯一報表中心
	[SerializeField] private GameObject m_CustomerService;			//客戶滿意度調查
	[SerializeField] private GameObject m_BBS;				//購物區
	
	/////////////////////////////////////////////////////
	// 收藏                                            //
	/////////////////////////////////////////////////////
	[SerializeField] private GameObject m_FavoriteButton;           // 收藏按鈕
	
	/////////////////////////////////////////////////////
	// 調整音量功能                                    //
	/////////////////////////////////////////////////////
	[SerializeField] private GameObject m_ClearInfo;
	/// <summary>
	/// Each control is set up in Start with the current volume and a callback that passes every
	/// changed value to the matching Update method, which sets the audio manager's volume.
	/// </summary>
	[SerializeField] private CSValueControl m_ControlMusic;         // 調整背景音樂
	[SerializeField] private CSValueControl m_ControlSound;         // 調整音效
	[SerializeField] private CSValueControl m_ControlRoleAudio;     // 調整人聲聲音大小
	
	[SerializeField] private GameObject m_ClearObject;
	
	/// <summary>
	/// EX
	/// </summary>
	public GameObject ExButton;
	
	// 更新UI
	private void Update()
	{
		
	}

	// 開始
	private void Start()
	{
		// The language menu and the invite panel start hidden; ClickLanguage and ClickInvite
		// reveal them.
		m_LanguageObject.gameObject.SetActive(false);
		m_SettingInvite.gameObject.SetActive(false);

		m_FavoriteButton.gameObject.SetActive(CSFavoriteManager.s_CheckShow);
		m_LanguageButton.SetActive(CSSceneManager.s_instance.m_IsSelectLanguage);

		m_ControlMusic.Init(CSAudioManager.m_AudioManager.GetMusic(), (value) => {
			UpdateMusic(value);
		});
	
		m_ControlSound.Init(CSAudioManager.m_AudioManager.GetSound(), (value) => {

			UpdateSound(value);
		});

		m_ControlRoleAudio.Init(CSAudioManager.m_AudioManager.GetRoleAudio(), (value) => {

			UpdateRoleAudio(value);
		});
		
		int CheckNetworkLength = CSDatabase.instance.GetNetworkList(false).Count;
		m_LogOutButton.SetActive(true);

		// 版本號碼
		if (m_Version != null) 
		{
			m_Version.text = CSCommonFunctionScript.GetVersion(false);
		}
		
		// 主角ICON
		m_RoleIcon.spriteName = "head_" + CSDataCenter.s_instance.GetNowRole();
		// The same sprite name is used for the icon and for the button's normal sprite, so the
		// button also shows the current role's head.
		m_RoleButton.normalSprite = "head_" + CSDataCenter.s_instance.GetNowRole();
		// 主角名稱
		m_HallRoadName.text = CSDataCenter.m_PKHallRoad.Name;
		string Color = string.Empty;
		string Color2 = string.Empty;
		// 戰隊等級
		m_HallRoadLv.text = Color + Localization.Get("Setting_HallRoadLv") + Color2 + CSDataCenter.m_PKHallRoad.LV.ToString() + "[-]";
		m_HallRoadLvMax.text = Color + Localization.Get("Setting_Limits") + Color2 + "[-]";
		// The number after the slash is looked up for the current level, e.g. Exp 40 at a level
		// whose table value is 100 shows 40/100; BaseExp is reused for the role lines below.
		int BaseExp = CSDatabase.instance.GetHallroadExp(CSDataCenter.m_PKHallRoad.LV);
		m_HallRoadExp.text = Color + Localization.Get("Setting_HallRoadExp") + Color2 + CSDataCenter.m_PKHallRoad.Exp.ToString() + "/" + BaseExp;
		
		// 角色等級
		m_RoleLv.text = Color + Localization.Get("Setting_HallRoleLv") + Color2 + CSDataCenter.m_PKRoleInfo.LV.ToString();
		// The role level cap shown here is the team level, not the role's own level.
		m_RoleLvMax.text = Color + Localization.Get("Setting_Limits") + Color2 + CSDataCenter.m_PKHallRoad.LV.ToString();
		BaseExp = CSDatabase.instance.GetRoleExp(CSDataCenter.m_PKRoleInfo.LV);
		m_RoleExp.text = Color + Localization.Get("Setting_HallRoleExp") + Color2 + CSDataCenter.m_PKRoleInfo.Exp.ToString() + "/" + BaseExp;

		
		// 玩家ID
		string[] SplitUID = CSDataCenter.m_PKRoleInfo.UID.Split(new string[] {"_"}, System.StringSplitOptions.None);
		string UserID;
		if (SplitUID.Length == 1) 
		{
			UserID = SplitUID[0];
		}
		else
		{
			UserID = SplitUID[1];
		}
		
		// These three extra buttons are hidden on every Start.
		m_AmountCenter.SetActive(false);
		m_CustomerService.SetActive(false);
		m_BBS.SetActive(false);
		m_Account.text = Color + Localization.Get("Setting_Account")  + "[-]" + Color2 + UserID  + "[-]";
		
		// 保存玩家ID
		PlayerPrefs.SetString("userid" , UserID);
		
		// 檢查體力Get推播開關
		m_GetAP[0].SetActive(CSClientPushNotificationManagerScript.Instance.m_IsNotifyGetAP);
		m_GetAP[1].SetActive(!CSClientPushNotificationManagerScript.Instance.m_IsNotifyGetAP);	
		//重新整理推播開關
		m_RefreshStore[0].SetActive(CSClientPushNotificationManagerScript.Instance.m_IsNotifyStoreRefresh);
		m_RefreshStore[1].SetActive(!CSClientPushNotificationManagerScript.Instance.m_IsNotifyStoreRefresh);	
		//體力滿推播開關
		m_FullAP[0].SetActive(CSClientPushNotificationManagerScript.Instance.m_IsNotifyActFull);
		m_FullAP[1].SetActive(!CSClientPushNotificationManagerScript.Instance.m_IsNotifyActFull);		
		// 技能點滿推播開關
		m_FullSkillPoint[0].SetActive(CSClientPushNotificationManagerScript.Instance.m_IsNotifyTrainPointFull);
		m_FullSkillPoint[1].SetActive(!CSClientPushNotificationManagerScript.Instance.m_IsNotifyTrainPointFull);

		//劇情開關
		if (CSDataManager.s_instance.GetShowStory())
		{
			m_ShowStory[0].SetActive(true);
			m_ShowStory[1].SetActive(false);
		}
		else
		{
			m_ShowStory[0].SetActive(false);
			m_ShowStory[1].SetActive(true);
		}
		#region 檢查功能啟用項目
		// 兌換序號按鈕開關
		m_ExchangeButton.SetActive(CSSceneManager.s_instance.m_IsExchange);
		//邀請好夥伴按鈕
		m_InviteButton.SetActive(CSSceneManager.s_instance.m_IsExchange);

		if (m_ClearObject != null)
		{
			m_ClearObject.SetActive(CSSceneManager.s_instance.m_IsExchange);
		}

		/////////////////////////////////////////////////
		// AI
		/////////////////////////////////////////////////
		if (CSSceneManager.s_instance.m_IsExchange && CSDatabase.instance.GetLockResult(CSDatabase.LockType.BattleAI, false))
		{
				m_ExchangeButton.SetActive(true);
				m_InviteButton.SetActive(false);                
		}
		/////////////////////////////////////////////////

		m_ExchangeButton.SetActive(CSSceneManager.s_instance.m_IsExchange);
		#endregion
		// 檢查身分	
		UpdateBindingButton();
		// Both sub-panels are hidden last. At this point the binding panel has no close callback
		// stored, so its Hide does not call UpdateBindingButton here.
		m_SettingExchange.Hide();
		m_SettingBinding.Hide();
	}

	private void UpdateBindingButton()
	{
		// The bind button is shown only while the current account type is 0; any other type hides
		// it.
		if (CSDataManager.s_instance.GetCurrentType() == 0)
		{
			// 綁定按鈕
			m_BindingButton.SetActive(true);
		}
		else
		{
			m_BindingButton.SetActive(false);
		}
	}

	// 客服
	public void ClickCustomerService()
	{
	}


	// 購物區
	public void ClickBBS()
	{
	}


	// 唯一報表中心
	public void ClickAmountCenter()
	{
	}


	// 邀請好夥伴

	public void ClickInvite()
	{
		m_SettingInvite.Show();
	}

	// 清除快取
	public void ClickClearData()
	{
		// Asks for confirmation first; ClickClearDataOK runs only as the dialog's callback.
		CSMessageChoose.s_instance.OnMessageDisplay(Localization.Get("ClearDataMessage"), ClickClearDataOK);
	}


	/// <summary>
	/// Clears the download cache, the stored role audio and the saved bundle versions, then covers
	/// the screen with an unclickable restart message instead of returning to play.
	/// </summary>
	private void ClickClearDataOK ()
	{
		// 清除Cache
		Caching.CleanCache();

		//清除AudioData
		CSRoleAudio.s_instance.ClearRoleAudioData();
		
		//清除AB版號暫存
		AssetLoader.instance.ClearBundleVersion();
		

		// 請遊戲重啟
		CSUIsManager.BalckAndCanNotClick(Localization.Get("RestartGame"));

	}

	// 音量調整
	public void UpdateMusic(int Value)
	{
		CSAudioManager.m_AudioManager.SetMusicVolume(Value);
	}
	
	// 音效調整
	public void UpdateSound(int Value)
	{
		CSAudioManager.m_AudioManager.SetSoundVolume(Value);
	}
	
	// 人聲調整
	public void UpdateRoleAudio(int Value)
	{
		CSAudioManager.m_AudioManager.SetRoleAudioVolume(Value);
	}

	// 登出
	public void ClickLogout()
	{
    DoLogout();
	}

  private void DoLogout()
  {
        // Switches to the scene named "Null" first, and resets the game only in that load's
        // completion callback.
        CSUIsManager.s_LoadScene("Null", () => 
        {
            CSSceneManager.s_instance.ResetGame(false, true, "ClickLogout !!!!!!!!!", 1);
        });
  }

	// 兌換序號
	public void ClickExchasnge()
	{
		m_SettingExchange.Show();
	}


	// 帳號綁定
	public void ClickAccmountBinding()
	{
		// Passes ClickAccmountBindingCB, so that closing the binding panel, whether through return
		// or after a bind result, refreshes the bind button.
		m_SettingBinding.Show(ClickAccmountBindingCB);
	}


	private void ClickAccmountBindingCB()
	{
		UpdateBindingButton();
	}
		
	//劇情顯示設定
	public void ClickShowStory()
	{
		
		// Flips the visible pair first, then saves the opposite of the stored setting: 0 when it
		// was on, 1 when it was off.
		m_ShowStory[0].SetActive(!m_ShowStory[0].activeSelf);
		m_ShowStory[1].SetActive(!m_ShowStory[1].activeSelf);
		
		if (CSDataManager.s_instance.GetShowStory())
		{
			CSDataManager.s_instance.SaveShowStory(0);
		}
		else
		{
			CSDataManager.s_instance.SaveShowStory(1);
		}
		
		
	}

	// 體力Get提醒設定
	public void ClickGetAP()
	{
		// The indicator pair and the manager flag are switched in the same click, which keeps them
		// matched as Start set them up.
		m_GetAP[0].SetActive(!m_GetAP[0].activeSelf);
		m_GetAP[1].SetActive(!m_GetAP[1].activeSelf);	
		CSClientPushNotificationManagerScript.Instance.SwitchGetAPNotificationFlag();
		
	}
	
	// 體力最大值推播開關
	public void ClicFullAP()
	{
		m_FullAP[0].SetActive(!m_FullAP[0].activeSelf);
		m_FullAP[1].SetActive(!m_FullAP[1].activeSelf);	
		CSClientPushNotificationManagerScript.Instance.SwitchActNotificationFlag();
		
	}

	// 技能點滿推播開關
	public void ClickFullSkillPoint()
	{
		m_FullSkillPoint[0].SetActive(!m_FullSkillPoint[0].activeSelf);
		m_FullSkillPoint[1].SetActive(!m_FullSkillPoint[1].activeSelf);	
		CSClientPushNotificationManagerScript.Instance.SwitchTrainPointNotificationFlag();
		
	}

	// 重新整理推播開關
	public void ClickRefreshStore()
	{
		m_RefreshStore[0].SetActive(!m_RefreshStore[0].activeSelf);
		m_RefreshStore[1].SetActive(!m_RefreshStore[1].activeSelf);	
		CSClientPushNotificationManagerScript.Instance.SwitchStoreRefreshNotificationFlag();
		
	}

	// 關閉
	public void ClickClose()
	{
    // The closing effect runs first; CloseFinish is its completion callback.
    CSUIsManager.s_PanelEffect(m_Panel, false, CloseFinish, true);
	}

	// 關閉UI
	public void CloseFinish()
	{
    // Unity's Destroy takes effect at the end of the frame, so the object still exists for the
    // child-list call that follows.
    Destroy(this.gameObject);
		CSUIsManager.s_SetChildList(this.gameObject, false);
	}
	
	// 角色Icon
	public void ClickRoleIcon()
	{
		// 換角色功能在有鎖的情況下
		bool BoolLcok = CSDatabase.instance.GetLockResult(CSDatabase.LockType.ChangeRole, true);
		// While the change-role lock is in effect, the click does nothing.
		if (BoolLcok)
		{
			return;
		}
		
		CSInterfaceBattleLoading.s_instance.SetVisible(true);
		string NowScenes = string.Empty;
		// The current main panel's name is passed as the return target. If that panel is already
		// the character screen, an empty name is passed instead.
		if (CSUIsManager.s_MainPanel.name != "InterfaceCharacter") 
		{
			NowScenes = CSUIsManager.s_MainPanel.name;
		}
		
		CSUIsManager.s_LoadScene_NextUI("Hallroad", "InterfaceCharacter", NowScenes, () => 
		{ 
					// Runs after the Hallroad scene loads. It resets the player animator and the
					// equip lighting and sets the basic info bar, each only if its instance
					// exists.
					if (CSCharManager.instance != null)
					{
			  CSCharManager.instance.ChangePlayerAnimatorController(0);
						CSCharManager.instance.SetRoleLightActive(ROLE_LIGHT.EQUIP);
					}
					
					// 設定成再開的時候無任何功能
					if (CSInterfaceBasicInfo.s_instance != null) 
					{
							CSInterfaceBasicInfo.s_instance.OnBasicDisplay(BASICINFO.ALL_RETURN);
					}
			});
			
		// This panel closes and the map target is cleared right away, without waiting for the
		// scene load.
		ClickClose();
		// 清除迷宮已設定的目標
		CSInterfaceMapGeneral.ClearTarget();
	}
	
	// 收藏
	public void ClickFavorite()
	{
		CSFavoriteManager.s_instance.Show();
	}
	
	// 語言設定
	public void ClickLanguage()
	{
		m_LanguageObject.gameObject.SetActive(true);

		CSUIsManager.s_PanelEffect(m_LanguageObject, true);
	}

	/// <summary>
	/// Choosing the language already in use only closes the menu. Otherwise the choice is saved as
	/// its enum's integer value and the screen is covered with a restart message instead of
	/// switching live.
	/// </summary>
	public void SetLanguage(CSSceneManager.CSLanguage Language)
	{
		// 關閉語言選單
		m_LanguageObject.gameObject.SetActive(false);

		if (Language == CSSceneManager.s_instance.m_Language)
		{
			return;
		}

		/////////////////////////
		// 紀錄語系
		/////////////////////////
		PlayerPrefs.SetInt("GameLanguage", (int)Language);

        PlayerPrefs.Save();

		// 請遊戲重啟
		CSUIsManager.BalckAndCanNotClick(Localization.Get("RestartGame"));
	}

	// 不好意思 , 請重新啟動囉~
	void ClickReset()
	{
		CSGameApplication.s_instance.ExitGame();
	}

	/// <summary>
	/// Menu button handlers; each passes one fixed language to SetLanguage.
	/// </summary>
	public void SelectEn()
	{
		SetLanguage(CSSceneManager.CSLanguage.English);
	}
	
	public void SelectCht()
	{
		SetLanguage(CSSceneManager.CSLanguage.TraditionalChinese);
	}

	// 簡體中文
	public void SelectChs()
	{
		SetLanguage(CSSceneManager.CSLanguage.SimpleChinese);
	}

}
