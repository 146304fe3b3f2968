/*
 * Runs one boxing-ring fight as a state machine held in the static s_GameState. Start loads the
 * floor textures in a chain of callbacks, then readies both fighters and starts the round. Update
 * counts down each round, moves to an intermission or a time-out result, and runs the KO count,
 * where a fighter gets back up once KOTouchValue reaches 100. At the end of a fight, Evaluate
 * scores the player, the interface plays a KO or TKO clip, and SendPacket picks a report packet by
 * chapter type; the response handlers subscribed in OnEnable write rewards, experience and AP back
 * into CSDataCenter. Static fields keep the chapter, the opponent and the auto-fight settings
 * across scene loads; s_ResetData clears them, and OnGameLeaveEvent loads the next scene and
 * finishes in LoadSceneCallback and LoadEnd.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

/// <summary>
/// Awake stores each instance in s_instance, so the last one to wake is the one reached by
/// s_InAutoFight's setter, by SendPacket's callers and by other scripts.
/// </summary>
public class CSGameManager : MonoBehaviour
{
	// GAMELEAVE first: s_GameState starts out of a fight as it is after one, since the fight screen sets s_InAutoFight before any CSGameManager exists.
	public enum GAMESTATE { GAMELEAVE, NONE, GAME_IDLE, GAMEREADY, GAMESTART, GAMEING, GAMEPAUSE, GAME_INTERMISSION, GAME_KO, GAME_KOCLIMB, GAMEOVER }
	/// <summary>
	/// FIGHTING and GAMEING are the same value, and so are MainField and GAMELEAVE. A check against
	/// MainField is therefore true both before the first fight and after leaving one.
	/// </summary>
	public static class GameState { public const GAMESTATE FIGHTING = GAMESTATE.GAMEING; public const GAMESTATE MainField = GAMESTATE.GAMELEAVE; }
	public enum GAMEOVERRESULT { GAMEOVERLOSELEFT = 2 }	// ReportPvEResultC2S result: 1 win, 0 lose, 2 lose by leaving
	/// <summary>
	/// Set to s_ChangeTimeSpeed when auto fight is on at start, KO climb, leaving an intermission
	/// and ModeFight. Set to 1 for intermission, game over, a manual player KO, leaving and
	/// s_ResetData.
	/// </summary>
	public static float						s_TimeSpeed						= 1.0f;		// 遊戲速度
	public static bool						s_IsBrokenModel					= false;	// 改造模式啟用  //
	public static float						s_IsBrokenModelTimeSpeed		= 0.75f;	// 改造模式速度  //
	public GameObject[]						m_Command;
	/// <summary>
	/// Backing field of s_InAutoFight. s_ResetData writes it directly so that the setter's calls
	/// into s_instance.ModeFight and the interface do not happen.
	/// </summary>
	private static bool						m_InAutoFight;								// 進入自動戰鬥
	/// <summary>
	/// OnGameReadyEvent sets this to 3 for every fight, so any value assigned before the ready step
	/// is overwritten.
	/// </summary>
	private static float					m_ChangeTimeSpeed;							// 自動戰鬥切換的時間速度
	private static bool						m_IsInSkillOfDodge				= false;			// 在閃避技能之中
	public static CSGameManager				s_instance;
	/// <summary>
	/// Starts as an empty NpcInfo instead of null, and s_ResetData does the same. InitGame and
	/// OnGameLeaveEvent read m_sound from it and always find an object.
	/// </summary>
	private static CSDatabase.NpcInfo		m_FightingNpcInfo				= new CSDatabase.NpcInfo();		// 與此NPC戰鬥
	/// <summary>
	/// Used once: the s_FightingNpcInfo setter passes it to CreateEnemyBody and then clears it. It
	/// must therefore be assigned before the NPC is.
	/// </summary>
	public static System.Action				s_CreateEnemyBodyCB				= null;				// 新增敵人後, 執行此CallBack
	/// <summary>
	/// Start treats null as "no scene textures to load". SendPacket returns early on null. Round
	/// timing, evaluation and every report method read its fields directly.
	/// </summary>
	public static CSDatabase.ChapterInfo	s_ChapterData					= null;				// 將挑戰此關卡資訊
	public static CSPVP_PlayerData			s_PVP_Opponent					= null;				// 對戰玩家資訊
	public Transform						m_EnterToScene_Enemy;													// 進入戰鬥場景的位置  Npc
	public Transform						m_EnterToScene_Player;													// 進入戰鬥場景的位置  Player
	/// <summary>
	/// Also used to mirror the enemy during the intermission (x and z negated) and, with 100
	/// subtracted from y, as the place InitGame parks the logistics chair.
	/// </summary>
	public Transform						m_InterMission_Player;													// 中場休息	在場外的位置
	public Transform						m_Logistics_ChairPos;													// 後勤主任 椅子
	public Light							m_Light_Char;															// 角色燈
	public Light							m_Light_Scene;															// 場景燈
	public Camera							m_Camera_Player;														// 戰鬥中玩家使用的攝影機
	public Camera							m_Camera_Enemy;															// 戰鬥中敵人使用的攝影機

	// 閃光
	public CS_FX_FlashManagement[]			m_FX_FlashManagement;

	// 數值 { _s // 踩地雷
	public float							m_GameTimer;							// 遊戲計時
	/// <summary>
	/// Counts down with scaled Time.deltaTime, but only outside tutorials. It is reset to
	/// s_ChapterData.m_RoundTimer each round and clamped to 0 when it runs out. A value above 0 at
	/// game over means the fight ended before the bell; more than 30 left adds 3 to the skill score
	/// in Evaluate.
	/// </summary>
	public float							m_RoundTime;							// 回合時間
	/// <summary>
	/// Starts at 1 and is raised as an intermission ends. With m_RoundCount 3, rounds 1 and 2 end
	/// in an intermission when time runs out, and round 3 ends in a decision.
	/// </summary>
	public int								m_RoundIndex;							// 回合數
	/// <summary>
	/// Advances only while m_KOTouchEnable is true. Update treats 10 seconds as the limit for
	/// getting back up.
	/// </summary>
	public float							m_KOTimer						= 0.0f;					// KO倒數
	/// <summary>
	/// Always kept in 0..100 by the KOTouchValue setter. Reaching 100 within the KO window makes
	/// the downed fighter climb back up.
	/// </summary>
	private float							m_KOTouchValue					= 0.0f;					// KO點擊值
	/// <summary>
	/// Turned on by OnGameKOTimeEvent and off by OnGameKOClimbEvent. While it is off, the KO timer
	/// is frozen and KOCLIMB waits.
	/// </summary>
	public bool								m_KOTouchEnable					= false;				// KO點擊啟用
	/// <summary>
	/// Lets the KO-timeout branch in Update schedule OnGameOverChangeState only once, even though
	/// m_KOTimer stays above 10 on later frames.
	/// </summary>
	public bool								m_GameOver						= false;				// 遊戲結束
	/// <summary>
	/// Set when the final round's clock runs out. SendReportEliteChapter then leaves both HP values
	/// at 0 and reports only rage.
	/// </summary>
	public bool								m_IsTimeOut						= false;				// 回合倒數結束
	/// <summary>
	/// Always holds three entries after Evaluate: punching, life/stamina and skill. A 0 means not
	/// rated, which is how OnReportChapterRespond skips an entry when it updates best scores.
	/// </summary>
	public List<int>						m_GameEvaluate;
	public List<int>						m_Coin;
	public int								m_Role_lv;
	public int								m_Role_exp;
	public List<CSRespondData.Reward>		m_Reward;
	/// <summary>
	/// Holds the handle returned by PlaySound when the loop music starts. Each stop call passes it
	/// back and stores the returned value over it.
	/// </summary>
	public int								m_LoopAudio;
	// 數值 }
	
	// 記錄 { // 等待下一個RoundStart的開始 還是 遊戲中 -> 紀錄下來要等待他回復為暫停之前的狀態
	public GAMESTATE						m_PauseRecordGameState;
	/// <summary>
	/// Holds the camera animator state name saved when pausing, so unpausing can put the camera
	/// back. It stays unchanged if no CSCameraState exists at pause time.
	/// </summary>
	public string							m_PauseRecordCameraName;
	// 記錄 }
	
	// 後勤主任 {
	public GameObject						m_Logistics_Chair;
	// 後勤主任 }

	// 回到大廳路中 {
	public static int						s_PKHallRoadApBefore			= 0;
	/// <summary>
	/// OnReportChapterRespond and OnReportAssassinChapterRespond fill these with the level before
	/// and after the result. InitGame and s_ResetData zero them.
	/// </summary>
	public static int						s_PKHallRoadLevelBefore			= 0;
	public static int						s_PKHallRoadLevelAfter			= 0;
	public static bool						s_IsFirstParstLevel				= false;
	// 回到大廳路中 }
	
	// 根據不同的關卡,取得不同的材質 { //
	public MeshRenderer						m_FloorIn;						// 場地(內部) //
	/// <summary>
	/// When a floor renderer is null, its texture load is skipped, but the chain still moves on to
	/// the next step.
	/// </summary>
	public MeshRenderer						m_FloorOut;						// 場地(拳台周圍) //
	public GameObject						m_AD;
	/// <summary>
	/// Written only by s_ResetData within this class. Awake and OnDestroy toggle the separate
	/// CSPartAvatarChar flag instead.
	/// </summary>
	public static bool						s_IsUnloadUnusedAssets			= false;
	// 根據不同的關卡,取得不同的材質 } //
	
	// AI技能 {
	public bool								m_IsGameOver;
	public CSBattleSkill					m_NowBattleSkill;
	/// <summary>
	/// Both role properties are copied in Start from the enemy and player state manager singletons.
	/// Everything from OnGameReadyEvent onward uses them without null checks.
	/// </summary>
	public CSRoleStateManager				m_RoleEnemy { get; private set; }		// 角色敵人
	public CSRoleStateManager				m_RolePlayer { get; private set; }		// 角色玩家
	/// <summary>
	/// Cached in Awake, so OnDestroy can check it. It is also the instance that positions,
	/// colliders and state machines go through.
	/// </summary>
	private CSCharManager					m_CSCharManager;						// 角色管理者
	// AI技能 }
	
	// 戰鬥資訊 {
	public Dictionary<ROLE_TYPE, CSRoleFightInfo>	m_RoleFightInfo	= new Dictionary<ROLE_TYPE, CSRoleFightInfo>(); // { 戰鬥資訊
	// 戰鬥資訊 }

	// 排名 { //
	public int	m_RankChange	= 0;	// 排名改變
	/// <summary>
	/// m_RankChange is computed before CSDataCenter's rank is overwritten, so it is old rank minus
	/// new rank. Moving from 50 to 42 gives 8.
	/// </summary>
	public int	m_Rank			= 0;	// 目前自己的排名
	// 排名 } //
	
	public int	m_EliteBattleCoin	= 0;	// 精英戰鬥: 回傳的金幣
	
	/// <summary>
	/// LoadSceneCallback runs this once after the scene for leaving has loaded and then clears it.
	/// </summary>
	public System.Action	m_LoadSceneFinishCB;	// 讀取場景完成後, 執行此CallBack
	
	/// <summary>
	/// The setter always stores the value first. It touches the manager and the interface only when
	/// not in GAMELEAVE, so it can be set with no CSGameManager alive, because s_GameState starts
	/// at GAMELEAVE.
	/// </summary>
	public static bool s_InAutoFight
	{
		get { return m_InAutoFight; }
		set
		{
			m_InAutoFight = value;
			
			// 已經離開關卡
			if( s_GameState == GAMESTATE.GAMELEAVE )
				return;
			
			// Applies the speed change and, in GAMEING, resets the player's AI commands so auto
			// fight starts from a clean command set.
			s_instance.ModeFight( value );
			
			// 介面存在, 輔助修正
			if( CSInterfaceGame.s_Instance != null )
			{
				CSInterfaceGame.s_Instance.ModeFight( value );
			}
		}
	}
	
	/// <summary>
	/// 自動戰鬥時, 切換的時間速度
	/// </summary>
	public static float s_ChangeTimeSpeed
	{
		get { return m_ChangeTimeSpeed; }
		set { m_ChangeTimeSpeed = value; }
	}
	
	/// <summary>
	/// 在閃避技能之中
	/// </summary>
	public static bool s_IsInSkillOfDodge
	{
		get { return m_IsInSkillOfDodge; }
		set { m_IsInSkillOfDodge = value; }
	}
	
	/// <summary>
	/// 與此NPC戰鬥
	/// </summary>
	public static CSDatabase.NpcInfo s_FightingNpcInfo
	{
		get { return m_FightingNpcInfo; }
		set
		{
			m_FightingNpcInfo = value;
			// Assigning an NPC creates its body at once. The pending callback goes with it and is
			// then cleared, so it fires for this assignment only.
			CSCharManager.instance.CreateEnemyBody( m_FightingNpcInfo, s_CreateEnemyBodyCB );
			s_CreateEnemyBodyCB = null;
		}
	}
	
	/// <summary>
	/// Starts at GAMELEAVE, the enum's first member. Only this class changes it, through the event
	/// methods and Update.
	/// </summary>
	public static GAMESTATE s_GameState { get; private set; } // 遊戲狀態
	/// <summary>
	/// Set by OnGameKOEvent and OnGameOverEvent. It chooses the KO camera shots, which side gets
	/// its blood restored on climbing, which win/lose pair OnGameOverChangeState applies, and whose
	/// KO counts decide KO or TKO.
	/// </summary>
	public ROLE_TYPE m_KOLoser { get; private set; }			// 失敗者:  // 看見失敗者是誰, 才能修正一些問題 // s_instance.m_KOLoser == ROLE_TYPE.ENEMY
	
	// 動畫按鈕觸碰值
	public float KOTouchValue
	{
		get { return m_KOTouchValue; }
		set
		{
			// Clamps every write to 0..100, so 130 stores 100 and -5 stores 0. The HOTween call in
			// OnGameKOTimeEvent drives this property by the string name "KOTouchValue", so
			// renaming it breaks that tween.
			m_KOTouchValue = value;
			if( m_KOTouchValue > 100 )
			{
				m_KOTouchValue = 100;
			}
			else if( m_KOTouchValue < 0 )
			{
				m_KOTouchValue = 0;
			}
		}
	}
	
	private void Awake()
	{
		// Set in Awake so that other components' Start methods can already reach the manager. The
		// enemy's animator controller is switched here, before the fight scene starts.
		s_instance		= this;
		m_CSCharManager	= CSCharManager.instance;
		// 改變角色動畫controller {
		m_CSCharManager.ChangePlayerAnimatorController( 1, ROLE_TYPE.ENEMY );
		// 改變角色動畫controller }
		CSPartAvatarChar.s_IsUnloadUnusedAssets = false;
	}

	private void OnDestroy()
	{
		// All cleanup is skipped while CSGameApplication.isQuitting is true; the calls here reach
		// other singletons.
		if( CSGameApplication.isQuitting == false )
		{
			if( CSCameraState.s_instance != null )
			{
				CSCameraState.s_instance.OnCameraDestory();
			}

			// Checks the enemy state manager singleton, then uses m_RoleEnemy, which Start copied
			// from it. It fires the enemy's leave event and hides it.
			if( CSEnemyStateManager.s_instance != null )
			{
				m_RoleEnemy.OnGameLeaveEvent();
				m_RoleEnemy.gameObject.SetActive( false );
			}
			
			if( m_CSCharManager != null )
			{
				m_CSCharManager.SetInitTransform( true );
			}

			// Paired with Awake setting the same flag false. The loop music is stopped with the
			// stored handle.
			CSPartAvatarChar.s_IsUnloadUnusedAssets = true;
			m_LoopAudio = CSAudioManager.m_AudioManager.PlaySound( false, m_LoopAudio, false );
		}
	}


	private void OnEnable()
	{
		// Each subscription here is removed in OnDisable, so a disabled or destroyed manager does
		// not receive report responses.
		ReportChapterS2C.onRespond			+= OnReportChapterRespond;
		ReportPvPBattleResultsS2C.onRespond	+= OnReportPvpChapterRespond;
		ReportEliteBattleS2C.onRespond		+= OnReportEliteChapterRespond;
		
		//----------------------------
		//  每日暗殺
		//----------------------------
		reportAssassinChapterS2C.onRespond	+= OnReportAssassinChapterRespond;
	}

	/// <summary>
	/// Unsubscribes the same four handlers that OnEnable added.
	/// </summary>
	private void OnDisable()
	{
		//--------------------------
		//  每日暗殺
		//--------------------------
		reportAssassinChapterS2C.onRespond	-= OnReportAssassinChapterRespond;
		
		ReportChapterS2C.onRespond			-= OnReportChapterRespond;
		ReportPvPBattleResultsS2C.onRespond -= OnReportPvpChapterRespond;
		ReportEliteBattleS2C.onRespond		-= OnReportEliteChapterRespond;
	}


	private void Start()
	{
		// 初始化 --------
		CSReadAIBehavior.s_instance.Init();

		// The fight info plane follows the m_UIFightInfo setting. Both lights stay off until
		// InitGame calls ShowLight.
		CSFavorite_FightInfo.s_instance.m_Plane.gameObject.SetActive( CSDataCenter.s_instance.m_UIFightInfo == true );
		m_Light_Char.gameObject.SetActive( false );
		m_Light_Scene.gameObject.SetActive( false );

		// These must be assigned before LoadingSceneTextureFinish runs, because OnGameReadyEvent
		// calls init on both roles.
		m_RoleEnemy		= CSEnemyStateManager.s_instance;
		m_RolePlayer	= CSPlayerStateManager.s_instance;

		// 1)   2)
		if( s_ChapterData != null )
		{
			// The floor textures load in sequence through callbacks (inner floor, then outer
			// floor, then finish). The ad textures below load at the same time with no callback,
			// so the fight can start before they finish.
			LoadingSceneTexture_1();

			MeshRenderer[] ad						= m_AD.GetComponentsInChildren<MeshRenderer>();
			foreach( MeshRenderer _ad in ad )
			{
				// Random.Range with int arguments leaves out the upper bound, so each ad renderer
				// picks independently from Plane_AD_00 to Plane_AD_06, and repeats are possible.
				CSLoadingTexture.LoadAndInstanceByAsync( "Plane_AD_0" + Random.Range( 0, 7 ), "Texture/Scene/BoxingScene_AD", true, null, _ad.material );
			}
		}
		else
		{
			// With no chapter data, both texture steps are skipped and the code goes straight to
			// the ready and start sequence.
			LoadingSceneTextureFinish( null );
		}
	}
	
	/// <summary>
	/// Step one of the chain; LoadingSceneTexture_2 is its completion callback.
	/// </summary>
	private void LoadingSceneTexture_1()					// 先讀場地貼圖
	{
		if( m_FloorIn != null )
		{
			CSLoadingTexture.LoadAndInstanceByAsync( s_ChapterData.m_FloorTextureIn, "Texture/Scene/boxing_ring_base", true, LoadingSceneTexture_2, m_FloorIn.material );
		}
		else
		{
			LoadingSceneTexture_2( null );
		}
	}

	/// <summary>
	/// The texture argument is ignored. This step only starts the outer floor load, which finishes
	/// in LoadingSceneTextureFinish.
	/// </summary>
	private void LoadingSceneTexture_2( Texture2D GO )		// 再讀場地貼圖
	{
		if( m_FloorOut != null )
		{
			CSLoadingTexture.LoadAndInstanceByAsync( s_ChapterData.m_FloorTextureOut, "Texture/Scene/boxing_ring_base", true, LoadingSceneTextureFinish, m_FloorOut.material );
		}
		else
		{
			LoadingSceneTextureFinish( null );
		}
	}

	/// <summary>
	/// The order matters: ready (state, fighter init, timers, positions), then cameras on, then
	/// InitGame (cameras off again, lights, music, sounds), then start. The fight cameras end up
	/// inactive.
	/// </summary>
	private void LoadingSceneTextureFinish( Texture2D GO )	// 完成讀取
	{
		// 初始化遊戲資料
		OnGameReadyEvent();
		
		SetFightCameraActive( true );
		
		InitGame();
		
		OnGameStartEvent();
	}


	private void Update()
	{
		// m_GameTimer adds Time.unscaledDeltaTime only in GAMEING. It measures real seconds
		// whatever Time.timeScale is, and pauses, intermissions and KOs do not count.
		if( s_GameState == GAMESTATE.GAMEING )
			m_GameTimer += Time.unscaledDeltaTime;

		switch( s_GameState )
		{
		case GAMESTATE.GAMEING:
			
			// Outside tutorials only the clock runs. In a tutorial the clock is frozen, and each
			// side's AI gets a single GameStartRun, guarded by its m_First flag.
			if( CSTutorialManager.Instance.IsInTutorial() == false )	m_RoundTime -= Time.deltaTime;
			else
			{
				// m_First is set before GameStartRun, so even if the call changes state, later
				// frames do not start it again.
				if( m_RoleEnemy.m_AICommand.m_First == false )
				{
					m_RoleEnemy.m_AICommand.m_First = true;
					m_RoleEnemy.m_AICommand.GameStartRun();
				}
				if( m_RolePlayer.m_AICommand.m_First == false )
				{
					m_RolePlayer.m_AICommand.m_First = true;
					m_RolePlayer.m_AICommand.GameStartRun();
				}
			}
			
			// 還有下一個回合
			if( m_RoundIndex < s_ChapterData.m_RoundCount )
			{
				// 時間到, 都沒有人倒
				if( m_RoundTime <= 0 )
				{
					// Clamped so the interface never shows a negative time. The intermission moves
					// s_GameState away from GAMEING, so this fires only once.
					m_RoundTime = 0;
					OnGameInterMissionReadyEvent();
				}
			}
			// 沒有下一個回合
			else
			{
				// 時間到, 都沒有人倒
				if( m_RoundTime <= 0 )
				{
					
					// The final round ran out with nobody down. s_GameState is not changed here,
					// so this branch runs again each frame until the state leaves GAMEING.
					m_IsTimeOut		= true;
					m_RoundTime		= 0;
					
					// 特殊關卡 - boss關
					if( s_ChapterData.m_Type == CSDatabase.CSChapterType.Special && s_ChapterData.m_Chapter == 4 )
					{
						// In Special chapter 4 a time-out counts as a player win; in every other
						// chapter it counts as a loss.
						m_RoleEnemy.ChangeState( ( int )STATE_INDEX.LOSE,	null );
						m_RolePlayer.ChangeState( ( int )STATE_INDEX.WIN,	null );
					}
					else
					{
						m_RoleEnemy.ChangeState( ( int )STATE_INDEX.WIN,	null );
						m_RolePlayer.ChangeState( ( int )STATE_INDEX.LOSE,	null );
					}
				}
			}
			
			break;
		// The KO timer only moves after OnGameKOTimeEvent enables touch. Between the knockdown and
		// that event, the count is frozen.
		case GAMESTATE.GAME_KO:
			
			// 可使用KO 1P2P
			if( m_KOTouchEnable == true )
			{
				m_KOTimer += Time.deltaTime;
				
				// Getting up needs both conditions in the same frame: at most 10 seconds counted
				// and the gauge at 100. A gauge that fills at 10.2 seconds is too late.
				if( m_KOTimer <= 10 && m_KOTouchValue >= 100 )
				{
					if( CSInterfaceGame.s_Instance != null )
					{
						CSInterfaceGame.s_Instance.HideGameKO( true );
					}

					// Moving to KOCLIMB stops this case from running again. The camera's third KO
					// shot is picked from the loser and, for the player, the animator's KOLose
					// value; values other than 1 or 2 leave the camera alone.
					s_GameState = GAMESTATE.GAME_KOCLIMB;
					
					if( CSCameraState.s_instance != null )
					{
						if( m_KOLoser == ROLE_TYPE.ENEMY )
							CSCameraState.s_instance.CameraAnimatorState = "Camera_Enemy_Down3";
						else if( m_RolePlayer.m_Animator.GetInteger( "KOLose" ) == 1 )
							CSCameraState.s_instance.CameraAnimatorState = "Camera_Player_Down_B3";
						else if( m_RolePlayer.m_Animator.GetInteger( "KOLose" ) == 2 )
							CSCameraState.s_instance.CameraAnimatorState = "Camera_Player_Down_C3";
					}
				}
			}
			
			// 已經過了可以撐住的時間, 顯示gameover
			if( m_KOTimer > 10 && m_GameOver == false )
			{
				// Invoke looks up the method by name and uses scaled time. The 0.95 s delay lets
				// the knockdown animation carry on before the win and lose states are set.
				m_GameOver = true;
				// 播放A方被擊倒, 走到最後的動作
				Invoke( "OnGameOverChangeState", 0.95f );
			}
			
			break;
		case GAMESTATE.GAME_KOCLIMB:
			
			// 等待雙方角色都已經起來之後, 再切換下一個狀態
			if( m_KOTouchEnable == true
			   && m_RoleEnemy.CurrentStateIndex == (int)STATE_INDEX.IDLE
			   && m_RolePlayer.CurrentStateIndex == (int)STATE_INDEX.IDLE
			   )
			{
				// Waits until touch is still enabled and both fighters have returned to IDLE, so
				// the fight does not resume while someone is still getting up.
				OnGameKOClimbEvent();
			}
			
			break;
		}
	}
	
	public void ShowLight()
	{
		// Called from InitGame; Start switched both lights off.
		m_Light_Char.gameObject.SetActive( true );
		m_Light_Scene.gameObject.SetActive( true );
	}

	/// <summary>
	/// 遊戲開始前, 的初始化
	/// </summary>
	public void OnGameReadyEvent()
	{
		// Resets the per-fight state. It must run after Start has assigned m_RolePlayer and
		// m_RoleEnemy, and it needs s_ChapterData for the round length.
		s_GameState		= GAMESTATE.GAMEREADY;
		
		m_CSCharManager.SetInitTransform( true );					// 初始化兩角色的位置

		m_RolePlayer.init();
		m_RoleEnemy.init();
		if( CSCameraState.s_instance != null )
		{
			CSCameraState.s_instance.init();
		}
		m_CSCharManager.SetColliderEnable( true, false );			// 設置雙方角色的碰撞器啟用
		
		if( CSLoadEffectObj.s_instance != null )
		{
			CSLoadEffectObj.s_instance.InitEffect();
		}
		
		// 數值 {
		m_GameTimer		= 0;
		m_RoundTime		= s_ChapterData.m_RoundTimer;
		m_RoundIndex	= 1;
		m_KOTimer		= 0;
		m_KOTouchValue	= 0;
		m_KOTouchEnable	= false;
		// The loop handle is set to Int32.MaxValue until OnGameStartEvent stores a real one from
		// PlaySound.
		m_LoopAudio		= System.Int32.MaxValue;
		// 數值 }
		
		// 移動時間速度
		m_ChangeTimeSpeed	= 3f;
		
		// 設置進入時的位置
		m_RoleEnemy.transform.position	= m_EnterToScene_Enemy.position;
		
		// 設置進入時的位置
		m_RolePlayer.transform.position	= m_EnterToScene_Player.position;

		// The face manager's static state is switched to FIGHT here and back to NORMAL in
		// OnGameLeaveEvent.
		CSFaceManager.m_State = CSFaceManager.FACE_STATE.FIGHT;
	}

	/// <summary>
	/// 遊戲開始事件  -- 被OnRoundPlayerEnd呼叫, 而OnRoundPlayerEnd是被動畫結尾呼叫 - 回合數動畫之後
	/// </summary>
	public void OnGameStartEvent()
	{
		// GAMESTART is not counted by Update. The clock waits for the round display to call
		// OnGameingEvent.
		s_GameState		= GAMESTATE.GAMESTART;

		m_IsGameOver	= false;

		// If auto fight was already on before the fight, its speed is restored now, after
		// OnGameReadyEvent set s_ChangeTimeSpeed to 3.
		if( s_InAutoFight == true )
			s_TimeSpeed		= s_ChangeTimeSpeed;
		
		// 設定g_TimeScale 1
		CSSceneManager.s_instance.TimeScaleController( 1f );

		// Cleared so the first-pass result of an earlier fight does not carry into this one.
		s_IsFirstParstLevel = false;

		// 基本資訊介面 {
		CSInterfaceBasicInfo.s_instance.OnBasicDisplay( BASICINFO.NULL );
		// 基本資訊介面 }

		// 遊戲介面 {
		CSUIsManager.s_LoadMainUI("InterfaceGame", string.Empty, () => 
		{
			// Runs only after the InterfaceGame UI has loaded. Each fighter enters START with a
			// "RecordPos" entry holding its initial position, and then the loading screen is
			// hidden.
			if( CSCameraState.s_instance != null )
			{
				CSCameraState.s_instance.CameraAnimatorState = "Camera_StartGame";
			}
			
			Hashtable enemyHash = new Hashtable();
			enemyHash.Add( "RecordPos", m_RoleEnemy.m_CSCharControl.m_initPosition );
			m_RoleEnemy.ChangeState( (int)STATE_INDEX.START, enemyHash );
			Hashtable playerHash = new Hashtable();
			playerHash.Add( "RecordPos", m_RolePlayer.m_CSCharControl.m_initPosition );
			m_RolePlayer.ChangeState( (int)STATE_INDEX.START,	playerHash );
			
			CSUIsManager.s_ShowLoading( false );
		} ) ;
		// Starts looping sound 24 and keeps its handle, so game over and leaving can stop it.
		m_LoopAudio = CSAudioManager.m_AudioManager.PlaySound( true, 24, true );
		// 遊戲介面 }
	}
	
	/// <summary>
	/// 介面事件 遊戲中 -> 被PlayRound呼叫
	/// </summary>
	public void OnCallPlayRound()
	{
		// Asks the interface to show the round banner for m_RoundIndex and call OnGameingEvent
		// when it ends. With no interface, nothing moves the state on.
		if( CSInterfaceGame.s_Instance != null )
		{
			CSInterfaceGame.s_Instance.PlayRound( OnGameingEvent , m_RoundIndex);
		}
	}
	
	/// <summary>
	/// 遊戲開始事件 游戲中
	/// </summary>
	public void OnGameingEvent()
	{
		// 已經關閉MessageBox離開關卡
		if( s_GameState == GAMESTATE.GAMELEAVE )
		{
			// The round banner callback can arrive after the player has left. Returning here keeps
			// GAMELEAVE from being overwritten.
			return;
		}
		
		// Entering GAMEING starts the round clock and the real-time timer in Update. It is reached
		// from the round banner and from KO climb.
		s_GameState	= GAMESTATE.GAMEING;

		// DoTutorial and m_TutorialCanCommand let the player's inputs through once the fight is
		// live.
		CSTutorialManager.Instance.DoTutorial();
                        
		// 可以出拳了
		m_RolePlayer.m_TutorialCanCommand = true;
		
		if( CSCameraState.s_instance != null )
		{
			CSCameraState.s_instance.CameraAnimatorState = "Camera_Battle02";
		}
	}

	/// <summary>
	/// 中場休息的等待時間
	/// </summary>
	private void OnGameInterMissionReadyEvent()
	{
		// Leaving GAMEING stops the round clock. Speed and time scale return to normal for the
		// break.
		s_GameState			= GAMESTATE.GAME_INTERMISSION;
		
		s_TimeSpeed			= 1;
		
		CSSceneManager.s_instance.TimeScaleController( s_TimeSpeed );

		if( CSInterfaceGame.s_Instance != null )
		{
			CSInterfaceGame.s_Instance.ChangeTimeSpeedText();
		}

		// Sound 25 is played once with no handle kept. Both fighters go idle and lose any combo in
		// progress, and the hit text is closed.
		CSAudioManager.m_AudioManager.PlaySound( true, 25, false );
		m_RolePlayer.ChangeState( ( int )STATE_INDEX.IDLE, null );
		m_RoleEnemy.ChangeState( ( int )STATE_INDEX.IDLE, null );
		m_RolePlayer.CancelCombo();
		m_RoleEnemy.CancelCombo();
		
		if( CSInterfaceGame.s_Text != null )
		{
			CSInterfaceGame.s_Text.CloseTextHit();
		}

		// 顯示下個回合
		if( CSInterfaceGame.s_Instance != null )
		{
			// The interface plays the intermission and then calls OnGameInterMissionEvent to
			// restore the fighters.
			CSInterfaceGame.s_Instance.PlayInterMission( OnGameInterMissionEvent );
		}
	}
	
	/// <summary>
	/// 遊戲中場休息事件(中場休息開始)
	/// </summary>
	public void OnGameInterMissionStartEvent()
	{
		// The player walks out of the ring; the positions below are set directly, not animated.
		m_RolePlayer.ChangeState( (int)STATE_INDEX.WAYOUT, null );
		
		if( CSCameraState.s_instance != null )
		{
			CSCameraState.s_instance.CameraAnimatorState = "Camera_InterMission";
		}
		
		if( CSInterfaceGame.s_Instance != null )
		{
			CSInterfaceGame.s_Instance.UIBuffInit();
		}
		
		// SetInitTransform(false) runs before the manual placement, so the positions set next are
		// kept.
		m_CSCharManager.SetInitTransform( false );
		m_RolePlayer.transform.position		= m_InterMission_Player.position;
		m_RolePlayer.transform.rotation		= m_InterMission_Player.rotation;
		m_Logistics_Chair.transform.position = m_Logistics_ChairPos.position;
		// The enemy is placed at the intermission spot mirrored through the origin on x and z. For
		// example, (2, 0, 5) becomes (-2, 0, -5).
		m_RoleEnemy.transform.position		= new Vector3(
			m_InterMission_Player.position.x * -1f,
			m_InterMission_Player.position.y,
			m_InterMission_Player.position.z * -1f
			);
	}
	
	/// <summary>
	/// 遊戲中場休息事件
	/// </summary>
	public void OnGameInterMissionEvent()
	{
		// 恢復耐久
		foreach( ROLE_TYPE type in m_RoleFightInfo.Keys )
		{
			// Durable rises by the role's m_ReplyDurable each intermission, and Blood is refilled
			// to the new Durable. For example, Durable 60 and ReplyDurable 10 give Durable 70 and
			// Blood 70.
			m_RoleFightInfo[type].Durable	+= CSCharManager.instance.m_CSCharControl[(int)type].m_RoleInfoAddition.m_ReplyDurable;
			m_RoleFightInfo[type].Blood		= m_RoleFightInfo[type].Durable;
			m_RoleFightInfo[type].Dizzy		= 0;
			// Clearing IndexTKO means the knockdowns that count toward a TKO restart each round.
			m_RoleFightInfo[type].IndexTKO	= 0;
		}
		// Faces are refreshed after the stats change, so they match the restored values.
		m_RolePlayer.m_FaceManager.Change();
		m_RoleEnemy.m_FaceManager.Change();

		if( CSInterfaceGame.s_Instance != null )
		{
			// The interface runs the intermission countdown. Its end leads to
			// OnGameInterMissionEndEvent.
			CSInterfaceGame.s_Instance.PlayAutoRoundTime();
		}
	}
	
	/// <summary>
	/// 遊戲中場休息事件
	/// </summary>
	public void OnGameInterMissionEndEvent()
	{
		// Shows the intermission again, this time with OnCallPlayRound as the callback. That leads
		// to the next round banner and then OnGameingEvent.
		if( CSInterfaceGame.s_Instance != null )
		{
			// 顯示下個回合
			CSInterfaceGame.s_Instance.PlayInterMission( OnCallPlayRound );
		}
	}

	/// <summary>
	/// 遊戲中場休息離開事件
	/// </summary>
	public void OnGameInterMissionLeaveEvent()
	{
		// s_GameState is not changed here. It stays GAME_INTERMISSION, and the clock stays still,
		// until the round banner calls OnGameingEvent.
		if( s_InAutoFight == true )
			s_TimeSpeed = s_ChangeTimeSpeed;
		
		CSSceneManager.s_instance.TimeScaleController( 1 );
		// The round clock is reset before the index moves on. With 3 rounds, leaving the first
		// intermission makes this round 2.
		m_RoundTime		= s_ChapterData.m_RoundTimer;
		m_RoundIndex++;

		if( CSInterfaceGame.s_Instance != null )
		{
			// The interface is re-initialised, and its auto-fight display is re-applied from the
			// static flag.
			CSInterfaceGame.s_Instance.Init();
			CSInterfaceGame.s_Instance.ModeFight( s_InAutoFight );
		}

		if( CSCameraState.s_instance != null )
		{
			CSCameraState.s_instance.CameraAnimatorState = "Camera_Battle02";
		}
		
		// The chair is moved 100 units below its seat position until the next intermission.
		m_Logistics_Chair.transform.position = m_Logistics_ChairPos.position + new Vector3( 0, -100, 0 );
		
		// Both fighters go back to their starting positions, and the camera is re-initialised for
		// the new round.
		m_CSCharManager.SetInitTransform( true );

		if( CSCameraState.s_instance != null )
		{
			CSCameraState.s_instance.init();
		}
	}

	/// <summary>
	/// 遊戲KO時間事件	-- 一方倒地時間開始讀秒
	/// </summary>
	/// <param name="role"> 失敗者 </param>
	public void OnGameKOEvent( ROLE_TYPE role )
	{
		// GAME_KO stops the round clock. The KO timer waits for OnGameKOTimeEvent to enable touch.
		s_GameState		= GAMESTATE.GAME_KO;
		m_KOLoser		= role;

		if( CSInterfaceGame.s_Instance != null )
		{
			CSInterfaceGame.s_Instance.SetUIKOCount();
		}
	}
	
	/// <summary>
	/// KO事件 - 有效時間到
	/// </summary>
	public void OnGameKOTimeEvent()
	{
		// From here on Update counts the 10-second window. Speed drops to 1 only when the player
		// is down in manual mode; auto fight keeps its faster speed.
		m_KOTouchEnable = true;
		// 玩家被擊倒, 並且沒有開啟自動模式
		if( m_KOLoser == ROLE_TYPE.PLAYER && s_InAutoFight == false )
		{
			s_TimeSpeed				= 1;
			CSSceneManager.s_instance.TimeScaleController( s_TimeSpeed );
		}
		
		if( CSInterfaceGame.s_Instance != null )
		{
			CSInterfaceGame.s_Instance.ChangeTimeSpeedText();
		}

		// Both combos are cancelled and the hit text is closed, so no attack carries on during the
		// count.
		s_instance.m_RolePlayer.CancelCombo();
		s_instance.m_RoleEnemy.CancelCombo();
		
		if( CSInterfaceGame.s_Text != null )
		{
			CSInterfaceGame.s_Text.CloseTextHit();
		}
		
		if( CSCameraState.s_instance != null )
		{
			if( m_KOLoser == ROLE_TYPE.ENEMY )
				CSCameraState.s_instance.CameraAnimatorState = "Camera_Enemy_Down2";
			else if( m_RolePlayer.m_Animator.GetInteger( "KOLose" ) == 1 )
				CSCameraState.s_instance.CameraAnimatorState = "Camera_Player_Down_B2";
			else if( m_RolePlayer.m_Animator.GetInteger( "KOLose" ) == 2 )
				CSCameraState.s_instance.CameraAnimatorState = "Camera_Player_Down_C2";
		}

		// Skill_KOClimb is the number of seconds a linear tween takes to fill the gauge to 100 for
		// either loser. A value of 8 fills it inside the 10-second window. With 12, it fills too
		// late unless something else raises KOTouchValue. With 0 there is no tween.
		if( m_RoleFightInfo[m_KOLoser].Skill_KOClimb != 0 )
		{
			HOTween.To( this, m_RoleFightInfo[m_KOLoser].Skill_KOClimb * 1,
			           new TweenParms()
					   .Prop( "KOTouchValue", 100f )
					   .Ease( EaseType.Linear ) );
		}
		
		if( CSInterfaceGame.s_Instance != null )
		{
			// The interface is told whether the player is the one in KNOCKOUT.
			CSInterfaceGame.s_Instance.PlayKOTime( m_RolePlayer.CurrentStateIndex == (int)STATE_INDEX.KNOCKOUT );
		}
	}

	/// <summary>
	/// KO - 起身
	/// </summary>
	private void OnGameKOClimbEvent()
	{
		// Speed and time scale are restored for the fight that resumes.
		if( s_InAutoFight == true )
			s_TimeSpeed = s_ChangeTimeSpeed;
		
		CSSceneManager.s_instance.TimeScaleController( 1 );
		
		if( CSInterfaceGame.s_Instance != null )
		{
			CSInterfaceGame.s_Instance.ChangeTimeSpeedText();
		}
		
		// The gauge and timer are cleared, so the next knockdown starts from zero.
		m_KOTouchValue			= 0;
		m_KOTimer				= 0;
		// 取消觸碰
		m_KOTouchEnable			= false;
		
		// 恢復到最低標準
		m_RoleFightInfo[m_KOLoser].Blood	= m_RoleFightInfo[m_KOLoser].Durable;
		// Only the loser gets Blood back to Durable and Dizzy cleared. IndexTKO is kept, so
		// knockdowns pile up within the round toward Skill_KOCount.
		m_RoleFightInfo[m_KOLoser].Dizzy	= 0;
		if( m_KOLoser == ROLE_TYPE.ENEMY )
		{
			m_RoleEnemy.m_FaceManager.Change();
		}
		else if ( m_KOLoser == ROLE_TYPE.PLAYER )
		{
			m_RolePlayer.m_FaceManager.Change();
		}
		
		if( CSInterfaceGame.s_Text != null )
		{
			// The fight text calls OnGameingEvent when it ends, which puts the state back to
			// GAMEING.
			CSInterfaceGame.s_Text.PlayFight( OnGameingEvent );
		}

		if( CSCameraState.s_instance != null )
		{
			CSCameraState.s_instance.init();
		}
	}
	

	/// <summary>
	/// 此event, 只在KO倒數結束時延遲呼叫 // 為了使遊戲可以繼續播放動畫
	/// </summary>
	private void OnGameOverChangeState()
	{
		// 換狀態 - KO完成
		if( m_KOLoser == ROLE_TYPE.ENEMY )
		{
			// Called through Invoke by its name string, so renaming the method breaks the call.
			// The loser gets LOSE and the other side WIN.
			m_RoleEnemy.ChangeState( ( int )STATE_INDEX.LOSE, null );
			m_RolePlayer.ChangeState( ( int )STATE_INDEX.WIN, null );
		}
		else if( m_KOLoser == ROLE_TYPE.PLAYER )
		{
			m_RolePlayer.ChangeState( ( int )STATE_INDEX.LOSE, null );
			m_RoleEnemy.ChangeState( ( int )STATE_INDEX.WIN, null );
		}
	}
	
	/// <summary>
	/// 新版KO event
	/// </summary>
	/// <param name="role"> 失敗者 </param>
	public void OnGameOverEvent( ROLE_TYPE role )
	{
		// Called with the loser at the end of the fight. GAMEOVER stops every Update branch, and
		// the normal speed is restored.
		s_GameState = GAMESTATE.GAMEOVER;
		m_KOLoser = role;

		s_TimeSpeed				= 1;
		CSSceneManager.s_instance.TimeScaleController( s_TimeSpeed );
		
		if( CSInterfaceGame.s_Instance != null )
		{
			CSInterfaceGame.s_Instance.SetUIKOCount();
		}
		
		// The loop music is stopped with its stored handle.
		m_LoopAudio = CSAudioManager.m_AudioManager.PlaySound( false, m_LoopAudio, false );
	}
	
	/// <summary>
	/// 顯示GameOver UI - 顯示KO或是TKO 介面及動畫
	/// </summary>
	public void OnGameOverShowUI()
	{
		// Evaluate runs first, so m_GameEvaluate is ready when CheckSendPacket reports.
		Evaluate();
		
		// 特殊關卡 - boss關
		if( s_ChapterData.m_Type == CSDatabase.CSChapterType.Special && s_ChapterData.m_Chapter == 4 )
		{
			// Because m_RoundTime is above 0, someone went down before the bell. A KO clip plays
			// while the loser's IndexTKO is below Skill_KOCount, and a TKO clip plays once it
			// reaches that count. With Skill_KOCount 3 and IndexTKO 3, TKO plays.
			if( m_RoundTime > 0 )
			{
				if( m_RoleFightInfo[m_KOLoser].IndexTKO < m_RoleFightInfo[m_KOLoser].Skill_KOCount )
				{
					if( CSInterfaceGame.s_Instance != null ) CSInterfaceGame.s_Instance.HideGameKO( false );
					// TextHit 動畫 (KO / 被KO)
					if( CSInterfaceGame.s_Text != null )
					{
						if( m_KOLoser == ROLE_TYPE.ENEMY )	CSInterfaceGame.s_Text.PlayKO( CheckSendPacket );
						else								CSInterfaceGame.s_Text.PlayBeKO( CheckSendPacket );
					}
				}
				else
				{
					if( CSInterfaceGame.s_Text != null )
					{
						CSInterfaceGame.s_Text.PlayTKO( CheckSendPacket );
					}
				}
			}
			else
			{
				// A Special chapter 4 time-out reports straight away, without a result clip.
				CheckSendPacket();
			}
		}
		// 一般關卡
		else
		{
			if( m_RoundTime > 0 )
			{
				if( m_RoleFightInfo[m_KOLoser].IndexTKO < m_RoleFightInfo[m_KOLoser].Skill_KOCount )
				{
					if( CSInterfaceGame.s_Instance != null ) CSInterfaceGame.s_Instance.HideGameKO( false );
					// TextHit 動畫 (KO / 被KO)
					if( CSInterfaceGame.s_Text != null )
					{
						if( m_KOLoser == ROLE_TYPE.ENEMY )	CSInterfaceGame.s_Text.PlayKO( CheckSendPacket );
						else								CSInterfaceGame.s_Text.PlayBeKO( CheckSendPacket );
					}
				}
				else
				{
					if( CSInterfaceGame.s_Text != null )
					{
						CSInterfaceGame.s_Text.PlayTKO( CheckSendPacket );
					}
				}
			}
			else
			{
				// A normal chapter time-out plays the time-KO clip before reporting.
				if( CSInterfaceGame.s_Text != null )
				{
					CSInterfaceGame.s_Text.PlayBeTimeKO( CheckSendPacket );
				}
			}
		}
	}
	
	/// <summary>
	/// 檢查送結果封包
	/// </summary>
	private void CheckSendPacket()
	{
		// The callback at the end of every result clip. It sends at once, with no connection
		// check.
		SendPacket();
	}
	
	/// <summary>
	/// 檢查連線
	/// </summary>
	private void CheckServerConnect()
	{
		// When connected, the result is sent now and any docking callback is cleared. Otherwise a
		// blocking panel is shown and SendPacket is registered as the docking callback, so it runs
		// after reconnecting.
		CSMessageWaitServer.s_instance.SetVisible( true );
		
		if( CSCommunication.IsConnected() )
		{
			Debug.Log( "與server連線中" );
			
			CSNetworkManager.s_instance.m_DockingFinishCB	= null;

			SendPacket();
		}
		else
		{
			Debug.Log( "與server失去連線" );
			
			CSNotClickPanel.s_instance.SetVisible( true );

			CSNetworkManager.s_instance.m_DockingFinishCB	= SendPacket;
		}
	}
	
	/// <summary>
	/// 發送戰鬥結果封包
	/// </summary>
	private void SendPacket()
	{
		// Without chapter data nothing is sent, and the wait and block panels stay as they are.
		if( s_ChapterData == null ) return;

		Debug.Log( "發送戰鬥結果Packet" );

		// Any waiting or blocking panel is cleared before a report method shows its own wait
		// panel.
		CSMessageWaitServer.s_instance.SetVisible( false );
		CSNotClickPanel.s_instance.SetVisible( false );

		// PVP, elite and assassin fights report whether won or lost. Dream and all other types
		// report only a player WIN; a loss shows the defeat screen with no packet.
		if( s_ChapterData.m_Type == CSDatabase.CSChapterType.PVP )
		{
			SendReportPvpChapter();
		}
		// 精英戰鬥
		else if( s_ChapterData.m_Type == CSDatabase.CSChapterType.EliteBattle )
		{
			SendReportEliteChapter();
		}
		else if( s_ChapterData.m_Type == CSDatabase.CSChapterType.Assassin )
		{
			SendReportAssassinChapter( m_GameEvaluate );
		}
		else if( s_ChapterData.m_Type == CSDatabase.CSChapterType.Dream )
		{
			// For Dream with no player role, the method returns without showing anything.
			if( m_RolePlayer == null ) return ;
			
			if( m_RolePlayer.CurrentStateIndex == (int)STATE_INDEX.WIN )
			{
				SendReportChapter( m_GameEvaluate );
				
				// 播放勝利結束教學
				CSTutorialManager.Instance.DoTutorial();
				// Click(float.MaxValue) is sent to the tutorial manager right after DoTutorial.
				CSTutorialManager.Instance.Click( float.MaxValue );
				
				// 送完server
				if( s_ChapterData == null ) return;
				
				// 播放平手結束教學
				if( CSDatabase.instance.GetUnLockData( CSDatabase.LockType.BattleFree1.ToString() ).m_Value == s_ChapterData.m_ID
				    && CSTutorialManager.Instance.CheckIsFinish( 17 ) == false )
				{
					// This runs only when this chapter is the BattleFree1 unlock chapter and
					// tutorial 17 is not yet finished.
					CSTutorialManager.Instance.SendTutorialStage( TutorialType.BattleFree1, 1 );
					
					// 已經結束的教學關掉
					CSTutorialManager.Instance.TutorialEndOther( TutorialType.BattleFree1 );
				}
			}
			else
			{
				if( CSInterfaceGame.s_Instance != null )
				{
					CSInterfaceGame.s_Instance.PlayGameOver( false );
				}
			}
			
		}
		else if( m_RolePlayer.CurrentStateIndex == (int)STATE_INDEX.WIN )
		{
			SendReportChapter( m_GameEvaluate );
		}
		else
		{
			if( CSInterfaceGame.s_Instance != null )
			{
				CSInterfaceGame.s_Instance.PlayGameOver( false );
			}
		}
	}
	
	private void BackLogin( bool ConnentEnd, string Text )
	{
		// Loads the "Null" scene, and once it is in, asks CSSceneManager to reset the game with
		// the given connection flag and text.
		Debug.Log( "BackLogin " + Text );
		
		CSUIsManager.s_LoadScene( "Null" ,
			() =>
			{
				CSSceneManager.s_instance.ResetGame( false, ConnentEnd, Text );
			} );
	}

	/// <summary>
	/// 送封包 一般戰鬥回報
	/// </summary>
	/// <param name="LevelScore"> 等級分數 </param>
	public void SendReportChapter( List<int> LevelScore )
	{
		// NPC chapters only show the win screen. No packet is sent, and m_IsGameOver stays false.
		if( s_ChapterData.m_Type == CSDatabase.CSChapterType.NPC )
		{
			if( CSInterfaceGame.s_Instance != null )
			{
				CSInterfaceGame.s_Instance.PlayGameOver( true );
			}
			return;
		}
		
		m_IsGameOver = true;
		
		// The wait panel stays up until OnReportChapterRespond hides it.
		CSMessageWaitServer.s_instance.SetVisible( true );

		// 等級分數
		ArrayList evaluateArr = new ArrayList();
		// The scores are copied into an ArrayList in order for the packet.
		for( int i = 0; i < LevelScore.Count; i++ )
		{
			evaluateArr.Add( LevelScore[i] );
		}

		ArrayList rate = CSGlobalScript.s_SendPacketRate();

		// 是否過關
		bool isPass = s_ChapterData.m_IsPass;
		
		// 離線模式 { //
		Hashtable localhash = null;
		// Dream chapters, and any chapter while disconnected, include a locally built result
		// hashtable. Online non-Dream chapters send null and rely on the server.
		if( s_ChapterData.m_Type == CSDatabase.CSChapterType.Dream || CSNetworkManager.s_NowNetwork.m_Connection == false )
		{
			localhash = new Hashtable();

			// 回應代碼
			localhash.Add( "res", "0" );
			
			// 進度
			int progress = 0;
			// Progress is 0 except in Noraml chapters. There it becomes the next chapter's ID only
			// if that is past the saved progress. With saved progress 105, clearing 105 (next 106)
			// gives 106, while replaying 101 (next 102) keeps 105.
			if( s_ChapterData.m_Type == CSDatabase.CSChapterType.Noraml )
			{
				// 下一關
				CSDatabase.ChapterInfo nextChapter = CSDatabase.instance.GetNextSection( s_ChapterData.m_ID );
				// 沒有下一關, 取第一關
				if( nextChapter == null )
				{
					// At the end of a chapter group, this falls back to the first chapter of the
					// next group in the same mode.
					nextChapter = CSDatabase.instance.GetChapterFirstInfo( CSDatabase.CSChapterType.Noraml, s_ChapterData.m_Chapter + 1, s_ChapterData.m_Mode );
				}
				progress = CSDataCenter.m_PKHallRoad.ChapterLevel_General;
				if( nextChapter != null && nextChapter.m_ID > CSDataCenter.m_PKHallRoad.ChapterLevel_General )
				{
					progress = nextChapter.m_ID;
				}
			}
			localhash.Add( "progress", progress );
			
			// 等級經驗
			{
				int hall_lv = CSDataCenter.m_PKHallRoad.LV;
				// The experience bonus is a percentage. With AddPlayerExp 20 and m_Exp_Hallroad
				// 50, val is 1.2 and 60 is added, truncated to int.
				float val = 1 + CSCharManager.instance.m_CSCharControl[(int)ROLE_TYPE.PLAYER].m_RoleInfoAddition.m_AddPlayerExp * 0.01f;
				int hall_exp = CSDataCenter.m_PKHallRoad.Exp + (int)(s_ChapterData.m_Exp_Hallroad*val);
				int hall_expCount = CSDatabase.instance.GetHallroadExp( hall_lv );
				
				// Levels up while the experience covers the current level's requirement. For
				// example, level 3 with 150 experience and a requirement of 100 becomes level 4
				// with 50; if level 4 needs 120, the loop stops.
				while( hall_exp >= hall_expCount )
				{
					hall_lv++;
					hall_exp -= hall_expCount;
					
					hall_expCount = CSDatabase.instance.GetHallroadExp( hall_lv );
				}
				
				localhash.Add( "player_lv", hall_lv );
				localhash.Add( "player_exp", hall_exp );
				
				
				// Dream chapters report role level 1 and experience 0 instead of computing role
				// experience.
				if( s_ChapterData.m_Type == CSDatabase.CSChapterType.Dream )		// 夢境模式
				{
					localhash.Add( "role_lv", 1 );
					localhash.Add( "role_exp", 0 );
				}
				else																// 一般戰鬥
				{
					int pk_lv = CSDataCenter.m_PKRoleInfo.LV;
					val = 1 + CSCharManager.instance.m_CSCharControl[(int)ROLE_TYPE.PLAYER].m_RoleInfoAddition.m_AddRoleExp * 0.01f;
					int pk_exp = CSDataCenter.m_PKRoleInfo.Exp + (int)(s_ChapterData.m_Exp_Player*val);
					int pk_expCount = CSDatabase.instance.GetRoleExp( pk_lv );
					
					while( pk_exp >= pk_expCount )
					{
						pk_lv++;
						pk_exp -= pk_expCount;
						
						pk_expCount = CSDatabase.instance.GetRoleExp( pk_lv );
					}
					
					localhash.Add( "role_lv", pk_lv );
					localhash.Add( "role_exp", pk_exp );
				}
			}

			// 賭贏的金額
			List<CSDatabase.RewardInfo> reward = CSDatabase.instance.GetChapterRewardOfIconById( s_ChapterData.m_ID );
			// Dream chapters take gold from the chapter's "gcoin" reward, and the last match wins.
			// Other offline chapters roll each coin value with Random.Range(1000, 5000), giving
			// 1000 to 4999.
			int GCoin = 0, VCoin = 0, Phy = 0;
			if( s_ChapterData.m_Type == CSDatabase.CSChapterType.Dream )
			{
				foreach( CSDatabase.RewardInfo data in reward )
				{
					if( data.m_ID == "gcoin" )
					{
						GCoin = data.m_Amount;
					}
				}
			}
			else
			{
				GCoin	= Random.Range( 1000, 5000 );
				VCoin	= Random.Range( 1000, 5000 );
				Phy		= Random.Range( 1000, 5000 );
			}
			ArrayList coinArr = new ArrayList();
			coinArr .Add( GCoin );
			coinArr .Add( VCoin );
			coinArr .Add( Phy );
			localhash.Add( "gold", coinArr );
			
			// { 獎勵 - 要記得設定到CSDataCenter中
			ArrayList rewardArr = new ArrayList();
			List<CSDatabase.ItemInfo> blueprintList = CSDatabase.instance.GetItemListByItemEffectCode( CSDatabase.ItemEffectCode.Blueprint );
			// Each remaining reward becomes an [id, amount] list. Blueprint items are left out
			// only for the BattleAI unlock chapter, and "gcoin" is always left out because gold
			// travels separately.
			foreach( CSDatabase.RewardInfo data in reward )
			{
				bool isBlueprint = false;
				
				// 攻略動畫不送藍圖
				if( s_ChapterData.m_ID == CSDatabase.instance.GetUnLockData( CSDatabase.LockType.BattleAI.ToString() ).m_Value )
				{
					for( int i = 0; i < blueprintList.Count; ++i )
					{
						if( blueprintList[i].m_id == data.m_ID )
						{
							isBlueprint = true;
						}
					}
				}
				
				if( isBlueprint )
					continue ;
				
				// 金幣不放入獎勵
				if( data.m_ID == "gcoin" ) continue;
				
				ArrayList dataArr = new ArrayList();
				dataArr.Add( data.m_ID );
				dataArr.Add( data.m_Amount );
				rewardArr.Add( dataArr );
			}
			localhash.Add( "reward", rewardArr );
			// }
			
			// { AP 體力
			localhash.Add( "ap", CSDataCenter.m_PKHallRoad.AP - s_ChapterData.m_AP_Need + s_ChapterData.m_AP_Fail );
			// AP is computed as current minus need plus refund, for example 30 - 6 + 2 = 26. The
			// last add time is multiplied by 1000 as a long.
			localhash.Add( "ap_time", CSDataCenter.m_PKHallRoad.APLastAddTime * 1000L );
			// }
		}
		// 離線模式 } //
		
		ReportChapterC2S.Send(
			evaluateArr,
			rate,
			isPass,
			localhash );
	}
	
	/// <summary>
	/// 一般戰鬥回報結果
	/// </summary>
	private void OnReportChapterRespond( int error, CSRespondData.ReportChapterResult _Result )
	{
		// On any non-zero error, a connection message is shown and the game returns to login
		// without applying results.
		CSMessageWaitServer.s_instance.SetVisible( false );
		
		if( error != 0 )
		{
			CSMessageDisplay.s_instance.OnMessageDisplay( Localization.Get( "Mes_ConnectBroken" ), 3 );
			BackLogin( false, "OnReportChapterRespond Mes_ConnectBroken !!!!!!!!!!!!!!!" );
			return ;
		}
		
		m_Role_lv	= _Result.role_lv;
		m_Role_exp	= _Result.role_exp;
		m_Coin		= _Result.gold;
		m_Reward	= _Result.reward;
		
		// Stores the data centre's return value as the first-pass flag read elsewhere.
		s_IsFirstParstLevel = CSDataCenter.s_instance.SetDataWithReportChapterResult( _Result );
		
		if( s_ChapterData.m_Type == CSDatabase.CSChapterType.Noraml )
		{
			// Mode 1 Noraml chapters count one more clear for the day.
			if( s_ChapterData.m_Mode == 1 )
			{
				s_ChapterData.m_DayAccTimes++;
			}
			
			// 更新最佳評價
			for( int i = 0; i < 3; ++i )
			{
				// Only the first three scores are used, and zeros are skipped. A new score
				// replaces the best when no best exists or the new one is smaller: best 3 with new
				// 2 stores 2, while new 4 keeps 3.
				int score = m_GameEvaluate[i];
				if( score == 0 ) continue;
				
				int best = s_ChapterData.m_Evaluate[i];
				if( best == 0 || score < best )
				{
					s_ChapterData.m_Evaluate[i] = score;
				}
			}
		}
		else if( s_ChapterData.m_Type == CSDatabase.CSChapterType.Special )
		{
			// Special and OutSide chapters use up one attempt, indexed by chapter number.
			CSDataCenter.s_instance.m_SpecialTimes[s_ChapterData.m_Chapter]--;
		}
		else if( s_ChapterData.m_Type == CSDatabase.CSChapterType.OutSide )
		{
			CSDataCenter.s_instance.m_OutSideTimes[s_ChapterData.m_Chapter]--;
		}
		
		// 獎勵 - 設定回CSDataCenter
		for( int i = 0; i < m_Reward.Count; ++i )
		{
			// "vcoin" and "gcoin" go to the hall road balances, and vcoin is also reported to
			// CSTalkingData. Any other id is treated as an item.
			CSRespondData.Reward reward = m_Reward[i];
			
			// 虛擬貨幣
			if( reward.id == "vcoin" )
			{
				CSDataCenter.m_PKHallRoad.Coin_Virtual += reward.amount;
				if( CSTalkingData.s_instance != null )
				{
					CSTalkingData.s_instance.OnReward( "Chapter", reward.amount );
				}
			}
			// 一般貨幣
			else if( reward.id == "gcoin" )
			{
				CSDataCenter.m_PKHallRoad.Coin_General += reward.amount;
			}
			// 道具
			else
			{
				CSDatabase.instance.SetItemData( reward.id, reward.amount );
			}
		}
		
		// 設定戰鬥結果等級經驗 - 設定回CSDataCenter
		PacketHallRoad packet = CSDataCenter.m_PKHallRoad;
		// Every entry of the gold list is added to Coin_General, on top of any gcoin reward above.
		foreach( int gold in _Result.gold )
		{
			packet.Coin_General += gold;
		}
		
		// 經驗
		s_PKHallRoadLevelBefore		= packet.LV;
		packet.LV					= _Result.player_lv;
		packet.Exp					= _Result.player_exp;
		// The level before is read before the overwrite, so a level-up shows as after greater than
		// before.
		s_PKHallRoadLevelAfter		= packet.LV;
		
		// 體力
		if( s_ChapterData.m_Type == CSDatabase.CSChapterType.Noraml
		   || s_ChapterData.m_Type == CSDatabase.CSChapterType.Special
		   || s_ChapterData.m_Type == CSDatabase.CSChapterType.OutSide
		   || s_ChapterData.m_Type == CSDatabase.CSChapterType.Dream )
		{
			// ApBefore is computed from the local AP before it is replaced by the server value. It
			// uses the same need-minus-refund formula as the offline hash.
			s_PKHallRoadApBefore	= CSDataCenter.m_PKHallRoad.AP - s_ChapterData.m_AP_Need + s_ChapterData.m_AP_Fail;
			packet.AP				= _Result.ap;
			packet.APLastAddTime	= _Result.ap_time;
		}
		
		if( CSInterfaceGame.s_Instance != null )
		{
			CSInterfaceGame.s_Instance.PlayGameOver( true );
		}
	}
	
	/// <summary>
	/// 暗殺者戰鬥回報
	/// </summary>
	public void SendReportAssassinChapter( List<int> LevelScore )
	{
		// The wait panel is hidden by OnReportAssassinChapterRespond.
		CSMessageWaitServer.s_instance.SetVisible( true );
		
		// 等級分數
		ArrayList evaluateArr = new ArrayList();
		for( int i = 0; i < LevelScore.Count; i++ )
		{
			evaluateArr.Add( LevelScore[i] );
		}
		
		ArrayList	rate	= CSGlobalScript.s_SendPacketRate();
		
		int		success	= 0;
		// Counts the scores equal to 1 or 2. For example, [1, 3, 2] gives 2.
		foreach( int value in m_GameEvaluate )
		{
			if( value == 1 )	success++;
			if( value == 2 )	success++;
		}
		
		bool	isPass	= m_RolePlayer.CurrentStateIndex == (int)STATE_INDEX.WIN;
		
		// Each condition value is read by its type number through GetConditionValue, the same
		// mapping CheckReachCondition uses.
		int		med		= GetConditionValue( 1 );
		int		speed	= GetConditionValue( 5 );
		
		int		dodge	= GetConditionValue( 2 );
		int		trickk	= GetConditionValue( 4 );
		int		stamina	= GetConditionValue( 3 );
		
		int		turn	= GetConditionValue( 6 );
		int		attk	= GetConditionValue( 8 );
		int		defe	= GetConditionValue( 9 );
		
		int		combo	= GetConditionValue( 7 );
		
		// 離線模式 { //
		Hashtable localhash = null;
		if( CSNetworkManager.s_NowNetwork.m_Connection == false )
		{
			localhash	= new Hashtable();
			
			// 進度
			CSDatabase.ChapterInfo	nextChapter	= CSDatabase.instance.GetNextSection( s_ChapterData.m_ID );
			// Progress moves on only for a win that also meets the chapter's condition. rs is 0
			// with the next chapter ID, 1 with empty progress after the last chapter, and -1
			// otherwise. The response handler branches on those same three codes.
			bool					reach		= CheckReachCondition();
			
			if( isPass && reach )
			{
				if( nextChapter != null )
				{
					localhash.Add( "rs", 0 );
					localhash.Add( "progress", nextChapter.m_ID );
					
				}
				else
				{
					localhash.Add( "rs", 1 );
					localhash.Add( "progress", string.Empty );
				}
			}
			else
			{
				localhash.Add( "rs", -1 );
			}
			
			// 等級經驗
			{
				// Hall and role experience use the same percentage bonus and level-up loops as
				// SendReportChapter.
				int			hall_lv		= CSDataCenter.m_PKHallRoad.LV;
				float		val			= 1 + CSCharManager.instance.m_CSCharControl[(int)ROLE_TYPE.PLAYER].m_RoleInfoAddition.m_AddPlayerExp * 0.01f;
				int			hall_exp	= CSDataCenter.m_PKHallRoad.Exp + (int)( s_ChapterData.m_Exp_Hallroad * val );
				int			hall_expCount = CSDatabase.instance.GetHallroadExp( hall_lv );
				
				while( hall_exp >= hall_expCount )
				{
					hall_lv++;
					hall_exp -= hall_expCount;
					
					hall_expCount = CSDatabase.instance.GetHallroadExp( hall_lv );
				}
				
				localhash.Add( "player_lv", hall_lv );
				localhash.Add( "player_exp", hall_exp );
				
				int			pk_lv		= CSDataCenter.m_PKRoleInfo.LV;
				val = 1 + CSCharManager.instance.m_CSCharControl[(int)ROLE_TYPE.PLAYER].m_RoleInfoAddition.m_AddRoleExp * 0.01f;
				int			pk_exp		= CSDataCenter.m_PKRoleInfo.Exp + (int)( s_ChapterData.m_Exp_Player * val );
				int			pk_expCount	= CSDatabase.instance.GetRoleExp( pk_lv );
				
				while( pk_exp >= pk_expCount )
				{
					pk_lv++;
					pk_exp -= pk_expCount;
					
					pk_expCount = CSDatabase.instance.GetRoleExp( pk_lv );
				}
				
				localhash.Add( "role_lv", pk_lv );
				localhash.Add( "role_exp", pk_exp );
			}

			// 獎勵
			List<CSDatabase.RewardInfo>		reward	= CSDatabase.instance.GetChapterRewardOfIconById( s_ChapterData.m_ID );
			// Offline gold is rolled at random from 1000 to 4999 per coin.
			int GCoin	= Random.Range( 1000, 5000 );
			int VCoin	= Random.Range( 1000, 5000 );
			int Phy		= Random.Range( 1000, 5000 );

			ArrayList coinArr = new ArrayList();
			coinArr .Add( GCoin );
			coinArr .Add( VCoin );
			coinArr .Add( Phy );
			localhash.Add( "gold", coinArr );
			
			// { 獎勵 - 要記得設定到CSDataCenter中
			ArrayList			rewardArr 	= new ArrayList();
			List<CSDatabase.ItemInfo>	blueprintList	= CSDatabase.instance.GetItemListByItemEffectCode( CSDatabase.ItemEffectCode.Blueprint );
			foreach( CSDatabase.RewardInfo data in reward )
			{
				bool	isBlueprint = false;
				
				// 攻略動畫不送藍圖
				if( s_ChapterData.m_ID == CSDatabase.instance.GetUnLockData( CSDatabase.LockType.BattleAI.ToString() ).m_Value )
				{
					for( int i = 0; i < blueprintList.Count; ++i )
					{
						if( blueprintList[i].m_id == data.m_ID )
						{
							isBlueprint	= true;
						}
					}
				}
				
				if( isBlueprint )
					continue;
				
				// 金幣不放入獎勵
				if( data.m_ID == "gcoin" ) continue;

				// Unlike SendReportChapter, each reward here is a single-entry hashtable mapping
				// id to amount.
				Hashtable dataArr = new Hashtable();
				dataArr.Add( data.m_ID, data.m_Amount );
				rewardArr.Add( dataArr );
			}
			localhash.Add( "reward", rewardArr );
			// }
			
			// { AP 體力
			localhash.Add( "ap", CSDataCenter.m_PKHallRoad.AP - s_ChapterData.m_AP_Need + s_ChapterData.m_AP_Fail );
			// AP follows the same formula as in SendReportChapter.
			localhash.Add( "ap_time", CSDataCenter.m_PKHallRoad.APLastAddTime * 1000L );
			// }
		}
		// 離線模式 } //
		
		reportAssassinChapterC2S.Send( evaluateArr, rate, isPass,
		                              dodge, trickk, stamina,
		                              turn, attk, defe,
		                              success, med, speed, combo, localhash
		                              );
	}
	
	public bool CheckReachCondition()
	{
		bool isReach = false;
		
		// The value is read for the chapter's condition type and compared with m_ConditionValue.
		// Types 3, 5 and 8 pass at or below the target, type 0 needs a win, and the others pass at
		// or above it. An unknown type returns false.
		int	 value	= GetConditionValue( s_ChapterData.m_ConditionType );
		
		switch( s_ChapterData.m_ConditionType )
		{
		case 0: isReach = m_RolePlayer.CurrentStateIndex == (int)STATE_INDEX.WIN;	break;
		case 1: isReach = value >= s_ChapterData.m_ConditionValue;	break;
		case 2: isReach = value >= s_ChapterData.m_ConditionValue;	break;
		case 3: isReach = value <= s_ChapterData.m_ConditionValue;	break;
		case 4: isReach = value >= s_ChapterData.m_ConditionValue;	break;
		// For example, type 5 with a target of 60 passes when the truncated real-time timer is 45.
		case 5: isReach = value <= s_ChapterData.m_ConditionValue;	break;
		case 6: isReach = value >= s_ChapterData.m_ConditionValue;	break;
		case 7: isReach = value >= s_ChapterData.m_ConditionValue;	break;
		case 8: isReach = value <= s_ChapterData.m_ConditionValue;	break;
		case 9: isReach = value >= s_ChapterData.m_ConditionValue;	break;
		}

		return isReach;
	}
	
	public int GetConditionValue( int type )
	{
		// Returns 0 for unknown types, and for the rate types when their divisor is 0.
		int value = 0;
		
		switch( type )
		{
		case 0: value = s_ChapterData.m_RoundCount;						break;	// 通常到最後一回合
		case 1: value = (int)m_RoleEnemy.m_RoleData.BloodAdd;			break;	// 自然回復
		// Player dodge successes divided by enemy attacks, as a truncated percentage. For example,
		// 7 of 20 gives 35.
		case 2: if( m_RoleEnemy.m_RoleData.IndexAttackTotal != 0 )
				value = (int)( (float)m_RolePlayer.m_RoleData.IndexDodgeSuccess / (float)m_RoleEnemy.m_RoleData.IndexAttackTotal * 100 );	break;	// 閃避率
		case 3: value = m_RolePlayer.m_RoleData.IndexTKOTotal;			break;	// 被電次數
		case 4: if( m_RolePlayer.m_RoleData.IndexAttackTotal != 0 )
				{
					// Player successful attacks plus enemy successful defenses, divided by the
					// player's total attacks. For example, (12 + 3) / 20 gives 75.
					float sum = m_RolePlayer.m_RoleData.IndexAttackTotalSuccess + m_RoleEnemy.m_RoleData.IndexDefenseSuccess;
					value = (int)( sum / m_RolePlayer.m_RoleData.IndexAttackTotal * 100 );
				}
																		break;	// 技巧
		// Whole real seconds from m_GameTimer, with the fraction dropped.
		case 5: value = (int)m_GameTimer;								break;	// 快速通關
		case 6: value = m_RoleEnemy.m_RoleData.IndexTKOTotal;			break;	// 電暈對手
		case 7: value = (int)m_RoleEnemy.m_RoleData.BloodMax;			break;	// 全力攻擊
		case 8: value = m_RolePlayer.m_RoleData.IndexDizzy;				break;	// 被暈眩次數
		case 9: value = m_RoleEnemy.m_RoleData.IndexDizzy;				break;	// 暈眩次數
		}
		
		return value;
	}
	
	private void OnReportAssassinChapterRespond( int error, CSRespondData.ReportChapterResult _Result )
	{
		// The server code picks the outcome. 0 stores the next chapter, 1 marks the run finished,
		// -1 shows defeat and applies nothing, and anything else returns to login.
		CSMessageWaitServer.s_instance.SetVisible( false );
		
		switch( error )
		{
		case 0:
			// int.Parse throws a FormatException if progress is not a number; only code 0 parses
			// it.
			CSDataCenter.s_instance.m_NowAsnChapter		= int.Parse( _Result.progress );
			break;
		case 1:
			CSDataCenter.s_instance.m_AsnFinished		= true;
			break;
		case -1:
			if( CSInterfaceGame.s_Instance != null )
			{
				CSInterfaceGame.s_Instance.PlayGameOver( false );
			}
			return ;

		default:
			CSMessageDisplay.s_instance.OnMessageDisplay( Localization.Get( "Mes_ConnectBroken" ), 3 );
			BackLogin( false, "OnReportAssassinChapterRespond Mes_ConnectBroken !!!!!!!!!!!!!!!" );
			return ;
		}
		
		// Reached only for codes 0 and 1. Progress goes up once, then rewards, gold, level and AP
		// are applied as in OnReportChapterRespond.
		CSDataCenter.s_instance.m_NowAsnProgress++;
		
		m_Role_lv	= _Result.role_lv;
		m_Role_exp	= _Result.role_exp;
		m_Coin		= _Result.gold;
		m_Reward	= _Result.reward;
		
		// 獎勵 - 設定回CSDataCenter
		for( int i = 0; i < m_Reward.Count; ++i )
		{
			CSRespondData.Reward reward = m_Reward[i];
			
			// 虛擬貨幣
			if( reward.id == "vcoin" )
			{
				CSDataCenter.m_PKHallRoad.Coin_Virtual += reward.amount;
				if( CSTalkingData.s_instance != null )
				{
					CSTalkingData.s_instance.OnReward( "Chapter", reward.amount );
				}
			}
			// 一般貨幣
			else if( reward.id == "gcoin" )
			{
				CSDataCenter.m_PKHallRoad.Coin_General += reward.amount;
			}
			// 道具
			else
			{
				CSDatabase.instance.SetItemData( reward.id, reward.amount );
			}
		}
		
		// 設定戰鬥結果等級經驗 - 設定回CSDataCenter
		PacketHallRoad packet = CSDataCenter.m_PKHallRoad;
		foreach( int gold in _Result.gold )
		{
			packet.Coin_General += gold;
		}
		
		// 經驗
		s_PKHallRoadLevelBefore		= packet.LV;
		packet.LV					= _Result.player_lv;
		packet.Exp					= _Result.player_exp;
		s_PKHallRoadLevelAfter		= packet.LV;
		
		// 體力
		s_PKHallRoadApBefore		= CSDataCenter.m_PKHallRoad.AP - s_ChapterData.m_AP_Need + s_ChapterData.m_AP_Fail;
		// ApBefore, computed just above, is taken before the server AP replaces the local one.
		packet.AP					= _Result.ap;
		packet.APLastAddTime		= _Result.ap_time;

		if( CSInterfaceGame.s_Instance != null )
		{
			CSInterfaceGame.s_Instance.PlayGameOver( true );
		}
	}

	/// <summary>
	/// 送封包 PVP戰鬥回報
	/// </summary>
	private void SendReportPvpChapter()
	{
		// The wait panel is hidden by OnReportPvpChapterRespond.
		CSMessageWaitServer.s_instance.SetVisible( true );

		// The server receives 1 if the player is in WIN and 0 otherwise, including after a
		// time-out loss.
		int win;
		// 玩家贏
		if( m_RolePlayer.CurrentStateIndex == (int)STATE_INDEX.WIN )
		{
			win = 1;
		}
		// 玩家輸
		else
		{
			win = 0;
		}

		// 離線模式 { //
		Hashtable localhash = null;
		if( CSNetworkManager.s_NowNetwork.m_Connection == false )
		{
			localhash = new Hashtable();

			// 回應代碼
			localhash.Add( "res", "0" );

			// Offline, a win adds one victory and takes the opponent's rank. A loss adds one
			// defeat and keeps the current rank.
			if( win == 1 )
			{
				// 戰鬥結果
				localhash.Add( "victory", CSDataCenter.s_instance.m_PVP_Win + 1 );
				localhash.Add( "fail", CSDataCenter.s_instance.m_PVP_Lose );
				
				// 本次與此玩家戰鬥的rank
				localhash.Add( "rank", s_PVP_Opponent.m_RoleRank );

				// 記錄
				Hashtable _record = new Hashtable();
				_record.Add( "ctime", CSDataCenter.s_instance.GetNowTime() * 1000L );
				_record.Add( "opponent_auid", s_PVP_Opponent.m_RoleUID );
				_record.Add( "opponent_name", s_PVP_Opponent.m_RoleName );
				_record.Add( "opponent_rid", s_PVP_Opponent.m_RoleID );
				_record.Add( "opponent_lv", s_PVP_Opponent.m_RoleLv );
				_record.Add( "variation", s_PVP_Opponent.m_RoleRank - CSDataCenter.s_instance.m_PVP_Rank );
				
			}
			else
			{
				// 戰鬥結果
				localhash.Add( "victory", CSDataCenter.s_instance.m_PVP_Win );
				localhash.Add( "fail", CSDataCenter.s_instance.m_PVP_Lose + 1 );
				
				// 本次與此玩家戰鬥的rank
				localhash.Add( "rank", CSDataCenter.s_instance.m_PVP_Rank );
			}
		}
		// 離線模式 } //
		
		ReportPvPBattleResultsC2S.Send( win,
			localhash );
	}
	
	/// <summary>
	/// 結算的地方  送Pvp資料
	/// </summary>
	/// <param name="error"></param>
	/// <param name="result"></param>
	private void OnReportPvpChapterRespond( int error, CSRespondData.PvpBattleEnd result )
	{
		// On error a connection message is shown and the game returns to login. Otherwise the rank
		// change, the win and loss counts and the record are applied.
		CSMessageWaitServer.s_instance.SetVisible( false );
		
		if( error != 0 )
		{
			CSMessageDisplay.s_instance.OnMessageDisplay( Localization.Get( "Mes_ConnectBroken" ), 3 );
			BackLogin( false, "OnReportPvpChapterRespond Mes_ConnectBroken !!!!!!!!!!!!!!!" );
			return ;
		}
		
		m_Rank			= result.rank;

		// Must run before m_PVP_Rank is overwritten just below, or the change would always be 0.
		m_RankChange	= CSDataCenter.s_instance.m_PVP_Rank - result.rank;
		
		// 更新 PVP 勝敗、rank
		CSDataCenter.s_instance.m_PVP_Win	= result.victory;
		CSDataCenter.s_instance.m_PVP_Lose	= result.fail;
		CSDataCenter.s_instance.m_PVP_Rank	= result.rank;

		//新增 PVP 記錄
		if( CSDataCenter.s_instance.m_IsGetPvpRecord == true )
		{
			// A record is added only when the PVP records have already been fetched. It uses the
			// opponent stored in s_PVP_Opponent.
			CSDataCenter.s_instance.AddPvpRecord(
				CSDataCenter.s_instance.GetNowTime() * 1000L,
				s_PVP_Opponent.m_RoleUID,
				s_PVP_Opponent.m_RoleName,
				s_PVP_Opponent.m_RoleID,
				s_PVP_Opponent.m_RoleLv,
				m_RankChange );
		}
		
		if( CSInterfaceGame.s_Instance != null )
		{
			// 玩家贏
			if( m_RolePlayer.CurrentStateIndex == (int)STATE_INDEX.WIN )
			{
				CSInterfaceGame.s_Instance.PlayGameOver( true );
			}
			// 玩家輸
			else
			{
				CSInterfaceGame.s_Instance.PlayGameOver( false );
			}
		}
	}

	/// <summary>
	/// 送封包 精英戰鬥回報
	/// </summary>
	private void SendReportEliteChapter()
	{
		CSMessageWaitServer.s_instance.SetVisible( true );
		
		// Only the winner's HP percentage is reported; the loser's stays 0. Rage is always sent
		// for both sides.
		int role_hp			= 0;
		int role_anger		= (int)m_RolePlayer.m_RoleData.Rage;
		int tag_hp			= 0;
		int tag_anger		= (int)m_RoleEnemy.m_RoleData.Rage;
		
		// 回合時間到沒有贏家
		if( m_IsTimeOut == true )
		{
			
		}
		else
		{
			if( m_RolePlayer.CurrentStateIndex == (int)STATE_INDEX.WIN )
			{
				float blood_value = ( m_RolePlayer.m_RoleData.PercentDurable * 100f );
				// A surviving fighter is never reported at 0. PercentDurable 0.004 gives 0.4,
				// which is raised to 1, and 0.537 gives 53.
				if( blood_value < 1f && blood_value > 0 ) blood_value = 1f;
					
				role_hp		= (int)blood_value;
			}
			else
			{
				float blood_value = ( m_RoleEnemy.m_RoleData.PercentDurable * 100f );
				if( blood_value < 1f && blood_value > 0 ) blood_value = 1;

				tag_hp		= (int)blood_value;
			}

			if( tag_hp < 1 && tag_hp > 0 ) tag_hp = 1;
		}
		
		// 離線模式 { //
		Hashtable localhash = null;
		if( CSNetworkManager.s_NowNetwork.m_Connection == false )
		{
			localhash = new Hashtable();

			// 回應代碼
			localhash.Add( "res", "0" );
			
			// Offline elite results roll gold at random and advance progress to m_AttachID on a
			// win, or keep m_AttachID - 1 on a loss.
			localhash.Add( "gcoin", Random.Range( 1000, 5000 ) );
			
			// 戰鬥目前進到第幾關
			if( m_RolePlayer.CurrentStateIndex == (int)STATE_INDEX.WIN )
			{
				localhash.Add( "progress", s_ChapterData.m_AttachID );
			}
			// 角色輸掉回合
			else
			{
				localhash.Add( "progress", s_ChapterData.m_AttachID - 1 );
			}
			
			localhash.Add( "role_hp", role_hp );
			localhash.Add( "role_anger", role_anger );
			localhash.Add( "tag_hp", tag_hp );
			localhash.Add( "tag_anger", tag_anger );
		}
		// 離線模式 } //
		
		ReportEliteBattleC2S.Send(
			s_ChapterData.m_AttachID - 1,					// 戰鬥現在是進行到第幾關 - 0 ~ 4
			CSDataCenter.m_PKRoleInfo.RoleID,	// 角色ID
			role_hp ,				// 角色血量百分比
			role_anger, 				// 角色怒氣
			tag_hp, 					// 敵人血量
			tag_anger,				// 敵人的怒氣
			localhash
			);
	}
	
	/// <summary>
	/// 送精英戰鬥結果回來
	/// </summary>
	private void OnReportEliteChapterRespond( int error, CSRespondData.EliteBattleEnd result )
	{
		// On error a connection message is shown and the game returns to login. Otherwise the
		// elite state is written back.
		CSMessageWaitServer.s_instance.SetVisible( false );
		
		if( error != 0 )
		{
			CSMessageDisplay.s_instance.OnMessageDisplay( Localization.Get( "Mes_ConnectBroken" ), 3 );
			BackLogin( false, "OnReportEliteChapterRespond Mes_ConnectBroken !!!!!!!!!!!!!!!" );
			return ;
		}
		
		// 大廳地方的 荒川精英GO 上的規則名稱
		CSDataCenter.m_PKHallRoad.ChapterLevel_EliteBattle = CSDatabase.instance.GetFirstEliteBattleChapterData().m_ID + result.progress;
		// The elite chapter level is the first elite chapter's ID plus the progress; first ID 300
		// with progress 2 gives 302. The returned gold is kept for display and added to the
		// balance.
		m_EliteBattleCoin = result.gcoin;
		CSDataCenter.m_PKHallRoad.Coin_General += m_EliteBattleCoin;
		CSDataCenter.m_PKRoleInfo.EliteHP = result.role_hp;
		CSDataCenter.m_PKRoleInfo.EliteRage = result.role_anger;
		s_ChapterData.m_EliteNpcInfo.EliteHP = result.tag_hp;
		s_ChapterData.m_EliteNpcInfo.EliteRage = result.tag_anger;

		if( CSInterfaceGame.s_Instance != null )
		{
			// 玩家贏
			if( m_RolePlayer.CurrentStateIndex == (int)STATE_INDEX.WIN )
			{
				CSInterfaceGame.s_Instance.PlayGameOver( true );
			}
			// 玩家輸
			else
			{
				CSInterfaceGame.s_Instance.PlayGameOver( false );
			}
		}
	}
	
	/// <summary>
	/// 遊戲中的暫停事件
	/// </summary>
	/// <param name="PauseEnable">暫停啟用否</param>
	public void OnGamePauseEvent( bool PauseEnable )
	{
		// 已經關閉MessageBox離開關卡
		if( s_GameState == GAMESTATE.GAMELEAVE ) return;

		// Pausing saves the current state and camera shot. Pausing twice in a row saves GAMEPAUSE
		// itself, and unpausing then stays paused.
		if( PauseEnable == true )
		{
			// 遊戲暫停之前的遊戲狀態
			m_PauseRecordGameState = s_GameState;

			if( CSCameraState.s_instance != null )
			{
				m_PauseRecordCameraName = CSCameraState.s_instance.CameraAnimatorState;
			}
			
			s_GameState = GAMESTATE.GAMEPAUSE;
		}
		// 關閉暫停
		else
		{
			if( m_PauseRecordGameState != GAMESTATE.GAMELEAVE )
			{
				// A saved GAMELEAVE is never restored, so unpausing cannot undo having left the
				// fight.
				s_GameState = m_PauseRecordGameState;
			}
			
			if( CSCameraState.s_instance != null )
			{
				CSCameraState.s_instance.CameraAnimatorState = m_PauseRecordCameraName;
			}
		}
	}
	
	/// <summary>
	/// 遊戲離開事件	-- 打按鈕離開關卡
	/// </summary>
	public void OnGameLeaveEvent( string targetUIName = "" )
	{
		// GAMELEAVE is set before s_InAutoFight is cleared, so the setter returns early and does
		// not call ModeFight or the interface.
		s_GameState			= GAMESTATE.GAMELEAVE;
		// 離開戰鬥, 重置是否為自動出拳
		// 強制關閉自動戰鬥
		s_InAutoFight = false;
		s_TimeSpeed			= 1;

		// These steps close the fight: camera, time scale, info plane and messages, then the
		// loading screen, colliders and state machines, and finally the audio.
		CSExploderCamera.s_instance.HideCamera();
		
		CSSceneManager.s_instance.TimeScaleController( 1 );
		
		CSFavorite_FightInfo.s_instance.m_Plane.gameObject.SetActive( false );
		
		// 清除戰鬥訊息
		CSMessageDisplay.s_instance.OnMessageHide();
		
		// 轉忙碌畫面
		CSInterfaceBattleLoading.s_instance.SetVisible( true, null, false );
		
		// 關閉碰撞器
		m_CSCharManager.SetColliderEnable( false, true );
		
		// 停止狀態機
		m_CSCharManager.SetStateMachineEnable( false );

		// The loop music is stopped and the lobby music started. The role, opponent and "Skill"
		// sounds loaded in InitGame are removed.
		m_LoopAudio = CSAudioManager.m_AudioManager.PlaySound( false, m_LoopAudio, false );

		// 表情解除
		CSFaceManager.m_State = CSFaceManager.FACE_STATE.NORMAL;

		// 音效
		CSAudioManager.m_AudioManager.ChangeMusic( 5, true );
		
		// 移除角色音效
		CSDatabase.RoleInfo	roleInfo = CSDatabase.instance.GetRoleInfoById( CSDataCenter.m_PKRoleInfo.RoleID );
		CSAudioManager.m_AudioManager.RemoveRoleSound( roleInfo.m_sound );
		CSAudioManager.m_AudioManager.RemoveRoleSound( s_FightingNpcInfo.m_sound );
		CSAudioManager.m_AudioManager.RemoveRoleSound( "Skill" );
		
		// 如果接下來的介面不是空的  就開始讀取介面
		// 否則只讀取大廳
		if( string.IsNullOrEmpty( targetUIName ) )
		{
			// 到大廳時, 就顯示
			if( CSUIsManager.s_FrontList.Count >= 2 )
			{
				// With no target UI, the lobby scene loads only when the UI before the current one
				// was InterfaceBoxingHall; otherwise the "Null" scene loads. Either way
				// LoadSceneCallback finishes the leave.
				if( CSUIsManager.s_FrontList[ CSUIsManager.s_FrontList.Count - 2 ] == "InterfaceBoxingHall" )
				{
					CSUIsManager.s_LoadScene_FrontUI( "Hallroad", LoadSceneCallback );
				}
				else
				{
					CSUIsManager.s_LoadScene_FrontUI( "Null", LoadSceneCallback );
				}
			}
			else
			{
				CSUIsManager.s_LoadScene_FrontUI( "Null", LoadSceneCallback );
			}
		}
		else
		{
			// 讀取大廳
			CSUIsManager.s_LoadScene( "Hallroad",() =>
			{
				// With a target UI, the lobby scene always loads. The player's controller and
				// lights are reset, the named panel is opened, and LoadSceneCallback runs last.
				if( CSCharManager.instance != null )
				{
					CSCharManager.instance.ChangePlayerAnimatorController( 0, ROLE_TYPE.PLAYER );
					CSCharManager.instance.SetRoleLightActive( ROLE_LIGHT.EQUIP );
				}
				
				if( CSInterfaceBasicInfo.s_instance != null )
				{
					// 購買顯示所有
					CSInterfaceBasicInfo.s_instance.OnBasicDisplay( BASICINFO.ALL_RETURN );
				}
				
				// 如果是角色界面
				if( targetUIName == "InterfaceCharacter" )
				{
					CSUIsManager.s_LoadMainUI( targetUIName, string.Empty, null );
				}
				
				// 如果是練習界面
				if( targetUIName == "InterfaceTraining" )
				{
					CSUITrainingPanel.OpenPanel();
				}
				
				// 如果是裝備界面
				if( targetUIName == "InterfaceEquipment" )
				{
					CSUIEquipmentPanel.OpenPanel( CSUICategory.CategoryType.Bikini );
				}
				
				// LoadSceneCallback runs after the target panel has opened.
				LoadSceneCallback();
			} );
		}
	}


	/// <summary>
	/// 顯示Reward
	/// </summary>
	private void ShowLeaveReward()
	{
		// 攻略動畫不給獎勵
		if( CSDatabase.instance.GetUnLockData( CSDatabase.LockType.BattleButton.ToString() ).m_Value == s_ChapterData.m_ID
		 	|| CSDatabase.instance.GetUnLockData( CSDatabase.LockType.BattleAI.ToString() ).m_Value == s_ChapterData.m_ID )
		{
			// 如果沒有打贏, 就不顯示獎勵
			if( m_IsGameOver == false )
			{
				// Runs only for the BattleButton or BattleAI unlock chapters. While no report was
				// sent, the coins are granted locally and hall experience is levelled with the
				// same loop as the reports before the panel shows.
				ArrayList reward = CSDatabase.instance.GetArrayChapterRewardOfIconById( s_ChapterData.m_ID );
				foreach( CSDatabase.RewardInfo data in reward )
				{
					// 虛擬貨幣
					if( data.m_ID == "vcoin" )
					{
						// vcoin is added to the virtual balance and reported to CSTalkingData, and
						// gcoin to the general balance. Other items appear in the panel but are
						// not granted here.
						CSDataCenter.m_PKHallRoad.Coin_Virtual += data.m_Amount;
						// talkingData - 會計事件
						if( CSTalkingData.s_instance != null )
						{
							CSTalkingData.s_instance.OnReward( "Chapter", data.m_Amount );
						}
					}
					// 金幣
					if( data.m_ID == "gcoin" )
					{
						CSDataCenter.m_PKHallRoad.Coin_General += data.m_Amount;
					}
				}
				
				// 經驗
				{
					int hall_lv = CSDataCenter.m_PKHallRoad.LV;
					float val = 1 + CSCharManager.instance.m_CSCharControl[(int)ROLE_TYPE.PLAYER].m_RoleInfoAddition.m_AddPlayerExp * 0.01f;
					int hall_exp = CSDataCenter.m_PKHallRoad.Exp + (int)(s_ChapterData.m_Exp_Hallroad*val);
					int hall_expCount = CSDatabase.instance.GetHallroadExp( hall_lv );
					
					while( hall_exp >= hall_expCount )
					{
						hall_lv++;
						hall_exp -= hall_expCount;
						
						hall_expCount = CSDatabase.instance.GetHallroadExp( hall_lv );
					}
					
					// The levelled result is written straight into CSDataCenter, because no server
					// response does it here.
					CSDataCenter.m_PKHallRoad.LV = hall_lv;
					CSDataCenter.m_PKHallRoad.Exp = hall_exp;
				}
				
				CSMessageItemClick.s_instance.ShowItemPanel( reward, ClickReward, 150, true );
			}
			else
			{
				// { 只能顯示藍圖道具
				ArrayList reward = CSDatabase.instance.GetArrayChapterRewardOfIconById( s_ChapterData.m_ID );
				// After a report, only rewards matching blueprint items that have an
				// m_BlueprintEquip are offered. The panel is skipped when none match.
				List<CSDatabase.ItemInfo> blueprintList = CSDatabase.instance.GetItemListByItemEffectCode( CSDatabase.ItemEffectCode.Blueprint );
				ArrayList blueprintReward = new ArrayList();
				foreach( CSDatabase.RewardInfo data in reward )
				{
					for( int i = 0; i < blueprintList.Count; ++i )
					{
						if( ( blueprintList[i].m_BlueprintEquip != null ) && ( blueprintList[i].m_id == data.m_ID ) )
						{
							blueprintReward.Add( data );
						}
					}
				}
				// }
				
				// > 0 表示為藍圖獎勵
				if( blueprintReward.Count > 0 )
				{
					CSMessageItemClick.s_instance.ShowItemPanel( blueprintReward, ClickReward, 150, true );
				}
			}
		}
	}

	private void ClickReward()
	{
		// Runs after the reward panel closes, and only until tutorial 20 is finished. The
		// blueprint tutorial is shown for this chapter once for each Bikini entry returned by
		// FindOwnBlueprint(false).
		if( CSTutorialManager.Instance.CheckIsFinish( 20 ) == false )
		{
			// 之前有學過
			CSDatabase.CSTutorialAndLock unLock = CSDatabase.instance.GetUnLockData( CSDatabase.LockType.KnowBlueprint.ToString() );
			if( unLock != null && unLock.m_Value == s_ChapterData.m_ID )
			{
				foreach( CSDatabase.InventoryType index in CSDatabase.instance.FindOwnBlueprint( false ) )
				{
					// 如果是胸罩藍圖
					if( index == CSDatabase.InventoryType.Bikini )
					{
						// 播放藍圖教學動畫
						CSTutorialManager.Instance.ShowTutorial( TutorialType.KnowBlueprint, null, true, 0 );
					}
				}
			}
		}
	}
	
	private void LoadSceneCallback()
	{
		// Runs the pending leave callback once, then clears it, so a later leave does not repeat
		// it.
		if( m_LoadSceneFinishCB != null )
		{
			m_LoadSceneFinishCB();
			m_LoadSceneFinishCB = null;
		}
		
		// For Dream chapters, the BattleAI unlock chapter shows its story first with
		// ShowLeaveReward as the callback. Other Dream chapters show rewards at once.
		if( s_ChapterData.m_Type == CSDatabase.CSChapterType.Dream )
		{
			// 攻略動畫 { //
			if( s_ChapterData.m_ID == CSDatabase.instance.GetUnLockData( CSDatabase.LockType.BattleAI.ToString() ).m_Value )
			{
				CSInterfaceStory.Show( s_ChapterData.m_ID, 1, ShowLeaveReward );
			}
			else
			{
				ShowLeaveReward();
			}
			// 攻略動畫 } //
		}
		
		if( CSTutorialDream.s_instance != null )
		{
			// With a dream tutorial present, LoadEnd waits for its End callback, and the
			// CSTutorialDream component is destroyed (Destroy on a component removes only the
			// component). Otherwise LoadEnd runs now.
			CSTutorialDream.s_instance.End( LoadEnd );
			Destroy( CSTutorialDream.s_instance );
		}
		
		else
		{
			LoadEnd();
		}
	}
	
	private void LoadEnd()
	{
		// 變更穿著的比基尼
		CSDatabase.InventoryInfo inventoryInfo = CSDatabase.instance.GetInventoryInfoById( CSDataCenter.m_PKRoleInfo.EquipIn[1] );
		// The player's bikini model is set back from equipment slot 1; nothing changes if no
		// inventory entry matches.
		if( inventoryInfo != null )
		{
			CSCharManager.instance.m_CSCharControl[(int)ROLE_TYPE.PLAYER].m_CSPartAvatarChar.ChangePart( PART.BIKINI, inventoryInfo.m_model, null );
		}

		// The player's leave event runs after the scene load. The enemy's is handled in OnDestroy.
		m_RolePlayer.OnGameLeaveEvent();
		
		if( s_ChapterData.m_Type == CSDatabase.CSChapterType.Dream )
		{
			// Dream chapters clear the map target. For the BattleButton unlock chapter, a tutorial
			// click is sent as in SendPacket.
			CSInterfaceMapGeneral.ClearTarget();
		
			// 播放勝利結束教學
			if( CSDatabase.instance.GetUnLockData( CSDatabase.LockType.BattleButton.ToString() ).m_Value == s_ChapterData.m_ID )
			{
				CSTutorialManager.Instance.DoTutorial();
				CSTutorialManager.Instance.Click( float.MaxValue );
			}
		}
	}

	/// <summary>
	/// 評估
	/// </summary>
	public void Evaluate()
	{
		// A new list is made each time, and every path adds exactly three scores, which
		// OnReportChapterRespond relies on when it reads indexes 0 to 2.
		m_GameEvaluate = new List<int>();
		
		if( s_ChapterData.m_Type == CSDatabase.CSChapterType.Dream )
		{
			// Dream chapters always score 1, 1, 1.
			m_GameEvaluate.Add( 1 );
			m_GameEvaluate.Add( 1 );
			m_GameEvaluate.Add( 1 );
			return ;
		}
		
		// 被KO, 不做評價
		if (m_RoleFightInfo[ ROLE_TYPE.PLAYER ].IndexTKO == m_RoleFightInfo[ ROLE_TYPE.PLAYER ].Skill_KOCount)
		{
			// If the player's knockdowns reached Skill_KOCount, all three scores are 0, meaning
			// not rated.
			m_GameEvaluate.Add( 0 );
			m_GameEvaluate.Add( 0 );
			m_GameEvaluate.Add( 0 );
			return ;
		}
		
		// 角色
		CSRoleFightInfo role	= m_RoleFightInfo[ ROLE_TYPE.PLAYER ];
		// 敵人
		CSRoleFightInfo enemy	= m_RoleFightInfo[ ROLE_TYPE.ENEMY ];

		// 打擊率
		float hit	= 0;
		// 閃躲率
		float dodge	= 0;
		// 防禦
		float block	= 0;
		
		if( role.IndexDodge != 0 )
		{
			// Dodge is a success ratio. Block is the raw count of successful defenses, so each
			// defense adds 0.005 to bloodScore. For example, PercentBlood 0.75, dodge 0.5 and
			// block 20 give 0.6 + 0.1 + 0.1 + 0.3 = 1.1, which scores 1.
			dodge		= (float)role.IndexDodgeSuccess	/ (float)role.IndexDodge;
		}
		if( role.IndexDefenseSuccess != 0 )
		{
			block		= role.IndexDefenseSuccess;
		}
		
		// 生命和體力的評價
		float bloodScore = role.PercentBlood * 0.8f + dodge * 0.2f + block / 200 + 0.3f;
		
		// 特殊關卡 - boss關
		if( s_ChapterData.m_Type == CSDatabase.CSChapterType.Special && s_ChapterData.m_Chapter == 4 )
		{
			if( role.IndexAttackTotal != 0 )
			{
				// In the boss chapter, hit is the raw number of attacks, not a rate, and cunning
				// is TKOs dealt plus successful attacks.
				hit		= role.IndexAttackTotal;
			}
			
			float cunning	= role.IndexTKOTotal + role.IndexAttackTotalSuccess;
			
			// 出拳
			int score		= 0;
			// Here more attacks give a higher punching score: 12 attacks score 4, 16 or more score
			// 5, and 0 scores 1.
			if( hit >= 16 )			score = 5;
			else if( hit >= 11 )	score = 4;
			else if( hit >= 6 )		score = 3;
			else if( hit >= 1 )		score = 2;
			else if( hit >= 0 )		score = 1;
			m_GameEvaluate.Add( score );
			
			// 生命和體力
			score		= 0; 
			// Life and stamina use the same thresholds in both branches. A bloodScore under 0.3
			// scores 0.
			if( bloodScore >= 1 ) 		score = 1;
			else if( bloodScore >= 0.8f )score = 2;
			else if( bloodScore >= 0.7f )score = 3;
			else if( bloodScore >= 0.5f )score = 4;
			else if( bloodScore >= 0.3f )score = 5;
			m_GameEvaluate.Add( score );
			
			// 技巧
			score		= 0; 
			// Boss skill uses its own thresholds: 9 or more scores 1, and 0 or 1 scores 5.
			if( cunning >= 9 )		score = 1;
			else if( cunning >= 6 )	score = 2;
			else if( cunning >= 3 )	score = 3;
			else if( cunning >= 2 )	score = 4;
			else if( cunning >= 0 )	score = 5;
			m_GameEvaluate.Add( score );
		}
		// 一般關卡
		else
		{
			// 打擊率
			if( role.IndexAttackTotal != 0 )
			{
				// In normal chapters hit is a rate. For example, 15 successes out of 25 attacks is
				// 0.6, which scores 2.
				hit		= (float)role.IndexAttackTotalSuccess / (float)role.IndexAttackTotal;
			}
			
			// 技巧
			float cunning	= 0;
			// Bonuses: full durability +3, never dizzy +2, never TKO'd +1, more than 30 seconds
			// left +3. The player's skills and the enemy's dizzies and TKOs are added on top. All
			// four bonuses alone make 9, which scores 1.
			if( role.PercentDurable == 1 )		cunning += 3;
			if( role.IndexDizzy == 0 )			cunning += 2;
			if( role.IndexTKOTotal == 0 )		cunning += 1;
			if( m_RoundTime > 30 ) cunning += 3;
				cunning		+= role.IndexSkill + enemy.IndexDizzy + enemy.IndexTKOTotal;
			
			// 出拳
			int score		= 0;
			// Here a higher hit rate gives a lower score, from 1 at 0.8 or more to 5 below 0.2.
			if( hit >= 0.8f )		score = 1;
			else if( hit >= 0.6f )	score = 2;
			else if( hit >= 0.4f )	score = 3;
			else if( hit >= 0.2f )	score = 4;
			else if( hit >= 0 )		score = 5;
			m_GameEvaluate.Add( score );
			
			// 生命和體力
			score		= 0; 
			if( bloodScore >= 1 ) 		score = 1;
			else if( bloodScore >= 0.8f )score = 2;
			else if( bloodScore >= 0.7f )score = 3;
			else if( bloodScore >= 0.5f )score = 4;
			else if( bloodScore >= 0.3f )score = 5;
			m_GameEvaluate.Add( score );
			
			// 技巧
			score		= 0; 
			// Normal skill: 7 or more scores 1, and 0 or 1 scores 5. Only a negative total scores
			// 0.
			if( cunning >= 7 )		score = 1;
			else if( cunning >= 5 )	score = 2;
			else if( cunning >= 3 )	score = 3;
			else if( cunning >= 2 )	score = 4;
			else if( cunning >= 0 )	score = 5;
			m_GameEvaluate.Add( score );
		}
	}
	
	/// <summary>
	/// 初始化遊戲
	/// </summary>
	public void InitGame()
	{
		// Runs between ready and start. The fight cameras are turned off, role lighting is cleared
		// and the ring lights are turned on.
		SetFightCameraActive( false );
		
		// 角色動畫的照明
		CSCharManager.instance.SetRoleLightActive( ROLE_LIGHT.NULL );

		// 打開戰鬥入口燈
		ShowLight();

		// 音樂 { //
		CSAudioManager.m_AudioManager.ChangeMusic( 0, true );
		
		// 載入角色音效
		CSDatabase.RoleInfo	roleInfo = CSDatabase.instance.GetRoleInfoById( CSDataCenter.m_PKRoleInfo.RoleID );
		// Loads the player's and opponent's role sounds, and each side's first skill sound under
		// the "Skill" key. Both roles' m_SkillData must hold at least one entry. OnGameLeaveEvent
		// removes all three.
		CSAudioManager.m_AudioManager.LoadRoleSound( roleInfo.m_sound );
		CSAudioManager.m_AudioManager.LoadRoleSound( s_FightingNpcInfo.m_sound );

		CSRoleFightInfo role = m_RoleFightInfo[ ROLE_TYPE.PLAYER ];
		CSDatabase.SkillInfo skill = CSDatabase.instance.GetSkillInfoById( role.m_SkillData[0].m_SkillID );
		if( skill != null )
		{
			CSAudioManager.m_AudioManager.LoadSound( string.Empty, "Skill", skill.m_soundID );
		}

		role = m_RoleFightInfo[ ROLE_TYPE.ENEMY ];
		skill = CSDatabase.instance.GetSkillInfoById( role.m_SkillData[0].m_SkillID );
		if( skill != null )
		{
			CSAudioManager.m_AudioManager.LoadSound( string.Empty, "Skill", skill.m_soundID );
		}
		// 音樂 } //

		// CSGameManager
		OnChairCallback( null );

		// 回到大廳路中
		s_PKHallRoadApBefore		= 0;
		// The result statics are zeroed at fight start, so the lobby shows values only from this
		// fight's report.
		s_PKHallRoadLevelBefore		= 0;
		s_PKHallRoadLevelAfter		= 0;
		s_IsFirstParstLevel			= false;
	}
	
	private void OnChairCallback( GameObject obj )
	{
		// The argument is ignored. The chair is parked 100 units below the player's intermission
		// spot; leaving an intermission instead parks it 100 below m_Logistics_ChairPos.
		m_Logistics_Chair.transform.position = m_InterMission_Player.position + new Vector3( 0, -100, 0 );
	}
	
	/// <summary>
	/// 設置事件 - 互動攝影機
	/// </summary>
	public void SetFightCameraActive( bool IsActive )
	{
		// Each camera is skipped when unassigned.
		if( m_Camera_Player != null )
		{
			m_Camera_Player.gameObject.SetActive( IsActive );
		}
		if( m_Camera_Enemy != null )
		{
			m_Camera_Enemy.gameObject.SetActive( IsActive );
		}
	}

	public void PlayFlash( int Count, int Times = 1 )
	{
		// Forwards the count and repeats to every flash component in the array.
		foreach( CS_FX_FlashManagement flash in m_FX_FlashManagement )
		{
			flash.Play( Count, Times );
		}
	}

	/// <summary>
	/// 在遊戲中回到login
	/// </summary>
	public void RepeatLogin()
	{
		// Only triggers the interface's pause click, and does nothing without an interface.
		if( CSInterfaceGame.s_Instance != null )
		{
			CSInterfaceGame.s_Instance.ClickPause();
		}
	}
	
	/// <summary>
	/// 戰鬥模式設定 全部禁用, 全部啟用, 自訂義等等...
	/// </summary>
	public void ModeCommand( COMMAND_STATE state, bool IsPause = false )
	{
		// The global command state is always set. The interface is updated too, except on a pause
		// call while it shows ALL_DISABLE, so a pause cannot re-enable a disabled command bar.
		CSCommandManager.s_CommandState = state;
		
		if( CSInterfaceGame.s_Instance != null )
		{
			if( IsPause == false )
			{
				CSInterfaceGame.s_Instance.ModeCommand( state );
			}
			else if( IsPause == true )
			{
				if( CSInterfaceGame.s_Instance.m_ModeCommandState != COMMAND_STATE.ALL_DISABLE )
				{
					CSInterfaceGame.s_Instance.ModeCommand( state );
				}
			}
		}
	}

	/// <summary>
	/// 戰鬥模式設定 手動或是自動戰鬥
	/// </summary>
	/// <param name="Auto">Auto.</param>
	public void ModeFight( bool Auto )
	{
		// Auto fight switches to the auto speed and resets the player's AI. Manual fight returns
		// to speed 1. The last time scale is then applied again.
		if( Auto == true )
		{
			s_TimeSpeed = s_ChangeTimeSpeed;
			ResetAIBehavior();
		}
		else
		{
			s_TimeSpeed = 1;
		}
		
		CSSceneManager.s_instance.TimeScaleController( CSSceneManager.s_instance.m_LastTimeScale );
	}
	
	/// <summary>
	/// 重置AI行為 將命令重置
	/// </summary>
	public void ResetAIBehavior()
	{
		// Resets only the player's AI commands, and only while fighting, since outside GAMEING
		// there are no running commands to clear.
		if( s_GameState == CSGameManager.GAMESTATE.GAMEING )
		{
			CSPlayerStateManager.s_instance.m_AICommand.ResetAIBehavior();
		}
	}

	/// <summary>
	/// 重置資料
	/// </summary>
	public static void s_ResetData()
	{
		// 遊戲狀態
		s_GameState				= GAMESTATE.GAMELEAVE;
		// 離開戰鬥, 重置是否為自動出拳
		m_InAutoFight			= false;
		// 遊戲速度
		s_TimeSpeed				= 1;
		
		// 改造模式啟用	//
		s_IsBrokenModel			= false;
		// 改造模式速度	//
		s_IsBrokenModelTimeSpeed = 0.75f;
		
		// 遊戲速度
		CSSceneManager.s_instance.TimeScaleController( 1 );
		
		// 在閃避技能之中
		m_IsInSkillOfDodge		= false;
		
		// 與此NPC戰鬥
		m_FightingNpcInfo		= new CSDatabase.NpcInfo();
		
		// 新增敵人後, 執行此CallBack
		s_CreateEnemyBodyCB		= null;
		
		// 將挑戰此關卡資訊
		s_ChapterData			= null;
		
		// 對戰玩家資訊
		s_PVP_Opponent			= null;
		
		// 回到大廳路中
		s_PKHallRoadApBefore		= 0;
		// Mirrors the zeroing in InitGame. s_ResetData changes only static state, writes
		// m_InAutoFight and m_FightingNpcInfo directly and not through their setters, and so needs
		// no CSGameManager instance.
		s_PKHallRoadLevelBefore		= 0;
		s_PKHallRoadLevelAfter		= 0;
		s_IsFirstParstLevel			= false;
		
		// 不釋放10MB以上的內存
		s_IsUnloadUnusedAssets		= false;
		
	}
}
