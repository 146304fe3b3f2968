/*
 * Parses a chapter-report reply into a ReportChapterResult and passes it, with the reply code, to
 * onRespond. The result holds rewards, reward substitutions, progress, level and experience
 * values, and a gold list. A missing res (-1) and any non-zero res both end parsing early with
 * null data, so subscribers get data only with code 0. Rewards must be read before change_reward,
 * which rewrites them.
 */
using System;
using System.Collections;
using static CSCommunication ;
using static CSDatabase;
using CSRespondData;
using CSUI;
using CSDecode;
using UnityEngine;

public class ReportChapterS2C : Receiver
{
	public static event System.Action<int, ReportChapterResult> onRespond;
	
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
		
		// Non-zero codes skip every field below; subscribers receive the code with null and must
		// not dereference the data.
		if (res != 0)
		{
			if (onRespond != null)
				onRespond(res, null);
			
			return;
		}
		
		ReportChapterResult result = new ReportChapterResult();
		
		key = "reward";
		if( param.ContainsKey(key) )
		{
			// Each reward entry is a list of id then amount; an entry that is not an ArrayList
			// makes the foreach throw InvalidCastException.
			foreach(ArrayList arr in param[key] as ArrayList)
			{
				ArrayList new_arr = (ArrayList)arr;
				
				Reward addReward = new Reward();
				addReward.id = new_arr[0].ToString();
				addReward.amount = int.Parse( new_arr[1].ToString() );
				result.reward.Add( addReward );
			}
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}
		
		// 解析其他人成功換字獎勵
		key = "change_reward";
		if( param.ContainsKey(key) )
		{
			// Each entry rewrites only the first reward whose id and amount both match and records
			// the old pair; e.g. reward (X,3) with an entry of original X/3 and new Y/1 becomes
			// (Y,1), keeping X and 3 as originals; unmatched entries are dropped.
			foreach(Hashtable change_reward in param[key] as ArrayList)
			{
				for ( int i = 0; i < result.reward.Count; i++ )
				{
					if ( change_reward["original_id"].ToString() == result.reward[i].id 
					&& int.Parse( change_reward["original_amount"].ToString() ) == result.reward[i].amount )
					{
						result.reward[i].id = change_reward["id"].ToString();
						result.reward[i].amount = int.Parse( change_reward["amount"].ToString() );
						result.reward[i].original_id = change_reward["original_id"].ToString();
						result.reward[i].original_amount = int.Parse( change_reward["original_amount"].ToString() );
						break;
					}
				}
			}
		}
		
		key = "progress";
		if( param.ContainsKey(key) ) 
		{
			// Progress is kept here as text, unlike the integer progress parsed by
			// ReportEliteBattleS2C.
			result.progress = param[key].ToString();
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}
		
		key = "ap";
		if( param.ContainsKey(key) ) 
		{
			result.ap = int.Parse( param[key].ToString() );
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}
		
		key = "ap_time";
		if( param.ContainsKey(key) ) 
		{
			result.ap_time = (long.Parse( param[key].ToString() )/1000);
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}
		
		key = "player_lv";
		if( param.ContainsKey(key) ) 
		{
			result.player_lv = int.Parse( param[key].ToString() );
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}
		
		key = "player_exp";
		if( param.ContainsKey(key) ) 
		{
			result.player_exp = int.Parse( param[key].ToString() );
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}
		
		key = "role_lv";
		if( param.ContainsKey(key) ) 
		{
			result.role_lv = int.Parse( param[key].ToString() );
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}
		
		key = "role_exp";
		if( param.ContainsKey(key) ) 
		{
			result.role_exp = int.Parse( param[key].ToString() );
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}
		
		key = "gold";
		if( param.ContainsKey(key) ) 
		{
			// Every element is parsed as an integer and appended in order, so the list follows the
			// order of the reply's gold array.
			foreach(object obj in param[key] as ArrayList)
			{
				result.gold.Add( int.Parse( obj.ToString() ) );
			}
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}
		
		
		if (onRespond != null)
			onRespond(res, result);
	}
}
