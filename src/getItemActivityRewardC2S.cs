using System.Collections;

public class getItemActivityRewardC2S : CSCommunication.Sender
{
    /// <summary>
    /// Trades items for the reward row index of an exchange activity. With pseudo set, it is
    /// parsed locally instead of being sent.
    /// </summary>
    public static void Send(string activityId, int activityType, int index, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add("activity_id", activityId);
            param.Add("activity_type", activityType);
            param.Add("index", index);
            SendPacket(typeof(getItemActivityRewardC2S).Name, param);
        }
        else
        {
            new getItemActivityRewardS2C().Parse(pseudo);
        }
    }
}
