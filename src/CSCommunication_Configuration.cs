/*
 * Sends a map of attribute names to integer values as a nested "configuration" table and reports
 * only the server's result code through onRespond, or -1 when "res" is missing. A pseudo table
 * bypasses the network and is parsed directly.
 */
using System.Collections;
using System.Collections.Generic;

public class ConfigurationPtC2S : CSCommunication.Sender{
	public static void Send( Dictionary<string, int> attribs, Hashtable pseudo=null )
	{
		///10602.能力分布
		if(pseudo == null){
			//發封包
			Hashtable ht = new Hashtable();
			Hashtable configuration = new Hashtable();
			// A null attribs makes this foreach throw before anything is sent.
			foreach (KeyValuePair<string, int> pair in attribs)
				configuration.Add(pair.Key, pair.Value);
			ht.Add("configuration", configuration);
			SendPacket(typeof(ConfigurationPtC2S).Name, ht, true);
			}
		else {
			new ConfigurationPtS2C().Parse(pseudo);
			}
		}
	}
public class ConfigurationPtS2C : CSCommunication.Receiver{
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
