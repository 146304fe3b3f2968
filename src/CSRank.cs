/*
 * Plain data holders for the ranking screen: one player's entry and one ranking event. Reply
 * handlers fill them and the panels read them.
 */
using System.Collections;
using UnityEngine;

#region PlayerData
public class CSRank_PlayerData
{
    public int m_Index;
    public string m_UserUID;
    /// <summary>
    /// Panels sort by this ascending; CSInterfaceRankReward treats 0 as not ranked.
    /// </summary>
    public int m_RoleRank;  //RANK
    public int m_RoleLv;
    public int m_HomeLv;
    public string m_RoleID;
    public string m_RoleName;
    public int m_ItemValue;  //道具數量
    public string m_CollectItemID;  //收集的道具
    public string m_startRank;  //rank發獎範圍
    public string m_endRank;
    public ArrayList m_RewardItemID;    //道具欄位
 
    public CSRank_PlayerData()
    {
    }
}
#endregion

#region RankInfo
public class CSRank_RankInfo
{
    public string m_RankUID;
    public int m_RankType;
    /// <summary>
    /// Set to true by CSInterfaceRankInfo when the countdown reaches zero.
    /// </summary>
    public bool m_RankOver;
    /// <summary>
    /// Position in the event list, assigned by GetRankListOK.
    /// </summary>
    public int m_Index;
    public string m_RankName;   //Title
    public string m_RankRange;  //圖片切換
    public string m_startRank;  //rank發獎範圍
    public string m_endRank;
    public long m_Total;  //總共參賽人數
    public long m_StartTime;  //活動開始時間
    /// <summary>
    /// Divided by 1000 in CSInterfaceRankInfo before it is compared with the server time.
    /// </summary>
    public long m_EndTime;    //活動結束(發獎)時間
    public string m_CollectItemID;  //道具編號
    public ArrayList m_RewardItemID;    //道具欄位

    public CSRank_RankInfo()
    {
    }


    
}
#endregion
