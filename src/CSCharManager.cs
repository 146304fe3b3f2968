/*
 * Holds the player and enemy character controls, their state machines, lights and hit colliders,
 * and exposes itself through a static instance set in Awake. Each frame, while the game manager
 * exists, it applies the shared character state to the root transform, then recomputes that state
 * from the two state machines' current indices. Body creation first prepares passive battle buffs
 * and equipment defaults, then asks the per-role control to build the character and run an
 * optional callback. The root transform captured in Start is what SetInitTransform later restores.
 */
using System;
using UnityEngine;

public class CSCharManager : MonoBehaviour
{
    static public CSCharManager instance { get; private set; }

	/// <summary>
	/// Static, so every instance shares one state; this class itself only assigns NORMAL and NULL.
	/// </summary>
	static public CSCharManager.CHAR_STATE m_CharState;
    public enum CHAR_STATE : int
    {
        NULL = 0,
        ROTLEFT,
        ROTRIGHT,
        MOVLEFT,
        MOVRIGHT,
        NORMAL,
    }

    public Light[] m_RoleLight;

    public GameObject m_Enemy;
    public GameObject m_Player;
    /// <summary>
    /// Update reads entries 0 and 1 here, so the array needs at least two state machines.
    /// </summary>
    public CSRoleStateManager[] m_StateManager;
    /// <summary>
    /// Indexed by ROLE_TYPE cast to int, so its order must match the PLAYER and ENEMY values.
    /// </summary>
    public CSCharControl[] m_CSCharControl;
    public RuntimeAnimatorController[] m_animatorController;

    public Collider m_ColliderGame;
    public Collider m_ColliderBreast;
    public Collider m_ColliderWaist;
    public Collider m_ColliderThigh;

    Vector3 m_initPosition;
    Quaternion m_initRotation;

