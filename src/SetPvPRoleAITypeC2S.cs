/*
 * Sends a role id and PvP AI type under this class's name; a given pseudo table is parsed locally
 * as the reply instead.
 */
using System.Collections;
using UnityEngine;

public class SetPvPRoleAITypeC2S : CSCommunication.Sender
{
	public static void Send(string roleid,string pvp_ai_type,Hashtable pseudo = null)
	{
		if (pseudo == null)
		{
			Hashtable param = new Hashtable();
			param.Add("rid", roleid);
			param.Add("pvp_ai_type", pvp_ai_type);
			CSCommunication.SendPacket(typeof(SetPvPRoleAITypeC2S).Name, param);
		}
		else
			(new SetPvPRoleAITypeS2C()).Parse(pseudo);
	}
}
