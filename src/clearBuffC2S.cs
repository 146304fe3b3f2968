/*
 * Sends an equipment id to clear its buffs, or parses a pseudo table with clearBuffS2C instead.
 */
using System.Collections;
using UnityEngine;

public class clearBuffC2S : CSCommunication.Sender
{
	public static void Send(string equipId, Hashtable pseudo = null)
	{
		if (pseudo == null)
		{
			Hashtable param = new Hashtable();
			param.Add("equipid", equipId);
			CSCommunication.SendPacket(typeof(clearBuffC2S).Name, param);
		}
		else
			(new clearBuffS2C()).Parse(pseudo);
	}
}
