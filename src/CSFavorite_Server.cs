using UnityEngine;

public class CSFavorite_Server : MonoBehaviour
{
	public static CSFavorite_Server s_instance;

	[SerializeField]
	private GameObject m_Panel;
	[SerializeField]
	private UILabel m_ServerName;
	[SerializeField]
	private UILabel m_ServerLoginIP;
	[SerializeField]
	private UILabel m_ServerUrlFile;
	[SerializeField]
	private UILabel m_ServerUrlNews;
	[SerializeField]
	private UILabel m_ServerResourceType;
	[SerializeField]
	private UILabel m_ServerGameIP;

	private void Awake()
	{
		s_instance = this;
	}

	/// <summary>
	/// Only a change of visibility touches the panel, and it is then shown only when enable and
	/// m_UIServer are both true. The labels are refilled only when enable is true, so hiding keeps the last
	/// values.
	/// </summary>
	public void Show(bool enable)
	{
		if(enable != m_Panel.activeSelf)
		{
			m_Panel.SetActive(enable && CSDataCenter.s_instance.m_UIServer);
		}

		if(enable == false)
		{
			return;
		}

		// Every label is read from the current network entry each time the panel is shown. The
		// game address is joined as host:port.
		m_ServerName.text = CSNetworkManager.s_NowNetwork.m_Name;
		m_ServerLoginIP.text = CSNetworkManager.s_NowNetwork.m_IP;
		m_ServerUrlFile.text = CSNetworkManager.s_NowNetwork.m_FileIP;
		m_ServerUrlNews.text = CSNetworkManager.s_NowNetwork.m_UrlNews;
		m_ServerResourceType.text = CSNetworkManager.s_NowNetwork.m_ResourcesDataType.ToString();
		m_ServerGameIP.text = CSNetworkManager.host + ":" + CSNetworkManager.port;
	}
}
