/*
 * Root of the training screen. Awake creates the boxing hall menu from its prefab under this
 * object and keeps it hidden. Start hides the loading screen, moves the camera and brings in the
 * nameplate, attribute list and hall menu, and Update rotates the character each frame. OpenPanel
 * loads this interface through CSUIsManager.
 */
using UnityEngine;

public class CSUITrainingPanel : MonoBehaviour {

    public static CSUITrainingPanel instance
    {
        get;
        private set;
    } 

    [SerializeField]
    GameObject m_boxingHallMenu;

    void Awake()
    {
        instance = this;

        // The copy takes the prefab's name rather than the default clone name.
        GameObject go = (GameObject)Instantiate(m_boxingHallMenu);
        go.name = m_boxingHallMenu.name;
        go.transform.parent = transform;
        go.transform.localScale = Vector3.one;
        CSUIBoxingHallMenu menu = go.GetComponent<CSUIBoxingHallMenu>();
        menu.Show(false);
    }

	void OnDestroy ()
	{
		if (instance == this)
		{
			instance = null;
		}

        // Resets the player's rotation on leaving the screen, but this is skipped while the
        // application is quitting.
        if ( !CSGameApplication.isQuitting )
        {
            if ( CSCharManager.instance != null )
                CSCharManager.instance.m_Player.transform.localRotation = Quaternion.identity;
        }
	}

    void Start()
    {
        CSInterfaceBattleLoading.s_instance.SetVisible(false, null, false);

        //Take Camera
        CSTakeCamera.TakeCameraTo(5, Holoville.HOTween.EaseType.Linear, 0.2f);
        CSRotateCharacter.instance.CreateRoleCollider(transform);
        CSUIRoleNameplate.instance.BringPanel();
        CSUITrainingContents.instance.BringPanel(CSUITrainingMenu.TrainingType.Ability);
        CSUIBoxingHallMenu.instance.BringPanel();
        CSUIBoxingHallMenu.instance.SetOnTraining();

        CSCharManager.instance.SetRoleLightActive(ROLE_LIGHT.EQUIP);
    }

	void Update()
	{	
        CSRotateCharacter.instance.RotateCharacter();
	}

    public static void OpenPanel()
    {
        CSUIsManager.s_LoadMainUI("InterfaceTraining", "InterfaceBoxingHall", null);
    }
}
