/*
 * Sends an empty mission update request, or parses a given pseudo table locally through
 * NoticeUpdateMissionS2C. Both paths also write a debug log line, and the local path appends the
 * table to it.
 */
using System.Collections;
using UnityEngine;

public class NoticeUpdateMissionC2S : CSCommunication.Sender
{
    public static void Send(Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            CSCommunication.SendPacket(typeof(NoticeUpdateMissionC2S).Name, param, false);
            Debug.Log("xxxxxxxxxxxxxxxxxxxxxxxxxxxx");
        }
        else
        {
            new NoticeUpdateMissionS2C().Parse(pseudo);
            Debug.Log("xxxxxxxxxxxxxxxxxxxxxxxxxxxx" + pseudo);
        }
    }
}
