/*
 * Collects the names in a reply's list into an ArrayList for onRespond subscribers. When the
 * result code is missing (-1) or nonzero, subscribers get null instead.
 */
using UnityEngine;
using System.Collections;
using System;

public class GetEliteBattleListS2C : CSCommunication.Receiver
{
	public static event Action<int, ArrayList> onRespond;
	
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

        if (response != 0)
        {
            if (onRespond != null)
                onRespond(response, null);
            return;
        }

        ArrayList datas = new ArrayList();

		key = "list";
        if (param.ContainsKey(key))
		{
            ArrayList list = param[key] as ArrayList;

            // Every element must be a string, or the foreach cast throws.
            foreach (string name in list)
			{
                datas.Add(name);
			}
		}
		else
		{
			// With code 0 but no list, only a warning is logged, and subscribers get an empty
			// list.
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}
		
		if (onRespond != null)
            onRespond(response, datas);
	}
}
