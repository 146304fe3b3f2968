/*
 * Login panel for an account shown with its type icon. Show fills the label and icon from the
 * stored current account; the container clicks open or close the account list through the login
 * interface. ClickBinding switches to the binding panel, and ClickLogin logs in with the stored
 * account, password and type.
 */
using UnityEngine;

public class CSLoginPanel_Second_Bindling : CSLoginPanel_Base
{
    public GameObject m_AccountContainer;
    public UILabel m_Account;
    public UISprite m_Icon;
    public UISprite m_IconType;
    public UISprite m_BG;
    public BoxCollider m_Box;

    public override void Show()
    {
        m_Box.enabled = false;

        CSAccount _CSAccount = CSDataManager.s_instance.GetAccount(CSDataManager.s_instance.GetCurrentAccount());
        CSAccountElement.SetIcon(_CSAccount, m_IconType, m_Account, null);
    }

    public void ClickAccountContainer()
    {
        // The collider is enabled only while the container is open; Show disables it again.
        m_Box.enabled = true;
        m_InterfaceLogin.OnAccountContainer(m_AccountContainer, m_Account, m_Icon, m_Box, m_BG);
    }

    public void ClickCloseAccountContainer()
    {
        m_InterfaceLogin.OnAccountContainer(null,
                                        null,
                                        null, null, null);
    }

    public void ClickBinding()
    {
        m_InterfaceLogin.ChangeLoginPanel(CSLoginPanelType.Binding);
    }

    public void ClickLogin()
    {
        int _Type = CSDataManager.s_instance.GetCurrentType();
        m_InterfaceLogin.Login(CSDataManager.s_instance.GetCurrentAccount(), CSDataManager.s_instance.GetCurrentPassword(), _Type, "DoubleDoubleCheck");
    }
}
