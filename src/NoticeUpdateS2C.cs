/*
 * Applies one server push whose "cmd" value selects which part of a NoticeUpdate to fill:
 * equipment, items, coins, player values or role values. Only the branch matching cmd is read, so
 * the other fields keep their defaults, and an unknown or missing cmd yields an empty object.
 * onRespond is raised in every case. The static ParseEquip and ParseItem helpers turn single
 * tables into Equip and Item objects and are public, so other code can call them.
 */
using System.Collections;
using System;
using CSRespondData;

public class NoticeUpdateS2C : CSCommunication.Receiver
{
    /// <summary>
    /// Raised once per Parse call, whichever branch ran.
    /// </summary>
    public static event Action<NoticeUpdate> onRespond;

    public override void Parse(Hashtable param)
    {
        // Named list but holds a whole NoticeUpdate; each case adds to or sets only its own
        // fields.
        NoticeUpdate list = new NoticeUpdate();

        string key = "cmd";
        if (param.ContainsKey(key))
        {
            switch (param[key].ToString())
            {
                case "equip":
                    key = "list";
                    if (param.ContainsKey(key))
                    {
                        // A direct cast, unlike the as casts used elsewhere, so a value that is
                        // not an ArrayList raises InvalidCastException here.
                        ArrayList equipList = (ArrayList)param[key];
                        foreach (Hashtable ht in equipList)
                        {
                            list.equipList.Add(ParseEquip(ht));
                        }
                    }

                    break;
                case "item":
                    key = "list";
                    if (param.ContainsKey(key))
                    {
                        ArrayList itemList = (ArrayList)param[key];
                        foreach (Hashtable ht in itemList)
                        {
                            list.itemList.Add(ParseItem(ht));
                        }
                    }

                    break;
                case "coin":
                    // For cmd "coin" the values sit under the "coin" key rather than "list", and
                    // each element is parsed to an int and appended in order.
                    key = "coin";
                    if (param.ContainsKey(key))
                    {
                        ArrayList coinList = (ArrayList)param[key];
                        foreach (object coin in coinList)
                        {
                            list.coin.Add(int.Parse(coin.ToString()));
                        }
                    }
                    break;
                case "player":
                    key = "lv";
                    if (param.ContainsKey(key))
                        int.TryParse(param[key].ToString(), out list.player_lv);

                    key = "exp";
                    if (param.ContainsKey(key))
                        int.TryParse(param[key].ToString(), out list.player_exp);

                    key = "ap";
                    if (param.ContainsKey(key))
                        int.TryParse(param[key].ToString(), out list.player_ap);

                    key = "ap_time";
                    // Integer division by 1000, e.g. 90500 becomes 90; unlike the int fields this
                    // uses long.Parse.
                    if (param.ContainsKey(key))
                        list.player_ap_time = long.Parse(param[key].ToString()) / 1000;

                    break;
                case "role":
                    // The role case reads the same "lv" and "exp" keys but stores them in the role
                    // fields, so the same packet shape fills different targets depending on cmd.
                    key = "lv";
                    if (param.ContainsKey(key))
                        int.TryParse(param[key].ToString(), out list.role_lv);

                    key = "exp";
                    if (param.ContainsKey(key))
                        int.TryParse(param[key].ToString(), out list.role_exp);
                    break;
            }
        }

        if (onRespond != null)
            onRespond(list);
    }

    #region ParseFunc
    /// <summary>
    /// Reads id and amount from one item table; a missing key logs a warning and leaves that field
    /// at its default.
    /// </summary>
    public static Item ParseItem(Hashtable ht)
    {
        Item data = new Item();

        string key = "id";
        if (ht.ContainsKey(key))
            data.id = ht[key].ToString();
        else
            UnityEngine.Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "amount";
        if (ht.ContainsKey(key))
            data.amount = int.Parse(ht[key].ToString());
        else
            UnityEngine.Debug.LogWarning("packet key: " + key + " is not exist!");

        return data;
    }

