/*
 * Acts as the root of the logistics screen. While enabled it hides the character manager's object
 * and re-shows it on disable. Start opens the type menu and the equipped panel. OnDestroy resets
 * the player's rotation unless the application is quitting.
 */
using UnityEngine;

public class CSUILogisticsPanel : MonoBehaviour
{
	public static CSUILogisticsPanel instance{ get;private set; }

	void Awake ()
	{
		instance = this;
	}
	
	void OnDestroy()
	{
		if(instance == this)
		{
			instance = null;
		}

		if(!CSGameApplication.isQuitting && CSCharManager.instance != null)
		{
			CSCharManager.instance.m_Player.transform.localRotation = Quaternion.identity;
		}
	}

	void OnEnable()
	{
		if(CSCharManager.instance != null)
		{
			CSCharManager.instance.gameObject.SetActive(false);
		}
	}

	void OnDisable()
	{
		if(CSCharManager.instance != null)
		{
			CSCharManager.instance.gameObject.SetActive(true);
		}
	}

	void Start()
	{
		CSInterfaceBattleLoading.s_instance.SetVisible(false);
		CSTakeCamera.TakeCameraTo(0);
		CSUILogisticsMenu.instance.BringPanel();
		CSUILogisticsEquiped.instance.BringPanel();
	}
	
	public static void OpenPanel()
	{
		// Loads the logistics interface by name, with the boxing hall interface as the second
		// argument.
		CSUIsManager.s_LoadMainUI("InterfaceLogistics", "InterfaceBoxingHall");
	}
}
