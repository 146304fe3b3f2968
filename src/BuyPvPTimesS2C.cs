/*
 * Parses a buy-PvP-times response into a PvpBuyTimes record of coin, next coin, bought count and
 * PvP times. A missing result code reports -1 with a null record. Otherwise all four fields are
 * read independently, each absent one logging a warning and keeping its default. The record and
 * the result code go to onRespond together, even when the code is nonzero.
 */
using UnityEngine;
using System.Collections;

public class BuyPvPTimesS2C : CSCommunication.Receiver
{
    public static event System.Action<int, CSRespondData.PvpBuyTimes> onRespond;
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
        CSRespondData.PvpBuyTimes rc = new CSRespondData.PvpBuyTimes();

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
        key = CSPacketKey.key_buy_pvp_times;
        if (param.ContainsKey(key))
        {
            rc.buy_pvp_times = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }
        key = CSPacketKey.key_pvp_times;
        if (param.ContainsKey(key))
        {
            rc.pvp_times = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }
        if (onRespond != null)
            onRespond(res, rc);
    }
}
