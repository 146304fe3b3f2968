/*
 * Reads an elite-battle reply into an EliteBattleEnd holding progress, gcoin and the hp and anger
 * of both sides, then passes it, with the reply code, to onRespond. A missing res reports -1 with
 * null; any other missing key only logs a warning and leaves its field unset.
 */
using System;
using System.Collections;
using static CSCommunication ;
using static CSDatabase;
using CSRespondData;
using CSUI;
using CSDecode;
using UnityEngine;

public class ReportEliteBattleS2C : Receiver
{
	public static event System.Action<int, EliteBattleEnd> onRespond;
	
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
		
		// Unlike in ReportChapterS2C, a non-zero res is not treated specially: the fields are
		// still read and the filled result is delivered.
		int res = int.Parse( param[key].ToString() );
		
		EliteBattleEnd result = new EliteBattleEnd();
		key = "progress";
		if( param.ContainsKey(key) ) 
		{
			// Every present value goes through int.Parse, so a non-numeric or out-of-range value
			// throws and no callback is made.
			result.progress = int.Parse( param[key].ToString() );
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}
		
		key = "gcoin";
		if( param.ContainsKey(key) ) 
		{
			result.gcoin = int.Parse( param[key].ToString() );
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}
		
		key = "role_hp";
		if( param.ContainsKey(key) ) 
		{
			result.role_hp = int.Parse( param[key].ToString() );
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}
		
		key = "role_anger";
		if( param.ContainsKey(key) ) 
		{
			result.role_anger = int.Parse( param[key].ToString() );
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}
		
		key = "tag_hp";
		if( param.ContainsKey(key) ) 
		{
			result.tag_hp = int.Parse( param[key].ToString() );
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}
		
		key = "tag_anger";
		if( param.ContainsKey(key) ) 
		{
			result.tag_anger = int.Parse( param[key].ToString() );
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}
		
		if (onRespond != null)
				onRespond(res, result);
	}
}
