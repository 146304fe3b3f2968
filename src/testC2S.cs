/*
 * Sends test commands to the server as Hashtables that hold a cmd name and its arguments. Each
 * method first writes the command name into testS2C.cmd, which testS2C.Parse uses to choose how to
 * read the reply, so a reply is parsed by whichever command was sent most recently.
 */
using UnityEngine;
using System.Collections;
using static CSCommunication;

public class testC2S : Sender
{
	public static void Send_player_add_exp (int exp) 
	{		
		testS2C.cmd = "player_add_exp";

		Hashtable ht = new Hashtable();
		ht.Add("cmd", testS2C.cmd); // cmd
		ht.Add("exp", exp); // exp	

		SendPacket(typeof(testC2S).Name, ht, true);
	}

	public static void Send_role_add_exp (int exp) 
	{		
		testS2C.cmd = "role_add_exp";

		Hashtable ht = new Hashtable();
		ht.Add("cmd", testS2C.cmd); // cmd
		ht.Add("exp", exp); // exp
		
		SendPacket(typeof(testC2S).Name, ht, true);
	}

	public static void Send_item_bag_fill () 
	{		
		testS2C.cmd = "item_bag_fill";

		Hashtable ht = new Hashtable();
		ht.Add("cmd", testS2C.cmd); // cmd

		SendPacket(typeof(testC2S).Name, ht, true);
	}

	public static void Send_equip_bag_fill () 
	{		
		testS2C.cmd = "equip_bag_fill";
		
		Hashtable ht = new Hashtable();
		ht.Add("cmd", testS2C.cmd); // cmd
		
		SendPacket(typeof(testC2S).Name, ht, true);
	}

	public static void Send_add_coin (int type, int amount) 
	{		
		testS2C.cmd = "add_coin";
		
		Hashtable ht = new Hashtable();
		ht.Add("cmd", testS2C.cmd); // cmd
		ht.Add("type", type); // type	
		ht.Add("amount", amount); // amount

		SendPacket(typeof(testC2S).Name, ht, true);
	}

	/// <summary>
	/// The command name is spelled "add_itemORequip", the same string testS2C.Parse switches on for
	/// this reply.
	/// </summary>
	public static void Send_add_itemOrEquip (string id, int amount) 
	{		
		testS2C.cmd = "add_itemORequip";
		
		Hashtable ht = new Hashtable();
		ht.Add("cmd", testS2C.cmd); // cmd
		ht.Add("id", id); // id	
		ht.Add("amount", amount); // amount
		
		SendPacket(typeof(testC2S).Name, ht, true);
	}
}
