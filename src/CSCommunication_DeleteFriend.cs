/*
 * Sends a friend's UID for deletion and passes the reply's result code to onRespond, or -1 when
 * "res" is missing. A pseudo table is parsed locally instead.
 */
using System.Collections;

public class DeleteFriendC2S : CSCommunication.Sender{
	public static void Send( string UID, Hashtable pseudo=null )
	{
		//10111
		if(pseudo == null){
			//發封包
			Hashtable ht = new Hashtable();
			// The UID argument travels under the key "auid".
			ht.Add("auid", UID);
			SendPacket(typeof(DeleteFriendC2S).Name, ht, true);
			}
		else{
			new DeleteFriendS2C().Parse(pseudo);
			}
		}
	}
public class DeleteFriendS2C : CSCommunication.Receiver{
	public static event System.Action<int> onRespond;
	public override void Parse(Hashtable param)
	{
		//拿目前的命令編號
		string read = "res";
		if(!param.ContainsKey(read)){
			UnityEngine.Debug.LogWarning("packet key: " + read + " is not exist!");
			if(onRespond != null)
				onRespond(-1);
			return;
			}
		int res = int.Parse(param[read].ToString());				
		if(onRespond != null)
			onRespond(res);
		}
	}
