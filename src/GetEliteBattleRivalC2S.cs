/*
 * Sends the given index as the "index" field of a GetEliteBattleRivalC2S packet, or parses a
 * pseudo table locally with GetEliteBattleRivalS2C.
 */
using UnityEngine;
using System.Collections;

public class GetEliteBattleRivalC2S : CSCommunication.Sender
{
	public static void Send(int index, Hashtable pseudo = null)
	{
		if (pseudo == null)
		{
			Hashtable postData = new Hashtable();
			postData.Add("index", (object)index);
			
			CSCommunication.SendPacket(typeof(GetEliteBattleRivalC2S).Name, postData, true);
		}
		else
		{
			new GetEliteBattleRivalS2C().Parse(pseudo);
		}
	}
}
