/*
 * Drives the in-fight text effects: announcement banners (fight, down and the KO variants),
 * floating damage numbers, critical-hit and miss pop-ups, and a combo hit counter. Banners play on
 * fixed CSPlayEffect objects and hand the caller's callback to Play. Damage, critical and miss
 * effects are spawned with PlayClone under their attach objects. The hit counter stays up on a
 * timer that Run counts down, and CloseTextHit hides it once that timer has run out and the
 * player's continuous-hit state is off.
 */
using UnityEngine;
using System;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class CSInterfaceGameText : MonoBehaviour {

	[SerializeField] private CSPlayEffect m_Text_Down; 
	[SerializeField] private CSPlayEffect m_Text_Fight; 
	[SerializeField] private CSPlayEffect m_Text_Miss; 
	[SerializeField] private CSPlayEffect m_Text_KO; 
	[SerializeField] private CSPlayEffect m_Text_TKO; 

	[SerializeField] private CSPlayEffect m_Text_BeKO;
	[SerializeField] private CSPlayEffect m_Text_BeTimeKO;

	[SerializeField] private GameObject m_AttachComboHit;
	[SerializeField] private CSPlayEffect m_Text_FirstHit; 
	[SerializeField] private CSPlayEffect m_Text_Hit; 
	[SerializeField] private CSPlayEffect m_Text_Hitbg; 
	[SerializeField] private CSPlayEffect m_Text_HitNumber; 
	
	[SerializeField] private UISprite[] m_HitNumberSprite; 
	
	
	[SerializeField] private GameObject m_AttachDamage;
	[SerializeField] private UITexture m_Text_DamageMiss; 
	[SerializeField] private CSPlayEffect m_Text_Damage; 
	[SerializeField] private UISprite[] m_Text_DamageIndex; 	
	
	[SerializeField] private GameObject m_AttachCritHit;
	[SerializeField] private CSPlayEffect m_Text_CriticalHit; 
	
	/// <summary>
	/// Seconds the hit counter must stay on screen; PlayHit sets it to 0.75 and Run counts it down.
	/// </summary>
	private float m_TextHitTime = 0.0f;
	
	private void Init()
	{
	}
	
	/// <summary>
	/// Uses Time.deltaTime, so it expects one call per frame. Once the timer is at or below zero,
	/// it calls CloseTextHit on every call, and that method returns early until the counter may
	/// actually close.
	/// </summary>
	public void Run()
	{
		if( m_TextHitTime > 0.0f )	{m_TextHitTime -= Time.deltaTime;}
		else	{CloseTextHit();}
	}


	
	public void PlayFight( System.Action PlayEndCB )
	{
		m_Text_Fight.Play( PlayEndCB , false ,float.MaxValue, true ); 
	}
	
	public void PlayKO( System.Action PlayEndCB )
	{
		// The KO banners hide the combine UI first; the null check lets them play when no game
		// interface instance exists.
		if( CSInterfaceGame.s_Instance != null )
			CSInterfaceGame.s_Instance.HideCombineUI();

		m_Text_KO.Play( PlayEndCB , false ,float.MaxValue, true ); 
	}

	public void PlayBeKO( System.Action PlayEndCB )
	{
		if( CSInterfaceGame.s_Instance != null )
			CSInterfaceGame.s_Instance.HideCombineUI();
		
		m_Text_BeKO.Play( PlayEndCB , false ,float.MaxValue, true ); 
	}
	#region BeTimeKo
	public void PlayBeTimeKO( System.Action PlayEndCB )
	{
		m_Text_BeTimeKO.Play( PlayEndCB, false, float.MaxValue ,true ); 
	}
	#endregion
	
	public void PlayTKO( System.Action PlayEndCB )
	{
		if( CSInterfaceGame.s_Instance != null )
			CSInterfaceGame.s_Instance.HideCombineUI();

		m_Text_TKO.Play( PlayEndCB , false ,float.MaxValue, true ); 
	}
	
	/// <summary>
	/// Digit sprites fill from the ones place upward: slot 0 is ones and slot 4 is ten-thousands.
	/// For damage 305, slots 0 to 2 are active and get digits 5, 0 and 3. Zero shows only the miss
	/// texture, negative damage leaves everything hidden, and values above 99999 show only their
	/// lowest five digits.
	/// </summary>
	public void PlayDamage( int damage, bool defense, bool crit )
	{
		m_Text_DamageMiss.gameObject.SetActive( damage == 0 );
		m_Text_DamageIndex[ 0 ].gameObject.SetActive( damage > 0 );
		m_Text_DamageIndex[ 1 ].gameObject.SetActive( damage >= 10 );
		m_Text_DamageIndex[ 2 ].gameObject.SetActive( damage >= 100 );
		m_Text_DamageIndex[ 3 ].gameObject.SetActive( damage >= 1000 );
		m_Text_DamageIndex[ 4 ].gameObject.SetActive( damage >= 10000 );
		
		if( damage > 0 )
		{
			m_Text_DamageIndex[ 0 ].spriteName = GetNumber( damage % 10, defense, crit );
			m_Text_DamageIndex[ 0 ].MakePixelPerfect();
		}
		
		if( damage >= 10 )
		{
			m_Text_DamageIndex[ 1 ].spriteName = GetNumber( (damage / 10) % 10 , defense, crit );
			m_Text_DamageIndex[ 1 ].MakePixelPerfect();
		}
		
		if( damage >= 100 )
		{
			m_Text_DamageIndex[ 2 ].spriteName = GetNumber( (damage / 100) % 10, defense, crit ); 
			m_Text_DamageIndex[ 2 ].MakePixelPerfect();
		}
		
		if( damage >= 1000 )
		{
			m_Text_DamageIndex[ 3 ].spriteName = GetNumber( (damage / 1000) % 10, defense, crit ); 
			m_Text_DamageIndex[ 3 ].MakePixelPerfect();
		}
		
		if( damage >= 10000 )
		{
			m_Text_DamageIndex[ 4 ].spriteName = GetNumber( (damage / 10000) % 10, defense, crit ); 
			m_Text_DamageIndex[ 4 ].MakePixelPerfect();
		}
		
		// The digit sprites are set before cloning, so the spawned clone shows this damage value.
		m_Text_Damage.PlayClone( null, m_AttachDamage, true, true);
	}
	
	/// <summary>
	/// Crit takes precedence over defense: a crit uses s_GetFText_Red, a plain hit uses
	/// s_GetFText_Blue, and a defended non-crit hit uses s_GetFText_Gray.
	/// </summary>
	private string GetNumber( int index, bool defense, bool crit )
	{
		if( crit )
		{
			return CSGlobalScript.s_GetFText_Red( index );
		}
		else if( !defense )		
		{
			return CSGlobalScript.s_GetFText_Blue( index );
		}
		
		return CSGlobalScript.s_GetFText_Gray( index );
	}
   
	/// <summary>
	/// Returns the duration reported by PlayClone so the caller can wait on the effect, and calls
	/// ShakePhone as well.
	/// </summary>
	public float PlayCritiaclHit()
	{
		float duration = m_Text_CriticalHit.PlayClone( null, m_AttachCritHit, true, true);	
		CSCommonFunctionScript.ShakePhone();

		return duration;
	}
	

	public void PlayMiss()
	{
		m_Text_Miss.PlayClone( null, this.gameObject, true, true);
	}	
	
	public void PlayFirstHit()
	{
		m_Text_FirstHit.Play(null, true, float.MaxValue, true);	
	}
	
	/// <summary>
	/// Values under 10 use one digit, and the second sprite is set to the name "Null". Otherwise
	/// slot 0 gets Index / 10 and slot 1 gets Index % 10, so 23 shows 2 then 3. Resetting the timer
	/// to 0.75 keeps the counter up while hits keep arriving.
	/// </summary>
	public void PlayHit(int Index)
	{
		if( Index < 10 )
		{
			m_HitNumberSprite[0].spriteName = CSGlobalScript.s_GetFText_Red(Index);
			m_HitNumberSprite[1].spriteName = "Null";
		}
		else
		{
			m_HitNumberSprite[0].spriteName = CSGlobalScript.s_GetFText_Red(Index / 10);
			m_HitNumberSprite[1].spriteName = CSGlobalScript.s_GetFText_Red(Index % 10);
		}
		
		m_Text_Hit.Play(null, false, float.MaxValue, false);
		m_Text_HitNumber.Play(null, false, float.MaxValue, false);
		
		m_TextHitTime = 0.75f;
	}
	
	/// <summary>
	/// All three checks must pass before hiding: the counter is showing, its timer has expired, and
	/// the player's ContinuousHitEnable is off.
	/// </summary>
	public void CloseTextHit()
	{
		if( !m_Text_Hit.gameObject.activeSelf )	{return;}
		if( m_TextHitTime > 0.0f )				{return;}
		if( CSGameManager.s_instance.m_RolePlayer.ContinuousHitEnable )	{return;}
		
		m_Text_Hit.gameObject.SetActive( false );			
		m_Text_HitNumber.gameObject.SetActive( false );	
	}
	
	
	public void PlayDown( ROLE_TYPE Loser, System.Action PlayEndCB )
	{
		// Only a player loss starts the blur, and it targets the player's character.
		if( Loser == ROLE_TYPE.PLAYER )
		{
			CSCameraBreastWave.m_instance.StartBlur( CSCharManager.instance.m_Player );
		}

		if( CSInterfaceGame.s_Instance != null )
			CSGameManager.s_instance.PlayFlash( 10, 5 );

		CSInterfaceGame.s_Instance.HideCombineUI();

		m_Text_Down.Play( PlayEndCB , false ,float.MaxValue, true ); 

	}
	
}
