/*
 * Sends an empty request under this class name, or feeds a supplied pseudo table to
 * NoticeUpdateFriendS2C in place of a server reply.
 */
using System.Collections;

public class NoticeUpdateFriendC2S : CSCommunication.Sender
{
    public static void Send(Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            CSCommunication.SendPacket(typeof(NoticeUpdateFriendC2S).Name, param, true);
        }
        else
        {
            new NoticeUpdateFriendS2C().Parse(pseudo);
        }
    }
}
