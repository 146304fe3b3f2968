using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Pushed when a friend gives AP: "f_auid" is the giving friend, passed on to listeners.
/// </summary>
public class NoticeFriendGvieS2C : CSCommunication.Receiver
{
    public static event Action<string> onRespond;

    public override void Parse(Hashtable param)
    {
        string key = "f_auid";
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            return;
        }

        if (onRespond != null)
            onRespond(param[key].ToString());
    }
}
