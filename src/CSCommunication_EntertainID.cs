/*
 * Sends a code to the server and reports the reply's result code through onRespond, or -1 when
 * "res" is missing. A pseudo table skips the network and is parsed directly.
 */
using System.Collections;

public class EntertainIDC2S : CSCommunication.Sender{
	public static void Send( string code, Hashtable pseudo=null )
	{
		///10931.派遞ID帳號指完成登入
		if(pseudo == null){
			//發封包
			Hashtable ht = new Hashtable();
			// The code argument is sent under the key "id".
			ht.Add("id", code);
			SendPacket(typeof(EntertainIDC2S).Name, ht, true);
			}
		else{
			new EntertainIDS2C().Parse(pseudo);
			}
		}
	}
public class EntertainIDS2C : CSCommunication.Receiver{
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
