/*
 * Sends the chapter string under "chapter", or, given a pseudo table, parses it locally through
 * PlayChapterS2C instead of sending.
 */
using System.Collections;

public class PlayChapterC2S : CSCommunication.Sender
{
    public static void Send(string chapter, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add("chapter", chapter);
            CSCommunication.SendPacket(typeof(PlayChapterC2S).Name, param, true);
        }
        else
        {
            new PlayChapterS2C().Parse(pseudo);
        }
    }
}
