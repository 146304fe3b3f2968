/*
 * Keeps a static instance while it exists. On start, it hides basic info, role light and battle
 * loading. On destroy, it clears the instance and, unless quitting, changes music and hides item
 * messages.
 */
using UnityEngine;

public class CSInterfaceLoveRoom : MonoBehaviour 
{
	public static CSInterfaceLoveRoom		s_instance		= null;
	
	// 调用初始化
	void Awake()
	{
		s_instance = this;
	}
	
	void OnDestroy()
	{
		s_instance		= null;
		if(!CSGameApplication.isQuitting)
		{
			CSAudioManager.m_AudioManager.ChangeMusic(5, true);
			CSMessageItem.s_instance.OnMessageHide ();
		}
	}
	
	void OnEnable()
	{	
	}
	
	void OnDisable()
	{
		
	}
	
	// 开始
	void Start () 
	{
		CSInterfaceBasicInfo.s_instance.OnBasicDisplay (BASICINFO.NULL);
		CSCharManager.instance.SetRoleLightActive (ROLE_LIGHT.NULL);
		CSInterfaceBattleLoading.s_instance.SetVisible (false);
	}
} 
