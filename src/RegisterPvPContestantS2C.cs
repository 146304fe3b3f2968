/*
 * Reads a PvP registration reply and passes the reply code and the rank value to onRespond
 * subscribers.
 */
using System;
using System.Collections;
using static CSCommunication ;
using static CSDatabase;
using CSRespondData;
using CSUI;
using CSDecode;
using UnityEngine;

public class RegisterPvPContestantS2C : Receiver
{
	public static event System.Action<int, int> onRespond;
	
	public override void Parse ( Hashtable param ) 
	{
		string key = "res";
		if( !param.ContainsKey(key) )
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
			if (onRespond != null)
				onRespond(-1, 0);
			
			return;
		}
		
		int res = int.Parse( param[key].ToString() );
		// Rank starts at 0, so a missing rank key also reports 0 as the second argument, as the -1
		// early return does.
		int result = 0;
		
		key = "rank";
		if( param.ContainsKey(key) ) 
		{
			result = int.Parse( param[key].ToString() );
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}
		
		if (onRespond != null)
				onRespond(res, result);
	}
}
