using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CSRespondData;

/// <summary>
/// The reply comes in steps counting down to 0. A step above 0 carries the items a pool type
/// takes ("type", and "consume": a list of one-entry tables, item id to amount); step 0 carries
/// the pools ("data"), which get the consume table of their type and are then delivered.
/// </summary>
public class getWishPoolDataS2C : CSCommunication.Receiver
{
    public static event Action<int, List<WishPoolData>> onRespond;

    private static Dictionary<string, Dictionary<string, int>> s_Consume = new Dictionary<string, Dictionary<string, int>>();

    public override void Parse(Hashtable param)
    {
        string key = CSPacketKey.key_res;
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            s_Consume.Clear();
            if (onRespond != null)
                onRespond(-1, null);
            return;
        }
        int res = int.Parse(param[key].ToString());
        if (res != 0)
        {
            s_Consume.Clear();
            if (onRespond != null)
                onRespond(res, null);
            return;
        }

        int step = 0;
        key = "step";
        if (param.ContainsKey(key))
        {
            step = int.Parse(param[key].ToString());
        }

        key = "consume";
        if (param.ContainsKey(key))
        {
            string type = param.ContainsKey("type") ? param["type"].ToString() : string.Empty;
            Dictionary<string, int> consume = new Dictionary<string, int>();
            foreach (Hashtable ht in param[key] as ArrayList)
            {
                foreach (DictionaryEntry item in ht)
                {
                    consume[item.Key.ToString()] = int.Parse(item.Value.ToString());
                }
            }
            s_Consume[type] = consume;
        }

        if (step != 0)
            return;

        List<WishPoolData> list = new List<WishPoolData>();
        key = "data";
        if (param.ContainsKey(key))
        {
            foreach (Hashtable ht in param[key] as ArrayList)
            {
                list.Add(ParseWishPool(ht));
            }
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }
        s_Consume.Clear();

        if (onRespond != null)
            onRespond(res, list);
    }

    /// <summary>
    /// One pool. stime and etime are milliseconds and become dates; "interval" maps a star value
    /// to the item ids it offers.
    /// </summary>
    WishPoolData ParseWishPool(Hashtable ht)
    {
        WishPoolData data = new WishPoolData();
        data.id = ParseString(ht, "id");
        data.type = ParseString(ht, "type");
        data.title = ParseString(ht, "title");
        data.icon = ParseString(ht, "icon");
        data.content = ParseString(ht, "content");
        data.note = ParseString(ht, "note");
        data.stime = CSCommonFunctionScript.GetTimeOfMilliseconds(ParseLong(ht, "stime"));
        data.etime = CSCommonFunctionScript.GetTimeOfMilliseconds(ParseLong(ht, "etime"));

        string key = "interval";
        if (ht.ContainsKey(key))
        {
            foreach (DictionaryEntry star in ht[key] as Hashtable)
            {
                List<string> ids = new List<string>();
                foreach (object id in star.Value as ArrayList)
                {
                    ids.Add(id.ToString());
                }
                data.interval[int.Parse(star.Key.ToString())] = ids;
            }
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        if (s_Consume.ContainsKey(data.type))
        {
            data.consume = new Dictionary<string, int>(s_Consume[data.type]);
        }
        return data;
    }
}
