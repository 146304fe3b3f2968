/*
 * Holds one set of fifteen float combat stats and gives ways to build it up. Values are zeroed
 * with init, cloned with Copy, summed with Add or AddAttribute, and scaled with the Mul overloads.
 * GetAccAllValue then collapses the first eight stats into one total. AddAttribute and Mul key the
 * stats by position, and AddAttribute uses two different numberings depending on the overload, so
 * callers must match the source of their keys to the overload.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class CSPropertyValue
{
    public float Jab;
    public float Hook;
    public float Upper;
    public float Spirit;
    public float Vigor;
    public float Defense_Jab;
    public float Defense_Hook;
    public float Defense_Upper;
    public float Speed_Jab;
    public float Speed_Hook;
    public float Speed_Upper;
    public float CritLV;
    public float BloodReply;
    public float CritDamage;
    public float BloodAddition;
    /// <summary>
    /// Resets every one of the fifteen stats to zero, leaving the instance as it was right after
    /// construction.
    /// </summary>
    public void init()
    {
        Jab = 0;
        Hook = 0;
        Upper = 0;
        Spirit = 0;
        Vigor = 0;
        Defense_Jab = 0;
        Defense_Hook = 0;
        Defense_Upper = 0;
        Speed_Jab = 0;
        Speed_Hook = 0;
        Speed_Upper = 0;
        CritLV = 0;
        BloodReply = 0;
        CritDamage = 0;
        BloodAddition = 0;
    }
    /// <summary>
    /// Builds a new instance with each field copied one by one; since all fields are floats,
    /// changing the copy never affects the source.
    /// </summary>
    public CSPropertyValue Copy()
    {
        CSPropertyValue newProperty = new CSPropertyValue
        {
            Jab = Jab,
            Hook = Hook,
            Upper = Upper,
            Spirit = Spirit,
            Vigor = Vigor,
            Defense_Jab = Defense_Jab,
            Defense_Hook = Defense_Hook,
            Defense_Upper = Defense_Upper,
            Speed_Jab = Speed_Jab,
            Speed_Hook = Speed_Hook,
            Speed_Upper = Speed_Upper,
            CritLV = CritLV,
            BloodReply = BloodReply,
            CritDamage = CritDamage,
            BloodAddition = BloodAddition

        };
        return newProperty;
    }
    /// <summary>
    /// Adds rhs into this instance field by field, for all fifteen stats; rhs itself is not
    /// changed.
    /// </summary>
    public void Add(CSPropertyValue rhs)
    {
        Jab += rhs.Jab;
        Hook += rhs.Hook;
        Upper += rhs.Upper;
        Spirit += rhs.Spirit;
        Vigor += rhs.Vigor;
        Defense_Jab += rhs.Defense_Jab;
        Defense_Hook += rhs.Defense_Hook;
        Defense_Upper += rhs.Defense_Upper;
        Speed_Jab += rhs.Speed_Jab;
        Speed_Hook += rhs.Speed_Hook;
        Speed_Upper += rhs.Speed_Upper;
        CritLV += rhs.CritLV;
        BloodReply += rhs.BloodReply;
        CritDamage += rhs.CritDamage;
        BloodAddition += rhs.BloodAddition;
    }
    /// <summary>
    /// Dictionary keys are stat codes written as decimal strings: 1 to 8 for the attack, spirit,
    /// vigor and defense stats, 11 to 13 for the speeds, and 21 to 24 for crit and blood. Any other
    /// number matches no case, so its entry is ignored. For example, {"2": 5, "21": 1} adds 5 to
    /// Hook and 1 to CritLV.
    /// </summary>
    public void AddAttribute(Dictionary<string, float> factor)
    {

        foreach (KeyValuePair<string, float> pair in factor)
        {
            int index = -1;
            // When parsing fails, TryParse sets index to 0, not -1, so a non-numeric key falls
            // through the switch to no case rather than reaching the continue.
            int.TryParse(pair.Key, out index);
            if (index == -1)
            {
                continue;
            }
            switch (index)
            {
                case 1:
                    Jab += pair.Value;
                    break;
                case 2:
                    Hook += pair.Value;
                    break;
                case 3:
                    Upper += pair.Value;
                    break;
                case 4:
                    Spirit += pair.Value;
                    break;

                case 5:
                    Vigor += pair.Value;
                    break;
                case 6:
                    Defense_Jab += pair.Value;
                    break;
                case 7:
                    Defense_Hook += pair.Value;
                    break;
                case 8:
                    Defense_Upper += pair.Value;
                    break;
                
                case 11:
                    Speed_Jab += pair.Value;
                    break;
                case 12:
                    Speed_Hook += pair.Value;
                    break;
                case 13:
                    Speed_Upper += pair.Value;
                    break;
                
                case 21:
                    CritLV += pair.Value;
                    break;
                case 22:
                    BloodReply += pair.Value;
                    break;
                case 23:
                    CritDamage += pair.Value;
                    break;
                case 24:
                    BloodAddition += pair.Value;
                    break;
            }
        }
    }
    /// <summary>
    /// Uses a dense 0 to 14 index in field declaration order, unlike the gapped string codes above.
    /// For example, index 8 here is Speed_Jab, while code "8" in the dictionary overload is
    /// Defense_Upper.
    /// </summary>
    public void AddAttribute(int index,float value)
    {
        switch (index)
        {
            case 0:
                Jab += value;
                break;
            case 1:
                Hook += value;
                break;
            case 2:
                Upper += value;
                break;
            case 3:
                Spirit += value;
                break;
            case 4:
                Vigor += value;
                break;
            case 5:
                Defense_Jab += value;
                break;
            case 6:
                Defense_Hook += value;
                break;
            case 7:
                Defense_Upper += value;
                break;
            case 8:
                Speed_Jab += value;
                break;
            case 9:
                Speed_Hook += value;
                break;
            case 10:
                Speed_Upper += value;
                break;
            case 11:
                CritLV += value;
                break;
            case 12:
                BloodReply += value;
                break;
            case 13:
                CritDamage += value;
                break;
            case 14:
                BloodAddition += value;
                break;
        }
    }
    /// <summary>
    /// Scales only the five base stats by the role's growth values. Defense, speed, crit and blood
    /// fields are left unchanged.
    /// </summary>
    public void Mul(CSDatabase.RoleInfo roleInfo)
    {

        Jab = Jab * roleInfo.m_grownJab;
        Hook = Hook * roleInfo.m_grownHook;
        Upper = Upper * roleInfo.m_grownUppercut;
        Spirit = Spirit * roleInfo.m_grownSpirit;
        Vigor = Vigor * roleInfo.m_grownVigor;
    }
    /// <summary>
    /// Multiplies by position, and the list needs at least eight entries. With a count of 9, 10 or
    /// 11 it scales that many stats and stops. With a count above 11 it reads through index 14, so
    /// it then needs all fifteen entries.
    /// </summary>
    public void Mul(List<float> factor)
    {
        Jab *= factor[0];
        Hook *= factor[1];
        Upper *= factor[2];
        Spirit *= factor[3];
        Vigor *= factor[4];
        Defense_Jab *= factor[5];
        Defense_Hook *= factor[6];
        Defense_Upper *= factor[7];
        if (factor.Count <= 8)
        {
            return;
        }
        Speed_Jab *= factor[8];
        if (factor.Count <= 9)
        {
            return;
        }
        Speed_Hook *= factor[9];
        if (factor.Count <= 10)
        {
            return;
        }
        Speed_Upper *= factor[10];
        if (factor.Count <= 11)
        {
            return;
        }
        CritLV *= factor[11];
        BloodReply *= factor[12];
        CritDamage *= factor[13];
        BloodAddition *= factor[14];
    }

    /// <summary>
    /// Sums the five base stats and the three defenses. For example, Jab 10, Hook 5 and Defense_Jab
    /// 2 give 17. Speed, crit and blood fields never count toward the total.
    /// </summary>
    public static float GetAccAllValue(CSPropertyValue property)
    {
        float res;
        {
            res = property.Jab + property.Hook + property.Upper + property.Vigor +
                property.Spirit + property.Defense_Jab + property.Defense_Hook +property.Defense_Upper;
        }
        return res;
    }
}
