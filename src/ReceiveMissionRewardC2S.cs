/*
 * Sends the mission id string under "id", or, given a pseudo table, parses it locally with
 * ReceiveMissionRewardS2C without sending anything.
 */
using System.Collections;

public class ReceiveMissionRewardC2S : CSCommunication.Sender
{
    public static void Send(string id, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add("id", id);
            CSCommunication.SendPacket(typeof(ReceiveMissionRewardC2S).Name, param, true);
        }
        else
        {
			new ReceiveMissionRewardS2C().Parse(pseudo);
        }
    }
}
