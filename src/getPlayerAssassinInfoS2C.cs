using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The code is "rs": 0 while the assassination runs, 1 when it is finished. "chapterId" and
/// "progressRate" are passed on with it.
/// </summary>
public class getPlayerAssassinInfoS2C : CSCommunication.Receiver
{
    public static event Action<int, string, int> onRespond;

    public override void Parse(Hashtable param)
    {
        string key = "rs";
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            if (onRespond != null)
                onRespond(-1, null, 0);
            return;
        }
        int res = int.Parse(param[key].ToString());

        string chapterId = ParseString(param, "chapterId");
        int progressRate = ParseInt(param, "progressRate");

        if (onRespond != null)
            onRespond(res, chapterId, progressRate);
    }
}
