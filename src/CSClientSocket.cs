/*
 * Wraps a TcpClient in a length-prefixed JSON protocol and raises its callbacks from whatever
 * thread calls Update. Connect starts BeginConnect, and the completion callback only records the
 * outcome by swapping m_updateMethod. The next Update then either raises onConnected and switches
 * to polling for data, or reports the failure. Each received frame is a 4-byte big-endian length
 * followed by UTF-8 JSON holding a method name and a parameter object, delivered through
 * onReceiveData. Errors found while connecting or receiving go through HandleError, which shuts
 * the socket down before raising onError.
 */
using UnityEngine;
using System;
using System.Net;
using System.Net.Sockets;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class CSClientSocket
{
    public enum ErrorCode
    {
        NONE,
        NETWORK_NOT_AVAILABLE,
        CONNECT_REFUSED,
        CONNECT_TIMEOUT,
        CONNECT_BROKEN,
        OTHER_ERROR,
    }

    private TcpClient m_tcpClient;
    /// <summary>
    /// State slot run by Update. It is null when idle or shut down, ConnectSucceededMethod or
    /// ConnectFailedMethod once after a connect attempt, then ReceiveDataMethod for the calls that
    /// follow a successful connect.
    /// </summary>
    private Action m_updateMethod;
    private const string kMethodNameKey = "methodName";
    private const string kMethodParamKey = "paramObject";

    private string m_errorMessage = string.Empty;
    private ErrorCode m_errorCode;
    private AddressFamily m_newAddressFamily;

    public event Action onConnected;
    public event Action<string, object> onReceiveData;
    public event Action<ErrorCode, string> onError;

    public bool isConnected
    {
        get;
        private set;
    }

    private bool isNetworkAvailable
    {
        get
        {
            return Application.internetReachability != NetworkReachability.NotReachable;
        }
    }

    /// <summary>
    /// Shuts down before notifying, so onError listeners already see isConnected false and no
    /// pending update step. The code and message come from the fields set by the caller.
    /// </summary>
    private void HandleError()
    {
        Debug.LogWarning("HandleError " + m_errorMessage);
        Shutdown();
        if (onError != null)
        {
            onError(m_errorCode, m_errorMessage);
        }
    }

    private void HandleError(ErrorCode code, string message)
    {
        m_errorCode = code;
        m_errorMessage = message;
        HandleError();
    }

    /// <summary>
    /// Maps Winsock error numbers from a SocketException to this enum; any other exception type or
    /// number gives OTHER_ERROR.
    /// </summary>
    private ErrorCode GetExceptionErrorCode(Exception e)
    {
        SocketException sockect = e as SocketException;
        if (sockect != null)
        {
            switch (sockect.ErrorCode)
            {
                case 10061: //WSAECONNREFUSED
                    return ErrorCode.CONNECT_REFUSED;
                case 10053: //WSAECONNABORTED
                case 10060: //WSAETIMEDOUT
                    return ErrorCode.CONNECT_TIMEOUT;
                case 10052: //WSAENETRESET
                case 10054: //WSAECONNRESET
                case 10064: //WSAEHOSTDOWN
                    return ErrorCode.CONNECT_BROKEN;
            }
        }
        return ErrorCode.OTHER_ERROR;
    }

    /// <summary>
    /// Runs as the BeginConnect callback, which may be a thread-pool thread, so it raises no events
    /// itself and only stores the outcome for Update to act on. A null result skips EndConnect and
    /// goes straight to the Connected check.
    /// </summary>
    private void OnConnectFinished(IAsyncResult asyncResult)
    {
        try
        {
            if (asyncResult != null)
            {
                m_tcpClient.EndConnect(asyncResult);
            }
            
            if (m_tcpClient.Connected)
            {
                isConnected = true;
                m_updateMethod = ConnectSucceededMethod;
            }
            else
            {
                m_errorCode = ErrorCode.CONNECT_REFUSED;
                m_errorMessage = "Connecting is failed.";
                m_updateMethod = ConnectFailedMethod;
            }
        }
        catch (Exception e)
        {
            m_errorCode = GetExceptionErrorCode(e);
            m_errorMessage = e.Message;
            m_updateMethod = ConnectFailedMethod;
        }
    }

    private void ConnectSucceededMethod()
    {
        if (onConnected != null)
        {
            onConnected();
        }
        // Switching here means later Update calls poll for incoming data instead of raising
        // onConnected again.
        m_updateMethod = ReceiveDataMethod;

        if (CSTalkingData.s_instance != null && CSIAPManager.instance.isSandBox == true)
            CSTalkingData.s_instance.OnEvent("網路錯誤", "ConnectSucceeded", m_newAddressFamily.ToString());
    }

    private void ConnectFailedMethod()
    {
        if (CSTalkingData.s_instance != null && CSIAPManager.instance.isSandBox == true)
            CSTalkingData.s_instance.OnEvent("網路錯誤", "ConnectFailed", m_newAddressFamily.ToString());
        HandleError();
    }     

    private const int BUFF_SIZE = 512;

    private const int HEAD_SIZE = 4;

    /// <summary>
    /// Bytes received but not yet consumed as complete frames; a frame split across reads stays
    /// here until its remainder arrives.
    /// </summary>
    private List<byte> m_recvBuffer = new List<byte>();

    private byte[] m_headArray = new byte[HEAD_SIZE];

    /// <summary>
    /// Reusable body buffer, replaced by a larger multiple of BUFF_SIZE when a frame does not fit.
    /// </summary>
    private byte[] m_dataArray = new byte[BUFF_SIZE];

    private void ReceiveDataMethod()
    {
        try
        {
            // A zero-timeout read poll returns without blocking. It reports readable both when
            // data waits and when the peer has closed, and the zero-byte Receive below tells the
            // two apart.
            if (! isConnected || ! m_tcpClient.Client.Poll(0, SelectMode.SelectRead))
            {
                return;
            }
        }
        catch (Exception e)
        {
            Debug.LogWarning(e.Message);
            return;
        }
        
        int length = 0;
        try
        {
            // Reads only the bytes already available, so the call does not wait for more; after
            // the peer closes, Available is 0 and Receive returns 0.
            byte[] temp = new byte[m_tcpClient.Available];
            length = m_tcpClient.Client.Receive(temp);
            if (length == 0)
            {
                // when connection breaks, the Receive return 0 bytes.
                HandleError(ErrorCode.CONNECT_BROKEN, "Connection is broken!");
                return;
            }
            m_recvBuffer.AddRange(temp);
        }
        catch (Exception exception)
        {
            Debug.LogWarning(exception.Message);
            ErrorCode error = GetExceptionErrorCode(exception);
            // Only recognised socket errors close the connection; OTHER_ERROR is logged and the
            // socket stays open for the next poll.
            if (error != ErrorCode.OTHER_ERROR)
            {
                HandleError(error, exception.Message);
            }
            return;
        }
        
        // Extracts as many whole frames as the buffer holds. The loop needs more than HEAD_SIZE
        // bytes, and the break stops it at a partial body. Example: header bytes 00 00 00 0A give
        // dataLength 10 and packetLength 14, so 14 bytes must be buffered before that frame is
        // taken.
        while (m_recvBuffer.Count > HEAD_SIZE)
        {
            m_recvBuffer.CopyTo(0, m_headArray, 0, HEAD_SIZE);
            int dataLength = BitConverter.ToInt32(m_headArray, 0);
            dataLength = IPAddress.NetworkToHostOrder(dataLength);
            int packetLength = dataLength + HEAD_SIZE;
            if (packetLength > m_recvBuffer.Count)
            {
                break;
            }
            
            if (m_dataArray.Length < dataLength)
            {
                // Rounds up to the next multiple of BUFF_SIZE above dataLength: 700 bytes gives
                // (700 / 512 + 1) * 512 = 1024.
                m_dataArray = new byte[(dataLength / BUFF_SIZE + 1) * BUFF_SIZE];
            }
            
            m_recvBuffer.CopyTo(HEAD_SIZE, m_dataArray, 0, dataLength);
            // Removing the whole frame keeps the next header at index 0 for the following pass.
            m_recvBuffer.RemoveRange(0, packetLength);
            
            string jsonData = Encoding.UTF8.GetString(m_dataArray, 0, dataLength);
            Debug.Log("receive:" + jsonData);

            if (onReceiveData != null)
            {
                // The payload must decode to an object holding both methodName and paramObject;
                // the parameter value is passed on as decoded.
                Hashtable jsonObject = (Hashtable)MiniJSON.jsonDecode(jsonData);
                onReceiveData(jsonObject[kMethodNameKey].ToString(), jsonObject[kMethodParamKey]);
            }
        }
    }

    /// <summary>
    /// Must be called regularly from the main loop; nothing is raised or received without it.
    /// </summary>
    public void Update()
    {
        if (m_updateMethod != null)
        {
            m_updateMethod();
        }
    }

    public void Connect( string hostName, int portNumber , AddressFamily newAddressFamily )
    {
        this.m_newAddressFamily = newAddressFamily;

        // Without network this reports NETWORK_NOT_AVAILABLE directly, without Shutdown, so any
        // existing client and state are left as they were.
        if( !isNetworkAvailable )
        {
            m_errorCode = ErrorCode.NETWORK_NOT_AVAILABLE;
            m_errorMessage = "Network is not available.";
            Debug.Log( m_errorMessage );
            if ( onError != null )
            {
                onError( m_errorCode , m_errorMessage );
            }
            return;
        }
        
        // An IPv6 family needs a client created for that family; otherwise the default constructor
        // is used.
        if( this.m_newAddressFamily == AddressFamily.InterNetworkV6 )
        {
            Debug.Log( "***************** IPv6 *****************" ) ;

            m_tcpClient = new TcpClient( AddressFamily.InterNetworkV6 );
        }
        else
        {
            Debug.Log( "***************** IPv4 *****************" ) ;

            m_tcpClient = new TcpClient( );
        }

        try
        {
            if (CSTalkingData.s_instance != null && CSIAPManager.instance.isSandBox == true)
                CSTalkingData.s_instance.OnEvent("網路錯誤", "ConnectBegin", m_newAddressFamily.ToString());

            // Returns immediately; the outcome arrives through OnConnectFinished and is acted on
            // by a later Update.
            m_tcpClient.BeginConnect(hostName, portNumber, OnConnectFinished, null);

            Debug.Log( "connecting to " + hostName + ":" + portNumber );
        }
        catch (Exception e)
        {
            HandleError(GetExceptionErrorCode(e), e.Message);
        }
    }

    /// <summary>
    /// Leaves the object ready for another Connect: the client is closed and released, partial
    /// frames are discarded, Update goes idle and isConnected is false.
    /// </summary>
    public void Shutdown()
    {
        if (m_tcpClient != null)
        {
            m_tcpClient.Close();
            m_tcpClient = null;
        }
        
        // clear buffer
        m_recvBuffer.Clear();
        
        m_updateMethod = null;
        
        isConnected = false;
        
        Debug.LogWarning("ClientSocket shutdown.");
    }

    public void SendData(string methodName, string methodParam)
    {
        if (! isConnected)
        {
            Debug.LogWarning("Send: " + methodName + " fail, socket not connected.");
            return;
        }
        try
        {
            // A zero-timeout write poll skips the send instead of blocking when the socket cannot
            // accept data.
            if ( !m_tcpClient.Client.Poll(0, SelectMode.SelectWrite) )
            {
                Debug.LogWarning("Send: " + methodName + " fail, socket cannot write.");
                return;
            }
            
            Hashtable root = new Hashtable();
            root.Add(kMethodNameKey, methodName);
            // methodParam is stored as a string, so the parameters travel as a JSON-encoded string
            // inside the outer object.
            root.Add(kMethodParamKey, methodParam);
            string jsonData = MiniJSON.jsonEncode(root);

            byte[] jsonBytes = Encoding.UTF8.GetBytes(jsonData);
            
            // send head
            int netLength = IPAddress.HostToNetworkOrder(jsonBytes.Length);
            // Header and body use the framing that ReceiveDataMethod parses: the body's UTF-8 byte
            // count in network byte order, then the body.
            byte[] lengthBytes = BitConverter.GetBytes(netLength);
            m_tcpClient.Client.Send(lengthBytes);
            
            // send body
            m_tcpClient.Client.Send(jsonBytes);
            
            Debug.Log("Send: " + jsonData);
        }
        catch
        {
            // Send failures are only logged; the connection state is not changed here.
            Debug.LogWarning("Send: " + methodName + " fail, socket write exception.");
        }
    }
}
