/*
 * Sends an empty request, passing false as SendPacket's third argument; a pseudo table is parsed
 * by addItemActivityRecord instead of being sent.
 */
using System.Collections;
using UnityEngine;

public class addItemActivityRecordC2S : CSCommunication.Sender
{
    public static void Send(Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            CSCommunication.SendPacket(typeof(addItemActivityRecordC2S).Name, param,false);
        }
        else
            (new addItemActivityRecord()).Parse(pseudo);
    }
}
