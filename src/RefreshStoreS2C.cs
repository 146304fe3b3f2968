/*
 * Builds a RefreshStore from a store-refresh reply and passes it, with the reply code, to
 * onRespond. Each non-empty commodity entry becomes a StoreItem, and coin, next_coin and
 * refresh_times are read alongside the list. A missing res reports -1 and null; other missing keys
 * only log a warning.
 */
using System;
using System.Collections;
using static CSCommunication ;
using static CSDatabase;
using CSRespondData;
using CSUI;
using CSDecode;
using UnityEngine;

public class RefreshStoreS2C : Receiver
{
	public static event System.Action<int, RefreshStore> onRespond;
	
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
		RefreshStore result = new RefreshStore();
		key = "new_commodity_list";
		if( param.ContainsKey(key) ) 
		{
			// The counter advances for every slot, empty ones included, so each item keeps its
			// slot position: for [item, [], item] the items get index 0 and 2.
			int index = 0;
			ArrayList new_commodity_list = param[key] as ArrayList;
			
			foreach(ArrayList new_commodity in new_commodity_list )
			{
				index++;
				if ( new_commodity.Count == 0 ) // 空著
				{
					continue;
				}
				
				// A non-empty entry needs all five positions; fewer makes the ArrayList indexer
				// throw ArgumentOutOfRangeException, which aborts the parse with no callback.
				StoreItem item = new StoreItem();
				item.index = index - 1;
				item.buyFlag = int.Parse( new_commodity[0].ToString() );
				item.itemID = new_commodity[1].ToString();
				item.itemAmount = int.Parse( new_commodity[2].ToString() );
				item.itemCost = int.Parse( new_commodity[3].ToString() );
				item.coinType = int.Parse( new_commodity[4].ToString() );
				result.new_commodity_list.Add( item );
			}
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}
		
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
