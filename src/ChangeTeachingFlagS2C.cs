/*
 * Reads the result as a long, defaulting to -1 with a warning when the key is absent, and raises
 * onRespond with it in either case.
 */
using UnityEngine;
using System.Collections;

public class ChangeTeachingFlagS2C : CSCommunication.Receiver
{
    public static event System.Action<long> onRespond;
    public override void Parse(Hashtable param)
    {
        long res = -1;
        string key = CSPacketKey.key_res;
        if (param.ContainsKey(key))
        {
            res = long.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }
        if (onRespond != null)
            onRespond(res);
    }
}
