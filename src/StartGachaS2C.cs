/*
 * Builds a StartGachaResult from the reply to a gacha request and raises onRespond with the code
 * and that result. A missing "res" gives -1 and a non-OK code gives null, so subscribers get data
 * only on success. Rewards are read first and then rewritten in place by any "change_reward"
 * entries. Counters, flags, coin and server time follow; each is optional, logged when absent and
 * left at the result's default.
 */
using System;
using System.Collections;
using UnityEngine;

public class StartGachaS2C : CSCommunication.Receiver
{
	public static event Action<int,CSRespondData.StartGachaResult> onRespond;
	public override void Parse(Hashtable param)
	{
		string key = "res";
		if (!param.ContainsKey(key))
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
			if (onRespond != null)
				onRespond(-1, null);
			return;
		}
		int res = int.Parse(param[key].ToString());

		if (res != (int)CSConst.ErrorCodes.OK)
		{
			if (onRespond != null)
				onRespond(res, null);
			return;
		}

		//成功
		CSRespondData.StartGachaResult result = new CSRespondData.StartGachaResult();

		key = "reward";
		// Starts from an empty list so that only this reply's rewards end up in the result.
		result.reward.Clear();
		if (param.ContainsKey(key))
		{
			// Each entry is a table with "id" and "amount"; the original fields start blank and
			// are set only when a change entry replaces the reward.
			foreach (Hashtable item in (ArrayList)param[key])
			{
				CSRespondData.Reward reward = new CSRespondData.Reward();
				reward.id = item["id"].ToString();
				reward.amount = int.Parse(item["amount"].ToString());
				reward.original_id = string.Empty;
				reward.original_amount = 0;
				result.reward.Add(reward);
			}
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}


		key = "change_reward";
		if (param.ContainsKey(key))
		{
			// Each change entry replaces only the first reward whose id and amount both equal its
			// original_id and original_amount, and keeps those originals on the reward; e.g.
			// reward A×5 with change {original A, 5 → B, 1} becomes B×1 with original A×5. Entries
			// that match no reward are ignored.
			foreach (Hashtable item in (ArrayList)param[key])
			{
				for (int i = 0; i < result.reward.Count; i++)
				{
					if (item["original_id"].ToString() == result.reward[i].id
						&& int.Parse( item["original_amount"].ToString() )==result.reward[i].amount)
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


		key = "choice_times";
		if (param.ContainsKey(key))
		{
			result.choice_times = int.Parse(param[key].ToString());
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}

		key = "cosplay_times";
		if (param.ContainsKey(key))
		{
			result.cosplay_times = int.Parse(param[key].ToString());
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}

		key = "normal_times";
		if (param.ContainsKey(key))
		{
			result.normal_times = int.Parse(param[key].ToString());
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}
		key = "normal_flag";
		if (param.ContainsKey(key))
		{
			// Integer division by 1000 truncates, e.g. 1234567 becomes 1234; virtual_flag and
			// server_time are handled the same way.
			result.normal_flag = (long.Parse(param[key].ToString()) / 1000);
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}
		key = "virtual_times";
		if (param.ContainsKey(key))
		{
			result.virtual_times = int.Parse(param[key].ToString());
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}
		key = "virtual_flag";
		if (param.ContainsKey(key))
		{
			result.virtual_flag = (long.Parse(param[key].ToString()) / 1000);
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}


		key = "coin";
		if (param.ContainsKey(key))
		{
			result.coin = (int.Parse(param[key].ToString()));
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}
		key = "server_time";
		if (param.ContainsKey(key))
		{
			result.server_time = (long.Parse(param[key].ToString()) / 1000);
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}
		if (onRespond != null)
			onRespond(res, result);
	}
}
