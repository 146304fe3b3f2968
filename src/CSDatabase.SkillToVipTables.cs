/*
 * Loads several text tables (skill descriptions, skill info, skill point costs, story lines,
 * suits, tutorial/lock rules and VIP values) into CSDatabase's dictionaries and answers lookups
 * against them. Each loader gets text from LoadTextData and hands ParseTextData a lambda that
 * builds one object per row and files it by key. Order matters: LoadSkillInfoData runs Init first,
 * and LoadSuitInfoData looks skills up through GetSkillInfoById, so skill_info must be loaded
 * before suit_info. The lock queries all read m_TutorialAndLocData, and most of them answer
 * "unlocked" when CSSceneManager.s_instance.m_LockSystem is off.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class CSDatabase {

	/// <summary>
	/// Fills m_effectDescription from skill_description: column 0 is the index, column 1 a
	/// localization key for the text, column 2 the icon name. Rows with fewer than two fields are
	/// logged and skipped.
	/// </summary>
	private void Init() {
		string strData = LoadTextData( "skill_description", "Local" );
		ParseTextData( strData, fields =>
		{
			if (fields.Length < 2) {
				Debug.Log("There are not enough fields in skill_description");
				return;
			}

			var newData = new SkillEffectType();
			newData.m_index = CSCommonFunctionScript.GetIntData( fields, 0, string.Empty );
			newData.m_Content = CSLocalization.Get( CSCommonFunctionScript.GetStringData( fields, 1 ) );
			newData.m_Icon = CSCommonFunctionScript.GetStringData( fields, 2 );
			// A repeated index does not throw; the later row replaces the earlier one.
			if( m_effectDescription.ContainsKey( newData.m_index ) ) {
				m_effectDescription[newData.m_index] = newData;
			} else {
				m_effectDescription.Add( newData.m_index, newData );
			}
		});
	}

	// 加技能描述文字
	public SkillEffectType GetSkillEffectTypeByIndex( int index ) {
		// Returns null for an index with no row, so callers must check before use.
		if( m_effectDescription.ContainsKey( index ) ) {
			return m_effectDescription[index];
		}
		else {
			return null;
		}
	}

	public SkillTable GetSkillTable()
	{
		return m_skillTable;
	}
	public SkillInfo GetSkillInfoById( string id ) {
		// A null or empty id returns null before the table is consulted.
		if(!string.IsNullOrEmpty(id) && m_skillTable.ContainsKey( id ) )
		{
			return m_skillTable[id];
		}
		else				
		{
			return null;
		}		
	}	
	/// <summary>
	/// Sets levels on one role side (player or enemy) of an existing skill; an unknown id does
	/// nothing. Note that the LvSelfDamage argument is written to the Success attribute.
	/// </summary>
	public void SetSkillLv( string SkillID, ROLE_TYPE Type, int LvCDTime, int LvCost, int LvDamage, int LvHpLess, int LvSelfDamage ) {
		SkillInfo m_SkillTemp = GetSkillInfoById( SkillID );
		if( m_SkillTemp != null ) {
			m_SkillTemp.GetSkillAttribute( Type, SkillAttributeType.CDTime ).Lv = LvCDTime;
			m_SkillTemp.GetSkillAttribute( Type, SkillAttributeType.Cost ).Lv = LvCost;
			m_SkillTemp.GetSkillAttribute( Type, SkillAttributeType.Damage ).Lv = LvDamage;
			m_SkillTemp.GetSkillAttribute( Type, SkillAttributeType.HpLess ).Lv = LvHpLess;
			m_SkillTemp.GetSkillAttribute( Type, SkillAttributeType.Success ).Lv = LvSelfDamage;
		}
	}
	/// <summary>
	/// Sets only the skill's overall level; the per-attribute levels are untouched, and an unknown
	/// id is ignored.
	/// </summary>
	public void SetSkillLv(string id,int lv) {
		
		SkillInfo tempinfo = GetSkillInfoById(id);
		if (tempinfo == null) {return;}
		tempinfo.skilllv = lv;
	}

	/// <summary>
	/// Entry i of eachlvs becomes the level of the player-side attribute named at position i of
	/// m_CanLevelUpSkillEffects. For example, with four entries [2,0,1,3], the second upgradable
	/// attribute gets level 0. Lists shorter than four are ignored entirely.
	/// </summary>
	public void SetSkillAttributesLv(string id,List<int> eachlvs) {
		SkillInfo tempinfo = GetSkillInfoById(id);
		if (tempinfo == null) {return;}
		if (eachlvs.Count < 4) {return;}
		for (int i = 0; i < eachlvs.Count; i++) {
			SkillEffect tempeffect = instance.GetCanLevelUpAttribute(tempinfo.m_id,tempinfo.m_CanLevelUpSkillEffects[i]);
			// Attributes the skill does not have come back null and are skipped.
			if (tempeffect != null) {tempeffect.Lv = eachlvs[i];}
		}
	}

	/// <summary>
	/// Resets every skill's overall level and its five player-side attribute levels to 0; the
	/// enemy-side copies keep their levels.
	/// </summary>
	public void ClearSkillLv(){
		foreach(KeyValuePair<string,SkillInfo> pair in m_skillTable){
			SkillInfo m_SkillTemp = pair.Value;
			pair.Value.skilllv = 0;
			m_SkillTemp.GetSkillAttribute( ROLE_TYPE.PLAYER, SkillAttributeType.CDTime ).Lv = 0;
			m_SkillTemp.GetSkillAttribute( ROLE_TYPE.PLAYER, SkillAttributeType.Cost ).Lv = 0;
			m_SkillTemp.GetSkillAttribute( ROLE_TYPE.PLAYER, SkillAttributeType.Damage ).Lv = 0;
			m_SkillTemp.GetSkillAttribute( ROLE_TYPE.PLAYER, SkillAttributeType.HpLess ).Lv = 0;
			m_SkillTemp.GetSkillAttribute( ROLE_TYPE.PLAYER, SkillAttributeType.Success ).Lv = 0;
		}
	}

	/// <summary>
	/// Builds m_skillTable from skill_info. Init runs first so skill descriptions exist too. Rows
	/// are gathered into a temporary list, sorted by SkillDoingComparer and only then written into
	/// the table, so the table's insertion order follows the comparer rather than the file.
	/// </summary>
	private void LoadSkillInfoData()
	{
		Init();
		var strData = LoadTextData( "skill_info", string.Empty );
		ArrayList temp_skillTable = new ArrayList();

		ParseTextData( strData, fields =>
		{
			// The parse below reads columns 12 through 20 directly, so a row needs at least 21
			// fields.
			if (fields.Length < 21) {
				Debug.Log("There are not enough fields in skill_info");
				return;
			}
			var newData = new SkillInfo();
			newData.m_id = CSCommonFunctionScript.GetStringData( fields, 0 );
			newData.m_name = CSLocalization.Get( CSCommonFunctionScript.GetStringData( fields, 1 ) );
			newData.m_description = CSLocalization.Get( CSCommonFunctionScript.GetStringData( fields, 2 ) );
			newData.m_type = CSCommonFunctionScript.GetIntData( fields, 3, newData.m_id+" skill_info 技能模式 error" );
			newData.m_target = CSCommonFunctionScript.GetIntData( fields, 4 ,newData.m_id+" skill_info 施放對象 error");
			// The skill type comes from the id prefix; ids starting with anything other than 0301,
			// 0302 or 0305 keep the default type.
			if (newData.m_id.StartsWith("0301")) {
				newData.m_SkillType = SkillType.Initiative;
			}
			else if (newData.m_id.StartsWith("0302")) {
				newData.m_SkillType = SkillType.Passive;
			}
			else if (newData.m_id.StartsWith("0305")) {
				newData.m_SkillType = SkillType.Foul;
			}
			// Column 5 is a JSON object whose values are objects with optional "type" and "base"
			// keys. Each becomes an Append effect at level 1, and the same object goes into both
			// m_effect and m_appendEffect. Hashtable enumeration order is unspecified, so the
			// order of these effects is not fixed by the file.
			if (fields[5] != string.Empty) {
				var data = MiniJSON.jsonDecode( fields[5] ) as Hashtable;
				IDictionaryEnumerator _enum = data.GetEnumerator();
				while(_enum.MoveNext()){
					var _hash = _enum.Value as Hashtable;
					var effect = new SkillEffect();
					if (_hash.ContainsKey("type")) {
						effect.m_type = int.Parse( _hash["type"].ToString() );
					}
					if (_hash.ContainsKey("base")) {
						effect.m_value_base = float.Parse( _hash["base"].ToString() );
					}
					effect.Target = newData.m_target;
					effect.m_AttributeType = SkillAttributeType.Append;
					effect.Lv = 1;
					newData.m_effect.Add( effect );
					newData.m_appendEffect.Add(effect);
				}
			}

			newData.m_selfDamage = CSCommonFunctionScript.GetFloatData( fields, 6 );
			newData.m_BuySkillLimitLv = CSCommonFunctionScript.GetIntData( fields, 7 ,newData.m_id+" skill_info 升級上限 error");

			// Column 8 packs two flags into one code from 0 to 5. Codes 3–5 allow defense and 0–2
			// do not. Codes 0 and 3 cannot be dodged, 2 and 5 dodge with the left-side display,
			// and 1 and 4 dodge without it. For example, 4 gives defense true, dodge true and left
			// false. Codes outside 0–5 leave all three fields at their defaults.
			var DodgeAndDefense = CSCommonFunctionScript.GetIntData( fields, 8 ,newData.m_id+" skill_info 可閃躲/防禦 error");
			switch( DodgeAndDefense ) {
				case 0 :
				case 1 :
				case 2 :
					newData.m_canDefense = false;
					break;
				case 3 :
				case 4 :
				case 5 :
					newData.m_canDefense = true;
					break;
			}
			switch( DodgeAndDefense ) {
				case 0 :
				case 3 :
					newData.m_canDodge = false;
					break;
				case 2 :
				case 5 :
					newData.m_canDodge = true;
					newData.m_DodgeDisplayForLeft = true;
					break;
				case 1 :
				case 4 :
					newData.m_canDodge = true;
					newData.m_DodgeDisplayForLeft = false;
					break;
			}

			newData.m_equipedLevelLimit = CSCommonFunctionScript.GetIntData( fields, 9 ,newData.m_id+" skill_info 限制等級 error");
			newData.m_action = CSCommonFunctionScript.GetStringData( fields, 10 );
			newData.m_camera = CSCommonFunctionScript.GetStringData( fields, 11 );

			var soundList = new ArrayList();
			// Columns 12 and 13 are JSON arrays of sound ids and effect ids. When a decode yields
			// null, the skill keeps whatever list it already had.
			soundList = ( ArrayList )MiniJSON.jsonDecode( fields[12] ) ;
			if( soundList != null){
				newData.m_soundID = soundList;
			}
			var effectList = new ArrayList();
			effectList = ( ArrayList )MiniJSON.jsonDecode( fields[13] );
			if( effectList != null){
				newData.m_effectID = effectList ;
			}
			newData.m_icon = CSCommonFunctionScript.GetStringData(fields, 14);

			// Column 15 is a JSON array [base, add, type, damageCount] describing the damage
			// effect. A value that fails TryParse stays 0. The effect is added to m_effect and
			// also registered as a player/enemy attribute.
			ArrayList _attdata = new ArrayList();
			_attdata = ( ArrayList )MiniJSON.jsonDecode( fields[15] );
			if( _attdata != null ) {
				var _effect = new SkillEffect();
				_effect.Target = newData.m_target;
				float.TryParse( _attdata[0].ToString() , out _effect.m_value_base );
				float.TryParse( _attdata[1].ToString() , out _effect.m_value_add );
				int.TryParse( _attdata[2].ToString() , out _effect.m_type );
				int.TryParse( _attdata[3].ToString() , out _effect.m_DamageCount );
				_effect.m_AttributeType = SkillAttributeType.Damage;

				newData.m_effect.Add( _effect );
				NewAttribute( newData.m_Attribute, _effect );
				_attdata = null;
			}

			// Columns 16 to 19 each hold [base, add] for the attribute whose enum value is i (1 to
			// 4). Unlike the damage effect, these go only into m_Attribute, not into m_effect.
			for( int i = 1 ; i <= 4 ; i++ ) {
				_attdata = ( ArrayList )MiniJSON.jsonDecode( fields[ i + 15] );
				if( _attdata != null ) {
					var _effect = new SkillEffect();
					float.TryParse( _attdata[0].ToString() , out _effect.m_value_base );
					float.TryParse( _attdata[1].ToString() , out _effect.m_value_add );
					_effect.m_AttributeType = (SkillAttributeType)i;
					NewAttribute( newData.m_Attribute, _effect );
					_attdata = null;
				}
			}
			int _fist;
			// Column 20 is the fist type; text that fails to parse gives 0.
			int.TryParse( fields[ 20 ].ToString() , out _fist );
			newData.m_fist = ( FISTTYPE ) _fist;
			// 技能可升級項目0~3 null:不可升級
			if(fields.Length>25){
				var _indexCanLevelUp = ( ArrayList )MiniJSON.jsonDecode( fields[25] );
				if( _indexCanLevelUp != null ) {
					for( int i = 0 ; i < _indexCanLevelUp.Count ; i++ ) {
						if( i >= 4 ) break;
						var temp = -1 + int.Parse( _indexCanLevelUp[i].ToString() );
						newData.m_CanLevelUpSkillEffects.Add( (SkillAttributeType) temp );
					}
				}
				// The mode code for the i-th attribute that can level up is in column 21 + i. It
				// goes to this row's own player-side attribute of that type (the row is not in the
				// table yet), when the NewAttribute calls above made one.
				for( int i = 0; i < newData.m_CanLevelUpSkillEffects.Count; i++ ) {
					var temp = newData.GetSkillAttribute( ROLE_TYPE.PLAYER, newData.m_CanLevelUpSkillEffects[i] );
					if( temp != null ) {
						var _levelUpModeCode = fields[21 + i];
						temp.m_LevelUpModeCode = _levelUpModeCode.ToString();
					}
				}
			}
			temp_skillTable.Add(newData);
		});
		// Inserting after the sort means that when two rows share an id, the one the comparer
		// places later overwrites the earlier.
		temp_skillTable.Sort(new SkillDoingComparer());
		foreach (SkillInfo var in temp_skillTable) {
			if (m_skillTable.ContainsKey(var.m_id))
			{
				m_skillTable[var.m_id] = var;
			}
			else
			{
				m_skillTable.Add(var.m_id, var);
			}
		}

		// An empty skill table is reported as a data error event and raises the static
		// s_IsDataError flag instead of throwing.
		if( m_skillTable.Count == 0 ) {
			if( CSTalkingData.s_instance != null ) {
				CSTalkingData.s_instance.OnEvent( "資料錯誤" , "txt" , "skill_info" );
			}
			Debug.LogWarning( "資料錯誤txt skill_info" );
			s_IsDataError = true;
		}
	}

	/// <summary>
	/// The player side receives the passed effect object itself, with its Lv reset to 0. The enemy
	/// side receives a fresh copy of its numbers, type and damage count, which does not carry
	/// Target. Data must already hold both ENEMY and PLAYER lists, or the indexer throws.
	/// </summary>
	private void NewAttribute( Dictionary<ROLE_TYPE, List<SkillEffect>> Data , SkillEffect EffectData ) {
		EffectData.Lv = 0;
		var NewData = new SkillEffect();
		NewData.m_DamageCount = EffectData.m_DamageCount;
		NewData.m_AttributeType = EffectData.m_AttributeType;
		NewData.m_value_add = EffectData.m_value_add;
		NewData.m_value_base = EffectData.m_value_base;
		NewData.m_type = EffectData.m_type;
		NewData.Lv = 0;
		Data[ ROLE_TYPE.ENEMY ].Add( NewData );
		Data[ ROLE_TYPE.PLAYER ].Add( EffectData );
	}

	/// <summary>
	/// Builds two separate effects with the same type, base and add values, one per side, both at
	/// level 0.
	/// </summary>
	private void NewAttribute( Dictionary<ROLE_TYPE, List<SkillEffect>> Data , SkillAttributeType Type , int Base , int Add , int LvMax ) {
		var NewData = new SkillEffect();
		NewData.m_AttributeType = Type;
		NewData.m_value_add = Add;
		NewData.m_value_base = Base;
		NewData.Lv = 0;
		Data[ ROLE_TYPE.ENEMY ].Add( NewData );
		NewData = new SkillEffect();
		NewData.m_AttributeType = Type;
		NewData.m_value_add = Add;
		NewData.m_value_base = Base;
		NewData.Lv = 0;
		Data[ ROLE_TYPE.PLAYER ].Add( NewData );
	}

	/// <summary>
	/// dataType 0 reads the skill's m_effect list; any other value reads m_attributeLimit. The
	/// effects are copied (type, target, base and add only) so CalEffect scales the copies for
	/// level lv and the stored table values stay unchanged. id must name a loaded skill.
	/// </summary>
	public ArrayList GetSkillEffect(string id,int lv, int dataType) {
		SkillInfo tempinfo = GetSkillInfoById(id);
		ArrayList tempAry;

		if (dataType == 0) {
			tempAry = tempinfo.m_effect;
		}else{
			tempAry = tempinfo.m_attributeLimit;
		}

		ArrayList tempEffect = new ArrayList();
		foreach (SkillEffect effectObj in tempAry) {
			SkillEffect tempObj = new SkillEffect();
			tempObj.m_type = effectObj.m_type;
			tempObj.Target = effectObj.Target;
			tempObj.m_value_base = effectObj.m_value_base;
			tempObj.m_value_add = effectObj.m_value_add;
			tempEffect.Add(tempObj);
		}
		tempEffect = tempinfo.CalEffect(tempEffect,lv);
		return tempEffect;
	}

	/// <summary>
	/// Looks at the player side only, so enemy-side levels are never returned here.
	/// </summary>
	public SkillEffect GetCanLevelUpAttribute(string skillid, SkillAttributeType attributetype ) {
		var info = GetSkillInfoById( skillid );
		if( info == null ) {
			return null;
		}
		return info.GetSkillAttribute( ROLE_TYPE.PLAYER, attributetype );
	}

	/// <summary>
	/// Loads the skill point cost data.
	/// </summary>
	private void LoadSkillPointCostData()
	{
		// Each skill_point_cost row is a level and its cost. int.Parse throws on non-numeric text,
		// and a repeated level overwrites the earlier row.
		var strData = LoadTextData( "skill_point_cost", "UrlFile" );

		ParseTextData( strData, fields =>
		{
			if( fields.Length < 2 ) {
				Debug.Log( "There are not enough fields in skill_point_cost" );
				return;
			}
			var newData = new SkillPointCost();
			newData.m_lv = int.Parse( fields[ 0 ].ToString() );
			newData.m_cost = int.Parse( fields[ 1 ].ToString() );
			if( m_skillPointCostTable.ContainsKey( newData.m_lv ) ) {
				m_skillPointCostTable[ newData.m_lv ] = newData;
			} else {
				m_skillPointCostTable.Add( newData.m_lv , newData );
			}
		} );
	}

	public int GetCostByLv( int Lv ) {

		// A level with no row costs int.MaxValue rather than 0.
		if( !m_skillPointCostTable.ContainsKey( Lv ) ) {
			return int.MaxValue;
		}
		return m_skillPointCostTable[ Lv ].m_cost;
	}

	//check RoleStoryContent have this roleID
	public ArrayList GetStoryByID( int ShowTime , int ID ) {
		// Looks up the current PK role's story lines, falling back to the shared lines stored
		// under int.MaxValue as a string key. ShowTime 0 means before, 1 means after, and other
		// values find nothing.
		ArrayList Data = null;
		RoleStoryContent RoleStory = null;
		if( m_RoleStoryContent.ContainsKey( CSDataCenter.m_PKRoleInfo.RoleID ) ) {
			RoleStory = m_RoleStoryContent[ CSDataCenter.m_PKRoleInfo.RoleID ];
		}

		// Chapter ids are rounded down to a multiple of ten, so 1037 and 1030 both look up 1030.
		ID = ( ID / 10 ) * 10;
		if( RoleStory != null ) {
			if( ShowTime == 0 ) {
				if( RoleStory.m_StoryBeginData.ContainsKey( ID ) ) {
					Data = RoleStory.m_StoryBeginData[ ID ];
				}
			} else if( ShowTime == 1 ) {
				if( RoleStory.m_StoryEndData.ContainsKey( ID ) ) {
					Data = RoleStory.m_StoryEndData[ ID ];
				}
			}
		}
		if( Data == null ) {
			Data = GetPublicStory( ShowTime , ID );
		}
		return Data;
	}

	private ArrayList GetPublicStory( int ShowTime,int ID ) {
		// The shared entry must exist; LoadStoryData creates it when any row leaves the role
		// column blank.
		RoleStoryContent RoleStory = m_RoleStoryContent[ ( int.MaxValue ).ToString() ];
		if( ShowTime == 0 ) {
			if( !RoleStory.m_StoryBeginData.ContainsKey( ID ) ) {
				return null;
			}
			return RoleStory.m_StoryBeginData[ ID ];
		} else if( ShowTime == 1 ) {
			if( !RoleStory.m_StoryEndData.ContainsKey( ID ) ) {
				return null;
			}
			return RoleStory.m_StoryEndData[ ID ];
		}
		return null;
	}

	//Loads the story data.
	private void LoadStoryData() {

		// Columns 0 to 2 carry over: a blank cell keeps the chapter, show time or audio from the
		// previous row through the static s_Story fields. Rows can therefore continue a group
		// without repeating its header, e.g. one row sets chapter 1030 and show time 0, and the
		// following rows with blank first cells join it. Columns 3 to 8 are read without a length
		// check; columns 9 to 12 are optional.
		var strData = LoadTextData( "story_info" , "UrlFile" );

		ParseTextData( strData , fields =>
		{
			if( fields[ 0 ] != string.Empty ) {
				s_StoryChapterID = int.Parse( fields[ 0 ] );
			}
			if( fields[ 1 ] != string.Empty ) {
				s_StoryShowTime = int.Parse( fields[ 1 ] );
			}
			if( fields[ 2 ] != string.Empty ) {
				s_StoryRoleAudio = fields[ 2 ];
			}
			var newData = new StoryItem();
			newData.m_RoleAudio = s_StoryRoleAudio;
			newData.m_CG = fields[ 3 ];
			newData.m_RoleL = fields[ 4 ];
			newData.m_RoleM = fields[ 5 ];
			newData.m_RoleR = fields[ 6 ];
			newData.m_TalkRole = int.Parse( fields[ 7 ] );
			newData.m_Talk = fields[ 8 ];
			if( fields.Length > 9 ) {
				newData.m_FaceL = fields[ 9 ];
			}
			if( fields.Length > 10 ) {
				newData.m_FaceM = fields[ 10 ];
			}
			if( fields.Length > 11 ) {
				newData.m_FaceR = fields[ 11 ];
			}
			if( fields.Length > 12 ) {
				newData.m_RoleUse = fields[ 12 ];
			}
			// A blank role column files the line under the shared key int.MaxValue, which
			// GetPublicStory reads.
			if( string.IsNullOrEmpty( newData.m_RoleUse ) ) {
				newData.m_RoleUse = ( int.MaxValue ).ToString();
			}

			var RoleData = new RoleStoryContent();
			if( !m_RoleStoryContent.ContainsKey( newData.m_RoleUse ) ) {
				m_RoleStoryContent.Add( newData.m_RoleUse , RoleData );
			} else {
				RoleData = m_RoleStoryContent[ newData.m_RoleUse ];
			}
			Dictionary<int , ArrayList> Data = null;
			// A show time other than 0 or 1 leaves Data null, so that row is dropped.
			if( s_StoryShowTime == 0 ) {

				Data = RoleData.m_StoryBeginData;
			} else if( s_StoryShowTime == 1 ) {

				Data = RoleData.m_StoryEndData;
			}
			if( Data != null ) {
				if( !Data.ContainsKey( s_StoryChapterID ) ) {
					Data.Add( s_StoryChapterID , new ArrayList() );
				}
				Data[ s_StoryChapterID ].Add( newData );
			}
		} );
	}

	/// <summary>
	/// A suit counts a slot as matching when the suit names a non-empty item and equipIn holds the
	/// same id at the same index. equipIn must be at least as long as the suit's slot list. The
	/// first suit reaching its m_condition that is not already in m_suitSkill yields its skill.
	/// </summary>
	public SkillInfo GetEnemySkillPassive( string[] equipIn ) {
		foreach( var suitInfo in m_suitTable.Values ) {
			var same = 0;
			for( var index = 0; index < suitInfo.m_equip.Length; index ++ ) {
				if( suitInfo.m_equip[ index ] == equipIn[ index ] && suitInfo.m_equip[ index ] != string.Empty ) {
					same ++;
				}
			}
			if( same >= suitInfo.m_condition && !m_suitSkill.ContainsKey( suitInfo.m_id ) ) {
				return suitInfo.m_skillInfo;
			}
		}
		return null;
	}

	//玩家的套裝是否有自身需要的能力
	public SuitSkill GetSuitSkillOfCurrent() {
		return GetSuitSkillByEquip( CSDataCenter.m_PKRoleInfo.EquipIn );
	}
	/// <summary>
	/// Unlike GetEnemySkillPassive, this collects every matching suit keyed by suit id, and returns
	/// null rather than an empty collection when none match.
	/// </summary>
	public SuitSkill GetSuitSkillByEquip( string[] equip ) {
		var result = new SuitSkill();
		foreach( var suitInfo in m_suitTable.Values ) {
			var same = 0;
			for( int index = 0; index < suitInfo.m_equip.Length; index ++ ) {
				if( suitInfo.m_equip[ index ] == equip[ index ] && suitInfo.m_equip[ index ] != string.Empty ) {
					same ++;
				}
			}
			if( same >= suitInfo.m_condition ) {
				result.Add( suitInfo.m_id , suitInfo );
			}
		}
		if( result.Count > 0 ) {
			return result;
		}
		return null;

	}

	public SuitInfo GetSuitInfoById( string id ) {
		if( !string.IsNullOrEmpty( id ) && m_suitTable.ContainsKey( id ) ) {
			return m_suitTable[ id ];
		}
		return null;
	}

	/// <summary>
	/// Column 2 is a JSON array read for six slots; null entries leave a slot unchanged. The skill
	/// in column 3 is looked up immediately, so it is null unless skill_info was already loaded.
	/// </summary>
	private void LoadSuitInfoData() {
		var strData = LoadTextData( "suit_info" );
		ParseTextData( strData, fields =>
		{
			if (fields.Length < 5) {
				Debug.Log("There are not enough fields in suit_info");
				return;
			}
			var newData = new SuitInfo();
			newData.m_id = fields[ 0 ];
			newData.m_name = CSLocalization.Get( fields[ 1 ] );
			var equipObj = ( ArrayList )MiniJSON.jsonDecode( fields[ 2 ] ) ;
			for (int i=0; i<6; i++){
				if(equipObj[i] != null){
					newData.m_equip[i] = equipObj[i].ToString();
				}
			}
			newData.m_skillInfo = instance.GetSkillInfoById( fields[ 3 ] );
			newData.m_condition = CSCommonFunctionScript.GetIntData( fields, 4 ,newData.m_id+" suit_info 須符合的件數 error");

			if( fields.Length > 5 ) {
				newData.m_RoleChange = fields[ 5 ] ;
			}

			m_suitTable.Add( newData.m_id, newData );
		} );
	}
		
	/// <summary>
	/// Appends to and returns the caller's own list: the ids of Mission-type entries whose mission
	/// is finished. With the lock system off, the list comes back unchanged.
	/// </summary>
	public ArrayList GetUnLockMission( ArrayList UnLockData ) {
		if( !CSSceneManager.s_instance.m_LockSystem ) {
			return UnLockData;
		}
		foreach( KeyValuePair<string , CSTutorialAndLock> KvP in m_TutorialAndLocData ) {
			if( KvP.Value.m_Type == TutorialAndLockType.Mission ) {
				var Mission = instance.GetMissionInfoById( KvP.Value.m_Value.ToString() );
				if( Mission != null ) {
					if( Mission.m_State == MissionState.Finish ) {
						UnLockData.Add( KvP.Value.m_ID );
					}
				}
			}
		}
		return UnLockData;
	}

	/// <summary>
	/// Adds Level-type entries whose value lies in (Min, Max]. For example, with Min 5 and Max 10,
	/// a value of 10 is added and 5 is not.
	/// </summary>
	public ArrayList GetUnLockRoleData( int Min , int Max , ArrayList UnLockData ) {
		if( !CSSceneManager.s_instance.m_LockSystem ) {
			return UnLockData;
		}
		foreach( KeyValuePair<string , CSTutorialAndLock> KvP in m_TutorialAndLocData ) {
			if( KvP.Value.m_Type == TutorialAndLockType.Level ) {
				if( KvP.Value.m_Value > Min && KvP.Value.m_Value <= Max ) {
					UnLockData.Add( KvP.Value.m_ID );
				}
			}
		}
		return UnLockData;
	}

	public CSTutorialAndLock GetUnLockData( string ID ) {
		if( !m_TutorialAndLocData.ContainsKey( ID ) ) {
			return null;
		}
		return m_TutorialAndLocData[ ID ];
	}

	/// <summary>
	/// Returns the first entry with this value regardless of its type, in dictionary enumeration
	/// order.
	/// </summary>
	public CSTutorialAndLock GetUnLockDataByValue( int Value ) {
		foreach( KeyValuePair<string,CSTutorialAndLock> KvP in m_TutorialAndLocData ) {
			if( KvP.Value.m_Value == Value ) {
				return KvP.Value;
			}
		}
		return null;
	}

	public ArrayList GetUnLockChapterData( int ChapterID , ArrayList UnLockData ) {
		if( !CSSceneManager.s_instance.m_LockSystem ) {
			return UnLockData;
		}
		foreach( KeyValuePair<string , CSTutorialAndLock> KvP in m_TutorialAndLocData ) {
			if( KvP.Value.m_Type == TutorialAndLockType.Chapter ) {
				if( KvP.Value.m_Value == ChapterID ) {
					UnLockData.Add( KvP.Value.m_ID );
				}
			}
		}
		return UnLockData;
	}

	/// <summary>
	/// Maps three known ids to tutorial types; every other id checks TutorialType.None. The result
	/// is true when that tutorial is finished, which the chapter branch below treats as unlocked.
	/// </summary>
	public bool GetLockResult( CSTutorialAndLock TutorialAndLock ) {
		TutorialType tutorialType = TutorialType.None;
		if( TutorialAndLock.m_ID == "BattleButton" ) {
			tutorialType = TutorialType.BattleButton;
		} else if( TutorialAndLock.m_ID == "BattleFree1" ) {
			tutorialType = TutorialType.BattleFree1;
		} else if( TutorialAndLock.m_ID == "BattleAI" ) {
			tutorialType = TutorialType.BattleAI;
		}
		return CSTutorialManager.Instance.CheckIsFinish( ( int )tutorialType );

	}

	/// <summary>
	/// Each row fills one lock entry; column 5 is not read. Any nonzero flag in columns 4 and 9
	/// counts as true. An empty result is reported as a data error.
	/// </summary>
	private void LoadTutorialAndLockData() {

		string strData = LoadTextData( "TutorialAndLock" );

		ParseTextData( strData, fields =>
		{
			CSTutorialAndLock newData = new CSTutorialAndLock();
			newData.m_ID = CSCommonFunctionScript.GetStringData( fields, 0 );
			newData.m_Explanation = CSCommonFunctionScript.GetStringData( fields, 1 );
			newData.m_Type = ( TutorialAndLockType )CSCommonFunctionScript.GetIntData( fields, 2, string.Empty );
			newData.m_Value = CSCommonFunctionScript.GetIntData( fields, 3, string.Empty );
			int HasTutorial = CSCommonFunctionScript.GetIntData( fields, 4, string.Empty );
			if( HasTutorial == 0 ) {
				newData.m_HasTutorial = false;
			} else {
				newData.m_HasTutorial = true;
			}
			newData.m_LanguageKey = CSCommonFunctionScript.GetStringData( fields, 6 );
			newData.m_AtlasIndex = CSCommonFunctionScript.GetIntData( fields, 7, string.Empty );
			newData.m_SpriteName = CSCommonFunctionScript.GetStringData( fields, 8 );
			int HasNotice = CSCommonFunctionScript.GetIntData( fields, 9, string.Empty );
			if( HasNotice == 0 ) {
				newData.m_HasNotice = false;
			} else {
				newData.m_HasNotice = true;
			}
			m_TutorialAndLocData.Add( newData.m_ID , newData );

			//有欄位才會有 m_unlockLevel,現在是顯示用
			var iconid = newData.m_SpriteName.Split(new string[]{"head_"},StringSplitOptions.None);
			if (iconid.Length>1){
				var roleObj = instance.GetRoleInfoById(iconid[1]);
				if (roleObj != null){
					roleObj.m_unlockLevel = newData.m_Value;
				}
			}
		} );
		if( m_TutorialAndLocData.Count == 0 ) {
			if( CSTalkingData.s_instance != null ) {
				CSTalkingData.s_instance.OnEvent( "資料錯誤" , "txt" , "TutorialAndLock" );
			}
			Debug.LogWarning( "資料錯誤txt TutorialAndLock" );
			s_IsDataError = true;
		}
	}

	/// <summary>
	/// Returns true when the feature is locked. A missing entry, a None type, or the lock system
	/// being off all mean unlocked. ShowLockMessage also shows a three-second message explaining
	/// the lock.
	/// </summary>
	public bool GetLockResult( LockType Type , bool ShowLockMessage = false ) {
		if( !CSSceneManager.s_instance.m_LockSystem ) {
			return false;
		}

		if( !m_TutorialAndLocData.ContainsKey( Type.ToString() ) ) {
			return false;
		}
		var TutorialAndLock = m_TutorialAndLocData[ Type.ToString() ];
		if( TutorialAndLock.m_Type == TutorialAndLockType.None ) {
			return false;
		}
		if( TutorialAndLock.m_Type == TutorialAndLockType.Chapter ) {
			var ChapterIsLock = false;
			var ChapterInfo = instance.GetChapterInfoById( TutorialAndLock.m_Value );
			// Dream chapters unlock once their tutorial is finished. Other chapters are locked
			// while ChapterLevel_General is at or below the entry value: with a value of 5,
			// general level 5 is locked and 6 returns unlocked at once. Without hall road data,
			// the chapter is treated as unlocked.
			if( ChapterInfo.m_Type == CSChapterType.Dream ) {
				if( GetLockResult( TutorialAndLock ) ) {
					ChapterIsLock = false;
				} else {
					ChapterIsLock = true;
				}
			} else if( CSDataCenter.m_PKHallRoad != null ) {
				if( CSDataCenter.m_PKHallRoad.ChapterLevel_General <= TutorialAndLock.m_Value ) {
					ChapterIsLock = true;
				} else {
					ChapterIsLock = false;
					return ChapterIsLock;
				}
			} else {
				ChapterIsLock = false;
			}
			if( ChapterIsLock && ShowLockMessage ) {
				var strReplace = Localization.Get( "UnlockByChapter" );
				strReplace = strReplace.Replace( "##" , CSMessage.s_Color + " " + ChapterInfo.m_Name + " [-]" );
				CSMessageDisplay.s_instance.OnMessageDisplay( strReplace , 3.0f );
			}
			return ChapterIsLock;
		} else if( TutorialAndLock.m_Type == TutorialAndLockType.Level ) {
			var RoleLevelLock = false;
			if( CSDataCenter.m_PKHallRoad != null ) {
				// Locked while the hall level is below the required value; without hall road data,
				// never locked.
				if( CSDataCenter.m_PKHallRoad.LV < TutorialAndLock.m_Value ) {
					RoleLevelLock = true;
				}
			} else {
				RoleLevelLock = false;
			}
			if( RoleLevelLock ) {
				if( ShowLockMessage ) {
					var strReplace = Localization.Get( "Gym Lv Req:" );
					var strUnlock = Localization.Get( "Unlock" );
					var strMessage = string.Format( "{0} {1} {2}" , strReplace , CSMessage.s_Color + TutorialAndLock.m_Value +"[-]" , strUnlock );
					CSMessageDisplay.s_instance.OnMessageDisplay( strMessage , 3.0f );
				}
			}
			return RoleLevelLock;
		} else if( TutorialAndLock.m_Type == TutorialAndLockType.Skill ) {
			//技能升級等級鎖只在技能升級欄位判斷，所以這邊判斷開放使用
			return false;
		} else if( TutorialAndLock.m_Type == TutorialAndLockType.Mission ) {
			var MissionInfo = instance.GetMissionInfoById( TutorialAndLock.m_Value.ToString() );
			if( MissionInfo != null ) {
				// Finishing the matching open-mission tutorial unlocks the feature outright.
				// Otherwise it is locked only while the mission is still in the Start state.
				if( MissionInfo.m_cycle == MissionCycleType.Daily ) {
					if( CSTutorialManager.Instance.CheckIsFinish( ( int )TutorialType.OpenDailyMission ) ) {
						return false;
					}
				} else if( MissionInfo.m_cycle == MissionCycleType.Mission ) {
					if( CSTutorialManager.Instance.CheckIsFinish( (int)TutorialType.OpenMission ) ) {
						return false;
					}
				}
				if( MissionInfo.m_State == MissionState.Start  ) {
					if( ShowLockMessage ) {
						var strReplace = Localization.Get( "UnlockByMission" );
						strReplace = strReplace.Replace( "##" , CSMessage.s_Color + " " + MissionInfo.m_name + " [-]" );
						CSMessageDisplay.s_instance.OnMessageDisplay( strReplace , 3.0f );
					}
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Tints the first UIButton (all four states) and the first UISprite under GO black when locked
	/// and white otherwise, then returns the lock state. LockType.None returns false without
	/// touching the object.
	/// </summary>
	public bool SetUnLockButten( GameObject GO , LockType Type ) {
		if( Type == LockType.None ) {
			return false;
		}
		var IsLock = GetLockResult( Type , false );
		Color ButtonColor;
		if( IsLock ) {
			ButtonColor = Color.black;
		} else {
			ButtonColor = Color.white;
		}
		var ButtonCOM = GO.GetComponentInChildren<UIButton>();
		if( ButtonCOM != null ) {
			ButtonCOM.defaultColor = ButtonColor;
			ButtonCOM.hover = ButtonColor;
			ButtonCOM.pressed = ButtonColor;
			ButtonCOM.disabledColor = ButtonColor;
		}
		var ImageCOM = GO.GetComponentInChildren<UISprite>();
		if( ImageCOM != null ) {
			ImageCOM.color = ButtonColor;
		}
		return IsLock;
	}


	/// <summary>
	/// Returns an empty string when there is no Skill2 entry; otherwise returns the localized text
	/// with "##" replaced by that entry's value.
	/// </summary>
	public string GetLockSkillInfo() {
		string desc = string.Empty;
		CSTutorialAndLock _skilllevellockinfo = GetUnLockData(CSDatabase.LockType.Skill2.ToString());
		if (_skilllevellockinfo != null) {
			int num = 0;
			if (_skilllevellockinfo != null) {
				num = _skilllevellockinfo.m_Value;
			}
			desc = Localization.Get("BoxhallMonthInfo");
			desc = desc.Replace("##",num.ToString());
		}
		return desc;
	}

	/// <summary>
	/// Indexes m_VipData directly, so only levels added by LoadVipData are valid; each call to
	/// LoadVipData appends two entries.
	/// </summary>
	public CSVIP GetVipDataByLevel( int Level ) {
		return m_VipData[ Level ];
	}

	/// <summary>
	/// vip_info is stored transposed: each row is one setting chosen by the mode in column 0, and
	/// column 3 + i holds the value for VIP level i. For example, a mode-4 row with 2 and 5 in
	/// columns 3 and 4 gives level 0 two PvP purchases and level 1 five. Modes 9 and anything
	/// unlisted are ignored.
	/// </summary>
	private void LoadVipData() {
		var strData = LoadTextData( "vip_info" );
		int VipLevel = 2;

		// 先初始化VipLevel個資料數量 將值逐次附加進去
		for( int i = 0 ; i < VipLevel ; i++ ) {
			var newData = new CSVIP();
			m_VipData.Add( newData );
		}
		ParseTextData( strData , fields =>
		{
			for( int i = 0 ; i < VipLevel ; i++ ) {
				var LevelData = m_VipData[ i ];
				int Mode = CSCommonFunctionScript.GetIntData( fields, 0, string.Empty );
				if( Mode == 1 ) {
					LevelData.m_BuyApTimes = CSCommonFunctionScript.GetIntData( fields, i + 3, string.Empty );
				} else if( Mode == 2 ) {
					LevelData.m_BuyTrainingTimes = CSCommonFunctionScript.GetIntData( fields, i + 3, string.Empty );
				} else if( Mode == 3 ) {
					LevelData.m_TrainingPointMax = CSCommonFunctionScript.GetIntData( fields, i + 3, string.Empty );
				} else if( Mode == 4 ) {
					LevelData.m_BuyPvpTimes = CSCommonFunctionScript.GetIntData( fields, i + 3, string.Empty );
				} else if( Mode == 5 ) {
					LevelData.m_LevelRestartTimes = CSCommonFunctionScript.GetIntData( fields, i + 3, string.Empty );
				} else if( Mode == 6 ) {
					LevelData.m_SkillAmount = CSCommonFunctionScript.GetIntData( fields, i + 3, string.Empty );
					// The mode-6 value is also kept as the initial skill amount.
					LevelData.m_InitSkillAmount = LevelData.m_SkillAmount;
				} else if( Mode == 7 ) {
					LevelData.m_ChangeCoinTimes = CSCommonFunctionScript.GetIntData( fields, i + 3, string.Empty );
				} else if( Mode == 8 ) {
					LevelData.m_MissionID = CSCommonFunctionScript.GetStringData( fields, i + 3 );
				} else if( Mode == 10 ) {
					LevelData.m_EliteBattleRestartTimes = CSCommonFunctionScript.GetIntData( fields, i + 3, string.Empty );
				}
			}
		} );
	}
}
