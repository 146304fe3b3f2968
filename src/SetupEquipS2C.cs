/*
 * Turns a reply into one integer for onRespond subscribers: the parsed "res" value, or -1 with a
 * logged warning when that key is missing.
 */
using System;
using System.Collections;
using UnityEngine;

public class SetupEquipS2C : CSCommunication.Receiver
{
	public static event Action<int> onRespond;
	public override void Parse(Hashtable param)
	{
		string key = "res";
		if (!param.ContainsKey(key))
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
			if (onRespond != null)
				onRespond(-1);
			return;
		}
		int result = int.Parse(param[key].ToString());
		if (onRespond != null)
			onRespond(result);
	}
}
