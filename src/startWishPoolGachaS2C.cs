/*
 * Parses the server reply for a wish pool gacha draw and raises onRespond with the result code
 * and, on success, the filled StartWishPoolGacha. A missing "res" reports -1, and any nonzero code
 * reports that code with null data.
 */
using UnityEngine;
using System.Collections;
using static CSCommunication;
using CSRespondData;

public class startWishPoolGachaS2C : Receiver
{
	public static event System.Action<int, StartWishPoolGacha> onRespond;

	public override void Parse (Hashtable param)
	{
		string key = "res";

		if (param.ContainsKey (key) != true)
		{
			Debug.LogWarning ("packet key: " + key + " is not exist!");
			if (onRespond != null)
				onRespond (-1, null);
			
			return;
		}

		int res = int.Parse (param[key].ToString ());
		if (res != 0)
		{
			if (onRespond != null)
				onRespond (res, null);

			return;
		}

		StartWishPoolGacha _res = new StartWishPoolGacha ();
		key = "reward";

		_res.reward.Clear ();
		if (param.ContainsKey (key) == true)
		{
			ArrayList rewardbag = param[key] as ArrayList;
			foreach (Hashtable ht in rewardbag) 
			{
				Reward _Reward = new Reward ();
				_Reward.id = ht [ "id" ].ToString ();
				_Reward.amount = int.Parse (ht [ "amount" ].ToString ());
				_Reward.original_id = string.Empty;
				_Reward.original_amount = 0;
				_res.reward.Add (_Reward);
			}
		}
		else
		{
			Debug.LogWarning ("packet key: " + key + " is not exist!");
		}

		key = "change_reward";

		// Each change_reward entry rewrites the first reward whose id and amount equal its
		// original_id and original_amount, keeping the old values in the original fields. For
		// example, reward A x5 with a change to B x2 becomes B x2 with original A x5. Entries that
		// match nothing are ignored.
		if (param.ContainsKey (key) == true)
		{
			ArrayList rewardbag = param[key] as ArrayList;
			foreach (Hashtable ht in rewardbag) 
			{
				for (int i=0; i<_res.reward.Count; ++i) 
				{
					if (ht [ "original_id" ].ToString () == _res.reward [i].id && 
						int.Parse (ht [ "original_amount" ].ToString ()) == _res.reward [i].amount) 
					{
						_res.reward [i].id = ht [ "id" ].ToString ();
						_res.reward [i].amount = int.Parse (ht [ "amount" ].ToString ());
						_res.reward [i].original_id = ht [ "original_id" ].ToString ();
						_res.reward [i].original_amount = int.Parse (ht [ "original_amount" ].ToString ());
						break;
					}
				}
			}
		}

		if (onRespond != null)
			onRespond (res, _res);
	}
}
