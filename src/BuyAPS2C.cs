/*
 * Parses a buy-AP response. A missing result code reports -1 with a null record. Otherwise it
 * fills a BuyAP record with coin, next coin, AP, AP time and purchase count. The record is filled
 * and delivered whatever the result code is, so after a nonzero result listeners still get an
 * object, and any missing field keeps its default after a logged warning.
 */
using UnityEngine;
using System.Collections;

public class BuyAPS2C : CSCommunication.Receiver
{
    public static event System.Action<int, CSRespondData.BuyAP> onRespond;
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
        CSRespondData.BuyAP rc = new CSRespondData.BuyAP();

        key = CSPacketKey.key_coin;
        if (param.ContainsKey(key))
        {
            rc.coin = int.Parse(param[key].ToString());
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
        key = CSPacketKey.key_ap;
        if (param.ContainsKey(key))
        {
            rc.ap = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }
        key = CSPacketKey.key_ap_time;
        if (param.ContainsKey(key))
        {
            // Integer division by 1000 truncates, so 90500 becomes 90.
            rc.ap_time = (long.Parse(param[key].ToString()) / 1000);
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }
        key = CSPacketKey.key_buy_ap_times;
        if (param.ContainsKey(key))
        {
            rc.buy_ap_times = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }
        if (onRespond != null)
            onRespond(res, rc);
    }
}
