/*
 * Reads a reply of PvP battle records into an untyped ArrayList of PvpBattleRecord objects and
 * passes it, with the res code, to onRespond. Unlike the paged parsers, it delivers each reply on
 * its own in a new list. Empty entries are skipped, and every field is optional with a warning
 * when missing.
 */
using System.Collections;
using UnityEngine;
using static CSCommunication;
using CSRespondData;

public class GetPvPBattleRecordS2C : CSCommunication.Receiver
{
    /// <summary>
    /// Handlers receive an ArrayList and must cast each element to PvpBattleRecord. Data is null
    /// only when res is missing.
    /// </summary>
    public static event System.Action<int, ArrayList> onRespond;
    public override void Parse(Hashtable param)
    {
        string key = "res";
        if(!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            if(onRespond!=null)
            {
                onRespond(-1, null);
            }
            return;
        }
        int res = int.Parse(param[key].ToString());
        ArrayList list = new ArrayList();
		key = "list";
		if(param.ContainsKey(key))
		{
			ArrayList records = param[key] as ArrayList;
            foreach (Hashtable ht in records)
			{
                // An empty table adds no record, so the list can be shorter than the server's.
                if (ht.Count == 0)
                {
                    continue;
                }
                PvpBattleRecord battleRecord = new PvpBattleRecord();
                key = "ctime";
				if (ht.ContainsKey(key))
				{
                    // Integer division by 1000 truncates, so 1234567 becomes 1234.
                    battleRecord.ctime = long.Parse(ht[key].ToString())/1000;
				}
				else
				{
					Debug.LogWarning("packet key: " + key + " is not exist!");
				}

                key = "opponent_auid";
                if (ht.ContainsKey(key))
                {
                    battleRecord.opponent_auid = ht[key].ToString();
                }
                else
                {
                    Debug.LogWarning("packet key: " + key + " is not exist!");
                }
                key = "opponent_name";
                if (ht.ContainsKey(key))
                {
                    battleRecord.opponent_name = ht[key].ToString();
                }
                else
                {
                    Debug.LogWarning("packet key: " + key + " is not exist!");
                }
                key = "opponent_rid";
                if (ht.ContainsKey(key))
                {
                    battleRecord.opponent_rid = ht[key].ToString();
                }
                else
                {
                    Debug.LogWarning("packet key: " + key + " is not exist!");
                }
                key = "opponent_lv";
                if (ht.ContainsKey(key))
                {
                    battleRecord.opponent_lv = int.Parse(ht[key].ToString());
                }
                else
                {
                    Debug.LogWarning("packet key: " + key + " is not exist!");
                }
                key = "variation";
                if (ht.ContainsKey(key))
                {
                    battleRecord.variation = int.Parse(ht[key].ToString());
                }
                else
                {
                    Debug.LogWarning("packet key: " + key + " is not exist!");
                }
				list.Add(battleRecord);
			}
		}
		else
		{
			// A missing list still delivers an empty ArrayList with the real res.
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}
		if (onRespond != null)
        {
            onRespond(res, list);
		}
    }
}
