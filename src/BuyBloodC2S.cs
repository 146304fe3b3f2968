/*
 * Sends a buy-blood request with an empty parameter table, or parses a supplied pseudo table
 * locally as the response.
 */
using UnityEngine;
using System.Collections;

public class BuyBloodC2S : CSCommunication.Sender
{
    public static void Send(Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            SendPacket(typeof(BuyBloodC2S).Name, param);
        }
        else
        {
            new BuyBloodS2C().Parse(pseudo);
        }
    }
}
