/*
 * Reads ap and passers_times from the reply into a ReportPassers and passes it, with the reply
 * code, to onRespond. A missing res reports -1 with null. Otherwise the result is delivered
 * whatever the code, with any missing field left unset after a warning.
 */
using System;
using System.Collections;
using static CSCommunication ;
using static CSDatabase;
using CSRespondData;
using CSUI;
using CSDecode;
using UnityEngine;

public class ReportPassersS2C : Receiver
{
	public static event System.Action<int, ReportPassers> onRespond;
	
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
		
		int res = int.Parse( param[key].ToString() );
		
		ReportPassers result = new ReportPassers();
		key = "ap";
		if( param.ContainsKey(key) ) 
		{
			result.ap = int.Parse( param[key].ToString() );
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}
		
		key = "passers_times";
		if( param.ContainsKey(key) ) 
		{
			result.passers_times = int.Parse( param[key].ToString() );
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}
		
		
		if (onRespond != null)
			onRespond(res, result);
	}
}
