/// <summary>
/// Field-only record of one server entry: address, port, status and token.
/// </summary>
public class CSServerList
{
	public string m_ID;

	public string m_IP;

	public string m_Name;

	public int m_Port;

	public int m_Psize;

	public int m_Status;

	public string m_Token;

	public string m_Result;
}
