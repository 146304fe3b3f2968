/*
 * Sends a buy-PvP-times request with an empty parameter table, or parses a supplied pseudo table
 * locally as the response.
 */
using UnityEngine;
using System.Collections;

public class BuyPvPTimesC2S : CSCommunication.Sender
{
    public static void Send(Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            SendPacket(typeof(BuyPvPTimesC2S).Name, param);
        }
        else
        {
            new BuyPvPTimesS2C().Parse(pseudo);
        }
    }
}
