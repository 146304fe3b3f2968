/*
 * Forwards only the reply code to onRespond, or -1 when the res key is absent; nothing else in the
 * reply is read.
 */
using System;
using System.Collections;
using static CSCommunication ;
using static CSDatabase;
using CSDecode;
using UnityEngine;

public class ReportPvEResultS2C : Receiver
{
	public static event System.Action<int> onRespond;
	
	public override void Parse ( Hashtable param ) 
	{
		string key = "res";
		if( !param.ContainsKey(key) )
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
			if (onRespond != null)
				onRespond(-1);

			return;
		}
		
		int res = int.Parse( param[key].ToString() );
		
		if (onRespond != null)
			onRespond(res);
	}
}
