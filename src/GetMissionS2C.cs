/*
 * Gathers mission entries across paged replies in the static s_MissionData and fires onRespond
 * once a reply has a size of 0 or no size key. Each entry's id, status and progress are optional
 * and keep their defaults when missing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static CSCommunication;
using CSRespondData;

public class GetMissionS2C : CSCommunication.Receiver
{
	public static List<MissionData> s_MissionData = new List<MissionData>();

    public static event System.Action<int, List<MissionData>> onRespond;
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
			// Unlike the friend parser, empty entries are not skipped, so an empty entry produces
			// a MissionData with default fields.
			foreach(Hashtable ht in list)
			{
				MissionData data = new MissionData();
				key = "id";
				if (ht.ContainsKey(key))
				{
					data.id = ht[key].ToString();
				}
				else
				{
					Debug.LogWarning("packet key: " + key + " is not exist!");
				}

                key = "status";
                if (ht.ContainsKey(key))
                {
                    data.status = int.Parse(ht[key].ToString());
                }
                else
                {
                    Debug.LogWarning("packet key: " + key + " is not exist!");
                }
                key = "progress";
                if (ht.ContainsKey(key))
                {
                    data.progress = int.Parse(ht[key].ToString());
                }
                else
                {
                    Debug.LogWarning("packet key: " + key + " is not exist!");
                }
				s_MissionData.Add(data);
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
		// A non-zero size means more pages follow, and the entries stay buffered for the next
		// reply.
		if (size==0)
        {
            if (onRespond != null)
            {
                onRespond(res, s_MissionData);
            }
			// The handler receives this same list object, which is emptied right after it returns,
			// so a handler must copy it to keep the missions.
			s_MissionData.Clear();
		}
    }
}
