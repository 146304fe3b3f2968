/*
 * Drives one lobby entry button. On wake it uses activity data, configured URLs, the network flag
 * and the purchase setting to decide whether the button or its parent is shown, then caches
 * whether its feature is locked. While that cached result is locked, FixedUpdate asks the database
 * to refresh the button's unlock state every physics tick. Once it is unlocked, FixedUpdate drives
 * the note object and effect for the gacha and friend buttons through SetNoteActive. Clicks go to
 * ChangeScene for full interfaces or LoadChildUI for overlays, and both return early when the lock
 * check reports the feature as locked.
 */
using SmoothMoves;
using UnityEngine;

public class CSLobbyButton : MonoBehaviour {
	public LOBBYBUTTONTYPE m_LobbyButtonType;
	/// <summary>
	/// Lock that gates clicks and the unlock display. Awake may overwrite it for the special-battle
	/// button.
	/// </summary>
	public CSDatabase.LockType m_LockType;

	/// <summary>
	/// A second lock checked in OnEnable. When it reports locked, the whole button is deactivated.
	/// </summary>
	public CSDatabase.LockType m_VisibleLockType;

	public TweenColor m_NoteEffect;
	public GameObject m_NoteObject;
	public GameObject m_TutorialEffectAttach;
	/// <summary>
	/// Only read by the SEPCIAL_BATTLE button, to pick the lock of its earliest-unlocking
	/// sub-button.
	/// </summary>
	public CSLobbyButton[] m_SubButton;

	/// <summary>
	/// Cached lock state. It is true until FixedUpdate's unlock refresh returns false, and note
	/// updates only run after that.
	/// </summary>
	private bool m_LockResult;



	void Awake() {
		// Fortification shows only in exchange mode. If no assassin activity exists, the parent is
		// shown and Awake returns early, so the note reset and the lock caching below are skipped
		// and m_LockResult stays false.
		if( m_LobbyButtonType == LOBBYBUTTONTYPE.FORTIFICATION ){
			if( !CSSceneManager.s_instance.m_IsExchange ){
				this.gameObject.SetActive( false );
				return;
			}
			CSActivityData tempAsn = CSDataCenter.s_instance.GetActivityDataByType( ActivityType.Assassin );
			if( tempAsn==null ){
				this.gameObject.transform.parent.gameObject.SetActive( true );
				return;
			} else {
				this.gameObject.transform.parent.gameObject.SetActive( false );
			}
		}

		// The love room button is hidden whenever the current network reports a connection.
		if(CSNetworkManager.s_NowNetwork.m_Connection && m_LobbyButtonType == LOBBYBUTTONTYPE.LOVE_ROOM){
			this.gameObject.SetActive(false);
		}

		// News and web buttons hide their parent container when no URL is configured in the scene
		// manager.
		if( m_LobbyButtonType == LOBBYBUTTONTYPE.NEWS && string.IsNullOrEmpty(CSSceneManager.s_instance.m_NewsURL))
		{
			this.transform.parent.gameObject.SetActive(false);
		}

		if( m_LobbyButtonType == LOBBYBUTTONTYPE.DMM_WEB && string.IsNullOrEmpty(CSSceneManager.s_instance.m_DMMURL))
		{
			this.transform.parent.gameObject.SetActive(false);
		}

		// Assassin shows only while an activity exists and its start time has passed. The found
		// activity is stored in the data center for the assassin interface to use.
		if( m_LobbyButtonType == LOBBYBUTTONTYPE.ASSASSIN ){
			CSActivityData tempAsn = CSDataCenter.s_instance.GetActivityDataByType(ActivityType.Assassin);
			if( tempAsn==null ){
				this.gameObject.transform.parent.gameObject.SetActive(false);
				return;
			}
			
			if( tempAsn.m_TimeStart > CSDataCenter.s_instance.GetNowTime() ){
				this.gameObject.transform.parent.gameObject.SetActive(false);
				return;
			}
			CSDataCenter.s_instance.m_NowAsnActivity = tempAsn;
			this.gameObject.transform.parent.gameObject.SetActive(true);
		}

		// Notes start hidden; FixedUpdate turns them on later for the buttons it tracks.
		SetNoteActive(false);
		
		if(m_LobbyButtonType == LOBBYBUTTONTYPE.STOREDVALUE)
		{
			this.gameObject.SetActive(CSIAPManager.instance.m_IsUseIAP);
		}
		
		// Picks the sub-button whose unlock data has the smallest m_Value. Example: sub-buttons
		// with values 5, 3 and 8 make this button use the lock of the one with 3. Sub-buttons
		// without data are skipped, and if none have data the inspector's m_LockType stays.
		if (m_LobbyButtonType == LOBBYBUTTONTYPE.SEPCIAL_BATTLE) {
			int maxHard = int.MaxValue;
			foreach (CSLobbyButton btn in m_SubButton) {
				CSDatabase.CSTutorialAndLock temData = CSDatabase.instance.GetUnLockData (btn.m_LockType.ToString ());
				if (temData == null) {
					continue;
				}
				if (temData.m_Value < maxHard) {
					maxHard = temData.m_Value;
					m_LockType = btn.m_LockType;
				}
			}
		}

		// An empty wish pool tints the first child sprite black. The click handler checks the pool
		// again at click time.
		if (m_LobbyButtonType == LOBBYBUTTONTYPE.WISH) {
			if(CSDataCenter.s_instance.GetWishPoolDataList().Count == 0) {
				UISprite texture = gameObject.GetComponentInChildren<UISprite> ();
				if (texture != null)
				{
					texture.color = Color.black;
				}
			}
		}
		
		// Cached after any type-specific change to m_LockType, so the special-battle result uses
		// the chosen sub-button lock.
		m_LockResult = CSDatabase.instance.GetLockResult (m_LockType, false);
	}
	
