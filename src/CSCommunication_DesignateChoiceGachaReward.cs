/*
 * Sends a chosen index and reports the resulting single reward through onRespond. Parse requires
 * both "res" and "reward", reporting -1 with a null reward if either is missing. An optional
 * "change_reward" replaces the reward only when its original id and amount equal the reward just
 * read. A pseudo table skips the network and is parsed directly.
 */
using System.Collections;

public class DesignateChoiceGachaRewardC2S : CSCommunication.Sender{
	public static void Send( int index, Hashtable pseudo=null )
	{
		//10322.擲骰選取
		if(pseudo == null){
			//發封包
			Hashtable ht = new Hashtable();
			ht.Add("index", index);
			SendPacket(typeof(DesignateChoiceGachaRewardC2S).Name, ht, true);
			}
		else{
			new DesignateChoiceGachaRewardS2C().Parse(pseudo);
			}
		}
	}
public class DesignateChoiceGachaRewardS2C : CSCommunication.Receiver{
	public static event System.Action<int, CSRespondData.Reward> onRespond;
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
		read = "reward";
		// A missing "reward" reports -1 even though a real res was already read.
		if(!param.ContainsKey(read)){
			UnityEngine.Debug.LogWarning("packet key: " + read + " is not exist!");
			if(onRespond != null)
				onRespond(-1, null);
			return;
			}
		// The reward table must contain "id" and a numeric "amount", or these lines throw.
		Hashtable data = param[read] as Hashtable;
		CSRespondData.Reward resData = new CSRespondData.Reward();
		resData.id = data["id"].ToString();
		resData.amount = int.Parse(data["amount"].ToString());
		read = "change_reward";
		if(param.ContainsKey(read)){
			Hashtable changeData = param[read] as Hashtable;
			// If the originals do not match, the reward stays as read and no warning is logged.
			if(changeData.ContainsKey("original_id") &&
			   changeData.ContainsKey("original_amount") &&
			   changeData["original_id"].ToString() == resData.id &&
			   int.Parse(changeData["original_amount"].ToString()) == resData.amount){
				resData.id = changeData["id"].ToString();
				resData.amount = int.Parse(changeData["amount"].ToString());
				resData.original_id = changeData["original_id"].ToString();
				resData.original_amount = int.Parse(changeData["original_amount"].ToString());
				}
			}
		else
			UnityEngine.Debug.LogWarning("packet key: " + read + " is not exist!");
		if(onRespond != null)
			onRespond(res, resData);
		}
	}
