using System.Collections;

public class getGeneralChapterC2S : CSCommunication.Sender
{
    /// <summary>
    /// Asks which normal chapters the player has reached. With pseudo set, it is parsed locally
    /// instead of being sent.
    /// </summary>
    public static void Send(Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            SendPacket(typeof(getGeneralChapterC2S).Name, param);
        }
        else
        {
            new getGeneralChapterS2C().Parse(pseudo);
        }
    }
}
