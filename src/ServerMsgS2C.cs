/*
 * Hands the msg_type_list array to onRespond with code 0, or -1 with null when the key is missing.
 */
using System;
using System.Collections;
using static CSCommunication ;
using static CSDatabase;
using CSRespondData;
using CSUI;
using CSDecode;
using UnityEngine;

public class ServerMsgS2C : Receiver
{
	public static event System.Action<int, ArrayList> onRespond;
	
	public override void Parse ( Hashtable param ) 
	{
		string key = "msg_type_list";
		if( !param.ContainsKey(key) )
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
			if (onRespond != null)
				onRespond(-1, null);
			
			return;
		}
		
		// The as cast gives null instead of throwing when the value is not an ArrayList.
		var list = param[key] as ArrayList;
		
		if (onRespond != null)
			onRespond(0, list);
	}
}
