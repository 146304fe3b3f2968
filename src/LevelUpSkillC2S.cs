/*
 * Sends a skill level-up request carrying id and the configuration list as given, or, with a
 * pseudo table, parses it locally through LevelUpSkillS2C instead of sending.
 */
using System;
using System.Collections;
public class LevelUpSkillC2S : CSCommunication.Sender
{
    public static void Send(String id, ArrayList configuration, Hashtable pseudo = null)
    {
        if (pseudo == null)
        {
            Hashtable param = new Hashtable();
            param.Add("id", id);
            param.Add("configuration", configuration);
            CSCommunication.SendPacket(typeof(LevelUpSkillC2S).Name, param);
        }
        else
        {
            new LevelUpSkillS2C().Parse(pseudo);
        }
    }
}
