/*
 * Sends an item id, amount and role id, the last always included even at its default; a pseudo
 * table goes to UseItemS2C instead.
 */
using System.Collections;
using UnityEngine;

public class UseItemC2S : CSCommunication.Sender
{
	public static void Send(string id,int amount,string rid  = "", Hashtable pseudo = null)
	{
		if (pseudo == null)
		{
			Hashtable param = new Hashtable();
			param.Add("id", id);
			param.Add("amount", amount);
			param.Add("rid", rid);
			CSCommunication.SendPacket(typeof(UseItemC2S).Name, param);
		}
		else
			(new UseItemS2C()).Parse(pseudo);
	}
}
