using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// "chapters" lists the last reached chapter id of each normal chapter. The list is never null:
/// on an error it is empty, since the listener appends it without checking the code.
/// </summary>
public class getGeneralChapterS2C : CSCommunication.Receiver
{
    public static event Action<int, List<int>> onRespond;

    public override void Parse(Hashtable param)
    {
        List<int> chapters = new List<int>();

        string key = CSPacketKey.key_res;
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            if (onRespond != null)
                onRespond(-1, chapters);
            return;
        }
        int res = int.Parse(param[key].ToString());
        if (res != 0)
        {
            if (onRespond != null)
                onRespond(res, chapters);
            return;
        }

        key = "chapters";
        if (param.ContainsKey(key))
        {
            foreach (object id in param[key] as ArrayList)
            {
                chapters.Add(int.Parse(id.ToString()));
            }
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        if (onRespond != null)
            onRespond(res, chapters);
    }
}
