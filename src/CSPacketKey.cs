/// <summary>
/// JSON key names shared by the packet senders and parsers.
/// </summary>
public class CSPacketKey
{
    /// <summary>
    /// Each value must match the key the server writes; the offline replies in the elite and
    /// mission screens write "res" and the other keys as literal strings, so a rename here does not
    /// reach them.
    /// </summary>
    public const string key_res = "res";
    public const string key_id = "id";
    public const string key_rid = "rid";
    public const string key_eid = "eid";
    public const string key_auid = "auid";
    public const string key_amount = "amount";
    public const string key_prop = "prop";
    public const string key_role = "role";
    public const string key_flag = "flag";
    /// <summary>
    /// Paired with key_coin and key_next_coin in cost replies such as the elite reset, where the
    /// reply carries the new times and both prices.
    /// </summary>
    public const string key_times = "times";
    public const string key_coin = "coin";
    public const string key_next_coin = "next_coin";
    public const string key_need_coin = "need_coin";
    public const string key_change_reward = "change_reward";
    public const string key_ap = "ap";
    public const string key_ap_time = "ap_time";
    public const string key_buy_ap_times = "buy_ap_times";
    public const string key_pvp_times = "pvp_times";
    public const string key_buy_pvp_times = "buy_pvp_times";
    public const string key_battle_time = "battle_time";
    /// <summary>
    /// These five keys name the fields of a PVP battle record, together with key_fail and
    /// key_variation.
    /// </summary>
    public const string key_opponent_auid = "opponent_auid";
    public const string key_opponent_name = "opponent_name";
    public const string key_opponent_rid = "opponent_rid";
    public const string key_opponent_lv = "opponent_lv";
    public const string key_fail = "fail";
    public const string key_variation = "variation";
}
