using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// "data" is the player's row, [rank, value, auid, name]. A reply without "res" counts as
/// success; without "data" listeners get -1 and null.
/// </summary>
public class getAssassinRankDataByAuidS2C : CSCommunication.Receiver
{
    public static event Action<int, CSAssassin_RankData> onRespond;

    public override void Parse(Hashtable param)
    {
        int res = ParseInt(param, CSPacketKey.key_res);
        if (res != 0)
        {
            if (onRespond != null)
                onRespond(res, null);
            return;
        }

        string key = "data";
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            if (onRespond != null)
                onRespond(-1, null);
            return;
        }
        CSAssassin_RankData data = getAssassinRankDataS2C.ParseRankRow((ArrayList)param[key], 0);

        if (onRespond != null)
            onRespond(res, data);
    }
}
