using UnityEngine;

public class CSClientPushNotificationManagerScript : MonoBehaviour 
{
	#region SINGLETON PATTERN

	protected static CSClientPushNotificationManagerScript s_Instance;

	public static CSClientPushNotificationManagerScript Instance
	{
		get
		{
			return s_Instance;
		}
	}

	void Awake () 
	{
		s_Instance = this;
	}
	
	#endregion


	private const int FLAG_OPEN  = 1;
	private const int FLAG_CLOSE = 0;

	public string m_NOTI_ACT_FULL = "Notifiy_Act_Full_Event";
	public string m_NOTI_TRAINPOINT_FULL = "Notifiy_TrainPoint_Full_Event";
	public string m_NOTI_GET_AP = "Notifiy_Get_AP_Event";
	public string m_NOTI_STORE_REFRESH = "Notifiy_Store_Refresh_Event";

	public string m_KEY_NOTI_ACT_FULL = "KEY_Notifiy_Act_Full_Event";
	public string m_KEY_NOTI_TRAINPOINT_FULL = "KEY_Notifiy_TrainPoint_Full_Event";
	public string m_KEY_NOTI_GET_AP = "KEY_Notifiy_Get_AP_Event";
	public string m_KEY_NOTI_STORE_REFRESH = "KEY_Notifiy_Store_Refresh_Event";

	public bool m_IsNotifyActFull = true;	//體力將滿推送
	public bool m_IsNotifyTrainPointFull = true;	//重置點滿推送
	public bool m_IsNotifyGetAP = true;	//免費體力時間提醒推送
	public bool m_IsNotifyStoreRefresh = true;	//商店重置

	const long SECOND_TICKS = 10000000;

	void Start()
	{
		int flag = PlayerPrefs.GetInt(m_NOTI_ACT_FULL, FLAG_OPEN);
		m_IsNotifyActFull = (flag == FLAG_OPEN ? true : false);

		flag = PlayerPrefs.GetInt(m_NOTI_TRAINPOINT_FULL, FLAG_OPEN);
		m_IsNotifyTrainPointFull = (flag == FLAG_OPEN ? true : false);

		flag = PlayerPrefs.GetInt(m_NOTI_GET_AP, FLAG_OPEN);
		m_IsNotifyGetAP = (flag == FLAG_OPEN ? true : false);

		flag = PlayerPrefs.GetInt(m_NOTI_STORE_REFRESH, FLAG_OPEN);
		m_IsNotifyStoreRefresh = (flag == FLAG_OPEN ? true : false);

		CancelAllPushNotifications();
	}

	void OnDestroy()
	{
		CheckAndStartCountNotifications();
	}


	public void CheckAndStartCountNotifications()
	{
		CancelAllPushNotifications();

		if(CSDataCenter.m_PKHallRoad == null || CSDatabase.instance == null)
			return;


		CalculateActPush ();
		CalculateTrainPointPush ();
		CalculateGetAPPush ();
		CalculateStoreRefreshPush ();
	}

	public void CalculateActPush ()
	{
		if (!m_IsNotifyActFull)
			return;
		
		int APMax = CSDatabase.instance.GetMaxAP (CSDataCenter.m_PKHallRoad.LV);

		//小於體力上限，才需推送
		if (CSDataCenter.m_PKHallRoad.AP >= APMax)
			return;
		
		long secondsFromNow = CSDataCenter.m_PKHallRoad.APLastAddTime + CSDataCenter.s_RecoveryAPTime - CSDataCenter.s_instance.GetNowTime() 
								+ CSDataCenter.s_RecoveryAPTime * (APMax - CSDataCenter.m_PKHallRoad.AP - 1);
		Debug.Log ("after " + secondsFromNow + " seconds have act full push");
		scheduleNotification(m_KEY_NOTI_ACT_FULL, secondsFromNow, "Push_APIsFull", "Push_APIsFullLetsPlay", "Push_APIsFullSub", "Act is Full");
	}

	public void CalculateTrainPointPush ()
	{
		if (!m_IsNotifyTrainPointFull)
			return;

		//檢查目前重置球數
		if (CSDataCenter.s_instance.m_VIP != null) 
		{
			if (CSDataCenter.m_PKHallRoad.PT_Amount >= CSDataCenter.s_instance.m_VIP.m_TrainingPointMax)
				return;
		} 
		else
		{
			if (CSDataCenter.m_PKHallRoad.PT_Amount >= CSGlobalScript.s_MaxBaseTrainPoint)
				return;	
		}

		int _TrainPointMax = CSGlobalScript.s_MaxBaseTrainPoint;
		if (CSDataCenter.s_instance.m_VIP != null) 
		{
			_TrainPointMax = CSDataCenter.s_instance.m_VIP.m_TrainingPointMax;
		}

		long secondsFromNow = CSDataCenter.m_PKHallRoad.PT_Time + CSDataCenter.s_RecoveryPointTime - CSDataCenter.s_instance.GetNowTime()
			+ CSDataCenter.s_RecoveryPointTime * (_TrainPointMax - CSDataCenter.m_PKHallRoad.PT_Amount - 1);
		Debug.Log ("after " + secondsFromNow + " seconds have train point full push");
		scheduleNotification(m_KEY_NOTI_TRAINPOINT_FULL, secondsFromNow, "Push_TrainPointIsFull", "Push_TrainPointIsFullLetsPlay", "Push_TrainPointIsFullSub", "TrainPoint is Full");
	}

