/*
 * Drives the lobby's NPC encounter panel. SetData fills in the name, a random dialogue line and
 * the enemy's pose from the NPC's dead and win flags. It shows either Run Away plus Battle or a
 * lone OK button, and registers CreateBodyFinish so the role image appears only after the enemy
 * body is built. OK either closes the panel or, for a dead NPC, sends a ReportPassers request
 * whose reply lands in ReportPassersOK, subscribed only while the component is enabled. Battle
 * copies floor textures into the current chapter data and loads the fighting UI.
 */
using UnityEngine;
using System.Collections;
using Holoville;
using Holoville.HOTween;

public class CSInterfaceNPC : MonoBehaviour {
	//------------------------------------
	[SerializeField]  UIPanel m_Panel = null;
	[SerializeField]  UILabel m_NpcName = null; 						//NPC名稱
	[SerializeField]  UILabel m_Talk = null; 							//NPC對話
	[SerializeField]  GameObject m_BtnRunAway = null; 					//逃跑
	[SerializeField]  GameObject m_BtnBattle = null; 					//挑戰
	[SerializeField]  GameObject m_BtnOK = null; 						//確認
	[SerializeField]  UITexture m_Role = null;							//角色圖檔
	[SerializeField]  CSInterfaceLobby m_InterfaceLobby = null;
	//-------------------------------------
	//NPC Data
	CSDataCenter.CSNpcData m_NpcData = null;
	//===================================
	void  OnEnable (){
		// This pairs with the removal in OnDisable, so replies reach this panel only while it is
		// active; ReportPassersOK deactivates the object itself, which also unsubscribes it.
		ReportPassersS2C.onRespond += ReportPassersOK;
	}
	
	void  OnDisable (){
		ReportPassersS2C.onRespond -= ReportPassersOK;
	}
	
	//===================================
	public void SetData( CSDataCenter.CSNpcData NpcData ){
		this.gameObject.SetActive( true );
		
		// The role image stays hidden until CreateBodyFinish, registered below through
		// s_CreateEnemyBodyCB, turns it back on.
		m_Role.gameObject.SetActive( false ); 
		CSUIsManager.s_PanelEffect( m_Panel, true, null );
		
		//傳入NPC資料
		m_NpcData = NpcData;
		m_NpcName.text = m_NpcData.m_RoleName;
		
		//設定目前Chapter
		CSGameManager.s_ChapterData = CSDatabase.instance.GetChapterInfoByNpcId( CSDataCenter.s_instance.m_NpcData.m_Role, 
		                                                 						CSDatabase.CSChapterType.NPC );
		
		//設定創立身體後的摸的function
		CSGameManager.s_CreateEnemyBodyCB = CreateBodyFinish;
		CSGameManager.s_FightingNpcInfo = m_NpcData.m_NpcInfo;														
		//顯示對話
		CSDatabase.MessageInfo Info;
		
		//已死亡或未死亡
		if( !m_NpcData.m_IsDead ){
			//未死亡顯示挑戰或逃跑
			m_BtnRunAway.gameObject.SetActive( true ); 
			m_BtnBattle.gameObject.SetActive( true );
			m_BtnOK.gameObject.SetActive( false );
			
			//勝利或失敗
			if( !m_NpcData.m_IsWin ){
				Info = CSDatabase.instance.GetRandomMessageInfo( CSDatabase.MessageInfoType.NPC );
				
				//手部為指著玩家
				CSCharManager.instance.GetFaceManager( ROLE_TYPE.ENEMY ).ChangeState( 0 ); 
			}
			else {
				Info = CSDatabase.instance.GetRandomMessageInfo( CSDatabase.MessageInfoType.NPC_Win );
				//手部為揮手
				CSCharManager.instance.GetFaceManager( ROLE_TYPE.ENEMY ).ChangeState( 5 ); 
			}
			
			//站立
			CSCharManager.instance.ChangePlayerAnimatorController( 1, ROLE_TYPE.ENEMY ); 
			
		}
		else {
			//已死亡顯示確定
			m_BtnRunAway.gameObject.SetActive( false ); 
			m_BtnBattle.gameObject.SetActive( false );
			m_BtnOK.gameObject.SetActive( true );
			
			// A dead NPC offers only OK, so ClickOK takes the server-report path for it.
			Info = CSDatabase.instance.GetRandomMessageInfo( CSDatabase.MessageInfoType.NPC_Lose );
			
			//趴著
			CSCharManager.instance.ChangePlayerAnimatorController( 0, ROLE_TYPE.ENEMY ); 
			//臉倒下
			CSCharManager.instance.GetFaceManager( ROLE_TYPE.ENEMY ).ChangeState( 9 ); 
			
		}
		
		// Every branch above assigns Info, so the talk label always gets a line from the NPC,
		// NPC_Win or NPC_Lose pool.
		m_Talk.text = Info.m_content;
	}
	
	//===================================
	//创建物件完成之后
	void  CreateBodyFinish (){
		// ShowRole is called 0.2 s after the body-creation callback, through Invoke by method
		// name, so the string must match the method name.
		Invoke( "ShowRole", 0.2f );
	}
	
	//顯示角色
	void  ShowRole (){
		m_Role.gameObject.SetActive( true );
	}
	
