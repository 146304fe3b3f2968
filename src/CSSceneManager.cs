/*
 * Keeps one scene manager alive across scene loads. At startup it sets up the language, screen
 * options and UI height. While running, it writes flags to PlayerPrefs and shows or hides prompt
 * objects based on date and version checks. Start opens the message panel, whose callback loads
 * the logo interface. ResetGame stores its flags, shows the loading panel and runs DestroyGame
 * after 0.2 seconds; DestroyGame resets the data singletons and loads the login interface.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;

public class CSSceneManager : MonoBehaviour
{
	public string GooglePlayURL;
	public string iTuneStoreURL;
	/// <summary>
	/// bb holds the stored update version split on '.', and bb2 holds m_Version split the same way;
	/// Update compares them part by part.
	/// </summary>
	public string[] bb;
	public string[] bb2;
	
	/// <summary>
	/// tmr is the current time of day split on ':', and tmr0 and tmrend are the stored start and
	/// end times split the same way; only index 0, the hour, is ever parsed.
	/// </summary>
	public string[] tmr;
	public string[] tmrend;
	public string[] tmr0;
	
	public GameObject CheckModInterface;
	public GameObject CheckUpdateInterface;
	public GameObject CheckUpdateInterfaceiOS;
	public GameObject CheckAutoSMS;

    /// <summary>
    /// This flag is static, so it outlives scene loads. It stays false until the first manager
    /// calls DontDestroyOnLoad; any manager that wakes while it is true destroys its own
    /// GameObject.
    /// </summary>
    public static bool m_EnableDontDestroy = false;

    /// <summary>
    /// variable definition
    /// </summary>
    public string m_Version = "1.0";
    public bool m_IsExchange = true;
    public bool m_IsNPC = true;
    public bool m_IsStory = true;
    public bool m_IsPVP = true;
    public bool m_IsFive = true;
    public bool m_IsChangeCoin = true;
    public string m_NewsURL = string.Empty;
    public string m_DMMURL = string.Empty;
    private List<string> m_LanguageTxt = new List<string>();
    public bool m_IsUseCommunity = true;
    public string m_DownloadApkURL = string.Empty; 
    private string m_MacAddress = string.Empty;
    private string m_PhoneInfo = string.Empty;
    public string m_LotteryEventImage = string.Empty;
    public string m_ZipDataURL = string.Empty;
    public string m_SettingFileName = string.Empty;
    public string m_PhoneDistinct = "http://cdn.example/";
	
	/// <summary>
	/// Holds the first manager. GetPhoneInfoSuccess writes through this field rather than through
	/// this.
	/// </summary>
	public static CSSceneManager s_instance;
    public LogConsole m_LogConsole;
    public UIRoot m_UIRoot;
    public bool m_LogEnable_TimeScale;

    /// <summary>
    /// is show by unity editor
    /// </summary>
    public bool m_ClearAllData, m_ShowMovie, m_ShowTutorial, m_LockSystem;

    /// <summary>
    /// is show by unity editor
    /// </summary>
    public bool m_IsHideBikini;

    /// <summary>
    /// record last time scale
    /// </summary>
    public float m_LastTimeScale;
	/// <summary>
	///SMS TIMER 
	/// </summary>
	public float smsTMr;

    /// <summary>
    /// definition of enum language
    /// </summary>
    public enum CSLanguage
    {
        TraditionalChinese = 0,
        SimpleChinese = 1,
        English = 2,
        Japan = 3,
        Korea = 4,
    }
    public CSLanguage m_Language;
    public bool m_IsSelectLanguage;

    /// <summary>
    /// is use setting file
    /// </summary>
    public bool m_UseSettingZipData;

    /// <summary>
    /// change data type
    /// </summary>
    public bool m_CheckChannelVersion;

    /// <summary>
    /// is use setting file
    /// </summary>
    public bool m_UseSetting;

    /// <summary>
    /// definition of ResourcesDataType
    /// </summary>
    public enum ResourcesDataType
    {
        Resource = 0,
        Server = 1,
        Zip = 2,
        /// <summary>
        /// ALL shares the value 0 with Resource, so the two compare equal.
        /// </summary>
        ALL = Resource,
    }
	
	/// <summary>
	/// Time1 is DateTime.Now.ToString() split on spaces, so its pieces follow the current culture's
	/// date format; Time2 and Time3 split its first and second pieces on '/' and ':'.
	/// </summary>
	public string[] Time1; 
	public string[] Time2; 	
	public string[] Time3; 	
	public bool LockSMS;
	
    public ResourcesDataType m_DataType;
    public bool m_UseAssetBoundle;
    public string m_FiveStarUrl;
    public string m_TucaoUrl;
    public string m_NetworkFileName;
    public int m_IapType;

    /// <summary>
    /// is show message
    /// </summary>
    private bool m_IsShowMessage;

    /// <summary>
    /// is connect end
    /// </summary>
    private bool m_IsConnectEnd;

    /// <summary>
    /// text
    /// </summary>
    private string m_Text;
	
	
	public string MacAddress 
	{
		get {return m_MacAddress;}
	}
	
	public string PhoneInfo
	{
		get {return m_PhoneInfo;}
	}

    [SerializeField]
    private string m_SDK_Quick = "USE_SDK;USE_SDK_Quick";

    /// <summary>
    /// when the script begin
    /// </summary>
    private void Awake()
    {
		LockSMS =false;
		// Time1[1] requires the culture's date string to have a space between the date and the
		// time.
		Time1 = DateTime.Now.ToString().Split(' '); 	
		Time2 = Time1[0].Split('/'); 	
		Time3 = Time1[1].Split(':'); 	
		
		// Update's PlayerPrefs checks run while Time.time minus smsTMr is below 3.
		smsTMr = Time.time;
		bb2 = m_Version.Split('.');
		bb = PlayerPrefs.GetString("checkupdateversion").Split('.');
		
		PlayerPrefs.SetString("ZIP",m_ZipDataURL);
		// s_instance is set only by the first copy; a later copy destroys itself below.
		if (m_EnableDontDestroy == false) s_instance = this;
        InitLanguage();

       //application
       if (m_EnableDontDestroy == false)
       {
           // Keeps this object across scene loads; setting the flag makes any later manager
           // destroy itself.
           DontDestroyOnLoad(this);
           m_EnableDontDestroy = true;
       }
       else {  Destroy(this.gameObject); }
       Screen.sleepTimeout = SleepTimeout.NeverSleep;
       Screen.autorotateToPortrait = false;
       Screen.autorotateToPortraitUpsideDown = false;

       SetLanguage();

       m_NetworkFileName = "network_info_base";

       m_IapType = -1;

       gameObject.AddComponent<CSGameApplication>();
       gameObject.AddComponent<CSReadNickname>();
       gameObject.AddComponent<CSClientPushNotificationManagerScript>();

       Debug.Log("***************************** scene size " + Screen.width + " " + Screen.height);

       // Diff is zero for an exact 4:3 screen. For example, 1024x768 gives 3072 - 3072 = 0 and
       // uses height 768, while 1136x640 gives 2560 - 3408 = -848 and uses 640. The ±3 band
       // accepts screens a few pixels off 4:3.
       int Diff = 4 * Screen.height - 3 * Screen.width;
       

       if (Diff >= -3 && Diff <= 3)
       {
           m_UIRoot.manualHeight = 768;
       }
       else
       {
           m_UIRoot.manualHeight = 640;
       }
       Debug.Log("***************************** manualHeight " + m_UIRoot.manualHeight);

		// A missing GameLanguage key marks the first play.
		if(!PlayerPrefs.HasKey("GameLanguage"))
		{
			s_IsFirstTimePlay = true;
		}
		else
		{
			s_IsFirstTimePlay = false;
		}
    }

	public static bool s_IsFirstTimePlay;


    private void Update()
    {    
		// Inside this window, sandboxoff becomes 1 when the stored sandboxversion equals m_Version
		// and 0 when it differs; nothing is written if the key is absent.
		if ((Time.time -smsTMr) <3){
			if (PlayerPrefs.HasKey("sandboxversion"))
			{
				if (m_Version.Equals(PlayerPrefs.GetString("sandboxversion")))
				{
					PlayerPrefs.SetInt("sandboxoff",1);
				}else
				{
					PlayerPrefs.SetInt("sandboxoff",0);
				}
			
			}
		
		//-------------------------SMS--------------------------//
		if(!LockSMS)
		{
			// Day, month and year are each checked against their own stored start and end keys,
			// field by field rather than as whole dates. Once the prompt is shown, LockSMS stops
			// these checks from running again.
			if (DateTime.Now.Day >= PlayerPrefs.GetInt("firstsmsday"))
			{
				if (DateTime.Now.Day <= PlayerPrefs.GetInt("firstsmsdayend"))
				{
					if (DateTime.Now.Month >= PlayerPrefs.GetInt("firstsmsmonth"))
					{
						if (DateTime.Now.Month <= PlayerPrefs.GetInt("firstsmsmonthend"))
						{
							if (DateTime.Now.Year >= PlayerPrefs.GetInt("firstsmsyear"))
							{
								if (DateTime.Now.Year <= PlayerPrefs.GetInt("firstsmsyearend"))
								{
									tmr = DateTime.Now.TimeOfDay.ToString().Split(':'); 	
									tmr0 = PlayerPrefs.GetString("firstsmstime").Split(':'); 	
									tmrend = PlayerPrefs.GetString("firstsmstimeend").Split(':'); 	
									// int.Parse throws a FormatException unless each stored time
									// begins with a whole number before its first ':'.
									PlayerPrefs.SetInt("firsthour",int.Parse(tmr0[0]));
									PlayerPrefs.SetInt("firsthourend",int.Parse(tmrend[0]));
									
									// On the end day, the prompt shows only while the current hour
									// is below firsthourend. On the start day, unless it is also
									// the end day, neither branch runs.
									if (DateTime.Now.Day == PlayerPrefs.GetInt("firstsmsdayend"))
									{
										if (int.Parse(tmr[0]) < PlayerPrefs.GetInt("firsthourend"))
										{
											CheckAutoSMS.SetActive(true);
											LockSMS = true;
										}
										
									}
									else if (DateTime.Now.Day > PlayerPrefs.GetInt("firstsmsday"))
									{
										if (int.Parse(tmr[0]) >= PlayerPrefs.GetInt("firsthoure"))
										{
											CheckAutoSMS.SetActive(true);
											LockSMS = true;
										}
									}
									
									    
								}
							}
						}
					}
				}
			}
		}
			// The inner loop sets u to 10, so its body runs once per outer pass. Each of the five
			// passes copies gameSMS into bufferSMS, writes the lock key for u = 0, and moves
			// smsTMr five seconds past the current time.
			for (int i=0;i<5;i++){
					
					for (int u=0;u<10;u++){
						PlayerPrefs.SetString("bufferSMS", PlayerPrefs.GetString("gameSMS"));
						PlayerPrefs.SetString("LockSMS"+m_Version+u.ToString(), "LCOK");
						u = 10;
						smsTMr = Time.time+5;
					
					}
					
				}
		}
		
		
		
        // The orientation is forced to landscape left on every frame.
        Screen.orientation = ScreenOrientation.LandscapeLeft; 
		
		// These checks run only when the stored version is longer than two characters. bb2[2] is
		// read only when the major and minor parts are equal, so m_Version needs a third part by
		// then.
		if (PlayerPrefs.HasKey("checkupdateversion"))if(PlayerPrefs.GetString("checkupdateversion").Length >2)
		{
			
			bb = PlayerPrefs.GetString("checkupdateversion").Split('.');
			bb2 = m_Version.Split('.');
			// int.Parse throws if the stored version's last character is not a digit.
			if(int.Parse(PlayerPrefs.GetString("checkupdateversion").Substring(PlayerPrefs.GetString("checkupdateversion").Length-1)) == 6)
			{
				Debug.Log("xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx"+ (PlayerPrefs.GetString("checkupdateversion").Substring(PlayerPrefs.GetString("checkupdateversion").Length-1)));			
			}
			// A part-by-part comparison: the prompt shows when the stored version is newer. A
			// higher local major number ends the check; an equal one moves on to the minor part.
			if ( int.Parse(bb2[0]) < int.Parse(bb[0]))
			{
				
					CheckUpdateInterface.SetActive(true);
				
			}
			else
			if ( int.Parse(bb2[0]) > int.Parse(bb[0]))
			{
					CheckUpdateInterface.SetActive(false);
			}else
			if ( int.Parse(bb2[1]) < int.Parse(bb[1]))
			{
				
					CheckUpdateInterface.SetActive(true);
				
			}else
			if ( int.Parse(bb2[1]) > int.Parse(bb[1]))
			{
				
					CheckUpdateInterface.SetActive(false);
				
			}else
			if ( int.Parse(bb2[2]) < int.Parse(bb[2]))
			{
				
					CheckUpdateInterface.SetActive(true);
				
			}
			else 
			{
				// This branch is reached when all three parts are equal or the local patch part is
				// higher. For example, local 1.2.3 against stored 1.2.3 hides the prompt, while
				// against stored 1.3.0 the minor comparison 2 < 3 shows it at an earlier branch.
				CheckUpdateInterface.SetActive(false);
			}
			
		}

    }
    public void GoToPlayStore()
    {
    	// Quits right after asking the platform to open the store page.
    	Application.OpenURL(GooglePlayURL);
		Application.Quit();
    }

    private void Start()
    {
        ///////////
		if (CSTalkingData.s_instance == null)
		{
			// Adds the analytics component only when none is registered; its Awake then fills
			// CSTalkingData.s_instance.
			gameObject.AddComponent<CSTalkingData>();
		}
        //message
        CSMessage.s_instance.InitPanel(InitPanelFinish);

        ////////////
        if (m_UseAssetBoundle == false)
        {
            AssetLoader.instance.ClearURL();
        }

    }

    /// <summary>
    /// when init message finish
    /// </summary>
    private void InitPanelFinish()
    {
        // Runs as the InitPanel callback, so the logo interface loads only once the message panel
        // is ready.
        CSLoadingGameObject.LoadPrefabAndInstanceByAsync("InterfaceLogo", "NotAsserBoundlePanels", false, null, CSUIsManager.s_UIAttach);
    }

    /// <summary>
    /// get phone info
    /// </summary>
    private void GetPhoneInfo()
    {
    }

    /// <summary>
    /// when get message success
    /// </summary>
    /// <param name="msg"></param>
    public void GetPhoneInfoSuccess(string msg)
    {
        string[] Info = msg.Split('\n');
        s_instance.m_MacAddress = Info[0];
        s_instance.m_PhoneInfo = Info[2] + " " + Info[1];

        Debug.Log(m_PhoneInfo);
        Debug.Log(m_MacAddress);
    }
	
    /// <summary>
    /// set the time scale
    /// </summary>
    public void TimeScaleController(float _timer)
    {
        // m_LastTimeScale keeps the requested value before any override or factor is applied. For
        // example, a request of 1 with s_TimeSpeed 2 stores 1 but sets Time.timeScale to 2, and a
        // request of 80 with s_TimeSpeed 2 gives 160, which is clamped to 100.
        m_LastTimeScale = _timer;
        if (CSGameManager.s_IsBrokenModel == true)
        {
            _timer = CSGameManager.s_IsBrokenModelTimeSpeed;
        }
        _timer *= CSGameManager.s_TimeSpeed;

        if (_timer < 0f)
        {
            _timer = 0f;
        }
        else if (_timer > 100f)
        {
            _timer = 100f;
        }
        Time.timeScale = _timer;
        if (m_LogEnable_TimeScale)
        {
            Debug.Log(Time.timeScale);
        }
    }
    
    /// <summary>
    /// reset game
    /// </summary>
    public void ResetGame(bool IsShowMessage, bool IsConnectEnd, string Text, int Type = 1)
    {
        // The arguments are stored in fields because DestroyGame runs later through Invoke and
        // takes no parameters.
        m_IsShowMessage = IsShowMessage;
        m_IsConnectEnd = IsConnectEnd;
        m_Text = Text;
        if(CSTalkingData.s_instance != null)
        {
            CSTalkingData.s_instance.SetLogout();
        }
        DoResetGame(true);
    }

    private void DoResetGame(bool IsSuccess)
    {
        CSInterfaceBattleLoading.s_instance.SetVisible(true, string.Empty, false);
        // The 0.2-second delay lets the loading panel appear before teardown. Invoke counts scaled
        // time, so the delay does not pass while Time.timeScale is 0.
        Invoke("DestroyGame", 0.2f);
    }

    /// <summary>
    /// destroy game
    /// </summary>
    private void DestroyGame()
    {
        /////////////////////////////////
        if(m_IsConnectEnd)
        {
            // The connection is ended first when requested, before the panels and data are reset.
            CSNetworkManager.s_instance.OnConnectEnd();
        }
        ///////////////////////////////////
        CSMessageWaitServer.s_instance.SetVisible(false);
        CSNotClickPanel.s_instance.SetVisible(false);

        ///////////////////////////////////
        CSUIsManager.s_CreatUIAttach();

        CSDatabase.ResetData();
        CSDataCenter.ResetData();
        CSCharManager.DestroyInstance();
        CSInterfaceBasicInfo.DestroyInstance();
        CSGameManager.s_ResetData();
        // Outside the "Null" scene, that scene is loaded on the way to the login interface; inside
        // it, the login UI loads directly. Both callbacks clear s_ChildList when loading finishes.
        if (Application.loadedLevelName != "Null")
        {
            CSUIsManager.s_LoadScene_NextUI("Null", "InterfaceLogin", string.Empty, delegate()
            {
                CSUIsManager.s_ChildList.Clear();
            });
        }
        else
        {
            CSUIsManager.s_LoadMainUI("InterfaceLogin", string.Empty, delegate()
            {
                CSUIsManager.s_ChildList.Clear();
            });
        }

        Debug.Log(m_Text);
        if (m_IsShowMessage)
        {
            // Shows the localized message for 3 seconds.
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Mes_ConnectBroken"), 3f);
        }
    }

    /// <summary>
    /// set language control
    /// </summary>
    public void SetLanguage()
    {
		Debug.LogError("devuser m_Language.ToString() --> " + m_Language.ToString());
        // The language name is the enum member's name, so English becomes "English", and
        // Localization must hold a language with exactly that name.
        Localization.language = m_Language.ToString();
    }

    /// <summary>
    /// set language control
    /// </summary>
    private void InitLanguage()
    {
        // Each parsed row adds its first field to the list. This runs in Awake before SetLanguage.
        string url = CSDatabase.instance.LoadTextData("language","Local",false);
        CSDatabase.instance.ParseTextData(url, (fields) =>
        { 
            m_LanguageTxt.Add(fields[0]);//獲取下標語言數量
        });
    }

    public List<string> GetLanguageTxt()
    {
        // Returns the list itself rather than a copy, so changes a caller makes show up here.
        return m_LanguageTxt;
    }

}
