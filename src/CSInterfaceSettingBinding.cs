/*
 * Shows an account-binding form that checks the account and both password fields before asking the
 * data manager to bind. It reports back to whoever opened it through a close callback that runs on
 * every Hide.
 */
using UnityEngine;

/// <summary>
/// 綁定使用者的功能
/// </summary>
public class CSInterfaceSettingBinding : MonoBehaviour 
{
	public UIPanel m_Panel;
	public UIInput m_Account;
    public UIInput m_Password;
    public UIInput m_Password_R;
	public GameObject Community;


	/// <summary>
	/// Set by Show and called by Hide; it stays null until Show is first called.
	/// </summary>
	private System.Action m_CloseCB;


    public void Open()
    {
        base.gameObject.SetActive(true);
    }
    public void lose_()
    {
        base.gameObject.SetActive(false);
    }
	private void Awake ()
	{
		// The community login block is shown only when the scene manager enables community
		// features.
		Community.SetActive (CSSceneManager.s_instance.m_IsUseCommunity);
	}
	
	// 顯示
	public void Show(System.Action CloseCB)
	{
		m_CloseCB = CloseCB;
		
		gameObject.SetActive(true);
		CSUIsManager.s_PanelEffect(m_Panel, true);
	}

	// 返回
	public void ClickReturn()
	{

		// Deletes the "name_" preference before animating out; Hide then runs the close callback.
		PlayerPrefs.DeleteKey("name_");
		CSUIsManager.s_PanelEffect(m_Panel, false, Hide);
	}

	
	public void Hide()
	{
		gameObject.SetActive(false);

		if (m_CloseCB != null)
		{
			m_CloseCB();
		}
	}

	// 綁定	
	public void ClickBinding()
	{
		// An empty account, password or repeated password each stops here with the same incomplete
		// warning for 3 seconds; the two passwords are compared only after all three are filled.
		if (m_Account.value == string.Empty)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Warn_EnterIncomplete"), 3f);
			return;
		}
		
		if (m_Password.value == string.Empty)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Warn_EnterIncomplete"), 3f);
			return; 
		}
		
		if (m_Password_R.value == string.Empty)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Warn_EnterIncomplete"), 3f);
			return; 
		}
		
		if (m_Password.value != m_Password_R.value)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Warn_PasswordDifferent"), 3f);
			return; 
		}

		CSDataManager.s_instance.Binding(m_Account.value, m_Password.value, 1, BindingResult);
	}


	// 綁定結果
	private void BindingResult(int error)
	{
		// The panel closes whatever error code comes back.
		Hide();
	}

	private void LoginSuccess(int Type, bool IsSuccess)
	{
		
	}

	public void ClickFacebook()
	{
	}
	public void ClickGoogle()
	{
	}
	public void ClickTwitter()
	{
	}
}
