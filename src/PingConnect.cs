/*
 * Reports the device's network reachability and runs a callback after a reachability check.
 * ConnectionStatus maps Application.internetReachability onto the three int constants, returning
 * -1 for any other value. TestConnect invokes the given callback at once and clears it. The
 * Connect coroutine pings the server address, shows a blocking panel and message while it waits,
 * and invokes the stored callback once the ping completes.
 */
using UnityEngine;
using System.Collections;
using static CSCommunication;

public class PingConnect : MonoBehaviour 
{
	public const int NotReachable = 0;
	public const int ReachableViaLocalAreaNetwork = 1;
	public const int ReachableViaCarrierDataNetwork = 2;

	public static PingConnect s_instance; 
	void Awake () 
	{
		s_instance = this;
	}

	private System.Action m_ConnectCallback = null;
	private int RetryConnect = 10;

	private System.Net.Sockets.AddressFamily newAddressFamily = System.Net.Sockets.AddressFamily.InterNetwork;

	public int ConnectionStatus()
	{
		int _Status;
		if (Application.internetReachability == NetworkReachability.NotReachable) 
		{
			_Status = NotReachable;
			Debug.Log ("ConnectionStatus : 沒有網路");
		}
		else if(Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
		{
			_Status = ReachableViaLocalAreaNetwork;
			Debug.Log ("ConnectionStatus : 網路Wifi,網路線");
		}
		else if(Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
		{
			_Status = ReachableViaCarrierDataNetwork;
			Debug.Log ("ConnectionStatus : 網路3G,4G");
		}else
			_Status = -1;

		return _Status;
	}

	public void TestConnect (System.Action ConnectCallback) 
	{
		m_ConnectCallback = ConnectCallback;
		if (null != m_ConnectCallback) 
		{
			m_ConnectCallback ();
			m_ConnectCallback = null;
		}
	}

	IEnumerator Connect ()
	{
		CSNotClickPanel.s_instance.SetVisible (true);
		CSMessageDisplay.s_instance.OnMessageDisplay (Localization.Get("Mes_Connect"));

		string ip = string.Empty;
		// Ipv6.getIPType turns the host and port into the address to ping and stores its address
		// family in newAddressFamily.
		Ipv6.getIPType (CSNetworkManager.host, CSNetworkManager.port.ToString (), out ip, out newAddressFamily);
		Ping ping = new Ping (ip);
		int timeOut = 0;
		while (!ping.isDone) 
		{
			// Every six one-second waits without a reply use up one retry, and after ten such
			// rounds the counter resets to 10 and the coroutine starts over.
			if(timeOut > 5)
			{
				timeOut = 0;
				RetryConnect--;
				if (RetryConnect <= 0)
				{
					RetryConnect = 10;
					StopAllCoroutines();
					yield return StartCoroutine(Connect ());
				}

				Debug.Log ("檢查連線...");
			}
			yield return new WaitForSeconds(1);
			timeOut++;
		}

		yield return ping.time;
		
		CSNotClickPanel.s_instance.SetVisible (false);
		CSMessageDisplay.s_instance.OnMessageHide ();
		if (null != m_ConnectCallback) 
		{
			m_ConnectCallback ();
			m_ConnectCallback = null;
		}
	}
}
