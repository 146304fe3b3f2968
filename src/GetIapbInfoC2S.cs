/*
 * Requests the list for the given type under this class's name. A non-null pseudo is parsed
 * locally by GetIapbInfoS2C instead of being sent.
 */
using System.Collections;
using static CSCommunication;

public class GetIapbInfoC2S : Sender
{
    public static void Send(int type, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable ht = new Hashtable();
            ht.Add("type", type);
            SendPacket(typeof(GetIapbInfoC2S).Name, ht);
        }
        else
        {
            new GetIapbInfoS2C().Parse(pseudo);
        }
    }
}
