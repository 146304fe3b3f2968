/*
 * Holds the data for a PVP opponent and converts the server's opponent record first into this
 * internal form and then into the NPC info used for the fight. ParseOpponentData reads a
 * CSRespondData.PvpOpponent into a CSPVP_PlayerData through ParseEquip, ParseLogistic and
 * ParseSkill, which cap levels and quality at database limits. ParseNpcData then copies that
 * result into a CSDatabase.NpcInfo, reading equipment and logistics by fixed list index.
 * NewOpponent separately builds a positional ArrayList of random opponent values with stock
 * equipment and skill IDs.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class CSPVP_PlayerEquip
{
    public int m_Lv;
    public int m_Quality;
    public string m_ID;

    public CSPropertyValue m_PropertyValue;

    public List<string> m_Slot;

    public Dictionary<string, float> m_Prop;

    /// <summary>
    /// Starts as an empty value so an equip built without server data still has one; ParseEquip
    /// replaces it with the server's buffProperty when data is present.
    /// </summary>
    public CSPropertyValue m_BuffProperty = new CSPropertyValue();

    public List<string> m_BuffSlot = new List<string>();
};

/// <summary>
/// Same shape as the equipment class plus m_Value, which ParseLogistic computes through
/// CalculateLogisticsValue; it stays 0 when the catalog or fragment entry is missing.
/// </summary>
public class CSPVP_PlayerLogistic
{
    public int m_Lv;
    public int m_Quality;
    public string m_ID;

    public float m_Value;

    public List<string> m_Slot;

    public Dictionary<string, float> m_Prop;

    public CSPropertyValue m_BuffProperty = new CSPropertyValue();

    public List<string> m_BuffSlot = new List<string>();
}


public class CSPVP_PlayerData
{
    /// <summary>
    /// 索引
    /// </summary>
    public int m_Index;

    public string m_RoleUID;
    public int m_RoleRank;
    public int m_RoleLv;
    public string m_RoleID;
    public string m_RoleName;
    public int m_Win;
    public int m_Lose;

    /// <summary>
    /// 是否為NPC
    /// </summary>
    public bool m_IsNPC;

    /// <summary>
    /// ParseOpponentData adds six entries, one per equipment slot, and ParseNpcData reads indices 0
    /// to 5, so the order must not change.
    /// </summary>
    public List<CSPVP_PlayerEquip> m_Equip = new List<CSPVP_PlayerEquip>();

    public List<CSPVP_PlayerLogistic> m_Logistic = new List<CSPVP_PlayerLogistic>();

    public CSDatabase.NpcInfo.Skill[] m_Skill = new CSDatabase.NpcInfo.Skill[2];

    /// <summary>
    /// Starts with the passive skill, followed for non-NPC opponents by one ID per suit skill found
    /// for the worn equipment.
    /// </summary>
    public List<String> m_SkillBuff = new List<String>();

    public CSPropertyValue m_PropertyValue = new CSPropertyValue();

    public int m_Change;
    public long m_BattleTime;

    public CSRespondData.PvpOpponent m_PvpOpponentData;

    public string m_AIType;

    public CSPVP_PlayerData()
    {
    }
};

public class CSPVP_NPC
{
    public CSPVP_NPC()
    {

    }

    /// <summary>
    /// Builds a random opponent as a positional ArrayList read by index: rank, 1, two random
    /// values, rank again, a role name, a head ID, another random value, the attribute table, six
    /// equipment tables, three skill tables, five empty strings and a final ID. Random.Range with
    /// int arguments excludes the upper bound, so each 50-to-100 value lies in 50..99.
    /// </summary>
    public static ArrayList NewOpponent( int rank )
    {
        ArrayList npcData = new ArrayList();
        npcData.Add( rank );
        npcData.Add( 1 );
        npcData.Add( UnityEngine.Random.Range( 50 , 100 ) );
        npcData.Add( UnityEngine.Random.Range( 50 , 100 ) );
        npcData.Add( rank );
        //npc角色名稱
        npcData.Add( CSDatabase.instance.GetRandomRole().m_name );
        //npc頭像
        npcData.Add( ( 1100001 + UnityEngine.Random.Range( 0 , 6 ) ).ToString() );
        npcData.Add( UnityEngine.Random.Range( 50 , 100 ) );

        Hashtable heroAttribute = new Hashtable();
        heroAttribute.Add( "1" , 1 );
        heroAttribute.Add( "2" , 1 );
        heroAttribute.Add( "3" , 1 );
        heroAttribute.Add( "4" , 1 );
        heroAttribute.Add( "5" , 1 );
        heroAttribute.Add( "6" , 1 );

        npcData.Add( heroAttribute );
        // Equipment tables in slot order; the fourth and sixth are built with an empty ID.
        npcData.Add( NewEquip( "0101007" ) );
        npcData.Add( NewEquip( "0102007" ) );
        npcData.Add( NewEquip( "0103007" ) );
        npcData.Add( NewEquip( "" ) );
        npcData.Add( NewEquip( "0105007" ) );
        npcData.Add( NewEquip( "" ) );
        npcData.Add( NewSkill( "0301001" ) );
        npcData.Add( NewSkill( "0301002" ) );
        npcData.Add( NewSkill( "0301002" ) );
        npcData.Add( "" );
        npcData.Add( "" );
        npcData.Add( "" );
        npcData.Add( "" );
        npcData.Add( "" );
        npcData.Add( "0302001" );


        return npcData;
    }

    /// <summary>
    /// Level and quality are each 1 or 2, since the int Range(1, 3) excludes 3; the slot list holds
    /// six empty strings and the properties five zeros.
    /// </summary>
    private static Hashtable NewEquip( string id )
    {
        Hashtable equip = new Hashtable();
        equip.Add( "id" , id );
        equip.Add( "lv" , UnityEngine.Random.Range( 1 , 3 ) );
        equip.Add( "quality" , UnityEngine.Random.Range( 1 , 3 ) );
        ArrayList slot = new ArrayList();
        for ( int i = 0 ; i < 6 ; i++ )
        {
            slot.Add( "" );
        }
        equip.Add( "slot" , slot );

        Hashtable prop = new Hashtable();
        prop.Add( "1" , 0 );
        prop.Add( "2" , 0 );
        prop.Add( "3" , 0 );
        prop.Add( "4" , 0 );
        prop.Add( "5" , 0 );

        equip.Add( "prop" , prop );
             
        return equip;
    }

    private static Hashtable NewSkill( string id )
    {
        Hashtable skill = new Hashtable();
        skill.Add( "id" , id );

        ArrayList strengthen_prop = new ArrayList();
        strengthen_prop.Add( 0 );
        strengthen_prop.Add( 0 );
        strengthen_prop.Add( 0 );
        strengthen_prop.Add( 0 );
        skill.Add( "strengthen_prop" , strengthen_prop );

        return skill;
    }

    /// <summary>
    /// The attribute values set first are the base for both branches: players get their properties
    /// recomputed through CSDataCenter with their full equipment and gain suit skill buffs and an
    /// AI type, while NPCs keep the raw attributes and take only the three defense values from the
    /// role's base info.
    /// </summary>
    public static CSPVP_PlayerData ParseOpponentData( int Index , CSRespondData.PvpOpponent _Data )
    {
        CSPVP_PlayerData opponent = new CSPVP_PlayerData();

        //索引
        opponent.m_Index = Index;

        //玩家個資
        opponent.m_RoleUID = _Data.auid;
        opponent.m_RoleRank = _Data.rank;
        opponent.m_RoleLv = _Data.roleLv;
        opponent.m_RoleID = _Data.roleId.ToString();
        opponent.m_RoleName = _Data.playername;
        opponent.m_Win = _Data.win;
        opponent.m_Lose = _Data.lose;
        //是否為NPC
        if ( _Data.npc == 0 )
        {
            opponent.m_IsNPC = false;
        }
        else
        {
            opponent.m_IsNPC = true;
        }
        // ParseEquip returns an object even for a null slot, so these six calls always leave six
        // entries in hair, bikini, gloves, waist, shoes, accessory order.
        opponent.m_Equip.Add( ParseEquip( _Data.equipHair ) );
        opponent.m_Equip.Add( ParseEquip( _Data.equipBikini ) );
        opponent.m_Equip.Add( ParseEquip( _Data.equipGloves ) );
        opponent.m_Equip.Add( ParseEquip( _Data.equipWaist ) );
        opponent.m_Equip.Add( ParseEquip( _Data.equipShoes ) );
        opponent.m_Equip.Add( ParseEquip( _Data.equipAccessory ) );
        opponent.m_Skill[0] = ParseSkill( _Data.skill1 );
        opponent.m_Skill[1] = ParseSkill( _Data.skill2 );
        // The passive skill goes in first so suit skill IDs are appended after it.
        opponent.m_SkillBuff.Add( _Data.passive_skill );

        CSDatabase.RoleInfo roleInfo = CSDatabase.instance.GetRoleInfoById( opponent.m_RoleID );

        opponent.m_PropertyValue.Jab = _Data.attribute["1"]; 
        opponent.m_PropertyValue.Hook = _Data.attribute["2"];
        opponent.m_PropertyValue.Upper = _Data.attribute["3"];
        opponent.m_PropertyValue.Spirit = _Data.attribute["4"];
        opponent.m_PropertyValue.Vigor = _Data.attribute["5"];

        // Order that ParseNpcData's index mapping relies on: 0 protection staff, 1 trainer, 2
        // cheerleading, 3 mouthguard, 4 folding stool.
        opponent.m_Logistic.Add( ParseLogistic( _Data.logisticProtectionStaff ) );
        opponent.m_Logistic.Add( ParseLogistic( _Data.logisticTrainer ) );
        opponent.m_Logistic.Add( ParseLogistic( _Data.logisticCheerleading ) );
        opponent.m_Logistic.Add( ParseLogistic( _Data.logisticMouthguard ) );
        opponent.m_Logistic.Add( ParseLogistic( _Data.logisticFoldingStool ) );

        if ( !opponent.m_IsNPC )
        {
            // The attribute values just set are passed in, and the returned value replaces
            // m_PropertyValue before the equipment sum is added.
            opponent.m_PropertyValue = CSDataCenter.GetRolePropertyValue( _Data.roleId.ToString() , opponent.m_PropertyValue );

            CSPropertyValue equip = new CSPropertyValue();

            // Each raw table in _Data.equip becomes a property value summed into equip, which is
            // then added to the total once.
            foreach ( Hashtable equipHash in _Data.equip )
            {
                CSPropertyValue temp = CSDataCenter.GetEquipmentPropertyValue( equipHash );
                //計算裝備部份等級
                equip.Add( temp );
            }
            
            opponent.m_PropertyValue.Add( equip );

            //計算裝備套裝屬性
            string[] equipIn = new string[6];

            // The suit lookup uses the parsed IDs in slot order; a slot with no server data leaves
            // a null ID here.
            equipIn[0] = opponent.m_Equip[0].m_ID;
            equipIn[1] = opponent.m_Equip[1].m_ID;
            equipIn[2] = opponent.m_Equip[2].m_ID;
            equipIn[3] = opponent.m_Equip[3].m_ID;
            equipIn[4] = opponent.m_Equip[4].m_ID;
            equipIn[5] = opponent.m_Equip[5].m_ID;

            var suitSkill = CSDatabase.instance.GetSuitSkillByEquip( equipIn );

            if ( suitSkill != null )
            {
                foreach ( CSDatabase.SuitInfo suitinfo in suitSkill.Values )
                {
                    if ( suitinfo.m_skillInfo != null )
                    {
                        opponent.m_SkillBuff.Add( suitinfo.m_skillInfo.m_id );
                    }
                    
                }
            }

            opponent.m_AIType = _Data.ai_type;
        }
        else
        {
            // NPC defenses come from the role's base values; roleInfo is read only in this branch.
            opponent.m_PropertyValue.Defense_Jab = roleInfo.m_baseDefenseJab;
            opponent.m_PropertyValue.Defense_Hook = roleInfo.m_baseDefenseHook;
            opponent.m_PropertyValue.Defense_Upper = roleInfo.m_baseDefenseUpper;
        }

        opponent.m_PvpOpponentData = _Data;

        return opponent;
    }

    /// <summary>
    /// Attack speeds are fixed at 1.1, appearance and sound come from the role's database entry,
    /// and logistic values are mapped by index: [0] dizzy time reduction, [1] player exp, [2] role
    /// exp, [3] skill damage reduction, [4] durability reply. It expects the six equipment and five
    /// logistic entries ParseOpponentData creates, and npc.m_logistic must hold five slots.
    /// </summary>
    public static CSDatabase.NpcInfo ParseNpcData( CSPVP_PlayerData Data )
    {
        CSDatabase.NpcInfo npc = new CSDatabase.NpcInfo();
        npc.m_name = Data.m_RoleName;
        npc.m_lv = Data.m_RoleLv;
        
        npc.m_jab = Data.m_PropertyValue.Jab;
        npc.m_hook = Data.m_PropertyValue.Hook;
        npc.m_uppercut = Data.m_PropertyValue.Upper;

        npc.m_spirit = Data.m_PropertyValue.Spirit;
        npc.m_vigor = Data.m_PropertyValue.Vigor;


        npc.m_jabDefense = Data.m_PropertyValue.Defense_Jab;
        npc.m_hookDefense = Data.m_PropertyValue.Defense_Hook;
        npc.m_uppercutDefense = Data.m_PropertyValue.Defense_Upper;

        npc.m_critLv = Data.m_PropertyValue.CritLV;

        npc.m_bloodReply = Data.m_PropertyValue.BloodReply;
        npc.m_bloodAddition = Data.m_PropertyValue.BloodAddition;

        npc.m_cirtDamage = Data.m_PropertyValue.CritDamage;

        npc.m_jabSpeed = 1.1f;
        npc.m_hookSpeed = 1.1f;
        npc.m_uppercutSpeed = 1.1f;

        CSDatabase.RoleInfo roleInfo = CSDatabase.instance.GetRoleInfoById( Data.m_RoleID );

        npc.m_faceId = roleInfo.m_defaultFace;
        npc.m_skinId = roleInfo.m_defaultSkin;
        npc.m_breastId = roleInfo.m_defaultBreast;
        npc.m_sound = roleInfo.m_sound;
        
        npc.m_equipIn = new string[6];
        npc.m_equipIn[0] = Data.m_Equip[0].m_ID; //頭飾
        npc.m_equipIn[1] = Data.m_Equip[1].m_ID; //比基尼
		npc.m_equipIn[2] = Data.m_Equip[2].m_ID;  //護腕
        npc.m_equipIn[3] = Data.m_Equip[3].m_ID; //護腰
		npc.m_equipIn[4] = Data.m_Equip[4].m_ID;  //跑鞋
        npc.m_equipIn[5] = Data.m_Equip[5].m_ID; //飾品

        for ( int i = 0 ; i < 2 ; i ++ )
        {
            npc.m_Skill[i] = Data.m_Skill[i];
        }

        npc.AIType = Data.m_AIType;

        

        // Assigns the same list object, not a copy, so later changes to either buff list show in
        // both.
        npc.m_skillBuff = Data.m_SkillBuff;

        npc.m_logistic[0] = Data.m_Logistic[0].m_ID;
        npc.m_logistic[1] = Data.m_Logistic[1].m_ID;
        npc.m_logistic[2] = Data.m_Logistic[2].m_ID;
        npc.m_logistic[3] = Data.m_Logistic[3].m_ID;
        npc.m_logistic[4] = Data.m_Logistic[4].m_ID;

        npc.m_addPlayerExp = Data.m_Logistic[1].m_Value;
        npc.m_addRoleExp = Data.m_Logistic[2].m_Value;
        npc.m_deduceDizzyTime = Data.m_Logistic[0].m_Value;
        npc.m_deduceSkillDamage = Data.m_Logistic[3].m_Value;
        npc.m_replyDurable = Data.m_Logistic[4].m_Value;

        return npc;
    }



    /// <summary>
    /// A null record yields an empty object with a null ID and zero level and quality. Otherwise
    /// quality is capped at the item's m_QualityMax, e.g. quality 6 with a max of 5 becomes 5, and
    /// level is capped at the m_starMaxLv of the fragment the item combines from; with no catalog
    /// or fragment entry the server values are kept.
    /// </summary>
    private static CSPVP_PlayerEquip ParseEquip( CSRespondData.PvpEquip EquipData )
    {
        CSPVP_PlayerEquip equip = new CSPVP_PlayerEquip();

        if( EquipData != null )
        {
            equip.m_ID = EquipData.id;
            equip.m_Quality = EquipData.quality;
            equip.m_Lv = EquipData.lv;
            equip.m_Slot = EquipData.slot;
            equip.m_Prop = EquipData.prop;
            //裝備額外加成屬性
            equip.m_BuffProperty = EquipData.buffProperty;
            equip.m_BuffSlot = EquipData.buffSlot;

            CSDatabase.InventoryInfo tempInventory = CSDatabase.instance.GetInventoryInfoById( EquipData.id );

            if ( tempInventory != null )
            {
                if (equip.m_Quality > tempInventory.m_QualityMax)
                {
                    equip.m_Quality = tempInventory.m_QualityMax;
                }

                var FragmentInfo = CSDatabase.instance.GetFragmentInfoById( tempInventory.m_CombineFrom );

                if ( FragmentInfo != null )
                {
                    //防呆 如果本身等級大於能升級的最大等級
                    if ( equip.m_Lv > FragmentInfo.m_starMaxLv ) equip.m_Lv = FragmentInfo.m_starMaxLv;
                }
            }
        }
        

        return equip;
    }

    /// <summary>
    /// Same parse and level cap as ParseEquip, without a quality cap. When the fragment entry
    /// exists, the object returned by Copy gets this item's ID, quality, capped level, slots and
    /// properties, and is passed to CalculateLogisticsValue to set m_Value.
    /// </summary>
    private static CSPVP_PlayerLogistic ParseLogistic( CSRespondData.PvpLogistic LogisticData )
    {
        CSPVP_PlayerLogistic logistic = new CSPVP_PlayerLogistic();
        if( LogisticData != null )
        {
            logistic.m_ID = LogisticData.id;
            logistic.m_Quality = LogisticData.quality;
            logistic.m_Lv = LogisticData.lv;
            logistic.m_Slot = LogisticData.slot;
            logistic.m_Prop = LogisticData.prop;
            //物資額外加成屬性
            logistic.m_BuffProperty = LogisticData.buffProperty;
            logistic.m_BuffSlot = LogisticData.buffSlot;


            CSDatabase.LogisticsInfo tempInventory = CSDatabase.instance.GetLogisticsInfoById( LogisticData.id );

            if ( tempInventory != null )
            {
                var FragmentInfo = CSDatabase.instance.GetFragmentInfoById( tempInventory.m_CombineFrom );

                if ( FragmentInfo != null )
                {
                    //防呆 如果本身等級大於能升級的最大等級
                    if ( logistic.m_Lv > FragmentInfo.m_starMaxLv ) logistic.m_Lv = FragmentInfo.m_starMaxLv;

                    CSDatabase.LogisticsInfo tmpLogisticsInfo = tempInventory.Copy();

                    tmpLogisticsInfo.m_id = logistic.m_ID;
                    tmpLogisticsInfo.Quality = logistic.m_Quality;
                    tmpLogisticsInfo.m_lv = logistic.m_Lv;
                    tmpLogisticsInfo.Slot = logistic.m_Slot;
                    tmpLogisticsInfo.m_prop = logistic.m_Prop;

                    logistic.m_Value = CSDatabase.instance.CalculateLogisticsValue( tmpLogisticsInfo );
                }
            }
        }


        return logistic;
    }

    /// <summary>
    /// SkillData must not be null because its id is read at once. The strengthen_prop positions
    /// depend on skill type: for Foul skills indices 0 to 3 are damage, success, rage and time with
    /// blood 0; for other types 0 is damage, 1 rage, 2 blood and 3 time, with success 0. With no
    /// database entry only the ID is set.
    /// </summary>
    private static CSDatabase.NpcInfo.Skill ParseSkill( CSRespondData.PvpSkill SkillData )
    {
        CSDatabase.NpcInfo.Skill skill = new CSDatabase.NpcInfo.Skill();

        skill.m_Id = SkillData.id;

        CSDatabase.SkillInfo skillinfo = CSDatabase.instance.GetSkillInfoById( skill.m_Id );

        if( skillinfo != null )
        {
            if( skillinfo.m_SkillType == CSDatabase.SkillType.Foul )
            {
                skill.m_LvDamage = SkillData.strengthen_prop[0];
                skill.m_LvSuccess = SkillData.strengthen_prop[1];
                skill.m_LvRage = SkillData.strengthen_prop[2];
                skill.m_LvTime = SkillData.strengthen_prop[3];

                skill.m_LvBlood = 0;
            }
            else
            {
                skill.m_LvDamage = SkillData.strengthen_prop[0];
                skill.m_LvSuccess = 0;
                skill.m_LvRage = SkillData.strengthen_prop[1];
                skill.m_LvTime = SkillData.strengthen_prop[3];

                skill.m_LvBlood = SkillData.strengthen_prop[2];
            }
        }
        

        
        return skill;
    }
};
