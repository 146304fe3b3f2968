/*
 * Sends a store id and item index as a shopping request, or routes a pseudo table straight to
 * StoreShoppingS2C.Parse.
 */
using System.Collections;
using UnityEngine;

public class StoreShoppingC2S : CSCommunication.Sender
{
	public static void Send(int store_id, int index, Hashtable pseudo = null)
	{
		if (pseudo == null)
		{
			Hashtable param = new Hashtable();
			param.Add("store_id",store_id);
			param.Add("index", index);
			CSCommunication.SendPacket(typeof(StoreShoppingC2S).Name, param);
		}
		else
			(new StoreShoppingS2C()).Parse(pseudo);
	}
}
