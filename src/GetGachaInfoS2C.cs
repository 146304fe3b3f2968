/*
 * Parses a gacha reply into a GachaData holding the type, event ids, per-type costs and an entry
 * list, then raises onRespond. A missing "res", "type" or "id" ends parsing with -1 and an empty
 * GachaData, never null.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static CSCommunication;
using CSRespondData;

public class GetGachaInfoS2C : CSCommunication.Receiver
{
    public static event System.Action<int, GachaData> onRespond;
    public override void Parse(Hashtable param)
    {
        string key = "res";
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            if (onRespond != null)
            {
                onRespond(-1, new GachaData());
            }
            return;
        }
        int res = int.Parse(param[key].ToString());

        GachaData data = new GachaData();

        key = "type";
        if (param.ContainsKey(key))
        {
            data.gachatype = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            if (onRespond != null)
            {
                onRespond(-1, new GachaData());
            }
            return;
        }
        key = "id";
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            if (onRespond != null)
            {
                onRespond(-1, new GachaData());
            }
            return;
        }
        else
        {
            var id = param[key] as ArrayList;
            // Each id element is cast to string, so a non-string element throws.
            foreach (string d in id)
            {
                data.eventid.Add(d);
            }
        }

        if (param.Contains("coin"))
        {
            var coins = param["coin"] as ArrayList;
            // Cost type is the 1-based position in the list. For example, [[100],[200,5]] gives
            // type 1 with coin1 100, and type 2 with coin1 200 and coin2 5.
            for (int i = 0; i < coins.Count; i++)
            {
                var cost = new GachaCost();
                cost.type = i + 1;
                var coin = coins[i] as ArrayList;
                cost.coin1 = int.Parse(coin[0].ToString());
                if (coin.Count > 1)
                {
                    cost.coin2 = int.Parse(coin[1].ToString());
                }
                data.cost.Add(cost);
            }
        }

        key = "info";
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            if (onRespond != null)
            {
                // A missing "info" still reports the real res, but it sends a fresh GachaData, so
                // the type, ids and costs parsed above are not delivered.
                onRespond(res, new GachaData());
            }
            return;
        }
        ArrayList List = param[key] as ArrayList;
        int index = 0;
        foreach (Hashtable ht in List)
        {
            LobbyData lobbyData = new LobbyData();
            // index records each entry's position in the server list, starting at 0.
            lobbyData.index = index;
            lobbyData.id = ht["id"].ToString();
            lobbyData.amount = int.Parse(ht["amount"].ToString());
            data.info.Add(lobbyData);
            index++;
        }


        if (onRespond != null)
        {
            onRespond(res, data);
        }
    }
}
