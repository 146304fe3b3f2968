/*
 * Implements an on-screen stick, one per side, that maps the knob's offset from centre into fight
 * commands. NGUI press events set the pressed state. While pressed, Update drags the knob to the
 * pointer within a clamped radius and classifies its position each frame. On release the knob
 * recentres, and if no action fired during the press, the release counts as a tap.
 */
using UnityEngine;

public class CSRockerCommand : MonoBehaviour {

	public enum RockerDirection
	{
		left,
		right
	}
	public enum AttackDirection
	{
		left,
		right,
		top,
		bottom
	}



	[SerializeField]	RockerDirection m_RockerDirection;
	[SerializeField]	UISprite m_Sprite;
	[SerializeField]	GameObject m_Controller;

	bool m_IsPress;
	/// <summary>
	/// Set once the current press has produced an action, so the release does not also send a tap.
	/// </summary>
	bool m_IsUse = false;




	void Update()
	{
		//移動Controller
		if ( m_IsPress )
		{
			ChangePosition(Input.mousePosition);
		}
	}



	void OnPress( bool IsPress )
	{
		m_IsPress = IsPress;
		if( !m_IsPress )
		{
			m_Controller.transform.localPosition = Vector3.zero;

			// The knob was just reset to zero, so with one touch this check lands in the dead zone
			// and sends this side's attack.
			if(!m_IsUse)
			{
				CheckAttackDirection(m_Controller.transform.localPosition);
			}
			if ( CSPlayerStateManager.s_instance.m_IsInBlock )
			{
				CSPlayerStateManager.s_instance.m_IsInBlock = false;
			}
		}
	}

	public void RemovePress()
	{
		m_IsPress = false;
		m_Controller.transform.localPosition = Vector3.zero;
	}


	private void ChangePosition( Vector3 position )
	{
		// While blocking, the knob stays where it is, but its position is still classified.
		if ( CSPlayerStateManager.s_instance.CurrentStateIndex != (int)ACTION.IsBlock )
		{
			Vector3 pos = UICamera.currentCamera.ScreenToWorldPoint(position);
			pos.z = 0.0f;
			m_Controller.transform.position = pos;
			// With a sprite width of 200, the knob is clamped to 70 units from centre and the dead
			// zone below spans 40 units.
			m_Controller.transform.localPosition = Vector3.ClampMagnitude(m_Controller.transform.localPosition, (m_Sprite.width) * 0.35f);
		}
		CheckAttackDirection (m_Controller.transform.localPosition);
	}

	
	private void CheckAttackDirection (Vector3 position) 
	{
		// More than one touch requests a block and recentres the knob.
		if (Input.touchCount > 1) 
		{
			if ( !CSPlayerStateManager.s_instance.m_IsInBlock )
			{
				CSCommandManager.OnSendChangeState((int)ACTION.IsBlock,null);
				m_Controller.transform.localPosition = Vector3.zero;
			}

			m_IsUse = true;
		}
		else if ( Vector3.Distance(position,Vector3.zero) < (m_Sprite.width) * 0.2f ) 
		{
			// Inside the dead zone nothing fires while pressed; only the release sends the attack.
			if ( m_RockerDirection ==  RockerDirection.left ) 
			{
				if ( !m_IsPress ) 
				{
					CSCommandManager.OnSendChangeState( ( int )ACTION.RightAttck,CSGlobalScript.s_LeftDefaultParameter );
				}
			}
			else if ( m_RockerDirection ==  RockerDirection.right ) 
			{
				if ( !m_IsPress ) 
				{
					CSCommandManager.OnSendChangeState( ( int )ACTION.RightAttck,CSGlobalScript.s_RightDefaultParameter );
				}
			}
			m_IsUse = false;
		}
		else 
		{
			// Runs every frame while pressed, so the matching command is resent on each frame the
			// knob stays outside the dead zone. For example, a knob at (50,20) has slope 0.4 and
			// positive x, so the left stick sends RightJab with the left parameter.
			float slop = (position.y / position.x);
			if ( slop >= -1.0f && slop <= 1.0f ) 
			{
				if ( position.x < 0.0f ) 
				{
					if ( m_RockerDirection == RockerDirection.left ) 
					{
						CSCommandManager.OnSendChangeState((int)ACTION.LeftJab,CSGlobalScript.s_RightDefaultParameter);
					}
					else if ( m_RockerDirection == RockerDirection.right ) 
					{
						CSCommandManager.OnSendChangeState((int)ACTION.RightJab,CSGlobalScript.s_RightDefaultParameter);
					}
					m_IsUse = true;
				}
				else 
				{
					if ( m_RockerDirection == RockerDirection.left ) 
					{
						CSCommandManager.OnSendChangeState((int)ACTION.RightJab,CSGlobalScript.s_LeftDefaultParameter);
					}
					else if ( m_RockerDirection == RockerDirection.right ) 
					{
						CSCommandManager.OnSendChangeState((int)ACTION.LeftJab,CSGlobalScript.s_LeftDefaultParameter);
					}
					m_IsUse = true;
				}
			}
			else if ( position.y > 0.0f ) 
			{
				if ( m_RockerDirection == RockerDirection.left ) 
				{
					CSCommandManager.OnSendChangeState((int)ACTION.RightAppercut,CSGlobalScript.s_LeftDefaultParameter);
				}
				else if ( m_RockerDirection == RockerDirection.right ) 
				{
					CSCommandManager.OnSendChangeState((int)ACTION.RightAppercut,CSGlobalScript.s_RightDefaultParameter);
				}
				m_IsUse = true;
			}
			else 
			{
				// Pulling down uses skill 0 from the left stick or skill 1 from the right, only
				// when CheckUseSkill allows it.
				if ( m_RockerDirection ==  RockerDirection.left ) 
				{
					if(CSInterfaceGame.s_Skill.CheckUseSkill(0))
					{
						CSInterfaceGame.s_Skill.Use(0);
					}
				}
				else if ( m_RockerDirection ==  RockerDirection.right ) 
				{
					if(CSInterfaceGame.s_Skill.CheckUseSkill(1))
					{
						CSInterfaceGame.s_Skill.Use(1);
					}
				}
				m_IsUse = true;
			}
		}
	}
}
