/*
 * Sends a search text under "tag" and reports a list of FriendData built from the reply's "list".
 * Missing "res" reports -1 with null; a missing "list" still raises the event with an empty list.
 * Each entry is read through the receiver's ParseString, ParseInt and ParseLong helpers. A pseudo
 * table is parsed locally.
 */
using System.Collections;
using System.Collections.Generic;

public class FindPlayerC2S : CSCommunication.Sender{
	public static void Send( string text, Hashtable pseudo=null )
	{
		//10101
		if(pseudo == null){
			//發封包
			Hashtable ht = new Hashtable();
			ht.Add("tag", text);
			SendPacket(typeof(FindPlayerC2S).Name, ht, true);
			}
		else
			new FindPlayerS2C().Parse(pseudo);
		}
	}
public class FindPlayerS2C : CSCommunication.Receiver{
	public static event System.Action<int, List<CSRespondData.FriendData>> onRespond;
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
		// The list is created before reading "list", so subscribers get an empty list rather than
		// null when the key is absent.
		List<CSRespondData.FriendData> resDataList = new List<CSRespondData.FriendData>();
		read = "list";
		if(param.ContainsKey(read)){
			ArrayList ary = param[read] as ArrayList;
			// Each item must be a Hashtable, and empty tables are skipped rather than producing
			// blank entries.
			foreach (Hashtable data in ary){
				if(data.Count == 0)
					continue;
				CSRespondData.FriendData resData = new CSRespondData.FriendData();
				resData.uid = ParseString(data, "f_auid");
				resData.name = ParseString(data, "f_name");
				resData.lv = ParseInt(data, "f_lv");
				// The value is divided by 1000 with truncation, so 1234567 becomes 1234.
				resData.ltime = ParseLong(data, "f_ltime") / 1000;
				resData.rid = ParseString(data, "f_rid");
				// The reply's "give_flag" fills receive_flag.
				resData.receive_flag = ParseInt(data, "give_flag");
				resDataList.Add(resData);		
				}
			}
		else
			UnityEngine.Debug.LogWarning("packet key: " + read + " is not exist!");
		if(onRespond != null)
			onRespond(res, resDataList);
		}
		
	CSDatabase.RewardInfo NewReward(object ID, object Amount) {
		return CSDatabase.NewRewardInfo(ID.ToString(), int.Parse(Amount.ToString()), string.Empty, 0);
		}
	}
