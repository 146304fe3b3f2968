/*
 * Runs an in-game toggle panel whose switches flip fight and UI flags held on CSDataCenter, plus
 * the enabled state of the scene's log console, with one icon per switch mirroring its flag.
 * Access is gated by s_CheckShow, which needs this manager in the scene and a PK hall record with
 * a Status of at least 10. When that gate is closed, s_Init clears every flag. F4 or Show toggles
 * the panel and resyncs all icons from the stored flags, while the fight-info, get-need and server
 * switches act as exclusive tabs. One switch posts the login token and role UID to the game server
 * through a coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CSFavoriteManager : MonoBehaviour
{
	[SerializeField]private GameObject m_Favorite;
	[SerializeField]private GameObject m_WaitServer;

	[SerializeField]private GameObject m_IconJabKill;
	[SerializeField]private GameObject m_IconInvincible;
	[SerializeField]private GameObject m_IconNoDizzy;
	[SerializeField]private GameObject m_IconStopTime;
	[SerializeField]private GameObject m_IconUseSkill;
	[SerializeField]private GameObject m_IconAIShutdown;
	[SerializeField]private GameObject m_IconGameLog;
	[SerializeField]private GameObject m_IconFightInfo;
	[SerializeField]private GameObject m_IconGetNeed;
	[SerializeField]private GameObject m_IconServer;
	public static CSFavoriteManager s_instance;

	public static bool s_CheckShow { 
		get{
			// Reads s_instance, so this is false if the manager is not in the scene.
			if( s_instance == null || !s_instance.CheckNetworkType ){
				return false;
			}
			if(CSDataCenter.m_PKHallRoad == null){ return false; }
			// A Status below 10 keeps the gate closed: with the manager present, a Status of 9
			// gives false and 10 gives true.
			if(CSDataCenter.m_PKHallRoad.Status < 10){ return false; }
			return true;
		} 
	}

	/// <summary>
	/// As written this always passes, so s_CheckShow depends only on the manager's presence and the
	/// hall status.
	/// </summary>
	private bool CheckNetworkType{ get {
			return true;
		}
	}

    /// <summary>
    /// CSDataCenter.s_instance and CSSceneManager.s_instance must already exist, since the reset
    /// writes to both even when this manager is absent. When the gate is open nothing is touched
    /// and earlier flag values stay.
    /// </summary>
    public static void s_Init()
    {
        if (!s_CheckShow)
        {
            // The null check lets the flags be cleared even before any manager has woken.
            if (s_instance != null)
            {
                s_instance.m_Favorite.SetActive(false);
            }
            CSDataCenter.s_instance.m_FightJabKill = false;
            CSDataCenter.s_instance.m_FightInvincible = false;
            CSDataCenter.s_instance.m_FightNoDizzy = false;
            CSDataCenter.s_instance.m_FightStopTime = false;
            CSDataCenter.s_instance.m_FightUseSkill = false;
            CSDataCenter.s_instance.m_FightAIShutdown = false;
            CSDataCenter.s_instance.m_UIFightInfo = false;
            CSDataCenter.s_instance.m_UIGetNeed = false;
            CSDataCenter.s_instance.m_UIServer = false;
            CSSceneManager.s_instance.m_LogConsole.enabled = false;
        }
    }

	void Awake(){
		// The last manager to wake becomes the shared instance that s_CheckShow and s_Init read.
		s_instance = this;
	}
	
	void Update(){
		// Pressing F4 a second time hides the panel, because Show flips its visibility instead of
		// forcing it on.
		if (Input.GetKeyDown(KeyCode.F4)){
			Show();
		}
	}
	
	public void Show()
	{
		if( !s_CheckShow ){ return; }
		// The icons below are refreshed whether this opens or closes the panel, so they always
		// match the stored flags.
		m_Favorite.SetActive( !m_Favorite.activeSelf );
		m_IconJabKill	.SetActive( CSDataCenter.s_instance.m_FightJabKill );
		m_IconInvincible.SetActive( CSDataCenter.s_instance.m_FightInvincible );
		m_IconNoDizzy	.SetActive( CSDataCenter.s_instance.m_FightNoDizzy );
		m_IconStopTime	.SetActive( CSDataCenter.s_instance.m_FightStopTime );
		m_IconUseSkill	.SetActive( CSDataCenter.s_instance.m_FightUseSkill );
		m_IconAIShutdown.SetActive( CSDataCenter.s_instance.m_FightAIShutdown );
		m_IconFightInfo	.SetActive( CSDataCenter.s_instance.m_UIFightInfo );
		m_IconGetNeed	.SetActive( CSDataCenter.s_instance.m_UIGetNeed );
		m_IconServer	.SetActive( CSDataCenter.s_instance.m_UIServer );
		m_IconGameLog	.SetActive( CSSceneManager.s_instance.m_LogConsole.enabled );
		CSFavorite_GetNeed.s_instance.Refresh();
	}
	
	//--------------------------------------------------------------------------------------
	private void ClcikHide(){
		m_Favorite.SetActive(false);
	}

	private void ClcikOptionShow(){
		// Slides the panel back to its local origin over 0.15 s at a linear rate; AutoKill removes
		// the tween once it completes.
		Holoville.HOTween.HOTween.To(m_Favorite.transform,0.15f,new Holoville.HOTween.TweenParms().Prop("localPosition",new Vector3(0f,0f,0f)).Ease(Holoville.HOTween.EaseType.Linear).AutoKill(true));
	}
	private void ClcikOptionHide(){
		// Moves the panel to 245 units left on x over the same 0.15 s, the position used when the
		// options are tucked away.
		Holoville.HOTween.HOTween.To(m_Favorite.transform,0.15f,new Holoville.HOTween.TweenParms().Prop("localPosition",new Vector3(-245f, 0f, 0f)).Ease(Holoville.HOTween.EaseType.Linear).AutoKill(true));
	}
	
	private void ClcikJabKill(){
		// Each handler of this kind inverts one stored flag and then sets its icon from the new
		// value, so icon and flag stay matched.
		CSDataCenter.s_instance.m_FightJabKill=!CSDataCenter.s_instance.m_FightJabKill;
		m_IconJabKill.SetActive(CSDataCenter.s_instance.m_FightJabKill);
	}
	private void ClcikInvincibe(){
		CSDataCenter.s_instance.m_FightInvincible=!CSDataCenter.s_instance.m_FightInvincible;
		m_IconInvincible.SetActive(CSDataCenter.s_instance.m_FightInvincible);
	}
	private void ClcikNoDizzy(){
		CSDataCenter.s_instance.m_FightNoDizzy=!CSDataCenter.s_instance.m_FightNoDizzy;
		m_IconNoDizzy.SetActive(CSDataCenter.s_instance.m_FightNoDizzy);
	}
	private void ClcikStopTime(){
		CSDataCenter.s_instance.m_FightStopTime=!CSDataCenter.s_instance.m_FightStopTime;
		m_IconStopTime.SetActive(CSDataCenter.s_instance.m_FightStopTime);
	}
	private void ClcikUseSkill(){
		CSDataCenter.s_instance.m_FightUseSkill=!CSDataCenter.s_instance.m_FightUseSkill;
		m_IconUseSkill.SetActive(CSDataCenter.s_instance.m_FightUseSkill);
	}
	private void ClcikAIShowdown(){
		CSDataCenter.s_instance.m_FightAIShutdown=!CSDataCenter.s_instance.m_FightAIShutdown;
		m_IconAIShutdown.SetActive(CSDataCenter.s_instance.m_FightAIShutdown);
	}
	private void ClcikGameLog(){
		CSSceneManager.s_instance.m_LogConsole.enabled=!CSSceneManager.s_instance.m_LogConsole.enabled;
		m_IconGameLog.SetActive(CSSceneManager.s_instance.m_LogConsole.enabled);
	}
	/// <summary>
	/// Fight info, get-need and server act as exclusive tabs: clicking one clears the other two and
	/// toggles itself. For example, with fight info on, clicking get-need leaves fight info false,
	/// get-need true and server false.
	/// </summary>
	private void ClcikFightInfo(){
		SelectGetNeed(false);
		SelectFightInfo(!CSDataCenter.s_instance.m_UIFightInfo);
		SelectServer(false);
	}
	private void SelectFightInfo(bool designate)
	{
		// The flag is written first, and the icon and the fight-info plane are both driven from
		// it, so all three agree.
		CSDataCenter.s_instance.m_UIFightInfo = designate;
		m_IconFightInfo.SetActive(CSDataCenter.s_instance.m_UIFightInfo);
		CSFavorite_FightInfo.s_instance.m_Plane.SetActive(CSDataCenter.s_instance.m_UIFightInfo);
	}
	private void ClcikGetNeed(){
		SelectFightInfo(false);
		SelectGetNeed(!CSDataCenter.s_instance.m_UIGetNeed);
		SelectServer(false);

	}
	private void SelectGetNeed(bool designate){
		CSDataCenter.s_instance.m_UIGetNeed=designate;
		m_IconGetNeed.SetActive(CSDataCenter.s_instance.m_UIGetNeed);
		CSFavorite_GetNeed.s_instance.m_Panel.SetActive(CSDataCenter.s_instance.m_UIGetNeed);
	}
	private void ClcikServer(){
		SelectFightInfo(false);
		SelectGetNeed(false);
		SelectServer(!CSDataCenter.s_instance.m_UIServer);
	}
	private void SelectServer(bool designate){
		CSDataCenter.s_instance.m_UIServer=designate;
		m_IconServer.SetActive(CSDataCenter.s_instance.m_UIServer);
		// The server view is opened or closed through its own Show call rather than through a
		// panel reference.
		CSFavorite_Server.s_instance.Show(CSDataCenter.s_instance.m_UIServer);
	}

	//--------------------------------------------------------------------------------------
	private void ClcikClearServerTemp(){
		Hashtable ht = new Hashtable();
        if (!CSNetworkManager.s_NowNetwork.m_Connection){
			ht.Add("res",0);
		}
		StartCoroutine(WaitGetResult(ht));
	}
	
	private IEnumerator WaitGetResult(Hashtable ht = null) {	
		// Builds an HTTPS address from CSNetworkManager.host; the form carries the login token and
		// the UID from m_PKRoleInfo.
		string url = string.Format("https://{0}/BAGameServer/WizCmd/Freedom" , CSNetworkManager.host );
		WWWForm param = new WWWForm();
		param.AddField("token" , CSInterfaceLogin.s_instance.m_TokenRecord);
		param.AddField("auid" , CSDataCenter.m_PKRoleInfo.UID );
		WWW www = new WWW(url , param);
		// Yields until the request finishes. A non-empty error is logged and leaves the panel
		// open, while a success logs the response body and closes the panel.
		yield return www;
		if (!string.IsNullOrEmpty(www.error)) {
			Debug.Log (www.error);
		} else{
			Debug.Log (www.text );
			m_Favorite.SetActive(false);
		}
	}

	public void WaitServer( bool enable ){
		// Shows or hides the waiting indicator object directly, independent of the access gate.
		m_WaitServer.SetActive(enable);
	}

}
