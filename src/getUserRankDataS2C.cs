/*
 * Reads one player's ranking row into a ParseRankUserData, using only the first entry of "rs".
 * That entry is copied into a CSRank_PlayerData with rank, ids, name, level and item count, plus
 * rank bounds and rewards when present. A missing "rs" fires -1 with null, an empty one fires 1001
 * with null, and otherwise the call fires 0.
 */
using System;
using System.Collections;

public class getUserRankDataS2C :  CSCommunication.Receiver {
	public static event Action<int, CSRespondData.ParseRankUserData> onRespond;

	public override void Parse(Hashtable param) 
	{
		string key = "rs";
		if(param.ContainsKey(key) == false)
		{
			UnityEngine.Debug.LogWarning("packet key: " + key + " is not exist!");
			if(onRespond != null)
				onRespond(-1, null);
			return;
		}

		int iRespondCode = 0;
		CSRespondData.ParseRankUserData rewardData = new CSRespondData.ParseRankUserData();

		key = "rs";
		if(param.ContainsKey(key) == true){
			ArrayList _categoryData = (ArrayList)param[key];
			if(_categoryData.Count <= 0){
				UnityEngine.Debug.LogWarning("packet key: " + key + " is empty");
				if(onRespond != null)
					onRespond(1001, null);
				return;
			}

			Hashtable _ht = _categoryData[0] as Hashtable;
			CSRank_PlayerData rankUser = new CSRank_PlayerData();
			rankUser.m_RoleRank = int.Parse(_ht["rank"].ToString());
			rankUser.m_UserUID = _ht["auid"].ToString();
			rankUser.m_RoleID = _ht["role"].ToString();
			rankUser.m_RoleName = _ht["name"].ToString();
			rankUser.m_HomeLv = int.Parse(_ht["lv"].ToString());
			rankUser.m_ItemValue = int.Parse(_ht["itemCount"].ToString());
			rankUser.m_CollectItemID = _ht["itemId"].ToString();
			// rankRange is read only for a rank above 0, so a rank of 0 or less leaves m_startRank
			// and m_endRank unset here.
			if(rankUser.m_RoleRank > 0){
				Hashtable _htRange = (Hashtable)_ht["rankRange"];
				if(_htRange.ContainsKey("startRank") == true){
					rankUser.m_startRank = _htRange["startRank"].ToString();
					rankUser.m_endRank = _htRange["endRank"].ToString();
				} else {
					rankUser.m_startRank = "0";
					rankUser.m_endRank = "0";
				}
			}

			// A Hashtable indexer returns null for a missing key, so without a "reward" entry
			// m_RewardItemID stays unset. Otherwise each key becomes a LobbyData id with its
			// parsed amount.
			Hashtable _htRule = (Hashtable)_ht["reward"];
			if(_htRule != null){
				ArrayList data = new ArrayList();
				int i = 0;
				foreach(string key_ in _htRule.Keys){
					CSRespondData.LobbyData _data = new CSRespondData.LobbyData();
					_data.index = i;
					_data.id = key_;
					_data.amount = int.Parse(_htRule[key_].ToString());
					data.Add(_data);
				}
				rankUser.m_RewardItemID = data;
			}
			rewardData.reward = rankUser;
		}
		if(onRespond != null)
			onRespond(iRespondCode, rewardData);
	}
}
