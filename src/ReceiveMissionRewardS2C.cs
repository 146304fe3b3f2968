/*
 * Turns a mission-reward reply table into a GetMissionItemData and passes it, with the reply code,
 * to every onRespond subscriber. A missing res key ends parsing early with -1 and null data. Any
 * other missing key only logs a warning and leaves its field as the new object holds it. Rewards
 * are read before the change_reward entries because those entries rewrite matching rewards in
 * place, so that order must be kept.
 */
using System;
using System.Collections;
using static CSCommunication ;
using CSDecode;
using CSRespondData;
using CSUI;
using static CSDatabase;
using UnityEngine;

public class ReceiveMissionRewardS2C : Receiver
{
	/// <summary>
	/// Static, so subscribers are shared by all instances; with no subscribers the parsed result is
	/// simply dropped.
	/// </summary>
	public static event System.Action<int, GetMissionItemData> onRespond;
	
	public override void Parse(System.Collections.Hashtable param)
	{
		string key = "res";
		if( !param.ContainsKey(key) )
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
			if (onRespond != null)
				onRespond(-1, null);
			
			return;
		}
		
		// int.Parse throws on non-numeric text, so a malformed res aborts the whole parse and no
		// callback runs.
		int res = int.Parse( param[key].ToString() );
		
		GetMissionItemData result = new GetMissionItemData();
		key = "lv";
		if( param.ContainsKey(key) ) 
		{
			result.lv = int.Parse( param[key].ToString() );
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}
		
		key = "exp";
		if( param.ContainsKey(key) ) 
		{
			result.exp = int.Parse( param[key].ToString() );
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
			// Integer division by 1000 drops the last three digits, e.g. 90500 becomes 90.
			result.ap_time = (long.Parse( param[key].ToString() )/1000);
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}
		
		key = "coin";
		if( param.ContainsKey(key) ) 
		{
			// The first three elements are required and a fourth is read only when present, e.g. a
			// three-element list leaves ecoin untouched; unlike other keys, a missing coin key
			// logs nothing.
			ArrayList coin = param[key] as ArrayList;
			result.gcoin = int.Parse( coin[0].ToString() );
			result.vcoin = int.Parse( coin[1].ToString() );
			result.pcoin = int.Parse( coin[2].ToString() );
			if ( coin.Count > 3 )
			{
				result.ecoin = int.Parse( coin[3].ToString() );
			}
		}
		
		key = "give_exp";
		if( param.ContainsKey(key) ) 
		{
			result.give_exp = int.Parse( param[key].ToString() );
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}
		
		key = "give_ap";
		if( param.ContainsKey(key) ) 
		{
			result.give_ap = int.Parse( param[key].ToString() );
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}
		
		key = "reward";
		if( param.ContainsKey(key) )
		{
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
			// Each entry rewrites the first reward with the same id and amount, then breaks, so
			// duplicates are consumed one at a time: for rewards (A,5),(A,5) and two A/5 entries,
			// the first changes index 0 and the second changes index 1, since index 0 no longer
			// matches; an entry with no match is ignored.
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
		
		if (onRespond != null)
			onRespond(res, result);
	}
	
	public ReceiveMissionRewardS2C()
	{}
}
