/*
 * Decodes today's open chapters into WeekInfo entries and reports them with the result code to
 * onRespond, or reports -1 and null when "res" is missing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GetTodayOpenChapterS2C : CSCommunication.Receiver
{
    public static event Action<int, List<CSDatabase.WeekInfo>> onRespond;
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
        List<CSDatabase.WeekInfo> weekInfoList = new List<CSDatabase.WeekInfo>();

        key = "list";
        if (param.ContainsKey(key))
        {
            var listData = param[key] as ArrayList;
            foreach (string data in listData)
            {
                CSDatabase.WeekInfo info = new CSDatabase.WeekInfo();
                // Each string packs two 2-digit numbers, so "0103" gives type 1 and subtype 3.
                // Every entry therefore needs at least four characters, with integer text in both
                // halves.
                info.m_Type = int.Parse(data.Substring(0,2));
                info.m_SubType = int.Parse(data.Substring(2, 2));

                weekInfoList.Add(info);
            }
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }
        if (onRespond != null)
        {
            onRespond(res, weekInfoList);
        }
    }
}
