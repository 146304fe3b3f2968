/*
 * Controls the equipment screen. OpenPanel loads or reuses it, and ShowUI opens the requested
 * category. While the screen lives, Update rotates the player model every frame using the role
 * collider created in Start. Destroying it resets the player's rotation.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class CSUIEquipmentPanel : MonoBehaviour
{
    static public CSUIEquipmentPanel instance { get; private set; }

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
		// The rotation reset is skipped when quitting or when no character manager exists.
		if(!CSGameApplication.isQuitting && CSCharManager.instance != null)
		{
			CSCharManager.instance.m_Player.transform.localRotation = Quaternion.identity;
		}
    }

    // Use this for initialization
    void Start()
    {
        CSRotateCharacter.instance.CreateRoleCollider(transform);

		// The battle loading screen is hidden once this screen starts.
		CSInterfaceBattleLoading.s_instance.SetVisible(false);

    }

    // Update is called once per frame
    void Update()
    {
        CSRotateCharacter.instance.RotateCharacter();
    }

	/// <summary>
	/// Static, so the requested category is kept through the asynchronous load until ShowUI runs.
	/// </summary>
	public static CSUICategory.CategoryType m_DefaultOpenType = CSUICategory.CategoryType.None;
	public GameObject m_SkillButton;
	/// <summary>
	/// True only when OpenPanel had to load the screen; ShowUI then also brings in the category
	/// panel.
	/// </summary>
	static bool m_FirstEnterEquipmentPanel = false;
	static public bool isShow
	{
		get { return (null != instance); }
	}
	static public void OpenPanel(CSUICategory.CategoryType type = CSUICategory.CategoryType.None)
	{
		m_DefaultOpenType = type;
		if( isShow)
		{
			// Alive
			m_FirstEnterEquipmentPanel = false;
			ShowUI();
		}
		else
		{
			m_FirstEnterEquipmentPanel = true;
			// ShowUI runs as the load callback once the screen has loaded.
			CSUIsManager.s_LoadMainUI("InterfaceEquipment", "InterfaceBoxingHall", ShowUI);
		}
	}

	static public void ShowUI()
	{
        CSUIRoleAttribute.instance.SetSkillButtonActive(false);

		if(m_FirstEnterEquipmentPanel)
		{
            // Update Role Model
            CSUICategory.instance.BringPanel();
		}

		switch(m_DefaultOpenType)
		{
		case CSUICategory.CategoryType.Hair:
			CSUICategory.instance.OnHairClick();
			break;
		case CSUICategory.CategoryType.Bikini:
			CSUICategory.instance.OnBikiniClick();
			break;
		case CSUICategory.CategoryType.Gloves:
			CSUICategory.instance.OnGloveClick();
			break;
		case CSUICategory.CategoryType.Shoes:
			CSUICategory.instance.OnShoesClick();
			break;
		case CSUICategory.CategoryType.Waist:
			CSUICategory.instance.OnWaistClick();
			break;
        case CSUICategory.CategoryType.Accessory:
            CSUICategory.instance.OnAccessoryClick();
            break;
		case CSUICategory.CategoryType.Skill:
                // The skill category also advances a running tutorial before it opens.
                if (CSTutorialManager.Instance.IsInTutorial())
                {
                    CSTutorialManager.Instance.DoTutorial();
                }
			CSUICategory.instance.OnSkillClick();
            break;
        case CSUICategory.CategoryType.Skill2:
            CSUICategory.instance.OnSkill2Click();
            break;
        case CSUICategory.CategoryType.PassiveSkill:
            CSUICategory.instance.OnPassiveSkillClick();
            break;
		case CSUICategory.CategoryType.None:
		default:
            // With no category, the camera moves and the base role info and equipped items are
            // shown.
            CSTakeCamera.TakeCameraTo(2, EaseType.Linear);
            CSUIRoleAttribute.instance.BringPanel(CSUIRoleAttribute.ShowType.BASE_INFO);
            CSUIRoleEquiped.instance.BringPanel();
			break;
		}
	}
}
