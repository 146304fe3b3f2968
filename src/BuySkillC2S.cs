/*
 * Sends a buy-skill request with the skill id under the id key, or parses a supplied pseudo table
 * locally as the response.
 */
using UnityEngine;
using System.Collections;

public class BuySkillC2S : CSCommunication.Sender
{
    public static void Send(string skill_id, Hashtable pseudo = null)
    {
        if(pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add(CSPacketKey.key_id, skill_id);
            SendPacket(typeof(BuySkillC2S).Name, param);
        }
        else
        {
            new BuySkillS2C().Parse(pseudo);
        }
    }
}
