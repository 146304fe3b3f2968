/*
 * Sends a skill slot index to unload, or feeds a pseudo table to UnloadSkillS2C without sending.
 */
using System.Collections;
using UnityEngine;

public class UnloadSkillC2S : CSCommunication.Sender
{
	public static void Send(int index,Hashtable pseudo = null)
	{
		if (pseudo == null)
		{
			Hashtable param = new Hashtable();
			param.Add("index", index);
			CSCommunication.SendPacket(typeof(UnloadSkillC2S).Name, param);
		}
		else
			(new UnloadSkillS2C()).Parse(pseudo);
	}
}
