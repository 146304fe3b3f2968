/*
 * Sends a buy-TP request with an empty parameter table, or parses a supplied pseudo table locally
 * as the response.
 */
using UnityEngine;
using System.Collections;

public class BuyTPC2S : CSCommunication.Sender
{
    public static void Send(Hashtable pseudo = null)
    {
        if(pseudo == null)
        {
            Hashtable param = new Hashtable();
            SendPacket(typeof(BuyTPC2S).Name, param);
        }
        else
        {
            new BuyTPS2C().Parse(pseudo);

        }
    }
}
