/*
 * Checks connectivity once when the component starts. It resolves the server host and port through
 * Ipv6.getIPType into an address and an address family. It then reads Unity's reachability and
 * shows a localized connection-error message when the device is unreachable. Finally it pings the
 * resolved address in a coroutine, which hides the message display when it finishes, whether the
 * ping answered or ran out of time.
 */
using UnityEngine;
using System.Collections;
using System.Net.Sockets;

public class CSCheckInternet : MonoBehaviour
{
    /// <summary>
    /// 沒有網路連接
    /// </summary>
    public const int NotReachable = 0;

    /// <summary>
    /// Wifi
    /// </summary>
    public const int ReachableViaLocalAreaNetwork = 1;

    /// <summary>
    /// 數據電信網路
    /// </summary>
    public const int ReachableViaCarrierDataNetwork = 2;

    /// <summary>
    /// Replaced in Start by the address from Ipv6.getIPType; the ping runs only if that address is
    /// non-empty.
    /// </summary>
    private string PingIP = "203.0.113.50";

    private AddressFamily newAddressFamily = AddressFamily.InterNetwork;

    // Use this for initialization
    void Start()
    {

        string newIP = string.Empty;

        Ipv6.getIPType( CSNetworkManager.host, CSNetworkManager.port.ToString(), out newIP, out newAddressFamily );

        PingIP = newIP;

        // Only 1 (local network) or 2 (carrier data) count as connected; both 0 and the fallback
        // -1 take the error branch.
        int state = ConnectionStatus();

        if (state > 0)
        {
            Debug.Log("CSCheckInternet Start 有連線狀態");
        }
        else
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("NetworkConnectError"));

            Debug.Log("CSCheckInternet Start 無連線狀態");
        }

        if (!string.IsNullOrEmpty(PingIP))
        {
            StartCoroutine(PingConnect());
        }
    }

    public static int ConnectionStatus()
    {
        // Stays -1 only if the reachability value matches none of the three cases; the other
        // results equal the constants declared above.
        int status = -1;

        if ( Application.internetReachability == NetworkReachability.NotReachable)
        {
            status = 0;
            Debug.Log("ConnectionStatus : 沒有網路");
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            status = 1;
            Debug.Log("ConnectionStatus : 網路Wifi,網路線");
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            status = 2;
            Debug.Log("ConnectionStatus : 網路3G,4G");
        }

        return status;
    }

    IEnumerator PingConnect()
    {
        Ping ping = new Ping(PingIP);

        int nTime = 0;

        int nAccTimes = 0;

        // Each pass waits 0.1 s, and nAccTimes rises once nTime exceeds 10. The first step takes
        // 12 passes and each later one 11, so the ping gets about 111 passes (roughly 11 s) before
        // the loop gives up without a reply.
        while (!ping.isDone && nAccTimes < 10)
        {
            yield return new WaitForSeconds(0.1f);

            if(nTime > 10)
            {
                nTime = 0;
                nAccTimes++;
                Debug.Log("檢查連線...");
            }
            nTime++;
        }

        // Yielding a plain value makes Unity resume the coroutine on the next frame.
        yield return ping.time;

        CSMessageDisplay.s_instance.OnMessageHide();

        if (ping.isDone)
        {
            Debug.Log("連線成功");
        }
        else
        {
            Debug.Log("連線失敗");
        }
    }
}
