/*
 * Sends the wish pool gacha request with the activity type and consumed item. When a pseudo packet
 * is given, it skips the network and hands that packet straight to the startWishPoolGachaS2C
 * parser, as if the server had replied.
 */
using System.Collections;
using UnityEngine;

public class startWishPoolGachaC2S : CSCommunication.Sender
{
	/// <summary>
	/// 送交許願池封包API
	/// </summary>
	/// <param name="actiivityType">活動分類</param>  
	/// <param name="consumeItem">交易資訊</param>  
	/// <param name="pseudo">偽封包</param>  
	public static void Send (int actiivityType, Hashtable consumeItem, Hashtable pseudo = null)
	{
		if(pseudo == null)
		{
			Hashtable parameters = new Hashtable ();		
			parameters.Add ("actiivityType", actiivityType);
			parameters.Add ("consumeItem", consumeItem);
			CSCommunication.SendPacket (typeof(startWishPoolGachaC2S).Name, parameters, true);
		}
		else
		{
			startWishPoolGachaS2C reply = new startWishPoolGachaS2C ();
			reply.Parse (pseudo);
		}
	}
}
