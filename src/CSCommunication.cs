/*
 * Owns one CSClientSocket and exposes it through static methods and events, forwarding its
 * callbacks while the component is enabled and driving it from Update. Outgoing packets are
 * stamped with a cache time and a running sequence id, recorded in CSPackageManager and sent. Each
 * incoming packet names a Receiver subclass, which is created by reflection and given the
 * parameter table. SendPacket sets a wait flag that a reply clears, and FixedUpdate resets the
 * game if no reply comes within m_MaxTime seconds. FixedUpdate also sends a regular packet every
 * m_RegularSocketNeedTime seconds while connected.
 */
using UnityEngine;
using System;
using System.Net.Sockets;
using System.Collections;
using System.Collections.Generic;

public class CSCommunication : MonoBehaviour {

    public class Sender{
        // client to server	    
        public Sender(){
        }

        /// <summary>
        /// Forwards to the static CSCommunication.SendPacket, so subclasses can send without a
        /// reference to the component.
        /// </summary>
        protected static void SendPacket(string method, Hashtable param, bool IsWaitResult = true){
            CSCommunication.SendPacket(method, param, IsWaitResult);
        }
    }
    	    
    public class Receiver{
        // server to client	    
        public Receiver(){
        }
        
        /// <summary>
        /// Called by OnSocketReceiveData with the packet's parameter table. Subclasses need a
        /// public parameterless constructor because they are created with Activator.CreateInstance.
        /// </summary>
        public virtual void Parse(Hashtable param){
        }
        
        public string ParseString(Hashtable itemData, string key) {
            if (itemData.ContainsKey(key) == true) {
                return itemData[key].ToString();
            }
            return string.Empty;
        }
        
        /// <summary>
        /// Returns 0 when the key is missing, its text is empty, or it does not parse, since
        /// TryParse leaves value at 0 on failure; for example "12a" yields 0.
        /// </summary>
        public int ParseInt(Hashtable itemData, string key) {
            int value = 0;
            if (itemData.ContainsKey(key) == true) {
                string content = itemData[key].ToString();
                if (string.IsNullOrEmpty(content) == false) {
                    int.TryParse(content, out value);
                }
            }
            return value;
        }
        
        /// <summary>
        /// Same rules as ParseInt over the long range; a value such as 3000000000 parses here but
        /// gives 0 through ParseInt.
        /// </summary>
        public long ParseLong(Hashtable itemData, string key) {
            long value = 0;
            if (itemData.ContainsKey(key) == true) {
                string content = itemData[key].ToString();
                if (string.IsNullOrEmpty(content) == false) {
                    long.TryParse(content, out value);
                }
            }
            return value;
        }
    }
    
    private CSClientSocket m_clientSocket;

    /// <summary>
    /// Set by Awake and cleared by OnDestroy; the static methods reach the socket only through it.
    /// </summary>
    private static CSCommunication instance { get; set; }

    public static event Action onConnected;
    public static event Action<CSClientSocket.ErrorCode, string> onError;
    public static event Action onTimeOut;

    private void Awake() {
        instance = this;

        m_clientSocket = new CSClientSocket();
        //設定，不需要等待結果的協定名稱
		m_NotClesrWaitResult.Add("ServerMsgS2C", true);
        m_NotClesrWaitResult.Add("BulletinBattleFailS2C", true);
        m_NotClesrWaitResult.Add("NoticeNewMailS2C", true);
        m_NotClesrWaitResult.Add("NoticeUpdateMissionS2C", true);
        m_NotClesrWaitResult.Add("NoticeUpdateS2C", true);
        m_NotClesrWaitResult.Add("ChangeTeachingFlagS2C", true);
        m_NotClesrWaitResult.Add("LogTeachingFlagS2C", true);
        m_NotClesrWaitResult.Add("ReportPvEResultS2C", true);
        m_NotClesrWaitResult.Add("addItemActivityRecord", true);

        m_NotClesrWaitResult.Add("regularSocketS2C", true);
    }

    void OnDestroy() {
        instance = null;
        m_clientSocket.Shutdown();
    }
    
    /// <summary>
    /// Handlers are attached here and removed in OnDisable, so socket events are forwarded only
    /// while the component is enabled.
    /// </summary>
    void OnEnable()
    {
        m_clientSocket.onConnected += OnSocketConnected;
        m_clientSocket.onReceiveData += OnSocketReceiveData;
        m_clientSocket.onError += OnSocketError;
    }
    
    void OnDisable()
    {
        m_clientSocket.onConnected -= OnSocketConnected;
        m_clientSocket.onReceiveData -= OnSocketReceiveData;
        m_clientSocket.onError -= OnSocketError;
    }

	void Start () 
	{
		StartCoroutine( Active3G() );
	}

	IEnumerator Active3G()
	{
		while( true )
		{
			if( Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork )
			{
				// While on carrier data, a request to this fixed address is made and awaited every
				// 300 seconds; on other network types the loop only waits.
				WWW www = new WWW( "time.nist.gov:13" );
				yield return www;
			}
			yield return new WaitForSeconds( 300f );
		}
	}
	
