/*
 * Reads a PvP cooldown-refresh reply into a PvpResetCDTime and passes it, with the reply code, to
 * onRespond subscribers. A missing res yields -1 with null data; other missing keys only log a
 * warning and leave their fields unset.
 */
using System;
using System.Collections;
using static CSCommunication ;
using static CSDatabase;
using CSRespondData;
using CSUI;
using CSDecode;
using UnityEngine;

public class RefreshPvPCoolDownS2C : Receiver
{
	public static event System.Action<int, PvpResetCDTime> onRespond;
	
	public override void Parse ( Hashtable param ) 
	{
		string key = "res";
		if( !param.ContainsKey(key) )
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
			if (onRespond != null)
				onRespond(-1, null);
			
			return;
		}
		
		// A non-zero res is not handled specially: every field below is still read and the filled
		// result is delivered with that code.
		int res = int.Parse( param[key].ToString() );
		
		PvpResetCDTime result = new PvpResetCDTime();
		
		key = "coin";
		if( param.ContainsKey(key) ) 
		{
			result.coin = int.Parse( param[key].ToString() );
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}
		
		key = "next_coin";
		if( param.ContainsKey(key) ) 
		{
			result.next_coin = int.Parse( param[key].ToString() );
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}
		
		key = "refresh_pvp_times";
		if( param.ContainsKey(key) ) 
		{
			result.refresh_pvp_times = int.Parse( param[key].ToString() );
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}
		
		key = "pvp_flag";
		if( param.ContainsKey(key) ) 
		{
			// Integer division by 1000, e.g. 4999 becomes 4; the remainder is lost.
			result.pvp_flag = (long.Parse( param[key].ToString() )/1000);
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}
		
		if (onRespond != null)
			onRespond(res, result);
	}
}
