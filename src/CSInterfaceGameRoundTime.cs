/*
 * Runs the auto-fight countdown between rounds. Show arms a six-second timer, and Update counts it
 * down. At one second, Update turns off the spend UI and schedules the intermission end one second
 * later. FixedUpdate watches the whole-second part of the timer; each time it changes, it pulses
 * the timer sprite, plays a tick sound and redraws the two digit sprites. The static s_Update
 * gates the countdown for every instance at once.
 */
using UnityEngine;
using Holoville.HOTween;

public class CSInterfaceGameRoundTime : MonoBehaviour {

	public static bool s_Update;
	public CSInterfaceGameInterMission m_InterfaceGameInterMission;
	//回合演出
	public UISprite[] Tex_Reciprocal;
	public UISprite m_Reciprocaltimer;
	private int m_param;
	private float m_Time;
	private bool m_IsShow;
	
	/// <summary>
	/// Does nothing outside auto fight; otherwise it resets both digit sprites and arms the
	/// countdown from 6 seconds.
	/// </summary>
	public void Show()
	{
		if(!CSGameManager.s_InAutoFight)
			return;
		gameObject.SetActive(true);
		//回合動畫
		Tex_Reciprocal[0].spriteName = "Null";
		Tex_Reciprocal[1].spriteName = "Null";
		s_Update = true;
		m_IsShow = true;
		m_Time = 6f;
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
	}
	
	void Update()
	{
		if(!s_Update)
			return;
		if(!m_IsShow)
			return;
		
		m_Time -= Time.deltaTime;
		// Stopping at one second leaves room for the one-second Invoke delay, so the intermission
		// ends about six seconds after Show. Zeroing m_Time also makes FixedUpdate clear the
		// digits on its next change.
		if( m_Time <= 1f )
		{
			m_Time = 0f;
			m_IsShow = false;
			m_InterfaceGameInterMission.SpendUIEnable(false);
			Invoke("ClickInterMissionEnd",1);
		}
	}
	
	void ClickInterMissionEnd()
	{
		m_InterfaceGameInterMission.ClickInterMissionEnd();
	}
	
	void FixedUpdate()
	{
		// FixedUpdate reacts only when the truncated second changes, so the pulse and sound fire
		// once per second; from 6 the digits run 6 down to 1.
		int tem = (int)m_Time;
		if( m_param != tem)
		{
			m_param = tem;
			//動畫
			CSCommonFunctionScript.AlphaBlending(m_Reciprocaltimer, 0.2f, 1, null, 0.0f , EaseType.EaseOutSine) ;
			CSCommonFunctionScript.AlphaBlending(m_Reciprocaltimer, 0.4f, 0, null, 0.45f , EaseType.EaseOutSine) ;
			CSCommonFunctionScript.LocalScaleTo(m_Reciprocaltimer.transform, new Vector3(1.5f,1.5f,1.5f), 0.1f, EaseType.EaseInSine, null, 0f , false) ;
			CSCommonFunctionScript.LocalScaleTo(m_Reciprocaltimer.transform, new Vector3(0f,0f,0f), 0.55f, EaseType.EaseInSine, null, 0.45f , false) ;
			
			if(tem != 0)
			{
				CSAudioManager.m_AudioManager.PlaySound (true, 10 + tem, false);
				
				// Example: 12 puts tens digit 1 at x -45 and units digit 2 at x 45; below 10 the
				// tens sprite is parked at x -1000 and the units digit is centred.
				if(tem/10 == 0) 
				{
					Tex_Reciprocal[1].spriteName = "Null";
					Tex_Reciprocal[1].transform.localPosition = new Vector3(-1000f, 0f, 0f);
					Tex_Reciprocal[0].transform.localPosition = new Vector3(0f, 0f, 0f); 
				}
				else 
				{
					Tex_Reciprocal[1].spriteName = "UI00_NumT3_" + (tem/10) % 10;
					Tex_Reciprocal[1].transform.localPosition = new Vector3(-45f, 0f, 0f);
					Tex_Reciprocal[0].transform.localPosition = new Vector3(45f, 0f, 0f);
				}
				Tex_Reciprocal[0].spriteName = "UI00_NumT3_" + tem % 10;
			}
			else
			{
				Tex_Reciprocal[0].spriteName = "Null";
				Tex_Reciprocal[1].spriteName = "Null";
			}
			
			
		}
	}
}