    /// <summary>
    /// Builds an Equip from one table. id, lv and quality are scalars, slot is a list of ids, and
    /// prop maps names to floats. buff maps numeric property codes to float values, and buff_item
    /// is a list of ids. Missing required keys log warnings; buff and buff_item are optional and
    /// are skipped silently when absent or empty.
    /// </summary>
    public static Equip ParseEquip(Hashtable ht)
    {
        Equip data = new Equip();

        string key = "id";
        if (ht.ContainsKey(key))
            data.id = ht[key].ToString();
        else
            UnityEngine.Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "lv";
        if (ht.ContainsKey(key))
            data.lv = int.Parse(ht[key].ToString());
        else
            UnityEngine.Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "quality";
        if (ht.ContainsKey(key))
            data.quality = int.Parse(ht[key].ToString());
        else
            UnityEngine.Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "slot";
        if (ht.ContainsKey(key))
        {
            ArrayList dataList = (ArrayList)ht[key];
            foreach (object itemId in dataList)
            {
                data.slot.Add(itemId.ToString());
            }
        }
        else
            UnityEngine.Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "prop";
        if (ht.ContainsKey(key))
        {
            Hashtable dataMap = (Hashtable)ht[key];
            foreach (DictionaryEntry ds in dataMap)
            {
                // Each prop entry is added with its key as text and its value parsed as a float.
                data.prop.Add(ds.Key.ToString(), float.Parse(ds.Value.ToString()));
            }
        }
        else
            UnityEngine.Debug.LogWarning("packet key: " + key + " is not exist!");

        key = "buff";
        // A value whose text is empty is treated the same as a missing key, so the cast to
        // Hashtable is never reached for it.
        if (ht.ContainsKey(key) && !string.IsNullOrEmpty(ht[key].ToString()))
        {
            Hashtable dataMap = (Hashtable)ht[key];
            foreach (DictionaryEntry ds in dataMap)
            {
                // A key that fails to parse sets property to 0, which matches no case below and is
                // skipped; the -1 test skips a literal -1 key.
                int property = -1;
                int.TryParse(ds.Key.ToString(), out property);
                if (property == -1)
                {
                    continue;
                }

                // Codes 1 to 8, 11 to 13 and 21 to 24 each set one buffProperty field. Any other
                // code, such as 9 or 14, falls through the switch with no effect.
                switch (property)
                {
                    case 1:
                        // A value that fails float parsing sets the field to 0.
                        float.TryParse(ds.Value.ToString(), out data.buffProperty.Jab);
                        break;
                    case 2:
                        float.TryParse(ds.Value.ToString(), out data.buffProperty.Hook);
                        break;
                    case 3:
                        float.TryParse(ds.Value.ToString(), out data.buffProperty.Upper);
                        break;
                    case 4:
                        float.TryParse(ds.Value.ToString(), out data.buffProperty.Spirit);
                        break;
                    case 5:
                        float.TryParse(ds.Value.ToString(), out data.buffProperty.Vigor);
                        break;
                    case 6:
                        float.TryParse(ds.Value.ToString(), out data.buffProperty.Defense_Jab);
                        break;
                    case 7:
                        float.TryParse(ds.Value.ToString(), out data.buffProperty.Defense_Hook);
                        break;
                    case 8:
                        float.TryParse(ds.Value.ToString(), out data.buffProperty.Defense_Upper);
                        break;
                    case 11:
                        float.TryParse(ds.Value.ToString(), out data.buffProperty.Speed_Jab);
                        break;
                    case 12:
                        float.TryParse(ds.Value.ToString(), out data.buffProperty.Speed_Hook);
                        break;
                    case 13:
                        float.TryParse(ds.Value.ToString(), out data.buffProperty.Speed_Upper);
                        break;
                    case 21:
                        float.TryParse(ds.Value.ToString(), out data.buffProperty.CritLV);
                        break;
                    case 22:
                        float.TryParse(ds.Value.ToString(), out data.buffProperty.BloodReply);
                        break;
                    case 23:
                        float.TryParse(ds.Value.ToString(), out data.buffProperty.CritDamage);
                        break;
                    case 24:
                        float.TryParse(ds.Value.ToString(), out data.buffProperty.BloodAddition);
                        break;
                }
            }
        }

        key = "buff_item";
        // Same empty-text guard as buff; ids are appended to buffSlot in order.
        if (ht.ContainsKey(key) && !string.IsNullOrEmpty(ht[key].ToString()))
        {
            ArrayList dataList = (ArrayList)ht[key];
            foreach (object itemId in dataList)
            {
                data.buffSlot.Add(itemId.ToString());
            }
        }

        return data;
    }
    #endregion

}
