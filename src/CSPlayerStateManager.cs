/*
 * Player-side fight state manager. Awake publishes the instance through a static accessor, and
 * Start marks the role as player and links the enemy manager as opponent. init resets rotation,
 * fills role data from self properties combined with equipment properties plus the two chosen
 * skills, and ends with the base init. init passes m_OpponentRole to the AI command, so it must
 * run after Start.
 */
using UnityEngine;

public class CSPlayerStateManager : CSRoleStateManager
{
	protected static CSPlayerStateManager instance;

	protected override void Awake()
	{
		base.Awake();
		instance = this;
	}

	/// <summary>
	/// Logs and returns null if no Awake has run yet.
	/// </summary>
	public static CSPlayerStateManager s_instance
	{
		get
		{
			if(instance == null)
				Debug.Log("You must add this script to a gameobject!!!");
			return instance;
		}
	}

	protected override void Start()
	{
		base.Start();
		m_RoleType = ROLE_TYPE.PLAYER;
		m_OpponentRole = CSEnemyStateManager.s_instance;
	}

	public override void init()
	{

		transform.localRotation = Quaternion.identity; //default rot	
		m_AICommand.Init(this, m_OpponentRole);
		//-------------------------
		CSPropertyValue _selfProp = CSDataCenter.GetRoleSelfPropertyValue();
		CSPropertyValue _equipProp = CSDataCenter.GetRoleEquipPropertyValue();

		_selfProp.Add(_equipProp);
		
		m_RoleData.m_ATK_Jab = _selfProp.Jab ;
		m_RoleData.m_ATK_Hook = _selfProp.Hook;
		m_RoleData.m_ATK_Uppercut = _selfProp.Upper;
		// Example: Vigor 20 gives (1 + 1) * 50 + 350 = 450 blood. Spirit 100 gives a dizzy limit
		// of 30 + 50 = 80.
		m_RoleData.m_BloodLimit = ((_selfProp.Vigor * 0.05f) + 1.0f) * 50.0f + 350.0f;
		m_RoleData.Defense_Jab = _selfProp.Defense_Jab;
		m_RoleData.Defense_Hook = _selfProp.Defense_Hook;
		m_RoleData.Defense_Uppercut = _selfProp.Defense_Upper;
		m_RoleData.m_DizzyLimit = _selfProp.Spirit * 0.3f +50.0f;
		CSSkillData _temp = m_RoleData.m_SkillData[0];
		_temp.m_RoleType = ROLE_TYPE.PLAYER;
		_temp.m_SkillID = CSDataCenter.m_PKRoleInfo.Nirvana_Use[0];
		_temp.Init();

		_temp = m_RoleData.m_SkillData[1];
		_temp.m_RoleType = ROLE_TYPE.PLAYER;
		_temp.m_SkillID = CSDataCenter.m_PKRoleInfo.Nirvana_Use[1];
		_temp.Init();

		m_RoleData.m_Speed_Jab = 1.0f;
		m_RoleData.m_Speed_Hook = 1.0f;
		m_RoleData.m_Speed_Uppercut = 1.0f;

		m_RoleData.m_CritLv = _selfProp.CritLV;
		m_RoleData.m_BloodReply = _selfProp.BloodReply;
		m_RoleData.m_CritDamage = _selfProp.CritDamage;
		m_RoleData.m_BloodAddition = _selfProp.BloodAddition;

		// The base init runs only after all the role data above is assigned.
		base.init();
	}



	public override CSAttackResult OnDamage(CSDamageValue DamageValue)
	{
		return base.OnDamage(DamageValue);
	}

}
