/*
 * Requests the mission list with an empty payload under this class's name. A non-null pseudo is
 * parsed locally by GetMissionS2C instead.
 */
using System.Collections;
using static CSCommunication;

public class GetMissionC2S : Sender
{
    public static void Send(Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable ht = new Hashtable();
            SendPacket(typeof(GetMissionC2S).Name, ht);
        }
        else
        {
            new GetMissionS2C().Parse(pseudo);
        }
    }
}
