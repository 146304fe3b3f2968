/*
 * Sends a mail request carrying the serial under this class's name. A non-null pseudo is parsed
 * locally by GetMailS2C instead.
 */
using System.Collections;
using static CSCommunication;

public class GetMailC2S : Sender
{
    public static void Send(long serial, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable ht = new Hashtable();
			ht.Add("serial", serial);
            SendPacket(typeof(GetMailC2S).Name, ht);
        }
        else
        {
            new GetMailS2C().Parse(pseudo);
        }
    }
}
