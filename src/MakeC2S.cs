using System.Collections;

public class MakeC2S : CSCommunication.Sender
{
    /// <summary>
    /// Combines count times from the fragment id. With pseudo set, it is parsed locally instead of
    /// being sent.
    /// </summary>
    public static void Send(string id, int count, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add(CSPacketKey.key_id, id);
            param.Add("count", count);
            SendPacket(typeof(MakeC2S).Name, param);
        }
        else
        {
            new MakeS2C().Parse(pseudo);
        }
    }
}
