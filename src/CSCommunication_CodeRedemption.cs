/*
 * Redeems a code with the server and turns the reply into a CodeRedemptionData that is handed to
 * onRespond subscribers. Send either sends a packet holding only the code or, when a pseudo table
 * is given, skips the network and feeds that table to a new CodeRedemptionS2C, so both paths end
 * in the same event. Parse needs "res"; other keys are optional and only log a warning when
 * absent, leaving default field values.
 */
using System.Collections;

public class CodeRedemptionC2S : CSCommunication.Sender{
	public static void Send( string code, Hashtable pseudo=null )
	{
		///11103.兑换码兑换
		if(pseudo == null){
			//發封包
			Hashtable ht = new Hashtable();
			ht.Add("code", code);
			SendPacket( typeof(CodeRedemptionC2S).Name, ht, true);
			}
		else{
			new CodeRedemptionS2C().Parse(pseudo);
			}
		}
	}

public class CodeRedemptionS2C : CSCommunication.Receiver{
	public static event System.Action<int, CSRespondData.CodeRedemptionData> onRespond;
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
		// int.Parse throws on a non-numeric value, so a malformed "res" ends Parse without raising
		// the event.
		int res = int.Parse(param[read].ToString());					
		CSRespondData.CodeRedemptionData resData = new CSRespondData.CodeRedemptionData();
		read = "lv";
		if(param.ContainsKey(read))
			resData.lv = int.Parse(param[read].ToString());
		else
			UnityEngine.Debug.LogWarning("packet key: " + read + " is not exist!");
		read = "exp";
		if(param.ContainsKey(read))
			resData.exp = int.Parse(param[read].ToString());
		else
			UnityEngine.Debug.LogWarning("packet key: " + read + " is not exist!");
		read = "ap";
		if(param.ContainsKey(read))
			resData.ap = int.Parse(param[read].ToString());
		else
			UnityEngine.Debug.LogWarning("packet key: " + read + " is not exist!");
		read = "ap_time";
		if(param.ContainsKey(read))
			resData.ap_time = long.Parse(param[read].ToString()) / 1000;
		else
			UnityEngine.Debug.LogWarning("packet key: " + read + " is not exist!");
		read = "coin";
		if(param.ContainsKey(read)){
			// Positions 0 to 2 must exist and the fourth is optional, so a list of three fills
			// gcoin, vcoin and pcoin and leaves ecoin unchanged; unlike the other keys, a missing
			// "coin" logs nothing.
			ArrayList arrayList = param[read] as ArrayList;
			resData.gcoin = int.Parse(arrayList[0].ToString());
			//金幣
			resData.vcoin = int.Parse(arrayList[1].ToString());
			//果汁
			resData.pcoin = int.Parse(arrayList[2].ToString());
			//點券
			if(arrayList.Count > 3)
				resData.ecoin = int.Parse(arrayList[3].ToString());
			//活動幣
			}		
		read = "give_exp";
		if(param.ContainsKey(read))
			resData.give_exp = int.Parse(param[read].ToString());
		else
			UnityEngine.Debug.LogWarning("packet key: " + read + " is not exist!");
		read = "give_ap";	//贈送行動力
		if(param.ContainsKey(read))
			resData.give_ap = int.Parse(param[read].ToString());
		else
			UnityEngine.Debug.LogWarning("packet key: " + read + " is not exist!");
		read = "reward";
		if(param.ContainsKey(read)){
			ArrayList ary = param[read] as ArrayList;
			// Each reward entry is a two-item list: id at index 0 and amount at index 1.
			foreach (ArrayList arrayList in ary){
				CSRespondData.Reward reward = new CSRespondData.Reward();
				reward.id = arrayList[0].ToString();
				reward.amount = int.Parse(arrayList[1].ToString());
				resData.reward.Add(reward);
				}
			}
		else
			UnityEngine.Debug.LogWarning("packet key: " + read + " is not exist!");
		read = "change_reward";
		// This must run after "reward" is read, because it rewrites entries already in
		// resData.reward.
		if(param.ContainsKey(read)){
			ArrayList ary = param[read] as ArrayList;
			foreach (Hashtable data in ary){
				// Each change entry replaces the first reward whose id and amount both equal
				// original_id and original_amount, and it keeps the originals. For example, a
				// change with original ("A", 5) turns reward ("A", 5) into the new id and amount.
				// The break stops one change entry from rewriting more than one reward.
				for(int i=0 ; i<resData.reward.Count ; ++i){
					if(data["original_id"].ToString() != resData.reward[i].id)
						continue;
					if(int.Parse(data["original_amount"].ToString()) != resData.reward[i].amount)
						continue;
					resData.reward[i].id = data["id"].ToString();
					resData.reward[i].amount = int.Parse(data["amount"].ToString());
					resData.reward[i].original_id = data["original_id"].ToString();
					resData.reward[i].original_amount = int.Parse(data["original_amount"].ToString());
					break;
					}
				}
			}
		// The event fires with whatever res the server sent, including non-zero codes.
		if(onRespond != null)
			onRespond(res, resData);
		}
	}
