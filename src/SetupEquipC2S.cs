/*
 * Sends an equipment id, slot index and role id as a packet named after this class; a non-null
 * pseudo table skips sending and goes straight to SetupEquipS2C.
 */
using System.Collections;
using UnityEngine;

public class SetupEquipC2S : CSCommunication.Sender
{
	public static void Send(string eid,int index,string roleId,Hashtable pseudo = null)
	{
		if (pseudo == null)
		{
			Hashtable param = new Hashtable();
			param.Add("eid", eid);
			param.Add("index", index);
			param.Add("rid", roleId);
			CSCommunication.SendPacket(typeof(SetupEquipC2S).Name, param);
		}
		else
			(new SetupEquipS2C()).Parse(pseudo);
	}
}
