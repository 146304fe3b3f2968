/*
 * Sends the integer type under "type", or hands a pseudo table to ReceiveActivityRewardS2C as the
 * reply instead of sending.
 */
using System.Collections;

public class ReceiveActivityRewardC2S : CSCommunication.Sender
{
    public static void Send(int type, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add("type", type);
            CSCommunication.SendPacket(typeof(ReceiveActivityRewardC2S).Name, param, true);
        }
        else
        {
            new ReceiveActivityRewardS2C().Parse(pseudo);
        }
    }
}
