using System.Collections;

public class playAssassinC2S : CSCommunication.Sender
{
    /// <summary>
    /// Starts the assassin chapter. With pseudo set, it is parsed locally instead of being sent.
    /// </summary>
    public static void Send(string chapterId, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add("chapterId", chapterId);
            SendPacket(typeof(playAssassinC2S).Name, param);
        }
        else
        {
            new playAssassinS2C().Parse(pseudo);
        }
    }
}
