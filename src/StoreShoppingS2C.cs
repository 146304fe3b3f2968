/*
 * Turns a shop reply into the code and a reward list for onRespond; without "res" it reports -1
 * and null. The list is built whatever the code is, and it is empty when "reward" is absent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StoreShoppingS2C : CSCommunication.Receiver
{
	public static event Action<int, List<CSRespondData.Reward>> onRespond;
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
		List<CSRespondData.Reward> reward = new List<CSRespondData.Reward>();

		key = "reward";
		if (param.ContainsKey(key))
		{
			// Entries are tables with "id" and "amount"; the original fields start empty so only
			// replaced rewards carry them.
			foreach (Hashtable item in (ArrayList)param[key])
			{
				CSRespondData.Reward r = new CSRespondData.Reward();
				r.id = item["id"].ToString();
				r.amount = int.Parse(item["amount"].ToString());
				r.original_id = string.Empty;
				r.original_amount = 0;
				reward.Add(r);
			}
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}
		key = "change_reward";
		if (param.ContainsKey(key))
		{
			// A change entry overwrites the first reward whose id and amount match its originals
			// and then stops, so one entry changes at most one reward.
			foreach (Hashtable item in (ArrayList)param[key])
			{
				for (int i = 0; i < reward.Count; i++)
				{
					if (item["original_id"].ToString() == reward[i].id && int.Parse(item["original_amount"].ToString()) == reward[i].amount)
					{
						reward[i].id = item["id"].ToString();
						reward[i].amount = int.Parse(item["amount"].ToString());
						reward[i].original_id = item["original_id"].ToString();
						reward[i].original_amount = int.Parse(item["original_amount"].ToString());
						break;
					}
				}
			}
		}
		if (onRespond != null)
			onRespond(result, reward);
	}
}
