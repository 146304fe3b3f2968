/*
 * Raises onRespond with the reply's integer "res", or with -1 when that key is missing.
 */
using System.Collections;
using System;

public class ReadMailS2C : CSCommunication.Receiver
{
    public static event Action<int> onRespond;

    public override void Parse(Hashtable param)
    {
        string key = "res";
        if (!param.ContainsKey(key))
        {
            UnityEngine.Debug.LogWarning("packet key: " + key + " is not exist!");
            if (onRespond != null)
                onRespond(-1);

            return;
        }
        // Only the result code is read; any other keys in the reply are ignored.
        int res = int.Parse(param[key].ToString());

        if (onRespond != null)
            onRespond(res);
    }
}
