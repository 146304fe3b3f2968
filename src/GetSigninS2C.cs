/*
 * Decodes the sign-in reply into a SignInAllData holding one entry per list item plus a start and
 * end pair, then reports it with the result code to onRespond. Missing keys only log a warning and
 * leave defaults, except a missing "res", which reports -1 with null.
 */
using System;
using System.Collections;
using UnityEngine;

public class GetSigninS2C : CSCommunication.Receiver
{
    public static event Action<int, CSRespondData.SignInAllData> onRespond;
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
        CSRespondData.SignInAllData _data = new CSRespondData.SignInAllData();

        key = "list";
        if (param.ContainsKey(key))
        {
            var listData = param[key] as ArrayList;
            foreach (Hashtable data in listData)
            {
                CSRespondData.SignInData _sign = new CSRespondData.SignInData();
                key = "id";
                if (data.ContainsKey(key))
                {
                    _sign.id = data[key].ToString();
                }
                else
                {
                    Debug.LogWarning("packet key: " + key + " is not exist!");
                }
                key = "amount";
                if (data.ContainsKey(key))
                {
                    _sign.amount = int.Parse(data[key].ToString());
                }
                else
                {
                    Debug.LogWarning("packet key: " + key + " is not exist!");
                }
                // Index is 1-based by list order and is taken from the count before adding, so the
                // third table gets 3. An entry missing id or amount is still added.
                _sign.index = _data.data.Count + 1;

                _data.data.Add(_sign);
            }
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        key = "expiration";
        if (param.ContainsKey(key))
        {
            // expiration is a two-element list of start then end, and each is divided by 1000 with
            // integer truncation, so 1500999 becomes 1500.
            var times = param[key] as ArrayList;
            _data.start = long.Parse(times[0].ToString()) / 1000;
            _data.end = long.Parse(times[1].ToString()) / 1000;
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
