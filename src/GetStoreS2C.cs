/*
 * Decodes a store reply into StoreData with its commodity items and refresh count, and reports it
 * with the result code to onRespond. A missing "res" reports -1 and null, while other missing keys
 * only log and leave defaults.
 */
using System;
using System.Collections;
using UnityEngine;

public class GetStoreS2C : CSCommunication.Receiver
{
    public static event Action<int, CSRespondData.StoreData> onRespond;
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
        CSRespondData.StoreData _data = new CSRespondData.StoreData();

        key = "commodity_list";
        if (param.ContainsKey(key))
        {
            int i = 0;

            var listData = param[key] as ArrayList;
            foreach (ArrayList data in listData)
            {
                // i counts every row, including empty ones, so item indexes keep the row's
                // position in the server list: rows A, empty, B give indexes 0 and 2.
                i++;
                if (data.Count == 0)
                {
                    continue;
                }
                CSRespondData.StoreItem _item = new CSRespondData.StoreItem();
                _item.index = i - 1;
                // Non-empty rows must hold five fields in this order: buy flag, item id, amount,
                // cost and coin type.
                _item.buyFlag = int.Parse(data[0].ToString());
                _item.itemID = data[1].ToString();
                _item.itemAmount = int.Parse(data[2].ToString());
                _item.itemCost = int.Parse(data[3].ToString());
                _item.coinType = int.Parse(data[4].ToString());
                _data.commodity_list.Add(_item);
            }
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }
        key = "refresh_times"; 
        if (param.ContainsKey(key))
        {
            _data.refresh_times = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        if (onRespond != null)
        {
            onRespond(res, _data);
        }
    }
}
