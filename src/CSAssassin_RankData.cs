/*
 * Plain record of one entry in a ranking list.
 */
using UnityEngine;

public class CSAssassin_RankData
{
    public int m_Index;
    public int m_RoleRank;
    public float m_RankValue;
    public string m_UserUID;
    public string m_RoleName;
}
