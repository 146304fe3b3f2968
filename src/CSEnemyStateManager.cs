/*
 * Builds the enemy fighter's stats from the current NPC record and a difficulty factor. Awake
 * registers the single instance, and Start marks the role as ENEMY and points it at the player's
 * manager. init passes that opponent to the AI, so it must run after Start. init scales attack,
 * health and dizziness by the factor and sets up skills, speeds and crit values. It then calls the
 * base init, and last derives a damage bonus from how many of the NPC's weaknesses the player's
 * loadout hits.
 */
using UnityEngine;

public class CSEnemyStateManager : CSRoleStateManager {
	protected static CSEnemyStateManager instance;
	public	static CSEnemyStateManager s_instance{
		// Logs when no instance has registered yet but still returns null, so callers must check
		// the result.
		get{
			if (instance == null)
			{				
				Debug.Log ("You must add this script to a gameobject!!!");		
			}
			return instance;
		}
	}
	
	protected override void Awake()
	{
		base.Awake ();
		// Each Awake overwrites this, so with several enemy managers in a scene the last one
		// awakened is the one returned.
		instance = this;
	}
	
	protected override void Start()
	{
		base.Start ();
		m_RoleType 			= ROLE_TYPE.ENEMY;
		m_OpponentRole 		= CSPlayerStateManager.s_instance;
	}
	
