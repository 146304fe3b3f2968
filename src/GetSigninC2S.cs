/*
 * Requests sign-in data with an empty table, or parses a pseudo table locally through GetSigninS2C
 * without sending.
 */
using System.Collections;

public class GetSigninC2S : CSCommunication.Sender
{
    public static void Send(Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            CSCommunication.SendPacket(typeof(GetSigninC2S).Name, param);
        }
        else
        {
            new GetSigninS2C().Parse(pseudo);
        }
    }
}
