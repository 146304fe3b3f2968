/*
 * Decodes a PvP opponent reply into PvpOpponent objects and passes them with the result code to
 * onRespond subscribers. Parse walks each opponent as a positional array, fills fixed fields, and
 * calls ParseEquip, ParsePvpLogistic and ParseSkill for nested tables. Every equipment, logistic
 * and skill field starts as an id "0" placeholder, so subscribers get no null slot even when the
 * packet leaves one empty. Positions 17 and later are read only when the array is long enough, so
 * shorter rows still parse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GetPvPOpponentS2C : CSCommunication.Receiver
{
    /// <summary>
    /// Receives -1 and null when "res" is missing; otherwise it gets the parsed code and a list
    /// that is empty when "list" is absent.
    /// </summary>
    public static event Action<int, List<CSRespondData.PvpOpponent>> onRespond;
    public override void Parse(Hashtable param)
    {
        string key = "res";
        if (!param.ContainsKey(key))
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
            if (onRespond != null)
            {
                onRespond(-1, null);
            }
            return;
        }
        int res = int.Parse(param[key].ToString());
        List<CSRespondData.PvpOpponent> opponentList = new List<CSRespondData.PvpOpponent>();
        key = "list";
        if (param.ContainsKey(key))
        {
            var opponentListData = param[key] as ArrayList;
            // Each opponent is an ArrayList read by position: 0 to 7 are scalars, 8 is an
            // attribute table, 9 to 14 are equipment, 15 and 16 are skills, and the optional
            // fields start at 17.
            foreach (ArrayList opponentData in opponentListData)
            {
                CSRespondData.PvpOpponent _opponent = new CSRespondData.PvpOpponent();

                // Numeric positions must hold integer text; auid and playername are kept as
                // strings.
                _opponent.rank = int.Parse(opponentData[0].ToString());
                _opponent.npc = int.Parse(opponentData[1].ToString());
                _opponent.win = int.Parse(opponentData[2].ToString());
                _opponent.lose = int.Parse(opponentData[3].ToString());
                _opponent.auid = opponentData[4].ToString();
                _opponent.playername = opponentData[5].ToString();
                _opponent.roleId = int.Parse(opponentData[6].ToString());
                _opponent.roleLv = int.Parse(opponentData[7].ToString());

                // Attribute values must parse as integers, and their keys are stored as strings.
                foreach (DictionaryEntry attribute in (Hashtable)opponentData[8])
                {
                    _opponent.attribute.Add(attribute.Key.ToString(), int.Parse(attribute.Value.ToString()));
                }

                //穿里的装备
                _opponent.equipHair = ParseEquip(null, null);
                _opponent.equipBikini = ParseEquip(null, null);
                _opponent.equipGloves = ParseEquip(null, null);
                _opponent.equipWaist = ParseEquip(null, null);
                _opponent.equipShoes = ParseEquip(null, null);
                _opponent.equipAccessory = ParseEquip(null, null);
                // Positions 9 to 14 hold six equipment entries, but the slot each fills comes from
                // the inventory type of its id, not from its position, and the placeholders set
                // above stay for any type that never appears. If two entries share a type, the
                // later position wins, and an entry of any other type is parsed but left out of
                // the named slots.
                for (int i = 9; i <= 14; i++)
                {
                    CSRespondData.PvpEquip _equip = null;
                    // An empty slot arrives as an empty string, while a table's ToString yields
                    // its type name, so only tables reach ParseEquip.
                    if (opponentData[i].ToString() != string.Empty)
                    {
                        // Passing _opponent.equip makes ParseEquip append the raw table there, so
                        // that list holds each real item in packet order.
                        _equip = ParseEquip((Hashtable)opponentData[i], _opponent.equip);
                        CSDatabase.InventoryType type = CSDatabase.instance.GetInventoryTypeById(_equip.id);
                        if (type == CSDatabase.InventoryType.Hair)
                        {
                            _opponent.equipHair = _equip;
                        }
                        else if (type == CSDatabase.InventoryType.Bikini)
                        {
                            _opponent.equipBikini = _equip;
                        }
                        else if (type == CSDatabase.InventoryType.Gloves)
                        {
                            _opponent.equipGloves = _equip;
                        }
                        else if (type == CSDatabase.InventoryType.Waist)
                        {
                            _opponent.equipWaist = _equip;
                        }
                        else if (type == CSDatabase.InventoryType.Shoes)
                        {
                            _opponent.equipShoes = _equip;
                        }
                        else if (type == CSDatabase.InventoryType.Accessory)
                        {
                            _opponent.equipAccessory = _equip;
                        }
                    }
                }

                // An empty-string skill entry becomes a placeholder with id "0" and four zero
                // strengthening values.
                if (opponentData[15].ToString() != string.Empty)
                {
                    _opponent.skill1 = ParseSkill((Hashtable)opponentData[15]);
                }
                else
                {
                    _opponent.skill1 = ParseSkill(null);
                }
                if (opponentData[16].ToString() != string.Empty)
                {
                    _opponent.skill2 = ParseSkill((Hashtable)opponentData[16]);
                }
                else
                {
                    _opponent.skill2 = ParseSkill(null);
                }

                // ai_type at position 17 is optional, and a row of 17 elements or fewer leaves it
                // unset.
                if (opponentData.Count > 17)
                {
                    _opponent.ai_type = opponentData[17].ToString();
                }

                //小站成员
                _opponent.logisticTrainer = ParsePvpLogistic(null);
                _opponent.logisticProtectionStaff = ParsePvpLogistic(null);
                _opponent.logisticCheerleading = ParsePvpLogistic(null);
                _opponent.logisticMouthguard = ParsePvpLogistic(null);
                _opponent.logisticFoldingStool = ParsePvpLogistic(null);
                // The five logistic entries at 18 to 22 are read only when the row has at least 23
                // elements; otherwise the placeholders set above remain.
                if (opponentData.Count > 22)//增加小站成员后版本兼容
                {
                    // As with equipment, each entry is routed by the logistics type looked up from
                    // its id rather than by position, and an empty-string entry is skipped.
                    for (int i = 18; i <= 22; i++)
                    {
                        CSRespondData.PvpLogistic _logistic = null;
                        if (opponentData[i].ToString() != string.Empty)
                        {
                            _logistic = ParsePvpLogistic((Hashtable)opponentData[i]);
                            // A logistic whose type matches none of the five checks is parsed and
                            // then dropped.
                            CSDatabase.LogisticsType type = CSDatabase.instance.GetLogisticsTypeById(_logistic.id);
                            if (type == CSDatabase.LogisticsType.Trainer)
                            {
                                _opponent.logisticTrainer = _logistic;
                            }
                            if (type == CSDatabase.LogisticsType.ProtectionStaff)
                            {
                                _opponent.logisticProtectionStaff = _logistic;
                            }
                            if (type == CSDatabase.LogisticsType.Cheerleading)
                            {
                                _opponent.logisticCheerleading = _logistic;
                            }
                            if (type == CSDatabase.LogisticsType.Mouthguard)
                            {
                                _opponent.logisticMouthguard = _logistic;
                            }
                            if (type == CSDatabase.LogisticsType.FoldingStool)
                            {
                                _opponent.logisticFoldingStool = _logistic;
                            }
                        }
                    }
                }
                // passive_skill at position 23 needs a row of at least 24 elements.
                if (opponentData.Count > 23)
                {
                    _opponent.passive_skill = opponentData[23].ToString();
                }

                opponentList.Add(_opponent);
            }
        }
        else
        {
            Debug.LogWarning("packet key: " + key + " is not exist!");
        }
        if (onRespond != null)
        {
            onRespond(res, opponentList);
        }
    }

    /// <summary>
    /// Builds one PvpEquip from an item table, or a placeholder with id "0", level 0 and quality 0
    /// when ht is null. Only a non-null ht is appended to equip, so callers that create
    /// placeholders can pass null for the list. id, lv and quality are read without checks and must
    /// be present, while slot, prop, buff and buff_item are optional.
    /// </summary>
    private CSRespondData.PvpEquip ParseEquip(Hashtable ht, List<Hashtable> equip)
    {
        CSRespondData.PvpEquip _equip = new CSRespondData.PvpEquip();
        if (ht != null)
        {
            _equip.id = ht["id"].ToString();
            _equip.lv = int.Parse(ht["lv"].ToString());
            _equip.quality = int.Parse(ht["quality"].ToString());
            if (ht.ContainsKey("slot"))
            {
                foreach (object the in (ArrayList)ht["slot"])
                {
                    _equip.slot.Add(the.ToString());
                }
            }
            if (ht.ContainsKey("prop"))
            {
                foreach (DictionaryEntry attribute in (Hashtable)ht["prop"])
                {
                    // prop values must parse as floats.
                    _equip.prop.Add(attribute.Key.ToString(), float.Parse(attribute.Value.ToString()));
                }
            }
            string _keyBuff = "buff";
            // The buff section is skipped when it is absent or sent as an empty string; otherwise
            // it must be a table keyed by numeric buff codes.
            if (ht.ContainsKey(_keyBuff) && !string.IsNullOrEmpty(ht[_keyBuff].ToString()))
            {
                int _buffKey = -1;
                foreach (DictionaryEntry _buffAttribute in (Hashtable)ht[_keyBuff])
                {
                    _buffKey = -1;
                    // Codes 1 to 5 set Jab, Hook, Upper, Spirit and Vigor, 6 to 8 the Defense_
                    // fields, 11 to 13 the Speed_ fields, and 21 to 24 CritLV, BloodReply,
                    // CritDamage and BloodAddition. A key that fails to parse yields 0 and, like
                    // any other unlisted code, changes nothing.
                    int.TryParse(_buffAttribute.Key.ToString(), out _buffKey);
                    if (_buffKey == -1)
                    {
                        continue;
                    }
                    switch (_buffKey)
                    {
                        case 1:
                            // float.TryParse writes 0 into the field when the value does not
                            // parse, so a bad value clears the field rather than keeping an
                            // earlier value.
                            float.TryParse(_buffAttribute.Value.ToString(), out _equip.buffProperty.Jab);
                            break;
                        case 2:
                            float.TryParse(_buffAttribute.Value.ToString(), out _equip.buffProperty.Hook);
                            break;
                        case 3:
                            float.TryParse(_buffAttribute.Value.ToString(), out _equip.buffProperty.Upper);
                            break;
                        case 4:
                            float.TryParse(_buffAttribute.Value.ToString(), out _equip.buffProperty.Spirit);
                            break;
                        case 5:
                            float.TryParse(_buffAttribute.Value.ToString(), out _equip.buffProperty.Vigor);
                            break;
                        case 6:
                            float.TryParse(_buffAttribute.Value.ToString(), out _equip.buffProperty.Defense_Jab);
                            break;
                        case 7:
                            float.TryParse(_buffAttribute.Value.ToString(), out _equip.buffProperty.Defense_Hook);
                            break;
                        case 8:
                            float.TryParse(_buffAttribute.Value.ToString(), out _equip.buffProperty.Defense_Upper);
                            break;
                        case 11:
                            float.TryParse(_buffAttribute.Value.ToString(), out _equip.buffProperty.Speed_Jab);
                            break;
                        case 12:
                            float.TryParse(_buffAttribute.Value.ToString(), out _equip.buffProperty.Speed_Hook);
                            break;
                        case 13:
                            float.TryParse(_buffAttribute.Value.ToString(), out _equip.buffProperty.Speed_Upper);
                            break;
                        case 21:
                            float.TryParse(_buffAttribute.Value.ToString(), out _equip.buffProperty.CritLV);
                            break;
                        case 22:
                            float.TryParse(_buffAttribute.Value.ToString(), out _equip.buffProperty.BloodReply);
                            break;
                        case 23:
                            float.TryParse(_buffAttribute.Value.ToString(), out _equip.buffProperty.CritDamage);
                            break;
                        case 24:
                            float.TryParse(_buffAttribute.Value.ToString(), out _equip.buffProperty.BloodAddition);
                            break;
                        default:
                            break;
                    }
                }
            }
            _keyBuff = "buff_item";
            // When buff_item is present and not an empty string, it is a list whose ids are stored
            // as strings in buffSlot.
            if (ht.ContainsKey(_keyBuff) && !string.IsNullOrEmpty(ht[_keyBuff].ToString()))
            {
                foreach (object _buffid in (ArrayList)ht[_keyBuff])
                {
                    _equip.buffSlot.Add(_buffid.ToString());
                }
            }
            // Recording the raw table here is what fills the opponent's equip list, and this line
            // runs only for real items.
            equip.Add(ht);
        }
        else
        {
            // These placeholder values are what callers see for an unequipped slot.
            _equip.id = "0";
            _equip.lv = 0;
            _equip.quality = 0;
        }
        return _equip;
    }
    /// <summary>
    /// Uses the same decoding as ParseEquip, with the same placeholder for null and the same buff
    /// code table, but produces a PvpLogistic and records no raw table anywhere.
    /// </summary>
    private CSRespondData.PvpLogistic ParsePvpLogistic(Hashtable ht)
    {
        CSRespondData.PvpLogistic _equip = new CSRespondData.PvpLogistic();
        if (ht != null)
        {
            _equip.id = ht["id"].ToString();
            _equip.lv = int.Parse(ht["lv"].ToString());
            _equip.quality = int.Parse(ht["quality"].ToString());
            if (ht.ContainsKey("slot"))
            {
                foreach (object the in (ArrayList)ht["slot"])
                {
                    _equip.slot.Add(the.ToString());
                }
            }
            if (ht.ContainsKey("prop"))
            {
                foreach (DictionaryEntry attribute in (Hashtable)ht["prop"])
                {
                    _equip.prop.Add(attribute.Key.ToString(), float.Parse(attribute.Value.ToString()));
                }
            }
            string _keyBuff = "buff";
            // Uses the same code-to-field mapping as ParseEquip, and keys that fail to parse or
            // are unlisted change nothing.
            if (ht.ContainsKey(_keyBuff) && !string.IsNullOrEmpty(ht[_keyBuff].ToString()))
            {
                int _buffKey = -1;
                foreach (DictionaryEntry _buffAttribute in (Hashtable)ht[_keyBuff])
                {
                    _buffKey = -1;
                    int.TryParse(_buffAttribute.Key.ToString(), out _buffKey);
                    if (_buffKey == -1)
                    {
                        continue;
                    }
                    switch (_buffKey)
                    {
                        case 1:
                            float.TryParse(_buffAttribute.Value.ToString(), out _equip.buffProperty.Jab);
                            break;
                        case 2:
                            float.TryParse(_buffAttribute.Value.ToString(), out _equip.buffProperty.Hook);
                            break;
                        case 3:
                            float.TryParse(_buffAttribute.Value.ToString(), out _equip.buffProperty.Upper);
                            break;
                        case 4:
                            float.TryParse(_buffAttribute.Value.ToString(), out _equip.buffProperty.Spirit);
                            break;
                        case 5:
                            float.TryParse(_buffAttribute.Value.ToString(), out _equip.buffProperty.Vigor);
                            break;
                        case 6:
                            float.TryParse(_buffAttribute.Value.ToString(), out _equip.buffProperty.Defense_Jab);
                            break;
                        case 7:
                            float.TryParse(_buffAttribute.Value.ToString(), out _equip.buffProperty.Defense_Hook);
                            break;
                        case 8:
                            float.TryParse(_buffAttribute.Value.ToString(), out _equip.buffProperty.Defense_Upper);
                            break;
                        case 11:
                            float.TryParse(_buffAttribute.Value.ToString(), out _equip.buffProperty.Speed_Jab);
                            break;
                        case 12:
                            float.TryParse(_buffAttribute.Value.ToString(), out _equip.buffProperty.Speed_Hook);
                            break;
                        case 13:
                            float.TryParse(_buffAttribute.Value.ToString(), out _equip.buffProperty.Speed_Upper);
                            break;
                        case 21:
                            float.TryParse(_buffAttribute.Value.ToString(), out _equip.buffProperty.CritLV);
                            break;
                        case 22:
                            float.TryParse(_buffAttribute.Value.ToString(), out _equip.buffProperty.BloodReply);
                            break;
                        case 23:
                            float.TryParse(_buffAttribute.Value.ToString(), out _equip.buffProperty.CritDamage);
                            break;
                        case 24:
                            float.TryParse(_buffAttribute.Value.ToString(), out _equip.buffProperty.BloodAddition);
                            break;
                        default:
                            break;
                    }
                }
            }
            _keyBuff = "buff_item";
            if (ht.ContainsKey(_keyBuff) && !string.IsNullOrEmpty(ht[_keyBuff].ToString()))
            {
                foreach (object _buffid in (ArrayList)ht[_keyBuff])
                {
                    _equip.buffSlot.Add(_buffid.ToString());
                }
            }
        }
        else
        {
            _equip.id = "0";
            _equip.lv = 0;
            _equip.quality = 0;
        }
        return _equip;
    }

    /// <summary>
    /// Builds a PvpSkill from a table with a required id and an optional strengthen_prop list of
    /// integers. A null table yields id "0" with exactly four zero strengthening entries, while a
    /// real table without that list adds none, so readers must not assume four entries.
    /// </summary>
    private CSRespondData.PvpSkill ParseSkill(Hashtable ht)
    {
        CSRespondData.PvpSkill _skill = new CSRespondData.PvpSkill();
        if (ht != null)
        {
            _skill.id = ht["id"].ToString();

            if (ht.ContainsKey("strengthen_prop"))//增加技能强化栏后版本兼容
            {
                foreach (object strengthen_prop in (ArrayList)ht["strengthen_prop"])
                {
                    _skill.strengthen_prop.Add(int.Parse(strengthen_prop.ToString()));
                }
            }
        }
        else
        {
            _skill.id = "0";
            for (int i = 0; i < 4; i++)
            {
                _skill.strengthen_prop.Add(0);
            }
        }
        return _skill;
    }
}
