/*
 * Draws one saved login account as a list row and handles the row's select, add and remove
 * buttons. SetData stores the account and passes it with the row's widgets to the static SetIcon,
 * which any caller can use to draw an account. Each button handler acts through the CSDataManager
 * and CSInterfaceLogin singletons and closes the account list by calling OnAccountContainer with
 * all nulls. Removal is a two-step path: OnRemoveClick opens a confirmation dialog, and
 * RemoveCallback deletes the account only if the player confirms.
 */
using UnityEngine;

public class CSAccountElement : MonoBehaviour
{
    public UISprite m_IconType;
    public GameObject m_NotBindingIcon;
    public UILabel m_AccountDisplay;
    /// <summary>
    /// Account shown by this row; every click handler reads its m_Account, so SetData must run
    /// before any button is used.
    /// </summary>
    private CSAccount m_Data;

    public void SetData(CSAccount _Data)
    {
        m_Data = _Data;

        SetIcon(m_Data, m_IconType, m_AccountDisplay, m_NotBindingIcon);
    }

    public void OnBtnClick()
    {
        CSButtonAudioScript.ButtonSound(CSButtonAudioScript.Button_Type.CONFIRM);

        // The current account is set before Init runs, so the login interface is rebuilt after the
        // selection has changed.
        CSDataManager.s_instance.SetCurrentAccount(m_Data.m_Account);

        CSInterfaceLogin.s_instance.OnAccountContainer(null, null, null, null, null);
        CSInterfaceLogin.s_instance.Init();
    }

    public void OnAddClick()
    {
        CSButtonAudioScript.ButtonSound(CSButtonAudioScript.Button_Type.CONFIRM);
        CSInterfaceLogin.s_instance.OnAccountContainer(null, null, null, null, null);
        // Adding does not touch stored accounts; it closes the list and switches to the login
        // panel so a new account can be entered.
        CSInterfaceLogin.s_instance.ChangeLoginPanel(CSLoginPanelType.Login);
    }

    public void OnRemoveClick()
    {
        string msg = Localization.Get("DeleteAccount");

        // The "##" placeholder in the localized text is replaced by the account id, wrapped in
        // CSMessage.s_Color and NGUI's [-] colour-closing tag.
        msg = msg.Replace("##", CSMessage.s_Color + m_Data.m_Account + "[-]");

        // Confirming runs RemoveCallback; the cancel lambda only closes the account list and
        // leaves the data unchanged.
        CSMessageChoose.s_instance.OnMessageDisplay(msg, RemoveCallback, () => { CSInterfaceLogin.s_instance.OnAccountContainer(null, null, null, null, null); }, false, 140, string.Empty, string.Empty);
    }

    private void RemoveCallback()
    {
        CSDataManager.s_instance.RemoveAccount(m_Data.m_Account);
        // After removal the list is closed and Init rebuilds the login interface from the reduced
        // account data, as in OnBtnClick.
        CSInterfaceLogin.s_instance.OnAccountContainer(null, null, null, null, null);
        CSInterfaceLogin.s_instance.Init();
    }

    public static void SetIcon(CSAccount Account, UISprite Icon, UILabel AmountLabel, GameObject NotBindingIcon)
    {
        // A null account blanks the label and hides the icon. AmountLabel is used without a null
        // check here and below, so it must always be assigned, while Icon and NotBindingIcon may
        // be null.
        if (Account == null)
        {
            AmountLabel.text = string.Empty;
            if (Icon != null)
            {
                Icon.gameObject.SetActive(false);
            }

            return;
        }

        // A non-empty display name wins; otherwise the raw account id is shown.
        if (Account.m_Name != string.Empty && Account.m_Name != null)
        {
            AmountLabel.text = Account.m_Name;
        }
        else
        {
            AmountLabel.text = Account.m_Account;
        }

        if (Icon != null)
        {
            Icon.gameObject.SetActive(true);

            // The not-bound marker is hidden first and shown again only in the Guest branch, so a
            // row reused for another account keeps no stale marker.
            if (NotBindingIcon != null)
            {
                NotBindingIcon.gameObject.SetActive(false);
            }

            if (Account.m_Type == (int)EnumDatabase.AccountType.Facebook)
            {
                Icon.spriteName = "facebook_icon";
            }
            else if (Account.m_Type == (int)EnumDatabase.AccountType.Google)
            {
                Icon.spriteName = "google_icon";
            }
            else if (Account.m_Type == (int)EnumDatabase.AccountType.Twitter)
            {
                Icon.spriteName = "twitter_icon";
            }
            else if (Account.m_Type == (int)EnumDatabase.AccountType.Device)
            {
                // Device and Guest share the same sprite; only Guest also shows the not-bound
                // marker.
                Icon.spriteName = "LOCK";
            }
            else if (Account.m_Type == (int)EnumDatabase.AccountType.Guest)
            {
                Icon.spriteName = "LOCK";
                if (NotBindingIcon != null)
                {
                    NotBindingIcon.gameObject.SetActive(true);
                }
            }
            else
            {
                // Any type not matched above shows no icon at all.
                Icon.gameObject.SetActive(false);
            }
        }
    }
}