	// Use this for initialization
	void Start ()
	{
		// Registers this button's transform with the prompt manager for each prompt target tied to
		// its destination.
		switch(m_LobbyButtonType)
		{
		case LOBBYBUTTONTYPE.FIGHTING:
			CSPromptManager.s_CheckTargetType(this.transform, CSPromptManager.TargetType.Fight_Elite);
			CSPromptManager.s_CheckTargetType(this.transform, CSPromptManager.TargetType.Fight_General);
			break;
		case LOBBYBUTTONTYPE.HALLROAD:
			CSPromptManager.s_CheckTargetType(this.transform, CSPromptManager.TargetType.Hallroad_Training);
			CSPromptManager.s_CheckTargetType(this.transform, CSPromptManager.TargetType.Hallroad_Equip_Hair);
			CSPromptManager.s_CheckTargetType(this.transform, CSPromptManager.TargetType.Hallroad_Equip_Bikini);
			CSPromptManager.s_CheckTargetType(this.transform, CSPromptManager.TargetType.Hallroad_Equip_Glove);
			CSPromptManager.s_CheckTargetType(this.transform, CSPromptManager.TargetType.Hallroad_Equip_Shoes);
			CSPromptManager.s_CheckTargetType(this.transform, CSPromptManager.TargetType.Hallroad_Equip_Decorative);
			CSPromptManager.s_CheckTargetType(this.transform, CSPromptManager.TargetType.Hallroad_Equip_Waist);
			break;
		case LOBBYBUTTONTYPE.PVP:
			CSPromptManager.s_CheckTargetType(this.transform, CSPromptManager.TargetType.PVP);
			break;
		}
	}
	
	/// <summary>
	/// Only writes when the state differs, so calling this every tick from FixedUpdate does not
	/// toggle the object or the tween again.
	/// </summary>
	public void SetNoteActive(bool Active)
	{
		if(m_NoteObject != null)
		{
			if(m_NoteObject.gameObject.activeSelf != Active)
			{
				m_NoteObject.gameObject.SetActive(Active);
			}
		}

		if(m_NoteEffect != null)
		{
			if(m_NoteEffect.enabled != Active)
			{
				m_NoteEffect.enabled = Active;
			}
		}
	}
	
	void OnEnable(){
		// Refreshes the lock display each time the button becomes active, then hides it if its
		// visibility lock is still locked.
		CSDatabase.instance.SetUnLockButten(this.gameObject, m_LockType);

		bool faLock = CSDatabase.instance.GetLockResult( m_VisibleLockType, false );
		if( faLock ){
			this.gameObject.SetActive( false );
		}
	}
	
