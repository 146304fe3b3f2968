/*
 * Displays one player row of a rank list from a CSRank_PlayerData, falling back to the player's
 * own data when none is given. Every widget except the rank number sprite array is null-checked
 * and skipped when unassigned, so one component can drive rows with different layouts.
 * OpenRoleInfo hands this row's m_Index to the rank data panel to open the detail view.
 */
using UnityEngine;

public class CSInterfaceRank_RankItem : MonoBehaviour
{
    public int m_Index;
    [SerializeField] UISprite m_RoleIcon;
	[SerializeField] UILabel m_RoleLv;
    [SerializeField] UILabel m_RoleName;
    [SerializeField] UISprite m_BG;
	[SerializeField] UISprite m_CrownIcon;
	[SerializeField] UISprite m_RankIcon;
	[SerializeField] UILabel m_RankValue;
	[SerializeField] UISprite[] m_RankNumber;
    [SerializeField] UILabel m_ItemValue;
	[SerializeField] UILabel m_RoleRankValue;
    [SerializeField] UILabel m_RoleRankPercent;
    [SerializeField] UILabel m_Total;
    /// <summary>
    /// Public and read back by other panels after SetData. It references the shared self data when
    /// SetData was called without an argument.
    /// </summary>
    public CSRank_PlayerData m_Data;
    
    public void SetData(CSRank_PlayerData _Data = null)
    {
        if (_Data == null)
        {
            m_Data = CSInterfaceRank.s_instance.m_SelfRankData;
        }
        else
        {
            m_Data = _Data;
        }

		if(m_RoleIcon!=null)
		{
        	m_RoleIcon.spriteName = "head_" + m_Data.m_RoleID;
		}
		if(m_RoleLv!=null)
		{
        	m_RoleLv.text = Localization.Get("LvText") + m_Data.m_RoleLv.ToString();
		}
        if(m_RoleName!=null)
		{
        	m_RoleName.text = m_Data.m_RoleName;
		}
		if(m_ItemValue!=null)
		{
            m_ItemValue.text = Localization.Get("RankHaveItemNumber") +" "+ m_Data.m_ItemValue;
		}
		if(m_RoleRankPercent!=null)
		{
			// A start rank of "0" means no range is shown.
			if(string.Equals(m_Data.m_startRank,"0"))
			{
				m_RoleRankPercent.text = string.Empty;
			}
			else
			{
				string Title = CSInterfaceRank.s_instance.m_RankDataPanel.ParseRankTitle(m_Data.m_startRank, m_Data.m_endRank);
				m_RoleRankPercent.text = "("+Localization.Get("RankUserRank") + " " + Title + ")";
			}
		}
		if (m_CrownIcon != null)
        {
			// Ranks above 3 get the plain background and a numeric rank. Ranks up to 3 get a crown
			// and a background named by rank; for example, rank 2 uses "bar_1100002".
			if(m_Data.m_RoleRank>3)
			{
				if(m_BG!=null)
				{
					m_BG.spriteName = "bar_1100007";
				}
				m_CrownIcon.spriteName = "Null";
                m_RankIcon.spriteName = "Null";
                m_RankValue.text = m_Data.m_RoleRank.ToString();
			}
			else
			{
				if(m_BG!=null)
				{
					m_BG.spriteName = "bar_110000"+m_Data.m_RoleRank;
				}
				CSCommonFunctionScript.SetCrownIcon(m_CrownIcon,m_RankIcon,m_Data.m_RoleRank);
                m_RankValue.text = string.Empty;
			}
        }

		// Unlike the other widgets, m_RankNumber is read without a null check; an empty array
		// skips the sprite digits.
		if(m_RankNumber.Length>0)
		{
			CSCommonFunctionScript.SetNumber(m_RankNumber,m_Data.m_RoleRank,"UI00_NumT2_",false);
		}

        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
    }

    public void Hide()
    {
        m_RoleIcon.gameObject.SetActive(false);
        m_RankIcon.gameObject.SetActive(false);
        m_CrownIcon.gameObject.SetActive(false);
        m_RankValue.text = string.Empty;
        m_RoleName.text = string.Empty;
    }

    void IconPress()
    {
    }

    void IconRelease()
    {
    }

	public void OpenRoleInfo()
	{
		CSInterfaceRank.s_instance.m_RankDataPanel.ResetRoleInfo(m_Index);
	}
}
