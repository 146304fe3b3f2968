/*
 * Reads a reply list of entries into an IapAllData and passes it, with the res code, to onRespond.
 * Every field of an entry is optional: a missing key logs a warning and leaves that field at its
 * default, and the entry is still added. Numeric fields go through int.Parse, or float.Parse for
 * price. A value that is present but not numeric throws, and then no event is raised.
 */
using System.Collections;
using UnityEngine;
using static CSCommunication;
using CSRespondData;

public class GetIapbInfoS2C : CSCommunication.Receiver
{
    public static event System.Action<int, IapAllData> onRespond;
    public override void Parse(Hashtable param)
    {
        string key = "res";
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            if (onRespond != null)
            {
                // Only a missing res yields null data. A missing list below still delivers an
                // empty IapAllData with the real code.
                onRespond(-1, null);
            }
            return;
        }
        int res = int.Parse(param[key].ToString());

        IapAllData iapAllData = new IapAllData();

        key = "list";
        if (param.ContainsKey(key))
        {
            ArrayList list = param[key] as ArrayList;
            foreach (Hashtable ht in list)
            {
                IapData data = new IapData();
                // key is reused for each field, so each warning names the key that was missing.
                key = "id";
                if (ht.ContainsKey(key))
                {
                    data.id = ht[key].ToString();
                }
                else
                {
                    Debug.LogWarning("packet key: " + key + " is not exist!");
                }

                key = "name";
                if (ht.ContainsKey(key))
                {
                    data.name = ht[key].ToString();
                }
                else
                {
                    Debug.LogWarning("packet key: " + key + " is not exist!");
                }
                key = "note";
                if (ht.ContainsKey(key))
                {
                    data.note = ht[key].ToString();
                }
                else
                {
                    Debug.LogWarning("packet key: " + key + " is not exist!");
                }

                key = "coin";
                if (ht.ContainsKey(key))
                {
                    data.coin = int.Parse(ht[key].ToString());
                }
                else
                {
                    Debug.LogWarning("packet key: " + key + " is not exist!");
                }
                key = "first_coin";
                if (ht.ContainsKey(key))
                {
                    data.first_coin = int.Parse(ht[key].ToString());
                }
                else
                {
                    Debug.LogWarning("packet key: " + key + " is not exist!");
                }

                key = "first_percentage";
                if (ht.ContainsKey(key))
                {
                    data.first_percentage = int.Parse(ht[key].ToString());
                }
                else
                {
                    Debug.LogWarning("packet key: " + key + " is not exist!");
                }
                key = "icon";
                if (ht.ContainsKey(key))
                {
                    data.icon = ht[key].ToString();
                }
                else
                {
                    Debug.LogWarning("packet key: " + key + " is not exist!");
                }

                key = "vip";
                if (ht.ContainsKey(key))
                {
                    data.vip = int.Parse(ht[key].ToString());
                }
                else
                {
                    Debug.LogWarning("packet key: " + key + " is not exist!");
                }

                // Lookup is by exact key, so this spelling must match what the server sends.
                key = "hiden";
                if (ht.ContainsKey(key))
                {
                    data.hiden = int.Parse(ht[key].ToString());
                }
                else
                {
                    Debug.LogWarning("packet key: " + key + " is not exist!");
                }

                key = "preferential";
                if (ht.ContainsKey(key))
                {
                    data.preferential = int.Parse(ht[key].ToString());
                }
                else
                {
                    Debug.LogWarning("packet key: " + key + " is not exist!");
                }

                key = "activity_coin";
                if (ht.ContainsKey(key))
                {
                    data.activity_coin = int.Parse(ht[key].ToString());
                }
                else
                {
                    Debug.LogWarning("packet key: " + key + " is not exist!");
                }

                key = "price";
                if (ht.ContainsKey(key))
                {
                    // float.Parse uses the current culture, so how a decimal price string is read
                    // depends on the device's number format.
                    data.price = float.Parse(ht[key].ToString());
                }
                else
                {
                    Debug.LogWarning("packet key: " + key + " is not exist!");
                }
                // Entries are added in server order, even when every key was missing.
                iapAllData.list.Add(data);
            }
        }
        else
        {
            // Here key still reads "list", because the inner loop that reassigns it never ran.
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        if (onRespond != null)
        {
            onRespond(res, iapAllData);
        }
    }
}
