/*
 * Account login panel: it shows the community buttons according to the scene flag, requires both
 * fields, and logs in with the 帳號 type.
 */
using UnityEngine;

public class CSLoginPanel_Login : CSLoginPanel_Base {
	
	public UIInput m_Account;
	public UIInput m_Password;
	
	public GameObject Community;
	
	void Awake() {
		Community.SetActive( CSSceneManager.s_instance.m_IsUseCommunity );
	}
	
	public override void Show() {
		
	}
	
	public void ClickEnter() {
		if( m_Account.value == string.Empty ) {
			CSMessageDisplay.s_instance.OnMessageDisplay( Localization.Get("Warn_EnterIncomplete"), 3.0f );
			return;
		}
		else if( m_Password.value == string.Empty ) {
			CSMessageDisplay.s_instance.OnMessageDisplay( Localization.Get("Warn_EnterIncomplete"), 3.0f );
			return;				
		}
		// The community login below passes the same fixed last argument.
		m_InterfaceLogin.Login( m_Account.value, m_Password.value, (int)CSInterfaceLogin.s_LoginType.帳號, "DoubleDoubleCheck" );
	}
	
	public void ClickReturn() {
		m_InterfaceLogin.ShowAccountPanel();
	}
	
	public void ClickFacebook() {
	}
	
	public void ClickGoogle() {
	}
	
	public void ClickTwitter() {
	}
	
	/// <summary>
	/// On a successful community login, records its type and logs in again with the account and
	/// password already stored on the login interface.
	/// </summary>
	void LoginSuccess(int Type, bool IsSuccess) {
		if (IsSuccess == true) {
			m_InterfaceLogin.m_TypeRecord = Type;
			m_InterfaceLogin.Login( m_InterfaceLogin.m_AcccountRecord, m_InterfaceLogin.m_PasswordRecord, m_InterfaceLogin.m_TypeRecord, "DoubleDoubleCheck" );	
		}
	}
}
