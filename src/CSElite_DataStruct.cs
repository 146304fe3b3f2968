using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One equipment slot of an opponent; when the slot is empty, ParseEquip leaves the id null and the
/// level and quality at 0.
/// </summary>
public class CSElite_PlayerEquip
{
	public string m_ID;
	public int m_Lv;
	public int m_Quality;
	public List<string> m_Slot;
	public Dictionary<string, float> m_Prop;
	public CSPropertyValue m_PropertyValue;
	/// <summary>
	/// ParseEquip overwrites both buff fields with the response values whenever the slot holds
	/// data, so these defaults survive only for empty slots.
	/// </summary>
	public CSPropertyValue m_BuffProperty = new CSPropertyValue();
	public List<string> m_BuffSlot = new List<string>();
}

/// <summary>
/// One logistics item of an opponent, filled by ParseLogistic.
/// </summary>
public class CSElite_PlayerLogistic
{
	public string m_ID;
	public int m_Lv;
	public int m_Quality;
	/// <summary>
	/// Effect value from CSDatabase.CalculateLogisticsValue; it stays 0 unless both the logistics
	/// entry and its fragment entry are found.
	/// </summary>
	public float m_Value;
	public List<string> m_Slot;
	public Dictionary<string, float> m_Prop;
	public CSPropertyValue m_BuffProperty = new CSPropertyValue();
	public List<string> m_BuffSlot = new List<string>();
}

public class CSElite_PlayerData
{
	public string m_ServerID;
	public int m_Index;
	public string m_RoleUID;
	public int m_RoleRank;
	public int m_PlayerLv;
	public string m_RoleID;
	public string m_RoleName;
	/// <summary>
	/// Set from the response flag: 0 gives false, any other value gives true.
	/// </summary>
	public bool m_IsNPC; // false: 其他玩家; true: NPC
	public int m_Hp;
	public int m_Rage;
	/// <summary>
	/// The raw response, kept by ParseOpponentData alongside the parsed fields.
	/// </summary>
	public CSRespondData.EliteOpponent m_OpponentData;

	/// <summary>
	/// ParseOpponentData adds six entries in the order hair, bikini, gloves, waist, shoes,
	/// accessory, and ParseNpcData reads indices 0 to 5.
	/// </summary>
	public List<CSElite_PlayerEquip> m_Equip = new List<CSElite_PlayerEquip>();
	/// <summary>
	/// ParseOpponentData adds five entries in the order protection staff, trainer, cheerleading,
	/// mouthguard, folding stool, and ParseNpcData reads them by index.
	/// </summary>
	public List<CSElite_PlayerLogistic> m_Logistic = new List<CSElite_PlayerLogistic>();
	public CSDatabase.NpcInfo.Skill[] m_Skill = new CSDatabase.NpcInfo.Skill[2];
	/// <summary>
	/// Holds the passive skill id first, followed by any suit skill ids for non-NPC opponents.
	/// </summary>
	public List<string> m_SkillBuff = new List<string>();
	/// <summary>
	/// For non-NPC opponents, ParseOpponentData replaces this instance with the result of
	/// CSDataCenter.GetRolePropertyValue.
	/// </summary>
	public CSPropertyValue m_PropertyValue = new CSPropertyValue();
}

