/*
 * Turns the server's activity-list reply into ActivityData objects and passes the result code and
 * the list to every onRespond subscriber. Parse reads the fields shared by each entry and derives
 * its type through CSDatabase. It then picks a reward layout by that type: types 10, 11, 13 and 14
 * are handled inline, and the tiered layouts go to ParseAcc, ParseOneTargetItem and
 * ParseTargetItem. Each helper builds the tiers in data.reward in order and then attaches reward
 * tables to them by the same position. NewReward converts every raw id and amount pair.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using CSRespondData;

public class GetActivityS2C : CSCommunication.Receiver
{
	/// <summary>
	/// Raised once per Parse: with -1 and null when "res" is absent, otherwise with the parsed code
	/// and a list, which is empty when "list" is missing.
	/// </summary>
	public static event Action<int, List<ActivityData>> onRespond;
		
	public override void Parse(Hashtable param)
	{
		string key = "res";
		if (!param.ContainsKey(key))
		{
			Debug.LogWarning("packet key: " + key + " is not exist!");
			if (onRespond != null)
				onRespond(-1, null);
			return;
		}
		
		// The code is parsed but not checked, so entries are still read when the server reports a
		// nonzero result.
		int response = int.Parse(param[key].ToString());

		List<ActivityData> datas = new List<ActivityData>();

		key = "list";
		if (param.ContainsKey(key))
		{
			ArrayList list = param[key] as ArrayList;

			// Each element must be a Hashtable, because the foreach cast throws on anything else.
			foreach(Hashtable itemData in list) 
			{
				// Empty entries are dropped and never reach the listeners.
				if (itemData.Count == 0)
				{
					continue;
				}

				ActivityData data =	new ActivityData();
				data.id = ParseString(itemData , "id");
				data.title = ParseString(itemData , "title");
				// Integer division by 1000 truncates, so 1234567 becomes 1234.
				data.stime = ParseLong(itemData, "stime") / 1000;
                data.etime = ParseLong(itemData, "etime") / 1000;
				data.icon = ParseString(itemData , "icon");
				data.contents = ParseString(itemData , "contents");
				// All branching below uses the derived type; originalType is kept for the warnings
				// the helpers log.
				data.originalType = ParseInt(itemData , "type");
                data.type = CSDatabase.OriginalTypeToType(data.originalType);  //遊戲的類型

                // targetItem keeps the raw "note" text for every type, and ParseOneTargetItem
                // later uses it as the item id of each tier target.
                data.targetItem = ParseString(itemData, "note");
                // For type 25, "note" is a list of numbers: note [3, 7] yields Labelnote {3, 7},
                // with note forced to 0.
                if (data.type == 25)
                {
                    ArrayList LabelList = new ArrayList();
                    LabelList = itemData["note"] as ArrayList;
                    data.Labelnote = new List<int>();
                    for (int i = 0; i < LabelList.Count; i++)
                    {
                        data.Labelnote.Add(int.Parse(LabelList[i].ToString()));
                    }
                    data.note = 0;
                }
                else
                {
                    // Other types keep note as a single integer and leave Labelnote null, so
                    // readers must check Labelnote for null first.
                    data.note = ParseInt(itemData, "note");
                    data.Labelnote = null;
                }

				// The activity is listed before its rewards are read, so an entry without "reward"
				// is still delivered, only with no tiers added here.
				datas.Add(data);

				if (!itemData.ContainsKey("reward"))
					continue;

				object rewardObject = itemData["reward"];

                // Type 10 puts a whole list of {id, amount} tables into one tier, e.g.
                // [{id:"a",amount:5},{id:"b",amount:2}] gives one tier that holds two rewards.
                if (data.type == 10)
                {
                    ArrayList rewardArrayList = rewardObject as ArrayList;
                    if (rewardArrayList != null && rewardArrayList.Count > 0)
                    {
                        CSActivityReward reward1 = new CSActivityReward();
                        data.reward.Add(reward1);

                        foreach (Hashtable ht in rewardArrayList)
                        {
                            reward1.m_Reward.Add(NewReward(ht["id"], ht["amount"]));
                        }
                    }
                        
                }
                else if (data.type == 11)
                {
                    // Type 11 needs "rule", which becomes the id of its single tier; the reward is
                    // a table that maps item id to amount.
                    if (itemData.ContainsKey("rule"))
                    {
                        CSActivityReward reward1 = new CSActivityReward();
                        reward1.m_ID = itemData["rule"].ToString();
                        data.reward.Add(reward1);

                        Hashtable rewardHashTable = rewardObject as Hashtable;
                        if (rewardHashTable != null && rewardHashTable.Count > 0)
                        {
                            foreach (DictionaryEntry val in rewardHashTable)
                            {
                                reward1.m_Reward.Add(NewReward(val.Key, val.Value));
                            }
                        }
                        else
                        {
                            // An empty or non-table reward removes the tier just added, leaving
                            // the activity with no rewards.
                            data.reward.Clear();
                        }
                        
                    }
                }
                else if (data.type == 12)
                {
                    ParseAcc(itemData, data, rewardObject as ArrayList);
                }
                // 活動 補給列表 列表
                if (data.type == 13)
                {
                    Hashtable rewardTable = rewardObject as Hashtable;
                    if (rewardTable != null && rewardTable.Count > 0)
                    {
                        CSActivityReward reward1 = new CSActivityReward();
                        data.reward.Add(reward1);

                        foreach (DictionaryEntry val in rewardTable)
                        {
                            reward1.m_Reward.Add(NewReward(val.Key, val.Value));
                        }
                    }
                }
                // 活動 需求道具 累積
                else if (data.type == 14)
                {
                    // Type 14: each rule entry is a list whose first element becomes a tier id,
                    // indexed by its position.
                    if (itemData.ContainsKey("rule"))
                    {
                        int count = 0;
                        ArrayList ruleList = itemData["rule"] as ArrayList;
                        foreach (ArrayList ruleArray in ruleList)
                        {
                            CSActivityReward reward = new CSActivityReward();
                            reward.m_ID = ruleArray[0].ToString();
                            reward.m_Index = count;
                            data.reward.Add(reward);
                            count++;
                        }
                        ArrayList rewardTable = rewardObject as ArrayList;
                        if (rewardTable != null && rewardTable.Count > 0)
                        {
                            count = 0;
                            // Reward tables pair with tiers by position, and tables beyond the
                            // rule count are skipped: rule [["r1"],["r2"]] with three reward
                            // tables fills two tiers and ignores the third.
                            foreach (Hashtable val in rewardTable)
                            {
                                if (count < data.reward.Count)
                                {
                                    foreach (DictionaryEntry ht in val)
                                    {
                                        data.reward[count].m_Reward.Add(NewReward(ht.Key, ht.Value));
                                    }
                                }
                                count++;
                            }
                        }
                        else
                        {
                            // A missing or empty reward list discards every tier built from the
                            // rule.
                            data.reward.Clear();
                        }
                    }
                }
                // 勝負活動
                else if (data.type == 500)
                {
                    ParseOneTargetItem(itemData, data, rewardObject as ArrayList);
                }
                // 活動 聊天室積分活動
                else if (data.type == 400)
                {
                    ParseOneTargetItem(itemData, data, rewardObject as ArrayList);
                }
                // 活動 累積登入回數
                else if (data.type == 600)
                {
                    ParseAcc(itemData, data, rewardObject as ArrayList);
                }
                // 通報指定的項目
                else if (data.type == 1000)
                {
                    ParseTargetItem(itemData, data, rewardObject as ArrayList);
                }
                // 成就指定的項目 累積
                else if (data.type == 900)
                {
                    ParseTargetItem(itemData, data, rewardObject as ArrayList);
                }

            }
		}
		else
		{
			// A missing "list" is only logged; listeners still get the code, with an empty list.
			Debug.LogWarning("packet key: " + key + " is not exist!");
		}
		
		if (onRespond != null)
			onRespond(response, datas);
	}
    // 累積性
    private void ParseAcc(Hashtable itemData, ActivityData data, ArrayList rewardArrayList)
    {
        // Without rewards nothing is added, not even the tiers named in "rule", so the activity
        // keeps an empty reward list.
        if (rewardArrayList == null || rewardArrayList.Count == 0)
        {
            return;
        }
        // Each rule value becomes a tier id in order, and rewards then pair by position. Example:
        // rule ["100","200"] with rewards [{a:1},{b:2},{c:3}] gives tier 0 a×1 and tier 1 b×2, and
        // the third table is skipped by the bound check.
        if (itemData.ContainsKey("rule"))
        {
            int index = 0;
            ArrayList rule = itemData["rule"] as ArrayList;
            foreach (object o in rule)
            {
                CSActivityReward reward = new CSActivityReward();
                reward.m_ID = o.ToString();
                reward.m_Index = index;
                data.reward.Add(reward);
                index++;
            }
            index = 0;

            foreach (Hashtable rewardItem in rewardArrayList)
            {
                if (index < data.reward.Count)
                {
                    foreach (DictionaryEntry val in rewardItem)
                    {
                        data.reward[index].m_Reward.Add(NewReward(val.Key, val.Value));
                    }
                }
                
                    
                index++;
            }
        }
    }
    // 單一目標道具 通常在擇時型別 例如勝負的賽事類型
    private void ParseOneTargetItem(Hashtable itemData, ActivityData data, ArrayList rewardArrayList)
    {
        // Serves types 400 and 500: a single target item, the activity's "note", with a different
        // required amount for each tier.
        if (itemData == null)
        {
            return;
        }
        if (rewardArrayList == null || rewardArrayList.Count == 0)
        {
            return;
        }
       

        if (itemData.ContainsKey("rule"))
        {
            ArrayList rule = itemData["rule"] as ArrayList;

            // The rule and reward lists must be the same length, or nothing is added. That
            // equality also keeps data.reward[index] in range in the loop below.
            if (rewardArrayList.Count != rule.Count)
            {
                Debug.LogWarning("活動 type:" + data.originalType + " rule 和 reward 長度不符");
                return;
            }
                
            int index = 0;
            foreach (object o in rule)
            {
                CSActivityReward reward = new CSActivityReward();
                reward.m_Index = index;
                data.reward.Add(reward);
                // Each rule value is an amount of data.targetItem: with note "A" and rule [10,
                // 20], tier 0 targets A×10 and tier 1 targets A×20.
                reward.m_TargetItem.Add(NewReward(data.targetItem, o.ToString()));
                index++;
            }

            index = 0;
            foreach (Hashtable rewardItem in rewardArrayList)
            {
                foreach (DictionaryEntry val in rewardItem)
                {
                    data.reward[index].m_Reward.Add(NewReward(val.Key, val.Value));
                }
                index++;
            }
        }
    }

    // 目標道具
    private void ParseTargetItem(Hashtable itemData, ActivityData data, ArrayList rewardArrayList)
    {
        // Serves types 900 and 1000. Here "note", not "rule", holds the tier list, and each entry
        // is a table of item id to required amount.
        if (itemData == null)
        {
            return;
        }
        if (rewardArrayList == null || rewardArrayList.Count == 0)
        {
            return;
        }


        if (itemData.ContainsKey("note"))
        {
            ArrayList rule = itemData["note"] as ArrayList;

            // Equal lengths keep the positional reward loop below inside data.reward; on a
            // mismatch no tier is added.
            if (rewardArrayList.Count != rule.Count)
            {
                Debug.LogWarning("活動 type:" + data.originalType + " rule 和 reward 長度不符");
                return;
            }

            int index = 0;
            foreach (Hashtable targetItem in rule)
            {
                CSActivityReward reward = new CSActivityReward();
                reward.m_Index = index;
                data.reward.Add(reward);
                // Every id-to-amount pair in a note table becomes a target of that tier, so one
                // tier can require several items.
                foreach (DictionaryEntry val in targetItem)
                {
                    reward.m_TargetItem.Add(NewReward(val.Key, val.Value));
                }
                
                index++;
            }

            index = 0;
            foreach (Hashtable rewardItem in rewardArrayList)
            {
                foreach (DictionaryEntry val in rewardItem)
                {
                    data.reward[index].m_Reward.Add(NewReward(val.Key, val.Value));
                }
                index++;
            }
        }
    }

    /// <summary>
    /// Both values are converted with ToString; the amount must be an integer string or int.Parse
    /// throws, and the last two NewRewardInfo arguments are always string.Empty and 0.
    /// </summary>
    private CSDatabase.RewardInfo NewReward(object ID, object Amount )
    {
        return CSDatabase.NewRewardInfo(ID.ToString(), int.Parse(Amount.ToString()),string.Empty,0);
    }
}
