/*
 * Parses a rank-activity list reply into CSRank_RankInfo entries and adds them to a static
 * ParseRankReward that is shared across calls. While the reply's "size" is nonzero, entries from
 * successive Parse calls keep accumulating and nothing is raised. A size of 0, or no size key,
 * fires onRespond with code 0 and the whole collection, then starts a new one. A missing "rs"
 * fires -1 with null.
 */
using System;
using System.Collections;

public class getRankInfoS2C : CSCommunication.Receiver {
	public static event Action<int, CSRespondData.ParseRankReward> onRespond;
	/// <summary>
	/// Subscribers receive this instance, and it is then replaced rather than cleared, so the
	/// instance a subscriber holds keeps its entries.
	/// </summary>
	public static CSRespondData.ParseRankReward s_RankList = new CSRespondData.ParseRankReward();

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
		int iSize = 0;

		key = "size";
		if(param.ContainsKey(key) == false){
			UnityEngine.Debug.LogWarning("packet key: " + key + " is not exist!");
		} else {
			iSize = int.Parse(param[key].ToString());
		}

		key = "rs";
		if(param.ContainsKey(key) == true){
			ArrayList alRank = (ArrayList)param[key];
			foreach(Hashtable _ht in alRank){
				CSRank_RankInfo rank = new CSRank_RankInfo();
				int type = int.Parse(_ht["type"].ToString());
				// Example: type 750 takes id and type from the entry itself and sets m_RankOver
				// false; type 850 takes them from its nested "rule" table and sets m_RankOver
				// true.
				if(type >= 700 && type <= 799) {
					rank.m_RankUID = _ht["id"].ToString();
					rank.m_RankType = int.Parse(_ht["type"].ToString());
					rank.m_RankOver = false;
				} else if(type >= 800 && type <= 899) {
					Hashtable _htRule = (Hashtable)_ht["rule"];
					rank.m_RankUID = _htRule["id"].ToString();
					rank.m_RankType = int.Parse(_htRule["type"].ToString());
					rank.m_RankOver = true;
				}
				rank.m_RankName = _ht["title"].ToString();
				rank.m_CollectItemID = _ht["note"].ToString();
				rank.m_StartTime = long.Parse(_ht["stime"].ToString());
				rank.m_EndTime = long.Parse(_ht["etime"].ToString());
				s_RankList.reward.Add(rank);
			}
		} else {
			UnityEngine.Debug.LogWarning("packet key: " + key + " is not exist!");
		}

		if(iSize == 0) {
			if(onRespond != null)
				onRespond(iRespondCode, s_RankList);
			s_RankList = new CSRespondData.ParseRankReward();
		}
	}	
}
