/*
 * Sends the teaching flag as a long under the flag key, with false as SendPacket's third argument;
 * a pseudo table is parsed locally as the response.
 */
using UnityEngine;
using System.Collections;

public class ChangeTeachingFlagC2S : CSCommunication.Sender
{
    public static void Send(long flag,Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add(CSPacketKey.key_flag, flag);
            SendPacket(typeof(ChangeTeachingFlagC2S).Name, param, false);
        }
        else
        {
            new ChangeTeachingFlagS2C().Parse(pseudo);
        }
    }
}
