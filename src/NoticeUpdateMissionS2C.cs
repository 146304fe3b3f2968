/*
 * Converts the reply's "list" of mission tables into MissionData entries holding id, status and
 * progress, then raises onRespond once with the list.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using CSRespondData;

public class NoticeUpdateMissionS2C : CSCommunication.Receiver
{
    public static event Action<List<MissionData>> onRespond;

    public override void Parse(Hashtable param)
    {
        List<MissionData> list = new List<MissionData>();

        string key = "list";
        // If "list" is missing, the warning is logged and listeners still get an empty list.
        if (param.ContainsKey(key))
        {
            ArrayList dataList = param[key] as ArrayList;
            foreach(Hashtable ht in dataList)
            {
                MissionData data = new MissionData();

                key = "id";
                // A missing field logs a warning and keeps the MissionData default, but the entry
                // is still added to the list.
                if (ht.ContainsKey(key))
                    data.id = ht[key].ToString();
                else
                    UnityEngine.Debug.LogWarning("packet key: " + key + " is not exist!");

                key = "status";
                if (ht.ContainsKey(key))
                    data.status = int.Parse(ht[key].ToString());
                else
                    UnityEngine.Debug.LogWarning("packet key: " + key + " is not exist!");

                key = "progress";
                if (ht.ContainsKey(key))
                    data.progress = int.Parse(ht[key].ToString());
                else
                    UnityEngine.Debug.LogWarning("packet key: " + key + " is not exist!");

                list.Add(data);
            }
        }
        else
            UnityEngine.Debug.LogWarning("packet key: " + key + " is not exist!"); 

        if (onRespond != null)
            onRespond(list);
    }
}
