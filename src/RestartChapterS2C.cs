/*
 * Reads a chapter-restart reply into a RestartChapter with coin, next_coin and refresh_times, and
 * passes it, with the reply code, to onRespond.
 */
using System;
using System.Collections;
using static CSCommunication ;
using static CSDatabase;
using CSRespondData;
using CSUI;
using CSDecode;
using UnityEngine;

public class RestartChapterS2C : Receiver
{
	public static event System.Action<int, RestartChapter> onRespond;
	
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
		
		// Any non-zero code reaches subscribers with null data, as a missing res (-1) does, so
		// only code 0 carries a result.
		if (res != 0)
		{
			if (onRespond != null)
				onRespond(res, null);
			
			return;
		}
		
		// Fields whose keys are missing keep whatever value the new object starts with; only a
		// logged warning marks the gap.
		RestartChapter result = new RestartChapter();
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
		
		key = "refresh_times";
		if( param.ContainsKey(key) ) 
		{
			result.refresh_times = int.Parse( param[key].ToString() );
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}
		
		if (onRespond != null)
			onRespond(res, result);
	}
}
