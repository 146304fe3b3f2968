/*
 * Parses replies to the test commands sent by testC2S and raises one static event per command.
 * Parse switches on the static cmd, which the sender sets, so a null or unknown cmd matches no
 * case and raises nothing. Each case reads its keys, logs a warning for any that is missing and
 * keeps the default value, then raises its event even when data was absent. ParseItem and
 * ParseEquip turn single entries of the bag arrays into Item and Equip objects.
 */
using UnityEngine;
using System.Collections;
using static CSCommunication;
using CSRespondData;
using System.Collections.Generic;

public class testS2C : Receiver
{
	public static event System.Action<int, int, int, long> onPlayerAddExpRespond;// lv, exp, cur_ap, full_ap_time
	public static event System.Action<int, int> onRoleAddExpRespond;// lv, exp
	public static event System.Action<List<Item> > onItemBagFillRespond;
	public static event System.Action<List<Equip> > onEquipBagFillRespond;
	public static event System.Action<List<int> > onAddCoinRespond;
	public static event System.Action<Reward, Reward, Item > onAddItemOrEquip;

	/// <summary>
	/// Shared between sender and receiver, it holds the name of the command whose reply is expected
	/// next.
	/// </summary>
	public static string cmd{ get; set; }

	public override void Parse (Hashtable param)
	{
		switch (cmd)
		{
		case "player_add_exp":
		{
			string key;
			int lv = 0;
			int exp = 0;
			int ap = 0;
			long ap_time = 0;

			key = "lv";
			if (param.ContainsKey (key) == true)
			{
				lv = int.Parse (param[key].ToString ());
			}
			else
			{
				Debug.LogWarning ("packet key: " + key + " is not exist!");
			}

			key = "exp";
			if (param.ContainsKey (key) == true)
			{
				exp = int.Parse (param[key].ToString ());
			}
			else
			{
				Debug.LogWarning ("packet key: " + key + " is not exist!");
			}

			key = "ap";
			if (param.ContainsKey (key) == true)
			{
				ap = int.Parse (param[key].ToString ());
			}
			else
			{
				Debug.LogWarning ("packet key: " + key + " is not exist!");
			}

			key = "ap_time";
			if (param.ContainsKey (key) == true)
			{
				// ap_time is divided by 1000 with integer division, so 1234567 becomes 1234 before
				// it is passed as the fourth event argument.
				ap_time = long.Parse (param[key].ToString ()) / 1000;
			}
			else
			{
				Debug.LogWarning ("packet key: " + key + " is not exist!");
			}

			if (onPlayerAddExpRespond != null)
				onPlayerAddExpRespond (lv, exp, ap, ap_time);

			break;
		}

		case "role_add_exp":
		{
			string key;
			int lv = 0;
			int exp = 0;
			
			key = "lv";
			if (param.ContainsKey (key) == true)
			{
				lv = int.Parse (param[key].ToString ());
			}
			else
			{
				Debug.LogWarning ("packet key: " + key + " is not exist!");
			}
			
			key = "exp";
			if (param.ContainsKey (key) == true)
			{
				exp = int.Parse (param[key].ToString ());
			}
			else
			{
				Debug.LogWarning ("packet key: " + key + " is not exist!");
			}

			if (onRoleAddExpRespond != null)
				onRoleAddExpRespond (lv, exp);

			break;
		}
		
		case "item_bag_fill":
		{
			List<Item> itemList = new List<Item>();

			// A missing item key still raises onItemBagFillRespond, with an empty list.
			string key = "item";
			if (param.ContainsKey (key) == true)
			{
				ArrayList itemBag = param[key] as ArrayList;
				foreach (Hashtable ht in itemBag) 
				{
					itemList.Add (ParseItem (ht));
				}
			}
			else
			{
				Debug.LogWarning ("packet key: " + key + " is not exist!");
			}
			
			if (onItemBagFillRespond != null)
				onItemBagFillRespond (itemList);
			
			break;
		}

		case "equip_bag_fill":
		{
			List<Equip> equipList = new List<Equip>();
			
			string key = "equip";
			if (param.ContainsKey (key) == true)
			{
				ArrayList equipBag = param[key] as ArrayList;
				foreach (Hashtable ht in equipBag) 
				{
					equipList.Add (ParseEquip (ht));
				}
			}
			else
			{
				Debug.LogWarning ("packet key: " + key + " is not exist!");
			}
			
			if (onEquipBagFillRespond != null)
				onEquipBagFillRespond (equipList);
			
			break;
		}

		case "add_coin":
		{
			List<int> coinList = new List<int>();
			
			string key = "coin";
			if (param.ContainsKey (key) == true)
			{
				ArrayList coinBag = param[key] as ArrayList;
				// Coin values keep the order the server sent them, each parsed from its text form.
				foreach (object data in coinBag) 
				{
					coinList.Add (int.Parse (data.ToString ()));
				}
			}
			else
			{
				Debug.LogWarning ("packet key: " + key + " is not exist!");
			}
			
			if (onAddCoinRespond != null)
				onAddCoinRespond (coinList);

			break;
		}

		case "add_itemORequip":
		{
			// Each of the three parts stays null when its key is absent, and no warning is logged
			// in this case, so listeners must check every argument for null.
			Reward equip = null;
			Reward change = null;
			Item item = null;

			string key = "equip";
			if (param.ContainsKey (key) == true)
			{
				equip = new Reward ();
				
				// The inner id and amount are read without a key check, so the nested table is
				// expected to hold them.
				Hashtable ht = (Hashtable) param[key];
				equip.id = ht [ "id" ].ToString ();
				equip.amount = int.Parse (ht [ "amount" ].ToString ());
			}

			key = "change";
			if (param.ContainsKey (key) == true)
			{
				change = new Reward ();
				
				Hashtable ht = (Hashtable) param[key];
				change.id = ht [ "id" ].ToString ();
				change.amount = int.Parse (ht [ "amount" ].ToString ());
				change.original_id = ht [ "original_id" ].ToString ();
				change.original_amount = int.Parse (ht [ "original_amount" ].ToString ());
			}

			key = "item";
			if (param.ContainsKey (key) == true)
			{
				item = new Item ();
				
				Hashtable ht = (Hashtable) param[key];
				item.id = ht [ "id" ].ToString ();
				item.amount = int.Parse (ht [ "amount" ].ToString ());
			}

			if (onAddItemOrEquip != null)
				onAddItemOrEquip (equip, change, item);
			
			break;
		}
		}
	}

