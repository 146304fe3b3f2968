/*
 * Parses the result code, the ids listed under "list", and ap with ap_time into a
 * ReceiveFriendData, then raises onRespond.
 */
using System.Collections;
using System;
using CSRespondData;

public class ReceiveFriendS2C : CSCommunication.Receiver
{
    public static event Action<int, ReceiveFriendData> onRespond;

    public override void Parse(Hashtable param)
    {
        string key = "res";
        if (!param.ContainsKey(key))
        {
            UnityEngine.Debug.LogWarning("packet key: " + key + " is not exist!");
            // A missing "res" yields -1 and null instead of a data object.
            if (onRespond != null)
                onRespond(-1, null);

            return;
        }
        int res = int.Parse(param[key].ToString());

        ReceiveFriendData data = new ReceiveFriendData();
        key = "list";
        // A "list" value with empty text counts as no ids, leaving succestList empty without
        // logging a warning.
        if (param.ContainsKey(key) && param[key].ToString() != string.Empty)
        {
            ArrayList lsVec = param[key] as ArrayList;
            foreach (string uid in lsVec)
            {
                data.succestList.Add(uid);
            }
        }

        key = "ap";
        if (param.ContainsKey(key))
        {
            data.ap = int.Parse(param[key].ToString());
        }
        else
            UnityEngine.Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "ap_time";
        if (param.ContainsKey(key))
        {
            // Integer division by 1000, e.g. 60999 becomes 60.
            data.ap_time = long.Parse(param[key].ToString()) / 1000;
        }
        else
            UnityEngine.Debug.LogWarning("packet key: " + key + " is not exist!");

        if (onRespond != null)
            onRespond(res, data);
    }
}
