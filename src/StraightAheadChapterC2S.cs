/*
 * Sends a chapter id, type, amount and the caller's rate list as one request, or lets
 * StraightAheadChapterS2C parse a pseudo table instead.
 */
using System.Collections;
using UnityEngine;

public class StraightAheadChapterC2S : CSCommunication.Sender
{
	public static void Send(string chapter, int type, int amount, ArrayList rate, Hashtable pseudo = null)
	{
		if (pseudo == null)
		{
			Hashtable param = new Hashtable();
			param.Add("chapter", chapter);
			param.Add("type", type);
			param.Add("amount", amount);
			param.Add("rate", rate);
			CSCommunication.SendPacket(typeof(StraightAheadChapterC2S).Name, param);
		}
		else
			(new StraightAheadChapterS2C()).Parse(pseudo);
	}
}
