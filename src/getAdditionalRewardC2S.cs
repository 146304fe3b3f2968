using System.Collections;

public class getAdditionalRewardC2S : CSCommunication.Sender
{
    /// <summary>
    /// The server pushes getAdditionalReward by itself when a beaten enemy drops extra items; this
    /// request is empty. With pseudo set, it is parsed locally as that push instead of being sent.
    /// </summary>
    public static void Send(Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            SendPacket(typeof(getAdditionalRewardC2S).Name, param, false);
        }
        else
        {
            new getAdditionalReward().Parse(pseudo);
        }
    }
}
