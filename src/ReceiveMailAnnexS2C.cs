/*
 * Parses the reply into a GetMailItemData holding four optional coin values under their own keys,
 * a reward list of id and amount pairs, and change_reward entries that rewrite matching rewards.
 * It then raises onRespond with res and the object. Only a missing "res" short-circuits, with -1
 * and null.
 */
using System.Collections;
using System;
using CSRespondData;

public class ReceiveMailAnnexS2C : CSCommunication.Receiver
{
    public static event Action<int, GetMailItemData> onRespond;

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

        GetMailItemData V = new GetMailItemData();
        // Unlike the later keys, an absent coin key logs nothing and keeps the field default, so a
        // reply may carry any subset of gcoin, vcoin, pcoin and ecoin.
        key = "gcoin";
        if (param.ContainsKey(key))
        {
            V.gcoin = int.Parse(param[key].ToString());
        }
        key = "vcoin";
        if (param.ContainsKey(key))
        {
            V.vcoin = int.Parse(param[key].ToString());
        }
        key = "pcoin";
        if (param.ContainsKey(key))
        {
            V.pcoin = int.Parse(param[key].ToString());
        }
        key = "ecoin";
        if (param.ContainsKey(key))
        {
            V.ecoin = int.Parse(param[key].ToString());
        }
        key = "reward";
        if (param.ContainsKey(key))
        {
            ArrayList dataList = (ArrayList)param[key];
            // Each reward element is an array holding the id at index 0 and the amount at index 1.
            foreach (ArrayList dataArray in dataList)
            {
                Reward r = new Reward();
                r.id = dataArray[0].ToString();
                r.amount = int.Parse(dataArray[1].ToString());

                V.reward.Add(r);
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
                // A replacement applies to the first reward equal to its original_id and
                // original_amount and then stops. For example, reward ("x", 3) with a replacement
                // of original ("x", 3), id "y", amount 5 becomes ("y", 5), with the originals
                // kept. Replacements run in list order, so a later one can match a reward an
                // earlier one produced.
                for (int i = 0; i < V.reward.Count; i++)
                {
                    if (ht["original_id"].ToString() == V.reward[i].id
                        && int.Parse(ht["original_amount"].ToString()) == V.reward[i].amount)
                    {
                        V.reward[i].id = ht["id"].ToString();
                        V.reward[i].amount = int.Parse(ht["amount"].ToString());
                        V.reward[i].original_id = ht["original_id"].ToString();
                        V.reward[i].original_amount = int.Parse(ht["original_amount"].ToString());
                        break;
                    }
                }
            }
        }

        if (onRespond != null)
            onRespond(res, V);
    }
}