	private void OnSocketConnected()
	{
		if (onConnected != null)
		{
			onConnected();
		}
	}

	private void OnSocketError(CSClientSocket.ErrorCode error, string message)
	{
		if (onError != null)
		{
			onError(error, message);
		}
	}

    private void OnSocketReceiveData(string methodName, object methodParam)
    {
        // methodName must be a type name that Type.GetType resolves to a concrete Receiver.
        // Otherwise the packet is logged and ignored before the wait state, CSPackageManager or
        // the packet time are touched.
        Type t = Type.GetType(methodName);
        if (t == null)
        {
            Debug.LogError(methodName + " is not exist!");
            return;
        }

        if (!typeof(Receiver).IsAssignableFrom(t) || t.IsAbstract)
        {
            Debug.LogError(methodName + " is not a Receiver!");
            return;
        }

        Receiver receiver = (Receiver)Activator.CreateInstance(t);
        Hashtable Param = (Hashtable)methodParam;

        // 資料接受時，告知此次傳送完成，不需等待
        if (m_NotClesrWaitResult.ContainsKey(methodName) == false)
        {
            // For methods not listed in m_NotClesrWaitResult, a size of 0 or a missing size ends
            // the wait. Any other size only restarts the timeout count, so waiting continues.
            // Listed methods leave the wait state untouched.
            string ParseParamNameSize = "size";
            if (Param.ContainsKey(ParseParamNameSize) == true)//只有等待結果的協定會有 size
            {
                // The size value must be integer text; int.Parse throws on anything else.
                int size = int.Parse(Param[ParseParamNameSize].ToString());

                if (size == 0)
                {
                    instance.m_IsWaitResult = false;
                }
                else
                {
                    instance.m_AccTime = 0;
                }
            }
            else
            {
                instance.m_IsWaitResult = false;
            }
        }

        // An exception from Parse is logged and reported as OTHER_ERROR, and the steps below still
        // run.
        try
        {
            receiver.Parse(Param);
        }
        catch ( System.Exception e )
        {
            Debug.LogError( methodName + " Parse Exception:" + e.Message );
            if ( onError != null )              // 加入錯誤處理 , 以免Parse失敗影響全局回圈
                onError( CSClientSocket.ErrorCode.OTHER_ERROR , e.Message );
        }

        SaveError(methodName, Param);

        // 將該筆封包刪除
        CSPackageManager.RemoveData(Param);

        // 從伺服器回傳的最後一次緩存時間
        string ParseParamNameWhatTime = "whatTime";
        // A non-empty whatTime replaces the stored packet time, which SendPacket sends back with
        // every later packet.
        if (Param.ContainsKey(ParseParamNameWhatTime) == true)
        {
            string nowTime = Param[ParseParamNameWhatTime].ToString();
            if( string.IsNullOrEmpty( nowTime ) == false )
                CSDataCenter.SetPacketTime(nowTime);
        }
    }

    // 酷螢幕：錯誤 , 封包錯誤
    private void SaveError(string methodName, Hashtable Param)
    {
        // Reports a packet-error event for any res other than kRes_Success, except the listed
        // method and result pairs, which return without reporting. Packets without res are not
        // reported, and nothing is reported when CSTalkingData has no instance.
        if (CSTalkingData.s_instance == null)
            return;

        string ParamResName = "res";                                                        // 檢查名稱是否相同(字串)
        if (Param.ContainsKey(ParamResName) == true)
        {
            // res must be integer text; int.Parse throws otherwise.
            int res = int.Parse(Param[ParamResName].ToString());                            // 數值轉換(字串轉整數)

            if (res != (int)ErrorCode.kRes_Success)                                         // 判斷回覆是否有錯誤
            {
                if( res == (int)ErrorCode.kRes_NotExist )
				{
					if(methodName == "EntertainIDC2S")//改名使用
						return;
				}
                else if (res == (int)ErrorCode.kRes_AlreadyExist)
                {
                    if (methodName == "LoginS2C")//切財阜會先用Facebook
                        return;
					if(methodName == "CodeRedemptionS2C")//改名使用
						return;
                }
                else if (res == (int)ErrorCode.kRes_NotEnough)
                {
					if(methodName == "CodeRedemptionS2C")//改名使用
						return;
                }
                else if (res == (int)ErrorCode.kRes_Empty)
                {
                    if (methodName == "AddFriendS2C")
                        return;
                    if (methodName == "CodeRedemptionS2C")
                        return;
                }
                else if (res == (int)ErrorCode.kCreate_PlayerNameLengthIllegal)
                {
                    if (methodName == "CreatePlayerC2S")//改名使用
                        return;
                }
                else if (res == (int)ErrorCode.kKueScreen_IsRecivedGift)
                {
                    if (methodName == "ResponsesAddFriendS2C")
                        return;
                    if (methodName == "AddFriendS2C")
                        return;
                }
                else if( res == (int)ErrorCode.kNowItemAlreadyExchange)
                {
                    if (methodName == "CodeRedemptionC2S")
                        return;
                }

                CSTalkingData.s_instance.OnEvent("封包錯誤", methodName, res.ToString());
            }
        }
    }

