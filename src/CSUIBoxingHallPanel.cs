/*
 * Root of the boxing hall screen. Awake copies the menu prefab under itself and calls Show(true)
 * on it. Start places the click collider used by character rotation, moves the camera, slides in
 * the role info, nameplate and menu, hides the loading screen, and sets the role light and the
 * training menu default. Update drives the drag rotation every frame. OpenPanel loads the scene
 * and UI through CSUIsManager. OnDestroy resets the player's rotation to identity unless the
 * application is quitting.
 */
using UnityEngine;
using Holoville.HOTween;

public class CSUIBoxingHallPanel : MonoBehaviour
{
    #region static access
    public static CSUIBoxingHallPanel instance { get; private set; }
    #endregion

    #region inspector fields
    [SerializeField]
    private GameObject m_boxingHallMenu;
    #endregion

    #region private fields
    private GameObject m_background;
    #endregion

    #region MonoBehaviour methods
    void Awake()
    {
        // Instantiating the menu runs its Awake, which sets CSUIBoxingHallMenu.instance; Start
        // uses that instance for BringPanel.
        instance = this;

        // create boxing hall menu
        GameObject defaultMenuObject = GameObject.Instantiate(m_boxingHallMenu) as GameObject;
        defaultMenuObject.name = m_boxingHallMenu.name;
        defaultMenuObject.transform.parent = transform;
        defaultMenuObject.transform.localScale = Vector3.one;

        var boxingHallMenu = defaultMenuObject.GetComponent<CSUIBoxingHallMenu>();
        boxingHallMenu.Show(true);
    }

    void OnDestroy()
    {
        if(instance == this)
        {
            instance = null;
        }
        // Skipped while quitting. Otherwise the yaw left by drag rotation is undone so the player
        // faces forward again.
        if (CSGameApplication.isQuitting == false)
        {
            if (CSCharManager.instance != null)
            {
                CSCharManager.instance.m_Player.transform.localRotation = Quaternion.identity;
            }
        }
        
    }


    // Use this for initialization
    void Start() 
    {
        //创建射线碰撞器提供点选
        CSRotateCharacter.instance.CreateRoleCollider(transform);

        // Moves to camera spot 2 over 0.2 seconds with linear easing.
        CSTakeCamera.TakeCameraTo(
            index: 2,
            easetype: EaseType.Linear,
            durationtime: 0.2f);

        CSUIRoleInfo.instance.BringPanel();
        CSUIRoleNameplate.instance.BringPanel();
        CSUIBoxingHallMenu.instance.BringPanel();

        // close loading scene forced
        CSInterfaceBattleLoading.s_instance.SetVisible(
            IsVisible: false, Text: null, ShowVersion: false);
        
        CSCharManager.instance.SetRoleLightActive(ROLE_LIGHT.EQUIP);

        CSUITrainingMenu.m_DefaultOpenType = CSUITrainingMenu.TrainingType.Ability;
    }
    
	// Update is called once per frame
	void Update () 
    {
        // Each frame hands input to the shared rotator, which needs the collider made in Start.
        CSRotateCharacter.instance.RotateCharacter();
	}
	#endregion

    #region public methods
    public static void OpenPanel(string NowInferfaceName)
    {
        CSUIsManager.s_LoadScene_NextUI("Hallroad", "InterfaceBoxingHall", NowInferfaceName, () =>
            {
                CSCharManager.instance.ChangePlayerAnimatorController(index: 0, roleType: ROLE_TYPE.PLAYER);  
                CSInterfaceBasicInfo.s_instance.OnBasicDisplay(BASICINFO.ALL_RETURN);
            });
    }
    #endregion
}
