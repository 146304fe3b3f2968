/*
 * Reports only the result code of an equipment level-up to onRespond, passing -1 when the reply
 * has no "res" key. The packet's other keys are ignored.
 */
using System;
using System.Collections;
using UnityEngine;
public class LevelUpEquipS2C : CSCommunication.Receiver
{
    public static event Action<int> onRespond;
    public override void Parse(Hashtable param)
    {
        string key = "res";
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            if (onRespond != null)
            {
                onRespond(-1);
            }
            return;
        }
        int res = int.Parse(param[key].ToString());

        if (onRespond != null)
        {
            onRespond(res);
        }
    }
}
