/*
 * Turns the server's chapter report reply, a hashtable, into a ReportChapterResult and passes it
 * with the status code to every onRespond listener. A missing "rs" key is reported as status 1000,
 * and any status other than 0 or 1 is reported with a null result. Otherwise rewards are read
 * first, then rewritten by the change list, and the remaining fields are copied one at a time,
 * with a warning logged for each missing key.
 */
using System;
using System.Collections;
using UnityEngine;

public class reportAssassinChapterS2C : CSCommunication.Receiver
{
	public static event Action<int, CSRespondData.ReportChapterResult> onRespond;

	public override void Parse (Hashtable param)
	{
		string key = "rs";
		if (!param.ContainsKey (key)) {
			Debug.LogWarning ("packet key: " + key + " is not exist!");

			// A reply without a status key is reported as code 1000 with no result, and nothing
			// else is parsed.
			if (onRespond != null)
				onRespond (1000, null);

			return;
		}

		int status = int.Parse (param [key].ToString ());
		// Only statuses 0 and 1 go on to be parsed; any other status reaches listeners with a null
		// result.
		switch (status) {
			case 0:
			case 1:
			break;

			default:
				if (onRespond != null)
					onRespond (status, null);

				return;
		}

		CSRespondData.ReportChapterResult result = new CSRespondData.ReportChapterResult ();

		key = "reward";
		if (param.ContainsKey (key)) {
			ArrayList reward = (ArrayList)param [key];
			// Each hashtable in the list may hold several id-to-amount pairs, and each pair
			// becomes one reward, so {"a":3,"b":1} yields two rewards.
			foreach (Hashtable item in reward) {
				foreach (DictionaryEntry kvp in item) {
					CSRespondData.Reward reward_ = new CSRespondData.Reward();
					reward_.id = kvp.Key.ToString ();
					reward_.amount = int.Parse (kvp.Value.ToString ());
					result.reward.Add (reward_);
				}
			}
		}
		else {
			Debug.LogWarning ("packet key: " + key + " is not exist!");
		}	

		key = "change_reward";
		if (param.ContainsKey (key)) {
			ArrayList change_reward = (ArrayList)param [key];
			foreach (Hashtable item in change_reward) {
				// Only the first reward whose id and amount both equal the original pair is
				// replaced, and the break keeps a duplicate reward from being changed too; the
				// original values are kept on it.
				for(int i = 0; i < result.reward.Count; i++)
				{
					if(item["original_id"].ToString() == result.reward[i].id&&
						int.Parse(item["original_amount"].ToString())==result.reward[i].amount)
					{
						result.reward[i].id = item["id"].ToString();
						result.reward[i].amount = int.Parse(item["amount"].ToString());
						result.reward[i].original_id = item["original_id"].ToString();
						result.reward[i].original_amount = int.Parse(item["original_amount"].ToString());
						break;
					}
				}
			}
		}

		key = "progress";
		if (param.ContainsKey (key))
		{
			result.progress = param [key].ToString();
		}
		else {
			Debug.LogWarning ("packet key: " + key + " is not exist!");
		}	

		key = "ap";
		if (param.ContainsKey (key)) {
			result.ap = int.Parse (param [key].ToString ());
		}else {
			Debug.LogWarning ("packet key: " + key + " is not exist!");
		}

		key = "ap_time";
		if (param.ContainsKey (key)) {
			// Integer division by 1000 drops the remainder, so 90500 becomes 90.
			result.ap_time = long.Parse (param [key].ToString ()) / 1000;
		}else {
			Debug.LogWarning ("packet key: " + key + " is not exist!");
		}

		key = "player_lv";
		if (param.ContainsKey (key)) {
			result.player_lv = int.Parse (param [key].ToString ());
		}else {
			Debug.LogWarning ("packet key: " + key + " is not exist!");
		}

		key = "player_exp";
		if (param.ContainsKey (key)) {
			result.player_exp = int.Parse (param [key].ToString ());
		}else {
			Debug.LogWarning ("packet key: " + key + " is not exist!");
		}

		key = "role_lv";
		if (param.ContainsKey (key)) {
			result.role_lv = int.Parse (param [key].ToString ());
		}else {
			Debug.LogWarning ("packet key: " + key + " is not exist!");
		}

		key = "role_exp";
		if (param.ContainsKey (key)) {
			result.role_exp = int.Parse (param [key].ToString ());
		}else {
			Debug.LogWarning ("packet key: " + key + " is not exist!");
		}

		key = "gold";
		if (param.ContainsKey (key)) {
			ArrayList gold = (ArrayList)param [key];
			foreach (object item in gold) {
				result.gold.Add (int.Parse(item.ToString()));
			}
		} else {
			Debug.LogWarning ("packet key: " + key + " is not exist!");
		}

		// Fields whose keys were missing keep whatever ReportChapterResult starts them with.
		if (onRespond != null)
			onRespond (status, result);
	}
}
