/*
 * Sends an empty request under this class name, or hands a given pseudo table straight to
 * NoticeUpdateS2C as if it were the reply.
 */
using System.Collections;

public class NoticeUpdateC2S : CSCommunication.Sender
{
    public static void Send(Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            CSCommunication.SendPacket(typeof(NoticeUpdateC2S).Name, param, false);
        }
        else
        {
			new NoticeUpdateS2C().Parse(pseudo);
        }
    }
}