public class CSElite_NPC
{
	/// <summary>
	/// The role must exist in the database, because its default hair id fills the first equipment
	/// entry; roleId is written to both "rid" and "flag".
	/// </summary>
	public static Hashtable NewOpponent(string roleId)
	{
		Hashtable re = new Hashtable();
		re.Add("sid", "1");
		re.Add("rid", roleId);
		re.Add("auid", "1");
		// Unity's integer Random.Range excludes its upper bound, so the level is 30 to 49.
		re.Add("lv", Random.Range(30, 50));
		re.Add("flag", roleId);
		// The display name comes from a random role, not from the role given by roleId.
		re.Add("name", CSDatabase.instance.GetRandomRole().m_name);
		Hashtable prop = new Hashtable();
		prop.Add("1", 1);
		prop.Add("2", 1);
		prop.Add("3", 1);
		prop.Add("4", 1);
		prop.Add("5", 1);
		prop.Add("6", 1);
		re.Add("prop", prop);

		CSDatabase.RoleInfo roleInfo = CSDatabase.instance.GetRoleInfoById(roleId);
		// Six equipment entries; the fourth and sixth get an empty id.
		ArrayList equipList = new ArrayList();
		equipList.Add(NewEquip(roleInfo.m_defaultHair));
		equipList.Add(NewEquip("0102007"));
		equipList.Add(NewEquip("0103007"));
		equipList.Add(NewEquip(string.Empty));
		equipList.Add(NewEquip("0105007"));
		equipList.Add(NewEquip(string.Empty));
		re.Add("equip", equipList);
		ArrayList skillList = new ArrayList();
		skillList.Add(NewSkill("0301001"));
		skillList.Add(NewSkill("0301002"));
		re.Add("skill", skillList);

		re.Add("hp", 100);
		re.Add("anger", 0);
		
		return re;
	}
	/// <summary>
	/// With the exclusive upper bound, level and quality are each 1 or 2; the slot list holds six
	/// empty strings and the prop table holds five zero values.
	/// </summary>
	private static Hashtable NewEquip(string id)
	{
		Hashtable re = new Hashtable();
		re.Add("id", id);
		re.Add("lv", Random.Range(1, 3));
		re.Add("quality", Random.Range(1, 3));
		{
			ArrayList arr = new ArrayList();
			for(int i=0; i<6; ++i)
				arr.Add(string.Empty);
			re.Add("slot", arr);
		}
		{
			Hashtable prop = new Hashtable();
			prop.Add("1", 0);
			prop.Add("2", 0);
			prop.Add("3", 0);
			prop.Add("4", 0);
			prop.Add("5", 0);
			re.Add("prop", prop);
		}
		return re;
	}
	/// <summary>
	/// Four strengthen values, matching the indices 0 to 3 that ParseSkill reads.
	/// </summary>
	private static Hashtable NewSkill(string id)
	{
		Hashtable re = new Hashtable();
		re.Add("id", id);
		ArrayList arr = new ArrayList();
		arr.Add(0);
		arr.Add(0);
		arr.Add(0);
		arr.Add(0);
		re.Add("strengthen_prop", arr);
		return re;
	}

