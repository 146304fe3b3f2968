/*
 * Reads the result code and, only when it is 0, fills a RestartEliteBattle with coin, next_coin,
 * times and a list of strings before raising onRespond. A nonzero code, or -1 for a missing "res",
 * is passed on with a null object.
 */
using System.Collections;
using System;
using CSRespondData;

public class ReEliteBattleS2C : CSCommunication.Receiver
{
    public static event Action<int, RestartEliteBattle> onRespond;

    public override void Parse(Hashtable param)
    {
        string key = "res";
        if (!param.ContainsKey(key))
        {
            UnityEngine.Debug.LogWarning("packet key: " + key + " is not exist!");
            if (onRespond != null)
                onRespond(-1, null);

            return;
        }
        int res = int.Parse(param[key].ToString());

        // Returning early here means the other keys are never read for a nonzero result, so
        // handlers get null, not a partly filled object.
        if (res != 0)
        {
            if (onRespond != null)
                onRespond(res, null);

            return;
        }

        RestartEliteBattle V = new RestartEliteBattle();

        key = "coin";
        if (param.ContainsKey(key))
        {
            V.coin = int.Parse(param[key].ToString());
        }
        else
            UnityEngine.Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "next_coin";
        if (param.ContainsKey(key))
        {
            V.next_coin = int.Parse(param[key].ToString());
        }
        else
            UnityEngine.Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "times";
        if (param.ContainsKey(key))
        {
            V.times = int.Parse(param[key].ToString());
        }
        else
            UnityEngine.Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "list";
        if (param.ContainsKey(key))
        {
            ArrayList dataList = param[key] as ArrayList;
            // foreach casts each element to string, so a non-string element raises
            // InvalidCastException; strings are appended in order.
            foreach (string s in dataList)
            {
                V.data.Add(s);
            }
        }
        else
            UnityEngine.Debug.LogWarning("packet key: " + key + " is not exist!");

        if (onRespond != null)
            onRespond(res, V);
    }
}
