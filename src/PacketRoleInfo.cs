/*
 * Holds one role's state as built from a server response: identity, level, stats, skills,
 * equipment, logistics and body appearance. The constructor copies the response fields in order,
 * and setting RoleID fills the body appearance ids from the role database as a side effect.
 * Equipment and logistics live in fixed-size arrays of 6 and 5 slots. GetUID takes the part of UID
 * after the first underscore.
 */
using System;


public class PacketRoleInfo
{
    #region Field
    public string UID;
    private string m_RoleID;
    public int Exp;
    public int LV;
    /// <summary>
    /// Starts zeroed, so any stat the response omits stays 0.
    /// </summary>
    public CSPropertyValue PT = new CSPropertyValue();
    public string PassiveSkill;
    public string[] Nirvana_Use = new string[2];
    public int PT_Amount;
    public long PT_Time;
    public int EliteHP = 100;
    public int EliteRage = 0;
    string[] m_EquipIn = new string[6];
    string[] m_Logistics = new string[5];
    public string PVP_AIType = null;
    public string BodyFaceId = null;
    public string BodySkinId = null;
    public string BodyBreastId = null;
    #endregion

    #region Method
    public PacketRoleInfo()
    {

    }
    public PacketRoleInfo(CSRespondData.Role role)
    {
        UID = role.auid;
        // Assigning through the property also resets the three body appearance ids to the role's
        // defaults.
        RoleID = role.rid;
        LV = role.lv;
        Exp = role.exp;
        // Only keys "1" to "8" are read here, the same codes AddAttribute uses for the first eight
        // stats; speed, crit and blood come from no response field.
        if (role.pt.ContainsKey("1"))
        {
            PT.Jab = (role.pt["1"]);
        }
        if (role.pt.ContainsKey("2"))
        {
            PT.Hook = (role.pt["2"]);
        }
        if (role.pt.ContainsKey("3"))
        {
            PT.Upper = (role.pt["3"]);
        }
        if (role.pt.ContainsKey("4"))
        {
            PT.Spirit = (role.pt["4"]);
        }
        if (role.pt.ContainsKey("5"))
        {
            PT.Vigor = (role.pt["5"]);
        }
        if (role.pt.ContainsKey("6"))
        {
            PT.Defense_Jab = (role.pt["6"]);
        }
        if (role.pt.ContainsKey("7"))
        {
            PT.Defense_Hook = (role.pt["7"]);
        }
        if (role.pt.ContainsKey("8"))
        {
            PT.Defense_Upper = (role.pt["8"]);
        }
        PT_Amount = role.pt_amount;
        PT_Time = role.pt_time;
        // A null skill is stored as an empty string, so both slots always hold a non-null value
        // after construction.
        Nirvana_Use[0] = role.skill[0];
        if (Nirvana_Use[0] == null)
        {
            Nirvana_Use[0] = string.Empty;
        }
        Nirvana_Use[1] = role.skill[1];
        if (Nirvana_Use[1] == null)
        {
            Nirvana_Use[1] = string.Empty;
        }
        PassiveSkill = role.passiveSkill;
        // The response list may hold at most six entries, the array size; any slots it doesn't
        // cover stay null.
        for(int i=0;i<role.equip_in.Count;i++)
        {
            EquipIn[i] = role.equip_in[i];
        }
        // The response list may hold at most five entries, the size of the logistics array.
        for(int i = 0;i < role.logistics.Count;i++)
        {
            SetLogistics(i, role.logistics[i]);
        }

        EliteHP = role.elite_battle_hp;
        EliteRage = role.elite_battle_anger;
        PVP_AIType = role.pvp_ai_type;
    }
    #endregion

    #region MemberFunction
    //-------------------role data-------------------
    public string RoleID
    {
        get
        {
            return m_RoleID;
        }
        set
        {
            // The appearance ids are overwritten from the database defaults each time RoleID is
            // set, so any ids set earlier are lost.
            m_RoleID = value;
            CSDatabase.RoleInfo info = CSDatabase.instance.GetRoleInfoById(m_RoleID);
            BodyFaceId = info.m_defaultFace;
            BodySkinId = info.m_defaultSkin;
            BodyBreastId = info.m_defaultBreast;
        }
        
    }
    //------------------装备属性-------------------
    public string[] EquipIn
    {
        get
        {
            // Returns the internal array itself, so callers can change slots directly without
            // going through SetEquipIn.
            return m_EquipIn;
        }
    }
    public void SetEquipIn(int WearPart, string ModelId)
    {
        // WearPart must be 0 to 5.
        EquipIn[WearPart] = ModelId;
    }
    //----------------务实属性--------------
    public string[] Logistics
    {
        get
        {
            return m_Logistics;
        }
    }

    public void SetLogistics(int index, string value)
    {
        // index must be 0 to 4.
        m_Logistics[index] = value;
    }
    public string GetUID()
    {
        // Splits on every underscore. A UID with no underscore returns whole, while "3_abc" yields
        // "abc" and "a_b_c" yields "b".
        string[] uidItemArray = UID.Split(new string[1] { "_" }, StringSplitOptions.None);
        string uid = null;
        if (uidItemArray.Length == 1)
        {
            uid = uidItemArray[0];
        }
        else 
        {
            uid = uidItemArray[1];
        }
        return uid;
    }
    #endregion
}
