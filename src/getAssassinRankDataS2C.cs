using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// "rs" lists rows of [rank, value, auid, name]. Rows gather over replies until one with size 0
/// (or no size) delivers them. A reply without "res" counts as success; the list given to
/// listeners is never null.
/// </summary>
public class getAssassinRankDataS2C : CSCommunication.Receiver
{
    public static event Action<int, List<CSAssassin_RankData>> onRespond;

    private static List<CSAssassin_RankData> s_RankList = new List<CSAssassin_RankData>();

    public override void Parse(Hashtable param)
    {
        int res = ParseInt(param, CSPacketKey.key_res);

        string key = "rs";
        if (param.ContainsKey(key))
        {
            foreach (ArrayList row in param[key] as ArrayList)
            {
                s_RankList.Add(ParseRankRow(row, s_RankList.Count));
            }
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        int size = ParseInt(param, "size");
        if (size == 0)
        {
            List<CSAssassin_RankData> list = s_RankList;
            s_RankList = new List<CSAssassin_RankData>();
            if (onRespond != null)
                onRespond(res, list);
        }
    }

    /// <summary>
    /// One row: [rank, value, auid, name]. Also used for the player's own row.
    /// </summary>
    public static CSAssassin_RankData ParseRankRow(ArrayList row, int index)
    {
        CSAssassin_RankData data = new CSAssassin_RankData();
        data.m_Index = index;
        data.m_RoleRank = int.Parse(row[0].ToString());
        data.m_RankValue = float.Parse(row[1].ToString());
        data.m_UserUID = row[2].ToString();
        data.m_RoleName = row[3].ToString();
        return data;
    }
}
