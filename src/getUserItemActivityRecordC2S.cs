using System.Collections;

public class getUserItemActivityRecordC2S : CSCommunication.Sender
{
    /// <summary>
    /// Asks for the player's item records of the listed ranking activities. With pseudo set, it is
    /// parsed locally instead of being sent.
    /// </summary>
    public static void Send(ArrayList activityIds, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add("activity_id", activityIds);
            SendPacket(typeof(getUserItemActivityRecordC2S).Name, param);
        }
        else
        {
            new getUserItemActivityRecordS2C().Parse(pseudo);
        }
    }
}
