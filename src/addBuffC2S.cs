/*
 * Sends an equipment id, item id and type as a buff request, or parses a pseudo table with
 * addBuffS2C rather than sending.
 */
using System.Collections;
using UnityEngine;

public class addBuffC2S : CSCommunication.Sender
{
	public static void Send(string equipId,string itemId,int type,Hashtable pseudo = null)
	{
		if (pseudo == null)
		{
			Hashtable param = new Hashtable();
			param.Add("itemid", itemId);
			param.Add("equipid", equipId);
			param.Add("type", type);
			CSCommunication.SendPacket(typeof(addBuffC2S).Name, param);
		}
		else
			(new addBuffS2C()).Parse(pseudo);
	}
}
