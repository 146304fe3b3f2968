/*
 * Sends login checks and account creations to a login server over HTTP, decodes the JSON reply,
 * stores the returned game-server list and token, and then reports to a caller-supplied callback
 * or shows a localized message. Both OnConditions overloads start a request; the second one
 * validates input first and builds its URL through SendMessageCheck and GetURL. Each reply passes
 * through WaitGetServerList, then HandleServerList, then OnHttpsReceive. When the current
 * network's connection flag is off, SendMessageCheck builds a reply table locally and feeds it
 * through the same two handlers. The methods share the url and m_LoadingCallBack fields and the
 * account, password and token records on CSInterfaceLogin.
 */
using UnityEngine;
using System;
using System.Collections;

public class CSLoginHttps : MonoBehaviour {

	/// <summary>
	/// Assigned in Start, so other classes can only reach this component after its Start has run.
	/// </summary>
	public static CSLoginHttps s_instance;

	/// <summary>
	/// Holds the callback of the latest request. It receives false on a transport error and true
	/// after a successful Verify that CheckAccountOK accepts; server error codes never invoke it.
	/// </summary>
	Action<bool> m_LoadingCallBack;
	
	// Use this for initialization
	void Start () {
		s_instance = this;
	}

	#region send and receive
	/// <summary>
	/// Holds the last request URL, which GetToken reuses so that RefreshToken repeats that same
	/// request.
	/// </summary>
	string url;
	/// <summary>
	/// Uses the given URL as it stands and always handles the reply as "Verify", skipping every
	/// input check; it shows loading through CSUIsManager instead of CSMessageWaitServer.
	/// </summary>
	public void OnConditions( string queryUrl, string account, string password, int loginType, Action<bool> LoadingCallBack = null  ) {
		url = queryUrl;

		//display wait window
		CSUIsManager.s_ShowLoading(true);

		m_LoadingCallBack = LoadingCallBack;
		CSInterfaceLogin.s_instance.m_AcccountRecord = account;
		CSInterfaceLogin.s_instance.m_PasswordRecord = password;
		StartCoroutine ( WaitGetServerList( queryUrl, "Verify", loginType ) );
	}


	/// <summary>
	/// _double is the confirmation password, and its default sentinel "DoubleDoubleCheck" means
	/// verify only. Any other value creates an account. The empty and six-character checks apply
	/// only when _loginType is 0.
	/// </summary>
	public void OnConditions( string _textAccount, string _textPassword, int _loginType, string _double = "DoubleDoubleCheck", Action<bool> LoadingCallBack = null  ) {
		m_LoadingCallBack = LoadingCallBack;
		if( _loginType == 0 ) {
			if( string.IsNullOrEmpty(_textAccount) || string.IsNullOrEmpty(_textPassword) || string.IsNullOrEmpty(_double) ) {
				CSMessageDisplay.s_instance.OnMessageDisplay( Localization.Get("Warn_EnterIncomplete"), 3.0f );
				return;
			}
			else if(  (_textAccount.Length < 6) || (_textPassword.Length < 6) ||  (_double.Length < 6) ) {
				CSMessageDisplay.s_instance.OnMessageDisplay( Localization.Get("Warn_NeedSixWord"), 3.0f );
				return;
			}
		}

		// For example, password "abcdef" with confirmation "abcdeg" shows the mismatch warning,
		// while the sentinel value skips this check.
		if( (_textPassword != _double) && ( _double != "DoubleDoubleCheck") ) {
			CSMessageDisplay.s_instance.OnMessageDisplay( Localization.Get("Warn_PasswordDifferent"), 3.0f );
			return;
		}					
		 
		CSMessageWaitServer.s_instance.SetVisible( true );		
		CSInterfaceLogin.s_instance.m_AcccountRecord = _textAccount;
		CSInterfaceLogin.s_instance.m_PasswordRecord = _textPassword;

		switch ( _double ) {
		case "DoubleDoubleCheck":
			SendMessageCheck( "Verify", _loginType );
			break;
		default:
			
			SendMessageCheck( "Create", _loginType );
			break;
		}		
	}
	
	public void RefreshToken( Action<int> callback ) {
		StartCoroutine( GetToken( callback ) );
	}

