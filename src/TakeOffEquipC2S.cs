/*
 * Sends a slot index and type to unequip, or passes a pseudo table to TakeOffEquipS2C as if the
 * server had replied.
 */
using System.Collections;
using UnityEngine;

public class TakeOffEquipC2S : CSCommunication.Sender
{
	public static void Send(int index, int type, Hashtable pseudo = null)
	{
		if (pseudo == null)
		{
			Hashtable param = new Hashtable();
			param.Add("index", index);
			param.Add("type", type);
			CSCommunication.SendPacket(typeof(TakeOffEquipC2S).Name, param);
		}
		else
			(new TakeOffEquipS2C()).Parse(pseudo);
	}
}