	/// <summary>
	/// Handler for buttons that open a full interface. Every case passes "InterfaceLobby" as the
	/// second argument. Nothing happens past the sound when the lock check reports locked.
	/// </summary>
	public void ChangeScene()
	{
		CSButtonAudioScript.ButtonSound(CSButtonAudioScript.Button_Type.CONFIRM);
		bool result = CSDatabase.instance.GetLockResult(m_LockType, true);
		if(result)
		{
			return;
		}
		
		CSInterfaceBattleLoading.s_instance.SetVisible(true);
		
		CSTutorialManager.Instance.Click (0.0f);
		
		// Disabling the collider stops the button from taking further clicks while the next
		// interface loads.
		BoxCollider boxCollider = GetComponent<BoxCollider>();
		if(boxCollider != null)
		{
			boxCollider.enabled = false;
		}
		
		switch(m_LobbyButtonType)
		{
		case LOBBYBUTTONTYPE.FIGHTING:
			CSUIsManager.s_LoadMainUI("InterfaceMapGeneral","InterfaceLobby");
			break;
		case LOBBYBUTTONTYPE.GASHAPON:		
			CSUIsManager.s_LoadMainUI("InterfaceLottery","InterfaceLobby");
			CSTutorialManager.Instance.TutorialEnd( false );
			break;
		case LOBBYBUTTONTYPE.HALLROAD:
			CSUIBoxingHallPanel.OpenPanel("InterfaceLobby");
			break;
		case LOBBYBUTTONTYPE.OUTSIDEGAME:
			CSUIsManager.s_LoadMainUI("InterfaceOutSideGame","InterfaceLobby");
			break;
		case LOBBYBUTTONTYPE.PVP:
			CSUIsManager.s_LoadMainUI("InterfacePVP","InterfaceLobby");
			break;
		case LOBBYBUTTONTYPE.SPECIAL:
			CSUIsManager.s_LoadMainUI("InterfaceSpecial","InterfaceLobby");
			break;
		case LOBBYBUTTONTYPE.ACTIVITY_CENTER:
			CSUIsManager.s_LoadMainUI("InterfaceMission","InterfaceLobby");
			break;
		case LOBBYBUTTONTYPE.ELITE:
			CSUIsManager.s_LoadMainUI("InterfaceElite","InterfaceLobby");
			break;
		case LOBBYBUTTONTYPE.RANK:
			CSUIsManager.s_LoadMainUI("InterfaceRank","InterfaceLobby");
			break;
		case LOBBYBUTTONTYPE.LOVE_ROOM:
			CSUIsManager.s_LoadMainUI("InterfaceLoveRoom","InterfaceLobby");
			break;
		case LOBBYBUTTONTYPE.ASSASSIN:
			CSUIsManager.s_LoadMainUI("InterfaceAssassin","InterfaceLobby");
			break;
		case LOBBYBUTTONTYPE.ROLE_INTERACTIVE:
			CSUIsManager.s_LoadMainUI("InterfaceRoleInteractive","InterfaceLobby");
			break;
		}
	}
	
