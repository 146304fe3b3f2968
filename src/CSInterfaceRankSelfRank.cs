/*
 * Shows the player's own rank card, or the no-data placeholder when the player has no rank.
 * SetData first copies the reward list of the matching reward tier into the shared self rank data,
 * then reads that data. It ends by calling ResetRankReward with 0, while noRank passes -1.
 */
using Holoville.HOTween;
using UnityEngine;

public class CSInterfaceRankSelfRank : MonoBehaviour
{
    [SerializeField] UIPanel m_Panel;
    [SerializeField] UISprite m_RoleIcon;
    [SerializeField] UILabel m_RoleRankValue;
    [SerializeField] UISprite[] m_RankNumber;
    [SerializeField] UILabel m_RoleRankPercent;
    [SerializeField] UILabel m_Total;
    public GameObject m_None_Data;

    CSRank_PlayerData m_SelfRankData = new CSRank_PlayerData();

    void Start()
    {
    }

    public void SetData()
    {
		// A rank of 0 is treated as unranked.
		if(CSInterfaceRank.s_instance.m_SelfRankData.m_RoleRank==0)
		{	
			noRank();
			return;
		}

        // Tiers are matched by their start-rank string. If several match, the last one's rewards
        // are kept.
        foreach (CSRank_RankInfo data in CSInterfaceRank.s_instance.m_RankRewardArray)
        {
            if (string.Equals(data.m_startRank, CSInterfaceRank.s_instance.m_SelfRankData.m_startRank))
            {
                CSInterfaceRank.s_instance.m_SelfRankData.m_RewardItemID = data.m_RewardItemID;
            }
        }

        // This is the same object as the shared self data, so the reward list written above is
        // visible through it.
        m_SelfRankData = CSInterfaceRank.s_instance.m_SelfRankData;

		m_RoleIcon.spriteName = "head_" + m_SelfRankData.m_RoleID;

		// A start rank of "0" leaves the bracketed range empty, and m_Total keeps its previous
		// text.
		if(string.Equals(m_SelfRankData.m_startRank, "0"))
		{
			m_RoleRankPercent.text = string.Empty;
		}
		else
		{
			string Title = CSInterfaceRank.s_instance.m_RankDataPanel.ParseRankTitle(m_SelfRankData.m_startRank, m_SelfRankData.m_endRank);
			m_RoleRankPercent.text = "("+ Localization.Get("RankUserRank") + " " + Title + ")";
			m_Total.text = Localization.Get("RankTotalPlayer") +" "+ CSInterfaceRank.s_instance.m_NowRankInfo.m_Total;
		}

		if(m_RankNumber.Length>0)
		{
			// Rank digits are drawn as sprites using the given name prefix.
			CSCommonFunctionScript.SetNumber(m_RankNumber,m_SelfRankData.m_RoleRank,"UI00_NumT2_",false);
		}
        gameObject.SetActive(true);
        m_None_Data.SetActive(false);
		CSInterfaceRank.s_instance.m_RankDataPanel.ResetRankReward(0);
    }

	public void noRank()
	{
		CSInterfaceRank.s_instance.m_RankDataPanel.ResetRankReward(-1);
		gameObject.SetActive(false);
		m_None_Data.SetActive(true);
	}
}
