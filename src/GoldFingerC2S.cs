/*
 * Requests a gold finger action with an empty table, or parses a pseudo table locally through
 * GoldFingerS2C without sending.
 */
using System.Collections;

public class GoldFingerC2S : CSCommunication.Sender
{
    public static void Send(Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            CSCommunication.SendPacket(typeof(GoldFingerC2S).Name, param);
        }
        else
        {
            new GoldFingerS2C().Parse(pseudo);
        }
    }
}
