/*
 * Wanders an NPC sprite around a rectangular area of the lobby map with a string-keyed state
 * machine. Awake registers enter, per-tick and leave actions for Idle, Move, Talk and Dead.
 * ChangeStage runs the old state's leave and the new state's enter, and FixedUpdate runs the
 * current per-tick action while m_StateAccTime counts time in the state. SetData must run before
 * any state: it places the sprite at a random point in the area, picks a texture by alive or dead,
 * and enters Idle or Dead. Clicking the sprite opens the lobby's NPC message.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class CSMapAI : MonoBehaviour {
	//-------------------------
	//狀態
	enum AIState{
		Idle, 						//閒置動作
		Move,						//走動
		Talk,						//對話
		Dead, 						//死亡
	}
	
	[SerializeField] CSTexture m_AIPic = null;						//AI圖形
	[SerializeField] UISprite m_TalkIcon = null;					//對話圖示
	[SerializeField] float m_IdleTime;								//閒置時間
	[SerializeField] float m_MoveSpeed; 							//移動速度
	[SerializeField] float m_TalkTime; 								//我在聊天中
	
	UISprite m_MoveRange = null; 									//移動範圍
	/// <summary>
	/// Maps each state name to a three-entry list: index 0 enter, 1 per-tick, 2 leave. m_StateData
	/// points at the current entry.
	/// </summary>
	Dictionary<string, List<System.Action>> m_State = new Dictionary<string, List<System.Action>>();
	List<System.Action> m_StateData = null;							//狀態程式
	float m_StateAccTime = 0;
	/// <summary>
	/// Seconds a timed state lasts before Do_Idle or Do_Talk switches; Dead uses float.MaxValue.
	/// </summary>
	float m_StateLeaveTime = 0;					//狀態離開時間
	Vector3 m_InitScale;
	AIState m_AIState;
	//-----------------
	
	//-------------------------
	void Awake (){
		// The base scale is captured once, so facing flips mirror it without compounding.
		m_InitScale = m_AIPic.transform.localScale;
		m_TalkIcon.gameObject.SetActive( false );
		
		NewState( AIState.Idle.ToString(), Enter_Idle, Do_Idle, Leave_Idle );
		NewState( AIState.Move.ToString(), Enter_Move, Do_Move, Leave_Move );
		NewState( AIState.Talk.ToString(), Enter_Talk, Do_Talk, Leave_Talk );
		NewState( AIState.Dead.ToString(), Enter_Dead, Do_Dead, Leave_Dead );
	}
	
	//新增狀態
	void  NewState ( string StateName, System.Action EnterState, System.Action DoState, System.Action EndState ){
		// A duplicate name keeps the first registration.
		if( m_State.ContainsKey( StateName ) ){
			return;
		}
		
		List<System.Action> Temp = new List<System.Action>();
		Temp.Add( EnterState );
		Temp.Add( DoState );
		Temp.Add( EndState );
		m_State.Add( StateName, Temp );
	}
	
	//設定資料
	public void  SetData ( UISprite MoveRange, string RoleID, bool IsDead, int depth = -1 ){
		// m_MoveRange must be stored before GetRandomPos reads it, and the scale is reset so an
		// earlier flip does not carry over.
		m_MoveRange = MoveRange;
		m_AIPic.transform.localScale = m_InitScale;
		m_AIPic.transform.localPosition = GetRandomPos();
		
		// With int arguments Random.Range excludes the upper bound, so this yields 0 or 1 and
		// mirrors the sprite half the time.
		if( Random.Range(0,2) > 0 ){
			m_AIPic.transform.localScale = new Vector3( -m_InitScale.x, m_InitScale.y, m_InitScale.z );
		}
		
		//依死活而更換圖片
		if( IsDead == false ){
			m_AIPic.SetTexture( "NPC", "Texture/Character/" + RoleID, depth );
			ChangeStage( AIState.Idle );
		}
		else {
			m_AIPic.SetTexture( "NPC_F", "Texture/Character/" + RoleID, depth );
			ChangeStage( AIState.Dead );
		}
	}
	
	//按下
	void  OnClick (){
		CSInterfaceLobby.s_instance.ShowNpcMessage();
	}
	
	//-----------------
	void  FixedUpdate (){
		// Nothing runs until SetData has entered a state.
		if( m_StateData == null ){
			return;
		}
		
		m_StateAccTime += Time.deltaTime;
		m_StateData[1]();//Do 固定更新
	}
	
	//取得隨機位置
	Vector3 GetRandomPos (){
		Vector3 Temp;
		// Offsets from the range's centre by up to half its width and height: a range at (0,0)
		// that is 400 wide gives x between -200 and 200.
		Temp.x = m_MoveRange.transform.localPosition.x + ( m_MoveRange.width * Random.Range( -0.5f, 0.5f ) );
		Temp.y = m_MoveRange.transform.localPosition.y + ( m_MoveRange.height * Random.Range( -0.5f, 0.5f ) );
		Temp.z = 0;
		
		return Temp;
	}
	
	//改變狀態
	void ChangeStage ( AIState State ){
		// The timer is reset first, then the old leave runs before m_StateData is replaced, then
		// the new enter runs.
		m_StateAccTime = 0; //狀態運算時間重置
		m_AIState = State;
		
		//有狀態
		if( m_StateData != null ){
			m_StateData[2]();//Leave 機器等級:離開狀態
		}
		//設定新狀態
		m_StateData = m_State[ State.ToString() ];
		m_StateData[0](); //Enter 機器等級:進入狀態
	}
	
	//===========================================
	//AI-Idle
	//進入閒置
	public void  Enter_Idle (){
		m_StateLeaveTime = m_IdleTime;
	}
	
	//執行閒置
	public void  Do_Idle (){
		if( m_StateAccTime > m_StateLeaveTime ){
			//AI閒置時間到，切換為移動或聊天
			if( Random.Range(0,10) > 5 ){
				ChangeStage( AIState.Move );
			}
			else {
				ChangeStage( AIState.Talk );
			}
		}
	}
	
	//離開閒置
	public void  Leave_Idle (){
		
	}
	//==========================================
	//AI-Move
	//進入移動
	public void  Enter_Move (){
		// The sprite faces the random target before the tween starts; Do_Move stays empty because
		// the tween moves the sprite and MoveEnd changes the state.
		Vector3 TempPos = GetRandomPos();
		
		//依移動目標判斷圖檔左到方向
		if( TempPos.x - m_AIPic.transform.localPosition.x > 0 ){
			m_AIPic.transform.localScale = new Vector3( m_InitScale.x, m_InitScale.y, m_InitScale.z );
		}
		else {
			m_AIPic.transform.localScale = new Vector3( -m_InitScale.x, m_InitScale.y, m_InitScale.z );
		}
		
		float Distance = Vector3.Distance( TempPos, m_AIPic.transform.localPosition );
		// Duration is distance divided by m_MoveSpeed: 300 units at 100 takes 3 s.
		CSCommonFunctionScript.LocalMoveTo( m_AIPic.transform, TempPos, Distance/m_MoveSpeed, EaseType.Linear, MoveEnd );
	}
	
	//移動完畢
	void  MoveEnd (){
		//依圖檔左到方向反轉目標
		m_AIPic.transform.localScale = new Vector3( -m_AIPic.transform.localScale.x, 
		                                            m_AIPic.transform.localScale.y, 
		                                            m_AIPic.transform.localScale.z );
		
		// The sprite is mirrored on arrival, then idles.
		ChangeStage( AIState.Idle );
	}
	
	//執行移動
	public void  Do_Move (){
		
	}
	
	//離開移動
	public void  Leave_Move (){
		
	}
	//===============================================
	//AI-Talk
	//進入聊天
	public void  Enter_Talk (){
		// The talk icon stays up for m_TalkTime seconds, after which Do_Talk always moves on and
		// Leave_Talk hides it.
		m_StateLeaveTime = m_TalkTime;
		
		//顯示對話
		m_TalkIcon.gameObject.SetActive( true );
	}
	
	//執行聊天
	public void  Do_Talk (){
		//等待聊天結束
		if( m_StateAccTime > m_StateLeaveTime ){
			ChangeStage( AIState.Move );
		}
	}
	
	//離開聊天
	public void  Leave_Talk (){
		
		//關閉顯示對話
		m_TalkIcon.gameObject.SetActive( false );
	}
	
	//===================================
	//死亡
	//進入死亡
	public void  Enter_Dead (){
		// Nothing leaves Dead, so the sprite stays here until SetData is called again.
		m_StateLeaveTime = float.MaxValue;
		
		//顯示對話
		m_TalkIcon.gameObject.SetActive( true );
	}
	
	//執行死亡
	public void  Do_Dead (){
		
	}
	
	//離開死亡
	public void  Leave_Dead (){
		
		//關閉顯示對話
		m_TalkIcon.gameObject.SetActive( false );
	}
}
