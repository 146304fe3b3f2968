using System.Collections;

public class getAssassinRoleDetailC2S : CSCommunication.Sender
{
    /// <summary>
    /// Asks for the role, skills and outfit of a ranked player. With pseudo set, it is parsed
    /// locally instead of being sent.
    /// </summary>
    public static void Send(int type, string auid, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add("type", type);
            param.Add(CSPacketKey.key_auid, auid);
            SendPacket(typeof(getAssassinRoleDetailC2S).Name, param);
        }
        else
        {
            new getAssassinRoleDetailS2C().Parse(pseudo);
        }
    }
}
