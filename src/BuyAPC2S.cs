/*
 * Sends a buy-AP request with an empty parameter table, or parses a given pseudo table locally as
 * the response.
 */
using UnityEngine;
using System.Collections;

public class BuyAPC2S : CSCommunication.Sender
{
    public static void Send(Hashtable pseudo = null)
    {
        if(pseudo == null)
        {
            Hashtable param = new Hashtable();
            SendPacket(typeof(BuyAPC2S).Name, param);
        }
        else
        {
            new BuyAPS2C().Parse(pseudo);
        }
    }
}
