using System.Collections;

public class getAssassinRankDataByAuidC2S : CSCommunication.Sender
{
    /// <summary>
    /// Asks for one player's row in the assassin ranking of a category. With pseudo set, it is
    /// parsed locally instead of being sent.
    /// </summary>
    public static void Send(int type, string auid, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add("type", type);
            param.Add(CSPacketKey.key_auid, auid);
            SendPacket(typeof(getAssassinRankDataByAuidC2S).Name, param);
        }
        else
        {
            new getAssassinRankDataByAuidS2C().Parse(pseudo);
        }
    }
}