    public Vector3 InitPostion{  get { return m_initPosition; } }
    public Quaternion InitRotation{  get { return m_initRotation; } }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // Captured once in Start; SetInitTransform returns the root to this pose.
        m_initPosition = this.transform.position;
        m_initRotation = this.transform.rotation;
    }
	
	// Update is called once per frame
	void Update ()
	{
		if (CSGameManager.s_instance != null)
		{
			OnCharMotion();

			// Both machines at index 1 gives NORMAL; if either is at index 6 the previous state is
			// kept; any other mix resets to NULL, e.g. indices 1 and 3 give NULL, but 1 and 6
			// leave it unchanged.
			if ( (m_StateManager[0].CurrentStateIndex == 1 && m_StateManager[1].CurrentStateIndex == 1) )
			{
				m_CharState = CHAR_STATE.NORMAL;
			}
			else if ( m_StateManager[0].CurrentStateIndex != 6 && m_StateManager[1].CurrentStateIndex != 6 )
			{
				m_CharState = CHAR_STATE.NULL;
			}
		}
	}

    public static void DestroyInstance()
    {
        if (instance != null)
        {
            Destroy(instance.gameObject);
            // Clearing the static keeps later callers from reaching the destroyed object.
            instance = null;
        }
    }

    public Animator ChangePlayerAnimatorController(int index, ROLE_TYPE roleType = ROLE_TYPE.PLAYER)
    {
        // index selects from m_animatorController and must lie within that array.
        m_CSCharControl[(int)roleType].m_BodyAnimator.runtimeAnimatorController = m_animatorController[index];
        return m_CSCharControl[(int)roleType].m_BodyAnimator;
    }

    public void CreatePlayerTestShowBody(PacketRoleInfo pk)
    {
        // Builds the player body without applying battle buffs and without a completion callback.
        instance.m_CSCharControl[(int)ROLE_TYPE.PLAYER].CreateCharacter
        (
            pk.BodyFaceId,
            pk.BodySkinId,
            pk.BodyBreastId,
            pk.EquipIn,
            null
        );
    }

    public void CreatePlayerBody(PacketRoleInfo pk, Action Callback = null)
    {
        // Buffs are set before the body is built.
        this.SetBattleBuff();
        m_CSCharControl[(int)ROLE_TYPE.ENEMY].EquipInUseDefault_IsNullOrEmpty(pk.EquipIn, pk.RoleID);
        instance.m_CSCharControl[(int)ROLE_TYPE.PLAYER].CreateCharacter
        (
            pk.BodyFaceId,
            pk.BodySkinId,
            pk.BodyBreastId,
            pk.EquipIn, 
            Callback
        );
    }

    public void CreateEnemyBody(CSDatabase.NpcInfo _npcInfo, Action Callback = null)
    {
        m_Enemy.SetActive(true);
        // The state machines are enabled before stats and buffs are set, so the fight can start
        // once the body exists.
        this.SetStateMachineEnable(true);
        // Writes the NPC bonuses into the enemy's addition data before SetBattleBuff passes that
        // same object to UseInit.
        SetLogistics_Enemy(_npcInfo);
        this.SetBattleBuff();
        m_CSCharControl[(int)ROLE_TYPE.ENEMY].EquipInUseDefault_IsNullOrEmpty(_npcInfo.m_equipIn, string.Empty);
        m_CSCharControl[(int)ROLE_TYPE.ENEMY].CreateCharacter
        (
            _npcInfo.m_faceId,
            _npcInfo.m_skinId,
            _npcInfo.m_breastId,
            _npcInfo.m_equipIn,
            Callback
        );
    }

    public void SetStateMachineEnable(bool _enable)
    {
        foreach (CSRoleStateManager stateMachine in m_StateManager)
        {
            stateMachine.enabled = _enable;
        }
    }

    public void SetRoleLightActive(ROLE_LIGHT roleLight)
    {
        for (int i = 0; i < m_RoleLight.Length; i++)
        {
            // Only the light whose index equals roleLight stays active; with roleLight 1, index 1
            // is on and all others are off.
            m_RoleLight[i].gameObject.SetActive(i == (int)roleLight);
        }
    }

    public void OnCharMotion()
    {
        switch (m_CharState)
        {
            case CHAR_STATE.MOVLEFT:
                break;
            case CHAR_STATE.MOVRIGHT:
                break;
            case CHAR_STATE.ROTLEFT:
                // 0.175 × 30 gives 5.25 degrees per second about Y, scaled by frame time; ROTRIGHT
                // uses the negative value.
                this.transform.Rotate(0, 0.175f * Time.deltaTime * 30, 0);
                // Kinematic mode stops physics from acting against the direct transform rotation.
                this.GetComponent<Rigidbody>().isKinematic = true;
                break;
            case CHAR_STATE.ROTRIGHT:
                this.transform.Rotate(0, -0.175f * Time.deltaTime * 30, 0);
                this.GetComponent<Rigidbody>().isKinematic = true;
                break;
            case CHAR_STATE.NULL:
                this.GetComponent<Rigidbody>().isKinematic = true;
                break;
            case CHAR_STATE.NORMAL:
                break;
        }
    }

    public CSRoleStateManager GetRoleStateManager(int Type)
    {
        return m_StateManager[Type]; 
    }

    public void SetColliderEnable(bool _Game, bool _Breast)
    {
        m_ColliderGame.enabled = _Game;
        // The breast flag also drives the waist and thigh colliders, so all three body colliders
        // switch together.
        m_ColliderBreast.enabled = _Breast;
        m_ColliderWaist.enabled = _Breast;
        m_ColliderThigh.enabled = _Breast;
    }

    public void SetBattleBuff()
    {
        // Each role's passive skills start from its own addition data; the suit skills and the
        // role's passive skill below go only to the player.
        m_CSCharControl[(int)ROLE_TYPE.ENEMY].m_BattleSkill_Passive.UseInit(m_CSCharControl[(int)ROLE_TYPE.ENEMY].m_RoleInfoAddition);
        m_CSCharControl[(int)ROLE_TYPE.PLAYER].m_BattleSkill_Passive.UseInit(m_CSCharControl[(int)ROLE_TYPE.PLAYER].m_RoleInfoAddition);
        CSDatabase.SuitSkill suitSkillList = CSDatabase.instance.GetSuitSkillOfCurrent();
        if (suitSkillList != null)
        {
            foreach (CSDatabase.SuitInfo suitInfo in suitSkillList.Values)
            {
                m_CSCharControl[(int)ROLE_TYPE.PLAYER].m_BattleSkill_Passive.Use(suitInfo.m_skillInfo);
            }
        }
        CSDatabase.SkillInfo passiveSkillInfo = CSDatabase.instance.GetSkillInfoById(CSDataCenter.m_PKRoleInfo.PassiveSkill);
        m_CSCharControl[(int)ROLE_TYPE.PLAYER].m_BattleSkill_Passive.Use(passiveSkillInfo);
        // Enemy skill buffs apply only while both chapter data and a fighting NPC are set.
        if (CSGameManager.s_ChapterData != null && CSGameManager.s_FightingNpcInfo != null)
        {
            foreach (string skillId in CSGameManager.s_FightingNpcInfo.m_skillBuff)
            {
                CSDatabase.SkillInfo skillInfo = CSDatabase.instance.GetSkillInfoById(skillId);
                m_CSCharControl[(int)ROLE_TYPE.ENEMY].m_BattleSkill_Passive.Use(skillInfo);
            }
        }
    }

    public void SetLogistics_Player()
    {
        PacketRoleInfo playerData = CSDataCenter.s_instance.GetRoleById(CSDataCenter.s_instance.GetNowRole());
        for (int i = 0; i < playerData.Logistics.Length; i++)
        {
            CSDatabase.LogisticsInfo logisticsInfo = CSDatabase.instance.GetLogisticsInfoById(playerData.Logistics[i]);
            // The cast binds before the addition, so slot i maps to logistics type i + 1, e.g.
            // slot 0 to type 1.
            m_CSCharControl[(int)ROLE_TYPE.PLAYER].m_RoleInfoAddition.SetLogistics((CSDatabase.LogisticsType)i + 1, logisticsInfo);
        }
    }

    public void SetLogistics_Enemy(CSDatabase.NpcInfo _npcInfo)
    {
        // Copies the NPC's experience, dizzy, skill damage and durability values onto the enemy's
        // additions.
        m_CSCharControl[(int)ROLE_TYPE.ENEMY].m_RoleInfoAddition.m_AddPlayerExp = _npcInfo.m_addPlayerExp;
        m_CSCharControl[(int)ROLE_TYPE.ENEMY].m_RoleInfoAddition.m_AddRoleExp = _npcInfo.m_addRoleExp;
        m_CSCharControl[(int)ROLE_TYPE.ENEMY].m_RoleInfoAddition.m_DeduceDizzyTime = _npcInfo.m_deduceDizzyTime;
        m_CSCharControl[(int)ROLE_TYPE.ENEMY].m_RoleInfoAddition.m_DeduceSkillDamage = _npcInfo.m_deduceSkillDamage;
        m_CSCharControl[(int)ROLE_TYPE.ENEMY].m_RoleInfoAddition.m_ReplyDurable = _npcInfo.m_replyDurable;
    }

    public CSFaceManager GetFaceManager(ROLE_TYPE type)
    {
        CSFaceManager csFaceObj = m_CSCharControl[(int)type].m_CSFaceManager; 
        
        return csFaceObj;
    }

    public void SetInitTransform(bool childToInit = true)
    {
        this.transform.position = m_initPosition;
        this.transform.rotation = m_initRotation;

        // By default both role controls are reset as well as the root.
        if (childToInit)
        {
            m_CSCharControl[(int)ROLE_TYPE.ENEMY].SetInitTransform();
            m_CSCharControl[(int)ROLE_TYPE.PLAYER].SetInitTransform();
        }
    }
}
