/*
 * Sends type and UID as the "type" and "auid" fields of a GetFriendInfoC2S packet, or, when given
 * a pseudo table, parses it locally with GetFriendInfoS2C.
 */
using UnityEngine;
using System.Collections;

public class GetFriendInfoC2S : CSCommunication.Sender
{
	public static void Send(int type, string UID, Hashtable pseudo = null)
	{
		if (pseudo == null)
		{
			Hashtable postData = new Hashtable();			
			postData.Add("type", (object)type);
			postData.Add("auid", (object)UID);
			
			CSCommunication.SendPacket(typeof(GetFriendInfoC2S).Name, postData, true);
		}
		else
		{
			new GetFriendInfoS2C().Parse(pseudo);
		}
	}
}
