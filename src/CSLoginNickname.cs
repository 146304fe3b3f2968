/*
 * Lets a new player pick a starter role and a nickname, then asks the server to create the player
 * and logs in on success. Start collects the roles whose unlock level is 0, loads the name filter,
 * and only then fills in a random name and draws the first role. Left and right clicks move a
 * wrapping index into that list, and Update strips filtered characters from the input every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class CSLoginNickname : MonoBehaviour {
	public GameObject NickNameSMS;
	[SerializeField] private UILabel m_RoleName;
	[SerializeField] private UISprite m_BG_Name;
	[SerializeField] private  UISprite m_BG_Attribute;
	
	[SerializeField] private CSTexture m_RolePic;
	[SerializeField] private CSTexture m_FacePic;
	
	[SerializeField] private CSUIAttributeValueItem[] m_AbilityValueItems;
	
	[SerializeField] private UIInput m_InputNickname;
	[SerializeField] private UILabel m_WeakName;

	/// <summary>
	/// Role ids with unlock level 0, in role table order; m_NowIndex points into this list for both
	/// display and creation.
	/// </summary>
	private List<string> s_InitRole = new List<string>();

	private int m_NowIndex;

	/// <summary>
	/// Holds the filtered nickname, rebuilt in every Update.
	/// </summary>
	public string bb= "";
	
	void OnEnable() {
		// Paired with OnDisable so the reply handler fires only while this component is enabled.
		CreatePlayerS2C.onRespond += OnCreatePlayerRespond;
	}
	
	void OnDisable() {
		CreatePlayerS2C.onRespond -= OnCreatePlayerRespond;
	}
	
	void Start() {
		CSReadNickname.s_instance.Init( null );
		CSDatabase.RoleTable Role = CSDatabase.instance.GetRoleTable();

		foreach( KeyValuePair<string, CSDatabase.RoleInfo> data in Role ) {
			if( data.Value.m_unlockLevel == 0 ) {
				s_InitRole.Add( data.Value.m_id);
			}
		}
		
		// InitFinish is the load callback, so the random name and first role appear only once the
		// filter data is ready.
		CSReadNickname.s_instance.LoadFilterData( InitFinish );
	}
	
	void OnDestroy() {
		CSReadNickname.s_instance.RemoveFilterData();
	}
	
	void InitFinish() {
		OnTakeName();
		ShowRole();

	}
	
	void ShowRole() {

		if( s_InitRole.Count > m_NowIndex ) {
			CSDatabase.RoleInfo Role = CSDatabase.instance.GetRoleInfoById( s_InitRole[m_NowIndex]);
			
			m_RoleName.text = Role.m_name;
			m_BG_Attribute.spriteName = "bar_" + Role.m_id;
			
			CSRoleSettingData.CSRoleData roledata = CSRoleSettingData.GetRoleDataByID( s_InitRole[m_NowIndex] );

			m_RolePic.m_Texture.width = (int)roledata.m_RoleSize.x;
			m_RolePic.m_Texture.height = (int)roledata.m_RoleSize.y;
			m_FacePic.m_Texture.width = (int)roledata.m_FaceSize.x;
			m_FacePic.m_Texture.height = (int)roledata.m_FaceSize.y;

			m_FacePic.transform.localPosition = new Vector3(roledata.m_FaceOffset.x, roledata.m_FaceOffset.y, 0 );

			m_RolePic.SetTexture( "Role_Normal", "Texture/Character/" + Role.m_id, -1 );
			m_FacePic.SetTexture( roledata.m_FaceDefault, "Texture/Character/Face", -1 );

			Color StatusColor = new Color( 0.0941f, 1, 0 );

			// Slots 0 to 4 show Jab, Hook, Upper, Vigor and Spirit in that order: the base value
			// goes on the icon and the growth shows as "x " plus the grown value in green.
			m_AbilityValueItems[0].ShowIcon( CSDatabase.PropertyCode.Jab, Role.m_baseJab, 0f, false );
			m_AbilityValueItems[0].m_PropertyValue.text = "x " + Role.m_grownJab;
			m_AbilityValueItems[0].m_PropertyValue.color = StatusColor;
			m_AbilityValueItems[1].ShowIcon( CSDatabase.PropertyCode.Hook, Role.m_baseHook, 0f, false );
			m_AbilityValueItems[1].m_PropertyValue.text = "x " + Role.m_grownHook;
			m_AbilityValueItems[1].m_PropertyValue.color = StatusColor;
			m_AbilityValueItems[2].ShowIcon( CSDatabase.PropertyCode.Upper, Role.m_baseUppercut, 0f, false );
			m_AbilityValueItems[2].m_PropertyValue.text = "x " + Role.m_grownUppercut;
			m_AbilityValueItems[2].m_PropertyValue.color = StatusColor;
			m_AbilityValueItems[3].ShowIcon( CSDatabase.PropertyCode.Vigor, Role.m_baseVigor, 0f, false );
			m_AbilityValueItems[3].m_PropertyValue.text = "x " + Role.m_grownVigor;
			m_AbilityValueItems[3].m_PropertyValue.color = StatusColor;
			m_AbilityValueItems[4].ShowIcon( CSDatabase.PropertyCode.Spirit, Role.m_baseSpirit, 0f, false );
			m_AbilityValueItems[4].m_PropertyValue.text = "x " + Role.m_grownSpirit;
			m_AbilityValueItems[4].m_PropertyValue.color = StatusColor;
			
			// Slot 5 shows the first defense below s_NormalAndWeakAttributeValue, checking Jab
			// then Hook, and falls back to Uppercut when neither is below it; that name replaces
			// "##" in the AwareOf text. A role with Jab at or above the value and Hook below it
			// shows Hook.
			string AbilityDefense = Localization.Get("AwareOf");
			
			if( Role.m_baseDefenseJab < CSGlobalScript.s_NormalAndWeakAttributeValue) {
				AbilityDefense = AbilityDefense.Replace("##", Localization.Get("Strengthen_Jab"));
				m_AbilityValueItems[5].ShowIconRange( CSDatabase.PropertyCode.Defense_Jab, Role.m_baseDefenseJab, false );
			}
			else if( Role.m_baseDefenseHook < CSGlobalScript.s_NormalAndWeakAttributeValue) {
				AbilityDefense = AbilityDefense.Replace("##", Localization.Get("Strengthen_Hook"));
				m_AbilityValueItems[5].ShowIconRange( CSDatabase.PropertyCode.Defense_Hook, Role.m_baseDefenseHook, false );
			}
			else {
				AbilityDefense = AbilityDefense.Replace("##", Localization.Get("Strengthen_UpperCut"));
				m_AbilityValueItems[5].ShowIconRange( CSDatabase.PropertyCode.Defense_Upper, Role.m_baseDefenseUpper, false );
			}
			m_AbilityValueItems[5].m_PropertyValue.text = string.Empty;
			m_WeakName.text = AbilityDefense;
			
		}
	}
	
	
	public void OnTakeName() {
		m_InputNickname.value = CSReadNickname.s_instance.GetRandomName();
	}

	void Update()
	{
		// The ChatFilter output is split on '*' and joined back, so every '*' is removed, typed
		// ones included. For "ab*c" the input becomes "abc", and because there were two parts and
		// the result is not empty, NickNameSMS is shown; this method never hides it.
		if( m_InputNickname.value!=null && m_InputNickname.value!=string.Empty)
		{	
			string cakeName = (string)ChatFilter.Filter(m_InputNickname.value);
			string[] splitns = cakeName.Split('*');

			bb = "";
				
			for( int j =0; j<splitns.Length; j++ )
			{
				bb +=splitns[j];
			}
			
			m_InputNickname.value = bb;
			
			if(splitns.Length>1 && bb != "" )
			{
				NickNameSMS.SetActive(true);
			}			
		}
		
	}
	/// <summary>
	/// Checks run in order: empty, over 12 characters, then filter results 1 and 2, each showing a
	/// 3-second message and stopping. Any other filter result goes on to send.
	/// </summary>
	public void OnTakeNameComplete() {
		Debug.Log(m_InputNickname.value);
		if( string.IsNullOrEmpty( m_InputNickname.value ) ) {
			CSMessageDisplay.s_instance.OnMessageDisplay( Localization.Get( "Warn_EnterPlayerName" ), 3.0f );
			return;
		} else if ( m_InputNickname.value.Length > 12 ) {
			CSMessageDisplay.s_instance.OnMessageDisplay( Localization.Get( "Error_PlayerNameTooLong" ), 3.0f );
			return;
		}
		
		int nResult = CSReadNickname.s_instance.FilterName( m_InputNickname.value );
		
		if( nResult == 1 ) {
			CSMessageDisplay.s_instance.OnMessageDisplay( Localization.Get( "Error_FilterPlayerName1" ), 3.0f );
			return;
		} else if ( nResult == 2 ) {
			CSMessageDisplay.s_instance.OnMessageDisplay( Localization.Get( "Error_FilterPlayerName2" ), 3.0f );
			return;			
		}
		
		// display wait window
		CSInterfaceBattleLoading.s_instance.SetVisible(true, Localization.Get("LoadingPlayerData"), true);
		// OnCreatePlayerRespond always hides this wait display, but hides the loading display only
		// on error.
		CSMessageWaitServer.s_instance.SetVisible(true);
		
		SendCreatPlayer();
	}
	
	/// <summary>
	/// Stores the name and role id on CSInterfaceLogin for the login that follows. When offline it
	/// builds a table with res "0" and sets both free skills of the role to level 1 locally; when
	/// connected, the table stays null.
	/// </summary>
	public void SendCreatPlayer() {
		CSDatabase.RoleInfo Role = CSDatabase.instance.GetRoleInfoById( s_InitRole[m_NowIndex]);
		CSInterfaceLogin.s_PlayerName = m_InputNickname.value;
		CSInterfaceLogin.s_RloeId = Role.m_id;
		
		Hashtable ht = null;
		if( !CSNetworkManager.s_NowNetwork.m_Connection ) {
			ht = new Hashtable();
			ht.Add( "res", "0" );

			CSDatabase.SkillInfo skill = CSDatabase.instance.GetSkillInfoById( Role.m_GiveFreeSkill1 );
			if( skill != null ) {
				skill.skilllv = 1;
			}
			skill = CSDatabase.instance.GetSkillInfoById( Role.m_GiveFreeSkill2 );
			if( skill != null ) {
				skill.skilllv = 1;
			}
		}
		CreatePlayerC2S.Send( m_InputNickname.value, Role.m_id, ht );
	}
	
	/// <summary>
	/// Error 0 calls Login after 0.2 seconds through Invoke by name, so renaming Login breaks this
	/// path. Any other code picks its message key from the number, such as CreatePlayer_3.
	/// </summary>
	private void OnCreatePlayerRespond(int error) {
		CSMessageWaitServer.s_instance.SetVisible(false);
		if( error == 0 ) {
			Invoke("Login", 0.2f);
		}
		else {
			//hide wait window
			CSInterfaceBattleLoading.s_instance.SetVisible(false, null, false);
			CSMessageDisplay.s_instance.OnMessageDisplay( Localization.Get( "CreatePlayer_" + error ), 3.0f );
		}
	}
	
	private void Login() {
		CSInterfaceLogin.s_instance.SendLogin( false );
	}
	
	
	
	/// <summary>
	/// Returns true when any of @#$%^&amp;+= appears in the text: "ab#c" matches, "abc" does not.
	/// </summary>
	public bool ValidateString(string _value) {
		const string Pattern = @"(?=.*[@#$%^&+=])";
		Match m = Regex.Match(_value, Pattern);
		if (m.Success) return true;
		return false;
	}
	

	/// <summary>
	/// Wraps past the end: with three roles, index 2 goes to 0.
	/// </summary>
	public void ClickRight() {
		m_NowIndex++;
		if( m_NowIndex >= s_InitRole.Count ) {
			m_NowIndex = 0;
		}
		ShowRole();
	}
	
	/// <summary>
	/// Wraps below zero: with three roles, index 0 goes to 2.
	/// </summary>
	public void ClickLeft() {
		m_NowIndex--;
		if( m_NowIndex < 0 ) {
			m_NowIndex = s_InitRole.Count - 1;
		}
		
		ShowRole();
	}
}
