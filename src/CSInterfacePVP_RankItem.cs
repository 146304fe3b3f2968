/*
 * Fills one leaderboard row. Ranks up to 3 get a crown and a ranked background instead of a
 * number, and Hide blanks the row for a player who has not joined.
 */
using UnityEngine;

public class CSInterfacePVP_RankItem : MonoBehaviour
{
	[SerializeField]
	private UISprite m_RoleIcon;
	[SerializeField]
	private UILabel m_RoleLv;
	[SerializeField]
	private UILabel m_RoleName;
	[SerializeField]
	private UISprite m_BG;
	[SerializeField]
	private UISprite m_CrownIcon;
	[SerializeField]
	private UISprite m_RankIcon;
	[SerializeField]
	private UILabel m_RankValue;
	private CSPVP_PlayerData m_Data;

	public void SetData(CSPVP_PlayerData Data)
	{
		this.m_Data = Data;
		this.m_RoleIcon.spriteName = "head_" + this.m_Data.m_RoleID;
		this.m_RoleLv.text = Localization.Get("LvText") + this.m_Data.m_RoleLv;
		this.m_RoleName.text = this.m_Data.m_RoleName;
		// Above rank 3 the row uses bar_1100007, blank icons and the plain rank number. Otherwise
		// the background name has the rank appended, so rank 2 gives bar_1100002.
		if (this.m_Data.m_RoleRank > 3)
		{
			// m_BG may be left unassigned, hence the null checks.
			if (this.m_BG != null)
			{
				this.m_BG.spriteName = "bar_1100007";
			}
			this.m_CrownIcon.spriteName = "Null";
			this.m_RankIcon.spriteName = "Null";
			this.m_RankValue.text = this.m_Data.m_RoleRank.ToString();
		}
		else
		{
			if (this.m_BG != null)
			{
				this.m_BG.spriteName = "bar_110000" + this.m_Data.m_RoleRank;
			}
			CSCommonFunctionScript.SetCrownIcon(this.m_CrownIcon, this.m_RankIcon, this.m_Data.m_RoleRank);
			this.m_RankValue.text = string.Empty;
		}
	}

	public void Hide()
	{
		// The background sprite is left as it is.
		this.m_RoleIcon.gameObject.SetActive(false);
		this.m_RankIcon.gameObject.SetActive(false);
		this.m_CrownIcon.gameObject.SetActive(false);
		this.m_RankValue.text = string.Empty;
		this.m_RoleName.text = string.Empty;
		this.m_RoleLv.text = string.Empty;
	}

	private void IconPress()
	{
	}

	private void IconRelease()
	{
	}
}
