/*
 * Builds a ReceiveActivityReward from the reply: coin amounts by position, a reward list of id and
 * amount pairs, and replacements that rewrite matching rewards. It raises onRespond with res and
 * the object whatever res is; only a missing "res" yields -1 and null.
 */
using System.Collections;
using System;
using CSRespondData;

public class ReceiveActivityRewardS2C : CSCommunication.Receiver
{
    public static event Action<int, ReceiveActivityReward> onRespond;

    public override void Parse(Hashtable param)
    {
        string key = "res";
        if (!param.ContainsKey(key))
        {
            UnityEngine.Debug.LogWarning("packet key: " + key + " is not exist!");
            if (onRespond != null)
                onRespond(-1, null);

            return;
        }
        int res = int.Parse(param[key].ToString());

        ReceiveActivityReward FV = new ReceiveActivityReward();
        key = "coin";
        if (param.ContainsKey(key))
        {
            ArrayList coin = param[key] as ArrayList;
            // Coins are positional: index 0 goes to gcoin, 1 to vcoin and 2 to pcoin, with ecoin
            // set only if a fourth element exists. For example, [10, 0, 5] leaves ecoin at its
            // default.
            FV.gcoin = int.Parse(coin[0].ToString());
            FV.vcoin = int.Parse(coin[1].ToString());
            FV.pcoin = int.Parse(coin[2].ToString());

            if (coin.Count > 3)
                FV.ecoin = int.Parse(coin[3].ToString());
        }

        key = "reward";
        if (param.ContainsKey(key))
        {
            ArrayList dataList = (ArrayList)param[key];
            // Each reward is a two-element array, id then amount.
            foreach (ArrayList dataArray in dataList)
            {
                Reward r = new Reward();
                r.id = dataArray[0].ToString();
                r.amount = int.Parse(dataArray[1].ToString());

                FV.reward.Add(r);
            }
        }
        else
            UnityEngine.Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "change_reward";
        if (param.ContainsKey(key))
        {
            ArrayList dataList = (ArrayList)param[key];
            foreach (Hashtable ht in dataList)
            {
                // Each replacement rewrites the first reward whose id and amount equal its
                // original_id and original_amount, storing the new values and the originals. For
                // example, original ("a", 2) with id "b" and amount 1 turns reward ("a", 2) into
                // ("b", 1). A replacement with no match changes nothing, and because of break, two
                // identical rewards need two replacements.
                for (int i = 0; i < FV.reward.Count; i++)
                {
                    if (ht["original_id"].ToString() == FV.reward[i].id
                        && int.Parse(ht["original_amount"].ToString()) == FV.reward[i].amount)
                    {
                        FV.reward[i].id = ht["id"].ToString();
                        FV.reward[i].amount = int.Parse(ht["amount"].ToString());
                        FV.reward[i].original_id = ht["original_id"].ToString();
                        FV.reward[i].original_amount = int.Parse(ht["original_amount"].ToString());
                        break;
                    }
                }
            }
        }

        if (onRespond != null)
            onRespond(res, FV);
    }
}
