/*
 * Parses a result code and a list of player tables into FriendData objects, then raises onRespond
 * with both.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using CSRespondData;

public class RandomPlayerS2C : CSCommunication.Receiver
{
    public static event Action<int, List<FriendData>> onRespond;

    public override void Parse(Hashtable param)
    {
        string key = "res";
        if (!param.ContainsKey(key))
        {
            // Without "res", listeners get -1 and a null list, so handlers have to check for null.
            UnityEngine.Debug.LogWarning("packet key: " + key + " is not exist!");
            if (onRespond != null)
                onRespond(-1, null);

            return;
        }
        int res = int.Parse(param[key].ToString());

        List<FriendData> list = new List<FriendData>();
        key = "list";
        if (param.ContainsKey(key))
        {
            ArrayList dataList = param[key] as ArrayList;
            foreach (Hashtable ht in dataList)
            {
                // Empty tables in the list are skipped rather than producing blank FriendData
                // entries.
                if (ht.Count == 0)
                {
                    continue;
                }

                FriendData data = new FriendData();
                data.uid = ParseString(ht, "f_auid");
                data.name = ParseString(ht, "f_name");
                data.lv = ParseInt(ht, "f_lv");
                // Integer division by 1000, e.g. 1700500 becomes 1700.
                data.ltime = ParseLong(ht, "f_ltime") / 1000;
                data.rid = ParseString(ht, "f_rid");
                data.give_flag = ParseInt(ht, "give_flag");
                list.Add(data);
            }
        }
        else
            UnityEngine.Debug.LogWarning("packet key: " + key + " is not exist!");

        if (onRespond != null)
            onRespond(res, list);
    }
}
