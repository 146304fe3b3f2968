using System.Collections;

public class NoticeFriendGvieC2S : CSCommunication.Sender
{
    /// <summary>
    /// The server sends NoticeFriendGvieS2C by itself when a friend gives AP; this request is
    /// empty. With pseudo set, it is parsed locally as that notice instead of being sent.
    /// </summary>
    public static void Send(Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            SendPacket(typeof(NoticeFriendGvieC2S).Name, param, false);
        }
        else
        {
            new NoticeFriendGvieS2C().Parse(pseudo);
        }
    }
}
