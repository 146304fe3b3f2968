/*
 * Plain record of a role's identifier, two skill IDs and equipment.
 */
using UnityEngine;

public class CSAssassin_RoleData
{
    public int m_RoleID;
    public string m_Skill_0;
    public string m_Skill_1;
    public CSRespondData.FriendEquipData m_Equip;
}
