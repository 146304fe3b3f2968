/*
 * Sends the given list of user ids under "list", or parses a pseudo table locally through
 * GiveFriendS2C instead of sending.
 */
using System.Collections;

public class GiveFriendC2S : CSCommunication.Sender
{
    public static void Send(ArrayList UIDs, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add("list", UIDs);
            CSCommunication.SendPacket(typeof(GiveFriendC2S).Name, param);
        }
        else
        {
            new GiveFriendS2C().Parse(pseudo);
        }
    }
}
