using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CSRespondData;

/// <summary>
/// "rs" lists one record per activity: activity_id, activity_type, item_count and "flag", the
/// state of each reward. The accumulating type (600) reports its item count as progress, the
/// exchange types their reward flags.
/// </summary>
public class getUserItemActivityRecordS2C : CSCommunication.Receiver
{
    public static event Action<List<ActivitRecordData>> onRespond;

    public override void Parse(Hashtable param)
    {
        string key = "rs";
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            if (onRespond != null)
                onRespond(null);
            return;
        }

        List<ActivitRecordData> list = new List<ActivitRecordData>();
        foreach (Hashtable ht in param[key] as ArrayList)
        {
            ActivitRecordData data = new ActivitRecordData();
            data.id = ParseString(ht, "activity_id");
            data.originalType = ParseInt(ht, "activity_type");
            data.type = CSDatabase.OriginalTypeToType(data.originalType);
            if (data.type == 600)
            {
                data.progress.Add(ParseInt(ht, "item_count"));
            }
            else if (ht.ContainsKey("flag"))
            {
                foreach (object flag in ht["flag"] as ArrayList)
                {
                    data.progress.Add(int.Parse(flag.ToString()));
                }
            }
            list.Add(data);
        }

        if (onRespond != null)
            onRespond(list);
    }
}
