/*
 * Runs the startup loading screen as a chain of steps, each started when the one before it
 * finishes. The steps are an optional settings archive download and unzip, localization overrides,
 * a channel version check, per-channel and per-version settings, an optional asset bundle
 * download, and then the login interface. Results go into fields on CSSceneManager.s_instance,
 * CSDataCenter.s_instance and CSIAPManager.instance, where later scenes read them. Declining the
 * download, or running an older client than the channel's version and answering its prompt, quits
 * the application.
 */
using UnityEngine;
using System;

//此脚本用于用户下载界面
public class CSDownload : MonoBehaviour {
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is null once this screen has been destroyed.
	/// </summary>
	public static CSDownload s_instance;			//静态实例
    
	public UILabel m_LoadingText;					//下载文字
	public UISlider m_Slider;						//下载进度
	public UILabel m_DownloadText;					//下载文件提示文字
	public UILabel m_Version;						//版本号

	public UITexture m_Classification;  //玩家标识


	void Awake () {
		s_instance = this;
		m_LoadingText.text = "0.00%";			//初始化下载文字标签
		m_Slider.value = 0.0f;					//初始化下载进度条
	}

	void OnDestroy(){
		s_instance = null;
	}

	//此方法用于启动
	void Start () {
		CSAudioManager.m_AudioManager.ChangeMusic (1, true);
		UpdataVersionText ();
		// The chain starts one second later through Invoke by method name, so renaming
		// DownloadSettingZipData breaks this call without a compile error.
		Invoke ("DownloadSettingZipData", 1.0f);
	}

	void DownloadSettingZipData(){
		//先下載設定壓縮書
		if (CSSceneManager.s_instance.m_UseSettingZipData) {
			// The normalized URL is written back into the scene manager before the download uses
			// it.
			CSSceneManager.s_instance.m_ZipDataURL = CSCommonFunctionScript.CheckURL (CSSceneManager.s_instance.m_ZipDataURL);
			CSLoadingZip.LoadZipFile (CSSceneManager.s_instance.m_ZipDataURL, CSSceneManager.s_instance.m_SettingFileName, DownloadSettingZipDataFinish);
		} else {
			ParseReWriteLocalization ();
		}

	}

	void DownloadSettingZipDataFinish(){
		// Unzip has to run before DeleteZip because both use the same file name, and the
		// localization step then reads the extracted "Setting" data.
		CSZip.Unzip (CSSceneManager.s_instance.m_SettingFileName);
		CSZip.DeleteZip (CSSceneManager.s_instance.m_SettingFileName);
		
		ParseReWriteLocalization ();
	}

	void ParseReWriteLocalization(){
		string _data = CSDatabase.instance.LoadTextData ("cover_localization", "Setting", false);
		CSDatabase.instance.ParseTextData (_data, delegate(string[] fields) {
			// Each row's first field becomes the key and its second the value, so texts fetched
			// later, such as "Http_1027" below, get the overridden wording.
			Localization.SetKeyValue(fields[0], fields[1]);
		});
	
		CheckChannelVersionData();
	}

	/// <summary>
	/// Reduces System.Version.CompareTo to exactly 1, -1 or 0, comparing each part as a number:
	/// "1.2.10" against "1.2.9" returns 1. A string with fewer than two parts, such as "3", makes
	/// the constructor throw.
	/// </summary>
	int CompareVersion(string player,string channel){
		System.Version p = new System.Version(player);
		System.Version c = new System.Version(channel);
		
		int result = p.CompareTo(c);
		if (result >0){
			return 1;
		}else if(result < 0){
			return -1;
		}
		else{
			return 0;
		}
	}



	//此方法用於檢查渠道用戶版本與遊戲版本是否有衝突
	void CheckChannelVersionData(){
        
        // Loaded before the flag is checked, so the per-channel lookups in CheckSettingData have
        // data even when the version check is skipped.
        CSDatabase.instance.InitChannelVersionData();
        // The channel is fixed at 1 and passed to every per-channel lookup that follows.
        int _channelType = 1;

        if (!CSSceneManager.s_instance.m_CheckChannelVersion)
        {
            CheckSettingData(_channelType);
            return;
        }
             

		// Stored so that ClickDownloadApk can test whether a URL exists.
		CSSceneManager.s_instance.m_DownloadApkURL = CSDatabase.instance.GetDownloadUrlByChannel(_channelType);

		string _channelVersion = CSDatabase.instance.GetVersionByChannel (_channelType);
		string _playerVersion = CSSceneManager.s_instance.m_Version;

		int _result = CompareVersion (_playerVersion, _channelVersion);
		Debug.Log("玩家版本:"+_playerVersion+"\n渠道:"+_channelType+" 版本:"+_channelVersion+"\n結果:"+_result);
		// Only a player version older than the channel version stops loading. Equal or newer
		// versions continue, and both prompt buttons end in quitting.
		if(_result == -1 ){
			//版本不符合,弹出提示
			CSMessageAskLoading.s_instance.OnMessageDisplay(Localization.Get("Http_1027"), ClickDownloadApk, ClickNo, 140);     
		}else{
			CheckSettingData(_channelType);
		}
		
	}

