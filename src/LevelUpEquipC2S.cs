/*
 * Sends an equipment level-up request for eid, or parses a pseudo table locally through
 * LevelUpEquipS2C without sending.
 */
using System.Collections;
public class LevelUpEquipC2S : CSCommunication.Sender
{
    public static void Send(string eid, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add("eid", eid);
            CSCommunication.SendPacket(typeof(LevelUpEquipC2S).Name, param);
        }
        else
        {
            new LevelUpEquipS2C().Parse(pseudo);
        }
    }
}
