/*
 * Reads the reply code plus PvP times and flag, and raises onRespond with both; it passes -1 and
 * null when "res" is missing.
 */
using System;
using System.Collections;
using UnityEngine;

public class StartPvPBattleS2C : CSCommunication.Receiver
{
	public static event Action<int,CSRespondData.PvpBattleStart> onRespond;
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
		// Data is built and passed whatever the code is, so subscribers get it even on a non-OK
		// result; absent fields stay at their defaults.
		CSRespondData.PvpBattleStart data = new CSRespondData.PvpBattleStart();

		key  ="pvp_times";
		if (param.ContainsKey(key))
		{
			data.pvp_times = int.Parse(param[key].ToString());
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}
		key = "pvp_flag";
		if (param.ContainsKey(key))
		{
			data.pvp_flag = (long.Parse(param[key].ToString()) / 1000);
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}

		if (onRespond != null)
			onRespond(result,data);
	}
}
