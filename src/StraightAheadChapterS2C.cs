/*
 * Parses the reply to a chapter request into a StraightAheadChapterResult. A missing "res" yields
 * -1 and any non-OK code yields null data. On success, rewards are read and adjusted by
 * "change_reward". Then ap, ap_time, level, exp, gained exp and gold are read, each logged and
 * left at its default when absent.
 */
using System;
using System.Collections;
using UnityEngine;

public class StraightAheadChapterS2C : CSCommunication.Receiver
{
	public static event Action<int,CSRespondData.StraightAheadChapterResult> onRespond;
	public override void Parse(Hashtable param)
	{
		string key = "res";
		if (!param.ContainsKey(key))
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
			if (onRespond != null)
				onRespond(-1,null);
			return;
		}
		int result = int.Parse(param[key].ToString());


		if (result != (int)CSConst.ErrorCodes.OK)
		{
			if (onRespond != null)
				onRespond(result, null);
			return;
		}

		CSRespondData.StraightAheadChapterResult data = new CSRespondData.StraightAheadChapterResult();
		key = "reward";
		if (param.ContainsKey(key))
		{
			// Unlike the other reward lists here, each entry is a two-item list: index 0 is the id
			// and index 1 the amount, and the original fields are not set.
			foreach (ArrayList arr in (ArrayList)param[key])
			{
				CSRespondData.Reward reward = new CSRespondData.Reward();
				reward.id = arr[0].ToString();
				reward.amount = int.Parse(arr[1].ToString());
				data.reward.Add(reward);
			}
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}

		key = "change_reward";
		if (param.ContainsKey(key))
		{
			// Each change entry rewrites the first reward whose id and amount equal its originals,
			// e.g. [A, 3] with {A, 3 → C, 1} becomes C×1 remembering A×3.
			foreach (Hashtable item in (ArrayList)param[key])
			{
				for (int i = 0; i < data.reward.Count; i++)
				{
					if (item["original_id"].ToString() == data.reward[i].id
						&& int.Parse(item["original_amount"].ToString()) == data.reward[i].amount)
					{
						data.reward[i].id = item["id"].ToString();
						data.reward[i].amount = int.Parse(item["amount"].ToString());
						data.reward[i].original_id = item["original_id"].ToString();
						data.reward[i].original_amount = int.Parse(item["original_amount"].ToString());
						break;
					}
				}
			}

		}

		key = "ap";
		if (param.ContainsKey(key))
		{
			data.ap = int.Parse(param[key].ToString());
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}
		key = "ap_time";
		if (param.ContainsKey(key))
		{
			// Integer division by 1000 drops the last three digits of the raw value, e.g. 98765
			// becomes 98.
			data.ap_time = (long.Parse(param[key].ToString()) / 1000);
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}
		key = "player_lv";
		if (param.ContainsKey(key))
		{
			data.player_lv = int.Parse(param[key].ToString());
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}
		key = "player_exp";
		if (param.ContainsKey(key))
		{
			data.player_exp = int.Parse(param[key].ToString());
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}

		key = "get_player_exp";
		if (param.ContainsKey(key))
		{
			// The reply's "get_player_exp" key fills the add_exp field.
			data.add_exp = int.Parse(param[key].ToString());
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}

		key = "gold";
		if (param.ContainsKey(key))
		{
			data.gold = int.Parse(param[key].ToString());
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}

		if (onRespond != null)
			onRespond(result,data);
	}
}
