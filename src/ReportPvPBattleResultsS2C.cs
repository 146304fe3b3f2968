/*
 * Reads a PvP battle reply into a PvpBattleEnd with victory, fail, rank and an optional opponent
 * record, then passes it, with the reply code, to onRespond. A missing res reports -1 with null.
 * Other missing scalar keys only log a warning, and a missing record leaves result.record as the
 * new object holds it.
 */
using System;
using System.Collections;
using static CSCommunication ;
using static CSDatabase;
using CSRespondData;
using CSUI;
using CSDecode;
using UnityEngine;

public class ReportPvPBattleResultsS2C : Receiver
{
	public static event System.Action<int, PvpBattleEnd> onRespond;
	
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
		
		PvpBattleEnd result = new PvpBattleEnd();
		key = "victory";
		if( param.ContainsKey(key) ) 
		{
			result.victory = int.Parse( param[key].ToString() );
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}
		
		key = "fail";
		if( param.ContainsKey(key) ) 
		{
			result.fail = int.Parse( param[key].ToString() );
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}
		
		key = "rank";
		if( param.ContainsKey(key) ) 
		{
			result.rank = int.Parse( param[key].ToString() );
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}
		
		key = "record";
		if( param.ContainsKey(key) ) 
		{
			// When record is present, every sub-key read below must exist; a missing one makes
			// ToString on null throw, which aborts the parse with no callback.
			Hashtable record = param[key] as Hashtable;
			// ctime is divided by 1000 with integer division, e.g. 12345 becomes 12.
			result.record.ctime = (long.Parse( record["ctime"].ToString() ) / 1000);
			result.record.opponent_auid = record["opponent_auid"].ToString();
			result.record.opponent_name = record["opponent_name"].ToString();
			result.record.opponent_rid = record["opponent_rid"].ToString();
			result.record.opponent_auid = record["opponent_auid"].ToString();
			result.record.opponent_lv = int.Parse( record["opponent_lv"].ToString() );
			result.record.variation = int.Parse( record["variation"].ToString() );
		}
		else
		{
			// 當作沒有紀錄
		}
		
		if (onRespond != null)
			onRespond(res, result);
	}
}
