/*
 * Parses an advanced-equip response in strict order: result code, then coin, then a property table
 * mapping string keys to float values. Any missing key logs a warning and reports -1 with zero
 * coin and null properties. A nonzero result is passed on as is, with the same empty payload and
 * no further reading.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AdvancedEquipS2C : CSCommunication.Receiver
{
    public static event System.Action<int,int,Dictionary<string,float>> onRespond;
    public override void Parse(Hashtable param)
    {
        string key = CSPacketKey.key_res;
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            if (onRespond != null)
                onRespond(-1, 0, null);
            return;
        }
        int res = int.Parse(param[key].ToString());
        if (res != 0)
        {
            if (onRespond != null)
                onRespond(res, 0, null); 
            return;
        }

        key = CSPacketKey.key_coin;
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            if (onRespond != null)
                onRespond(-1, 0, null);
            return;
        }
        int coin = int.Parse(param[key].ToString());

        key = CSPacketKey.key_prop;
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            if (onRespond != null)
                onRespond(-1, 0, null);
            return;
        }
        Dictionary<string, float> prop = new Dictionary<string, float>();
        // The prop value is read as a Hashtable, and each entry's value goes through ToString and
        // then float.Parse, so an entry of "atk" -> "1.5" becomes 1.5f under "atk".
        foreach (DictionaryEntry item in param[key] as Hashtable)
        {
            prop.Add(item.Key.ToString(), float.Parse(item.Value.ToString()));
        }

        if (onRespond != null)
            onRespond(res, coin, prop);
    }
}