	//按下離開
	public void ClickRunAway(){
		// Running away leaves only the OK button; because the NPC is not dead, the following
		// ClickOK just closes the panel without contacting the server.
		m_BtnRunAway.gameObject.SetActive( false ); 
		m_BtnBattle.gameObject.SetActive( false );
		m_BtnOK.gameObject.SetActive( true );
		
		//逃跑
		CSDatabase.MessageInfo Info = CSDatabase.instance.GetRandomMessageInfo( CSDatabase.MessageInfoType.NPC_RunAway );
		m_Talk.text = Info.m_content;
		
		CSCharManager.instance.ChangePlayerAnimatorController( 1, ROLE_TYPE.ENEMY ); //站立
		CSCharManager.instance.GetFaceManager( ROLE_TYPE.ENEMY ).ChangeState( 5 ); //手部為揮手
		
	}
	
	//按下確認
	public void ClickOK(){
		//未死亡
		if( !m_NpcData.m_IsDead ){
			// A living NPC closes locally and is hidden from the lobby with no server round trip.
			this.gameObject.SetActive( false );
			m_InterfaceLobby.HideNPC();
			return;
		}
		// The wait indicator stays up until ReportPassersOK hides it.
		CSMessageWaitServer.s_instance.SetVisible( true );

		// Online, Where stays null and only the chapter ID is sent; offline, a hashtable with
		// fixed res and ap values and the current NPC battle count goes along.
		Hashtable Where = null;
		//離線
		if( CSNetworkManager.s_NowNetwork.m_Connection == false ){
			Where = new Hashtable();
			Where.Add( "res", "0" );
			Where.Add( "ap", 2 );
			Where.Add( "passers_times", CSDataCenter.s_instance.m_BattleNpcTimes );
		}
		
		// The chapter ID is resolved from the data center's current NPC role with the NPC chapter
		// type, the same lookup SetData uses.
		CSDatabase.ChapterInfo Chapter = CSDatabase.instance.GetChapterInfoByNpcId( CSDataCenter.s_instance.m_NpcData.m_Role, CSDatabase.CSChapterType.NPC );
		ReportPassersC2S.Send( Chapter.m_ID.ToString(), Where );
		
	}
	
	//取得AP成功
	void ReportPassersOK( int Error, CSRespondData.ReportPassers Data ){
		//關閉畫面
		CSMessageWaitServer.s_instance.SetVisible( false );
		// The wait screen and the panel close on both success and error.
		this.gameObject.SetActive( false );
		
		// The error message key is built from the code: Error 3 reads "ReportPassers_3" and is
		// shown for 3 seconds. The lobby NPC is left in place and no AP is added.
		if( Error != 0 ){
			//顯示錯誤訊息
			CSMessageDisplay.s_instance.OnMessageDisplay( Localization.Get("ReportPassers_"+Error), 3f );
			return;
		}
		
		// Only a successful report hides the lobby NPC. Below, AP is added to the running total,
		// while the battle count is overwritten with the server's value.
		m_InterfaceLobby.HideNPC();
		
		//站立
		CSCharManager.instance.ChangePlayerAnimatorController( 1, ROLE_TYPE.ENEMY ); 
		
		//設定AP
		CSDataCenter.m_PKHallRoad.AP += Data.ap;
		
		//設定次數
		CSDataCenter.s_instance.m_BattleNpcTimes = Data.passers_times;
		
		//獲得AP訊息
		string Temp = Localization.Get( "GetAP" );
		// The "##" placeholder becomes the amount wrapped in CSMessage.s_Color and NGUI's "[-]"
		// colour terminator; for an ap of 2 it is s_Color + "2[-]".
		Temp = Temp.Replace( "##", CSMessage.s_Color + Data.ap.ToString() + "[-]" );

		CSMessageClick.s_instance.OnMessageDisplay( Temp );
	}
	
	//===================================
	//戰鬥
	public void ClickBattle(){
		
		//設定本次關卡圖檔
		if( CSDataCenter.s_instance.m_NpcData != null ){
			// The chapter ID splits into a floor digit and a base: for 1234, ChapterFloor is 4 and
			// the base looked up is 1230. That chapter's first info at this floor supplies the
			// floor textures, which are copied only when both lookups and s_ChapterData are
			// non-null.
			int ChapterFloor = CSDataCenter.s_instance.m_NpcData.m_ChapterID % 10;
			CSDatabase.ChapterData ChapterData = CSDatabase.instance.GetChapterData( CSDataCenter.s_instance.m_NpcData.m_ChapterID - ChapterFloor );
			
			if( ChapterData != null ){
				CSDatabase.ChapterInfo ChapterInfo = CSDatabase.instance.GetChapterFirstInfo( ChapterData.m_Type, ChapterData.m_Chapter, ChapterFloor );

				if( ChapterInfo != null && CSGameManager.s_ChapterData != null ){
					CSGameManager.s_ChapterData.m_FloorTextureIn = ChapterInfo.m_FloorTextureIn;
					CSGameManager.s_ChapterData.m_FloorTextureOut = ChapterInfo.m_FloorTextureOut;
				}
			}
		}
		
		CSInterfaceMapGeneral.SetArrow( int.MaxValue );
		
		//開啟Loading畫面
		CSInterfaceBattleLoading.s_instance.SetVisible( true );
		
		//LoadScene
		CSUIsManager.s_LoadMainUI( "InterfaceFighting", "InterfaceLobby" );
		
	}
}
