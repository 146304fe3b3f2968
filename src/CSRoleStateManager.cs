/*
 * Drives one fighter: it registers the fighter's state components, filters every requested state
 * change, and turns incoming damage into a result. Requests enter through ChangeState, which
 * drops, buffers or passes them on. Attacks go into a queue of at most two entries and a dodge
 * into m_DodgeAndDodge, and both reach Change only once the animator's layer-0 tag matches the
 * current state. OnDamage treats m_OpponentRole as the attacker and builds a CSAttackResult
 * through a chain that moves rage, durable, blood and dizzy, and may switch this role's state.
 * OnDamageResult then handles combo count, effects, sound and camera, and Update ticks the active
 * state, buffs and timers each frame.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using static CSDatabase;

/// <summary>
/// One instance sits on each fighter's GameObject. m_OpponentRole must point at the other fighter's
/// manager before combat starts, because skill, damage, crit and counterattack code read it
/// directly.
/// </summary>
public class CSRoleStateManager : MonoBehaviour
{
	// Older names of the state IDs (ROLE_STATE); GETUP and CLIMB have no state script.
	public enum STATE_TYPE { IDLE = 1, ATTACK_L = 2, ATTACK_A = 3, ATTACK_T = 4, BLOCK = 5, DODGE_R = 6, HURT = 7, KNOCKDOWN = 8, KO_LOSE = 9, KO_WIN = 10, TKO = 11, SKILL_ATTACK = 13, GETUP = 17, CLIMB = 18 }
	/// <summary>
	/// Selects player-only behaviour (hit text, combination tracker, slow motion after a dodge) and
	/// is used as an index into CSCharManager's controls and as the key in the game manager's
	/// fight-info map.
	/// </summary>
	public ROLE_TYPE m_RoleType = ROLE_TYPE.PLAYER;
	/// <summary>
	/// Set to the cast of the new ID on every Change. The damage builders read it so that a
	/// defender in SKILL never takes a crit.
	/// </summary>
	public ROLE_STATE m_RoleState = ROLE_STATE.ENTER_SCENE;
	/// <summary>
	/// Compared with the incoming attack's direction in OnDamage while m_IsInDodge is set, which
	/// decides whether the dodge succeeds.
	/// </summary>
	public DIRECTION_TYPE m_ActionDirection;
	public Animator m_Animator;
	public Animator m_AnimatorShadow;
	public CSCharControl m_CSCharControl;
	public CSRoleStateManager m_OpponentRole;
	public CSPartAvatarChar m_CSPartAvatarChar;
	public CSAICommand m_AICommand;
	public CSBodyTrail m_CSBodyTrail;
	/// <summary>
	/// Queued attack requests (IDs 2, 3 and 4). The head is the attack being played or waiting to
	/// start. It stays there until RemoveAttackList is called with its ID, and AddAttackList keeps
	/// the list at two entries or fewer.
	/// </summary>
	public List<CSActionListData> m_AttackList = new List<CSActionListData>();
	/// <summary>
	/// Holds at most one buffered dodge request; an m_StateID of 0 marks it empty, which
	/// CheckRunDodgeAndDodge treats as nothing to run.
	/// </summary>
	public CSActionListData m_DodgeAndDodge = new CSActionListData();
	public CSRoleFightInfo m_RoleData = new CSRoleFightInfo();
	/// <summary>
	/// These flags are read here but set elsewhere. Dodge and block choose OnDamage's branch,
	/// m_IsInHit stops a change to ID 1, m_IsInSkill blocks non-foul damage and the opponent's
	/// skills, and m_IsInCounterattack forces the opponent's crits.
	/// </summary>
	public bool m_IsInDodge = false;
	public bool m_IsInHit = false;
	public bool m_IsInBlock = false;
	public bool m_IsInSkill = false;
	public bool m_IsInCounterattack = false;
	public CSFaceManager m_FaceManager;

	/// <summary>
	/// Twenty-three buff slots, all null until BuffStateInit fills them. ChangeState reads slots 2,
	/// 7 and 8, the damage chain reads slot 1, and the opponent reads slot 3, so BuffStateInit must
	/// run before any attack or damage is processed.
	/// </summary>
	protected CSBuffState[] m_BuffState = new CSBuffState[23];
	/// <summary>
	/// Keyed by each script's StateID. ChangeState drops any ID that is not in this map.
	/// </summary>
	public Dictionary<int, CSStateBaseScript> m_StateList = new Dictionary<int, CSStateBaseScript>();
	protected int m_CurrentStateIndex = 0;
	protected int m_LastStateIndex = 0;
	/// <summary>
	/// Written at the very start of Change, before the outgoing state's DoLastRun, so the exiting
	/// state can see where the role is heading.
	/// </summary>
	public int m_NextStateIndex = 0;
	protected CSStateBaseScript m_CurrentState;
	protected CSStateBaseScript m_LastState;
	/// <summary>
	/// Effects parented to this role's anchor transforms, grouped by position. ClearAttackEffect
	/// uses these lists to unparent them again.
	/// </summary>
	public Dictionary<EFFECT_POS, List<GameObject>> m_FlagAttachList = new Dictionary<EFFECT_POS, List<GameObject>>();

	/// <summary>
	/// Anchor transforms for AttachAttackEffect and AttackAndDetackObject. ANKLE_C has no field of
	/// its own and is computed from the two ankle anchors.
	/// </summary>
	public Transform m_FlagHand_L = null;
	public Transform m_FlagHand_R = null;
	public Transform m_FlagFootCenter = null;
	public Transform m_FlagFaceFront = null;
	/// <summary>
	/// Parent for the dizzy effect loaded in Start.
	/// </summary>
	public GameObject m_FlagEffectDizzy = null;
	public Transform m_FlagFaceCenter = null;
	public Transform m_FlagStomach = null;
	public Transform m_FlagStomachF = null;
	public Transform m_FlagAnkle_L = null;
	public Transform m_FlagAnkle_R = null;
	public Transform m_FlagChest = null;
	public GameObject m_Effect_DragClone_L;
	public GameObject m_Effect_DragClone_R;

	/// <summary>
	/// The count rises once per non-empty result in OnDamageResult. The record holds the last count
	/// Update saw, and the timer counts seconds since the count last changed.
	/// </summary>
	public int m_ContinuousHitCount = 0;
	public int m_ContinuousHitCountRecord = 0;
	public float m_ContinuousHitTimer = 0f;
	private bool m_ContinuousHitEnable = false;
	/// <summary>
	/// Keeps the first-hit popup to a single showing. Only init clears it, so the popup appears at
	/// most once per bout for the player.
	/// </summary>
	public bool m_ContinuousFirstHitEnable = false;

	/// <summary>
	/// Damage and blood multiplier from the attacker's combo and combination punch. It is reset to
	/// 1 and recomputed at the start of every OnDamage call.
	/// </summary>
	public float m_BeContinuousHitDamage = 1f;
	public bool m_TutorialCanCommand = false;
    
    /// <summary>
    /// Seconds left until the next blood regeneration tick. It restarts at 10 after each tick.
    /// </summary>
    private float m_BloodReplyTimer = 10f;
    
    /// <summary>
    /// Cleared at the start of each OnDamageResult and set again for a last attack, a crit, or a
    /// skill hit whose result is flagged as a thump.
    /// </summary>
    public bool m_ThumpHit = false;

	/// <summary>
	/// Turning the combo off through this property also closes the player's hit counter text. init
	/// writes the field directly, so it skips that side effect.
	/// </summary>
	public bool ContinuousHitEnable
	{
		get
		{
			return m_ContinuousHitEnable;
		}
		set
		{
			m_ContinuousHitEnable = value;

			if(!m_ContinuousHitEnable)
			{
				if(m_RoleType == ROLE_TYPE.PLAYER && CSInterfaceGame.s_Text != null)
				{
					CSInterfaceGame.s_Text.CloseTextHit();
				}
			}
		}
	}

	/// <summary>
	/// Backing delegates for the public events below. They are raised only by the private handlers
	/// further down, each of which adds its own game-state or animator checks first.
	/// </summary>
	protected event Action m_OnActionStart;
	protected event Action m_OnActionEnter;
	protected event Action<string> m_OnActionHit;
	protected event Action<string> m_OnActionFinish;
	protected event Action<string> m_OnEffectAudio;
	protected event Action<string> m_OnEffectObj;
	protected event Action<string> m_OnAttachObject;
	protected event Action<string> m_OnDetachObject;
	protected event Action<string> m_OnRoleAudio;
	protected event Action m_OnActionForSkill;
	protected event Action m_OnActionSkillBuff;

	/// <summary>
	/// True when no state is active, or when animator layer 0's current clip carries the current
	/// state's m_AnimatorTag. Right after Change, before the animator reaches the new clip, this is
	/// false, and queued attacks, buffered dodges and most state changes wait on it.
	/// </summary>
	public bool m_IsStateSync
	{
		get
		{
			if(m_CurrentState != null)
			{
				if(!m_Animator.GetCurrentAnimatorStateInfo(0).IsTag(m_CurrentState.m_AnimatorTag))
				{
					return false;
				}
				
				return true;
			}

			return true;
		}
	}

	/// <summary>
	/// These properties pass straight through to m_RoleData, the same object that init publishes in
	/// the game manager's fight-info map.
	/// </summary>
	public float Durable
	{
		get
		{
			return m_RoleData.Durable;
		}
		set
		{
			m_RoleData.Durable = value;
		}
	}
	public float Blood
	{
		get
		{
			return m_RoleData.Blood;
		}
		set
		{
			m_RoleData.Blood = value;
		}
	}
	public float Defense_Jab
	{
		get
		{
			return m_RoleData.Defense_Jab;
		}
		set
		{
			m_RoleData.Defense_Jab = value;
		}
	}
	public float Defense_Hook
	{
		get
		{
			return m_RoleData.Defense_Hook;
		}
		set
		{
			m_RoleData.Defense_Hook = value;
		}
	}
	public float Defense_Uppercut
	{
		get
		{
			return m_RoleData.Defense_Uppercut;
		}
		set
		{
			m_RoleData.Defense_Uppercut = value;
		}
	}
	public int CurrentStateIndex
	{
		get
		{
			return m_CurrentStateIndex;
		}
	}
	public int LastStateIndex
	{
		get
		{
			return m_LastStateIndex;
		}
	}
	public CSStateBaseScript CurrentState
	{
		get
		{
			return m_CurrentState;
		}
	}
	public CSStateBaseScript LastState
	{
		get
		{
			return m_LastState;
		}
	}
	/// <summary>
	/// Returns the array itself, so callers that set or read slots act on the same buff objects
	/// that Update runs.
	/// </summary>
	public CSBuffState[] BuffState
	{
		get
		{
			return m_BuffState;
		}
	}

	/// <summary>
	/// Each add removes the handler before adding it, so subscribing the same delegate twice still
	/// invokes it only once per event. The other events below follow the same pattern.
	/// </summary>
	public event Action OnAnimationStart
	{
		add
		{
			m_OnActionStart -= value;
			m_OnActionStart += value;
		}
		remove
		{
			m_OnActionStart -= value;
		}
	}
	public event Action<string> OnAnimationFinish
	{
		add
		{
			m_OnActionFinish -= value;
			m_OnActionFinish += value;
		}
		remove
		{
			m_OnActionFinish -= value;
		}
	}
	public event Action<string> OnAnimationHit
	{
		add
		{
			m_OnActionHit -= value;
			m_OnActionHit += value;
		}
		remove
		{
			m_OnActionHit -= value;
		}
	}
	public event Action OnAnimationEnter
	{
		add
		{
			m_OnActionEnter -= value;
			m_OnActionEnter += value;
		}
		remove
		{
			m_OnActionEnter -= value;
		}
	}
	public event Action<string> OnAnimationEffectAudio
	{
		add
		{
			m_OnEffectAudio -= value;
			m_OnEffectAudio += value;
		}
		remove
		{
			m_OnEffectAudio -= value;
		}
	}
	public event Action<string> OnAnimationEffectObj
	{
		add
		{
			m_OnEffectObj -= value;
			m_OnEffectObj += value;
		}
		remove
		{
			m_OnEffectObj -= value;
		}
	}
	public event Action<string> OnAnimationAttachObject
	{
		add
		{
			m_OnAttachObject -= value;
			m_OnAttachObject += value;
		}
		remove
		{
			m_OnAttachObject -= value;
		}
	}
	public event Action<string> OnAnimationDetachObject
	{
		add
		{
			m_OnDetachObject -= value;
			m_OnDetachObject += value;
		}
		remove
		{
			m_OnDetachObject -= value;
		}
	}
	public event Action<string> OnAnimationRoleAudio
	{
		add
		{
			m_OnRoleAudio -= value;
			m_OnRoleAudio += value;
		}
		remove
		{
			m_OnRoleAudio -= value;
		}
	}
	public event Action OnAnimationForSkill
	{
		add
		{
			m_OnActionForSkill -= value;
			m_OnActionForSkill += value;
		}
		remove
		{
			m_OnActionForSkill -= value;
		}
	}
	public event Action OnAnimationSkillBuff
	{
		add
		{
			m_OnActionSkillBuff -= value;
			m_OnActionSkillBuff += value;
		}
		remove
		{
			m_OnActionSkillBuff -= value;
		}
	}

	/// <summary>
	/// The Animator is cached here because Start, init and every animator query later in this class
	/// use m_Animator.
	/// </summary>
	protected virtual void Awake()
	{
		m_Animator = gameObject.GetComponent<Animator>();
	}

	protected virtual void Start()
	{
		m_CSPartAvatarChar = GetComponent<CSPartAvatarChar>();

		// Each state script is added as a component and registered. RegisterState disables it, so
		// only the state Change enables runs its Unity callbacks.
		CSState_Idle _CSState_Idle = gameObject.AddComponent<CSState_Idle>();
		RegisterState(_CSState_Idle);
		CSState_Jab _CSState_Jab = gameObject.AddComponent<CSState_Jab>();
		RegisterState(_CSState_Jab);
		CSState_Hook _CSState_Hook = gameObject.AddComponent<CSState_Hook>();
		RegisterState(_CSState_Hook);
		CSState_Upper _CSState_Upper = gameObject.AddComponent<CSState_Upper>();
		RegisterState(_CSState_Upper);
		CSState_Block _CSState_Block = gameObject.AddComponent<CSState_Block>();
		RegisterState(_CSState_Block);
		CSState_Dodge _CSState_Dodge = gameObject.AddComponent<CSState_Dodge>();
		RegisterState(_CSState_Dodge);
		CSState_Hit _CSState_Hit = gameObject.AddComponent<CSState_Hit>();
		RegisterState(_CSState_Hit);
		CSState_Dizzy _CSState_Dizzy = gameObject.AddComponent<CSState_Dizzy>();
		RegisterState(_CSState_Dizzy);
		CSState_KOLose _CSState_KOLose = gameObject.AddComponent<CSState_KOLose>();
		RegisterState(_CSState_KOLose);
		CSState_KOWin _CSState_KOWin = gameObject.AddComponent<CSState_KOWin>();
		RegisterState(_CSState_KOWin);
		CSState_Lose _CSState_Lose = gameObject.AddComponent<CSState_Lose>();
		RegisterState(_CSState_Lose);
		CSState_Win _CSState_Win = gameObject.AddComponent<CSState_Win>();
		RegisterState(_CSState_Win);
		CSState_Skill _CSState_Skill = gameObject.AddComponent<CSState_Skill>();
		RegisterState(_CSState_Skill);
		CSState_ForSkill _CSState_ForSkill = gameObject.AddComponent<CSState_ForSkill>();
		RegisterState(_CSState_ForSkill);
		CSState_EnterToScene _CSState_EnterToScene = gameObject.AddComponent<CSState_EnterToScene>();
		RegisterState(_CSState_EnterToScene);
		CSState_InterMission _CSState_InterMission = gameObject.AddComponent<CSState_InterMission>();
		RegisterState(_CSState_InterMission);

		// Loads the dizzy effect asynchronously under m_FlagEffectDizzy. InstDizzy then zeroes its
		// local position and rotation so it sits exactly on that anchor.
		CSLoadingGameObject.LoadPrefabAndInstanceByAsync("FX_Dizzy", "Prefab/Effect", true, InstDizzy, m_FlagEffectDizzy);
	}

	private void InstDizzy(GameObject obj)
	{
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localRotation = Quaternion.identity;
	}

	/// <summary>
	/// Resets the fighter for a bout. It relies on Start having registered the states, because
	/// before that the state loop below initialises nothing.
	/// </summary>
	public virtual void init()
	{
		m_Animator.SetBool("InFighting", true);
		m_Animator.SetFloat("KOClimb", 0f);
		m_Animator.SetFloat("KOClimbMax", 0f);

		// Calls Init on each registered state.
		foreach(KeyValuePair<int, CSStateBaseScript> scriptLs in m_StateList)
		{
			scriptLs.Value.Init();
		}

		m_RoleData.RoleType = this.m_RoleType;
		m_RoleData.Init(m_FaceManager, m_CSCharControl);

		// Durable, its limit and blood all start from m_BloodLimit. The elite scaling further down
		// changes Durable and Blood but not the limits.
		m_RoleData.m_DurableLimit = m_RoleData.m_BloodLimit;
		m_RoleData.Durable = m_RoleData.m_BloodLimit;
		m_RoleData.Blood = m_RoleData.m_BloodLimit;
		// Publishes this role's fight info under its role type. An entry left from an earlier bout
		// is replaced by this object.
		if(CSGameManager.s_instance.m_RoleFightInfo.ContainsKey(m_RoleType))
		{
			CSGameManager.s_instance.m_RoleFightInfo[m_RoleType] = m_RoleData;
		}
		else
		{
			CSGameManager.s_instance.m_RoleFightInfo.Add(m_RoleType, m_RoleData);
		}

		m_RoleData.InitBattleSkill();

		// The combo fields are written directly, so no hit-text close is triggered during the
		// reset.
		m_ContinuousHitCount = 0;
		m_ContinuousHitTimer = 0;
		m_ContinuousHitEnable = false;
		m_ContinuousFirstHitEnable = false;
		m_BeContinuousHitDamage = 1f;

		//slow time
		m_IsInCounterattack = false;

		// Elite battles scale durable by a percentage and copy it into blood. For example, a limit
		// of 1000 with EliteHP 150 gives Durable = Blood = 1500, and EliteRage is added to the
		// current rage.
		if(CSGameManager.s_ChapterData.m_Type == CSChapterType.EliteBattle)
		{
			if(m_RoleType == ROLE_TYPE.NPC)
			{
				m_RoleData.Durable = m_RoleData.Durable * (CSGameManager.s_FightingNpcInfo.EliteHP * 0.01f);
				m_RoleData.Blood = m_RoleData.Durable;
				m_RoleData.Rage = m_RoleData.Rage + CSGameManager.s_FightingNpcInfo.EliteRage;
			}
			else
			{
				m_RoleData.Durable = m_RoleData.Durable * (CSDataCenter.m_PKRoleInfo.EliteHP * 0.01f);
				m_RoleData.Blood = m_RoleData.Durable;
				m_RoleData.Rage = m_RoleData.Rage + CSDataCenter.m_PKRoleInfo.EliteRage;				
			}
		}

		m_FaceManager.Change();
	}
	/// <summary>
	/// Does nothing while the game state is NONE. Otherwise it runs the current state, then buffs,
	/// the combo timeout, skill cooldowns and blood regeneration, in that order.
	/// </summary>
	private void Update()
	{
		if(CSGameManager.s_GameState == GAMESTATE.NONE)
		{
			return;
		}

		if(m_CurrentState != null)
		{
			m_CurrentState.DoRun();
		}

		// Slots stay null until BuffStateInit, and null slots are skipped here.
		for(int i = 0; i < m_BuffState.Length; ++i)
		{
			if(m_BuffState[i] != null)
			{
				m_BuffState[i].Run();
			}
		}

		// The timer restarts whenever the count changes and otherwise grows by the frame time. For
		// example, hits at t=0 and t=2 followed by nothing end the combo at t=5.
		if(m_ContinuousHitEnable)
		{
			if(m_ContinuousHitCount != m_ContinuousHitCountRecord)
			{
				m_ContinuousHitCountRecord = m_ContinuousHitCount;

				m_ContinuousHitTimer = 0;
			}
			else
			{
				m_ContinuousHitTimer = m_ContinuousHitTimer + Time.deltaTime;
			}

			if(m_ContinuousHitTimer >= 3f)
			{
				// Goes through the property so the player's hit counter text closes as well.
				ContinuousHitEnable = false;
			}
		}
		else
		{
			// While the combo is off, the count and timer are held at zero each frame, so the next
			// landed hit starts again from one.
			m_ContinuousHitTimer = 0f;
			m_ContinuousHitCount = 0;
		}

		// Counts every non-null skill's cooldown down by the frame time, through SkillUseTimer.
		foreach(CSSkillData _SkillData in m_RoleData.m_SkillData)
		{
			if(_SkillData != null)
			{
				m_RoleData.SkillUseTimer(_SkillData, _SkillData.SkillUseTimer - Time.deltaTime);
			}
		}

		// Regeneration runs only during GAMEING and only when m_BloodReply is non-zero. The first
		// tick comes after the 10-second countdown, and each tick adds m_BloodReply / 50, so
		// m_BloodReply 100 restores 2 blood every 10 seconds.
		if(CSGameManager.s_GameState == GAMESTATE.GAMEING && m_RoleData.m_BloodReply != 0f)
		{
			if(m_BloodReplyTimer > 0f)
			{
				m_BloodReplyTimer -= Time.deltaTime;
			}
			else
			{
				m_BloodReplyTimer = 10f;
				float f = m_RoleData.m_BloodReply / 50f;

				m_RoleData.Blood += f;

				if(CSInterfaceGame.s_Instance != null)
				{
					CSInterfaceGame.s_Instance.PlayReplyBlood(m_RoleType, f);
				}
			}
		}
	}

	/// <summary>
	/// Entered by the player after a successful non-jab dodge. The flag set here makes the player's
	/// crit chance 100 while it lasts, and the time scale is passed as 0.25 until OnLeaveSlowMotion
	/// restores 1.
	/// </summary>
	public virtual void OnEnterSlowMotion()
	{
		m_IsInCounterattack = true;

		CSSceneManager.s_instance.TimeScaleController(0.25f);
		
		if(CSCameraState.s_instance != null)
		{
			CSCameraState.s_instance.OnTimeToFast(false);
		}
		
		CSAudioManager.m_AudioManager.PlaySound(true, 9);
	}

	/// <summary>
	/// Called from the defender's OnDamage when this role is the attacker, so the slow motion ends
	/// with the next damage this role deals.
	/// </summary>
	public virtual void OnLeaveSlowMotion()
	{
		m_IsInCounterattack = false;

		CSSceneManager.s_instance.TimeScaleController(1f);
	}

	//------------------------------------------------------------
	// Name:RegisterState
	// Desc:注册状态脚本
	// Input:State-状态脚本的实例
	//------------------------------------------------------------
	private void RegisterState(CSStateBaseScript State)
	{
		// A null script or a repeated StateID is ignored. A repeated component stays attached but
		// is never enabled by this manager.
		if(State == null)
		{
			return;
		}
		if(m_StateList.ContainsKey(State.StateID) == true)
		{
			return;
		}
		// Kept disabled until Change makes it current.
		State.enabled = false;
		m_StateList.Add(State.StateID, State);
	}

	//------------------------------------------------------------
	// Name:Change
	// Desc:切换角色状态
	// Input:ID-角色状态ID
	//       Parameter-附加参数
	//------------------------------------------------------------
	private void Change(int ID, Hashtable Parameter)
	{
		// Switches states with no further checks. Every ID arriving here comes from ChangeState or
		// from one of the two queues, and those queues only hold IDs that already passed
		// ChangeState's registration check.
		CSStateBaseScript state = m_StateList[ID];
		m_NextStateIndex = ID;

		// The outgoing state gets DoLastRun and is disabled before the last-state fields are
		// overwritten, so LastState ends up pointing at it.
		if(m_CurrentState != null)
		{
			CurrentState.DoLastRun();
			m_CurrentState.enabled = false;
		}

		m_LastStateIndex = CurrentStateIndex;
		m_LastState = m_CurrentState;

		m_CurrentStateIndex = ID;
		m_CurrentState = state;
		// Keeps the enum view in step with the numeric index, which the damage builders rely on.
		m_RoleState = (ROLE_STATE)ID;

		// The new state is enabled before DoFirstRun, so its setup runs on an active component
		// with the optional parameters.
		m_CurrentState.enabled = true;
		m_CurrentState.DoFirstRun(Parameter);

		// For the player only, each entered state ID is reported to the combination punch tracker.
		if(m_RoleType == ROLE_TYPE.PLAYER)
		{
			if(CSCombinationPunchNew.s_instance != null)
			{
				CSCombinationPunchNew.s_instance.Command(ID);
			}
		}
	}

	//------------------------------------------------------------
	// Name:ChangeState
	// Desc:改变角色状态
	// Input:ID-角色状态ID
	//       Parameter-附加参数
	//------------------------------------------------------------
	public void ChangeState(ROLE_STATE State, Hashtable Parameter = null)
	{
		// Convenience overload; the enum is cast to its numeric ID.
		ChangeState((int)State, Parameter);
	}

	/// <summary>
	/// Applies a series of gates in order, returning early when one fails. Attacks (IDs 2 to 4) end
	/// in AddAttackList, a dodge (6) may be buffered, and everything else that survives reaches
	/// Change at the bottom.
	/// </summary>
	public void ChangeState(int ID, Hashtable Parameter)
	{
		// Outside GAMEING, IDs 2, 3, 4, 5, 6 and 13 are dropped, while IDs such as 1 and 7 can
		// still pass.
		if(CSGameManager.s_GameState != GAMESTATE.GAMEING)
		{
			if(ID == 2 || ID == 3 || ID == 4 || ID == 5 || ID == 6 || ID == 13)
			{	
				return;
			}
		}

		// During the battle-button tutorial, the requested action passes only when
		// m_TutorialCanCommand is set. For the player, other IDs except 1, 7, 11 and 12 are
		// refused unless the current state is 5.
		if(CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BattleButton)
		{
			if(CSGameManager.s_GameState == GAMESTATE.GAMEING)
			{
				CSTutorial tutorial = CSTutorialManager.Instance.GetNowTutorial();
				
				if(ID == tutorial.m_Action)
				{
					if(!m_TutorialCanCommand)
					{
						return;
					}
					
					// IDs 5 and 6 keep the permission, while any other matching action advances
					// the tutorial and uses the permission up.
					if(ID != 5 && ID != 6)
					{
						CSTutorialManager.Instance.Click(0);
						m_TutorialCanCommand = false;
					}
				}
				else
				{
					if(ID != tutorial.m_Action && ID != 1 && ID != 7 && ID != 11 && ID != 12 && m_CurrentStateIndex != 5 && m_RoleType == ROLE_TYPE.PLAYER)
					{
						return;
					}
				}
			}
			else if(CSGameManager.s_GameState == GAMESTATE.GAMEOVER)
			{
				// At game over in the tutorial, an NPC entering 12 advances the tutorial.
				if(ID == 12 && m_RoleType == ROLE_TYPE.NPC)
				{
					CSTutorialManager.Instance.Click(0);
				}
			}
		}
		
		// In broken model mode, only IDs 1 and 7 get past this point.
		if(CSGameManager.s_IsBrokenModel)
		{
			bool isCanIn = false;
			
			if(ID == 1)
			{
				isCanIn = true;
			}
			
			if(ID == 7)
			{
				isCanIn = true;
			}
			
			if(!isCanIn)
			{
				return;
			}
		}

        // Re-entering the current state is ignored, except for IDs 2, 3, 4, 6, 7 and 8, which may
        // restart themselves.
        if(m_CurrentStateIndex == ID && m_CurrentStateIndex != 2 && m_CurrentStateIndex != 3 && m_CurrentStateIndex != 4 && m_CurrentStateIndex != 7 && m_CurrentStateIndex != 8 && m_CurrentStateIndex != 6)
        {
            return;
        }
        if(m_StateList.ContainsKey(ID) == false)
        {
            return;
        }

        // A change to 1 is refused while m_IsInHit is set.
        if(ID == 1)
        {
            if(m_IsInHit == true)
            {
                return;
            }
        }
        else if(ID == 2 || ID == 3 || ID == 4)
        {
            // Each attack ID is blocked while its buff slot is in use: ID 4 by slot 2, ID 3 by
            // slot 7, and ID 2 by slot 8.
            if(ID == 4)
            {
                if(m_BuffState[2].m_IsUse)
                {
                    return;
                }
            }
            if(ID == 3)
            {
                if(m_BuffState[7].m_IsUse)
                {
                    return;
                }
            }
            if(ID == 2)
            {
                if(m_BuffState[8].m_IsUse)
                {
                    return;
                }
            }

            // The attack that just ran cannot be requested again until the animator is in sync,
            // unless the role is currently in DODGE.
            if(m_LastStateIndex == ID && m_IsStateSync == false)
            {
				if(m_CurrentStateIndex != (int)ROLE_STATE.DODGE)
				{
                	return;
				}
            }

            if(CSGameManager.s_IsInSkillOfDodge)
            {
                return;
            }

            // Attacks always leave here through the queue and never through the Change at the
            // bottom.
            AddAttackList(ID, Parameter);
            return;
        }
        else if(ID == 6)
        {
            // A dodge is refused from states 7, 16, 13, 8, 10, 9, 12 and 11.
            if(m_CurrentStateIndex == 7)
            {
                return;
            }
            if(m_CurrentStateIndex == 16)
            {
                return;
            }
            if(m_CurrentStateIndex == 13)
            {
                return;
            }
            if(m_CurrentStateIndex == 8)
            {
                return;
            }
            if(m_CurrentStateIndex == 10)
            {
                return;
            }
            if(m_CurrentStateIndex == 9)
            {
                return;
            }
            if(m_CurrentStateIndex == 12)
            {
                return;
            }
            if(m_CurrentStateIndex == 11)
            {
                return;
            }

            // A dodge requested during a dodge is buffered for CheckRunDodgeAndDodge instead of
            // restarting it.
            if(m_CurrentStateIndex == 6)
            {
                CSActionListData data = new CSActionListData();
                data.m_StateID = ID;
                data.m_Parameter = Parameter;

                m_DodgeAndDodge = data;

                return;
            }
            else if(m_CurrentStateIndex == 2 || m_CurrentStateIndex == 3 || m_CurrentStateIndex == 4)
            {
                // During an attack, a dodge waits in the buffer until the animator is in sync.
                // Once in sync, the buffer is cleared and the dodge goes through at once.
                if(m_IsStateSync == false)
                {
                    CSActionListData data = new CSActionListData();
                    data.m_StateID = ID;
                    data.m_Parameter = Parameter;

                    m_DodgeAndDodge = data;

                    return;
                }
                else
                {
                    ClearDodgeAndDodge();
                }
            }
        }
        else if(ID == 5)
        {
            // Block (5) is refused from the same states as dodge.
            if(m_CurrentStateIndex == 7)
            {
                return;
            }
            if(m_CurrentStateIndex == 16)
            {
                return;
            }
            if(m_CurrentStateIndex == 13)
            {
                return;
            }
            if(m_CurrentStateIndex == 8)
            {
                return;
            }
            if(m_CurrentStateIndex == 10)
            {
                return;
            }
            if(m_CurrentStateIndex == 9)
            {
                return;
            }
            if(m_CurrentStateIndex == 12)
            {
                return;
            }
            if(m_CurrentStateIndex == 11)
            {
                return;
            }
        }
        else if(ID == 7)
        {
            // ID 7 is refused from states 8, 16, 10, 9, 12 and 11, so a new hit can interrupt
            // ordinary states but not these.
            if(m_CurrentStateIndex == 8)
            {
                return;
            }
            if(m_CurrentStateIndex == 16)
            {
                return;
            }
            if(m_CurrentStateIndex == 10)
            {
                return;
            }
            if(m_CurrentStateIndex == 9)
            {
                return;
            }
            if(m_CurrentStateIndex == 12)
            {
                return;
            }
            if(m_CurrentStateIndex == 11)
            {
                return;
            }
        }

        // Entering 7 to 13 throws away any queued attacks.
        if(ClearAttackList(ID) == true)
        {
            m_AttackList.Clear();
        }

        // While the animator is out of sync, only the IDs listed here may switch at once. Others,
        // including an unbuffered dodge, are dropped.
        if(m_IsStateSync == false && ID != 1 && ID != 13 && ID != 16 && ID != 7 && ID != 8 && ID != 10 && ID != 9 && ID != 12 && ID != 11 && ID != 14 && ID != 15 && ID != 5)
        {
            return;
        }

        Change(ID, Parameter);
    }

    /// <summary>
    /// Skills are allowed only during GAMEING, outside states 7, 8, 9, 10, 11 and 12, and while the
    /// opponent is not in a skill.
    /// </summary>
    public bool CheckCanUseSkill()
    {
        if(CSGameManager.s_GameState != GAMESTATE.GAMEING)
        {
            return false;
        }

        if(m_CurrentStateIndex == 7)
        {
            return false;
        }
        if(m_CurrentStateIndex == 8)
        {
            return false;
        }
        if(m_CurrentStateIndex == 10)
        {
            return false;
        }
        if(m_CurrentStateIndex == 9)
        {
            return false;
        }
        if(m_CurrentStateIndex == 12)
        {
            return false;
        }
        if(m_CurrentStateIndex == 11)
        {
            return false;
        }
        if(m_OpponentRole.m_IsInSkill)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// True for IDs 7 to 13, which makes ChangeState empty the attack queue. Every other ID leaves
    /// the queue alone.
    /// </summary>
    private bool ClearAttackList(int ID)
    {
        if(ID == 8)
        {
            return true;
        }
        if(ID == 7)
        {
            return true;
        }
        if(ID == 9)
        {
            return true;
        }
        if(ID == 10)
        {
            return true;
        }
        if(ID == 11)
        {
            return true;
        }
        if(ID == 13)
        {
            return true;
        }
        if(ID == 12)
        {
            return true;
        }
        if(ID == 5 && m_CurrentStateIndex == 5)
        {
            return false;
        }

        return false;
    }

    /// <summary>
    /// Keeps at most two entries. For example, [2] plus 3 gives [3], which starts at once; [2] plus
    /// 2 gives [2,2]; and [2,2] plus 4 gives [2,4]. Only when the new entry is the sole one is it
    /// run immediately. Otherwise it waits for CheckRunAttackList.
    /// </summary>
    private void AddAttackList(int ID, Hashtable Parameter)
    {
        if(CanAddAttack(ID))
        {
            if(m_AttackList.Count > 0)
            {
                // A stronger (higher-ID) request replaces the last queued one.
                if(m_AttackList[m_AttackList.Count - 1].m_StateID < ID)
                {
                    m_AttackList.RemoveAt(m_AttackList.Count - 1);										
                }

                // With two entries still present, the tail is dropped so the new request takes its
                // place.
                if(m_AttackList.Count > 1)
                {
                    m_AttackList.RemoveAt(m_AttackList.Count - 1);									
                }
            }

            CSActionListData data = new CSActionListData();
            data.m_StateID = ID;
            data.m_Parameter = Parameter;
            m_AttackList.Add(data);

            if(m_AttackList.Count == 1)
            {
                CheckRunAttackList();
            }
        }
    }

    /// <summary>
    /// Queuing is allowed only from IDLE, JAB, HOOK, UPPER, DODGE or DEFENSE. From those states
    /// every request is accepted.
    /// </summary>
    private bool CanAddAttack(int ID)
    {
        if(m_CurrentStateIndex != (int)ROLE_STATE.IDLE && m_CurrentStateIndex != (int)ROLE_STATE.JAB && m_CurrentStateIndex != (int)ROLE_STATE.HOOK && m_CurrentStateIndex != (int)ROLE_STATE.UPPER && m_CurrentStateIndex != (int)ROLE_STATE.DODGE && m_CurrentStateIndex != (int)ROLE_STATE.DEFENSE)
        {
            return false;
        }

        if(m_AttackList.Count == 0)
        {
            return true;
        }

        return true;
    }

    /// <summary>
    /// An empty queue sends the role back to IDLE through ChangeState. Otherwise the head starts
    /// only when the animator is in sync and the game is running, and it stays in the list.
    /// </summary>
    public void CheckRunAttackList()
    {
        if(m_AttackList.Count == 0)
        {
            ChangeState((int)ROLE_STATE.IDLE, null);
			
            return;
        }

		if(m_IsStateSync == false)
		{
			return;
		}

        if(CSGameManager.s_GameState != GAMESTATE.GAMEING)
        {
            return;
        }

        int ID = m_AttackList[0].m_StateID;
        Hashtable Parameter = m_AttackList[0].m_Parameter;

        Change(ID, Parameter);
    }

    /// <summary>
    /// Removes the head only when its ID matches, so a stale removal cannot drop a newer request.
    /// </summary>
    public void RemoveAttackList(int ID)
    {
        if(m_AttackList.Count == 0)
        {
            return;
        }

        if(ID == m_AttackList[0].m_StateID)
        {
            m_AttackList.RemoveAt(0);
        }
    }

    /// <summary>
    /// Marks the dodge buffer empty by using ID 0 and no parameter.
    /// </summary>
    public void ClearDodgeAndDodge()
    {
        CSActionListData data = new CSActionListData();
        data.m_StateID = 0;
        data.m_Parameter = null;

        m_DodgeAndDodge = data;
    }

    /// <summary>
    /// Runs a buffered dodge once the game is running and the animator is in sync. It is cleared
    /// only after Change, so the buffer survives while either condition keeps it waiting.
    /// </summary>
    public void CheckRunDodgeAndDodge()
    {
        if(CSGameManager.s_GameState != GAMESTATE.GAMEING)
        {
            return;
        }

        if(m_DodgeAndDodge.m_StateID == 0)
        {
            return;
        }
		
        if(m_IsStateSync == false)
        {
            return;
        }

        int ID = m_DodgeAndDodge.m_StateID;
        Hashtable Parameter = m_DodgeAndDodge.m_Parameter;

        Change(ID, Parameter);

        ClearDodgeAndDodge();
    }

    /// <summary>
    /// Ends the combo through the property, so the hit text also closes.
    /// </summary>
    public void CancelCombo()
    {
        ContinuousHitEnable = false;
        m_ContinuousHitTimer = 0;
    }

    /// <summary>
    /// Marks the current state as out of intermission and empties the attack queue. For the player,
    /// it also plays the role's "down" sound.
    /// </summary>
    public void OnGameInterMissionEndEvent()
    {
        m_CurrentState.m_InInterMission = false;
        m_AttackList.Clear();
		
        if(m_RoleType == ROLE_TYPE.PLAYER)
        {
            CSAudioManager.m_AudioManager.PlayRoleSound(CSDataCenter.s_instance.m_PlayerRoleInfo.m_sound, "down");
        }
    }

    /// <summary>
    /// Leaves the fight: it stops the fighting animator flag, resets the face, disables the UV ball
    /// and body trail, then returns to IDLE through ChangeState.
    /// </summary>
    public void OnGameLeaveEvent()
    {
        m_AttackList.Clear();
        m_Animator.SetBool("InFighting", false);
        m_FaceManager.AnimationState = CSFaceManager.ANIMATIONSTATE.Normal;
        m_CSCharControl.EnableUVBall(false);
        m_CSBodyTrail.OnEnableBodyTrail(false);
        ChangeState((int)ROLE_STATE.IDLE, null);
    }

    /// <summary>
    /// Start-of-action animation hook; it forwards to the subscribers unless the game state is
    /// NONE.
    /// </summary>
    private void OnStart()
    {
        if(CSGameManager.s_GameState == GAMESTATE.NONE)
        {
            return;
        }

        m_OnActionStart();
    }

	/// <summary>
	/// Ignored when the game state is NONE or the animator is out of sync. The event text is split
	/// on commas, and when it has a fifth field that field must equal the current state's tag, so a
	/// hit event from a clip that no longer matches the state is dropped.
	/// </summary>
	private void OnHit(string str)
	{
		if(CSGameManager.s_GameState == GAMESTATE.NONE)
		{
			return;
		}

		if(m_IsStateSync == false)
		{
			return;
		}						

        string[] strs = str.Split(new string[]{","}, StringSplitOptions.None);

		if(strs.Length > 4 && strs[4] != m_CurrentState.m_AnimatorTag)
		{
			return;
		}

        if(!string.IsNullOrEmpty(str))
        {
			m_OnActionHit(str);
        }
	}

	/// <summary>
	/// Forwarded only when the tag matches the current state, the animator is in sync and someone
	/// has subscribed.
	/// </summary>
	private void OnFinish(string _state)
	{
		if(m_CurrentState == null)
		{
			return;
		}

		if(_state != m_CurrentState.m_AnimatorTag)
		{
			return;
		}
		
		if(m_IsStateSync == false)
		{
			return;
		}				

        if(m_OnActionFinish == null)
        {
            return;
        }
        
        if(!string.IsNullOrEmpty(_state))
        {
            m_OnActionFinish(_state);
        }
    }

    /// <summary>
    /// Ignored during an animator transition on layer 0, so the enter hook fires only once the new
    /// clip is fully playing.
    /// </summary>
    private void OnEnter()
    {
        if(CSGameManager.s_GameState == GAMESTATE.NONE)
        {
            return;
        }

        if(m_Animator.IsInTransition(0))
        {
            return;
        }
		
		m_OnActionEnter();
    }

    private void OnEffectObj(string str)
    {
        if(CSGameManager.s_GameState == GAMESTATE.NONE)
        {
            return;
        }

        if(!string.IsNullOrEmpty(str))
        {
            m_OnEffectObj(str);
        }
    }

    private void OnAttackObject(string str)
    {
        if(CSGameManager.s_GameState == GAMESTATE.NONE)
        {
            return;
        }

        if(!string.IsNullOrEmpty(str))
        {
            m_OnAttachObject(str);
        }
    }

    /// <summary>
    /// Unlike the other handlers, this one has no game-state check and forwards any non-empty text.
    /// </summary>
    private void OnDetackObject(string str)
    {
        if(!string.IsNullOrEmpty(str))
        {
            m_OnDetachObject(str);
        }
    }

    /// <summary>
    /// The event text is "tag,position". A missing position leaves int.MaxValue, which clears only
    /// that one index, and a position with no list is ignored. The tag must match the current
    /// state.
    /// </summary>
    private void OnClearTrail(string _state)
    {
        if(CSGameManager.s_GameState == GAMESTATE.NONE)
        {
            return;
        }

        string[] _stateArray = _state.Split(new string[]{","}, StringSplitOptions.None);

        string str = string.Empty;
        int posIndex = int.MaxValue;

        if(_stateArray.Length > 0)
        {
            str = _stateArray[0];
        }
        if(_stateArray.Length > 1)
        {
            // If the second field is present but not a number, TryParse sets the position to 0.
            int.TryParse(_stateArray[1], out posIndex);
        }

        if(str != m_CurrentState.m_AnimatorTag)
        {
            return;
        }

        ClearAttackEffect((EFFECT_POS)posIndex);
	}

    private void OnEffectAudio(string _EffectAudio)//for ani event
    {
        if(CSGameManager.s_GameState == GAMESTATE.NONE)
        {
            return;
        }

        if(!string.IsNullOrEmpty(_EffectAudio))
        {
            m_OnEffectAudio(_EffectAudio);
        }
    }

    /// <summary>
    /// During a layer-0 transition, role audio is muted only when the current state's tag is
    /// "Skill".
    /// </summary>
    private void OnRoleAudio(string _RoleAudio)//for ani event
    {
        if(CSGameManager.s_GameState == GAMESTATE.NONE)
        {
            return;
        }

        if(m_Animator.IsInTransition(0))
        {
            if(m_CurrentState.m_AnimatorTag == "Skill")
            {
                return;
            }
        }

        if(!string.IsNullOrEmpty(_RoleAudio))
        {
            m_OnRoleAudio(_RoleAudio);
        }
    }

    private void OnActionForSkill()
    {
        if(CSGameManager.s_GameState == GAMESTATE.NONE)
        {
            return;
        }

        m_OnActionForSkill();
    }

    private void OnActionSkillBuff()
    {
        if(CSGameManager.s_GameState == GAMESTATE.NONE)
        {
            return;
        }

        m_OnActionSkillBuff();
    }

    /// <summary>
    /// Max means every position below it. With IsAttachOpponent set, the opponent's lists are
    /// cleared instead of this role's.
    /// </summary>
    public void ClearAttackEffect(EFFECT_POS EffectPos = EFFECT_POS.Max, bool IsAttachOpponent = false)
    {
        CSRoleStateManager role = this;
        if(IsAttachOpponent)
        {
            role = m_OpponentRole;
        }

        if(EffectPos == EFFECT_POS.Max)
        {
            for(int i = 0; i < (int)EFFECT_POS.Max; ++i)
            {
                ClearAttachByEffectPos(role, (EFFECT_POS)i);
            }
        }
        else
        {
            ClearAttachByEffectPos(role, EffectPos);
        }
    }

    /// <summary>
    /// Every tracked effect is unparented except those whose name contains "FX_UVBall_". Those stay
    /// on their anchor, but the list is emptied either way, so they are no longer tracked.
    /// </summary>
    private void ClearAttachByEffectPos(CSRoleStateManager role, EFFECT_POS EffectPos)
    {
        if(!role.m_FlagAttachList.ContainsKey(EffectPos))
        {
            return;
        }

        for(int i = 0; i < role.m_FlagAttachList[EffectPos].Count; ++i)
        {
            if(role.m_FlagAttachList[EffectPos][i] != null)
            {
                if(role.m_FlagAttachList[EffectPos][i].name.IndexOf("FX_UVBall_") == -1)
                {
                    role.m_FlagAttachList[EffectPos][i].transform.parent = null;
                }
            }
        }
        role.m_FlagAttachList[EffectPos].Clear();
    }

    /// <summary>
    /// Fetches the named effect, picks the anchor on this role or the opponent, and places the
    /// effect there. When Attach is set, the effect is also parented to the anchor and tracked, so
    /// it follows the anchor until cleared.
    /// </summary>
    public void AttachAttackEffect(int EffectPosIndex, string EffectName, bool Attach, bool IsAttachOpponent = false, bool RotateZero = false)
    {
        if(CSLoadEffectObj.s_instance == null)
        {
            return;
        }
        GameObject obj = CSLoadEffectObj.s_instance.GetEffect(EffectName);
        if(obj == null)
        {
            return;
        }

        CSRoleStateManager role = this;
        if(IsAttachOpponent)
        {
            role = m_OpponentRole;
        }
        Transform EffectPos = null;
        switch((EFFECT_POS)EffectPosIndex)
        {
        case EFFECT_POS.FACE:
            EffectPos = role.m_FlagFaceCenter;
            break;
        case EFFECT_POS.FACE_FRONT:
            EffectPos = role.m_FlagFaceFront;
            break;
        case EFFECT_POS.LEFT:
            EffectPos = role.m_FlagHand_L;
            break;
        case EFFECT_POS.RIGHT:
            EffectPos = role.m_FlagHand_R;
            break;
        case EFFECT_POS.FOOT:
            EffectPos = role.m_FlagFootCenter;
            break;
        case EFFECT_POS.STOMACH:
            EffectPos = role.m_FlagStomach;
            break;
        case EFFECT_POS.F_STOMACH:
            EffectPos = role.m_FlagStomachF;
            break;
        case EFFECT_POS.ANKLE_L:
            EffectPos = role.m_FlagAnkle_L;
            break;
        case EFFECT_POS.ANKLE_R:
            EffectPos = role.m_FlagAnkle_R;
            break;
        case EFFECT_POS.CHEST:
            EffectPos = role.m_FlagChest;
            break;
        case EFFECT_POS.ANKLE_C:
            // Creates a new transform at the midpoint of the two ankles. For example, left (0,0,0)
            // and right (2,0,4) give (1,0,2).
            EffectPos = new GameObject().transform;
            Vector3 v = role.m_FlagAnkle_R.position - role.m_FlagAnkle_L.position;
            EffectPos.position = role.m_FlagAnkle_L.position + new Vector3(v.x * 0.5f, v.y * 0.5f, v.z * 0.5f);
            break;
        }

        // Clears this role's list at the same position, even when the anchor belongs to the
        // opponent.
        ClearAttackEffect((EFFECT_POS)EffectPosIndex);

        if(Attach)
        {
            // Tracking is always recorded in this manager's list.
            obj.transform.parent = EffectPos;

            if(!m_FlagAttachList.ContainsKey((EFFECT_POS)EffectPosIndex))
            {
                List<GameObject> gamelist = new List<GameObject>();
                m_FlagAttachList.Add((EFFECT_POS)EffectPosIndex, gamelist);
            }

            m_FlagAttachList[(EFFECT_POS)EffectPosIndex].Add(obj);
        }

        // World position and rotation are copied from the anchor; RotateZero uses the identity
        // rotation instead.
        obj.transform.position = EffectPos.position;
        if(RotateZero)
        {
            obj.transform.rotation = Quaternion.identity;
        }
        else
        {
            obj.transform.rotation = EffectPos.rotation;
        }
    }

    /// <summary>
    /// Attaching parents the object to one of five anchors and zeroes its local pose. For other
    /// positions the parent is left unchanged, but the local pose is still zeroed. Detaching
    /// returns the object under the effect loader and deactivates it.
    /// </summary>
    public void AttackAndDetackObject(bool Attack, int ObjectPosIndex, string ObjectNmae)
    {
        if(CSLoadEffectObj.s_instance == null)
        {
            return;
        }
        GameObject obj = CSLoadEffectObj.s_instance.GetEffect(ObjectNmae);
        if(obj == null)
        {
            return;
        }

        if(Attack)
        {
            switch((EFFECT_POS)ObjectPosIndex)
            {
            case EFFECT_POS.FACE:
                obj.transform.parent = m_FlagFaceCenter;
                break;
            case EFFECT_POS.FOOT:
                obj.transform.parent = m_FlagFootCenter;
                break;
            case EFFECT_POS.LEFT:
                obj.transform.parent = m_FlagHand_L;
                break;
            case EFFECT_POS.RIGHT:
                obj.transform.parent = m_FlagHand_R;
                break;
            case EFFECT_POS.STOMACH:
                obj.transform.parent = m_FlagStomach;
                break;
            }
        
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localRotation = Quaternion.identity;
        }
        else
        {
            obj.transform.parent = CSLoadEffectObj.s_instance.transform;
            obj.SetActive(false);
        }
    }

	/// <summary>
	/// Creates all 23 slots, then marks individual slots as in use from passive battle skills and
	/// from role additions. Slots 4 to 6 and 9 to 12 come from passives, 13 to 19 from additions,
	/// and 20 to 22 from passives again.
	/// </summary>
	public void BuffStateInit()
	{
		for(int i = 0; i < m_BuffState.Length; ++i)
		{
			m_BuffState[i] = new CSBuffState();
			m_BuffState[i].init(m_RoleType, i);
		}

		// The checks repeat once per role type, and each pass calls Use on the same slots of this
		// role.
		for(int i = 0; i < (int)ROLE_TYPE.MAX; ++i)
		{
			if(m_CSCharControl.m_BattleSkill_Passive.Buff_CritProbabilityRangeMax != 0)
			{
				m_BuffState[4].Use();
			}
			if(m_CSCharControl.m_BattleSkill_Passive.Buff_NoDurable == true)
			{
				m_BuffState[5].Use();
			}
			if(m_CSCharControl.m_BattleSkill_Passive.Buff_NoDizzy == true)
			{
				m_BuffState[6].Use();
			}
			if(m_CSCharControl.m_BattleSkill_Passive.Buff_KOClimb != 0)
			{
				m_BuffState[9].Use();
			}
			if(m_CSCharControl.m_BattleSkill_Passive.Buff_NoBlood == true)
			{
				m_BuffState[10].Use();
			}
			if(m_CSCharControl.m_BattleSkill_Passive.Buff_Ray != 0)
			{
				m_BuffState[11].Use();
			}
			if(m_CSCharControl.m_BattleSkill_Passive.Buff_AddOpponentDizzy != 0)
			{
				m_BuffState[12].Use();
			}
			if(CSCharManager.instance.m_CSCharControl[(int)m_RoleType].m_RoleInfoAddition.m_prop.Speed_Jab != 0)
			{
				m_BuffState[13].Use();
			}
			if(CSCharManager.instance.m_CSCharControl[(int)m_RoleType].m_RoleInfoAddition.m_prop.Speed_Hook != 0)
			{
				m_BuffState[14].Use();
			}
			if(CSCharManager.instance.m_CSCharControl[(int)m_RoleType].m_RoleInfoAddition.m_prop.Speed_Upper != 0)
			{
				m_BuffState[15].Use();
			}
			if(CSCharManager.instance.m_CSCharControl[(int)m_RoleType].m_RoleInfoAddition.m_prop.BloodReply != 0)
			{
				m_BuffState[18].Use();
			}
			if(CSCharManager.instance.m_CSCharControl[(int)m_RoleType].m_RoleInfoAddition.m_prop.BloodAddition != 0)
			{
				m_BuffState[19].Use();
			}
			if(CSCharManager.instance.m_CSCharControl[(int)m_RoleType].m_RoleInfoAddition.m_prop.CritLV != 0)
			{
				m_BuffState[16].Use();
			}
			if(CSCharManager.instance.m_CSCharControl[(int)m_RoleType].m_RoleInfoAddition.m_prop.CritDamage != 0)
			{
				m_BuffState[17].Use();
			}
			if(m_CSCharControl.m_BattleSkill_Passive.Buff_SkillProbabilityInvalid != 0)
			{
				m_BuffState[20].Use();
			}
			if(m_CSCharControl.m_BattleSkill_Passive.Buff_Probability_ReduceDamage_InitiativeSkill != 0)
			{
				m_BuffState[21].Use();
			}
			if(m_CSCharControl.m_BattleSkill_Passive.Buff_Probability_ReduceDamage_FoulSkill != 0)
			{
				m_BuffState[22].Use();
			}
		}
	}

	/// <summary>
	/// Processes a result this role caused or received. When m_BeAtkType is the other role, this
	/// role was the attacker, so it records success statistics and spawns the hit effect on the
	/// opponent. Combo count, trail clearing, sound and camera feedback follow for any non-empty
	/// result.
	/// </summary>
	public void OnDamageResult(CSAttackResult AttackResult)//produce attack result
	{
		m_ThumpHit = false;

		if(AttackResult.m_ResultAttack == RESULT_ATTACK.NONE)
		{
			return;
		}

		if(AttackResult.m_BeAtkType != m_RoleType)
        {
            // Statistics are credited to the attack kind this role is currently in: JAB, HOOK,
            // UPPER or SKILL.
            m_RoleData.IndexAttackTotalSuccess++;
            if(m_CurrentStateIndex == (int)ROLE_STATE.JAB)
            {
                m_RoleData.IndexAttackJabSuccess++;
            }
            else if(m_CurrentStateIndex == (int)ROLE_STATE.HOOK)
            {
                m_RoleData.IndexAttackHookSuccess++;
            }
            else if(m_CurrentStateIndex == (int)ROLE_STATE.UPPER)
            {
                m_RoleData.IndexAttackUpperSuccess++;
            }
            else if(m_CurrentStateIndex == (int)ROLE_STATE.SKILL)
            {
                m_RoleData.IndexAttackSkillSuccess++;
            }
        }

		// Each non-empty result extends the combo and turns it on, which restarts the three-second
		// timeout in Update.
		m_ContinuousHitCount++;
		ContinuousHitEnable = true;

		if(m_RoleType == ROLE_TYPE.PLAYER)
		{
			if(m_ContinuousFirstHitEnable == false)
			{
				if(CSInterfaceGame.s_Text != null)
				{
					CSInterfaceGame.s_Text.PlayFirstHit();
				}
				m_ContinuousFirstHitEnable = true;
			}

			// The counter popup appears from the second hit onward, for example showing 2, 3 and
			// so on.
			if(m_ContinuousHitCount > 1)
			{
				if(CSInterfaceGame.s_Text != null)
				{
					CSInterfaceGame.s_Text.PlayHit(m_ContinuousHitCount);
				}
			}
		}

		if(AttackResult.m_BeAtkType != m_RoleType)
		{
			// The hit effect is placed on the opponent at the result's position and is not
			// tracked, since Attach is false.
			AttachAttackEffect(AttackResult.m_EffectPosition, AttackResult.m_EffectName, false, true);
		}

		// LEFT and RIGHT clear that hand's effects, while CENTER clears every position.
		if(AttackResult.m_ClearAtkTrail == true)
		{
			switch(AttackResult.m_AtkDirection)
			{
			case DIRECTION_TYPE.LEFT:
				ClearAttackEffect(EFFECT_POS.LEFT);
				break;
			case DIRECTION_TYPE.RIGHT:
				ClearAttackEffect(EFFECT_POS.RIGHT);
				break;
			case DIRECTION_TYPE.CENTER:
				ClearAttackEffect(EFFECT_POS.Max);
				break;
			}
		}

		// The branches are mutually exclusive, in priority order: last attack, then crit, then
		// skill, then normal. Only the first matching branch gives camera and sound feedback.
		if(AttackResult.m_LastAttack == true)//last attack
		{
			m_ThumpHit = true;

			if(CSInterfaceGame.s_Text != null)
			{
				// The crit text returns a slow-motion duration, which sets how long the zoom-in
				// lasts.
				float slowmotionTime = CSInterfaceGame.s_Text.PlayCritiaclHit();
				
				if(CSCameraState.s_instance != null)
				{
					if(m_CurrentStateIndex == (int)ROLE_STATE.SKILL)
					{
						CSCameraState.s_instance.OnCameraShake(CAMERA_STATE.LASTATK, 0.04f, 0.2f);
					}
					else
					{
						// Outside skills, a last attack zooms in and then shakes harder through
						// OnCallback_LastShake.
						CSCameraState.s_instance.OnCameraZoomIn(CAMERA_STATE.LASTATK, 13f, slowmotionTime, OnCallback_LastShake);
					}
				}
			}
		}
		else if(AttackResult.m_ResultCrit == RESULT_CRIT.SUCC)//critical
		{
			m_ThumpHit = true;

			if(CSInterfaceGame.s_Text != null)
			{
				float slowmotionTime = CSInterfaceGame.s_Text.PlayCritiaclHit();
				
				if(AttackResult.m_BeAtkType != m_RoleType)
				{
					CSAudioManager.m_AudioManager.PlaySound(true, (int)AttackResult.m_EffectAudio_Crit);
				}
				
				if(CSCameraState.s_instance != null)
				{
					if(m_CurrentStateIndex == (int)ROLE_STATE.JAB)
					{
						CSCameraState.s_instance.OnCameraShake(CAMERA_STATE.SHAKE, 0.04f, 0.2f);
					}
					else if(m_CurrentStateIndex == (int)ROLE_STATE.SKILL)
					{
						CSCameraState.s_instance.OnCameraShake(CAMERA_STATE.SHAKE, 0.04f, 0.2f);
					}
					else
					{
						// The crit zoom chain runs zoom in, then OnCallback_Shake, then
						// OnCallback_ZoomOut.
						CSCameraState.s_instance.OnCameraZoomIn(CAMERA_STATE.ZOOM, 13f, slowmotionTime, OnCallback_Shake);
					}
				}
			}
		}
		else if(m_CurrentStateIndex == (int)ROLE_STATE.SKILL)
		{
			if(AttackResult.m_ThumpHit)
			{
				m_ThumpHit = true;
			}
			if(AttackResult.m_BeAtkType != m_RoleType)
			{
				CSAudioManager.m_AudioManager.PlayRoleSound("Skill", AttackResult.m_EffectAudio_Skill);
			}

			if(CSCameraState.s_instance != null)
			{
				CSCameraState.s_instance.OnCameraShake(CAMERA_STATE.SHAKE, 0.04f, 0.2f);
			}
		}
		else
		{
			if(AttackResult.m_BeAtkType != m_RoleType)
			{
				CSAudioManager.m_AudioManager.PlaySound(true, (int)AttackResult.m_EffectAudio_Normal);
			}

			if(CSCameraState.s_instance != null)
			{
				// A normal hit gets a lighter, longer shake (0.015 and 0.25) than the 0.04 and 0.2
				// used for skills and crits.
				CSCameraState.s_instance.OnCameraShake(CAMERA_STATE.SHAKE, 0.015f, 0.25f);
			}
		}
	}

	private void OnCallback_LastShake()
	{
		CSCameraState.s_instance.OnCameraShake(CAMERA_STATE.LASTATK, 0.1f, 0.55f);
	}
	private void OnCallback_Shake()
	{
		if(CSCameraState.s_instance != null)
		{
			CSCameraState.s_instance.OnCameraShake(CAMERA_STATE.ZOOM, 0.1f, 0.55f, OnCallback_ZoomOut);
		}
	}
	private void OnCallback_ZoomOut()
	{
		if(CSCameraState.s_instance != null)
		{
			CSCameraState.s_instance.OnCameraZoomOut(1f);
		}
	}

	/// <summary>
	/// Resolves a hit on this role, with m_OpponentRole as the attacker. It picks one of five
	/// result builders from this role's dodge, block or attack state. Each builder runs the rage,
	/// durable, blood, dizzy and hit chain, which may change this role's state. Afterwards, the
	/// tracked effects and the buffered dodge are cleared.
	/// </summary>
	public virtual CSAttackResult OnDamage(CSDamageValue DamageValue)//produce damage value
	{
		bool tutorialLastCompositeMove = true;
		CSAttackResult AttackResult = new CSAttackResult();

		if(CSGameManager.s_GameState != GAMESTATE.GAMEING)
		{
			return AttackResult;
		}

		// No result is produced outside GAMEING, after KO_LOSE or LOSE, or while this role is in a
		// skill, unless the damage comes from a foul skill.
		if(m_CurrentStateIndex == (int)ROLE_STATE.KO_LOSE)
		{
			return AttackResult;
		}

		if(m_CurrentStateIndex == (int)ROLE_STATE.LOSE)
		{
			return AttackResult;
		}

		if(m_IsInSkill && (DamageValue.m_SkillType != SkillType.Foul))
		{
			return AttackResult;
		}


        if(m_RoleType == ROLE_TYPE.PLAYER)
        {
            if(CSCombinationPunchNew.s_instance != null)
            {
                CSCombinationPunchNew.s_instance.ClearCommand();
            }
        }

		// Only an NPC defender gets the combo multiplier, based on the attacker's count including
		// this hit. For example, a count of 4 gives 5, which selects 1.25; 9 gives 1.3, and 19 or
		// more gives 1.5. Skill damage keeps 1.
		m_BeContinuousHitDamage = 1f;
		if(m_RoleType == ROLE_TYPE.NPC)
		{
			if(m_OpponentRole.m_ContinuousHitEnable == true)
			{
				if(m_OpponentRole.m_ContinuousHitCount + 1 < 5)
				{
					m_BeContinuousHitDamage = 1f;
				}
				else if(m_OpponentRole.m_ContinuousHitCount + 1 < 10)
				{
					m_BeContinuousHitDamage = 1.25f;
				}
				else if(m_OpponentRole.m_ContinuousHitCount + 1 < 20)
				{
					m_BeContinuousHitDamage = 1.3f;
				}
				else
				{
					m_BeContinuousHitDamage = 1.5f;
				}

				if(DamageValue.m_State == ROLE_STATE.SKILL)
				{
					m_BeContinuousHitDamage = 1f;
				}
			}

            if(CSCombinationPunchNew.s_instance != null)
            {
                // The last-combination flag needs both a successful combination and IsLast being
                // true. On success, the multiplier is scaled, the effect is swapped to
                // FX_Combination, and the tracker's success is cleared so it applies only once.
                DamageValue.m_LastCombinationSucc = CSCombinationPunchNew.s_instance.IsSuccess() && CSCombinationPunchNew.s_instance.IsLast == tutorialLastCompositeMove;

                if (CSCombinationPunchNew.s_instance.IsSuccess())
                {
                    m_BeContinuousHitDamage *= CSCombinationPunchNew.s_instance.GetCombineVale();
                    DamageValue.m_EffectName = "FX_Combination";

                    CSCombinationPunchNew.s_instance.ClearSuccess();
                }
            }
		}

		// Dodge rules: a skill that cannot be dodged always lands. The same direction or a CENTER
		// attack is avoided, and a different non-jab direction lands. A jab from a different,
		// non-center direction matches no branch and leaves the freshly created result unchanged.
		if(m_IsInDodge)
		{
			if(DamageValue.m_State == ROLE_STATE.SKILL && m_OpponentRole.m_CurrentState.m_CanDodge == false)
			{
				AttackResult = ReturnDodgeFail(DamageValue);
			}
			else if(m_ActionDirection == DamageValue.m_AtkDirection)
			{
				AttackResult = ReturnDodgeSucc(DamageValue);
			}
			else if(m_ActionDirection != DamageValue.m_AtkDirection && DamageValue.m_AtkDirection == DIRECTION_TYPE.CENTER)
			{
				AttackResult = ReturnDodgeSucc(DamageValue);
			}
			else if(m_ActionDirection != DamageValue.m_AtkDirection && DamageValue.m_State != ROLE_STATE.JAB)
			{
				AttackResult = ReturnDodgeFail(DamageValue);
			}
		}
		else if(m_IsInBlock)
		{
            // Block rules: an UPPER always breaks the block, as does a skill the attacker marks as
            // not blockable. Anything else is blocked.
            if(DamageValue.m_State == ROLE_STATE.UPPER)
            {
                AttackResult = ReturnBlockFail(DamageValue);
            }
			else if(DamageValue.m_State == ROLE_STATE.SKILL && m_OpponentRole.m_CurrentState.m_CanDefense == false)
			{
				AttackResult = ReturnBlockFail(DamageValue);
			}
			else
			{
				AttackResult = ReturnBlockSucc(DamageValue);
			}
		}
		else if(m_CurrentStateIndex == (int)ROLE_STATE.JAB || m_CurrentStateIndex == (int)ROLE_STATE.HOOK || m_CurrentStateIndex == (int)ROLE_STATE.UPPER)
		{
			// Being hit while jabbing, hooking or uppercutting uses the highest crit base of all
			// branches.
			AttackResult = ReturnATKFail(DamageValue);
		}
		else
		{
			AttackResult = ReturnDefault(DamageValue);
		}

		// All tracked effects on this role and any buffered dodge are dropped whenever a hit is
		// resolved.
		ClearAttackEffect();
		ClearDodgeAndDodge();

		// A hit dealt by the attacker during its counterattack window ends its slow motion.
		if(m_OpponentRole.m_IsInCounterattack)
		{
			m_OpponentRole.OnLeaveSlowMotion();
		}

		return AttackResult;
	}

	/// <summary>
	/// A successful dodge puts the player into slow motion, unless the attack was a jab. It builds
	/// a failed attack with no defense outcome, so the rage step returns before any durable or
	/// blood is touched.
	/// </summary>
	private CSAttackResult ReturnDodgeSucc(CSDamageValue DamageValue)
	{
		if(m_RoleType == ROLE_TYPE.PLAYER)  //如果是player进爽点
		{
			if(DamageValue.m_State != ROLE_STATE.JAB)
			{
				OnEnterSlowMotion();
			}
		}

		m_RoleData.IndexDodgeSuccess++;

		CSAttackResult AttackResult = new CSAttackResult();
		// A defender in SKILL never suffers a crit. Otherwise the base chance passed to
		// CritToResultAttack differs per builder: 20 here, 0 for a failed dodge and a successful
		// block, 20 for a broken block and the default case, and 35 for a hit that lands during an
		// attack.
		if(m_RoleState == ROLE_STATE.SKILL)
		{
			AttackResult.m_ResultCrit = RESULT_CRIT.FAIL;
		}
		else
		{
			AttackResult.m_ResultCrit = CritToResultAttack(20f);
		}
		AttackResult.m_ResultAttack = RESULT_ATTACK.FAIL;
		AttackResult.m_ResultDefense = RESULT_DEFENSE.NONE;
		// The damage chain runs before HitSound, because the hit step can set the broken-model
		// sound flag that HitSound then reads.
		AttackResult.m_LastAttack = ReturnLastATK_Rage(AttackResult, DamageValue);
		AttackResult.m_EffectName = DamageValue.m_EffectName;
		AttackResult.m_EffectPosition = DamageValue.m_EffectPosition;
		AttackResult.m_EffectAudio_Normal = DamageValue.m_EffectAudio_Normal;
		AttackResult.m_EffectAudio_Crit = DamageValue.m_EffectAudio_Crit;
		AttackResult.m_EffectAudio_Skill = DamageValue.m_EffectAudio_Skill;
		HitSound(AttackResult.m_ResultAttack, AttackResult.m_ResultCrit, AttackResult.m_LastAttack, DamageValue.m_IsPlayBrokenModelSound, DamageValue.m_LastCombinationSucc);
		AttackResult.m_ThumpHit = DamageValue.m_ThumpHit;
		AttackResult.m_BeAtkType = this.m_RoleType;
		AttackResult.m_ClearAtkTrail = DamageValue.m_ClearAtkTrail;
		AttackResult.m_AtkDirection = DamageValue.m_AtkDirection;

		// In the battle-button tutorial, a successful dodge advances the tutorial and resets the
		// opponent AI's tutorial mode to NONE.
		if(CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BattleButton)
		{
			CSTutorialManager.Instance.Click(float.MaxValue);
			CSTutorialManager.Instance.DoTutorial();
			m_OpponentRole.m_AICommand.m_InTutorial = CSAICommand.INTUTORIAL.NONE;
		}

		return AttackResult;
	}

	private CSAttackResult ReturnDodgeFail(CSDamageValue DamageValue)
	{
		CSAttackResult AttackResult = new CSAttackResult();
        if (m_RoleState == ROLE_STATE.SKILL)
        {
            AttackResult.m_ResultCrit = RESULT_CRIT.FAIL;
        }
        else
		{
			AttackResult.m_ResultCrit = CritToResultAttack(0f);
		}
		AttackResult.m_ResultAttack = RESULT_ATTACK.SUCC;
		AttackResult.m_ResultDefense = RESULT_DEFENSE.NONE;
		AttackResult.m_LastAttack = ReturnLastATK_Rage(AttackResult, DamageValue);
		AttackResult.m_EffectName = DamageValue.m_EffectName;
		AttackResult.m_EffectPosition = DamageValue.m_EffectPosition;
		AttackResult.m_EffectAudio_Normal = DamageValue.m_EffectAudio_Normal;
		AttackResult.m_EffectAudio_Crit = DamageValue.m_EffectAudio_Crit;
		AttackResult.m_EffectAudio_Skill = DamageValue.m_EffectAudio_Skill;
		HitSound(AttackResult.m_ResultAttack, AttackResult.m_ResultCrit, AttackResult.m_LastAttack, DamageValue.m_IsPlayBrokenModelSound, DamageValue.m_LastCombinationSucc);
		AttackResult.m_ThumpHit = DamageValue.m_ThumpHit;
		AttackResult.m_BeAtkType = this.m_RoleType;
		AttackResult.m_ClearAtkTrail = DamageValue.m_ClearAtkTrail;
		AttackResult.m_AtkDirection = DamageValue.m_AtkDirection;

		return AttackResult;
	}

	/// <summary>
	/// A successful block counts a defense, shakes the guard through the animator trigger, plays
	/// sound 6 and shows FX_Hit_Guard at position 0 without tracking it. The result is a failed
	/// attack with a successful defense, so durable damage still applies.
	/// </summary>
	private CSAttackResult ReturnBlockSucc(CSDamageValue DamageValue)
	{
		m_RoleData.IndexDefenseSuccess++;

		m_Animator.SetTrigger("BlockShackTrigger");

		CSAudioManager.m_AudioManager.PlaySound(true, 6);

		AttachAttackEffect(0, "FX_Hit_Guard", false, false);
		
		CSAttackResult AttackResult = new CSAttackResult();
		if(m_RoleState == ROLE_STATE.SKILL)
		{
			AttackResult.m_ResultCrit = RESULT_CRIT.FAIL;
		}
		else
		{
			AttackResult.m_ResultCrit = CritToResultAttack(0f);
		}
		AttackResult.m_ResultAttack = RESULT_ATTACK.FAIL;
		AttackResult.m_ResultDefense = RESULT_DEFENSE.SUCC;
		AttackResult.m_LastAttack = ReturnLastATK_Rage(AttackResult, DamageValue);
		AttackResult.m_EffectName = DamageValue.m_EffectName;
		AttackResult.m_EffectPosition = DamageValue.m_EffectPosition;
		AttackResult.m_EffectAudio_Normal = DamageValue.m_EffectAudio_Normal;
		AttackResult.m_EffectAudio_Crit = DamageValue.m_EffectAudio_Crit;
		AttackResult.m_EffectAudio_Skill = DamageValue.m_EffectAudio_Skill;
		HitSound(AttackResult.m_ResultAttack, AttackResult.m_ResultCrit, AttackResult.m_LastAttack, DamageValue.m_IsPlayBrokenModelSound, DamageValue.m_LastCombinationSucc);
		AttackResult.m_ThumpHit = DamageValue.m_ThumpHit;
		AttackResult.m_BeAtkType = this.m_RoleType;
		AttackResult.m_ClearAtkTrail = DamageValue.m_ClearAtkTrail;
		AttackResult.m_AtkDirection = DamageValue.m_AtkDirection;

		if(CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BattleButton)
		{
			CSTutorialManager.Instance.Click(float.MaxValue);
			CSTutorialManager.Instance.DoTutorial();
			// In the tutorial, after a block the opponent AI's tutorial mode is set to DODGE.
			m_OpponentRole.m_AICommand.m_InTutorial = CSAICommand.INTUTORIAL.DODGE;
		}		

		return AttackResult;
	}


	/// <summary>
	/// A broken block plays sound 7 and lands with a failed defense, so both durable and full blood
	/// damage apply.
	/// </summary>
	private CSAttackResult ReturnBlockFail(CSDamageValue DamageValue)
	{
		CSAudioManager.m_AudioManager.PlaySound(true, 7);

		CSAttackResult AttackResult = new CSAttackResult();
		if(m_RoleState == ROLE_STATE.SKILL)
		{
			AttackResult.m_ResultCrit = RESULT_CRIT.FAIL;
		}
		else
		{
			AttackResult.m_ResultCrit = CritToResultAttack(20f);
		}
		AttackResult.m_ResultAttack = RESULT_ATTACK.SUCC;
		AttackResult.m_ResultDefense = RESULT_DEFENSE.FAIL;
		AttackResult.m_LastAttack = ReturnLastATK_Rage(AttackResult, DamageValue);
		AttackResult.m_EffectName = DamageValue.m_EffectName;
		AttackResult.m_EffectPosition = DamageValue.m_EffectPosition;
		AttackResult.m_EffectAudio_Normal = DamageValue.m_EffectAudio_Normal;
		AttackResult.m_EffectAudio_Crit = DamageValue.m_EffectAudio_Crit;
		AttackResult.m_EffectAudio_Skill = DamageValue.m_EffectAudio_Skill;
		HitSound(AttackResult.m_ResultAttack, AttackResult.m_ResultCrit, AttackResult.m_LastAttack, DamageValue.m_IsPlayBrokenModelSound, DamageValue.m_LastCombinationSucc);
		AttackResult.m_ThumpHit = DamageValue.m_ThumpHit;
		AttackResult.m_BeAtkType = this.m_RoleType;
		AttackResult.m_ClearAtkTrail = DamageValue.m_ClearAtkTrail;
		AttackResult.m_AtkDirection = DamageValue.m_AtkDirection;

		return AttackResult;
	}

	private CSAttackResult ReturnATKFail(CSDamageValue DamageValue)
	{
		CSAttackResult AttackResult = new CSAttackResult();
		if(m_RoleState == ROLE_STATE.SKILL)
		{
			AttackResult.m_ResultCrit = RESULT_CRIT.FAIL;
		}
		else
		{
			AttackResult.m_ResultCrit = CritToResultAttack(35f);
		}
		AttackResult.m_ResultAttack = RESULT_ATTACK.SUCC;
		AttackResult.m_ResultDefense = RESULT_DEFENSE.NONE;
		AttackResult.m_LastAttack = ReturnLastATK_Rage(AttackResult, DamageValue);
		AttackResult.m_EffectName = DamageValue.m_EffectName;
		AttackResult.m_EffectPosition = DamageValue.m_EffectPosition;
		AttackResult.m_EffectAudio_Normal = DamageValue.m_EffectAudio_Normal;
		AttackResult.m_EffectAudio_Crit = DamageValue.m_EffectAudio_Crit;
		AttackResult.m_EffectAudio_Skill = DamageValue.m_EffectAudio_Skill;
		HitSound(AttackResult.m_ResultAttack, AttackResult.m_ResultCrit, AttackResult.m_LastAttack, DamageValue.m_IsPlayBrokenModelSound, DamageValue.m_LastCombinationSucc);
		AttackResult.m_ThumpHit = DamageValue.m_ThumpHit;
		AttackResult.m_BeAtkType = this.m_RoleType;
		AttackResult.m_ClearAtkTrail = DamageValue.m_ClearAtkTrail;
		AttackResult.m_AtkDirection = DamageValue.m_AtkDirection;

		return AttackResult;
	}

	/// <summary>
	/// Used when this role is neither dodging, blocking nor attacking.
	/// </summary>
	private CSAttackResult ReturnDefault(CSDamageValue DamageValue)
	{
		CSAttackResult AttackResult = new CSAttackResult();
		if(m_RoleState == ROLE_STATE.SKILL)
		{
			AttackResult.m_ResultCrit = RESULT_CRIT.FAIL;
		}
		else
		{
			AttackResult.m_ResultCrit = CritToResultAttack(20f);
		}
		AttackResult.m_ResultAttack = RESULT_ATTACK.SUCC;
		AttackResult.m_ResultDefense = RESULT_DEFENSE.NONE;
		AttackResult.m_LastAttack = ReturnLastATK_Rage(AttackResult, DamageValue);
		AttackResult.m_EffectName = DamageValue.m_EffectName;
		AttackResult.m_EffectPosition = DamageValue.m_EffectPosition;
		AttackResult.m_EffectAudio_Normal = DamageValue.m_EffectAudio_Normal;
		AttackResult.m_EffectAudio_Crit = DamageValue.m_EffectAudio_Crit;
		AttackResult.m_EffectAudio_Skill = DamageValue.m_EffectAudio_Skill;
		HitSound(AttackResult.m_ResultAttack, AttackResult.m_ResultCrit, AttackResult.m_LastAttack, DamageValue.m_IsPlayBrokenModelSound, DamageValue.m_LastCombinationSucc);
		AttackResult.m_ThumpHit = DamageValue.m_ThumpHit;
		AttackResult.m_BeAtkType = this.m_RoleType;
		AttackResult.m_ClearAtkTrail = DamageValue.m_ClearAtkTrail;
		AttackResult.m_AtkDirection = DamageValue.m_AtkDirection;

		return AttackResult;
	}

	/// <summary>
	/// The first link of the damage chain. A landed attack adds rage, using the crit or normal
	/// amount times Rage_Add. A failed attack with no defense outcome, which is a successful dodge,
	/// ends the chain with no damage. A successful block continues.
	/// </summary>
	private bool ReturnLastATK_Rage(CSAttackResult ATKResult, CSDamageValue DamageValue)
	{
		if(ATKResult.m_ResultAttack == RESULT_ATTACK.SUCC)
		{
			if(ATKResult.m_ResultCrit == RESULT_CRIT.SUCC)
			{
				m_RoleData.Rage += DamageValue.m_Rage_Crit * m_RoleData.Rage_Add;
			}
			else
			{
				m_RoleData.Rage += DamageValue.m_Rage_Normal * m_RoleData.Rage_Add;
			}
		}
		else
		{
			if(ATKResult.m_ResultDefense == RESULT_DEFENSE.NONE)
			{
				return false;
			}
		}

		return ReturnLastATK_Durable(ATKResult, DamageValue);
	}

	/// <summary>
	/// Durable damage applies only when a block was involved, either succeeding or failing. For an
	/// unblocked hit, damage stays 0. A blocked hit also ends the attacker's combo.
	/// </summary>
	private bool ReturnLastATK_Durable(CSAttackResult ATKResult, CSDamageValue DamageValue)
	{
		float damage = 0;
		if(ATKResult.m_ResultDefense != RESULT_DEFENSE.NONE)
		{
			damage = DamageValue.m_Durable;
			if(ATKResult.m_ResultCrit == RESULT_CRIT.SUCC)
			{
				// The crit factor is 1.2 + CritDamage/400; for example, an opponent CritDamage of
				// 80 gives 1.4.
				damage *= (1.2f + m_OpponentRole.m_RoleData.m_CritDamage / 400f);
			}
			damage *= m_BeContinuousHitDamage;
            
            if(CSGameManager.s_ChapterData.m_Type == CSChapterType.PVP)
            {
	            if(m_RoleData.m_RoleType == ROLE_TYPE.NPC)
	            {
	                if(CheckPVPAddition(DamageValue.m_State, CSDataCenter.m_PKRoleInfo.PVP_AIType))
	                {
	                    // In PVP, a matching attack kind against the AI type adds 20%, for example
	                    // 100 becoming 120.
	                    damage += damage * 0.2f;
	                }
	            }
	            else
	            {
	                if(CheckPVPAddition(DamageValue.m_State, CSGameManager.s_FightingNpcInfo.AIType))
	                {
	                    damage += damage * 0.2f;
	                }
	            }
            }

			// Buff slot 1 halves the damage.
			if(m_BuffState[1].m_IsUse)
			{
				damage *= 0.5f;
			}

			// Skill damage is reduced by the role's skill-damage deduction percentage, and zeroed
			// when the skill's buff damage is marked invalid. Initiative and foul skills then get
			// their own percentage reductions. Each reduction applies to what is left.
			if(DamageValue.m_State == ROLE_STATE.SKILL)
			{
				damage -= damage * CSCharManager.instance.m_CSCharControl[(int)m_RoleType].m_RoleInfoAddition.m_DeduceSkillDamage * 0.01f;
                if(DamageValue.m_SkillBuffDamageInvalid)
				{
					damage = 0;
				}
				if(DamageValue.m_SkillType == SkillType.Initiative)
				{
					damage -= damage * m_RoleData.Skill_Probability_ReduceDamage_InitiativeSkill * 0.01f;
				}
				if(DamageValue.m_SkillType == SkillType.Foul)
				{
					damage -= damage * m_RoleData.Skill_Probability_ReduceDamage_FoulSkill * 0.01f;
				}
			}

			ContinuousHitEnable = false;//cancel combo
		}

		// The weakness addition multiplies whatever remains, including zero.
		damage += damage * m_RoleData.m_WeaknessDamageAddition;

		m_RoleData.Durable -= damage;

		return ReturnLastATK_Blood(ATKResult, DamageValue);
	}

	/// <summary>
	/// Starts from the total blood damage. Without a block, only 10% applies, or none with the
	/// no-blood skill. The same crit, combo, PVP, buff and skill adjustments as the durable step
	/// follow.
	/// </summary>
	private bool ReturnLastATK_Blood(CSAttackResult ATKResult, CSDamageValue DamageValue)
	{
		float blood = DamageValue.m_BloodTotal;
		if(ATKResult.m_ResultDefense == RESULT_DEFENSE.NONE)
		{
			if(!m_RoleData.Skill_NoBlood)
			{
				blood *= 0.1f;
			}
			else
			{
				blood = 0;
			}
		}
		if(ATKResult.m_ResultCrit == RESULT_CRIT.SUCC)
		{
			blood *= (1.2f + m_OpponentRole.m_RoleData.m_CritDamage / 400f);
		}
		blood *= m_BeContinuousHitDamage;
        
        if(CSGameManager.s_ChapterData.m_Type == CSChapterType.PVP)
        {
	        if(m_RoleData.m_RoleType == ROLE_TYPE.NPC)
	        {
	            if(CheckPVPAddition(DamageValue.m_State, CSDataCenter.m_PKRoleInfo.PVP_AIType))
	            {
	                blood += blood * 0.2f;
	            }
	        }
	        else
	        {
	            if(CheckPVPAddition(DamageValue.m_State, CSGameManager.s_FightingNpcInfo.AIType))
	            {
	                blood += blood * 0.2f;
	            }
	        }
        }

		if(m_BuffState[1].m_IsUse)
		{
			blood *= 0.5f;
		}

		if(DamageValue.m_State == ROLE_STATE.SKILL)
		{
			blood -= blood * CSCharManager.instance.m_CSCharControl[(int)m_RoleType].m_RoleInfoAddition.m_DeduceSkillDamage * 0.01f;
			if(DamageValue.m_SkillBuffDamageInvalid)
			{
				blood = 0;
			}
			if(DamageValue.m_SkillType == SkillType.Initiative)
			{
				blood -= blood * m_RoleData.Skill_Probability_ReduceDamage_InitiativeSkill * 0.01f;
			}
			if(DamageValue.m_SkillType == SkillType.Foul)
			{
				blood -= blood * m_RoleData.Skill_Probability_ReduceDamage_FoulSkill * 0.01f;
			}
		}

		blood += blood * m_RoleData.m_WeaknessDamageAddition;

		// Blood is never left above Durable after a hit. For example, Blood 800, Durable 600 and a
		// hit of 50 would leave 750, so the hit becomes 200 and Blood lands at 600.
		if(m_RoleData.Blood - blood > m_RoleData.Durable)
		{
			blood = m_RoleData.Blood - m_RoleData.Durable;
		}

		// Truncated to an int before being subtracted and recorded, so fractional damage below 1
		// removes nothing.
		int DamageValue_int = (int)blood;

		m_RoleData.BloodAdd += DamageValue_int;
		if(m_RoleData.BloodMax < DamageValue_int)
		{
			m_RoleData.BloodMax = DamageValue_int;
		}

		m_RoleData.Blood -= DamageValue_int;

		if(m_RoleType == ROLE_TYPE.NPC)
		{
			if(DamageValue.m_AttackerType == ROLE_TYPE.PLAYER)
			{
				if(CSInterfaceGame.s_Text != null)
				{
					// The damage number is shown only when the player hits an NPC.
					CSInterfaceGame.s_Text.PlayDamage(DamageValue_int, DamageValue.m_OpponentDefense, ATKResult.m_ResultCrit == RESULT_CRIT.SUCC);
				}
			}
		}

		// At zero blood, the knockdown counters rise. While the count is below Skill_KOCount and
		// durable remains, the role enters KO_LOSE; otherwise it enters LOSE. Returning true marks
		// this as the last attack.
		if(m_RoleData.Blood <= 0)
		{
			m_RoleData.IndexTKO++;
            m_RoleData.IndexTKOTotal++;

            if(m_RoleData.IndexTKO < m_RoleData.Skill_KOCount && m_RoleData.Durable > 0)
            {
                ChangeState((int)ROLE_STATE.KO_LOSE, CSGlobalScript.s_KOLoseParameter(DamageValue.m_State, DamageValue.m_ActionIndex));
            }
            else
            {
                ChangeState((int)ROLE_STATE.LOSE, CSGlobalScript.s_KOLoseParameter(DamageValue.m_State, DamageValue.m_ActionIndex));
            }

			return true;
		}

		// Unblocked hits and hits taken during a skill stop here, so only blocked hits go on to
		// dizzy and the hit reaction.
		if(ATKResult.m_ResultDefense == RESULT_DEFENSE.NONE)
		{
			return false;
		}

		if(m_IsInSkill)
		{
			return false;
		}

		return ReturnLastATK_Dizzy(ATKResult, DamageValue);
	}

	/// <summary>
	/// Dizzy gains 25% on a crit, then the attacker's added-dizzy skill value, and is zeroed by an
	/// invalid skill buff. For example, 8 on a crit plus 2 gives 12.
	/// </summary>
	private bool ReturnLastATK_Dizzy(CSAttackResult ATKResult, CSDamageValue DamageValue)
	{
		float dizzy = DamageValue.m_Dizzy;
		if(ATKResult.m_ResultCrit == RESULT_CRIT.SUCC)
		{
			dizzy *= 1.25f;
		}
		dizzy += m_OpponentRole.m_RoleData.Skill_AddOpponentDizzy;
		if(DamageValue.m_SkillBuffDamageInvalid)
		{
			dizzy = 0;
		}

		m_RoleData.Dizzy += dizzy;

		if(CSInterfaceGame.s_Instance != null)
		{
			CSInterfaceGame.s_Instance.PlaySweat(m_RoleType);
		}

		// A full dizzy meter switches to DIZZY, with a jab always treated as CENTER, and skips the
		// hit reaction.
		if(m_RoleData.PercentDizzy >= 1)
		{
			if(DamageValue.m_State == ROLE_STATE.JAB)
			{
				DamageValue.m_HitDirection = DIRECTION_TYPE.CENTER;
			}

			ChangeState((int)ROLE_STATE.DIZZY, CSGlobalScript.s_DizzyParameter(DamageValue.m_HitDirection, DamageValue.m_DizzyTime));

			return false;
		}
		else
		{
			// When already dizzy, the animation is retriggered with a direction code: jab or
			// CENTER gives 2, RIGHT gives 1, LEFT gives 3 and STOMACH gives 4.
			if(m_CurrentStateIndex == (int)ROLE_STATE.DIZZY)
			{
				m_Animator.SetTrigger("DizzyTrigger");
				
				if(DamageValue.m_State == ROLE_STATE.JAB)
				{
					m_Animator.SetInteger("Dizzy", 2);
				}
				else
				{
					switch(DamageValue.m_HitDirection)
					{
					case DIRECTION_TYPE.RIGHT:
						m_Animator.SetInteger("Dizzy", 1);
						break;
					case DIRECTION_TYPE.CENTER:
						m_Animator.SetInteger("Dizzy", 2);
						break;
					case DIRECTION_TYPE.LEFT:
						m_Animator.SetInteger("Dizzy", 3);
						break;
					case DIRECTION_TYPE.STOMACH:
						m_Animator.SetInteger("Dizzy", 4);
						break;
					}
				}
			}
		}

		return ReturnLastATK_Hit(ATKResult, DamageValue);
	}

	/// <summary>
	/// Picks one reaction: a broken-model hit with animation index 8, a head shake for a qualifying
	/// jab, or a normal HIT unless the role is in FORSKILL. It always returns false, since only the
	/// blood step can report a last attack.
	/// </summary>
	private bool ReturnLastATK_Hit(CSAttackResult ATKResult, CSDamageValue DamageValue)
	{
		if(CSInterfaceGame.s_Instance != null)
		{
			CSInterfaceGame.s_Instance.PlaySweat(m_RoleType);
		}

		// The flag is reset first, so only this hit's broken-model check can turn the broken sound
		// on.
		DamageValue.m_IsPlayBrokenModelSound = false;

		bool isEnterBrokenModel = CheckEnterBrokenModel(DamageValue);

		if(isEnterBrokenModel)
		{
			Hashtable parameter = CSGlobalScript.s_HitParameter(DamageValue.m_HitDirection, DamageValue.m_State);
			parameter.Add("AniIndex", 8);
			
			DamageValue.m_IsPlayBrokenModelSound = true;
			
			ChangeState((int)ROLE_STATE.HIT, parameter);
		}
		else if(CheckShakeHand(DamageValue.m_State))
		{
			m_Animator.SetTrigger("HeadTrigger_C");
		}
		else if(m_CurrentStateIndex != (int)ROLE_STATE.FORSKILL)
		{
			Hashtable parameter = CSGlobalScript.s_HitParameter(DamageValue.m_HitDirection, DamageValue.m_State);
			
			ChangeState((int)ROLE_STATE.HIT, parameter);
		}

		return false;
	}

	/// <summary>
	/// A jab shakes the head only when the attacker's buff slot 3 is not in use and no combination
	/// is in progress.
	/// </summary>
	private bool CheckShakeHand(ROLE_STATE state)
	{
		if(state != ROLE_STATE.JAB)
		{
			return false;
		}
		if(m_OpponentRole.m_BuffState[3].m_IsUse)
		{
			return false;
		}
		if(CSCombinationPunchNew.s_instance != null && CSCombinationPunchNew.s_instance.IsUsing)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Rolls an integer from 1 to 99 and scales the base chance by the attacker's crit level,
	/// clamped to 0–100. For example, base 20 with CritLv 50 gives 25, so rolls 1 to 24 crit. The
	/// attacker's counterattack window forces 100, which makes every roll a crit.
	/// </summary>
	private RESULT_CRIT CritToResultAttack(float ProbabilityMaxRange)
	{
		if(m_OpponentRole.m_IsInCounterattack)
		{
			ProbabilityMaxRange = 100f;
		}

		int randomNo = UnityEngine.Random.Range(1, 100);//critical calculate

		// The computed chance is written into the attacker's role data, replacing its
		// Skill_CritProbabilityRangeMax on every roll.
		m_OpponentRole.m_RoleData.Skill_CritProbabilityRangeMax = ProbabilityMaxRange * (1f + m_OpponentRole.m_RoleData.m_CritLv / 200f);
		if(m_OpponentRole.m_RoleData.Skill_CritProbabilityRangeMax > 100)
		{
			m_OpponentRole.m_RoleData.Skill_CritProbabilityRangeMax = 100;
		}
		else if(m_OpponentRole.m_RoleData.Skill_CritProbabilityRangeMax < 0)
		{
			m_OpponentRole.m_RoleData.Skill_CritProbabilityRangeMax = 0;
		}

		if(randomNo < m_OpponentRole.m_RoleData.Skill_CritProbabilityRangeMax)
		{
			return RESULT_CRIT.SUCC;
		}
		else
		{
			return RESULT_CRIT.FAIL;
		}
	}

	/// <summary>
	/// No hit sound plays for a last attack. A broken-model hit plays bomb1. A landed hit plays
	/// hit3 for a successful combination, otherwise hit1 on a crit, and nothing for a plain hit.
	/// </summary>
	private void HitSound(RESULT_ATTACK attack, RESULT_CRIT crit, bool lastAttack, bool playBrokenSound, bool combinationSucc)
	{
		if(lastAttack)
		{
			return;
		}

		if(playBrokenSound)
		{
			PlaySound("bomb1");
		}
		else
		{
			if(attack == RESULT_ATTACK.SUCC)
			{
				if(combinationSucc)
				{
					PlaySound("hit3");
				}
				else if(crit == RESULT_CRIT.SUCC)
				{
					PlaySound("hit1");
				}
			}
		}
	}

	/// <summary>
	/// Plays the named sound from this role's own sound set, taken from the fighting NPC info or
	/// the player role info.
	/// </summary>
	private void PlaySound(string soundName)
	{
		if(m_RoleType == ROLE_TYPE.NPC)
		{
			CSAudioManager.m_AudioManager.PlayRoleSound(CSGameManager.s_FightingNpcInfo.m_sound, soundName);
		}
		else if(m_RoleType == ROLE_TYPE.PLAYER)
		{
			CSAudioManager.m_AudioManager.PlayRoleSound(CSDataCenter.s_instance.m_PlayerRoleInfo.m_sound, soundName);
		}
	}

	/// <summary>
	/// The broken model is entered only when blood is between 0 and the configured threshold, the
	/// hit is not a skill, no combination is in use, the role is not in FORSKILL, and the exploder
	/// exists. The exploder then makes the final decision. An NPC in the listed early normal
	/// chapters is excluded.
	/// </summary>
	private bool CheckEnterBrokenModel(CSDamageValue DamageValue)
	{
		if(m_RoleType == ROLE_TYPE.NPC)
		{
			if(CSGameManager.s_ChapterData.m_Type == CSChapterType.Noraml && CSGameManager.s_ChapterData.m_PosType == 1 && CSGameManager.s_ChapterData.m_Mode < 3 && CSGameManager.s_ChapterData.m_IsPass == false)
			{
				return false;
			}
		}

		if(m_RoleData.PercentBlood > CSDataCenter.s_instance.m_BrokenMoldeHP)
		{
			return false;
		}

		if(m_RoleData.PercentBlood < 0)
		{
			return false;
		}

		if(DamageValue.m_State == ROLE_STATE.SKILL)
		{
			return false;
		}

		if(CSCombinationPunchNew.s_instance != null && CSCombinationPunchNew.s_instance.IsUsing)
		{
			return false;
		}
		if(m_CurrentStateIndex == (int)ROLE_STATE.FORSKILL)
		{
			return false;
		}
		if(CSExploderAllObjects.s_instance == null)
		{
			return false;
		}

		bool isEnterBrokenModel = CSExploderAllObjects.s_instance.ExplodeObject(m_RoleType);

		return isEnterBrokenModel;
	}

	/// <summary>
	/// A non-numeric AI type gives no bonus. Otherwise the parsed type's fight mode must match the
	/// attack kind: JAB against DODGE, HOOK against ATTACK, or UPPER against DEFENSE.
	/// </summary>
	private bool CheckPVPAddition(ROLE_STATE state, string aiType)
	{
		int aiTypeCount = CSDataCenter.s_instance.m_AITypeInit_PVP;
		
		if(int.TryParse(aiType, out aiTypeCount))
		{
			if(state == ROLE_STATE.JAB && CSGlobalScript.s_FightAIMode(aiTypeCount) == FIGHTMODE.DODGE)
			{
				return true;
			}
			else if(state == ROLE_STATE.HOOK && CSGlobalScript.s_FightAIMode(aiTypeCount) == FIGHTMODE.ATTACK)
			{
				return true;
			}
			else if(state == ROLE_STATE.UPPER && CSGlobalScript.s_FightAIMode(aiTypeCount) == FIGHTMODE.DEFENSE)
			{
				return true;
			}
		}		
		
		return false;
	}
}
