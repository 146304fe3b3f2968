/*
 * Parses a change-role response. A missing result or role key yields -1 with null, and a nonzero
 * result is passed on with null. On success the role table is turned into a Role by
 * LoginS2C.ParseRole.
 */
using UnityEngine;
using System.Collections;

public class ChangeRoleS2C : CSCommunication.Receiver
{
    public static event System.Action<int, CSRespondData.Role> onRespond;
    public override void Parse(Hashtable param)
    {
        string key = CSPacketKey.key_res;
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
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

        key = CSPacketKey.key_role;
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            if (onRespond != null)
                onRespond(-1, null);
            return;
        }
        // The direct cast throws if the role value is not a Hashtable, so listeners are not
        // called.
        CSRespondData.Role role = LoginS2C.ParseRole((Hashtable)param[key]);

        if (onRespond != null)
            onRespond(res, role);
    }
}
