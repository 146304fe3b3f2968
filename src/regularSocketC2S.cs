using System.Collections;

public class regularSocketC2S : CSCommunication.Sender
{
    /// <summary>
    /// The heartbeat CSCommunication sends every 40 seconds. It does not wait for its reply, so a
    /// late answer never times the connection out. With pseudo set (no network), the reply is
    /// parsed locally instead.
    /// </summary>
    public static void Send(Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            SendPacket(typeof(regularSocketC2S).Name, param, false);
        }
        else
        {
            new regularSocketS2C().Parse(pseudo);
        }
    }
}
