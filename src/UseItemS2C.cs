/*
 * Reports the reply code to onRespond. Only a code of 0 comes with the whole raw reply table,
 * which leaves subscribers to read its fields; -1 or any other code comes with null.
 */
using System;
using System.Collections;
using UnityEngine;

public class UseItemS2C : CSCommunication.Receiver
{
	public static event Action<int,Hashtable> onRespond;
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
		int result = int.Parse(param[key].ToString());
		if (result != 0)
		{
			if (onRespond != null)
				onRespond(result, null);
			return;
		}

		if (onRespond != null)
			onRespond(result, param);
	}
}
