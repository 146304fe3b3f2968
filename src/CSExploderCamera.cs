using UnityEngine;

/// <summary>
/// The cameras that show a fighter's outfit being blown apart in broken mode: one per fighter,
/// indexed by ROLE_TYPE (ENEMY, PLAYER). At most one is shown at a time.
/// </summary>
public class CSExploderCamera : MonoBehaviour
{
	public static CSExploderCamera s_instance;

	[SerializeField]
	private Camera[] m_Camera;

	private void Awake()
	{
		s_instance = this;
		HideCamera();
	}

	private void OnDestroy()
	{
		if (s_instance == this)
		{
			s_instance = null;
		}
	}

	public void ShowCamera(ROLE_TYPE Type)
	{
		if (m_Camera == null)
		{
			return;
		}
		for (int i = 0; i < m_Camera.Length; i++)
		{
			if (m_Camera[i] != null)
			{
				m_Camera[i].gameObject.SetActive(i == (int)Type);
			}
		}
	}

	public void HideCamera()
	{
		if (m_Camera == null)
		{
			return;
		}
		foreach (Camera camera in m_Camera)
		{
			if (camera != null)
			{
				camera.gameObject.SetActive(false);
			}
		}
	}
}
