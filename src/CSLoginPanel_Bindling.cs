/*
 * Account binding panel: the community buttons show according to the scene flag. Binding sends the
 * account and password with type 1, then returns to the account panel whatever the result.
 */
using UnityEngine;

public class CSLoginPanel_Bindling : CSLoginPanel_Base {

	public UIInput m_Account;
	public UIInput m_Password;
	public UIInput m_Password_R;
	
	public GameObject Community;
	
	void Awake() {
		Community.SetActive( CSSceneManager.s_instance.m_IsUseCommunity );
	}
	
	public override void Show() {
		
	}
	
	/// <summary>
	/// Each empty field gives the same incomplete warning, checked in the order account, password,
	/// repeat; differing passwords give their own warning.
	/// </summary>
	public void ClickBinding() {
		if( m_Account.value == string.Empty ) {
			CSMessageDisplay.s_instance.OnMessageDisplay( Localization.Get("Warn_EnterIncomplete"), 3.0f );
			return;
		}
		else if( m_Password.value == string.Empty ) {
			CSMessageDisplay.s_instance.OnMessageDisplay( Localization.Get("Warn_EnterIncomplete"), 3.0f );
			return;				
		}
		else if( m_Password_R.value == string.Empty ) {
			CSMessageDisplay.s_instance.OnMessageDisplay( Localization.Get("Warn_EnterIncomplete"), 3.0f );
			return;	
		}
		else if( m_Password.value != m_Password_R.value ) {
			CSMessageDisplay.s_instance.OnMessageDisplay( Localization.Get("Warn_PasswordDifferent"), 3.0f );
			return;	
		}
		
		CSDataManager.s_instance.Binding( m_Account.value, m_Password.value, 1, BindingResult );
	}
	
	/// <summary>
	/// The error code is not read; every result returns to the account panel.
	/// </summary>
	void BindingResult( int error ) {
		ClickReturn();
	}
	
	public void ClickReturn() {
		m_InterfaceLogin.ShowAccountPanel();
	}

	/// <summary>
	/// Binds the community account of Type only when that login succeeded.
	/// </summary>
	void LoginSuccess(int Type, bool IsSuccess)
	{
		if (IsSuccess == true)
		{
			CSDataManager.s_instance.Binding_Community( Type, BindingResult );
		}
	}
	
	public void ClickFacebook() {
	}
	
	public void ClickGoogle() {
	}
	
	public void ClickTwitter() {
	}
}
