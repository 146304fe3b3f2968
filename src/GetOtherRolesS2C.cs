/*
 * Parses a list of role records into Role objects and hands them to onRespond. Parse stops early
 * with null data when res is missing (sending -1) or non-zero. Otherwise it builds each role
 * through ParseRole, which is public and static so other code can turn a single role table into a
 * Role. A missing key in a role only logs a warning and leaves that field of the Role at its
 * default.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static CSCommunication;
using CSRespondData;

public class GetOtherRolesS2C : CSCommunication.Receiver
{
    public static event System.Action<int, List<Role>> onRespond;
    public override void Parse(Hashtable param)
    {
        string key = "res";
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            if (onRespond != null)
            {
                onRespond(-1, null);
            }
            return;
        }
        int res = int.Parse(param[key].ToString());
        // Any non-zero code skips the list entirely, so handlers get data only with res 0.
        if (res != 0)
        {
            if (onRespond != null)
            {
                onRespond(res, null);
            }

            return;
        }
        List<Role> role = new List<Role>();
        key = "list";
        if (param.ContainsKey(key))
        {
            foreach (var tmp in param[key] as ArrayList)
            {
                // Each element must be a Hashtable, because ParseRole reads it without a null
                // check.
                var ht = tmp as Hashtable;
                role.Add(ParseRole(ht));
            }
        }
        else
        {
            // With res 0 but no list, handlers still receive an empty, non-null list.
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        if (onRespond != null)
        {
            onRespond(res, role);
        }
    }


    public static Role ParseRole(Hashtable ht)
    {
        Role data = new Role();
        string key = "auid";
        if (ht.ContainsKey(key))
        {
            data.auid = ht[key].ToString();
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }
        key = "rid";
        if (ht.ContainsKey(key))
        {
            data.rid = ht[key].ToString();
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }
        key = "lv";
        if (ht.ContainsKey(key))
        {
            data.lv = int.Parse(ht[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }
        key = "exp";
        if (ht.ContainsKey(key))
        {
            data.exp = int.Parse(ht[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }
        key = "prop";
        if (ht.ContainsKey(key))
        {
            // Clearing first makes the server table replace whatever pt already held, rather than
            // merge with it.
            data.pt.Clear();
            foreach (DictionaryEntry dict in ht[key] as Hashtable)
            {
                data.pt.Add(dict.Key.ToString(), int.Parse(dict.Value.ToString()));
            }
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

		key = "skill2";
		if (ht.ContainsKey(key)) {
			// skill2 goes into slot 1 and skill into slot 0, so the Role's skill array must hold
			// at least two entries.
			data.skill[1] = ht[key].ToString ();
		} else {
			Debug.LogWarning ("packet key: " + key + " is not exist!");
		}

		key = "skill";
		if (ht.ContainsKey(key)) {
			data.skill[0] = ht[key].ToString ();
		} else {
			Debug.LogWarning ("packet key: " + key + " is not exist!");
		}

        key = "equip_in";
        if (ht.ContainsKey(key))
        {
            // equip_in and logistics are both cleared before filling and keep the server's order.
            data.equip_in.Clear();
            foreach (object d in ht[key] as ArrayList)
            {
                data.equip_in.Add(d.ToString());
            }
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        key = "logistics";
        if (ht.ContainsKey(key))
        {
            data.logistics.Clear();
            foreach (object d in ht[key] as ArrayList)
            {
                data.logistics.Add(d.ToString());
            }
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        key = "elite_battle_hp";
        if (ht.ContainsKey(key))
        {
            data.elite_battle_hp = int.Parse(ht[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        key = "elite_battle_anger";
        if (ht.ContainsKey(key))
        {
            data.elite_battle_anger = int.Parse(ht[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        key = "pvp_ai_type";
        if (ht.ContainsKey(key))
        {
            data.pvp_ai_type = ht[key].ToString();
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }
        // Returns a Role even when every key was missing, with all fields at their defaults.
        return data;
    }
}
