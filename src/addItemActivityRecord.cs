/*
 * Reads an activity record reply (id, activity id and type, item id and count) through ParseLong,
 * ParseString and ParseInt and raises onRespond with it. There is no "res" code here, so the data
 * is always passed.
 */
using System;
using System.Collections;
using UnityEngine;

public class addItemActivityRecord : CSCommunication.Receiver
{
    public static event Action<CSRespondData.UpdateActivitRecordData> onRespond;
    public override void Parse(Hashtable param)
    {
        CSRespondData.UpdateActivitRecordData data = new CSRespondData.UpdateActivitRecordData();

        data.id = ParseLong(param, "id");
        data.activity_id = ParseString(param, "activity_id");
        data.activity_type = ParseInt(param, "activity_type");
        data.item_id = ParseString(param, "item_id");
        data.item_count = ParseInt(param, "item_count");

        if (onRespond != null)
            onRespond(data);
    }
}
