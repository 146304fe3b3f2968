using UnityEngine;

public class AppsFlyerController : MonoBehaviour {

	public bool tokenSent;

	// Use this for initialization
	void Start () {

				AppsFlyer.setAppsFlyerKey ("YOUR_APPSFLYER_DEV_KEY");


				AppsFlyer.setAppID ("YOUR_APP_ID");
		// The SDK key and app id must be set before init; init repeats the dev key.
		AppsFlyer.init ("YOUR_APPSFLYER_DEV_KEY");
		
		// The string names the GameObject that receives conversion callbacks, so one with that
		// name must exist in the scene.
		AppsFlyer.loadConversionData ("AppsFlyerTrackerCallbacks");	// Optional

				AppsFlyer.setGCMProjectNumber ("YOUR_GCM_PROJECT_NUMBER");	// Optional. For Android SDK ONLY

	}
	
	// Update is called once per frame
	void Update () {
		

	}

	/// <summary>
	/// Receives the conversion payload as a raw string and only prints it.
	/// </summary>
	public void didReceiveConversionData( string conversionData ) {
		print("AppsFlyerTrackerCallbacks:: got conversion data = " + conversionData);
	}
}
