/*
 * Sends an empty request under this class name, or treats a supplied pseudo table as the reply and
 * parses it with RandomPlayerS2C.
 */
using System.Collections;

public class RandomPlayerC2S : CSCommunication.Sender
{
    public static void Send(Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            CSCommunication.SendPacket(typeof(RandomPlayerC2S).Name, param, true);
        }
        else
        {
            new RandomPlayerS2C().Parse(pseudo);
        }
    }
}
