/*
 * Reads the integer "entertain_times" from the reply and raises onRespond with it.
 */
using System.Collections;
using System;
using CSRespondData;

public class NoticeUpdateEntertainS2C : CSCommunication.Receiver
{
    public static event Action<int> onRespond;

    public override void Parse(Hashtable param)
    {
        int times = 0;

        string key = "entertain_times";
        if (param.ContainsKey(key))
        {
            times = int.Parse(param[key].ToString());
        }
        else
        {
            // Without the key nothing is raised at all, unlike receivers that report a default
            // value.
            UnityEngine.Debug.LogWarning("packet key: " + key + " is not exist!");
            return;
        }

        if (onRespond != null)
            onRespond(times);
    }
}