	/// <summary>
	/// Passes -1 to the callback on a transport error or when the reply has no "token" key.
	/// Otherwise it stores the token and passes 0.
	/// </summary>
	IEnumerator GetToken( Action<int> callback ) {
		
		WWW www = new WWW(url);
		yield return www;

		if( !string.IsNullOrEmpty(www.error) ) {
			print ( www.error );
			if( callback != null ) {
				callback.Invoke( -1 );
			}
		}
		else {
			print ( www.text );
			Hashtable ht = MiniJSON.jsonDecode( www.text ) as Hashtable ;
			if( ht.ContainsKey("token") ) {
				CSInterfaceLogin.s_instance.m_TokenRecord = ht["token"].ToString();

				if( callback != null ) {
					callback.Invoke( 0 );
				}
			}
			else {
				if( callback != null ) {
					callback.Invoke( -1 );
				}
			}
		}
	}
	
	/// <summary>
	/// Builds the request from the current network IP and the message type. It escapes the account
	/// and password, so an account "a b" is sent as "a%20b", and it appends the login type and the
	/// scene manager's version.
	/// </summary>
	string GetURL( string sendMessageType, int loginType ) {
		var strUrl = string.Empty;
		strUrl += "http://";
		strUrl += CSNetworkManager.s_NowNetwork.m_IP;
		strUrl += "/BALoginServer/Login/";
		strUrl += sendMessageType;
		strUrl += "?acc=" + Uri.EscapeDataString(CSInterfaceLogin.s_instance.m_AcccountRecord);
		strUrl += "&pwd=" + Uri.EscapeDataString(CSInterfaceLogin.s_instance.m_PasswordRecord);
		strUrl += "&type=" + loginType.ToString();
		strUrl += "&ver=" + CSSceneManager.s_instance.m_Version;
		
		return strUrl;
	}

	void SendMessageCheck( string sendMessageType, int loginType ) 
	{
		// With no current network, it returns without sending anything or calling the callback.
		if( CSNetworkManager.s_NowNetwork == null ) return;
#region 測試用, 建立假 Server List
		// Without a connection, it builds a local reply with res 0. "Create" gets only res, so
		// HandleServerList stores nothing, while "Verify" also gets two server entries and a
		// token.
		if( !CSNetworkManager.s_NowNetwork.m_Connection ) {
			Hashtable ht = new Hashtable();

			switch( sendMessageType ) {
			case "Create":
				ht.Add( "res", 0 );
				break;
			case "Verify":
				Hashtable ht2 = new Hashtable();
				ArrayList al = new ArrayList();

				ht2.Add( "id", 1);
				ht2.Add( "ip", "192.168.1.101");
				ht2.Add( "name", "orge");
				ht2.Add( "port", "9003");
				ht2.Add( "psize", "0");
				ht2.Add( "status", "0");
				al.Add( ht2 );

				ht2 = new Hashtable();
				ht2.Add( "id", 2);
				ht2.Add( "ip", "192.168.1.101");
				ht2.Add( "name", "batman");
				ht2.Add( "port", "9013");
				ht2.Add( "psize", "0");
				ht2.Add( "status", "0");
				al.Add( ht2 );

				ht.Add( "game_list", al );
				ht.Add( "token", "00000000-0000-0000-0000-000000000000");
				ht.Add( "res", 0 );
				break;
			}

			// The server list and token are stored before OnHttpsReceive runs, so they exist by
			// the time CheckAccountOK or the callback runs.
			HandleServerList( ht );
			OnHttpsReceive( ht, sendMessageType, loginType );
		}
#endregion
		else {
			url = GetURL( sendMessageType, loginType );
			print("================================================");
			print(sendMessageType + " " + CSNetworkManager.s_NowNetwork.m_IP);
			print("================================================");

			StartCoroutine( WaitGetServerList( url, sendMessageType, loginType ) );
		}
	}
	
	IEnumerator WaitGetServerList( string url, string sendMessageType, int loginType ) {
		
		WWW www = new WWW(url);
		yield return www;
		
		if( !string.IsNullOrEmpty(www.error) ) {
			
			if( CSTalkingData.s_instance != null ) {
				// The analytics event records only the account's length, not the account itself.
				CSTalkingData.s_instance.OnEvent( "登入錯誤", CSInterfaceLogin.s_instance.m_AcccountRecord.Length.ToString(), www.error );
			}
			Debug.Log( "WaitGetServerList " + www.error );
			CSMessageDisplay.s_instance.OnMessageDisplay( Localization.Get("Warn_UnableToConnect"), 3.0f );
			if( m_LoadingCallBack != null ) {
				m_LoadingCallBack(false);
			}
		}
		else {
			Hashtable ht = MiniJSON.jsonDecode( www.text ) as Hashtable ;
			HandleServerList( ht );
			OnHttpsReceive( ht, sendMessageType, loginType );
		}
	}

