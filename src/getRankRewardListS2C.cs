/*
 * Converts a reward-tier reply into a fresh ParseRankReward on each call, with one CSRank_RankInfo
 * per tier holding its rank bounds, id and rewards. It then fires onRespond with code 0, or with
 * -1 and null when "rs" is missing. It keeps no static state and ignores any size field.
 */
using System;
using System.Collections;

public class getRankRewardListS2C :  CSCommunication.Receiver {
	public static event Action<int, CSRespondData.ParseRankReward> onRespond;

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
		CSRespondData.ParseRankReward rank = new CSRespondData.ParseRankReward();

		key = "rs";
		if(param.ContainsKey(key) == true)
		{
			ArrayList alRank = (ArrayList)param[key];
			int i = 0;
			foreach(Hashtable _ht in alRank)
			{
				CSRank_RankInfo rankInfo = new CSRank_RankInfo();
				string start = _ht["startRank"].ToString();
				string end = _ht["endRank"].ToString();
				rankInfo.m_startRank = start;
				rankInfo.m_endRank = end;
				rankInfo.m_Index = int.Parse(_ht["id"].ToString());
				// Each key of the "reward" table is an item id and its value the amount, so
				// {"x":3} becomes one LobbyData with id "x" and amount 3. A missing or empty table
				// leaves m_RewardItemID unset.
				if(_ht.Contains("reward") == true) {
					Hashtable _htRule = (Hashtable)_ht["reward"];
					if(_htRule.Count > 0){
						ArrayList data = new ArrayList();
						int j = 0;
						foreach(string _key in _htRule.Keys){
							CSRespondData.LobbyData _data = new CSRespondData.LobbyData();
							_data.index = j;
							_data.id = _key;
							_data.amount = int.Parse(_htRule[_key].ToString());
							data.Add(_data);
						}
						rankInfo.m_RewardItemID = data;
					}
				}
				rank.reward.Add(rankInfo);
				i++;
			}
		}

		if(onRespond != null)
			onRespond(iRespondCode, rank);
	}
}
