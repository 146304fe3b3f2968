/*
 * Sends the given ArrayList of ids under "list", or, given a pseudo table, parses it locally
 * through ReceiveFriendS2C instead of sending.
 */
using System.Collections;

public class ReceiveFriendC2S : CSCommunication.Sender
{
    public static void Send(ArrayList UIDs, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add("list", UIDs);
            CSCommunication.SendPacket(typeof(ReceiveFriendC2S).Name, param, true);
        }
        else
        {
            new ReceiveFriendS2C().Parse(pseudo);
        }
    }
}