	void OnHttpsReceive( Hashtable ht, string sendMessageType, int loginType ) {
		
		// res is converted to a string, so a numeric 0 from the JSON and an int 0 from the local
		// reply both match "0".
		string strResult = ht["res"].ToString();
		if( strResult != "0" && CSTalkingData.s_instance != null ) {
			CSTalkingData.s_instance.OnEvent( "登入錯誤", "https", Localization.Get("Http_" + strResult) );
		}
		
		switch ( strResult ) {
		case "0":
			switch( sendMessageType ) {
			case "Create":
				CSInterfaceLogin.s_instance.SetNewPlayer();
				// After a successful Create, this re-enters OnConditions with the sentinel so that
				// the same credentials are verified next, and it carries the callback forward.
				OnConditions(CSInterfaceLogin.s_instance.m_AcccountRecord, CSInterfaceLogin.s_instance.m_PasswordRecord, loginType, "DoubleDoubleCheck", m_LoadingCallBack  );				
				break;
			case "Verify":						
				bool bContinue = CSInterfaceLogin.s_instance.CheckAccountOK(CSInterfaceLogin.s_instance.m_AcccountRecord, CSInterfaceLogin.s_instance.m_PasswordRecord, CSInterfaceLogin.s_instance.m_TypeRecord );
				if( bContinue && m_LoadingCallBack != null ) {
					m_LoadingCallBack(true);	
				}
				
				break;
			}
			break;
			
		// Codes 1003, 1005 and 1008 each show their own localized text and hide the wait window.
		case "1003":
			CSMessageDisplay.s_instance.OnMessageDisplay( Localization.Get("Http_1003"), 3.0f );
			CSMessageWaitServer.s_instance.SetVisible(false);
			break;

		case "1005":
			CSMessageDisplay.s_instance.OnMessageDisplay( Localization.Get("Http_1005"), 3.0f );
			CSMessageWaitServer.s_instance.SetVisible(false);
			break;
			
		case "1008":
			CSMessageDisplay.s_instance.OnMessageDisplay( Localization.Get("Http_1008"), 3.0f );
			CSMessageWaitServer.s_instance.SetVisible(false);
			break;
			
		case "1027":
		// Asks the user to download the app through ClickDownloadApk or to quit the application;
		// 140 is passed through unchanged.
		CSMessageAskLoading.s_instance.OnMessageDisplay( Localization.Get("Http_1027"), ClickDownloadApk, delegate{
				Application.Quit();
			} , 140 );
			CSMessageWaitServer.s_instance.SetVisible(false);
			break;		
			
		default:

			CSMessageDisplay.s_instance.OnMessageDisplay( "Unknown Error: " + strResult, 3.0f );
			CSMessageWaitServer.s_instance.SetVisible(false);
			break;
		}
	}
	
	static Action pp;
	
	void ClickDownloadApk() {
		// With an empty download URL, the click does nothing.
		if( !string.IsNullOrEmpty(CSSceneManager.s_instance.m_DownloadApkURL) ) {
			Application.OpenURL(CSSceneManager.s_instance.m_DownloadApkURL);
		}
	}
	
	void HandleServerList( Hashtable ht ) {
		if( ht.ContainsKey("game_list") ) {
			ArrayList arrGameList = ht["game_list"] as ArrayList;
			
			// Saves one CSServerList per entry. A missing key leaves that field at its default
			// value, and an unparsable number becomes 0 through TryParse.
			foreach( object arrGame in arrGameList ) {
				Hashtable htGame = arrGame as Hashtable;
				CSServerList serverData = new CSServerList();
				
				if( htGame.ContainsKey("id") ) {
					serverData.m_ID = htGame["id"].ToString();
				}
				
				if( htGame.ContainsKey("ip") ) {
					serverData.m_IP = htGame["ip"].ToString();
				}
				
				if( htGame.ContainsKey("name") ) {
					serverData.m_Name = htGame["name"].ToString();
				}
				
				if( htGame.ContainsKey("port") ) {
					int.TryParse( htGame["port"].ToString(), out serverData.m_Port);
				}
				
				if( htGame.ContainsKey("psize") ) {
					int.TryParse( htGame["psize"].ToString(), out serverData.m_Psize );
				}
				
				if( htGame.ContainsKey("status") ) {
					int.TryParse( htGame["status"].ToString(), out serverData.m_Status );
				}
				
				CSDataCenter.s_instance.SaveServerList( serverData );
			}
			
			// The token is read only when the reply also contains "game_list".
			CSInterfaceLogin.s_instance.m_TokenRecord = ht["token"].ToString();
		}
	}
	#endregion
}
