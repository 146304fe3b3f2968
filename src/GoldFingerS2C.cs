/*
 * Reads the gold finger reply into a GoldFinger object, field by field, and reports it with the
 * result code to onRespond. Each field is optional: a missing key logs a warning and keeps the
 * object's default, while a missing "res" reports -1 and null instead.
 */
using System;
using System.Collections;
using UnityEngine;
public class GoldFingerS2C : CSCommunication.Receiver
{
    public static event Action<int, CSRespondData.GoldFinger> onRespond;
    public override void Parse(Hashtable param)
    {
        string key = "res";
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            if (onRespond != null)
            {
                onRespond(-1, null);
            }
            return;
        }
        int res = int.Parse(param[key].ToString());
        CSRespondData.GoldFinger _finger = new CSRespondData.GoldFinger();

        key = "coin";
        if (param.ContainsKey(key))
        {
            // Apart from magnification, all fields must hold integer text when present.
            _finger.coin = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }
        key = "next_coin";
        if (param.ContainsKey(key))
        {
            _finger.next_coin = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }
        key = "give";
        if (param.ContainsKey(key))
        {
            _finger.give = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }
        key = "gold_finger_times";
        if (param.ContainsKey(key))
        {
            _finger.gold_finger_times = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }
        key = "actual_give_gcoin";
        if (param.ContainsKey(key))
        {
            _finger.actual_give_gcoin = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }
        key = "magnification";
        if (param.ContainsKey(key))
        {
            // magnification arrives scaled by 100 and is divided back as a float, so 150 becomes
            // 1.5 and 25 becomes 0.25.
            _finger.magnification = float.Parse(param[key].ToString()) / 100f;
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        if (onRespond != null)
        {
            onRespond(res, _finger);
        }
    }
}
