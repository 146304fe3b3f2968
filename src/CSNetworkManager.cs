/*
 * Manages the client's connection to the game server as a scene singleton: it sets the active
 * network entry, opens connections, and reacts to success or failure raised through the static
 * CSCommunication and DockingS2C events. A connect request shows a waiting message, and a
 * successful connect runs an optional one-shot callback. If a connection drops while a session key
 * is held, the manager enters docking mode: it reconnects after a delay, or once a match reaches
 * intermission, game over or leave, and then sends the session key to resume. Without a session
 * key, or after 1800 seconds of failed docking, the player is sent back to login.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CSNetworkManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; other code, including the RepeatLogin lambda, reaches the manager through
    /// it.
    /// </summary>
    public static CSNetworkManager s_instance;
    public static string host { get; set; }
    public static int port { get; set; }
    public static string serverId { get; set; }
    /// <summary>
    /// Set only through SetNetwork; OnConnectBegin reads its m_Connection flag and loginVerifyUrl
    /// its m_IP, so SetNetwork must run before either.
    /// </summary>
    public static CSNetwork s_NowNetwork { get; private set; }
    [SerializeField]
    private string m_SaveFilePath;

    /// <summary>
    /// One-shot: cleared after running on success and dropped without running on any failure.
    /// </summary>
    private Action m_ConnectCallback;
    /// <summary>
    /// True from a drop that happens while a session key exists until a reconnect succeeds or the
    /// 1800-second limit is passed.
    /// </summary>
    private bool   m_doDocking        = false;
    /// <summary>
    /// Taken from realtimeSinceStartup, so the docking limit is unaffected by Time.timeScale or
    /// pauses.
    /// </summary>
    private float  m_dockingBeginTime = 0.0f;
    /// <summary>
    /// Reference point for the 10-second wait in DelayReconnect.
    /// </summary>
    private float  m_reconnectBeginTime = 0.0f;
    /// <summary>
    /// Invoked only after the server accepts a docking request.
    /// </summary>
    public Action  m_DockingFinishCB;

    private void Awake()
    {
        s_instance = this;

        // Replaces whatever value was serialized in the inspector.
        m_SaveFilePath = Application.temporaryCachePath;

        this.gameObject.AddComponent<PingConnect>();
    }

    private void OnEnable()
    {
        // Paired with the removals in OnDisable so a disabled manager receives no static events.
        CSCommunication.onConnected += this.OnConnectSuccessful;
        CSCommunication.onError     += this.OnConnectFailed;

        DockingS2C.onRespond += this.OnDockingRespond;
    }

    private void OnDisable()
    {
        CSCommunication.onConnected -= this.OnConnectSuccessful;
        CSCommunication.onError     -= this.OnConnectFailed;

        DockingS2C.onRespond -= this.OnDockingRespond;
    }

    public void SetNetwork(int ID)
    {
        // An unknown ID falls back to the recommended network.
        CSNetwork Info = CSDatabase.instance.GetNetworkInfoDataByID(ID);
        if (Info == null)
        {
            Info = CSDatabase.instance.GetRecommendNetwork();
        }
        this.SetNetwork(Info);
    }
    public void SetNetwork(CSNetwork _network)
    {
        CSNetwork Info = null;
        // A null entry becomes an InitNull placeholder, so reads of s_NowNetwork fields later find
        // an object.
        if (_network == null)
        {
            Info = new CSNetwork();
            Info.InitNull();
        }
        else
        {
            Info = _network.Copy();
        }

        s_NowNetwork = Info;

        // Requires CSSceneManager.s_instance to exist already.
        CSSceneManager.s_instance.m_DataType = CSNetworkManager.s_NowNetwork.m_ResourcesDataType;
        CSSceneManager.s_instance.m_DMMURL = CSNetworkManager.s_NowNetwork.m_DDMUrl;
    }

    private void OnConnectSuccessful()
    {
        CSMessageDisplay.s_instance.OnMessageHide();
        CSMessageWaitServer.s_instance.SetVisible(false);

        if (m_doDocking)
        {
            m_doDocking   = false;

            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Mes_Connect"), -1);
            CSMessageWaitServer.s_instance.SetVisible(true);
            // Resumes the old session with the stored key; the answer arrives in OnDockingRespond.
            DockingC2S.Send(CSDataCenter.s_instance.m_sessionKey, null);

            Debug.Log("Docking Connect successful!");
        }
        else
        {
            Debug.Log("Connect successful!");
        }

        if (m_ConnectCallback != null)
        {
            m_ConnectCallback();
            m_ConnectCallback = null;
        }
    }

    private void RepeatLogin()
    {
        CSMessageClick.s_instance.OnMessageDisplay(Localization.Get("MsgRepeatLogin"), () =>
        {
            CSNetworkManager.s_instance.BackLogin(false, "MsgRepeatLogin !!!!!!!!");
        });
    }
    public void OnConnectFailed(CSClientSocket.ErrorCode error, string message)
    {
        Debug.Log("Connect failed: " + message);
        m_ConnectCallback = null;

        CSMessageWaitServer.s_instance.SetVisible(false);

        // A forced login from elsewhere is handled before any reconnect logic and skips it
        // entirely.
        if (CSDataCenter.s_anotherForceLogin) 
        {
            CSDataCenter.s_anotherForceLogin = false;

            RepeatLogin();
            CSInterfaceBattleLoading.s_instance.SetVisible(true, string.Empty);
            return;
        }

        CSMessageDisplay.s_instance.OnMessageHide();
        // Without a session key there is nothing to resume: each error code logs an analytics
        // event and a message; a broken connection leaves for the login scene, the other codes
        // re-initialise the login interface.
        if (string.IsNullOrEmpty(CSDataCenter.s_instance.m_sessionKey))
        {
            switch (error)
            {
            case CSClientSocket.ErrorCode.CONNECT_BROKEN:
                if (CSTalkingData.s_instance != null)
                {
                    CSTalkingData.s_instance.OnEvent("網路錯誤", "連線錯誤", "連線中斷");
                }

                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Mes_ConnectBroken"), 3);
                BackLogin(false, "Mes_ConnectBroken !!!!!!!!!!!!!!!");
                break;

            case CSClientSocket.ErrorCode.CONNECT_TIMEOUT:
                if (CSTalkingData.s_instance != null)
                {
                    CSTalkingData.s_instance.OnEvent("網路錯誤", "連線錯誤", "連線逾時");
                }

                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Mes_ConnectTimeOut"), 3);
                CSInterfaceLogin.s_instance.Init();
                break;

            case CSClientSocket.ErrorCode.CONNECT_REFUSED:
                if (CSTalkingData.s_instance != null)
                {
                    CSTalkingData.s_instance.OnEvent("網路錯誤", "連線錯誤", "連線被拒");
                }

                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Mes_ConnectRefused"), 3);
                CSInterfaceLogin.s_instance.Init();
                break;

            default:
                if (CSTalkingData.s_instance != null)
                {
                    CSTalkingData.s_instance.OnEvent("網路錯誤", "連線錯誤", "連線失敗");
                }

                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Mes_ConnectFailed"), 3);
                CSInterfaceLogin.s_instance.Init();
                break;
            }
        }
        else
        {
            if (m_doDocking)
            {
                // Example: first drop at 100 s and a failure at 2000 s gives a lapse of 1900,
                // above 1800, so docking is abandoned.
                float lapseTime = Time.realtimeSinceStartup - m_dockingBeginTime;
                if (lapseTime > 1800)
                {
                    m_doDocking = false;

                    CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Mes_ConnectBroken"), 3);
                    BackLogin(false, "Mes_ConnectBroken !!!!!!!!!");
                }
                else 
                {
                    // Resetting the reference makes each further retry wait 10 seconds.
                    m_reconnectBeginTime = Time.realtimeSinceStartup;
                    StartCoroutine(this.DelayReconnect());
                }
            }
            else
            {
                m_doDocking        = true;
                m_dockingBeginTime = Time.realtimeSinceStartup;

                // During active play the reconnect waits until the match leaves play; the delayed
                // path measures from m_reconnectBeginTime, which this branch does not set.
                switch (CSGameManager.s_GameState)
                {
                case GAMESTATE.GAME_INTERMISSION:
                case GAMESTATE.GAMEOVER:
                case GAMESTATE.GAMELEAVE:
                    StartCoroutine(this.DelayReconnect());
                    break;
                default:
                    StartCoroutine(this.WaitingReconnect());
                    break;
                }
            }
        }
    }

    private void OnDockingRespond(int result, string sessoinKey)
    {
        CSMessageDisplay.s_instance.OnMessageHide();
        CSMessageWaitServer.s_instance.SetVisible(false);

        // Lifts the in-game pause once the docking answer arrives.
        if (CSInterfaceGame.s_Instance != null)
        {
            CSInterfaceGame.s_Pause.ClickContinue();
        }

        // Any nonzero result closes the socket and returns to login.
        if (result != 0) 
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Mes_ConnectTimeOut"), 3);
            this.OnConnectEnd();
            BackLogin(false, "Mes_ConnectTimeOut");
            Debug.Log("Docking 失敗");
        }
        else
        {
            Debug.Log("Docking 成功");
            // Stores the key from the reply so a later docking request sends it.
            CSDataCenter.s_instance.m_sessionKey = sessoinKey;

            if (m_DockingFinishCB != null)
            {
                m_DockingFinishCB();
            }
        }
    }

    /// <summary>
    /// Polls the game state once per frame and connects on the first frame it is intermission, game
    /// over or leave.
    /// </summary>
    private IEnumerator WaitingReconnect()
    {
        bool waiting = true;
        while (waiting)
        {
            yield return null;

            switch (CSGameManager.s_GameState)
            {
            case GAMESTATE.GAME_INTERMISSION:
            case GAMESTATE.GAMEOVER:
            case GAMESTATE.GAMELEAVE:
                waiting = false;
                break;
            }
        }

        CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Mes_Connect"), -1);
        CSMessageWaitServer.s_instance.SetVisible(true);
        CSCommunication.Connect(host, port);
    }
    /// <summary>
    /// Example: with m_reconnectBeginTime at 50, Connect is called on the first frame where
    /// realtime reaches 60.
    /// </summary>
    private IEnumerator DelayReconnect()
    {
        CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Mes_Connect"), -1);
        CSMessageWaitServer.s_instance.SetVisible(true);
        while (Time.realtimeSinceStartup - m_reconnectBeginTime < 10.0f)
        {
            yield return null;
        }
        CSCommunication.Connect(host, port);
    }

    /// <summary>
    /// When the stored "ZIP" preference differs from the fixed value, a fixed verify address is
    /// returned; otherwise the current network's m_IP is placed into the URL.
    /// </summary>
    public static string loginVerifyUrl
    {
        get
        {
            if (PlayerPrefs.GetString("ZIP") != "http://cdn.publisher.example/image/")
            {
                return string.Format("https://203.0.113.10:8080/BALoginServer/Login/Verify", CSNetworkManager.s_NowNetwork.m_IP);
            }
            
            return string.Format("https://{0}/BALoginServer/Login/Verify", CSNetworkManager.s_NowNetwork.m_IP);
        }
    }

    /// <summary>
    /// Loads the "Null" scene first, then resets the game with the given flag and text from its
    /// completion callback.
    /// </summary>
    public void BackLogin(bool ConnentEnd, string Text)
    {
        CSUIsManager.s_LoadScene("Null", () => 
        {
            CSSceneManager.s_instance.ResetGame(false, ConnentEnd, Text);
        });
    }
    public void OnConnectBegin(Action ConnectCallback)
    {
        CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Mes_Connect"), -1);
        CSMessageWaitServer.s_instance.SetVisible(true);

        m_ConnectCallback = ConnectCallback;

        // A network without m_Connection opens no socket and is treated as an immediate success,
        // so the callback still runs.
        if (!CSNetworkManager.s_NowNetwork.m_Connection)
        {
            OnConnectSuccessful();
        }
        else
        {
            CSCommunication.Connect(host, port);
        }
    }
    /// <summary>
    /// Shuts down only when a connection is open.
    /// </summary>
    public void OnConnectEnd()
    {
        if (CSCommunication.IsConnected())
        {
            CSCommunication.Shutdown();
        }
    }
}
