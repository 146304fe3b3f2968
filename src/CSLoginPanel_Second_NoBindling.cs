/*
 * Same login flow as the bound variant, but with a register button instead of binding and with the
 * type icon hidden in Awake.
 */
using UnityEngine;

public class CSLoginPanel_Second_NoBindling : CSLoginPanel_Base
{
    public GameObject m_AccountContainer;
    public UILabel m_Account;
    public UISprite m_Icon;
    public UISprite m_IconType;
    public UISprite m_BG;
    public BoxCollider m_Box;

    private void Awake()
    {
        m_IconType.gameObject.SetActive(false);
    }

    public override void Show()
    {
        m_Box.enabled = false;

        CSAccount _CSAccount = CSDataManager.s_instance.GetAccount(CSDataManager.s_instance.GetCurrentAccount());
        // Runs before SetIcon, so a label longer than 10 characters is saved under name_ with the
        // text it held beforehand.
        if (m_Account.text.Length > 10)
        {
            PlayerPrefs.SetString("name_", m_Account.text);
        }
        
        CSAccountElement.SetIcon(_CSAccount, m_IconType, m_Account, null);
    }

    public void ClickAccountContainer()
    {
        // The collider is turned on only when the container opens; Show turns it off again.
        m_Box.enabled = true;
        m_InterfaceLogin.OnAccountContainer(m_AccountContainer, m_Account, m_Icon, m_Box, m_BG);
    }

    public void ClickCloseAccountContainer()
    {
        m_InterfaceLogin.OnAccountContainer(null,
                                        null,
                                        null, null, null);
    }

    public void ClickRegister()
    {
        m_InterfaceLogin.ChangeLoginPanel(CSLoginPanelType.Register);
    }

    public void ClickLogin()
    {
        int _Type = CSDataManager.s_instance.GetCurrentType();
        m_InterfaceLogin.Login(CSDataManager.s_instance.GetCurrentAccount(), CSDataManager.s_instance.GetCurrentPassword(), _Type, "DoubleDoubleCheck");
    }
}
