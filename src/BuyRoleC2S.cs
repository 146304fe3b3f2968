/*
 * Sends a buy-role request with the role id under the rid key, or parses a supplied pseudo table
 * locally as the response.
 */
using UnityEngine;
using System.Collections;

public class BuyRoleC2S : CSCommunication.Sender
{
    public static void Send(string rid,Hashtable pseudo = null)
    {
        if(pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add(CSPacketKey.key_rid, rid);
            SendPacket(typeof(BuyRoleC2S).Name, param);
        }
        else
        {
            new BuyRoleS2C().Parse(pseudo);
        }
    }
}
