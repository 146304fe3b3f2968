/*
 * Turns a reply table holding a "list" of mail entries into MailData objects and raises onRespond
 * once with the whole list. Each entry is read key by key. A missing key only logs a warning and
 * leaves that field at its default, so partial entries still reach listeners. When "list" itself
 * is absent the event still fires, with an empty list.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using CSRespondData;

public class NoticeNewMailS2C : CSCommunication.Receiver
{
    /// <summary>
    /// Static, so every subscriber hears every parsed reply; it is raised only when at least one
    /// handler is attached.
    /// </summary>
    public static event Action<List<MailData>> onRespond;

    public override void Parse(Hashtable param)
    {
        // key is reused for every lookup, so the final else branch's warning names "list" only
        // because the loop never ran.
        string key = "list";
        List<MailData> list = new List<MailData>();
        if (param.ContainsKey(key))
        {
            ArrayList mailList = param[key] as ArrayList;
            foreach (Hashtable ht in mailList)
            {
                MailData data = new MailData();

                key = "serial";
                if (ht.ContainsKey(key))
                    data.serial = long.Parse(ht[key].ToString());
                else
                    UnityEngine.Debug.LogWarning("packet key: " + key + " is not exist!");

                key = "sendTime";
                // Integer division by 1000, so a value of 1234567 is stored as 1234.
                if (ht.ContainsKey(key))
                    data.send_time = long.Parse(ht[key].ToString()) / 1000;
                else
                    UnityEngine.Debug.LogWarning("packet key: " + key + " is not exist!");

                key = "sender";
                if (ht.ContainsKey(key))
                    data.sender = ht[key].ToString();
                else
                    UnityEngine.Debug.LogWarning("packet key: " + key + " is not exist!");

                key = "title";
                if (ht.ContainsKey(key))
                    data.title = ht[key].ToString();
                else
                    UnityEngine.Debug.LogWarning("packet key: " + key + " is not exist!");

                key = "content";
                if (ht.ContainsKey(key))
                    data.content = ht[key].ToString();
                else
                    UnityEngine.Debug.LogWarning("packet key: " + key + " is not exist!");

                key = "annex";
                if (ht.ContainsKey(key))
                {
                    ArrayList annexList = ht[key] as ArrayList;
                    // Each annex entry is itself a table; its id and amount are appended to
                    // data.annex in arrival order.
                    foreach (Hashtable ht1 in annexList)
                    {
                        MailItemData item = new MailItemData();
                        item.id = ht1["id"].ToString();
                        item.amount = int.Parse(ht1["amount"].ToString());
                        data.annex.Add(item);
                    }
                }
                else
                    UnityEngine.Debug.LogWarning("packet key: " + key + " is not exist!");


                key = "read_flag";
                if (ht.ContainsKey(key))
                    data.read_flag = int.Parse(ht[key].ToString());
                else
                    UnityEngine.Debug.LogWarning("packet key: " + key + " is not exist!");

                key = "expiryTime";
                if (ht.ContainsKey(key))
                    data.expiry_time = long.Parse(ht[key].ToString()) / 1000;
                else
                    UnityEngine.Debug.LogWarning("packet key: " + key + " is not exist!");

                key = "content_parm";
                // A value that is present but has empty text is treated as no parameters.
                // Otherwise a data.pvp value is set only when the first element is 0, taken from
                // the second element, and other types are ignored.
                if (ht.ContainsKey(key) && ht[key].ToString() != string.Empty)
                {
                    ArrayList parmlist = ht[key] as ArrayList;
                    if (parmlist.Count > 0 )
                    {
                        int type = int.Parse(parmlist[0].ToString());
                        if (type == 0)
                            data.pvp = int.Parse(parmlist[1].ToString());
                    }
                }
                // The entry is added even when some of its fields were missing.
                list.Add(data);
            }
        }
        else
            UnityEngine.Debug.LogWarning("packet key: " + key + " is not exist!");

        if (onRespond != null)
            onRespond(list);
    }
}
