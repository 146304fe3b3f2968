/*
 * Reports the reply code and the coin value to onRespond, with 0 as the coin on every failure
 * path; a missing res logs nothing.
 */
using System;
using System.Collections;
using static CSCommunication ;
using static CSDatabase;
using CSRespondData;
using CSUI;
using CSDecode;
using UnityEngine;

public class SellS2C : Receiver
{
	public static event System.Action<int, int> onRespond;
	
	public override void Parse ( Hashtable param ) 
	{
		string key = "res";
		if( !param.ContainsKey(key) )
		{
			if (onRespond != null)
				onRespond(-1, 0);

			return;
		}
		
		int res = int.Parse( param[key].ToString() );
		if ( res != 0 )
		{
			if (onRespond != null)
				onRespond(res, 0);
			
			return;
		}
		
		key = "coin";
		// Even when res is 0, a missing coin key reports -1, so subscribers see it as a failure.
		if( !param.ContainsKey(key) ) 
		{
			if (onRespond != null)
				onRespond(-1, 0);
			
			Debug.LogWarning("packet key: " + key + " is not exist!");
			return;
		}
		
		int coin = int.Parse( param[key].ToString() );
		if (onRespond != null)
			onRespond(res, coin);
	}
}
