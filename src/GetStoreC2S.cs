/*
 * Requests a store's contents by store_id, or, with a pseudo table, parses that table locally
 * through GetStoreS2C without sending.
 */
using System.Collections;

public class GetStoreC2S : CSCommunication.Sender
{
    public static void Send(int store_id, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add("store_id", store_id);
            CSCommunication.SendPacket(typeof(GetStoreC2S).Name, param);
        }
        else
        {
            new GetStoreS2C().Parse(pseudo);
        }
    }
}
