/*
 * Fills one row of the PvP log with a record's opponent icon, level, name, point change and time
 * since the battle, and lets the player start a battle against that opponent from the row.
 */
using UnityEngine;

public class CSInterfacePVP_LogItem : MonoBehaviour
{
	[SerializeField]
	private UISprite m_RoleIcon;
	[SerializeField]
	private UILabel m_RoleLv;
	[SerializeField]
	private UILabel m_RoleTime;
	[SerializeField]
	private UILabel m_RoleName;
	[SerializeField]
	private GameObject m_WinIcon;
	[SerializeField]
	private GameObject m_LoseIcon;
	[SerializeField]
	private UILabel m_WinValue;
	[SerializeField]
	private UILabel m_LostVlue;
	private CSInterfacePVP_Log m_InterfacePVP_Log;
	private CSPVP_PlayerData m_Data;

	public void SetData(CSInterfacePVP_Log InterfacePVP_Log, CSPVP_PlayerData Data)
	{
		this.m_InterfacePVP_Log = InterfacePVP_Log;
		this.m_Data = Data;
		this.m_RoleIcon.spriteName = "head_" + this.m_Data.m_RoleID;
		this.m_RoleLv.text = Localization.Get("LvText") + this.m_Data.m_RoleLv;
		this.m_RoleName.text = this.m_Data.m_RoleName;
		// A positive change shows the win icon. Zero or less shows the loss icon with the value
		// negated, so -250 reads 250 and 0 reads 0.
		if (this.m_Data.m_Change > 0)
		{
			this.m_WinIcon.gameObject.SetActive(true);
			this.m_LoseIcon.gameObject.SetActive(false);
			this.m_WinValue.text = this.m_Data.m_Change.ToString();
		}
		else
		{
			this.m_WinIcon.gameObject.SetActive(false);
			this.m_LoseIcon.gameObject.SetActive(true);
			this.m_LostVlue.text = (-this.m_Data.m_Change).ToString();
		}
		this.ShowTime();
	}

	private void ShowTime()
	{
		// Elapsed time is GetNowTime minus the stored battle time, formatted by
		// TimeLongToShowString.
		long round = CSDataCenter.s_instance.GetNowTime() - this.m_Data.m_BattleTime;
		string text = CSCommonFunctionScript.TimeLongToShowString(round);
		this.m_RoleTime.text = text;
	}

	public void ClickBattle()
	{
		// The log panel is closed only when CSInterfacePVP accepts the battle request.
		bool flag = CSInterfacePVP.s_instance.ClickBattle(this.m_Data);
		if (flag)
		{
			this.m_InterfacePVP_Log.ClickClose();
		}
	}

	private void IconPress()
	{
	}

	private void IconRelease()
	{
		CSMessageRolePVP.s_instance.OnMessageHide();
	}
}