	/// <summary>
	/// Fills an Equip from one entry of the equip array, where missing keys are logged and leave
	/// the field at its constructed value. Slot entries are appended as strings and prop entries
	/// are added under their own key.
	/// </summary>
	private Equip ParseEquip (Hashtable ht)
	{
		Equip equip = new Equip ();
		
		string key = "id";
		if (ht.ContainsKey (key) == true)
		{
			equip.id = ht [key].ToString ();
		}
		else
		{
			Debug.LogWarning ("packet key: " + key + " is not exist!");
		}
		
		key = "lv";
		if (ht.ContainsKey (key) == true)
		{
			equip.lv = int.Parse (ht [key].ToString ());
		}
		else
		{
			Debug.LogWarning ("packet key: " + key + " is not exist!");
		}
		
		key = "quality";
		if (ht.ContainsKey (key) == true)
		{
			equip.quality = int.Parse (ht [key].ToString ());
		}
		else
		{
			Debug.LogWarning ("packet key: " + key + " is not exist!");
		}
		
		key = "slot";
		if (ht.ContainsKey (key) == true)
		{
			ArrayList slot = ht [key] as ArrayList;
			foreach (object data in slot) 
			{
				equip.slot.Add (data.ToString ());
			}
		}
		else
		{
			Debug.LogWarning ("packet key: " + key + " is not exist!");
		}
		
		key = "prop";
		if (ht.ContainsKey (key) == true)
		{
			Hashtable prop = ht [key] as Hashtable;
			foreach (System.Collections.DictionaryEntry data in prop) 
			{
				// Property values are parsed as integers and stored as float, so "12" becomes 12f,
				// while non-integer text makes int.Parse throw.
				equip.prop.Add (data.Key.ToString (), (float) int.Parse (data.Value.ToString ()));
			}
		}
		else
		{
			Debug.LogWarning ("packet key: " + key + " is not exist!");
		}

		return equip;
	}

	/// <summary>
	/// Builds an Item from one bag entry, reading id and amount and logging any that are missing.
	/// </summary>
	private Item ParseItem (Hashtable ht)
	{
		Item item = new Item ();

		string key = "id";
		if (ht.ContainsKey (key) == true)
		{
			item.id = ht [key].ToString ();
		}
		else
		{
			Debug.LogWarning ("packet key: " + key + " is not exist!");
		}
		
		key = "amount";
		if (ht.ContainsKey (key) == true)
		{
			item.amount = int.Parse (ht [key].ToString ());
		}
		else
		{
			Debug.LogWarning ("packet key: " + key + " is not exist!");
		}

		return item;
	}
}
