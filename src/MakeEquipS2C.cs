/*
 * Reads a make-equipment reply, whether received or handed in as MakeEquipC2S's pseudo table, and
 * raises onRespond once per Parse call when listeners exist. A missing res gives -1 and a nonzero
 * res gives that code, both with a null id.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// On success "eid" is the id of the made equipment; on an error it is null.
/// </summary>
public class MakeEquipS2C : CSCommunication.Receiver
{
    public static event Action<int, string> onRespond;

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

        string eid = null;
        key = CSPacketKey.key_eid;
        if (param.ContainsKey(key))
        {
            eid = param[key].ToString();
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        // A success reply without eid still reports res 0, so listeners must handle a null id even
        // on success.
        if (onRespond != null)
            onRespond(res, eid);
    }
}
