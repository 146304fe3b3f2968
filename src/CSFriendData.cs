/// <summary>
/// Field-only record of a friend's profile, level, login time, give and get states, and an
/// equipment list that starts empty.
/// </summary>
public class CSFriendData
{
	public enum GiveState
	{
		CanGive,
		CanNotGive
	}

	public enum GetState
	{
		CanNotGat,
		CanGet,
		HasGet
	}

	public string m_UID;

	public string m_Name;

	public int m_Lv;

	public long m_LoginTime;

	public string m_RoleIcon;

	public CSFriendData.GiveState m_GiveState;

	public CSFriendData.GetState m_GetState;

	public System.Collections.Generic.List<CSFriendEquip> m_Equip = new System.Collections.Generic.List<CSFriendEquip>();
}
