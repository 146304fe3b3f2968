/*
 * Keeps one persistent instance that holds static login details and result events. LoginFacebook
 * shows the wait indicator and stores the caller's callback. When the network manager reports no
 * connection, it sets the name to "Facebook" and completes through LoginFacebookOK.
 * LoginFacebookOK and LoginFacebookFail both hide the indicator before passing true or false to
 * the stored callback. ShareCardPicture only sets a busy flag, which blocks repeat calls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Holds a friend's name and id strings.
/// </summary>
public class CSFacebookFriend
{
     public string name;
    public string id;
}

public class CSFacebookScript : MonoBehaviour
{
    public static string facebookId = "YOUR_FACEBOOK_APP_ID";
    public static string facebookPassword = "YOUR_FACEBOOK_PASSWORD";

    /// <summary>
    /// Set by the first Awake and cleared in OnDestroy; Instance returns null before then or after
    /// the object is gone.
    /// </summary>
    protected static CSFacebookScript s_Instance;

    public static bool s_IsInitial = false;

    /// <summary>
    /// POST is completed or already processed.
    /// </summary>
    public static event System.Action<string> onPostCompleted;

    // Facebook.ID
    public static string facebookID
    {
        set;
        get;
    }

    // Facebook.Name
    public static string facebookName
    {
        set;
        get;
    }

    // Facebook.AccessToken
    public static string accessToken
    {
        set;
        get;
    }

    public static bool hasPublishPermission
    {
        set;
        get;
    }

    public static bool hasPublishActions
    {
        set;
        get;
    }

    public static event System.Action<string> onLoginCompleted;
    public static event System.Action<string> onLoginFailed;

    public static event System.Action<string> onReauthorizeCompleted;

    public static event System.Action<string> onGraphRequestCompleted;

    public static event System.Action<string, string, Texture2D> onGetProfilePictureCompleted;

    protected string m_FacebookID = string.Empty;

    private System.Action<ArrayList> onGetFriendsCompleted;

    private System.Action<ArrayList> onInviteFriendsCompleted;

    /// <summary>
    /// Set by LoginFacebook and read by LoginFacebookOK and LoginFacebookFail; a later login
    /// replaces it.
    /// </summary>
    private System.Action<bool> m_LoginFacebookCB = null;

    public string FacebookID { set { m_FacebookID = value; } get { return m_FacebookID; } }

    protected bool m_PictureSharing = false;

    public bool PictureSharing { set { m_PictureSharing = value; } get { return m_PictureSharing; } }

    public static CSFacebookScript Instance
    {
        get
        {
            return s_Instance;
        }
    }

    void Awake()
    {
        // The first instance registers itself and later ones destroy their own GameObject.
        // DontDestroyOnLoad runs in both branches, so the registered object survives scene loads.
        if (s_Instance == null)
        {
            s_Instance = this;
        }
        else
        {
            Debug.Log("Only one can be instance!!!");
            Destroy(this.gameObject);
        }
        DontDestroyOnLoad(this.gameObject);
    }

    void Start()
    {
    }

    void OnDestroy()
    {
        // Clears the static instance only when the registered copy is destroyed.
        if (s_Instance == this)
        {
            s_Instance = null;
        }
    }

    public void CallFBInit()
    {
        Debug.Log("CallFBInit");
    }

    public void ShareCardPicture(Texture2D texture, string message, Action<string, object> completeHandler)
    {
        // Busy guard: while the flag is true, further calls return at once. Only the
        // PictureSharing setter can clear it, so callers must clear it before sharing again.
        if (m_PictureSharing)
        {
            return;
        }
        m_PictureSharing = true;
    }

    protected IEnumerator ShareCardPictureRoutine(string message, Action<string, object> completeHandler)
    {
        yield return null;
    }


    public void CallFBLogout() {
        Debug.Log("CallFBLogout");
    }

    public void LoginFacebook(System.Action<bool> LoginFacebookCB)
    {
        // The wait indicator stays visible until LoginFacebookOK or LoginFacebookFail hides it.
        CSMessageWaitServer.s_instance.SetVisible(true);

        m_LoginFacebookCB = LoginFacebookCB;

        // Offline case: a fixed display name is set and the login is reported as successful with
        // no server step.
        if (CSNetworkManager.s_NowNetwork.m_Connection == false)
        {
            facebookName = "Facebook";
            LoginFacebookOK(string.Empty);
            return;
        }
    }

    private void LoginFacebookOK(string text)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);

        Debug.Log("Login facebook ok");

        // A null callback is allowed; the result is then only logged.
        if (null != m_LoginFacebookCB)
        {
            m_LoginFacebookCB(true);
        }
    }

    private void LoginFacebookFail(string text)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);

        Debug.Log("Login facebook fail " + text);
        // Shows the localized LoginFail message before reporting false.
        CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("LoginFail"), 3);

        if (null != m_LoginFacebookCB)
        {
            m_LoginFacebookCB(false);
        }
    }

}
