/*
 * Sends a purchase's type, receipt, productId and packageName as one packet, or, given a pseudo
 * table, parses it locally through IAPBS2C instead of sending.
 */
using System.Collections;
public class IAPBC2S : CSCommunication.Sender
{
    public static void Send(int type, string receipt, string productId, string packageName, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add("type", type);
            param.Add("receipt", receipt);
            param.Add("productId", productId);
            param.Add("packageName", packageName);
            CSCommunication.SendPacket(typeof(IAPBC2S).Name, param);
        }
        else
        {
            new IAPBS2C().Parse(pseudo);
        }
    }
}
