/*
 * Reads mouse or single-touch input each frame while the game is running, called from
 * CSCommandManager.Update in gesture mode. Holding the right button past a short timer starts a
 * block, and releasing it ends the block. A left-button tap or swipe is resolved in
 * OnTouchCountIsOne_Up, either on release or as soon as the drag passes 10% of the screen width.
 * It is classified by distance and slope into an attack, jab or uppercut, sent with a left or
 * right parameter.
 */
using UnityEngine;

public class CSGestureCommand : MonoBehaviour
{
	public Camera m_Camera;
	public GUISkin m_GUISkin;
	
	public RaycastHit m_RaycastHit;
	public string m_RayHitObj;
	
	/// <summary>
	/// True while a left-button gesture is tracked but not yet resolved; cleared whenever a command
	/// is sent, so the same gesture cannot fire twice.
	/// </summary>
	public bool m_TouchCountO = false;
	public Vector3 m_PosBegan = Vector3.zero;
	public Vector3 m_PosEnded = Vector3.zero;
	public float m_MoveDistance = 0.0f;
	public float m_DistanceX = 0.0f;
	public float m_DistanceY = 0.0f;
	public float m_Slope = 0.0f;
	public int m_TouchCount = 0;
	float m_BlockTimer;
	public bool m_BlockEnable = false;
	private float m_StopTimer = 0.0f;



	public void Run()
	{
		if ( CSGameManager.s_GameState != GAMESTATE.GAMEING )
		{
			return;
		}
		if (CSTutorialManager.Instance.IsInTutorial()
		    && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BoxingCombo
		    && CSTutorialManager.Instance.GetNowTutorial().m_Action != CSTutorialManager.ActionType.Click) {
			return;
		}

		// Right-button branches come first, so they take precedence over left-button handling in
		// the same frame.
		if ( Input.GetMouseButtonDown (1) ){
			//長按
			m_BlockTimer = 0.05f;
			m_BlockEnable = false;
			m_MoveDistance = 0.0f;
			
			m_PosBegan = Input.mousePosition;
			m_PosEnded = Input.mousePosition;
		}else if ( Input.GetMouseButton(1) ){
			// Unscaled time means the 0.05 second hold still starts a block when the game's time
			// scale is changed.
			m_BlockTimer -= Time.unscaledDeltaTime;			
			if ( m_BlockTimer<0.0f ){
				m_BlockEnable = true;
				
				m_TouchCountO = false;				
				m_PosBegan = Vector3.zero;
				m_PosEnded = Vector3.zero;
				m_MoveDistance = 0.0f;
				if ( !CSPlayerStateManager.s_instance.m_IsInBlock ){
					CSCommandManager.OnSendChangeState((int)ACTION.IsBlock,null);
				}		
			}				
		}else if ( Input.GetMouseButtonUp(1) && m_BlockEnable ){
			OnTouchCountIsOne_Up();
		}else if ( Input.GetMouseButtonDown(0)&&UICamera.hoveredObject==null ){			
			m_BlockEnable = false;		
			m_TouchCountO = true;
			m_MoveDistance = 0.0f;
			m_PosBegan = Input.mousePosition;
			m_PosEnded = Input.mousePosition;

			// reset stop timer
			m_StopTimer = 0.0f;
		}else if ( Input.GetMouseButton(0)){
			// A second finger ends the single-finger gesture by resolving it early.
			if ( Input.touches.Length > 1 ) {
				OnTouchCountIsOne_Up();
			} else {
				if ( m_TouchCountO ) {
					m_PosEnded = Input.mousePosition;			
					m_MoveDistance = Vector3.Distance (m_PosBegan,m_PosEnded);
					// A swipe fires mid-drag without waiting for release; the cleared flag keeps
					// the later release from sending it again.
					if ( m_MoveDistance>Screen.width*0.1f ){				
						OnTouchCountIsOne_Up();				
					}
				}		
			}
		}else if ( Input.GetMouseButtonUp (0)){
			m_PosEnded = Input.mousePosition;			
			OnTouchCountIsOne_Up();				
		}
	}
	


	private void OnTouchCountIsOne_Up()	
	{
		if ( m_BlockEnable ){
			m_TouchCountO = false;						
			m_PosBegan = Vector3.zero;
			m_PosEnded = Vector3.zero;
			m_MoveDistance = 0.0f;			
			m_BlockEnable = false;				
			if ( CSPlayerStateManager.s_instance.m_IsInBlock ){
				CSPlayerStateManager.s_instance.m_IsInBlock = false;
			}							
		}
		
		if ( m_TouchCountO ){
			m_MoveDistance = Vector3.Distance(m_PosBegan,m_PosEnded);
			// On a 1000-pixel-wide screen, moves up to 100 pixels count as taps, sided by the half
			// of the screen the touch ended on.
			if ( m_MoveDistance <= Screen.width*0.1f )
			{
				if ( m_PosEnded.x<Screen.width*0.5f ){						
					m_TouchCountO = false;											
					CSCommandManager.OnSendChangeState((int)ACTION.RightAttck,CSGlobalScript.s_LeftDefaultParameter);
				}else{					
					m_TouchCountO = false;											
					CSCommandManager.OnSendChangeState((int)ACTION.RightAttck,CSGlobalScript.s_RightDefaultParameter);
				}	
			}else{
				m_DistanceX = m_PosEnded.x-m_PosBegan.x;
				m_DistanceY = m_PosEnded.y-m_PosBegan.y;
				// From (100,100) to (300,150): dx is 200, dy is 50 and the slope is 0.25, so
				// RightJab is sent with the left parameter. Ending at (150,400) instead gives a
				// slope of 6 with positive dy, which sends RightAppercut with the left parameter.
				m_Slope = m_DistanceY/m_DistanceX;						
				// Slopes within ±1 are jabs sided by dx; steeper upward swipes are uppercuts sided
				// by slope sign; steeper downward swipes send nothing and leave the gesture
				// unresolved.
				if ( m_Slope>=-1.0f&&m_Slope<=1.0f ){
					if ( m_DistanceX>0 ){						
						m_TouchCountO = false;													
						CSCommandManager.OnSendChangeState((int)ACTION.RightJab,CSGlobalScript.s_LeftDefaultParameter);
					}else{						
						m_TouchCountO = false;													
						CSCommandManager.OnSendChangeState((int)ACTION.RightJab,CSGlobalScript.s_RightDefaultParameter);
					}					
				}else if ( m_DistanceY>0&&m_Slope>0 ){					
					m_TouchCountO = false;										
					CSCommandManager.OnSendChangeState((int)ACTION.RightAppercut,CSGlobalScript.s_LeftDefaultParameter);
				}else if ( m_DistanceY>0&&m_Slope<0 ){					
					m_TouchCountO = false;										
					CSCommandManager.OnSendChangeState((int)ACTION.RightAppercut,CSGlobalScript.s_RightDefaultParameter);
				}
			}
			
			
			
		}		
	}
}
