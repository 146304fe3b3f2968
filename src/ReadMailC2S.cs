/*
 * Sends the mail serial as a long under "serial", or, given a pseudo table, parses it locally with
 * ReadMailS2C instead.
 */
using System.Collections;

public class ReadMailC2S : CSCommunication.Sender
{
    public static void Send(long serial, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add("serial", serial);
            CSCommunication.SendPacket(typeof(ReadMailC2S).Name, param, true);
        }
        else
        {
            new ReadMailS2C().Parse(pseudo);
        }
    }
}