    //清除資訊
    public static void Shutdown()
    {
        // Clears the wait flag as well, so FixedUpdate does not time out waiting for a reply on a
        // closed socket.
        if (instance != null)
        {
            instance.m_IsWaitResult = false;
            instance.m_clientSocket.Shutdown();
        }
    }


	static System.Net.Sockets.AddressFamily newAddressFamily = AddressFamily.InterNetwork;

	// 判斷 hostName 的 ipv4 或 ipv6 , 再連線
	public static void Connect( string hostName , int portNumber )
    {
        if( instance != null )
        {
			// 根據使用者網路環境，判斷 v4 or v6
			string newHostIP = string.Empty;
			// Resolves the host into an address and family, then connects to that address instead
			// of the given name, keeping the family in a static field. Does nothing when no
			// instance exists.
			Ipv6.getIPType( hostName, portNumber.ToString() , out newHostIP, out newAddressFamily );
			Debug.Log( "Socket " + "AddressFamily:" + newAddressFamily.ToString() + " ServerIp:" + newHostIP );
			hostName = newHostIP;

            instance.m_clientSocket.Connect(hostName, portNumber, newAddressFamily);
        }
    }
    
    void Update()
    {
        m_clientSocket.Update();
    }

    public float m_RegularSocketTimer = 0;
    public const float m_RegularSocketNeedTime = 40f;
        
    void FixedUpdate()
    {
        // A timer at or below zero sends the regular packet and restarts the 40 s count. In
        // FixedUpdate, Time.deltaTime returns the fixed step.
        if (m_RegularSocketTimer <= 0f)
        {
            m_RegularSocketTimer = m_RegularSocketNeedTime;
            RegularSocket();
        }
        else
        {
            m_RegularSocketTimer -= Time.deltaTime;
        }

        // 是否不需要等待封包，直接返回
        if (m_IsWaitResult == false)
            return;

        m_AccTime += Time.deltaTime;

        // With the 15 s default, a reply that never arrives ends in a message and a game reset.
        // The flag is cleared first so the reset is not repeated on the next step.
        if (m_AccTime > m_MaxTime)
        {
            // 網路錯誤
            m_IsWaitResult = false;

            if (CSTalkingData.s_instance != null)
                CSTalkingData.s_instance.OnEvent("網路錯誤", "等待封包逾時", "等待封包逾時");
            Debug.LogWarning("網路錯誤 等待封包逾時");

            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Mes_ConnectTimeOut"), 3);

			CSSceneManager.s_instance.ResetGame(false, true, "等待封包逾時，請重新登入", 1);
        }
    }

    public float m_MaxTime = 15f;

    /// <summary>
    /// Method names whose replies never end the wait, filled in Awake; only the keys are checked.
    /// </summary>
    private Dictionary<string, bool> m_NotClesrWaitResult = new Dictionary<string, bool>();

    private bool m_IsWaitResult = false;
    private float m_AccTime = 0f;
    /// <summary>
    /// Running sequence id sent as S_id and used as the CSPackageManager key. It rises by one per
    /// SendPacket and is not reset in this class.
    /// </summary>
    private int m_AccCount = 0;

    /// <summary>
    /// Needs an instance set by Awake. A false IsWaitResult never clears a wait already in
    /// progress, and the timeout count restarts whenever a wait is active after this call.
    /// </summary>
    public static void SendPacket(string method, Hashtable param, bool IsWaitResult = true)
    {
        if( instance.m_IsWaitResult == false )
            instance.m_IsWaitResult = IsWaitResult;
        
        if(instance.m_IsWaitResult)
            instance.m_AccTime = 0;//計算時間歸零

        // 將最後一次的快取時間傳到伺服器檢查是否發生快取誤差問題
        string lastTime = CSDataCenter.GetPacketTime();

        // Hashtable.Add throws if the key exists, so callers must not pass whatTime or S_id
        // themselves, nor reuse a table from an earlier call.
        param.Add("whatTime", lastTime);
        param.Add("S_id", instance.m_AccCount);

        string strParam = MiniJSON.jsonEncode(param);
        CSPackageManager.AddData(instance.m_AccCount, method, strParam);
        instance.m_AccCount++;
        instance.m_clientSocket.SendData(method, strParam);
    }

	// 額外重送
	public static void ReSendPacket(string method, string data)
	{
		// Sends the given text as it is, with no new sequence id, package record or wait tracking.
		instance.m_clientSocket.SendData(method, data);
	}

	public static bool IsConnected()
	{
		if( instance != null )
		{
			return instance.m_clientSocket.isConnected;
		}
		return false;
	}
	
	private void RegularSocket()
	{
		// No regular packet is sent without m_PKHallRoad or a connection. When m_Connection is
		// false the packet carries res 0; otherwise a null table is passed.
		if (CSDataCenter.m_PKHallRoad == null)
		return;
		if( !IsConnected() )
			return;

		Hashtable regularSocket = null;
		if( !CSNetworkManager.s_NowNetwork.m_Connection )
		{
			// 沒有網路時，通知Server
			regularSocket = new Hashtable();
			regularSocket.Add("res", (int)0);
		}
		regularSocketC2S.Send( regularSocket );
	}
}
