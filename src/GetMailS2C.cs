/*
 * Accumulates mail entries from paged replies in the static s_mailData and delivers them through
 * onRespond when a reply's size is 0 or absent. Unlike the friend and mission parsers, it replaces
 * the list with a new one after delivery, so handlers may keep the list they received. Each mail
 * field is optional and logs a warning when missing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static CSCommunication;
using CSRespondData;

public class GetMailS2C : CSCommunication.Receiver
{
	
	/// <summary>
	/// Shared across all parses, it holds mail from earlier pages until a final reply arrives.
	/// </summary>
	public static List<MailData> s_mailData = new List<MailData>();

    public static event System.Action<int, List<MailData>> onRespond;
    public override void Parse(Hashtable param)
    {
        string key = "res";
        if(!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            if(onRespond!=null)
            {
                onRespond(-1, null);
            }
            return;
        }
        int res = int.Parse(param[key].ToString());

		// size is read before the list, but it only decides delivery after this reply's entries
		// have been appended.
		int size=0;
		key="size";
		if (!param.ContainsKey(key))
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}
		else
		{
			size = int.Parse(param[key].ToString());
		}
		
		key = "list";
		if(param.ContainsKey(key))
		{
			ArrayList list = param[key] as ArrayList;
			foreach(Hashtable ht in list)
			{
				MailData data = new MailData();
				key = "serial";
				if (ht.ContainsKey(key))
				{
					data.serial = long.Parse(ht[key].ToString());
				}
				else
				{
					Debug.LogWarning("packet key: " + key + " is not exist!");
				}

                key = "sendTime";
                if (ht.ContainsKey(key))
                {
					// Integer division by 1000 truncates, so 1700000000999 becomes 1700000000.
					// expiryTime below is scaled the same way.
					data.send_time = long.Parse(ht[key].ToString()) / 1000;
                }
                else
                {
                    Debug.LogWarning("packet key: " + key + " is not exist!");
                }

                key = "sender";
                if (ht.ContainsKey(key))
                {
                    data.sender = ht[key].ToString();
                }
                else
                {
                    Debug.LogWarning("packet key: " + key + " is not exist!");
                }

				key = "title";
				if (ht.ContainsKey(key))
				{
					data.title = ht[key].ToString();
				}
				else
				{
					Debug.LogWarning("packet key: " + key + " is not exist!");
				}
                key = "content";
                if (ht.ContainsKey(key))
                {
                    data.content = ht[key].ToString();
                }
                else
                {
                    Debug.LogWarning("packet key: " + key + " is not exist!");
                }
                key = "annex";
                if (ht.ContainsKey(key))
                {
                    ArrayList annex = ht[key] as ArrayList;
                    // Each attachment must have both id and amount, because they are read without
                    // checks.
                    foreach (Hashtable info in annex)
                    {
                        MailItemData mailItem = new MailItemData();
                        mailItem.id = info["id"].ToString();
                        mailItem.amount = int.Parse(info["amount"].ToString());
                        data.annex.Add(mailItem);
                    }
                }
                else
                {
                    Debug.LogWarning("packet key: " + key + " is not exist!");
                }
                key = "read_flag";
                if (ht.ContainsKey(key))
                {
                    data.read_flag = int.Parse(ht[key].ToString());
                }
                else
                {
                    Debug.LogWarning("packet key: " + key + " is not exist!");
                }

                key = "expiryTime";
                if (ht.ContainsKey(key))
                {
					data.expiry_time = long.Parse(ht[key].ToString()) / 1000;
                }
                else
                {
                    Debug.LogWarning("packet key: " + key + " is not exist!");
                }
				key = "content_parm";
				// An empty string stands for no parameters. Any other value is cast to ArrayList.
				if (ht.ContainsKey(key) && ht[key].ToString() != string.Empty)
				{
					ArrayList annex = ht[key] as ArrayList;
					if(annex.Count > 0)
					{
						// For example, [0, 42] sets pvp to 42, while [3] or [1, 7] leaves pvp at
						// its default. A list whose first value is 0 needs a second element.
						int content_type = int.Parse(annex[0].ToString());
						//戰鬥邀請需要戰鬥编号
						if (content_type == 0)
						{
							data.pvp = int.Parse(annex[1].ToString());
						}
					}
				}
				s_mailData.Add(data);
			}
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}
		
		if (size==0)
        {
            if (onRespond != null)
            {
                onRespond(res, s_mailData);
            }
			// A fresh list is assigned rather than calling Clear, so the list already handed to
			// handlers keeps its contents.
			s_mailData = new List<MailData>();
		}
    }
}
