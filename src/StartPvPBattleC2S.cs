/*
 * Sends the chosen index as a PvP battle start request, or parses a supplied pseudo table with
 * StartPvPBattleS2C instead of sending.
 */
using System.Collections;
using UnityEngine;

public class StartPvPBattleC2S : CSCommunication.Sender
{
	public static void Send(int index, Hashtable pseudo = null)
	{
		if (pseudo == null)
		{
			Hashtable param = new Hashtable();
			param.Add("index", index);
			CSCommunication.SendPacket(typeof(StartPvPBattleC2S).Name, param);
		}
		else
			(new StartPvPBattleS2C()).Parse(pseudo);
	}
}
