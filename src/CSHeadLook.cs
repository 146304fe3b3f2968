/*
 * Turns a character's head bone toward a point: either where the mouse is held in the main field,
 * or a followed target object. LookAtTarget records the point and starts a look. LateUpdate runs
 * after animation, so it can blend the bone's rotation toward the point; once the head arrives, it
 * blends back to the animated pose and ends the look. Touch being disabled or the character being
 * rotated ends the look at once. A point behind the spine makes the head turn along the spine's
 * facing instead.
 */
using UnityEngine;

public class CSHeadLook : MonoBehaviour
{
	public bool m_InLook = false;
	public Transform m_boneHead = null;//骨架 Head		
	public Transform m_boneSpine = null;//骨架 Spine	
	
	private int m_Method = 1;
	private Vector3 m_OffsetAngle = new Vector3( 180f, 90f, 90f );

	public GameObject m_Target = null;
	private Vector3 m_targetPosition;
	private Vector3 m_forward;
	private Quaternion m_headRotation;
	private Quaternion m_headRotationTarget;
	private bool m_BeginRotate = false;
	
	void Update()
	{
		if( Input.GetMouseButton( 0 ) )
		{
			if( !CSRoleInteractive.s_CanTuoch )
				return;
			if( CSRotateCharacter.instance != null && CSRotateCharacter.instance.m_isRotatingRole )
				return;
			if( CSGameManager.s_GameState != CSGameManager.GameState.MainField )
				return;
			LookAtTarget( UICamera.mainCamera.ScreenToWorldPoint( Input.mousePosition ) );			
		}
		if( m_Target != null )
		{//跟隨備用
			LookAtTarget( m_Target.transform.position, false );
		}
	}
	
	void LateUpdate()
	{
		if( !m_InLook )
			return;

		if( CSRotateCharacter.instance != null && CSRotateCharacter.instance.m_isRotatingRole )
		{
			m_BeginRotate = false ;
			m_InLook = false ;
			return ;
		}

		if( !CSRoleInteractive.s_CanTuoch )
		{
			m_BeginRotate = false;
			m_InLook = false;
			return;
		}

		float angle = this.CheckAngle();
		if( angle < 0 )
		{//角度
			m_BeginRotate = false;
			// The target lies behind the spine's facing, so the head turns toward a point built
			// from the spine's up vector with x and z scaled by 10.
			this.m_forward = new Vector3( this.m_forward.x * 10, this.m_forward.y, this.m_forward.z * 10 );
			ExecuteRotate( m_forward, 0.1f );
			return;
		}

		switch( m_Method )
		{
		case 0:
			m_boneHead.up = ( m_targetPosition - m_boneHead.position ).normalized;
			m_boneHead.localRotation *= Quaternion.Euler( m_OffsetAngle );
			break;

		case 1:
			if( m_BeginRotate )
			{
				ExecuteRotate( m_targetPosition, 0.1f );
				// A dot product near ±1 means the rotations match, since q and -q give the same
				// orientation; the look then switches to blending back.
				if( Quaternion.Dot( m_headRotationTarget, m_headRotation ) > 0.9999f ||
				   Quaternion.Dot( m_headRotationTarget, m_headRotation ) < -0.9999f )
					m_BeginRotate = false;
			}
			else
			{
				m_headRotationTarget = m_boneHead.rotation;
				// Moves 10% of the remaining way to the animated rotation each frame, overriding
				// the pose until the two match and the look ends.
				m_headRotation = Quaternion.Lerp( m_headRotation, m_boneHead.rotation, 0.1f );
				m_boneHead.rotation = m_headRotation;
				if( Quaternion.Dot( m_headRotationTarget, m_headRotation ) > 0.9999f ||
				   Quaternion.Dot( m_headRotationTarget, m_headRotation ) < -0.9999f )
					m_InLook = false;
			}
			break;
		}
	}
	
	public void LookAtTarget( Vector3 position, bool	isUI = true )
	{
		m_headRotation = this.m_boneHead.rotation;
		m_targetPosition = position;
		float angle = 1;
		float z = m_targetPosition.z;
		// Screen points from the UI camera get x mirrored and z fixed at 1; world targets keep
		// their own x and z.
		if( isUI )
		{
			angle = -1;
			z = 1;
		}
		m_targetPosition = new Vector3( m_targetPosition.x*angle, m_targetPosition.y, z );
		m_BeginRotate = true;
		m_InLook = true;
	}
	
	private float CheckAngle()
	{
		// Compares horizontal directions only: the dot of the spine's up vector and the direction
		// to the target, both with y removed. A negative result means the target is behind, and
		// the sign is all the caller uses.
		m_forward = m_boneSpine.up;
		Vector3 right = ( m_targetPosition - m_boneSpine.position ).normalized;
		
		Vector3 right1 = new Vector3( m_forward.x, 0, m_forward.z );
		Vector3 right2 = new Vector3( right.x, 0, right.z );
		return Vector3.Dot( right1, right2 );
	}
	
	private void ExecuteRotate( Vector3 targetPosition, float speed )
	{
		this.m_headRotationTarget = Quaternion.LookRotation( targetPosition - m_boneHead.position );
		// The fixed offset (180, 90, 90) is applied on top of the look rotation before the 10%
		// slerp.
		this.m_headRotationTarget = this.m_headRotationTarget * Quaternion.Euler( m_OffsetAngle );
		this.m_headRotation = Quaternion.Slerp( this.m_headRotation, this.m_headRotationTarget, speed );
		this.m_boneHead.rotation = this.m_headRotation;
	}
	
	public void LookAtCamera()
	{
	}
	
	public void LookAtNone()
	{
	}
}
