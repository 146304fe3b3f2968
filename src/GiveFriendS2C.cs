/*
 * Reports the result code and a copy of the returned id list to onRespond, or reports -1 and null
 * when "res" is missing.
 */
using System;
using System.Collections;
using UnityEngine;

public class GiveFriendS2C : CSCommunication.Receiver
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
        ArrayList _list = new ArrayList();

        key = "list";
        // Unlike the other receivers, a missing "list" logs nothing and yields an empty list.
        // Every element must be a string, or the cast fails.
        if (param.ContainsKey(key))
        {
            var listData = param[key] as ArrayList;
            foreach (string data in listData)
            {
                _list.Add(data);
            }
        }
        if (onRespond != null)
        {
            onRespond(res, _list);
        }
    }
}
