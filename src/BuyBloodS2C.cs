/*
 * Parses a buy-blood response into an ExchangeBloodData record holding times, needed coin and next
 * coin. Only the result code is required: without it listeners get -1 and null. Each other missing
 * field logs a warning and stays at its default. The record is delivered even when the result code
 * is nonzero.
 */
using UnityEngine;
using System.Collections;

public class BuyBloodS2C : CSCommunication.Receiver
{
    public static event System.Action<int, CSRespondData.ExchangeBloodData> onRespond;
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
        CSRespondData.ExchangeBloodData rc = new CSRespondData.ExchangeBloodData();

        key = CSPacketKey.key_times;
        if (param.ContainsKey(key))
        {
            rc.times = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }
        key = CSPacketKey.key_need_coin;
        if (param.ContainsKey(key))
        {
            rc.need_coin = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }
        key = CSPacketKey.key_next_coin;
        if (param.ContainsKey(key))
        {
            rc.next_coin = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }
        if (onRespond != null)
            onRespond(res, rc);
    }
}
