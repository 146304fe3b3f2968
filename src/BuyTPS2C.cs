/*
 * Reports a buy-TP result: -1 with null when the result key is missing (no warning is logged), a
 * nonzero code with null, or 0 with the whole raw table for listeners to read.
 */
using UnityEngine;
using System.Collections;
 

public class BuyTPS2C : CSCommunication.Receiver
{
    public static event System.Action<int, Hashtable> onRespond;
    public override void Parse(Hashtable param)
    {
        string key = CSPacketKey.key_res;
        if (!param.ContainsKey(key))
        {
            if (onRespond != null)
                onRespond(-1, null);
            return;
        }
        int res = int.Parse(param[key].ToString());
        if (res != 0)
        {
            if (onRespond != null)
                onRespond(res, null); 
            return;
        }

        if (onRespond != null)
            onRespond(res, param);
    }
}
