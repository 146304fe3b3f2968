/*
 * Reads the result code from an add-friend response and raises onRespond with it, or with -1 and a
 * warning when the result key is missing.
 */
using UnityEngine;
using System.Collections;

public class AddFriendS2C : CSCommunication.Receiver
{
    public static event System.Action<int> onRespond;
    public override void Parse(Hashtable param)
    {
        string key = CSPacketKey.key_res;
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            if (onRespond != null)
                onRespond(-1);
            return;
        }
        // A value that is not an integer makes int.Parse throw, so listeners are not called.
        int res = int.Parse(param[key].ToString());
        if (onRespond != null)
            onRespond(res);
    }
}