	/// <summary>
	/// Every equipment and logistics slot gets an entry even when the response slot is null, so the
	/// list lengths stay fixed for ParseNpcData. Both skills must be non-null, since ParseSkill
	/// reads their fields directly.
	/// </summary>
	public static CSElite_PlayerData ParseOpponentData(CSRespondData.EliteOpponent _Data)
	{
		CSElite_PlayerData PlayerData = new CSElite_PlayerData();
		
		PlayerData.m_ServerID = _Data.sid;
		PlayerData.m_RoleUID = _Data.auid;
		PlayerData.m_PlayerLv = _Data.lv;
		PlayerData.m_RoleID = _Data.rid.ToString();
		PlayerData.m_RoleName = _Data.name;
		if(_Data.flag == 0)
		{
			PlayerData.m_IsNPC = false;
		}
		else
		{
			PlayerData.m_IsNPC = true;
		}
		PlayerData.m_Equip.Add(ParseEquip(_Data.equipHair));
		PlayerData.m_Equip.Add(ParseEquip(_Data.equipBikini));
		PlayerData.m_Equip.Add(ParseEquip(_Data.equipGloves));
		PlayerData.m_Equip.Add(ParseEquip(_Data.equipWaist));
		PlayerData.m_Equip.Add(ParseEquip(_Data.equipShoes));
		PlayerData.m_Equip.Add(ParseEquip(_Data.equipAccessory));
		PlayerData.m_Skill[0] = ParseSkill(_Data.skill1);
		PlayerData.m_Skill[1] = ParseSkill(_Data.skill2);
		PlayerData.m_SkillBuff.Add(_Data.passive_skill);
		// This role lookup is used only in the NPC branch below, for base defences.
		CSDatabase.RoleInfo roleInfo = CSDatabase.instance.GetRoleInfoById(PlayerData.m_RoleID);
		// Attribute keys "1" to "5" map to Jab, Hook, Upper, Spirit and Vigor.
		PlayerData.m_PropertyValue.Jab = _Data.attribute["1"];
		PlayerData.m_PropertyValue.Hook = _Data.attribute["2"];
		PlayerData.m_PropertyValue.Upper = _Data.attribute["3"];
		PlayerData.m_PropertyValue.Spirit = _Data.attribute["4"];
		PlayerData.m_PropertyValue.Vigor = _Data.attribute["5"];
		PlayerData.m_Hp = _Data.hp;
		PlayerData.m_Rage = _Data.anger;
		PlayerData.m_Logistic.Add(ParseLogistic(_Data.logisticProtectionStaff));
		PlayerData.m_Logistic.Add(ParseLogistic(_Data.logisticTrainer));
		PlayerData.m_Logistic.Add(ParseLogistic(_Data.logisticCheerleading));
		PlayerData.m_Logistic.Add(ParseLogistic(_Data.logisticMouthguard));
		PlayerData.m_Logistic.Add(ParseLogistic(_Data.logisticFoldingStool));
		// Non-NPC path: the role value is derived from the sent attributes, then the sum of every
		// raw equip entry's property value is added, then suit skills are appended.
		if(!PlayerData.m_IsNPC)
		{
			PlayerData.m_PropertyValue = CSDataCenter.GetRolePropertyValue(PlayerData.m_RoleID.ToString(), PlayerData.m_PropertyValue);
			// Equipment values are summed into one total first, and that total is added to the
			// role value once.
			CSPropertyValue propEquipment = new CSPropertyValue();
			foreach(Hashtable pv in _Data.equip)
			{
				CSPropertyValue propEquip = CSDataCenter.GetEquipmentPropertyValue(pv);
				propEquipment.Add(propEquip);
			}
			PlayerData.m_PropertyValue.Add(propEquipment);

			// Ids follow the same slot order as m_Equip. A missing slot becomes an empty string,
			// so the suit lookup always gets six positions.
			string[] equips = new string[6];
			if(_Data.equipHair != null) equips[0] = _Data.equipHair.id; else equips[0] = string.Empty;
			if(_Data.equipBikini != null) equips[1] = _Data.equipBikini.id; else equips[1] = string.Empty;
			if(_Data.equipGloves != null) equips[2] = _Data.equipGloves.id; else equips[2] = string.Empty;
			if(_Data.equipWaist != null) equips[3] = _Data.equipWaist.id; else equips[3] = string.Empty;
			if(_Data.equipShoes != null) equips[4] = _Data.equipShoes.id; else equips[4] = string.Empty;
			if(_Data.equipAccessory != null) equips[5] = _Data.equipAccessory.id; else equips[5] = string.Empty;
			CSDatabase.SuitSkill suitSkill = CSDatabase.instance.GetSuitSkillByEquip(equips);
			if(suitSkill != null)
			{
				// Each suit entry that carries a skill contributes its skill id as an extra buff.
				foreach(CSDatabase.SuitInfo info in suitSkill.Values)
				{
					if(info.m_skillInfo != null)
						PlayerData.m_SkillBuff.Add(info.m_skillInfo.m_id);
				}
			}
		}
		else
		{
			// NPC path: offensive attributes stay as sent, and the three defences come from the
			// role's base values.
			PlayerData.m_PropertyValue.Defense_Jab = roleInfo.m_baseDefenseJab;
			PlayerData.m_PropertyValue.Defense_Hook = roleInfo.m_baseDefenseHook;
			PlayerData.m_PropertyValue.Defense_Upper = roleInfo.m_baseDefenseUpper;
		}
		PlayerData.m_OpponentData = _Data;

		return PlayerData;
	}
	/// <summary>
	/// Needs at least six m_Equip and five m_Logistic entries and two skills, as produced by
	/// ParseOpponentData; the role id must resolve in the database.
	/// </summary>
	public static CSDatabase.NpcInfo ParseNpcData(CSElite_PlayerData Data)
	{
		CSDatabase.NpcInfo Npc = new CSDatabase.NpcInfo();
		Npc.m_name = Data.m_RoleName;
		Npc.m_jab = Data.m_PropertyValue.Jab;
		Npc.m_hook = Data.m_PropertyValue.Hook;
		Npc.m_uppercut = Data.m_PropertyValue.Upper;
		Npc.m_spirit = Data.m_PropertyValue.Spirit;
		Npc.m_vigor = Data.m_PropertyValue.Vigor;
		Npc.m_jabDefense = Data.m_PropertyValue.Defense_Jab;
		Npc.m_hookDefense = Data.m_PropertyValue.Defense_Hook;
		Npc.m_uppercutDefense = Data.m_PropertyValue.Defense_Upper;
		Npc.m_critLv = Data.m_PropertyValue.CritLV;
		Npc.m_bloodReply = Data.m_PropertyValue.BloodReply;
		Npc.m_cirtDamage = Data.m_PropertyValue.CritDamage;
		Npc.m_bloodAddition = Data.m_PropertyValue.BloodAddition;
		// All three punch speeds are fixed at 1.1 regardless of the opponent data.
		Npc.m_jabSpeed = 1.1f;
        Npc.m_hookSpeed = 1.1f;
        Npc.m_uppercutSpeed = 1.1f;
		CSDatabase.RoleInfo roleInfo = CSDatabase.instance.GetRoleInfoById(Data.m_RoleID);
		Npc.m_faceId = roleInfo.m_defaultFace;
		Npc.m_skinId = roleInfo.m_defaultSkin;
		Npc.m_breastId = roleInfo.m_defaultBreast;
		Npc.m_sound = roleInfo.m_sound;
        // An empty equipment slot contributes a null id here.
        Npc.m_equipIn = new string[6]{Data.m_Equip[0].m_ID, Data.m_Equip[1].m_ID, Data.m_Equip[2].m_ID, Data.m_Equip[3].m_ID, Data.m_Equip[4].m_ID, Data.m_Equip[5].m_ID};
		Npc.EliteHP = Data.m_Hp;
		Npc.EliteRage = Data.m_Rage;
		for(int Index = 0;Index < 2;++Index)
		{
			Npc.m_Skill[Index] = Data.m_Skill[Index];
		}
		// The list reference is shared, not copied, so later changes to either object's buff list
		// show in both.
		Npc.m_skillBuff = Data.m_SkillBuff;
		Npc.m_logistic[0] = Data.m_Logistic[0].m_ID;
		Npc.m_logistic[1] = Data.m_Logistic[1].m_ID;
		Npc.m_logistic[2] = Data.m_Logistic[2].m_ID;
		Npc.m_logistic[3] = Data.m_Logistic[3].m_ID;
		Npc.m_logistic[4] = Data.m_Logistic[4].m_ID;
        // Effect values are taken by list index: 1 trainer, 2 cheerleading, 0 protection staff, 3
        // mouthguard, 4 folding stool.
        Npc.m_addPlayerExp = Data.m_Logistic[1].m_Value; //陪练
        Npc.m_addRoleExp = Data.m_Logistic[2].m_Value; //啦啦队
        Npc.m_deduceDizzyTime = Data.m_Logistic[0].m_Value; //护具
        Npc.m_deduceSkillDamage = Data.m_Logistic[3].m_Value; //护齿
        Npc.m_replyDurable = Data.m_Logistic[4].m_Value;  //凳子

        return Npc;
	}

