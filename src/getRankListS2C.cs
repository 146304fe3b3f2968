/*
 * Turns a ranking reply into CSRank_PlayerData rows appended to the static s_RoleList. Rows
 * accumulate across Parse calls while "size" is nonzero. A size of 0, or no size key, fires
 * onRespond with code 0 and the full list, then swaps in a new list. A missing "rs" fires -1 with
 * null and leaves the list untouched.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class getRankListS2C :  CSCommunication.Receiver {
	public static event Action<int,List<CSRank_PlayerData>> onRespond;
	public static List<CSRank_PlayerData> s_RoleList = new List<CSRank_PlayerData>();

	public override void Parse(Hashtable param) 
	{
		string key = "rs";
		if(param.ContainsKey(key) == false)
		{
			UnityEngine.Debug.LogWarning("packet key: " + key + " is not exist!");
			if(onRespond != null)
				onRespond(-1 , null);
			return;
		}

		int iRespondCode = 0;
		int iSize = 0;

		key = "size"; 
		if(param.ContainsKey(key) == false){
			UnityEngine.Debug.LogWarning("packet key: " + key + " is not exist!");
		} else { 
			iSize = int.Parse(param[key].ToString());
		}

		key = "rs";
		if(param.ContainsKey(key)== true){
			ArrayList alRank = (ArrayList)param[key];
			foreach(Hashtable _ht in alRank){
				CSRank_PlayerData rankUser = new CSRank_PlayerData();
				rankUser.m_RoleRank = int.Parse(_ht["rank"].ToString());
				rankUser.m_UserUID = _ht["auid"].ToString();
				rankUser.m_RoleID = _ht["role"].ToString();
				rankUser.m_RoleName = _ht["name"].ToString();
				rankUser.m_HomeLv = int.Parse(_ht["lv"].ToString());
				rankUser.m_ItemValue = int.Parse(_ht["itemCount"].ToString());
				rankUser.m_CollectItemID = _ht["itemId"].ToString();
				Hashtable _htRange = (Hashtable)_ht["rankRange"];
				// Every entry must carry a "rankRange" table, and endRank is read only when
				// startRank is present. For example, {} gives "0".."0", while {startRank:1,
				// endRank:10} gives "1".."10".
				if(_htRange.ContainsKey("startRank") == true){
					rankUser.m_startRank = _htRange["startRank"].ToString();
					rankUser.m_endRank = _htRange["endRank"].ToString();
				} else {
					rankUser.m_startRank = "0";
					rankUser.m_endRank = "0";
				}
				s_RoleList.Add(rankUser);
			}
		}else{
			UnityEngine.Debug.LogWarning("packet key: " + key + " is not exist!");
		}

		if(iSize == 0){
			if(onRespond != null)
				onRespond(iRespondCode, s_RoleList);
			s_RoleList = new List<CSRank_PlayerData>();
		}
	}	
}
