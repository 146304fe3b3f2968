/*
 * Request and reply classes for two server calls. Each Sender posts a packet named after its own
 * class or, when given a pseudo Hashtable, parses it locally through the matching Receiver as if
 * the server had answered. getPlayerCountS2C reports through its static onRespond event: (-1, -1)
 * when the "total" key is missing, otherwise error 0 and the parsed count.
 */
using System.Collections;
using UnityEngine;

public class getPlayerCountC2S : CSCommunication.Sender
{
    public static void Send(string activity_id, int activity_type, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add("activityId", activity_id);
            param.Add("activityType", activity_type);
            CSCommunication.SendPacket(typeof(getPlayerCountC2S).Name, param, true);
        }
        else
        {
            getPlayerCountS2C recv = new getPlayerCountS2C();
            recv.Parse(pseudo);
        }
    }
}

public class getPlayerCountS2C : CSCommunication.Receiver
{
    /// <summary>
    /// Handlers must be subscribed before the reply arrives; with no handler attached, the result
    /// is dropped.
    /// </summary>
    public static event System.Action<int, long> onRespond;

    public override void Parse(Hashtable param)
    {
        const string total = "total";
        if (!param.ContainsKey(total))
        {
            Debug.LogWarning("packet key: " + total + " is not exist!");
            if (onRespond != null)
            {
                onRespond(-1, -1L);
            }
            return;
        }

        int error = 0;
        long playerCount = 0;
        if (param.ContainsKey(total))
        {
            // long.Parse throws if the total is not an integer string.
            playerCount = long.Parse(param[total].ToString());
        }
        if (onRespond != null)
        {
            onRespond(error, playerCount);
        }
    }
}

public class getRankInfoC2S : CSCommunication.Sender
{
    public static void Send(Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            // The rank info request carries no parameters.
            CSCommunication.SendPacket(typeof(getRankInfoC2S).Name, param, true);
        }
        else
        {
            getRankInfoS2C recv = new getRankInfoS2C();
            recv.Parse(pseudo);
        }
    }
}
