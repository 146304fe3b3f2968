/*
 * Sends an empty request named after this class or, when a pseudo table is passed, parses that
 * table locally as the reply instead of sending anything.
 */
using System.Collections;

public class NoticeNewMailC2S : CSCommunication.Sender
{
    public static void Send(Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            CSCommunication.SendPacket(typeof(NoticeNewMailC2S).Name, param, false);
        }
        else
        {
            new NoticeNewMailS2C().Parse(pseudo);
        }
    }
}
