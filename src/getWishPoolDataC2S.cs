using System.Collections;

public class getWishPoolDataC2S : CSCommunication.Sender
{
    /// <summary>
    /// Asks for the open wish pools. With pseudo set, it is parsed locally as one reply packet
    /// instead of being sent.
    /// </summary>
    public static void Send(Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            SendPacket(typeof(getWishPoolDataC2S).Name, param);
        }
        else
        {
            new getWishPoolDataS2C().Parse(pseudo);
        }
    }
}
