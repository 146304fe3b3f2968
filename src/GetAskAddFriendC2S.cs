/*
 * Sends an empty GetAskAddFriendC2S packet, or, when given a pseudo table, parses it locally with
 * GetAskAddFriendS2C.
 */
using UnityEngine;
using System.Collections;

public class GetAskAddFriendC2S : CSCommunication.Sender
{
	public static void Send(Hashtable pseudo = null)
	{
		if (pseudo == null)
		{
			Hashtable postData = new Hashtable();
			
			CSCommunication.SendPacket(typeof(GetAskAddFriendC2S).Name, postData, true);
		}
		else
		{
			new GetAskAddFriendS2C().Parse(pseudo);
		}
	}
}
