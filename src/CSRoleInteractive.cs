/*
 * Runs the idle talk and touch reactions of the player character. Start registers PlayAnimation as
 * the touch callback for this location, loads the animator and schedules the first line after 1
 * second unless OnlyTouch is set. PlayAnimation plays the queued line's animation, face, voice and
 * speech bubble. The bubble's fade-out calls TalkEnd, which schedules the next line. Update
 * raycasts screen clicks onto named body colliders, records the touch and eases the model back to
 * its unrotated pose. OnDestroy undoes the shared face, audio, callback and touch state.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using SmoothMoves;

public class CSRoleInteractive : MonoBehaviour {
	
	[SerializeField] private CSRoleInteractiveLoc						m_Loc				= CSRoleInteractiveLoc.Lobby;
	
	[SerializeField] private UILabel									m_TalkText;
	[SerializeField] private UISprite									m_Dialog;
	
	
	/// <summary>
	/// Face for the current line: set to 1 at once, then to the line's face after 1.5 seconds.
	/// </summary>
	private int															m_FaceState;
	
	private Animator													m_Animator;
	
	[SerializeField] private Camera										m_Camera;
	[SerializeField] private bool										m_RaycastOnlyRole;
	
	[SerializeField] private float										m_ChangeStateTime	= 10.0f;
	[SerializeField] private bool										OnlyTouch			= false;

	private RaycastHit													m_RaycastHit;
	
	/// <summary>
	/// Shared touch flag: cleared when a line starts and set again by CanTouch once the voice
	/// length has passed.
	/// </summary>
	public static bool													s_CanTuoch			= false;
	
	void OnDestroy()
	{
		// Skipped while the application is quitting. Otherwise the face, callback, audio, animator
		// flag and touch flag are reset for the next screen.
		if (!CSGameApplication.isQuitting) {
			if( CSCharManager.instance != null )
			{
				CSCharManager.instance.GetFaceManager(ROLE_TYPE.PLAYER).ChangeState( 0 );
			}
			
			CancelInvoke();
			
			CSDataCenter.s_instance.ClearTouchRoleCallback( m_Loc );
			
			CSRoleAudio.s_instance.Stop();
			
			if( m_Animator != null )
			{
				m_Animator.SetBool( "inChange", false );
			}
			
			s_CanTuoch = false;
		}
	}

	private string m_Color;

	void Awake()
	{
		if( m_TalkText != null )
		{
			// The label's inspector colour is kept as a BBCode prefix and the label set to white,
			// so the text colour comes only from the markup closed by "[-]".
			m_Color = CSColor.GetBBCode( m_TalkText.color );
			m_TalkText.color = Color.white;
		}
	}

	// Use this for initialization
	void Start () {
		
		CSCharManager.instance.SetRoleLightActive( ROLE_LIGHT.EQUIP );
		
		CSDataCenter.s_instance.SetTouchRoleCallback( m_Loc, PlayAnimation );
		
		CSCharManager.instance.ChangePlayerAnimatorController( 0, ROLE_TYPE.PLAYER );
		
		// The controller returned by the second call is the one this script drives.
		m_Animator = CSCharManager.instance.ChangePlayerAnimatorController( 2, ROLE_TYPE.PLAYER );
		
		if( m_Camera == null && CSCameraBreastWave.m_instance != null )
		{
			m_Camera = CSCameraBreastWave.m_instance.m_Camera;
		}
		
		FaceStateReply();
		
		s_CanTuoch = false;
		
		if( m_Dialog != null )
		{
			m_Dialog.alpha = 0.0f;
		}
		// The serialized idle delay is replaced by the current role's standby time.
		m_ChangeStateTime =  CSRoleSettingData.GetRoleDataByID (CSDataCenter.m_PKRoleInfo.RoleID).m_TalkStandbyTime;
		if( !OnlyTouch )
		{
			Invoke("PlayAnimation",1);
		}
	}
	bool m_RotateIdentity;
	// Update is called once per frame
	void Update () {
	
		if( m_RotateIdentity )
		{
			RotateIdentity();
		}
		
		// A rotation drag of more than 1.0 while touch is blocked cancels the easing back to the
		// default pose.
		if( !s_CanTuoch && CSRotateCharacter.instance != null  
			&& CSRotateCharacter.instance.m_isRotatingRole
			&& CSRotateCharacter.instance.m_AddRotateAngle > 1.0f )
		{
			m_RotateIdentity = false;
		}
		
		if( m_Camera == null )
		{
			return;
		}
		
		if( m_Animator == null )
		{
			return;
		}
		
		if( Input.GetMouseButtonDown(0) )
		{
			// Without the role-only mask, clicks that NGUI also registers as touches are ignored.
			if( !m_RaycastOnlyRole && UICamera.touchCount != 0 )
			{
				return;
			}
			Ray ray = m_Camera.ScreenPointToRay(Input.mousePosition);
			bool hitResult;
			if( !m_RaycastOnlyRole )
			{
				hitResult = Physics.Raycast( ray, out m_RaycastHit, 1000 );
			}
			else
			{
				// The mask limits the ray to layer 12 only.
				int layerMask = ( 1 << 12 );
				hitResult = Physics.Raycast( ray, out m_RaycastHit, 1000, layerMask );
			}
			
			if( hitResult )
			{
				// Each body collider records a different touch id (1, 3 or 2). Only the first also
				// triggers the "BreastWave" animation.
				if( m_RaycastHit.collider.name == "BreastFront" )
				{
					CSDataCenter.s_instance.AddRoleInteractiveData( CSRoleInteractiveType.TouchRole, 1, m_Loc );
					m_Animator.SetTrigger( "BreastWave" );
					m_RotateIdentity = true;
				}
				else if( m_RaycastHit.collider.name == "WaistFront" )
				{
					CSDataCenter.s_instance.AddRoleInteractiveData( CSRoleInteractiveType.TouchRole, 3, m_Loc );
					m_RotateIdentity = true;
				}
				else if( m_RaycastHit.collider.name == "Thigh" )
				{
					CSDataCenter.s_instance.AddRoleInteractiveData( CSRoleInteractiveType.TouchRole, 2, m_Loc );
					m_RotateIdentity = true;
				}
			}
		}
	}
	
	void CanTouch()
	{
		s_CanTuoch = true;
	}
	
	/// <summary>
	/// Each frame moves 20% of the remaining angle toward identity. Easing stops once a frame
	/// starts already at identity.
	/// </summary>
	void RotateIdentity()
	{
		Quaternion originalRotation = CSCharManager.instance.m_Player.transform.localRotation;
		Quaternion targetRotation = Quaternion.Slerp( originalRotation, Quaternion.identity, 0.2f );
		CSCharManager.instance.m_Player.transform.localRotation = targetRotation;
		
		if( originalRotation == Quaternion.identity )
		{
			m_RotateIdentity = false;
		}
	}
	
	void PlayAnimation()
	{
		// Cancels every pending invoke on this script, including an already scheduled
		// PlayAnimation, so a touch replaces the idle timer.
		CancelInvoke();
		
		s_CanTuoch = false;
		CSDatabase.CSRoleInteractive data = CSDataCenter.s_instance.GetRoleInteractiveData( m_Loc );
		
		// Length falls back to 4 seconds with no current clip. It is read again once the new line
		// plays, so the new clip's length sets the touch lock and bubble hold.
		float length = 4;
		if( CSRoleAudio.s_instance != null && CSRoleAudio.s_instance.NowClip != null )
		{
			length = CSRoleAudio.s_instance.NowClip.length;
		}
		
		if( data != null )
		{
			if( m_Dialog != null )
			{
				HOTween.Kill( m_Dialog );
			}
			
			if( data.m_TalkData.ContainsKey( CSDataCenter.m_PKRoleInfo.RoleID ) )
			{
				
				if( data.m_Animation.ContainsKey( CSDataCenter.m_PKRoleInfo.RoleID ) )
				{
					m_Animator.SetInteger( "state", data.m_Animation[CSDataCenter.m_PKRoleInfo.RoleID] );
					m_Animator.SetBool( "inChange", true );
				}
				else
				{
					Debug.Log("RoleInteractive " + CSDataCenter.m_PKRoleInfo.RoleID + " Animation not found" );
				}
				
				m_FaceState = 1;
				CSCharManager.instance.GetFaceManager(ROLE_TYPE.PLAYER).ChangeState( m_FaceState );
				
				Invoke("FaceStateChange", 1.5f);
				
				if( data.m_Face.ContainsKey( CSDataCenter.m_PKRoleInfo.RoleID ) )
				{
					m_FaceState = data.m_Face[CSDataCenter.m_PKRoleInfo.RoleID];
				}
				else
				{
					Debug.Log("RoleInteractive " + CSDataCenter.m_PKRoleInfo.RoleID + " Face not found" );
				}
				
				if( m_Dialog != null )
				{
					// TalkEnd is reached only through this fade-out callback, so the next idle
					// line is scheduled only when a dialog sprite is set.
					CSCommonFunctionScript.AlphaBlending( m_Dialog, 0.5f, 1, delegate() {
						
						CSCommonFunctionScript.AlphaBlending( m_Dialog, 0.5f, 0, TalkEnd, length );
					} );
				}
				
				CSRoleAudio.s_instance.PlayRoleAudio( data.m_TalkData[CSDataCenter.m_PKRoleInfo.RoleID], CSDataCenter.m_PKRoleInfo.RoleID );
				length = CSRoleAudio.s_instance.NowClip != null ? CSRoleAudio.s_instance.NowClip.length : 4;
				
				if( m_TalkText != null )
				{
					m_TalkText.text = m_Color + CSLocalization.Get( data.m_TalkData[CSDataCenter.m_PKRoleInfo.RoleID] ) + "[-]";
				}
			}
			else
			{
				if( m_TalkText != null )
				{
					m_TalkText.text = string.Empty;
				}
				
				Debug.Log("RoleInteractive " + CSDataCenter.m_PKRoleInfo.RoleID + " Talk not found" );
			}
			
			// The queued line is removed after use, whether or not talk data was found for this
			// role.
			CSDataCenter.s_instance.RemoveRoleInteractiveData( m_Loc );
		}
		
		Invoke("CanTouch", length);
		// Clears "inChange" 0.2 seconds after PlayAnimation sets it.
		Invoke("InChange",0.2f);
	}
	
	void TalkEnd()
	{
		if( !OnlyTouch )
		{
			Invoke("PlayAnimation", m_ChangeStateTime);
		}
		
		FaceStateReply();
	}
	
	void FaceStateChange()
	{
		CSCharManager.instance.GetFaceManager(ROLE_TYPE.PLAYER).ChangeState( m_FaceState );
	}
	
	void FaceStateReply()
	{
		CSCharManager.instance.GetFaceManager(ROLE_TYPE.PLAYER).ChangeState( 0 );
	}
	
	void InChange()
	{
		m_Animator.SetBool("inChange", false);
	}
}
