/*
 * Turns a pushed extra-drop message, received or handed in as getAdditionalRewardC2S's pseudo
 * table, into a list of Reward entries for onRespond listeners.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CSRespondData;

/// <summary>
/// Pushed extra drops: "rewadList" holds {itemID, amount} entries. Nothing is passed on for a
/// nonzero res.
/// </summary>
public class getAdditionalReward : CSCommunication.Receiver
{
    public static event Action<List<Reward>> onRespond;

    public override void Parse(Hashtable param)
    {
        string key = CSPacketKey.key_res;
        // A missing res counts as success; only an explicit nonzero code drops the message with no
        // listener call.
        if (param.ContainsKey(key) && int.Parse(param[key].ToString()) != 0)
        {
            return;
        }

        List<Reward> rewards = new List<Reward>();
        key = "rewadList";
        if (param.ContainsKey(key))
        {
            foreach (Hashtable ht in param[key] as ArrayList)
            {
                Reward reward = new Reward();
                reward.id = ParseString(ht, "itemID");
                reward.amount = ParseInt(ht, CSPacketKey.key_amount);
                rewards.Add(reward);
            }
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        // Without rewadList, listeners still get an empty list rather than null.
        if (onRespond != null)
            onRespond(rewards);
    }
}
