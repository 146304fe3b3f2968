/*
 * Builds a PvpBattleRecord from a battle-fail bulletin with seven fields: time, opponent name,
 * auid, rid and level, fail and variation. Unlike the other receivers here, it reads no result
 * code and never stops early on a missing key. Each absent field only logs a warning and keeps its
 * default. Unless a parse throws, the record reaches onRespond even when every key is missing.
 */
using UnityEngine;
using System.Collections;

public class BulletinBattleFailS2C : CSCommunication.Receiver
{
    public static event System.Action<CSRespondData.PvpBattleRecord> onRespond;
    public override void Parse(Hashtable param)
    {
        string key = string.Empty;
        CSRespondData.PvpBattleRecord rc = new CSRespondData.PvpBattleRecord();


        key = CSPacketKey.key_battle_time;
        if (param.ContainsKey(key))
        {
            // Integer division by 1000 drops the last three digits, so 1500999 is stored as 1500.
            rc.ctime = (long.Parse(param[key].ToString()) / 1000);
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }
        key = CSPacketKey.key_opponent_name;
        if (param.ContainsKey(key))
        {
            rc.opponent_name = param[key].ToString();
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }
        key = CSPacketKey.key_opponent_auid;
        if (param.ContainsKey(key))
        {
            rc.opponent_auid = param[key].ToString();
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }
        key = CSPacketKey.key_opponent_rid;
        if (param.ContainsKey(key))
        {
            rc.opponent_rid = param[key].ToString();
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }
        key = CSPacketKey.key_opponent_lv;
        if (param.ContainsKey(key))
        {
            // A present value that is not an integer makes int.Parse throw, which ends the parse
            // before onRespond is raised.
            rc.opponent_lv = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }
        key = CSPacketKey.key_fail;
        if (param.ContainsKey(key))
        {
            rc.fail = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }
        key = CSPacketKey.key_variation;
        if (param.ContainsKey(key))
        {
            rc.variation = int.Parse(param[key].ToString());
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        if (onRespond != null)
            onRespond(rc);
    }
}
