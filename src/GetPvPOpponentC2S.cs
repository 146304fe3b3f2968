/*
 * Requests PvP opponents with an empty parameter table, or, given a pseudo table, parses it
 * locally through GetPvPOpponentS2C instead of sending.
 */
using System.Collections;

public class GetPvPOpponentC2S : CSCommunication.Sender
{
    public static void Send(Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            CSCommunication.SendPacket(typeof(GetPvPOpponentC2S).Name, param);
        }
        else
        {
            new GetPvPOpponentS2C().Parse(pseudo);
        }
    }
}
