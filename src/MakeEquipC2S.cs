using System.Collections;

public class MakeEquipC2S : CSCommunication.Sender
{
    /// <summary>
    /// Makes the equipment id. With pseudo set, it is parsed locally instead of being sent.
    /// </summary>
    public static void Send(string id, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add(CSPacketKey.key_id, id);
            SendPacket(typeof(MakeEquipC2S).Name, param);
        }
        else
        {
            new MakeEquipS2C().Parse(pseudo);
        }
    }
}
