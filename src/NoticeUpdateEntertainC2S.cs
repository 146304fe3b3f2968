/*
 * Requests the entertain update with an empty table, passing true to SendPacket; a non-null pseudo
 * table skips the network and is parsed locally by NoticeUpdateEntertainS2C.
 */
using System.Collections;

public class NoticeUpdateEntertainC2S : CSCommunication.Sender
{
    public static void Send(Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            CSCommunication.SendPacket(typeof(NoticeUpdateEntertainC2S).Name, param, true);
        }
        else
        {
            new NoticeUpdateEntertainS2C().Parse(pseudo);
        }
    }
}
