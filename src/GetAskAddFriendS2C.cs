/*
 * Converts the entries in a reply's list into FriendData objects and reports them, with the result
 * code, to onRespond subscribers. A missing "res" is reported as -1 and null.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using CSRespondData;

public class GetAskAddFriendS2C : CSCommunication.Receiver
{
	public static event Action<int, List<FriendData>> onRespond;
		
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
		
		int response = int.Parse(param[key].ToString());

		List<FriendData> friendDatas = new List<FriendData>();
		
		key = "list";
		if (param.ContainsKey(key))
		{
			ArrayList list = param[key] as ArrayList;
			
			// Each element must be a Hashtable, and empty ones are skipped.
			foreach(Hashtable itemData in list)
			{
				if (itemData.Count == 0)
				{
					continue;
				}
				
				FriendData data = new FriendData();
				data.uid = ParseString(itemData, "f_auid");
				data.name = ParseString(itemData, "f_name");
				data.lv = ParseInt(itemData, "f_lv");
				// Integer division by 1000 truncates, e.g. 1234567 becomes 1234.
				data.ltime = ParseLong(itemData, "f_ltime") / 1000;
                data.rid = ParseString(itemData, "f_rid");
                data.give_flag = ParseInt(itemData, "give_flag");

				friendDatas.Add(data);
			}
		}
		else
		{
			// A missing list is only logged; subscribers still receive the code and an empty list.
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}
		
		if (onRespond != null)
			onRespond(response, friendDatas);
	}
}
