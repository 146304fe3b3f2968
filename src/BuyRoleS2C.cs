/*
 * Parses a buy-role response. A missing result key reports -1. Otherwise any change-reward list is
 * written into CSDatabase item data, whatever the result code, before listeners get the code.
 */
using UnityEngine;
using System.Collections;

public class BuyRoleS2C : CSCommunication.Receiver
{
    public static event System.Action<int> onRespond;
    public override void Parse(Hashtable param)
    {
        string key = CSPacketKey.key_res;
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            if (onRespond != null)
                onRespond(-1);
            return;
        }

        int res = int.Parse(param[key].ToString());

        if (param.ContainsKey(CSPacketKey.key_change_reward))
        {
            ArrayList changeRewardAry = param[CSPacketKey.key_change_reward] as ArrayList;
            if (changeRewardAry != null)
            {
                for (int i = 0; i < changeRewardAry.Count; i++)
                {
                    Hashtable reward = changeRewardAry[i] as Hashtable;
                    // Entries that are not tables, or that lack an id or amount, are skipped
                    // without a warning.
                    if (reward == null || !reward.ContainsKey(CSPacketKey.key_id) || !reward.ContainsKey(CSPacketKey.key_amount))
                        continue;
                    int intRes = 0;
                    // On a bad amount TryParse leaves intRes at 0, so an entry whose amount is "x"
                    // stores 0 for its id instead of throwing.
                    int.TryParse(reward[CSPacketKey.key_amount].ToString(), out intRes);
                    CSDatabase.instance.SetItemData(reward[CSPacketKey.key_id].ToString(), intRes);
                }
            }
        }

        // Listeners are told after the item data is stored, so they see the store with this reward.
        if (onRespond != null)
            onRespond(res);
    }
}
