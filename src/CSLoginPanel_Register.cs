/*
 * Registration form panel. ClickEnter warns on an empty account, password or repeated password, or
 * on two passwords that differ. Otherwise it calls Login with type 1 and the repeated password,
 * and ClickReturn goes back to the account panel.
 */
using UnityEngine;

public class CSLoginPanel_Register : CSLoginPanel_Base
{
    public UIInput m_Account;
    public UIInput m_Password;
    public UIInput m_Password_R;

    /// <summary>
    /// Show is empty, so opening this panel does nothing extra.
    /// </summary>
    public override void Show()
    {

    }

    public void ClickEnter()
    {
        if (m_Account.value == string.Empty)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Warn_EnterIncomplete"), 3);
            return;
        }

        if (m_Password.value == string.Empty)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Warn_EnterIncomplete"), 3);
            return;
        }

        if (m_Password_R.value == string.Empty)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Warn_EnterIncomplete"), 3);
            return;
        }

        if (m_Password.value != m_Password_R.value)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Warn_PasswordDifferent"), 3);
            return;
        }

        m_InterfaceLogin.Login(m_Account.value, m_Password.value, 1, m_Password_R.value);
    }

    public void ClickReturn()
    {
        m_InterfaceLogin.ShowAccountPanel();
    }
}
