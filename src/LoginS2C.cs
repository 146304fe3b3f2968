/*
 * Gathers the game server's login reply, which may come as several packets, into one LoginResult
 * and hands it to the onRespond subscribers. Parse reads "res" first, and a missing or non-zero
 * code reports at once with a null result. Otherwise it reads the packet's sections through
 * ParsePlayer, ParseRole, ParseScore, ParseSkill and NoticeUpdateS2C's item and equipment parsers
 * and adds them to a pending result. That result is kept in static fields between packets, so the
 * packets need not reach the same instance. Times that arrive in milliseconds are stored in
 * seconds, by integer division by 1000.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CSRespondData;

/// <summary>
/// The login reply comes in several packets, each with "res" and a "step" that counts down to 0:
/// scores, then player, role and server time, then skills, items and equipment. The parts are
/// gathered into one LoginResult, which is delivered when step 0 arrives.
/// </summary>
public class LoginS2C : CSCommunication.Receiver
{
    /// <summary>
    /// Called as (-1, null) when "res" is missing, as (code, null) on a server error and as (0,
    /// result) after the step-0 packet; packets with a step above 0 call nothing.
    /// </summary>
    public static event Action<int, LoginResult> onRespond;

    /// <summary>
    /// Static, because LoginC2S creates a new LoginS2C for each pseudo reply and the parts must
    /// outlast the instance that parsed them. It is null between logins and after each delivery or
    /// error.
    /// </summary>
    private static LoginResult s_Result = null;
    /// <summary>
    /// Step of the last packet taken, compared with the next one to tell a continuation of this
    /// login from a new one.
    /// </summary>
    private static int s_Step = 0;

    public override void Parse(Hashtable param)
    {
        // Without a result code the packet cannot be judged, so it is reported as -1 and any
        // half-built result is dropped.
        string key = CSPacketKey.key_res;
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            s_Result = null;
            if (onRespond != null)
                onRespond(-1, null);
            return;
        }
        // A value that is not a number makes int.Parse throw, and the exception leaves Parse with
        // s_Result unchanged.
        int res = int.Parse(param[key].ToString());
        // An error ends the login at once, whatever was gathered so far is dropped.
        if (res != 0)
        {
            s_Result = null;
            if (onRespond != null)
                onRespond(res, null);
            return;
        }

        // A missing step counts as the last one, so a reply in one packet is delivered at once.
        int step = 0;
        key = "step";
        if (param.ContainsKey(key))
        {
            step = int.Parse(param[key].ToString());
        }
        else
        {
            // Only the warning marks this case; step stays 0, so the packet ends the login.
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        // A step not below the previous one starts a new login, so nothing left from an
        // unfinished one is mixed in.
        if (s_Result == null || step >= s_Step)
        {
            // Example: packets with steps 2, 1 and 0. Step 2 finds s_Result null and creates a
            // result, and 1 < 2 and 0 < 1 keep adding to it. If a login stopped after step 1 and a
            // new one sends step 2, then 2 >= 1 and a fresh result is made. Two packets in a row
            // with the same step also restart it.
            s_Result = new LoginResult();
        }
        // Recorded after the check above, so the next packet is compared with this one.
        s_Step = step;

        // Sections that come in more than one packet add up, because every packet adds to the
        // lists of the same pending result.
        key = "score";
        if (param.ContainsKey(key))
        {
            foreach (Hashtable ht in param[key] as ArrayList)
            {
                s_Result.scoreList.Add(ParseScore(ht));
            }
        }

        key = "player";
        if (param.ContainsKey(key))
        {
            // Replaced, not merged: if two packets carry "player", the later one wins. The same
            // holds for role, server_time and session_key.
            s_Result.player = ParsePlayer((Hashtable)param[key]);
        }

        key = CSPacketKey.key_role;
        if (param.ContainsKey(key))
        {
            s_Result.role = ParseRole((Hashtable)param[key]);
        }

        key = "server_time";
        if (param.ContainsKey(key))
        {
            // Milliseconds from the server, kept in seconds.
            s_Result.server_time = long.Parse(param[key].ToString()) / 1000;
        }

        key = "session_key";
        if (param.ContainsKey(key))
        {
            s_Result.sessionKey = param[key].ToString();
        }

        key = "skill";
        if (param.ContainsKey(key))
        {
            foreach (Hashtable ht in param[key] as ArrayList)
            {
                s_Result.skillList.Add(ParseSkill(ht));
            }
        }

        key = "item";
        if (param.ContainsKey(key))
        {
            foreach (Hashtable ht in param[key] as ArrayList)
            {
                // Items and equipment are read by NoticeUpdateS2C's parsers, so they are built the
                // same way as in that reply.
                s_Result.itemList.Add(NoticeUpdateS2C.ParseItem(ht));
            }
        }

        key = "equip";
        if (param.ContainsKey(key))
        {
            foreach (Hashtable ht in param[key] as ArrayList)
            {
                s_Result.equipList.Add(NoticeUpdateS2C.ParseEquip(ht));
            }
        }

        if (step == 0)
        {
            // The result is taken out and the static slot cleared before the handlers run, so a
            // handler that starts another login, or one that throws, cannot add to the result it
            // was given. res is always 0 here.
            LoginResult result = s_Result;
            s_Result = null;
            if (onRespond != null)
                onRespond(res, result);
        }
    }

    #region ParseFunc
    /// <summary>
    /// Builds the player from its table. Times arrive in milliseconds and are kept in seconds;
    /// teaching_flag is a set of bits and is kept as it is.
    /// </summary>
    Player ParsePlayer(Hashtable ht)
    {
        Player data = new Player();

        // Keys that log a warning when missing keep the default value of the field. Keys such as
        // tp, the gacha, pvp, signin and buy counters are skipped silently when missing.
        string key = "name";
        if (ht.ContainsKey(key))
            data.name = ht[key].ToString();
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "lv";
        if (ht.ContainsKey(key))
            data.lv = int.Parse(ht[key].ToString());
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "exp";
        if (ht.ContainsKey(key))
            data.exp = int.Parse(ht[key].ToString());
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "status";
        if (ht.ContainsKey(key))
            data.status = int.Parse(ht[key].ToString());
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "vcoin_tal";
        if (ht.ContainsKey(key))
            data.vcoin_tal = int.Parse(ht[key].ToString());
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = CSPacketKey.key_coin;
        if (ht.ContainsKey(key))
        {
            // gcoin, vcoin, pcoin and then ecoin, in this order.
            foreach (object coin in ht[key] as ArrayList)
            {
                // Added in the order received, so the position of each entry tells its coin kind.
                data.coin.Add(int.Parse(coin.ToString()));
            }
        }
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "last_use";
        if (ht.ContainsKey(key))
            data.last_use = ht[key].ToString();
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = CSPacketKey.key_role;
        // The owned roles, role id to role level.
        if (ht.ContainsKey(key) && ht[key] is Hashtable)
        {
            // Written with the indexer, so a repeated id keeps the last level and does not throw.
            // A value that is not a table skips the section without a warning.
            foreach (DictionaryEntry dict in (Hashtable)ht[key])
            {
                data.role[dict.Key.ToString()] = int.Parse(dict.Value.ToString());
            }
        }

        key = CSPacketKey.key_ap;
        if (ht.ContainsKey(key))
            data.ap = int.Parse(ht[key].ToString());
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = CSPacketKey.key_ap_time;
        // Converted to seconds like server_time. tp_time, pt_time and the gacha and pvp flags
        // below get the same division.
        if (ht.ContainsKey(key))
            data.ap_time = long.Parse(ht[key].ToString()) / 1000;
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "tp";
        if (ht.ContainsKey(key))
            data.tp = int.Parse(ht[key].ToString());

        key = "tp_time";
        if (ht.ContainsKey(key))
            data.tp_time = long.Parse(ht[key].ToString()) / 1000;

        key = "ch_progress";
        if (ht.ContainsKey(key))
            data.ch_progress = ht[key].ToString();
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "ech_progress";
        if (ht.ContainsKey(key))
            data.ech_progress = ht[key].ToString();
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "eb_progress";
        if (ht.ContainsKey(key))
            data.eb_progress = ht[key].ToString();
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "ch_outer_times";
        if (ht.ContainsKey(key))
        {
            foreach (object times in ht[key] as ArrayList)
            {
                data.ch_outer_times.Add(int.Parse(times.ToString()));
            }
        }

        key = "ch_special_times";
        if (ht.ContainsKey(key))
        {
            foreach (object times in ht[key] as ArrayList)
            {
                data.ch_special_times.Add(int.Parse(times.ToString()));
            }
        }

        key = "gacha_cosplay_times";
        if (ht.ContainsKey(key))
            data.gacha_cosplay_times = int.Parse(ht[key].ToString());

        key = "gacha_choice_times";
        if (ht.ContainsKey(key))
            data.gacha_choice_times = int.Parse(ht[key].ToString());

        key = "gacha_normal_times";
        if (ht.ContainsKey(key))
            data.gacha_normal_times = int.Parse(ht[key].ToString());

        key = "gacha_normal_flag";
        // Treated like the time fields: divided by 1000 when stored.
        if (ht.ContainsKey(key))
            data.gacha_normal_flag = long.Parse(ht[key].ToString()) / 1000;

        key = "gacha_virtual_times";
        if (ht.ContainsKey(key))
            data.gacha_virtual_times = int.Parse(ht[key].ToString());

        key = "gacha_virtual_flag";
        if (ht.ContainsKey(key))
            data.gacha_virtual_flag = long.Parse(ht[key].ToString()) / 1000;

        key = "passers_times";
        if (ht.ContainsKey(key))
            data.passers_times = int.Parse(ht[key].ToString());

        key = CSPacketKey.key_pvp_times;
        if (ht.ContainsKey(key))
            data.pvp_times = int.Parse(ht[key].ToString());

        key = "pvp_flag";
        if (ht.ContainsKey(key))
            data.pvp_flag = long.Parse(ht[key].ToString()) / 1000;

        key = "pvp_rank";
        if (ht.ContainsKey(key))
            data.pvp_rank = int.Parse(ht[key].ToString());

        key = "pvp_role";
        if (ht.ContainsKey(key))
            data.pvp_role = ht[key].ToString();

        key = "pvp_victory";
        if (ht.ContainsKey(key))
            data.pvp_victory = int.Parse(ht[key].ToString());

        key = "pvp_fail";
        if (ht.ContainsKey(key))
            data.pvp_fail = int.Parse(ht[key].ToString());

        key = CSPacketKey.key_buy_pvp_times;
        if (ht.ContainsKey(key))
            data.buy_pvp_times = int.Parse(ht[key].ToString());

        key = "refresh_pvp_times";
        if (ht.ContainsKey(key))
            data.refresh_pvp_times = int.Parse(ht[key].ToString());

        key = "teaching_flag";
        // Parsed as long because a flag with its 32nd bit set is 2147483648, one above
        // int.MaxValue, which int.Parse would reject.
        if (ht.ContainsKey(key))
            data.teaching_flag = long.Parse(ht[key].ToString());

        key = "signin_times";
        if (ht.ContainsKey(key))
            data.signin_times = int.Parse(ht[key].ToString());

        key = "signin_flag";
        if (ht.ContainsKey(key))
            data.signin_flag = int.Parse(ht[key].ToString());

        key = "eb_re_times";
        if (ht.ContainsKey(key))
            data.eb_re_times = int.Parse(ht[key].ToString());

        key = "gold_finger_times";
        if (ht.ContainsKey(key))
            data.gold_finger_times = int.Parse(ht[key].ToString());

        key = CSPacketKey.key_buy_ap_times;
        if (ht.ContainsKey(key))
            data.buy_ap_times = int.Parse(ht[key].ToString());

        key = "buy_pt_times";
        if (ht.ContainsKey(key))
            data.buy_pt_times = int.Parse(ht[key].ToString());

        key = "buy_blood_times";
        if (ht.ContainsKey(key))
            data.buy_blood_times = int.Parse(ht[key].ToString());

        key = "friend_times";
        if (ht.ContainsKey(key))
            data.friend_times = int.Parse(ht[key].ToString());

        key = "frist_buy_iapb";
        // Read only when the value is a list; anything else is skipped without a warning. The ids
        // are kept as strings.
        if (ht.ContainsKey(key) && ht[key] is ArrayList)
        {
            foreach (object id in (ArrayList)ht[key])
            {
                data.frist_buy_iapb.Add(id.ToString());
            }
        }

        key = "vip_times";
        if (ht.ContainsKey(key))
            data.vip_times = int.Parse(ht[key].ToString());

        key = "entertain_times";
        if (ht.ContainsKey(key))
            data.entertain_times = int.Parse(ht[key].ToString());

        key = "entertain_flag";
        if (ht.ContainsKey(key))
            data.entertain_flag = ht[key].ToString();

        return data;
    }

    /// <summary>
    /// Public and static, so ChangeRoleS2C reads its role the same way. Each missing key is logged
    /// and leaves the default; "skill" goes to skill[0] and "skill2" to skill[1].
    /// </summary>
    public static Role ParseRole(Hashtable ht)
    {
        // A missing key logs a warning and leaves the default. The lists and the pt table are only
        // added to, so a missing key leaves them empty.
        Role data = new Role();

        string key = CSPacketKey.key_auid;
        if (ht.ContainsKey(key))
            data.auid = ht[key].ToString();
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = CSPacketKey.key_rid;
        if (ht.ContainsKey(key))
            data.rid = ht[key].ToString();
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "lv";
        if (ht.ContainsKey(key))
            data.lv = int.Parse(ht[key].ToString());
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "exp";
        if (ht.ContainsKey(key))
            data.exp = int.Parse(ht[key].ToString());
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "pt";
        if (ht.ContainsKey(key))
        {
            // Attribute number to the points put into it.
            foreach (DictionaryEntry dict in ht[key] as Hashtable)
            {
                // Each attribute key is kept as text and its points are parsed as int.
                data.pt.Add(dict.Key.ToString(), int.Parse(dict.Value.ToString()));
            }
        }
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "pt_amount";
        if (ht.ContainsKey(key))
            data.pt_amount = int.Parse(ht[key].ToString());
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "pt_time";
        if (ht.ContainsKey(key))
            data.pt_time = long.Parse(ht[key].ToString()) / 1000;
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "skill";
        // Stored by index, so the first two skill slots must already exist in a new Role; "skill"
        // fills slot 0 and "skill2" fills slot 1.
        if (ht.ContainsKey(key))
            data.skill[0] = ht[key].ToString();
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "skill2";
        if (ht.ContainsKey(key))
            data.skill[1] = ht[key].ToString();
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "passive_skill";
        if (ht.ContainsKey(key))
            data.passiveSkill = ht[key].ToString();
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "equip_in";
        if (ht.ContainsKey(key))
        {
            foreach (object d in ht[key] as ArrayList)
            {
                // Each id is kept as text, in the order received.
                data.equip_in.Add(d.ToString());
            }
        }
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "logistics";
        if (ht.ContainsKey(key))
        {
            foreach (object d in ht[key] as ArrayList)
            {
                // The logistics entries are kept as strings, in the order received.
                data.logistics.Add(d.ToString());
            }
        }
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "elite_battle_hp";
        // Each of the last three keys is logged when missing and keeps its default.
        if (ht.ContainsKey(key))
            data.elite_battle_hp = int.Parse(ht[key].ToString());
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "elite_battle_anger";
        if (ht.ContainsKey(key))
            data.elite_battle_anger = int.Parse(ht[key].ToString());
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "pvp_ai_type";
        if (ht.ContainsKey(key))
            data.pvp_ai_type = ht[key].ToString();
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        return data;
    }

    /// <summary>
    /// One chapter record: its id, the scores of its evaluations, today's plays and resets.
    /// </summary>
    Score ParseScore(Hashtable ht)
    {
        Score data = new Score();

        string key = "ch_id";
        if (ht.ContainsKey(key))
            data.ch_id = ht[key].ToString();
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "score";
        if (ht.ContainsKey(key))
        {
            // The scores are kept in the order received, one int for each evaluation.
            foreach (object score in ht[key] as ArrayList)
            {
                data.score.Add(int.Parse(score.ToString()));
            }
        }
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = CSPacketKey.key_times;
        if (ht.ContainsKey(key))
            data.times = int.Parse(ht[key].ToString());
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "refresh_times";
        if (ht.ContainsKey(key))
            data.refresh_times = int.Parse(ht[key].ToString());
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        return data;
    }

    /// <summary>
    /// Builds one learned skill. Its id and level log a warning when missing; strengthen_prop is
    /// optional and is read only when it is a list, each entry parsed as an int in the order
    /// received.
    /// </summary>
    Skill ParseSkill(Hashtable ht)
    {
        Skill data = new Skill();

        string key = CSPacketKey.key_id;
        if (ht.ContainsKey(key))
            data.id = ht[key].ToString();
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "lv";
        if (ht.ContainsKey(key))
            data.lv = int.Parse(ht[key].ToString());
        else
            Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "strengthen_prop";
        // A missing key or a value that is not a list leaves strengthen_prop empty without a
        // warning.
        if (ht.ContainsKey(key) && ht[key] is ArrayList)
        {
            foreach (object lv in (ArrayList)ht[key])
            {
                data.strengthen_prop.Add(int.Parse(lv.ToString()));
            }
        }

        return data;
    }
    #endregion
}
