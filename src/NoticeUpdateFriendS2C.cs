/*
 * Builds one FriendData from the flat reply table using the inherited ParseInt, ParseString and
 * ParseLong helpers, then raises onRespond with it.
 */
using System.Collections;
using System;
using CSRespondData;

public class NoticeUpdateFriendS2C : CSCommunication.Receiver
{
    public static event Action<FriendData> onRespond;

    public override void Parse(Hashtable param)
    {
        FriendData data = new FriendData();
        data.type = ParseInt(param, "type");
        data.action = ParseInt(param, "action");
        data.uid = ParseString(param, "f_auid");
        data.name = ParseString(param, "f_name");
        data.lv = ParseInt(param, "f_lv");
        // Integer division by 1000, so 1234567 becomes 1234.
        data.ltime = ParseLong(param, "f_ltime") / 1000;
        data.rid = ParseString(param, "f_rid");
        data.give_flag = ParseInt(param, "give_flag");

        if (onRespond != null)
            onRespond(data);
    }
}