	public override void init(){
		m_AICommand.Init( this, m_OpponentRole);
		CSDatabase.NpcInfo 	NpcInfo 		= CSGameManager.s_FightingNpcInfo;
		CSDatabase.ChapterInfo npcData = CSGameManager.s_ChapterData;
		// Every mode starts from 2, but only the campaign branch keeps it and adds to it; the mode
		// branches replace it.
		npcData.m_NPCDifficult = 2f;
		
		// Mode keys are checked in order PVP, DUAL, ASSASSIN, and the first one present wins.
		// GetFloat returns 0 for a missing key, so a mode key without its difficulty value gives a
		// factor of 0 and zero attack.
		if( PlayerPrefs.HasKey("PVP")){
			npcData.m_NPCDifficult = PlayerPrefs.GetFloat("pvpdifficult");
		}else if (PlayerPrefs.HasKey("DUAL")){
			npcData.m_NPCDifficult = PlayerPrefs.GetFloat("dualdifficult");
		}else if (PlayerPrefs.HasKey("ASSASSIN")){
			npcData.m_NPCDifficult = PlayerPrefs.GetFloat("assassindifficult");
		}else{
			// Campaign: 2 plus both settings, e.g. difficult 1 and superboss 0.5 give a factor of
			// 3.5.
			npcData.m_NPCDifficult += PlayerPrefs.GetFloat("difficult") + PlayerPrefs.GetFloat("superboss");
		}
		
		Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>"+npcData.m_NPCDifficult+"    PVP"+ PlayerPrefs.HasKey("PVP")+" PVPDifficult"+PlayerPrefs.GetFloat("pvpdifficult") );
		Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>"+npcData.m_NPCDifficult+"    ASSASSIN"+ PlayerPrefs.HasKey("ASSASSIN")+" ASSASSINDifficult"+PlayerPrefs.GetFloat("assassindifficult") );	
		Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>"+npcData.m_NPCDifficult+"    DUAL"+ PlayerPrefs.HasKey("DUAL")+" DUALDifficult"+PlayerPrefs.GetFloat("dualdifficult") );
		
		m_RoleData.m_ATK_Jab 					= NpcInfo.m_jab*npcData.m_NPCDifficult;
		m_RoleData.m_ATK_Hook 					= NpcInfo.m_hook*npcData.m_NPCDifficult;
		m_RoleData.m_ATK_Uppercut 				= NpcInfo.m_uppercut*npcData.m_NPCDifficult;		
		// Example: vigor 10 at factor 2 gives (2+1)*50+350 = 500, before the blood addition below;
		// at factor 0 health is still 400.
		m_RoleData.m_BloodLimit 				= (NpcInfo.m_vigor * npcData.m_NPCDifficult* 0.1f + 1)*50 + 350;
		// Example: spirit 100 at factor 2 gives 100*2*0.3+50 = 110.
		m_RoleData.m_DizzyLimit 				= NpcInfo.m_spirit * npcData.m_NPCDifficult* 0.3f + 50;
		m_RoleData.Defense_Jab					= NpcInfo.m_jabDefense;
		m_RoleData.Defense_Hook					= NpcInfo.m_hookDefense;
		m_RoleData.Defense_Uppercut				= NpcInfo.m_uppercutDefense;
		// debug						
		Debug.Log("xxxxxxxxxxxxxxxxxxxm_NPCDifficult"+npcData.m_NPCDifficult);

		// k walks m_SkillData in step with the NPC's skill list, so the role data needs at least
		// as many skill slots as the NPC has skills.
		int k = 0;
		foreach( CSDatabase.NpcInfo.Skill SkillItem in NpcInfo.m_Skill){
			// The NPC's levels for this skill are stored under the role type before the slot gets
			// its ID and is initialised.
			CSDatabase.instance.SetSkillLv(SkillItem.m_Id,m_RoleType,SkillItem.m_LvTime, SkillItem.m_LvRage, SkillItem.m_LvDamage, SkillItem.m_LvBlood, SkillItem.m_LvSuccess);
			CSSkillData SkillData 			= m_RoleData.m_SkillData[k];
			SkillData.m_RoleType			= ROLE_TYPE.ENEMY;
			SkillData.m_SkillID				= SkillItem.m_Id;
			SkillData.Init();
			k++;
		}
		
		m_RoleData.m_Speed_Jab 					= NpcInfo.m_jabSpeed;
		m_RoleData.m_Speed_Hook 				= NpcInfo.m_hookSpeed;
		m_RoleData.m_Speed_Uppercut 			= NpcInfo.m_uppercutSpeed;
		// In auto fight the player's attack speeds are overwritten with the NPC's, so both sides
		// use the same speeds.
		if(CSGameManager.s_InAutoFight){
			m_OpponentRole.m_RoleData.m_Speed_Jab 	= m_RoleData.m_Speed_Jab;
			m_OpponentRole.m_RoleData.m_Speed_Hook 	= m_RoleData.m_Speed_Hook;
			m_OpponentRole.m_RoleData.m_Speed_Uppercut= m_RoleData.m_Speed_Uppercut;
        }

		m_RoleData.m_CritLv 					= NpcInfo.m_critLv;
		m_RoleData.m_BloodReply 				= NpcInfo.m_bloodReply;
		m_RoleData.m_CritDamage 				= NpcInfo.m_cirtDamage;
		m_RoleData.m_BloodAddition 				= NpcInfo.m_bloodAddition;
		
		// Added after the formula, so this addition is not scaled by difficulty.
		m_RoleData.m_BloodLimit 				+= m_RoleData.m_BloodAddition;

		// Runs once all stats above are set, and before the weakness bonus is computed.
		base.init ();

		// Counts weakness hits: each equipped item matching a weakness equip entry, a matching
		// role ID, and each Nirvana skill in use matching a weakness skill. Duplicate weakness
		// entries count again.
		int equip = 0;
		for( int i=0; i<CSGameManager.s_FightingNpcInfo.m_weaknessEquip.Count; i++)
		{
			for( int j=0; j<CSDataCenter.m_PKRoleInfo.EquipIn.Length; j++)
			{
				if(!string.IsNullOrEmpty(CSDataCenter.m_PKRoleInfo.EquipIn[j]) && CSDataCenter.m_PKRoleInfo.EquipIn[j]==CSGameManager.s_FightingNpcInfo.m_weaknessEquip[i])
				{
					equip++;
				}
			}
		}
		for( int i=0; i<CSGameManager.s_FightingNpcInfo.m_weaknessRole.Count; i++)
		{
			if(CSDataCenter.m_PKRoleInfo.RoleID == CSGameManager.s_FightingNpcInfo.m_weaknessRole[i])
			{
				equip++;
			}
		}
		for( int i=0; i<CSGameManager.s_FightingNpcInfo.m_weaknessSkill.Count; i++)
		{
			for( int j=0; j<CSDataCenter.m_PKRoleInfo.Nirvana_Use.Length; j++)
			{
				if(!string.IsNullOrEmpty(CSDataCenter.m_PKRoleInfo.Nirvana_Use[j]) && CSDataCenter.m_PKRoleInfo.Nirvana_Use[j]==CSGameManager.s_FightingNpcInfo.m_weaknessSkill[i])
				{
					equip++;
				}
			}
		}
		// Percent per hit: addition 20 with 2 hits gives 20*2*0.01 = 0.4; no hits gives 0.
		m_RoleData.m_WeaknessDamageAddition = CSGameManager.s_FightingNpcInfo.m_weaknessAddition * equip * 0.01f;
	}
	
	public override CSAttackResult OnDamage(CSDamageValue DamageValue){
		return base.OnDamage(DamageValue);
	}
	
	
}
