/*
 * Turns the reply to an item-exchange request into a result code and an ExchangeActivityReward,
 * then passes both to onRespond subscribers. A reply without the code is logged and reported as
 * -1, and a non-zero code is passed on with a null reward. Only code 0 leads to reading the reward
 * list.
 */
using System;
using System.Collections;
using UnityEngine;
using CSRespondData;

/// <summary>
/// The result code is "rs"; on success "rewadList" holds the rewards as {itemID, amount}.
/// </summary>
public class getItemActivityRewardS2C : CSCommunication.Receiver
{
    public static event Action<int, ExchangeActivityReward> onRespond;

    public override void Parse(Hashtable param)
    {
        string key = "rs";
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            if (onRespond != null)
                onRespond(-1, null);
            return;
        }
        int res = int.Parse(param[key].ToString());
        if (res != 0)
        {
            if (onRespond != null)
                onRespond(res, null);
            return;
        }

        ExchangeActivityReward result = new ExchangeActivityReward();
        key = "rewadList";
        if (param.ContainsKey(key))
        {
            foreach (Hashtable ht in param[key] as ArrayList)
            {
                Reward reward = new Reward();
                reward.id = ParseString(ht, "itemID");
                reward.amount = ParseInt(ht, CSPacketKey.key_amount);
                result.reward.Add(reward);
            }
        }
        else
        {
            // A success without the list is still reported as 0, with the result as constructed
            // and no rewards added to it.
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }

        if (onRespond != null)
            onRespond(res, result);
    }
}
