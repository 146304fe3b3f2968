/*
 * Reads the result code from the reply to starting an assassin chapter and passes it unchanged to
 * onRespond subscribers; a reply without the code is logged and reported as -1.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The code is "rs"; 0 lets the battle start.
/// </summary>
public class playAssassinS2C : CSCommunication.Receiver
{
    public static event Action<int> onRespond;

    public override void Parse(Hashtable param)
    {
        string key = "rs";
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
