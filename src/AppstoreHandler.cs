using System;
using UnityEngine;

public class AppstoreHandler : Singleton<AppstoreHandler> 
{
	System.Action m_CloseCB = null;

	string m_appID_IOS = "YOUR_IOS_APP_ID";
	void SetAppID( string SetAppID ) {
		long app_id;
		if(long.TryParse( SetAppID, out app_id ) )
		{
			m_appID_IOS = SetAppID;
		}
		else
		{
			m_appID_IOS = string.Empty;
		}
	}

	public void openAppOnUrl( string URL ) {
		Debug.Log( "openAppOnUrl:" + URL );
		
		SetAppID( URL );

		if( m_appID_IOS == string.Empty )
		{
			Application.OpenURL( URL );
		}
#if UNITY_IPHONE
		else if( Application.isEditor == false )
		{
		}
#endif
		else
		{
			Debug.Log( "AppstoreHandler:: Cannot open App url in Editor." );
		}
		
	}

	public void openAppInStore( System.Action CloseCB, string URL ) {
		Debug.Log( "openAppInStore:" + URL );

		m_CloseCB = CloseCB;

		SetAppID( URL );

		if( m_appID_IOS == string.Empty )
		{
			Application.OpenURL( URL );
			appstoreClosed();
		}
#if UNITY_IPHONE
		else if(Application.isEditor == false)
		{
			finish();
		}
#endif
		else
		{
			Debug.Log( "AppstoreHandler:: Cannot open Appstore in Editor." );
			finish();
		}
		
	}
	
	public void appstoreClosed()
	{
		Debug.Log ("AppstoreHandler:: Appstore closed.");
		finish();
	}

	private void finish()
	{
		if(m_CloseCB != null)
		{
			m_CloseCB();
			m_CloseCB = null;
		}
	}
	
}
