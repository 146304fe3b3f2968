/*
 * Asks which chapters are open today with an empty table, or parses a pseudo table locally through
 * GetTodayOpenChapterS2C instead of sending.
 */
using System.Collections;

public class GetTodayOpenChapterC2S : CSCommunication.Sender
{
    public static void Send(Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();                   
            CSCommunication.SendPacket(typeof(GetTodayOpenChapterC2S).Name, param);
        }
        else
        {
            new GetTodayOpenChapterS2C().Parse(pseudo);
        }
    }
}
