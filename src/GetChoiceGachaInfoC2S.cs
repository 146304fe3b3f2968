/*
 * Sends an empty GetChoiceGachaInfoC2S packet, or, when given a pseudo table, parses it locally
 * with GetChoiceGachaInfoS2C.
 */
using UnityEngine;
using System.Collections;

public class GetChoiceGachaInfoC2S : CSCommunication.Sender
{
	public static void Send( Hashtable pseudo = null)
	{
		if (pseudo == null)
		{
			Hashtable postData = new Hashtable();
			
			CSCommunication.SendPacket(typeof(GetChoiceGachaInfoC2S).Name, postData, true);
		}
		else
		{
			new GetChoiceGachaInfoS2C().Parse(pseudo);
		}
	}
}
