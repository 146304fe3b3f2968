/*
 * Sends a player name and rid to create an account and reports the server's result code through
 * onRespond. A missing "res" is reported as -1, and a pseudo table is parsed locally instead of
 * being sent.
 */
using System.Collections;

public class CreatePlayerC2S : CSCommunication.Sender{
	public static void Send( string player_name, string rid, Hashtable pseudo=null )
	{
		///10105.新帳號建立
		if(pseudo == null){
			//發封包
			Hashtable ht = new Hashtable();
			ht.Add("player_name", player_name);
			ht.Add("rid", rid);

			SendPacket(typeof(CreatePlayerC2S).Name, ht, true);
			}
		else{
			new CreatePlayerS2C().Parse(pseudo);
			}
		}
	}
public class CreatePlayerS2C : CSCommunication.Receiver{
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
		// A non-numeric "res" throws here, and then no event is raised.
		int res = int.Parse(param[read].ToString());
		if(onRespond != null)
			onRespond(res);
		}
	}
