/*
 * Builds one EliteData from a reply and passes it, with the result code, to onRespond subscribers.
 * The reply holds either a "rival" table or, when that key is absent, a summary of level, exp, ap,
 * coins and rewards. The rival branch fills an EliteOpponent with base stats, attributes, two
 * skill slots and a passive skill. Its equipment and logistics go into fixed slots by the type
 * CSDatabase reports for each id. For null input, ParseEquip, ParseLogistic and ParseSkill each
 * return a placeholder with id "0". ParseEquip also adds every raw equipment table to the
 * opponent's equip list.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using CSRespondData;

public class GetEliteBattleRivalS2C : CSCommunication.Receiver
{
	public static event Action<int, EliteData> onRespond;
	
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
		
		// The code is not checked, so the body is parsed the same way whatever its value.
		int response = int.Parse(param[key].ToString());
		
		EliteData data = new EliteData();

		// rival
		key = "rival";
		if (param.ContainsKey(key))
		{
			Hashtable rival = param[key] as Hashtable;
			
			EliteOpponent op = new EliteOpponent();

            // Each of these rival keys is required: a missing key leaves ToString nothing to call
            // on, and a non-numeric value makes int.Parse throw.
            op.sid = rival["sid"].ToString();
            op.rid = rival["rid"].ToString();
            op.auid = rival["auid"].ToString();
			op.lv = int.Parse(rival["lv"].ToString());
			op.flag = int.Parse(rival["flag"].ToString());
			op.hp = int.Parse(rival["hp"].ToString());
            op.anger = int.Parse(rival["anger"].ToString());
			op.name = rival["name"].ToString();
			
			foreach(DictionaryEntry itemProperty in (Hashtable)rival["prop"])
			{
				// Every "prop" entry becomes an integer attribute, keyed by the string form of its
				// key.
				op.attribute.Add(itemProperty.Key.ToString(), int.Parse(itemProperty.Value.ToString()));
			}

			ArrayList equips = rival["equip"] as ArrayList;
			
			foreach(Hashtable equip in equips)
			{
                // Passing op.equip lets ParseEquip append the raw table, so op.equip holds every
                // equipment entry, even those whose type fits no slot below.
                EliteEquip equipData = ParseEquip(equip, op.equip);

                CSDatabase.InventoryType typequip = CSDatabase.instance.GetInventoryTypeById(equipData.id);

                // Only these six inventory types get a slot; when two pieces share a type, the
                // later one overwrites the earlier.
                if (typequip == CSDatabase.InventoryType.Hair)
                    op.equipHair = equipData;
                else if (typequip == CSDatabase.InventoryType.Bikini)
                    op.equipBikini = equipData;
                else if (typequip == CSDatabase.InventoryType.Gloves)
                    op.equipGloves = equipData;
                else if (typequip == CSDatabase.InventoryType.Waist)
                    op.equipWaist = equipData;
                else if (typequip == CSDatabase.InventoryType.Shoes)
                    op.equipShoes = equipData;
                else if (typequip == CSDatabase.InventoryType.Accessory)
                    op.equipAccessory = equipData;
			}

            if (rival.ContainsKey("logistics"))
            {
                ArrayList logistics = rival["logistics"] as ArrayList;

                foreach (Hashtable logistic in logistics)
                {
                    EliteLogistic logisticData = ParseLogistic(logistic);

                    // Logistics follow the same overwrite rule, but entries of an unlisted type
                    // are not kept anywhere.
                    CSDatabase.LogisticsType typelogis = CSDatabase.instance.GetLogisticsTypeById(logisticData.id);
                    if (typelogis == CSDatabase.LogisticsType.ProtectionStaff)
                        op.logisticProtectionStaff = logisticData;
                    else if (typelogis == CSDatabase.LogisticsType.Trainer)
                        op.logisticTrainer = logisticData;
                    else if (typelogis == CSDatabase.LogisticsType.Cheerleading)
                        op.logisticCheerleading = logisticData;
                    else if (typelogis == CSDatabase.LogisticsType.Mouthguard)
                        op.logisticMouthguard = logisticData;
                    else if (typelogis == CSDatabase.LogisticsType.FoldingStool)
                        op.logisticFoldingStool = logisticData;
                }
            }

            if (rival.ContainsKey("skill"))
            {
                ArrayList skills = rival["skill"] as ArrayList;

                // Only the first two skills are used, and a missing one becomes the placeholder
                // from ParseSkill(null), so skill1 and skill2 are never null after this block.
                if (skills.Count > 0)
                {
                    op.skill1 = ParseSkill((Hashtable)skills[0]);
                }
                else
                {
                    op.skill1 = ParseSkill(null);
                }
                if (skills.Count > 1)
                {
                    op.skill2 = ParseSkill((Hashtable)skills[1]);
                }
                else
                {
                    op.skill2 = ParseSkill(null);
                }
            }
            else
            {
                op.skill1 = ParseSkill(null);
                op.skill2 = ParseSkill(null);
            }


            // A missing passive skill is stored as an empty string, not null.
            if (rival.ContainsKey("passive_skill"))
            {
                op.passive_skill = rival["passive_skill"].ToString();
            }
            else
            {
                op.passive_skill = string.Empty;
            }

			data.rival = op;
		}
		else
		{
			// lv
			key = "lv";
			// The summary branch: each field except coin logs a warning when missing and keeps the
			// default that EliteData gives it.
			if (param.ContainsKey(key))
			{
				data.lv = int.Parse(param[key].ToString());
			}
			else
			{
				Debug.LogWarning("packet key: " + key + " is not exist!");
			}          

            // exp
			key = "exp";
			if (param.ContainsKey(key))
			{
				data.exp = int.Parse(param[key].ToString());
			}
			else
			{
				Debug.LogWarning("packet key: " + key + " is not exist!");
			}
			
			// ap
			key = "ap";
			if (param.ContainsKey(key))
			{
				data.ap = int.Parse(param[key].ToString());
			}
			else
			{
				Debug.LogWarning("packet key: " + key + " is not exist!");
			}
			
			// ap_time
			key = "ap_time";
			if (param.ContainsKey(key))
			{
				// Integer division by 1000 truncates, e.g. 1234567 becomes 1234.
				data.ap_time = long.Parse(param[key].ToString()) / 1000;
			}
			else
			{
				Debug.LogWarning("packet key: " + key + " is not exist!");
			}

            // coin
            key = "coin";
            if (param.ContainsKey(key))
            {
                // Coin amounts go by position: index 0 is gcoin, 1 vcoin, 2 pcoin and 3 ecoin, so
                // the list needs at least four entries. A missing key is skipped without a
                // warning.
                ArrayList list = param[key] as ArrayList;
                data.gcoin = int.Parse(list[0].ToString());
                data.vcoin = int.Parse(list[1].ToString());
                data.pcoin = int.Parse(list[2].ToString());
                data.ecoin = int.Parse(list[3].ToString());
            }

			// give_exp
			key = "give_exp";
			if (param.ContainsKey(key))
			{
				data.give_exp = int.Parse(param[key].ToString());
			}
			else
			{
				Debug.LogWarning("packet key: " + key + " is not exist!");
			}
			
			// give_ap
			key = "give_ap";
			if (param.ContainsKey(key))
			{
				data.give_ap = int.Parse(param[key].ToString());
			}
			else
			{
				Debug.LogWarning("packet key: " + key + " is not exist!");
			}
			
			// reward
			key = "reward";
			if (param.ContainsKey(key))
			{
				// Each reward is an [id, amount] list, added in order.
				foreach(object obj in (ArrayList)param[key])
				{
					ArrayList reward = (ArrayList)obj;
					
					Reward rewardData = new Reward();
					rewardData.id = reward[0].ToString();
					rewardData.amount = int.Parse(reward[1].ToString());
					
					data.reward.Add(rewardData);
				}
			}
			else
			{
				Debug.LogWarning("packet key: " + key + " is not exist!");
			}

			// change_reward
			key = "change_reward";
			// Runs after "reward" because it rewrites entries already in data.reward.
			if (param.ContainsKey(key))
			{
				foreach(Hashtable change in (ArrayList)param[key])
				{
					// The first reward whose id and amount both match the change's original pair
					// is replaced, and the original is kept in original_id and original_amount;
					// break stops at one match. Example: rewards ("a",5),("a",5) and two changes
					// of a×5 to b×1 turn both into b×1, one reward per change.
					for(int i = 0; i < data.reward.Count; i++)
					{
						if(change["original_id"].ToString() == data.reward[i].id && int.Parse(change["original_amount"].ToString()) == data.reward[i].amount)
						{
							data.reward[i].id = change["id"].ToString();
							data.reward[i].amount = int.Parse(change["amount"].ToString());
							data.reward[i].original_id = change["original_id"].ToString();
							data.reward[i].original_amount = int.Parse(change["original_amount"].ToString());
							break;
						}
					}
				}
			}
			else
			{
				Debug.LogWarning("packet key: " + key + " is not exist!");
			}
		}
		
		if (onRespond != null)
			onRespond(response, data);
	}
	
    /// <summary>
    /// For non-null input, id, lv and quality are required; slot, prop, buff and buff_item are
    /// optional.
    /// </summary>
    private EliteEquip ParseEquip(Hashtable ht, List<Hashtable> equip)
	{
		EliteEquip itemData = new EliteEquip();
		
		if (ht != null)
		{
			itemData.id = ht["id"].ToString();
			itemData.lv = int.Parse(ht["lv"].ToString());
            itemData.quality = int.Parse(ht["quality"].ToString());
			
			if (ht.ContainsKey("slot"))
			{
				foreach(object obj in (ArrayList)ht["slot"])
				{
					itemData.slot.Add(obj.ToString());
				}
			}
			
			if (ht.ContainsKey("prop"))
			{
				foreach(DictionaryEntry dic in (Hashtable)ht["prop"])
				{
					// Here prop values are floats, unlike the integer attributes of the rival.
					itemData.prop.Add(dic.Key.ToString(), float.Parse(dic.Value.ToString()));
				}
			}

            string buffKey = "buff";
            // The buff value must be non-empty in string form and is then cast to a Hashtable that
            // maps a numeric code to a float.
            if (ht.ContainsKey(buffKey) && !string.IsNullOrEmpty(ht[buffKey].ToString()))
            {
                foreach(DictionaryEntry element in (Hashtable)ht[buffKey])
                {
                    int type = -1;
                    // A key that is not an integer leaves type at 0, the value TryParse gives on
                    // failure, which matches no case below and is ignored. A literal -1 is skipped
                    // by the check.
                    int.TryParse(element.Key.ToString(), out type);

                    if (type == -1)
                        continue;

                    // Codes 1–8, 11–13 and 21–24 each set one buffProperty field, e.g. {"3":
                    // "1.5"} sets Upper to 1.5. Any other code is ignored, and a value that fails
                    // to parse sets the field to 0.
                    switch (type)
                    {
                        case 1:
                            float.TryParse(element.Value.ToString(), out itemData.buffProperty.Jab);
                            break;
                        case 2:
                            float.TryParse(element.Value.ToString(), out itemData.buffProperty.Hook);
                            break;
                        case 3:
                            float.TryParse(element.Value.ToString(), out itemData.buffProperty.Upper);
                            break;
                        case 4:
                            float.TryParse(element.Value.ToString(), out itemData.buffProperty.Spirit);
                            break;
                        case 5:
                            float.TryParse(element.Value.ToString(), out itemData.buffProperty.Vigor);
                            break;
                        case 6:
                            float.TryParse(element.Value.ToString(), out itemData.buffProperty.Defense_Jab);
                            break;
                        case 7:
                            float.TryParse(element.Value.ToString(), out itemData.buffProperty.Defense_Hook);
                            break;
                        case 8:
                            float.TryParse(element.Value.ToString(), out itemData.buffProperty.Defense_Upper);
                            break;
                        case 11:
                            float.TryParse(element.Value.ToString(), out itemData.buffProperty.Speed_Jab);
                            break;
                        case 12:
                            float.TryParse(element.Value.ToString(), out itemData.buffProperty.Speed_Hook);
                            break;
                        case 13:
                            float.TryParse(element.Value.ToString(), out itemData.buffProperty.Speed_Upper);
                            break;
                        case 21:
                            float.TryParse(element.Value.ToString(), out itemData.buffProperty.CritLV);
                            break;
                        case 22:
                            float.TryParse(element.Value.ToString(), out itemData.buffProperty.BloodReply);
                            break;
                        case 23:
                            float.TryParse(element.Value.ToString(), out itemData.buffProperty.CritDamage);
                            break;
                        case 24:
                            float.TryParse(element.Value.ToString(), out itemData.buffProperty.BloodAddition);
                            break;
                    }
                }
            }
            
            string buffItemKey = "buff_item";
            if (ht.ContainsKey(buffItemKey) && !string.IsNullOrEmpty(ht[buffItemKey].ToString()))
            {
                foreach (object obj in (ArrayList)ht[buffItemKey])
                {
                    itemData.buffSlot.Add(obj.ToString());
                }
            }

            // Only non-null tables reach the caller's list.
            equip.Add(ht);
		}
		else
		{
			// Null input gives a placeholder with id "0", level 0 and quality 0.
			itemData.id = "0";
			itemData.lv = 0;
            itemData.quality = 0;
		}
		
		return itemData;
	}

    /// <summary>
    /// Works like ParseEquip but has no buff handling and does not record the raw table.
    /// </summary>
    private EliteLogistic ParseLogistic(Hashtable ht)
    {
        EliteLogistic itemData = new EliteLogistic();

        if (ht != null)
        {
            itemData.id = ht["id"].ToString();
            itemData.lv = int.Parse(ht["lv"].ToString());
            itemData.quality = int.Parse(ht["quality"].ToString());

            if (ht.ContainsKey("slot"))
            {
                foreach (object obj in (ArrayList)ht["slot"])
                {
                    itemData.slot.Add(obj.ToString());
                }
            }

            if (ht.ContainsKey("prop"))
            {
                foreach (DictionaryEntry dic in (Hashtable)ht["prop"])
                {
                    itemData.prop.Add(dic.Key.ToString(), float.Parse(dic.Value.ToString()));
                }
            }
        }
        else
        {
            itemData.id = "0";
            itemData.lv = 0;
            itemData.quality = 0;
        }

        return itemData;
    }

    /// <summary>
    /// Reads the skill id and its optional strengthen_prop values as integers.
    /// </summary>
    private EliteSkill ParseSkill(Hashtable ht)
    {
        EliteSkill itemData = new EliteSkill();
        if (ht != null)
        {
            itemData.id = ht["id"].ToString();
            if (ht.ContainsKey("strengthen_prop"))
            {
                foreach (object obj in (ArrayList)ht["strengthen_prop"])
                {
                    itemData.strengthen_prop.Add(int.Parse(obj.ToString()));
                }
            }
        }
        else
        {
            // The placeholder has id "0" and four zero strengthen values, while a real skill
            // without "strengthen_prop" gets no values, so the list length differs between the two
            // cases.
            itemData.id = "0";
            for (int i = 0 ; i < 4 ; i ++ )
            {
                itemData.strengthen_prop.Add(0);
            }
        }
        return itemData;
    }
}
