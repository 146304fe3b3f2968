using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Listeners get the reply table itself; on success its "id" names what was made.
/// </summary>
public class MakeS2C : CSCommunication.Receiver
{
    public static event Action<int, Hashtable> onRespond;

    public override void Parse(Hashtable param)
    {
        string key = CSPacketKey.key_res;
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            if (onRespond != null)
                onRespond(-1, param);
            return;
        }
        int res = int.Parse(param[key].ToString());

        if (onRespond != null)
            onRespond(res, param);
    }
}
