/*
 * Root of the item screen. Start hides the loading overlay, moves the camera, creates the
 * character rotation collider and opens the tab bar, and Update rotates the character each frame.
 * The player's rotation is reset both when the panel wakes and when it is destroyed.
 */
using Holoville.HOTween;
using UnityEngine;
using FarmLoadParamsKey = CSQuestManager.FarmLoadParamsKey;

public class CSUIItemPanel : MonoBehaviour 
{
	public static CSUIItemPanel instance { get; private set; }
	
	public Transform m_CenterAnchor;

	private void Awake()
	{
		instance = this;

		if (CSCharManager.instance != null) 
		{
			CSCharManager.instance.m_Player.transform.localRotation = Quaternion.identity;
		}
	}
	
	private void OnDestroy()
	{
		if (instance == this)
			instance = null;

		// The reset is skipped once the application is quitting.
		if(CSGameApplication.isQuitting == false && CSCharManager.instance != null)
		{
			CSCharManager.instance.m_Player.transform.localRotation = Quaternion.identity;
		}
	}
	
	private void Start()
	{
		CSInterfaceBattleLoading.s_instance.SetVisible(false, null);
		CSTakeCamera.TakeCameraTo(2, EaseType.Linear, 0.2f);
		CSRotateCharacter.instance.CreateRoleCollider(this.transform);
		CSUIItemMenu.instance.BringPanel();
	}

	private void Update()
	{
		CSRotateCharacter.instance.RotateCharacter();
	}
	
	public static void OpenPanel()
	{
		CSUIBoxingHallMenu.instance.SetOnItem();
		CSUIsManager.s_LoadMainUI("InterfaceItem", "InterfaceBoxingHall");
	}
};
