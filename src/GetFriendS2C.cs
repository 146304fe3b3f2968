/*
 * Collects friend entries from one or more paged replies into the shared static s_FriendData. It
 * fires onRespond only once a reply carries a size of 0 or no size at all, and then clears the
 * list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static CSCommunication;
using CSRespondData;

public class GetFriendS2C : CSCommunication.Receiver
{
    public static List<FriendData> s_FriendData = new List<FriendData> ();

    public static event System.Action<int, List<FriendData>> onRespond;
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
		
		key = "list";
		if(param.ContainsKey(key))
		{
			ArrayList list = param[key] as ArrayList;
			foreach(Hashtable ht in list)
			{
				// Empty entries are skipped, so they never add a blank friend.
				if (ht.Count==0)
				{
					continue;
				}
				FriendData data = new FriendData();
				data.uid = ParseString(ht,"f_auid");
				data.name=ParseString(ht,"f_name");
				data.lv = ParseInt(ht,"f_lv");
				// Integer division by 1000 truncates, so 1234567 becomes 1234.
				data.ltime = ParseLong(ht,"f_ltime")/1000;

				data.rid = ParseString(ht, "f_rid");

				data.give_flag = ParseInt(ht, "give_flag");
				data.receive_flag = ParseInt(ht, "receive_flag");

				s_FriendData.Add(data);
			}
		}
		else
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}
		
		int size = 0;
		key="size";
		if (!param.ContainsKey(key))
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}
		else
		{
			size = int.Parse(param[key].ToString());
		}
		// A non-zero size keeps the entries gathered so far and waits for the next reply. The
		// handler gets the same list object that is cleared right after, so it must copy the
		// entries to keep them.
		if (size==0)
        {
            if (onRespond != null)
            {
                onRespond(res, s_FriendData);
            }
            s_FriendData.Clear();
		}
    }
}
