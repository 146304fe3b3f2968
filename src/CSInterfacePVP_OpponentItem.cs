/*
 * Shows one opponent on the PvP screen. SetData reveals the slot and fills in the icon,
 * background, level, name and rank, and Hide blanks it. Clicking the slot forwards its data to the
 * linked CSInterfacePVP to start a battle.
 */
using UnityEngine;

public class CSInterfacePVP_OpponentItem : MonoBehaviour
{
	[SerializeField]
	private CSInterfacePVP m_InterfacePVP;
	[SerializeField]
	private GameObject m_Object;
	[SerializeField]
	private UISprite m_RoleIcon;
	[SerializeField]
	private UILabel m_RoleLv;
	[SerializeField]
	private UISprite m_RoleBG;
	[SerializeField]
	private UILabel m_RoleName;
	[SerializeField]
	private UISprite[] m_RankNumber;
	[SerializeField]
	private UISprite m_CrownIcon;
	[SerializeField]
	private UISprite m_RankIcon;
	private CSPVP_PlayerData m_Data;

	public void SetData(CSPVP_PlayerData Data)
	{
		this.m_Object.gameObject.SetActive(true);
		this.m_Data = Data;
		// Both sprite names are built from the role ID, as head_ or bar_ followed by it.
		this.m_RoleIcon.spriteName = "head_" + this.m_Data.m_RoleID;
		this.m_RoleLv.text = Localization.Get("LvText") + this.m_Data.m_RoleLv;
		this.m_RoleName.text = this.m_Data.m_RoleName;
		this.m_RoleBG.spriteName = "bar_" + this.m_Data.m_RoleID;
		CSCommonFunctionScript.SetNumber(this.m_RankNumber, this.m_Data.m_RoleRank, "UI00_NumT2_", false);
		CSCommonFunctionScript.SetCrownIcon(this.m_CrownIcon, this.m_RankIcon, this.m_Data.m_RoleRank);
	}

	public void Hide()
	{
		this.m_Object.gameObject.SetActive(false);
	}

	public void ClickBattle()
	{
		this.m_InterfacePVP.ClickBattle(this.m_Data);
	}

	private void IconPress()
	{
		// While the icon is held, the role popup shows this opponent at offset (-100, 100);
		// releasing it hides the popup.
		CSMessageRolePVP.s_instance.OnMessageDisplay(this.m_Data, new Vector3(-100f, 100f, 0f), false);
	}

	private void IconRelease()
	{
		CSMessageRolePVP.s_instance.OnMessageHide();
	}
}
