/*
 * Sends a session key and receives one back. The event gets (res, key) on success, (res, null) for
 * any non-zero res, and (-1, null) when "res" or, on success, "session_key" is missing. A pseudo
 * table is parsed locally.
 */
using System.Collections;

public class DockingC2S : CSCommunication.Sender{
	public static void Send( string sessionKey, Hashtable pseudo=null )
	{
		//10933
		if(pseudo == null){
			//發封包
			Hashtable ht = new Hashtable();
			ht.Add("session_key", sessionKey);
			SendPacket(typeof(DockingC2S).Name, ht, true);
			}
		else{
			new DockingS2C().Parse(pseudo);
			}
		}
	}
public class DockingS2C : CSCommunication.Receiver{
	public static event System.Action<int,string> onRespond;
	public override void Parse(Hashtable param)
	{
		//拿目前的命令編號
		string read = "res";
		if(!param.ContainsKey(read)){
			UnityEngine.Debug.LogWarning("packet key: " + read + " is not exist!");
			if(onRespond != null)
				onRespond(-1, null);
			return;
			}
		int res = int.Parse(param[read].ToString());
		// A non-zero result is reported at once without looking for a session key.
		if(res != 0){
			if(onRespond != null)
				onRespond(res, null);
			return;
			}
		read = "session_key";
		// A success code without a key is reported as -1 so subscribers never get res 0 with a
		// null key.
		if(!param.ContainsKey(read)){
			UnityEngine.Debug.LogWarning("packet key: " + read + " is not exist!");
			if(onRespond != null)
				onRespond(-1, null);
			return;
			}
		string sessionKey = param[read].ToString();
		if(onRespond != null)
			onRespond(res, sessionKey);
		}
	}
