/*
 * Reads the heartbeat reply's result code from the CSPacketKey.key_res entry and passes it
 * unchanged to onRespond subscribers; a reply without that entry is logged and reported as -1.
 */
using System;
using System.Collections;
using UnityEngine;

public class regularSocketS2C : CSCommunication.Receiver
{
    public static event Action<int> onRespond;

    public override void Parse(Hashtable param)
    {
        string key = CSPacketKey.key_res;
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            if (onRespond != null)
                onRespond(-1);
            return;
        }
        int res = int.Parse(param[key].ToString());

        if (onRespond != null)
            onRespond(res);
    }
}
