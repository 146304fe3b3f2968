/*
 * Sends the gacha type under this class's name. A non-null pseudo skips the network and is parsed
 * at once by GetGachaInfoS2C.
 */
using System.Collections;
using static CSCommunication;

public class GetGachaInfoC2S : Sender
{
    public static void Send(int _type, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable ht = new Hashtable();
            ht.Add("type", _type);
            SendPacket(typeof(GetGachaInfoC2S).Name, ht);
        }
        else
        {
            new GetGachaInfoS2C().Parse(pseudo);
        }
    }
}
