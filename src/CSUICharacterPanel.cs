/*
 * Sets up the character screen. Awake clones the boxing-hall menu prefab under this panel and
 * hides it. Start then moves the camera, switches that menu to its character mode and brings both
 * menus in.
 */
using UnityEngine;
using Holoville.HOTween;

public class CSUICharacterPanel : MonoBehaviour
{
	[SerializeField] private GameObject m_boxingHallMenu = null;
	
	public static CSUICharacterPanel instance
    {
        get; private set;
    }
	
	// Use this for initialization
	void Awake ()
    {
		instance = this;
		
		GameObject boxingHallMenu = GameObject.Instantiate( m_boxingHallMenu ) as GameObject;
		// Copying the prefab name drops the "(Clone)" suffix that Unity adds on instantiation.
		boxingHallMenu.name = m_boxingHallMenu.name;
		
		boxingHallMenu.transform.parent = this.transform;
		boxingHallMenu.transform.localScale = Vector3.one;
		
		CSUIBoxingHallMenu script = boxingHallMenu.GetComponent<CSUIBoxingHallMenu>();
		script.Show(false);
	}
	
	void OnDestroy()
	{
		// Only the panel that registered itself clears the static reference.
		if(instance == this)
		{
			instance = null;
		}
	}
	
	// Use this for initialization
	void Start ()
    {		
		CSTakeCamera.TakeCameraTo( 0, EaseType.Linear, 0.2f );
		
		CSUIBoxingHallMenu.instance.SetOnCharacter();
		
		CSUIBoxingHallMenu.instance.BringPanel();
		CSUISelectCharacter.instance.BringPanel();
		
		CSInterfaceBattleLoading.s_instance.SetVisible( false, null, false );
	}
	
	public static void OpenPanel()
	{
		CSUIsManager.s_LoadMainUI( "InterfaceCharacter", "InterfaceBoxingHall", null );
	}
}
