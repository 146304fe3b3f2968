/// <summary>
/// Field-only record of an account's credentials, type, network ID and name.
/// </summary>
public class CSAccount
{
	public string m_Key;

	public string m_Account;

	public string m_Password;

	public int m_Type;

	public int m_NetworkId;

	public string m_Name;
}