	///<summary>建立評價</summary>
	void ClickDownloadApk(){
		// The store page opens only when a URL was stored, but the quit is scheduled 0.1 seconds
		// later either way.
		if (!string.IsNullOrEmpty (CSSceneManager.s_instance.m_DownloadApkURL)) {
			Debug.Log ("openAppOnUrl:" + CSSceneManager.s_instance.m_DownloadApkURL);
			EtceteraAndroid.openReviewPageInPlayStore(false);
		}
		Invoke ("ClickNo", 0.1f);
	}

	void ClickNo(){
		Application.Quit();
	}

	/// <summary>
	/// 检查是否使用服务器的设定
	/// </summary>
	private void CheckSettingData(int channelType){

		// These per-channel values are copied even when m_UseSetting is off.
		CSSceneManager.s_instance.m_FiveStarUrl = CSDatabase.instance.GetFiveStartUrlByChannel (channelType);
		Debug.Log ("five star url: " + CSSceneManager.s_instance.m_FiveStarUrl);

		CSSceneManager.s_instance.m_TucaoUrl = CSDatabase.instance.GetTucaoUrlByChannel (channelType);
		Debug.Log ("tucao url: " + CSSceneManager.s_instance.m_TucaoUrl);

		CSSceneManager.s_instance.m_NetworkFileName = CSDatabase.instance.GetNetworkFileNameByChannel (channelType);
		Debug.Log ("network file name: " + CSSceneManager.s_instance.m_NetworkFileName);

		CSSceneManager.s_instance.m_IapType = CSDatabase.instance.GetIapTypeByChannel (channelType);
		Debug.Log ("network iap type: " + CSSceneManager.s_instance.m_IapType);

		if(!CSSceneManager.s_instance.m_UseSetting){
			DownloadCDN();
			return;
		}
		
		string _fileName = "Android_connect_info";
		string _data = CSDatabase.instance.LoadTextData (_fileName, "Setting", false);
        
		CSDatabase.instance.ParseTextData (_data, delegate(string[] fields) {
            
            // Rows whose first field differs from the running version are ignored. If several rows
            // match, each assignment runs again, so the last matching row wins.
            if (!CSSceneManager.s_instance.m_Version.Equals(fields[0]))
            {
                return;
            }
            
			AssetLoader.instance.m_downloadHostURL = fields[1];
			// The host is assigned before ResetDownloadUrl so that the reset uses the new host.
			AssetLoader.instance.ResetDownloadUrl();
			
			if (fields [2] == "1") {
				CSSceneManager.s_instance.m_IsExchange = true;
			} else {
				CSSceneManager.s_instance.m_IsExchange = false;
			}
			
			CSSceneManager.s_instance.m_NewsURL = fields[3];
			
			if (fields [4] == "1") {
				CSIAPManager.instance.SetSandbox(true);
			} else {
				CSIAPManager.instance.SetSandbox(false);
			}

			if (fields [5] == "1") {
				CSSceneManager.s_instance.m_IsUseCommunity = true;
			} else {
				CSSceneManager.s_instance.m_IsUseCommunity = false;
			}

			// Picks one setting to change. Any value other than "0" to "3" changes nothing, and
			// each case leaves the other broken-related fields as they were.
			string _brokenType = fields [6];
			if (_brokenType == "0") {
				CSDataCenter.s_instance.m_BrokenAutoName = false;
			} else if (_brokenType == "1") {
				CSDataCenter.s_instance.m_BrokenAutoName = true;
			} else if (_brokenType == "2") {
				CSDataCenter.s_instance.m_BrokenMoldeHP = -1.0f;
			} else if (_brokenType == "3") {
				CSDataCenter.s_instance.m_BrokenToNaked = true;
			}

			CSDataCenter.s_instance.m_BrokenMolde = fields [7];
			CSSceneManager.s_instance.m_LotteryEventImage = fields [8];
			// The image URL is stored raw first and then replaced by its CheckURL result.
			CSSceneManager.s_instance.m_LotteryEventImage = CSCommonFunctionScript.CheckURL (CSSceneManager.s_instance.m_LotteryEventImage);
			// Fields 9 and 10 turn on for any value except "0", while the other flags turn on only
			// for "1".
			if (fields [9] == "0") {
				CSSceneManager.s_instance.m_ShowTutorial = false;
			} else {
				CSSceneManager.s_instance.m_ShowTutorial = true;
			}

			if(fields[10] == "0"){
				CSSceneManager.s_instance.m_LockSystem = false;
			}else{
                CSSceneManager.s_instance.m_LockSystem = true;
			}

			if (fields [11] == "1") {
				CSIAPManager.instance.m_IsUseIAP = true;
			} else {
				CSIAPManager.instance.m_IsUseIAP = false;
			}

			if (fields [15] == "1") {
				CSSceneManager.s_instance.m_IsNPC = true;
			} else {
				CSSceneManager.s_instance.m_IsNPC = false;
			}
			
			if (fields [16] == "1") {
				CSSceneManager.s_instance.m_IsStory = true;
			} else {
				CSSceneManager.s_instance.m_IsStory = false;
			}
			
			if (fields [17] == "1") {
				CSSceneManager.s_instance.m_IsPVP = true;
			} else {
				CSSceneManager.s_instance.m_IsPVP = false;
			}

			if (fields [18] == "1") {
				CSSceneManager.s_instance.m_IsFive = true;
			} else {
				CSSceneManager.s_instance.m_IsFive = false;
			}

			if (fields [19] == "1") {
				CSSceneManager.s_instance.m_IsChangeCoin = true;
			} else {
				CSSceneManager.s_instance.m_IsChangeCoin = false;
			}

		});
		
		// Runs after parsing whether or not any row matched the version.
		DownloadCDN();
	}

