using System.Collections;

public class getAssassinRankDataC2S : CSCommunication.Sender
{
    /// <summary>
    /// Asks for the assassin ranking of one category. With pseudo set, it is parsed locally
    /// instead of being sent.
    /// </summary>
    public static void Send(int type, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add("type", type);
            SendPacket(typeof(getAssassinRankDataC2S).Name, param);
        }
        else
        {
            new getAssassinRankDataS2C().Parse(pseudo);
        }
    }
}