	/// <summary>
	/// A null input yields an empty entry. Otherwise the response values are copied and then capped
	/// by the database, for example quality 7 with a maximum of 5 becomes 5.
	/// </summary>
	private static CSElite_PlayerEquip ParseEquip(CSRespondData.EliteEquip EquipData)
	{
		CSElite_PlayerEquip EquipObj = new CSElite_PlayerEquip();
		if(EquipData != null)
		{
			EquipObj.m_ID = EquipData.id;
			EquipObj.m_Quality = EquipData.quality;
			EquipObj.m_Lv = EquipData.lv;
			EquipObj.m_Slot = EquipData.slot;
			EquipObj.m_Prop = EquipData.prop;
			EquipObj.m_BuffProperty = EquipData.buffProperty;
			EquipObj.m_BuffSlot = EquipData.buffSlot;

			// 判断品质和等级上限
			CSDatabase.InventoryInfo info = CSDatabase.instance.GetInventoryInfoById(EquipData.id);
			// If the item id is not in the database, quality and level stay as sent.
			if(info != null)
			{
				if(EquipObj.m_Quality > info.m_QualityMax)
				   EquipObj.m_Quality = info.m_QualityMax;
				// The level cap is the star maximum of the fragment the item is combined from.
				CSDatabase.FragmentInfo fragment = CSDatabase.instance.GetFragmentInfoById(info.m_CombineFrom);
				if(fragment != null && EquipObj.m_Lv > fragment.m_starMaxLv)
					EquipObj.m_Lv = fragment.m_starMaxLv;
			}
		}
		return EquipObj;
	}
	/// <summary>
	/// Copies the response like ParseEquip, caps the level by the fragment's star maximum, and
	/// computes m_Value. The value is computed only when both database lookups succeed.
	/// </summary>
	private static CSElite_PlayerLogistic ParseLogistic(CSRespondData.EliteLogistic LogisticData)
	{
		CSElite_PlayerLogistic LogisticObj = new CSElite_PlayerLogistic();
		if(LogisticData != null)
		{
			LogisticObj.m_ID = LogisticData.id;
			LogisticObj.m_Quality = LogisticData.quality;
			LogisticObj.m_Lv = LogisticData.lv;
			LogisticObj.m_Slot = LogisticData.slot;
			LogisticObj.m_Prop = LogisticData.prop;
			LogisticObj.m_BuffProperty = LogisticData.buffProperty;
			LogisticObj.m_BuffSlot = LogisticData.buffSlot;

			CSDatabase.LogisticsInfo info = CSDatabase.instance.GetLogisticsInfoById(LogisticData.id);
			if(info != null)
			{
				CSDatabase.FragmentInfo fragment = CSDatabase.instance.GetFragmentInfoById(info.m_CombineFrom);
				if(fragment != null)
				{
					if(LogisticObj.m_Lv > fragment.m_starMaxLv)
						LogisticObj.m_Lv = fragment.m_starMaxLv;
					// The calculation gets the entry's Copy() result with the parsed id, quality,
					// capped level, slots and props written over it.
					CSDatabase.LogisticsInfo calc = info.Copy();
					calc.m_id = LogisticObj.m_ID;
					calc.Quality = LogisticObj.m_Quality;
					calc.m_lv = LogisticObj.m_Lv;
					calc.Slot = LogisticObj.m_Slot;
					calc.m_prop = LogisticObj.m_Prop;
					LogisticObj.m_Value = CSDatabase.instance.CalculateLogisticsValue(calc);
				}
			}
		}
		return LogisticObj;
	}
	/// <summary>
	/// Requires non-null data with at least four strengthen values. An unknown skill id leaves
	/// every level at 0 and sets only the id.
	/// </summary>
	private static CSDatabase.NpcInfo.Skill ParseSkill(CSRespondData.EliteSkill SkillData)
	{
		CSDatabase.NpcInfo.Skill SkillObj = new CSDatabase.NpcInfo.Skill();
		SkillObj.m_Id = SkillData.id;
		CSDatabase.SkillInfo info = CSDatabase.instance.GetSkillInfoById(SkillObj.m_Id);
		if(info != null)
		{
			// Foul skills read [blood, time, damage, success] with rage 0; other skills read
			// [blood, rage, time, success] with damage 0.
			if(info.m_SkillType == CSDatabase.SkillType.Foul)
			{
				SkillObj.m_LvBlood = SkillData.strengthen_prop[0];
				SkillObj.m_LvRage = 0;
				SkillObj.m_LvTime = SkillData.strengthen_prop[1];
				SkillObj.m_LvDamage = SkillData.strengthen_prop[2];
				SkillObj.m_LvSuccess = SkillData.strengthen_prop[3];
			}
			else
			{
				SkillObj.m_LvBlood = SkillData.strengthen_prop[0];
				SkillObj.m_LvRage = SkillData.strengthen_prop[1];
				SkillObj.m_LvTime = SkillData.strengthen_prop[2];
				SkillObj.m_LvDamage = 0;
				SkillObj.m_LvSuccess = SkillData.strengthen_prop[3];
			}
		}
		return SkillObj;
	}
}