	public void CalculateGetAPPush ()
	{
		if (!m_IsNotifyGetAP)
			return;

		CSDatabase.EventTimeInfo eventTimeInfo = CSDatabase.instance.GetNextEventTimeInfoByType(CSDatabase.EventTimeCode.Get_AP);
		if(eventTimeInfo == null)
			return;

		long secondsFromNow = 0;

		//取現在時間
		System.DateTime localDate = CSCommonFunctionScript.GetTime(CSDataCenter.s_instance.GetNowTime()); 

		//取下一次免費體力時間，有需要才+1天
		int timeString = 0;
		int.TryParse(eventTimeInfo.m_TimeString, out timeString);
		System.DateTime nextAPTime = new System.DateTime(localDate.Year, localDate.Month, localDate.Day, timeString / 100 , timeString % 100, 0);
		if(localDate.Hour * 100 + localDate.Minute >= timeString)
		{
			nextAPTime = nextAPTime.AddDays(1);
		}

		secondsFromNow = ( nextAPTime.Ticks - localDate.Ticks ) / SECOND_TICKS;

		Debug.Log ("after " + secondsFromNow + " seconds have get ap push");
		scheduleNotification(m_KEY_NOTI_GET_AP, secondsFromNow, "Push_ToGetFreeAP", "Push_ToGetFreeAPLetsPlay", "Push_ToGetFreeAP2", "To Get Free AP");
	}

	public void CalculateStoreRefreshPush ()
	{
		if (!m_IsNotifyStoreRefresh)
			return;

		CSDatabase.EventTimeInfo eventTimeInfo = CSDatabase.instance.GetNextEventTimeInfoByType(CSDatabase.EventTimeCode.Normal_Market_Refresh);
		if(eventTimeInfo == null)
			return;

		long secondsFromNow = 0;
		
		//取現在時間
		System.DateTime localDate = CSCommonFunctionScript.GetTime(CSDataCenter.s_instance.GetNowTime()); 

		//取下一次商店重置時間，有需要才+1天
		int timeString = 0;
		int.TryParse(eventTimeInfo.m_TimeString, out timeString);
		System.DateTime nextAPTime = new System.DateTime(localDate.Year, localDate.Month, localDate.Day, timeString / 100 , timeString % 100, 0);
		if(localDate.Hour * 100 + localDate.Minute >= timeString)
		{
			nextAPTime = nextAPTime.AddDays(1);
		}

		secondsFromNow = ( nextAPTime.Ticks - localDate.Ticks ) / SECOND_TICKS;
		
		Debug.Log ("after " + secondsFromNow + " seconds have store refresh push");
		scheduleNotification(m_KEY_NOTI_STORE_REFRESH, secondsFromNow, "Push_StoreRefresh", "Push_StoreRefreshLetsPlay", "Push_StoreRefresh2", "Store Refresh");
	}

	void scheduleNotification(string Key, long secondsFromNow, string title, string subtitle, string tickerText, string extraData) 
	{
#if UNITY_ANDROID && !UNITY_EDITOR
		EtceteraAndroid.cancelNotification(PlayerPrefs.GetInt(Key, -1));
		int newkey = EtceteraAndroid.scheduleNotification( secondsFromNow, Localization.Get(title), Localization.Get(subtitle), Localization.Get(tickerText), extraData, "small_icon", "large_icon");
		PlayerPrefs.SetInt (Key, newkey);
		PlayerPrefs.Save ();
#endif
	}

	void ScheduleLocalNotification(long secondsFromNow, string title, string subtitle) 
	{
	}

	//體力將滿
	public void SwitchActNotificationFlag()
	{
		m_IsNotifyActFull = !m_IsNotifyActFull;
		SetPushNotifications(m_NOTI_ACT_FULL, m_IsNotifyActFull);
	}

	//重置點滿
	public void SwitchTrainPointNotificationFlag()
	{
		m_IsNotifyTrainPointFull = !m_IsNotifyTrainPointFull;
		SetPushNotifications(m_NOTI_TRAINPOINT_FULL, m_IsNotifyTrainPointFull);
	}

	//免費體力時間提醒
	public void SwitchGetAPNotificationFlag()
	{
		m_IsNotifyGetAP = !m_IsNotifyGetAP;
		SetPushNotifications(m_NOTI_GET_AP, m_IsNotifyGetAP);
	}

	//商店重置
	public void SwitchStoreRefreshNotificationFlag()
	{
		m_IsNotifyStoreRefresh = !m_IsNotifyStoreRefresh;
		SetPushNotifications(m_NOTI_STORE_REFRESH, m_IsNotifyStoreRefresh);
	}

	void SetPushNotifications(string KEY, bool IsNotifyStoreRefresh)
	{
		if( IsNotifyStoreRefresh )
			PlayerPrefs.SetInt(KEY, FLAG_OPEN);
		else
			PlayerPrefs.SetInt(KEY, FLAG_CLOSE);

		PlayerPrefs.Save ();
	}

	void ClearPushNotifications(string Key)
	{
		Debug.Log ("ClearPushNotifications " + Key);

	#if UNITY_ANDROID && !UNITY_EDITOR
		EtceteraAndroid.cancelNotification(PlayerPrefs.GetInt(Key, -1));
		PlayerPrefs.SetInt (Key, -1);
		PlayerPrefs.Save ();
	#endif

	}

	public void CancelAllPushNotifications()
	{
		ClearPushNotifications (m_KEY_NOTI_ACT_FULL);
		ClearPushNotifications (m_KEY_NOTI_TRAINPOINT_FULL);
		ClearPushNotifications (m_KEY_NOTI_GET_AP);
		ClearPushNotifications (m_KEY_NOTI_STORE_REFRESH);

#if UNITY_ANDROID && !UNITY_EDITOR
		//為了防止上次登入Crash沒有進入DestroyObject,所以將全部推送取消一次
		EtceteraAndroid.cancelAllNotifications();
#endif

	}
}