	/// <summary>
	/// 更新當前版本號
	/// </summary>
	void UpdataVersionText(){
		m_Version.text = CSCommonFunctionScript.GetVersion (false);
	}

	/// <summary>
	/// 从服务器下载
	/// </summary>
	void DownloadCDN(){
		// When bundles are off, the code skips the prompt and goes straight to WaitLoadingFinish.
		if (CSSceneManager.s_instance.m_UseAssetBoundle) {
			//設定語言
			if (CSSceneManager.s_instance.m_IsSelectLanguage) {
				// The language name goes to AssetLoader only when one was selected; otherwise it
				// is null.
				AssetLoader.s_Language = CSSceneManager.s_instance.m_Language.ToString ();
			} else {
				AssetLoader.s_Language = null;
			}
			Debug.Log ("Begin AssetBundle ...");
			// AskDownloadData_OK is given for two of the callbacks, and UpdataVersionText is
			// passed last.
			CSMessageAskLoading.s_instance.OnMessageAskDownload (Localization.Get ("AskLoadingText"), AskDownloadData_OK, AskDownloadData_Cancel, AskDownloadData_OK, UpdataVersionText);
		} else {
			WaitLoadingFinish ();
		}
	}
	
	void AskDownloadData_OK(){
		AssetLoader.instance.LoadAssetBundlesToLocal (OnLoadBundlesToLocalFinished);	
	}
	void AskDownloadData_Cancel(){
		Application.Quit ();
	}

	//更新進度條
	void OnLoadBundlesToLocalFinished(int Result, float Progress){
		// Finishing is scheduled only when Result is 1 and progress has reached 1.0, but every
		// call still moves the bar: (0, 0.45) shows "45.00%".
		if (Result == 1 && Progress >= 1.0f) {
						Invoke ("WaitLoadingFinish", 0.2f);
						
				}
		UpdateValue (Progress);

	}
	
	//更新進度條
	public void AddUpdateValue(float AddValue){
		// Adds to the current slider value. For example, 0.25 plus 0.1 gives 0.35, which the label
		// shows as "35.00%".
		float _Temp = m_Slider.value + AddValue;
		m_Slider.value = _Temp;
		m_LoadingText.text = (_Temp * 100) .ToString("F2") + "%";
	}
	void UpdateValue(float Progress){
		m_Slider.value = Progress;
		m_LoadingText.text = (Progress * 100) .ToString("F2") + "%";
	}
	
	//等待一秒以避免下載CDN檔案的最後時，UnityWww還來不及將Progress更新至1.0的問題
	void WaitLoadingFinish(){
		// The version is saved and the atlas set up before the transition is scheduled.
		AssetLoader.instance.SaveVersion ();
		UpdateValue (1.0f);
		CSDataManager.s_instance.InitAtlas ();
		DownloadFinish ();
	}
	
	//下载完成之后的处理
	void DownloadFinish(){
		UpdateValue (1.0f);				//更新进度显示
		// The login interface loads 0.2 seconds later through Invoke by name.
		Invoke ("ParseData", 0.2f);     //0.2f後轉場
	}
	
	void ParseData(){
		CSUIsManager.s_LoadMainUI ("InterfaceLogin",string.Empty,null);
	}
	
	///<summary>此方法用於刪除Download UI</summary>
	public void DelDownloadUI(){
		// Destroying the object triggers OnDestroy, which clears s_instance.
		CSMessage.s_instance.InitOtherPanel ();
		Destroy (gameObject);
	}
}
