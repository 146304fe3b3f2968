/*
 * Holds one invite reward tier: the accumulated count it needs and its rewards.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSInviteData
{
	// 基本資料
    public int m_AccCount;      // 需求累積人數
    public List<CSDatabase.RewardInfo> m_Reward = new List<CSDatabase.RewardInfo>();     // 獎勵
}