	/// <summary>
	/// Handler for overlay interfaces. Unlike ChangeScene it shows no loading screen and leaves the
	/// collider enabled.
	/// </summary>
	public void LoadChildUI()
	{
		CSButtonAudioScript.ButtonSound(CSButtonAudioScript.Button_Type.CONFIRM);
		bool result = CSDatabase.instance.GetLockResult(m_LockType, true);
		if(result)
		{
			return;
		}
		
		CSTutorialManager.Instance.Click (0.0f);
		
		switch(m_LobbyButtonType)
		{
		case LOBBYBUTTONTYPE.MAIL:
			CSUIsManager.s_LoadChildUI("InterfaceMailbox");
			break;
		case LOBBYBUTTONTYPE.STOREDVALUE:
			CSUIsManager.s_Load_IAP();
			break;
		case LOBBYBUTTONTYPE.SIGNIN_REWARD:
			CSUIsManager.s_LoadChildUI("InterfaceSignInReward");
			break;
		case LOBBYBUTTONTYPE.SERVER_ACTIVITY:
			break;
		case LOBBYBUTTONTYPE.ACTIVITY_CENTER:
			CSUIsManager.s_LoadMainUI("InterfaceMission","InterfaceLobby");
			break;
		case LOBBYBUTTONTYPE.STORE:
			CSInterfaceStore.s_StoreType = StoreType.Normal;
			CSUIsManager.s_LoadChildUI("InterfaceStore");
			break;
		case LOBBYBUTTONTYPE.SEPCIAL_BATTLE:
			CSInterfaceLobby.s_instance.ClickShowSpecialBattlePanel();
			CSTutorialManager.Instance.DoTutorial ();
			break;
		case LOBBYBUTTONTYPE.FRIEND:
			CSUIsManager.s_LoadChildUI("InterfaceFriend");
			CSTutorialManager.Instance.DoTutorial ();
			break;
		case LOBBYBUTTONTYPE.NEWS:
		    // Prefers the URL from the current network and falls back to the scene manager's news
		    // URL, which Awake required to be non-empty.
		    string sUrl = CSNetworkManager.s_NowNetwork.m_UrlNews;
		    if (string.IsNullOrEmpty(sUrl))
			{
				sUrl = CSSceneManager.s_instance.m_NewsURL;
			}
			CSLoginPanel_News.s_WebUrl = sUrl;
			CSUIsManager.s_LoadChildUI("InterfaceNews");
			break;
		case LOBBYBUTTONTYPE.DMM_WEB:
			// Same fallback as news, using the web URLs. Both cases open the same news interface
			// with the chosen URL.
			string sUrl2 = CSNetworkManager.s_NowNetwork.m_DDMUrl;
			if (string.IsNullOrEmpty(sUrl2))
			{
				sUrl2 = CSSceneManager.s_instance.m_DMMURL;
			}
			CSLoginPanel_News.s_WebUrl = sUrl2;
			CSUIsManager.s_LoadChildUI("InterfaceNews");
			break;
		case LOBBYBUTTONTYPE.FORTIFICATION:
			// The fortification button only shows the localized "NoActivity" message for 3
			// seconds.
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("NoActivity"), 3f);
			break;
		case LOBBYBUTTONTYPE.WISH:
			if(CSDataCenter.s_instance.GetWishPoolDataList().Count > 0) {
				CSUIsManager.s_LoadChildUI("InterfaceWish");
			} else {
				CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Wish_Close"), 3f);
			}
			break;
		case LOBBYBUTTONTYPE.ROLE_INTERACTIVE:
			CSUIsManager.s_LoadChildUI("InterfaceRoleInteractive");
			break;
		}
	}
	
	/// <summary>
	/// Skips work until both singletons exist.
	/// </summary>
	void FixedUpdate(){
		if(CSDatabase.instance == null){
			return;
		}
		if(CSDataCenter.s_instance == null){
			return;
		}

		// While locked, the return of the unlock refresh replaces the cached result, so the first
		// false ends this branch.
		if(m_LockResult){
			m_LockResult = CSDatabase.instance.SetUnLockButten(this.gameObject, m_LockType);
		}else{
			if(m_LobbyButtonType == LOBBYBUTTONTYPE.GASHAPON)
			{
				UpdateGashapon ();
			}else if(m_LobbyButtonType == LOBBYBUTTONTYPE.FRIEND){
				UpdateFriend ();
			}
		}
	}
	
	void UpdateGashapon()
	{
		// Each gacha type compares its own counter with the same free-choose threshold. Example:
		// with a threshold of 10, a counter of 10 shows the note and 9 hides it. Any other gacha
		// type hides it.
		if (CSDataCenter.GachaType == 1) {
			if(CSDataCenter.s_instance.m_LotteryAccTimes_Choice >= CSDataCenter.s_LotteryFreeChooseTimes)
			{
				SetNoteActive(true);
			}else{
				SetNoteActive(false);
			}
		}else if (CSDataCenter.GachaType == 2) {
			if(CSDataCenter.s_instance.m_LotteryAccTimes_Cosplay >= CSDataCenter.s_LotteryFreeChooseTimes)
			{
				SetNoteActive(true);
			}else{
				SetNoteActive(false);
			}
		}else{
			SetNoteActive(false);
		}
	}

	void UpdateFriend()
	{
		// A locked friend feature returns early and leaves the note as it was.
		bool result = CSDatabase.instance.GetLockResult(m_LockType, true);
		if (result) 
		{
			return;
		}
		if(CSDataCenter.s_instance.m_FriendNote_Request || CSDataCenter.s_instance.m_FriendNote_Friend){
			SetNoteActive(true);
		}else{
			SetNoteActive(false);
		}
	}

	/// <summary>
	/// Values are assigned to buttons in the inspector, and each click handler handles only the
	/// values in its own switch.
	/// </summary>
	public enum LOBBYBUTTONTYPE
	{
		//GOTO
		OUTSIDEGAME,GASHAPON,HALLROAD,SPECIAL,ELITE,FIGHTING,PVP,STORE,
		//INTERFACE
		MAIL,STOREDVALUE,SIGNIN_REWARD,SERVER_ACTIVITY,ACTIVITY_CENTER,SEPCIAL_BATTLE,FRIEND,NEWS,RANK,LOVE_ROOM, ROLE_INTERACTIVE, FORTIFICATION, ASSASSIN, WISH, DMM_WEB
	}
}
