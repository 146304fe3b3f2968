/*
 * Reads the integer "res" code from a reply and raises onRespond with it, or with -1 after a
 * warning when "res" is absent.
 */
using System;
using System.Collections;
using UnityEngine;

public class SetPvPRoleAITypeS2C : CSCommunication.Receiver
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
