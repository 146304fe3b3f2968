/*
 * Shows the parts of the ranking screen for one event: the top-three slots, the player's own rank,
 * the event info and the reward panel. CSInterfaceRank calls the Reset methods after each reply,
 * and the slot data is read from CSInterfaceRank.s_instance.
 */
using UnityEngine;

public class CSInterfaceRankDataPanel : MonoBehaviour
{
    #region data
    public CSInterfaceRank_RankItem[] m_RankItem;
    public CSInterfaceRankSelfRank m_SelfRank;
    public CSInterfaceRankInfo m_RankInfo;
    public CSInterfaceRankReward m_RankReward;
    public CSInterfaceRank_RoleInfo m_RoleInfo;
    /// <summary>
    /// Working copy behind the three top slots; an empty slot holds null and its item is hidden.
    /// </summary>
    public CSRank_PlayerData[] m_RankPlayer = new CSRank_PlayerData[3];
    public GameObject m_TopPanel = null;
    public GameObject m_None_Data = null;        //function未開有的panle
    #endregion

    void Start()
    {

    }
    /// <summary>
    /// 號前30名看板刷新
    /// </summary>
    public void ResetRoleInfo(int ind)
    {
        m_RoleInfo.SetData(ind);
    }
    /// <summary>
    /// 前三名刷新
    /// </summary>
    public void ResetRankItem()
    {
        m_TopPanel.SetActive(true);
        int rankCount = CSInterfaceRank.s_instance.m_RankTopArray.Count;
        if (rankCount <= 0)
        {
            m_None_Data.SetActive(true);
        }
        else
        {
            m_None_Data.SetActive(false);
        }
        // The top list is copied into the three slots and any unfilled slots are set to null. The
        // filled slots are then sorted by ascending m_RoleRank with pairwise swaps, so slot 0
        // shows the best rank whatever order the reply had. Example: ranks 3, 1, 2 become 1, 2, 3.
        for (int i = 0; i < 3; i++)
        {
            if (i < rankCount)
            {
                m_RankPlayer[i] = (CSRank_PlayerData)CSInterfaceRank.s_instance.m_RankTopArray[i];
            }
            else
            {
                m_RankPlayer[i] = null;
            }
        }

        var _temp = new CSRank_PlayerData();
        for (int i = 0; i < rankCount; i++)
        {
            for (int j = i + 1; j < rankCount; j++)
            {
                if (m_RankPlayer[i].m_RoleRank > m_RankPlayer[j].m_RoleRank)
                {
                    _temp = m_RankPlayer[i];
                    m_RankPlayer[i] = m_RankPlayer[j];
                    m_RankPlayer[j] = _temp;
                }
            }
        }
        for (int i = 0; i < 3; i++)
        {
            if (m_RankPlayer[i] == null)
            {
                m_RankItem[i].gameObject.SetActive(false);
            }
            else
            {
                m_RankItem[i].m_Index = i;
                m_RankItem[i].SetData(m_RankPlayer[i]);
            }
            
        }

    }
    /// <summary>
    /// 個人排名刷新
    /// </summary>
    public void ResetSelfRank(int _type)
    {
        // -1 shows the no-rank state and 0 fills the panel from the player's data; any other value
        // changes nothing. ResetRankReward follows the same rule.
        if (_type == -1)
        {
            m_SelfRank.noRank();
        }
        else if (_type == 0)
        {
            m_SelfRank.SetData();
        }
    }
    /// <summary>
    /// 活動資訊刷新
    /// </summary>
    public void ResetRankInfo()
    {
        m_RankInfo.SetData(CSInterfaceRank.s_instance.m_NowRankInfo);
    }
    /// <summary>
    /// 排名發獎資訊刷新
    /// </summary>
    public void ResetRankReward(int _type)
    {
        if (_type == -1)
        {
            m_RankReward.noRank();
        }
        else if (_type == 0)
        {
            m_RankReward.SetData();
        }
    }
    /// <summary>
    ///  排行榜title設定
    /// </summary>
    public string ParseRankTitle(string sRank, string eRank)
    {
        string str = string.Empty;
        // Builds a tier title: equal bounds give a single rank, otherwise "start~end", with an end
        // of "-1" shown as an open end. Examples: "3","3" gives "3"; "4","10" gives "4~10";
        // "11","-1" gives "11~end".
        if (string.Equals(sRank, eRank))
        {
            str = sRank;
        }
        else
        {
            if (string.Equals(eRank, "-1"))
            {
                eRank = "end";
            }
            str = sRank + "~" + eRank;
        }
        return str;
    }
}
