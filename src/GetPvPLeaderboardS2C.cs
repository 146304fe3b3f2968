/*
 * Turns a leaderboard reply into a list of rank entries and hands it, with the numeric result
 * code, to every onRespond subscriber. A reply without "res" is reported as -1 with a null list,
 * and a reply without "list" is reported with the real code and an empty list.
 */
using System;
using System.Collections;
using UnityEngine;

public class GetPvPLeaderboardS2C : CSCommunication.Receiver
{
    public static event Action<int, ArrayList> onRespond;
    public override void Parse(Hashtable param)
    {
        string key = "res";
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            if (onRespond != null)
            {
                onRespond(-1, null);
            }
            return;
        }
        int res = int.Parse(param[key].ToString());
        ArrayList rankList = new ArrayList();

        key = "list";
        if (param.ContainsKey(key))
        {
            var listData = param[key] as ArrayList;
            // Ranks come from list order, not from the packet: the first table gets 1, the second
            // 2, and so on.
            int rank = 1;
            foreach (Hashtable data in listData)
            {
                CSRespondData.PvpRank rankData = new CSRespondData.PvpRank();

                rankData.auid = data["auid"].ToString();
                rankData.name = data["name"].ToString();
                rankData.rid = data["rid"].ToString();
                rankData.lv = int.Parse(data["lv"].ToString());
                rankData.rank = rank;

                rankList.Add(rankData);
                rank++;
            }
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }
        
        if (onRespond != null)
        {
            onRespond(res, rankList);
        }
    }
}
