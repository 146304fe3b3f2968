/*
 * Decodes a purchase reply into an IAP object and reports it with the result code to onRespond, or
 * reports -1 and null when "res" is missing. Other missing keys log a warning; most keep their
 * defaults, but vip_times and tp_time get their type's maximum value.
 */
using System;
using System.Collections;
using UnityEngine;
public class IAPBS2C : CSCommunication.Receiver
{
    public static event Action<int, CSRespondData.IAP> onRespond;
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
        CSRespondData.IAP iap = new CSRespondData.IAP();

        key = "coin";
        if (param.ContainsKey(key))
        {
            iap.coin = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }
        key = "vip_times";
        if (param.ContainsKey(key))
        {
            iap.vip_times = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            // An absent vip_times becomes int.MaxValue rather than staying 0.
            iap.vip_times = int.MaxValue;//暂解数据库问题
        }
        key = "tp_time";
        if (param.ContainsKey(key))
        {
            // tp_time is divided by 1000 with integer truncation, so 2500 becomes 2. When it is
            // absent, it becomes long.MaxValue rather than 0.
            iap.tp_time = long.Parse(param[key].ToString()) / 1000;
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            iap.tp_time = long.MaxValue;
        }
        key = "pay_order";
        if (param.ContainsKey(key))
        {
            iap.pay_order = param[key].ToString();
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }
        key = "purchaseID";
        if (param.ContainsKey(key))
        {
            iap.purchaseID = param[key].ToString();
        }
        else 
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        if (onRespond != null)
        {
            onRespond(res, iap);
        }
    }
}
