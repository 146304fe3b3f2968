/*
 * Holds the equipment, fragment, item, experience, invite and scheduled-time tables of the
 * CSDatabase partial class. It fills them from text data through LoadTextData and ParseTextData,
 * whose callback receives one row's fields at a time, and answers lookups and upgrade checks from
 * them. Equipment rows land in m_inventoryDatabase, one InventoryTable per InventoryType keyed by
 * id, so CreateInventoryDatabase must run before LoadEquipInfoData or rows find no table. The
 * combine, star and quality checks read the owned flags, levels and amounts stored on these
 * records.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

public partial class CSDatabase
{
	#region inventory table

	#region variables
	/// <summary>
	/// Adds an empty table for each of the seven equipment types and skips types already present,
	/// so a second call keeps loaded rows. InventoryType.None gets no table, which is how
	/// LoadEquipInfoData rejects rows with an unknown id prefix.
	/// </summary>
	private void CreateInventoryDatabase()
	{
		if (!m_inventoryDatabase.ContainsKey(InventoryType.Hair))
			m_inventoryDatabase.Add(InventoryType.Hair, new InventoryTable());
		if (!m_inventoryDatabase.ContainsKey(InventoryType.Bikini))
			m_inventoryDatabase.Add(InventoryType.Bikini, new InventoryTable());
		if (!m_inventoryDatabase.ContainsKey(InventoryType.Gloves))
			m_inventoryDatabase.Add(InventoryType.Gloves, new InventoryTable());
		if (!m_inventoryDatabase.ContainsKey(InventoryType.Shoes))
			m_inventoryDatabase.Add(InventoryType.Shoes, new InventoryTable());
		if (!m_inventoryDatabase.ContainsKey(InventoryType.Waist))
			m_inventoryDatabase.Add(InventoryType.Waist, new InventoryTable());
		if (!m_inventoryDatabase.ContainsKey(InventoryType.Accessory))
			m_inventoryDatabase.Add(InventoryType.Accessory, new InventoryTable());
		if (!m_inventoryDatabase.ContainsKey(InventoryType.Headgear))
			m_inventoryDatabase.Add(InventoryType.Headgear, new InventoryTable());
	}
	#endregion

	/// <summary>
	/// Checks each type table in turn and returns the first match. Null or empty ids and unknown
	/// ids give null.
	/// </summary>
	public InventoryInfo GetInventoryInfoById(string id)
	{
		if (!string.IsNullOrEmpty(id))
		{
			foreach (InventoryTable table in m_inventoryDatabase.Values)
			{
				if (table.ContainsKey(id))
				{
					return table[id];
				}
			}
		}

		return null;
	}

	public InventoryDatabase GetInventoryTable()
	{
		return m_inventoryDatabase;
	}

	/// <summary>
	/// Looks up the account's owned copy by id and returns null when it is missing.
	/// </summary>
	public InventoryInfo GetInventoryOwn( string id )
	{
		if( !m_InventoryOwn.ContainsKey( id ) ) return null;
		return m_InventoryOwn[ id ];
	}

	/// <summary>
	/// Scans the owned items and returns the first whose id maps to the requested order through
	/// GetEquipOrderById, or null when none does. If several match, the one reached first in
	/// enumeration wins.
	/// </summary>
	public InventoryInfo GetInventoryOwn( EquipOrder order )
	{
		InventoryInfo target = null;
		foreach( InventoryInfo info in m_InventoryOwn.Values )
		{
			EquipOrder od = instance.GetEquipOrderById( info.m_id );
			if ( od == order )
			{
				target = info;
				break;
			}
		}
		return target;
	}

	// 取得帳戶資料所有物品資料
	public InventoryOwn GetInventoryInfoOwn()
	{
		// An empty collection is reported as null, so callers must check for null rather than test
		// Count.
		if( m_InventoryOwn.Count == 0 ) return null;
		return m_InventoryOwn;
	}

	/// <summary>
	/// Returns null for types without a table, which includes None.
	/// </summary>
	public InventoryTable GetInventoryTableByType(InventoryType inventoryType)
	{
		if(m_inventoryDatabase.ContainsKey(inventoryType))
		{
			return m_inventoryDatabase[inventoryType];
		}

		return null;
	}

	/// <summary>
	/// Reverse lookup by model name across all tables; the first match wins. Rows that fell back to
	/// a shared default model in LoadEquipInfoData return only one of their ids. An empty string,
	/// not null, means no match.
	/// </summary>
	public string GetInventoryIdNameByModel(string Model)
	{
		foreach( KeyValuePair<InventoryType, InventoryTable> inventoryTable in m_inventoryDatabase )
		{
			foreach( KeyValuePair<string, InventoryInfo> info in inventoryTable.Value )
			{
				if( info.Value.m_model == Model )
				{
					return info.Value.m_id;
				}
			}
		}
		return String.Empty;
	}

	/// <summary>
	/// Returns an empty string for an unknown id, the same no-match value as
	/// GetInventoryIdNameByModel.
	/// </summary>
	public string GetInventoryModelNameByID(string ID)
	{
		InventoryInfo info = GetInventoryInfoById(ID);
		if(info != null)
		{
			return info.m_model;
		}
		return String.Empty;
	}

	/// <summary>
	/// The type comes from the first four characters of the id, so any non-empty id other than "0"
	/// must be at least four characters long or Substring throws. An id beginning "0103" yields
	/// Gloves. Prefixes outside the seven listed give None, which has no table.
	/// </summary>
	public InventoryType GetInventoryTypeById(string id)
	{
		if( !String.IsNullOrEmpty( id ) && id != "0" )
		{
			string subIdString = id.Substring( 0, 4 );
			switch( subIdString )
			{
			case "0101": return InventoryType.Hair;
			case "0102": return InventoryType.Bikini;
			case "0103": return InventoryType.Gloves;
			case "0104": return InventoryType.Waist;
			case "0105": return InventoryType.Shoes;
			case "0106": return InventoryType.Accessory;
			case "0107": return InventoryType.Headgear;
			}
		}
		return InventoryType.None;
	}

	/// <summary>
	/// Headgear and None fall through to the empty string.
	/// </summary>
	public string GetDefaultIconByIventoryType(InventoryType type)
	{
		switch(type)
		{
		case InventoryType.Hair:
			return "UI_CH00H0";
		case InventoryType.Bikini:
			return "UI_CH00B0";
		case InventoryType.Gloves:
			return "UI_CH00G0";
		case InventoryType.Shoes:
			return "UI_CH00S0";
		case InventoryType.Waist:
			return "UI_CH00A001";
		case InventoryType.Accessory:
			return "UI_CH00HA";
		}

		return String.Empty;
	}

	/// <summary>
	/// Only four parts have a default model; every other part returns the empty string.
	/// </summary>
	public string GetDefaultModelByPart( PART part )
	{
		switch(part)
		{
		case PART.HAIR:
			return "CH00H006";
		case PART.BIKINI:
			return "CH00BI20";
		case PART.GLOVE:
			return "CH00G006";
		case PART.SHOES:
			return "CH00S006";
		}

		return String.Empty;
	}

	/// <summary>
	/// Returns the same four models as GetDefaultModelByPart, keyed by inventory type.
	/// LoadEquipInfoData uses it when a row has no model, so Waist, Accessory and Headgear rows
	/// without a model keep an empty one.
	/// </summary>
	public string GetDefaultModelByIventoryType(InventoryType type)
	{
		switch(type)
		{
		case InventoryType.Hair:
			return "CH00H006";
		case InventoryType.Bikini:
			return "CH00BI20";
		case InventoryType.Gloves:
			return "CH00G006";
		case InventoryType.Shoes:
			return "CH00S006";
		}
		
		return String.Empty;
	}

	/// <summary>
	/// Copies the base property so the stored one is not changed, then passes the addition list for
	/// the initial level to Mul. m_initLv is at least 1 after loading and the loader stores five
	/// lists from fields 2 to 6. For example, m_initLv 3 uses index 2, the list from field 4. A
	/// level past the stored lists returns the unmodified copy.
	/// </summary>
	public CSPropertyValue GetEquip_Init_PropertyValue( InventoryInfo inventoryInfo)
	{
		CSPropertyValue copy = inventoryInfo.m_EquipBaseProperty.Copy();
		int level_index = inventoryInfo.m_initLv - 1;
		if(inventoryInfo.m_levelAddition.Count > level_index)
		{
			copy.Mul(inventoryInfo.m_levelAddition[ level_index ]);
		}
		return copy;
	}

	/// <summary>
	/// Finds the blueprint item that produces this equipment and walks its material ids in order.
	/// An equipment material that is not owned fails at once. Each occurrence of an item material
	/// raises its running need in m_CurrentNeedMaterial. Materials that are neither equipment nor
	/// item do not block. The dictionary is rebuilt on every call and afterwards holds the counts
	/// tallied up to where the walk stopped.
	/// </summary>
	public bool CheckCombineBlueprintEquip(InventoryInfo inventoryInfo )
	{
		ItemInfo blueprintInfo = GetItemOfBlueprintByEquipId( inventoryInfo.m_id );
		if( blueprintInfo == null ) return false;
		if( blueprintInfo.m_BlueprintEquip == null ) return false;

		m_CurrentNeedMaterial = new Dictionary<string, int>();

		//物品數量計算
		foreach( string materialId in blueprintInfo.m_BlueprintEquip.m_material )
		{
			//是否有優沙
			InventoryInfo equip = GetInventoryInfoById(materialId);
			if( ( equip != null ) && ( equip.m_currentOwn == false ) )
			{
				return false;
			}

			// 計算物品需要數量
			CheckCurrentNeedIndex( materialId );
			ItemInfo targetInfo = GetItemInfoById( materialId );
			// Compares against the count so far, not the final total. With materials A, B, A and
			// an Amount of 1 for A, the third step fails.
			if( ( targetInfo != null ) && ( targetInfo.Amount < m_CurrentNeedMaterial[ materialId ] ) )
			{
				return false;
			}

			//判斷是否同時沒東西
			if(equip == null && blueprintInfo == null)
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Counts one more needed unit of a material, starting at 1 the first time it is seen.
	/// </summary>
	private void CheckCurrentNeedIndex( string materialId )
	{
		if( m_CurrentNeedMaterial.ContainsKey( materialId ) )
		{
			m_CurrentNeedMaterial[ materialId ]++;
		}
		else
		{
			m_CurrentNeedMaterial.Add( materialId, 1 );
		}
	}

	/// <summary>
	/// Requires a level below s_MaxStarCount and a fragment record for m_CombineFrom. An owned
	/// piece needs m_condition at its current level, while an unowned one needs m_condition[0] for
	/// the first combine. For example, an owned piece at level 2 with m_condition[2] = 30 passes
	/// once the fragment Amount reaches 30. The level must also stay below the fragment's
	/// m_starMaxLv.
	/// </summary>
	public bool CheckStarUp( InventoryInfo inventoryInfo )
	{
		if( inventoryInfo.m_lv < CSGlobalScript.s_MaxStarCount )
		{
			FragmentInfo fragmentInfo = GetFragmentInfoById( inventoryInfo.m_CombineFrom );
			if( fragmentInfo == null )
				return false;
			
			int needAmount = 1;
			if( inventoryInfo.m_currentOwn )
			{
				// Keeping m_lv below s_MaxStarCount keeps this index inside the array, which the
				// loader sizes to s_MaxStarCount.
				needAmount = fragmentInfo.m_condition[ inventoryInfo.m_lv ];
			}
			else
			{
				needAmount = fragmentInfo.m_condition[ 0 ];
			}

			// 等級超越上限不能升等
			if( inventoryInfo.m_lv >= fragmentInfo.m_starMaxLv ) return false;

			if(fragmentInfo.Amount >= needAmount)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Passes only when Quality is under 6, there are at least six slots, each slot holds a
	/// non-empty id, and the piece is below its own m_QualityMax. A failed slot check overrides the
	/// quality test, and the max check runs only when both passed.
	/// </summary>
	public bool CheckQualityUp( InventoryInfo inventoryInfo )
	{
		bool canUp = inventoryInfo.Quality < 6;
		if( inventoryInfo.Slot.Count < 6 ) 
			canUp = false;
		else
		{
			for( int i = 0; i < inventoryInfo.Slot.Count; i++ )
			{
				if( string.IsNullOrEmpty( inventoryInfo.Slot[ i ] ) )
				{
					canUp = false;
					break;
				}
			}
		}
		if( canUp )
		{
			canUp = !CheckQualityIsMax( inventoryInfo );
		}
		return canUp;
	}

	/// <summary>
	/// m_QualityMax is raised in LoadEquipInfoData by the number of leading slots that have an
	/// accessory requirement.
	/// </summary>
	public bool CheckQualityIsMax( InventoryInfo inventoryInfo )
	{
		if(inventoryInfo.Quality >= inventoryInfo.m_QualityMax)
			return true;
		
		return false;
	}

	/// <summary>
	/// Collects the type of each equipment row whose blueprint is held, or whose fragments are held
	/// when orFragment is set. A type is added once per matching row, so callers can get duplicates
	/// rather than a set.
	/// </summary>
	public List< InventoryType > FindOwnBlueprint( bool orFragment )
	{
		List<InventoryType> needNotify = new List<InventoryType>();
		
		foreach( KeyValuePair<InventoryType, InventoryTable> pair in m_inventoryDatabase )
		{
			foreach( KeyValuePair<string, InventoryInfo> invPair in pair.Value )
			{
				if( CheckOwnBlueprintById( invPair.Value.m_id, orFragment ) )
				{
					needNotify.Add( pair.Key );
				}
			}
		}

		return needNotify;
	}

	/// <summary>
	/// Returns true only when the blueprint item and its fragment record both exist. Owning the
	/// blueprint is enough on its own; with orFragment set, a fragment count above zero also
	/// counts.
	/// </summary>
	public bool CheckOwnBlueprintById( string equipId, bool orFragment )
	{
		ItemInfo info = instance.GetItemOfBlueprintByEquipId( equipId );
		if( info != null )
		{
			FragmentInfo fragmentInfo = instance.GetFragmentInfoById( info.m_CombineFrom );
			if( fragmentInfo != null )
			{
				if( info.Amount > 0 )
				{
					return true;
				}
				else if( ( fragmentInfo.Amount > 0 ) && ( orFragment ) )
				{
					return true;
				}
			}
		}

		return false;
	} 

	/// <summary>
	/// Parses equip_info rows into InventoryInfo records stored by type and id, and a later row
	/// with the same id replaces the earlier one. Rows need at least 15 fields. Later fields are
	/// read only when present: 15 base properties, 16 hidden flag, 17 to 22 slot qualities, 23 to
	/// 28 slot accessories, then cloth type, broken model, source, rarity, fragment amount, initial
	/// level and buff limit. After parsing, an empty table for any type except None and Headgear
	/// raises the data-error flag.
	/// </summary>
	public void LoadEquipInfoData()
	{
		string txt = LoadTextData( "equip_info" , string.Empty, true );

		ParseTextData( txt, ( fields ) =>
		              {
			if (fields.Length < 15)
			{
				// Each row overwrites this flag, so after loading it reflects only the last row
				// processed.
				m_LoadEquipInfoSuccess = false;
				Debug.Log("There are not enough fields in equip_info");
				return;
			}
			
			InventoryInfo info = new InventoryInfo();
			string strid = fields[ 0 ];
			// A leading '-' marks a hidden entry and is stripped from the id. When field 16 is
			// present, it sets m_dontOpen again and takes precedence.
			if (strid[ 0 ] == '-')
			{
				info.m_id = strid.Substring ( 1 );
				info.m_dontOpen = true;
			}
			else
			{
				info.m_id = strid;
				info.m_dontOpen = false;
			}
			
			// Rows whose raw id field begins with "04" are dropped before anything is stored.
			if( strid.Substring( 0 , 2 ) == "04" )
			{
				// 道具以外
				return; 
			}
			
			info.m_type = GetInventoryTypeById(info.m_id);
			info.m_name = CSLocalization.Get( fields[ 1 ] );
			info.m_levelAddition = new List<List<float>>();
			// Fields 2 to 6 are JSON arrays, which gives exactly five addition lists.
			// GetEquip_Init_PropertyValue indexes them by initial level minus one.
			for (int i = 2; i <= 6; i++)
			{
				List<float> levelAdditionRate = new List<float>();
				ArrayList levelEntries = (ArrayList)MiniJSON.jsonDecode( fields[ i ] );
				foreach( object levelEntryValue in levelEntries )
				{
					levelAdditionRate.Add(float.Parse (levelEntryValue.ToString()));
				}
				info.m_levelAddition.Add(levelAdditionRate);
			}
			info.m_sellPrice = int.Parse( fields[ 7 ] );
			info.m_buyPrice = new List<int>();
			// Keeps only the values of the JSON object, in the order the Hashtable enumerates
			// them, and discards the keys.
			Hashtable buyPriceHashtable = (Hashtable)MiniJSON.jsonDecode( fields[ 8 ] );
			foreach( DictionaryEntry element in buyPriceHashtable )
			{
				info.m_buyPrice.Add( int.Parse( element.Value.ToString() ) );
			}
			info.m_description = CSLocalization.Get( fields[ 9 ] );
			info.m_equippedLevel = int.Parse( fields[ 10 ] );
			info.m_suitId = fields[ 11 ];
			info.m_icon = fields[ 12 ];
			info.m_model = fields[ 13 ];
			if(string.IsNullOrEmpty(info.m_model))
			{
				info.m_model = GetDefaultModelByIventoryType(info.m_type);
				Debug.LogWarning("裝備:"+ info.m_id + "-"+ info.m_name + " 沒有指定模型資料");
			}
			info.Quality = int.Parse( fields[ 14 ] );
			// Gives a fresh record six empty slots, so CheckQualityUp sees six slots but none
			// filled.
			if( info.Slot.Count <= 0 )
			{
				for( int i = 0; i < 6; i++ )
				{
					info.Slot.Add( string.Empty );
				}
			}
			// The record is stored before the optional fields are parsed. Later assignments still
			// reach the stored entry because the table holds the same object.
			if(this.m_inventoryDatabase.ContainsKey(info.m_type))
			{
				m_LoadEquipInfoSuccess = true;
				if(!this.m_inventoryDatabase[info.m_type].ContainsKey(info.m_id))
				{
					this.m_inventoryDatabase[info.m_type].Add(info.m_id, info);
				}
				else
				{
					this.m_inventoryDatabase[info.m_type][info.m_id] = info;
				}
			}
			else
			{
				m_LoadEquipInfoSuccess = false;
				Debug.Log("(id:" +  info.m_id +" name:" + info.m_name +")" +info.m_type + "'s inventory table doesn't exist!");
			}
			
			if( fields.Length > 15 )
			{
				// Each array element becomes the base attribute at its position, starting at index
				// 0.
				ArrayList baseProperty = (ArrayList)MiniJSON.jsonDecode( fields[ 15 ] );
				for( int i = 0 ; i< baseProperty.Count ; ++i )
				{
					info.m_EquipBaseProperty.AddAttribute( i , float.Parse( baseProperty[ i ].ToString() ) );
				}
				
			}
			if( fields.Length > 16 )
			{
				info.m_dontOpen = int.Parse( fields[ 16 ] ) == 0 ? false : true;
			}

			// QualityMaxAccessory
			if( fields.Length > 22 )
			{
				// Slots are keyed 1 to 6, each with six required qualities. Missing entries stay 0
				// and entries past the sixth are ignored.
				info.m_SlotQualityRequires = new Dictionary<int, int[]>();
				for( int i = 0; i < 6; i++ )
				{
					int[] qualityRequire = new int[ 6 ];
					for( int j = 0; j < qualityRequire.Length; j++ )
						qualityRequire[ j ] = 0;

					ArrayList slotQuality = (ArrayList)MiniJSON.jsonDecode( fields[ i + 17 ] );
					for( int j = 0; j < slotQuality.Count; j++ )
					{
						if( j >= qualityRequire.Length )
						{
							continue;
						}
						qualityRequire[ j ] = int.Parse( slotQuality[ j ].ToString() );
					}

					info.m_SlotQualityRequires.Add( i + 1, qualityRequire );
				}
			}

			// QualityMaxAccessory
			if( fields.Length > 28 )
			{
				for( int i = 0; i < 6; i++ )
				{
					string[] accessoryRequires = new string[ 6 ];
					for( int j = 0; j < accessoryRequires.Length; j++ )
						accessoryRequires[ j ] = string.Empty;
					
					// Accessory requirements use the same 1 to 6 keys and six-entry padding, with
					// empty strings for missing entries.
					ArrayList slotItem = (ArrayList)MiniJSON.jsonDecode( fields[ i + 23 ] );
					for( int j = 0; j < slotItem.Count; j++ )
					{
						if( j >= accessoryRequires.Length )
						{
							continue;
						}
						accessoryRequires[ j ] = slotItem[ j ].ToString();
					}
					
					info.m_SlotAccessoryRequires.Add( i + 1, accessoryRequires );
				}

				// Raises m_QualityMax by one for each slot whose first requirement is non-empty
				// and stops at the first empty one. Requirements in slots 1 to 4 with slot 5 empty
				// add 4.
				foreach( KeyValuePair<int, string[]> element in info.m_SlotAccessoryRequires )
				{
					if( element.Value[ 0 ] != string.Empty )
					{
						info.m_QualityMax ++;
					}
					else
						break;
				}
			}

			//衣服類別
			if (fields.Length > 29)
			{
				info.m_ClothType = int.Parse( fields[ 29 ] );
			}

			// m_BrokenModel
			if( fields.Length > 30 )
			{
				info.m_BrokenModel = fields[ 30 ];
			}
			if(string.IsNullOrEmpty( info.m_BrokenModel ))
			{
				info.m_BrokenModel = string.Empty;
			}

			// m_fromWhere
			if (fields.Length > 31)
			{
				info.m_fromWhere = fields[ 31 ];
			}
			
			if (fields.Length > 32)
			{
				// Rarity is stored in upper case, and an empty field becomes the name of
				// RareType.Max. When the field is absent, m_Rare keeps whatever value the record
				// was created with.
				info.m_Rare = fields[ 32 ].ToUpper();
				if( string.IsNullOrEmpty( info.m_Rare ) )
				{
					info.m_Rare = RareType.Max.ToString();
				}
			}
			
			if (fields.Length > 33)
			{
				info.m_ToFragmentAmount = int.Parse( fields[ 33 ] );
			}

			if( fields.Length > 34 )
			{
				info.m_initLv = int.Parse( fields[ 34 ] );
			}


			if( fields.Length > 35 )
			{
				info.m_BuffLimit = int.Parse( fields[ 35 ] );
			}

			// Clamped after all fields are read, so both a missing field 34 and a value below 1
			// end at level 1. This keeps the index in GetEquip_Init_PropertyValue non-negative.
			if(info.m_initLv < 1)
			{
				info.m_initLv = 1;
			}
		} );
		
		// Stops at the first empty table, so at most one data-error report is made.
		foreach( KeyValuePair<InventoryType, InventoryTable> pair in m_inventoryDatabase )
		{
			if( pair.Key == InventoryType.None )
			{
				continue;
			}
			if (pair.Key == InventoryType.Headgear)
			{
				continue;
			}
			if( pair.Value.Count == 0 )
			{
				if(CSTalkingData.s_instance != null)
				{
					CSTalkingData.s_instance.OnEvent( "資料錯誤" , "txt" , "equip_info - equip" );
				}
				Debug.LogWarning("資料錯誤txt equip_info-equip");
				s_IsDataError = true;
				return;
			}
		}
	}

	#endregion

	#region event time

	/// <summary>
	/// SortData orders the list ascending, so the first entry later than the current local time is
	/// today's next event. The clock is read as hour times 100 plus minute. At 13:05 that is 1305,
	/// so for times 0900, 1200 and 1800 the 1800 entry is returned. At 19:00 no entry is later, so
	/// the first non-null entry, the earliest, is returned. An unparseable time becomes 0 and is
	/// never later than now.
	/// </summary>
	public EventTimeInfo GetNextEventTimeInfoByType( EventTimeCode type )
	{
		if(! m_eventTimeTable.ContainsKey(type))
			return null;
		
		List<EventTimeInfo> timeList = m_eventTimeTable[type];
		EventTimeInfo nextEvent = null;
		DateTime now = DateTime.Now;
		for( int i = 0; i < timeList.Count;  ++i)
		{
			EventTimeInfo current = timeList[i];
			if(current == null)
				continue;

			int timeInfo = 0;
			int.TryParse(current.m_TimeString, out timeInfo);

			if(now.Hour * 100 + now.Minute < timeInfo) //找到
			{
				return current; 
			}
			else
			{
				if(nextEvent == null)
				{
					nextEvent = current;
				}
			}
		} // 都小於 回傳第一個

		return nextEvent;
	}

	/// <summary>
	/// Each system_time_info row gives a time in field 0 and three flags: PVP market refresh,
	/// normal market refresh and AP recovery. A flag of 1 adds the time to that code's list. The
	/// lists are created even when no flag is set, so all three keys exist after any row with four
	/// fields. Sorting runs once, after all rows.
	/// </summary>
	private void LoadEventTimeList()
	{
		string txt = LoadTextData("system_time_info" , "UrlFile", true );
		
		ParseTextData( txt, ( fields ) =>
		{
			// get market data
			if( fields.Length < 4 )
			{
				Debug.Log( "There are not enough fields in system_time_info" );
				return;
			}
			
			string timeString = fields[0];
			
			// pvp商城刷新時間
			EventTimeCode pvpMarketType = EventTimeCode.PVP_Market_Refresh;
			if( !m_eventTimeTable.ContainsKey( pvpMarketType ) ) m_eventTimeTable.Add( pvpMarketType, new List<EventTimeInfo>() );
			
			int pvpTarget = int.Parse( fields[1] );
			if( pvpTarget == 1 )
			{
				EventTimeInfo pvpinfo = new EventTimeInfo();
				pvpinfo.m_EventTimeCode = pvpMarketType;
				pvpinfo.m_TimeString = timeString;

				m_eventTimeTable[ pvpMarketType ].Add( pvpinfo );
			}
	
			
			// 一般商城刷新時間
			EventTimeCode normalMarketType = EventTimeCode.Normal_Market_Refresh;
			if( !m_eventTimeTable.ContainsKey( normalMarketType ) ) m_eventTimeTable.Add( normalMarketType, new List<EventTimeInfo>() );
			
			int normalTarget = int.Parse( fields[2] );
			if( normalTarget == 1 )
			{
				EventTimeInfo normalInfo = new EventTimeInfo();
				normalInfo.m_EventTimeCode = normalMarketType;
				normalInfo.m_TimeString = timeString;
				
				m_eventTimeTable[ normalMarketType ].Add( normalInfo );
			}
			
			
			// 體力回復時間
			EventTimeCode getAPType = EventTimeCode.Get_AP;
			if( !m_eventTimeTable.ContainsKey( getAPType ) ) m_eventTimeTable.Add( getAPType, new List<EventTimeInfo>() );
			
			int getAPTarget = int.Parse( fields[3] );
			if( getAPTarget == 1 )
			{
				EventTimeInfo getAPInfo = new EventTimeInfo();
				getAPInfo.m_EventTimeCode = getAPType;
				getAPInfo.m_TimeString = timeString;
				
				m_eventTimeTable[ getAPType ].Add( getAPInfo );
			}
		});
		
		
		SortData();
	}

	/// <summary>
	/// Sorts each of the three lists ascending by numeric time, then numbers the entries from 1 in
	/// that order. For times 1200, 0900 and 1800 the result is 0900, 1200, 1800 with m_TimingIndex
	/// 1, 2 and 3.
	/// </summary>
	private void SortData()
	{
		// 體力回復之時間
		if( m_eventTimeTable.ContainsKey( EventTimeCode.Get_AP ) )
		{
			List<EventTimeInfo> listData = m_eventTimeTable[ EventTimeCode.Get_AP ];
			if( listData != null )
			{
				for( int i = 0; i < listData.Count; i++ )
				{
					for( int j = i + 1; j < listData.Count; j++ )
					{
						EventTimeInfo info1 = listData[ i ];
						EventTimeInfo info2 = listData[ j ];
						// When an earlier position holds a later time, the two entries swap
						// places. Reinserting info2 at i shifts info1 to i + 1, and moving info1
						// to j completes the exchange while the entries between stay where they
						// were.
						if( CompareTime(info1, info2) == 1 )
						{
							listData.Remove( info2 );
							listData.Insert( i, info2 );
							
							listData.Remove( info1 );
							listData.Insert( j, info1 );
						}
					}
				}
				
				for( int i = 0; i < listData.Count; i++ )
				{
					listData[ i ].m_TimingIndex = i + 1;
				}
			}
		}
		
		// 一般商店刷新時間
		if( m_eventTimeTable.ContainsKey( EventTimeCode.Normal_Market_Refresh ) )
		{
			List<EventTimeInfo> listData = m_eventTimeTable[ EventTimeCode.Normal_Market_Refresh ];
			if( listData != null )
			{
				for( int i = 0; i < listData.Count; i++ )
				{
					for( int j = i + 1; j < listData.Count; j++ )
					{
						EventTimeInfo info1 = listData[ i ];
						EventTimeInfo info2 = listData[ j ];
						if( CompareTime(info1, info2) == 1 )
						{
							listData.Remove( info2 );
							listData.Insert( i, info2 );
							
							listData.Remove( info1 );
							listData.Insert( j, info1 );
						}
					}
				}
				
				for( int i = 0; i < listData.Count; i++ )
				{
					listData[ i ].m_TimingIndex = i + 1;
				}
			}
		}
		
		// PVP商店刷新時間
		if( m_eventTimeTable.ContainsKey( EventTimeCode.PVP_Market_Refresh ) )
		{
			List<EventTimeInfo> listData = m_eventTimeTable[ EventTimeCode.PVP_Market_Refresh ];
			if( listData != null )
			{
				for( int i = 0; i < listData.Count; i++ )
				{
					for( int j = i + 1; j < listData.Count; j++ )
					{
						EventTimeInfo info1 = listData[ i ];
						EventTimeInfo info2 = listData[ j ];
						if( CompareTime(info1, info2) == 1 )
						{
							listData.Remove( info2 );
							listData.Insert( i, info2 );
							
							listData.Remove( info1 );
							listData.Insert( j, info1 );
						}
					}
				}
				
				for( int i = 0; i < listData.Count; i++ )
				{
					listData[ i ].m_TimingIndex = i + 1;
				}
			}
		}
	}
	
	/// <summary>
	/// Times compare as integers, so "0900" and "900" are equal. int.Parse throws on a non-numeric
	/// time, unlike the TryParse in GetNextEventTimeInfoByType.
	/// </summary>
	private int CompareTime( EventTimeInfo entry1, EventTimeInfo entry2 )
	{
		int time1 = int.Parse( entry1.m_TimeString );
		int time2 = int.Parse( entry2.m_TimeString );
		
		if( time1 < time2 )
		{
			return -1;
		}
		else if( time1 > time2 )
		{
			return 1;
		}
		else
		{
			return 0;
		}
	}

	#endregion
	
	#region exp
	/// <summary>
	/// Reads lv_info into m_ExpData keyed by level and tracks the highest level in m_MaxLevel. Rows
	/// where GetIntData returns int.MinValue for the level are skipped.
	/// </summary>
	private void LoadExpData()
	{
		string txt = LoadTextData( "lv_info" , string.Empty, true );

		ParseTextData( txt, ( fields ) =>
		{
			
			int Lv = CSCommonFunctionScript.GetIntData( fields , 0 , string.Empty );
			if( Lv != int.MinValue )
			{
				CSExp CurrentExp = new CSExp();

				CurrentExp.m_Lv = Lv;
				CurrentExp.m_Hallroad = CSCommonFunctionScript.GetIntData( fields , 1 , string.Empty );
				CurrentExp.m_MaxAP = CSCommonFunctionScript.GetIntData( fields , 2 , string.Empty );
				CurrentExp.m_LevelUpAP = CSCommonFunctionScript.GetIntData( fields , 3 , string.Empty );
				CurrentExp.m_Role = CSCommonFunctionScript.GetIntData( fields , 4 , string.Empty );

				m_ExpData.Add( Lv , CurrentExp );

				if( Lv > m_MaxLevel ) m_MaxLevel = Lv;

			}
		} );
	}

	public CSExp GetMaxExpData()
	{
		return GetExpData( m_MaxLevel );
	}

	/// <summary>
	/// An unknown level is logged and gets the highest level's data, so levels beyond the table
	/// clamp to the top row.
	/// </summary>
	public CSExp GetExpData( int Lv)
	{
		if(!m_ExpData.ContainsKey(Lv))
		{
			Debug.Log("can not found exp lv:"+  Lv);
			return m_ExpData[m_MaxLevel]; // 最大等級
		}
		return m_ExpData[Lv];
	}


	public int GetHallroadExp( int Lv )
	{
		// The null branch covers only a stored null entry, because GetExpData already maps unknown
		// levels to the maximum.
		CSExp info = GetExpData( Lv );
		if( info == null ) 
		{
			Debug.Log("can not found hallroad exp:" + Lv);
			info = GetMaxExpData();
		}
		return info.m_Hallroad;
	}

	public int GetRoleExp( int Lv )
	{
		CSExp info = GetExpData( Lv );
		if( info == null ) 
		{
			Debug.Log("can not found role exp:" + Lv);
			info = GetMaxExpData();
		}
		return info.m_Role;
	}

	public int GetMaxAP( int Lv )
	{
		CSExp info = GetExpData( Lv );
		if( info == null )
		{
			Debug.Log("can not found max ap:" + Lv);
			info = GetMaxExpData();
		}
		return info.m_MaxAP;
	}

	public int GetLevelUpAP( int Lv )
	{
		CSExp info = GetExpData( Lv );
		if( info == null )
		{
			Debug.Log("can not found level up ap:" + Lv);
			info = GetMaxExpData();
		}
		return info.m_LevelUpAP;
	}
	#endregion

	#region fragment
	public FragmentTable GetFragmentTable()
	{
		return this.m_fragmentTable;
	}

	public  FragmentInfo GetFragmentInfoById( string id )
	{
		if( !String.IsNullOrEmpty( id ) && m_fragmentTable.ContainsKey( id ) )
		{
			return m_fragmentTable[ id ];
		}

		return null;
	}

	/// <summary>
	/// Resolves the fragment's target as equipment, then logistics, then item, and uses the first
	/// kind found. For owned equipment or logistics, the requirement at the current level decides.
	/// An owned piece at level 0, or at s_MaxStarCount or above, cannot combine. An unowned piece
	/// needs m_condition[0], and items always use m_condition[0]. A target of none of the three
	/// kinds gives false.
	/// </summary>
	public bool IsFragementCombinable( string fragmentid )
	{
		FragmentInfo info = GetFragmentInfoById( fragmentid );
		if( info == null ) return false;
		// 一般裝備
		InventoryInfo equipmentInfo = instance.GetInventoryInfoById( info.m_correspondingEquipment );
		if( equipmentInfo != null )
		{
			if( equipmentInfo.m_currentOwn )
			{
				if(equipmentInfo.m_lv >= CSGlobalScript.s_MaxStarCount)
					return false;

				if(equipmentInfo.m_lv > 0 && 
				   equipmentInfo.m_lv < CSGlobalScript.s_MaxStarCount)
				{
					return info.Amount >= info.m_condition[ equipmentInfo.m_lv ];
				}

				return false;
			}

			return info.Amount >= info.m_condition[ 0 ];
		}
		
		// 後勤用品
		LogisticsInfo logisticsInfo = instance.GetLogisticsInfoById( info.m_correspondingEquipment );
		if( logisticsInfo != null )
		{
			if( logisticsInfo.m_currentOwn )
			{
				if(logisticsInfo.m_lv >= CSGlobalScript.s_MaxStarCount)
					return false;
				
				if(logisticsInfo.m_lv > 0 && 
				   logisticsInfo.m_lv < CSGlobalScript.s_MaxStarCount)
				{
					return info.Amount >= info.m_condition[ logisticsInfo.m_lv ];
				}

				return false;
			}
			
			return info.Amount >= info.m_condition[ 0 ];
		}

		// 道具
		ItemInfo itemInfo = instance.GetItemInfoById( info.m_correspondingEquipment );
		if( itemInfo != null )
		{
			return info.Amount >= info.m_condition[ 0 ];
		}
		return false;
	}

	/// <summary>
	/// Sets every held count to zero and keeps the loaded definitions.
	/// </summary>
	public void ClearFragmentData()
	{
		foreach( KeyValuePair<string,FragmentInfo> element in m_fragmentTable )
		{
			element.Value.Amount = 0;
		}
	}

	/// <summary>
	/// Parses fragment_info rows into m_fragmentTable, and a later row with the same id replaces
	/// the earlier one. Fields 6 to 15 alternate star requirement and combine cost for stars 0 to
	/// 4, so s_MaxStarCount must be at least 5. Icons are copied only when the target is already in
	/// the equipment tables, so equip_info must be loaded first for them to appear. An empty table
	/// raises the data-error flag.
	/// </summary>
	private void LoadFragmentInfoData()
	{
		string txt = LoadTextData( "fragment_info" , string.Empty, true );

		ParseTextData( txt, ( fields ) => 
		{
			if (fields.Length < 7)
			{
				Debug.Log("There are not enough fields in fragment_info");
				return;
			}

			FragmentInfo info = new FragmentInfo();

			// Basic Info
			info.m_id = fields[ 0 ];
			info.m_name = CSLocalization.Get( fields[ 1 ] );
			info.m_description = CSLocalization.Get( fields[ 2 ] );
			info.m_correspondingEquipment = fields[ 3 ];
			// Target kinds other than these four leave m_fragmentType at its default.
			if( instance.GetDataTypeById( info.m_correspondingEquipment ) == DataType.Equipment )
			{
				info.m_fragmentType = FragmentType.Equipment;
			}
			else if( instance.GetDataTypeById( info.m_correspondingEquipment ) == DataType.Item )
			{
				info.m_fragmentType = FragmentType.Accessory;
			}
			else if( instance.GetDataTypeById( info.m_correspondingEquipment ) == DataType.Blueprint )
			{
				info.m_fragmentType = FragmentType.Blueprint;
			}
			else if( instance.GetDataTypeById( info.m_correspondingEquipment ) == DataType.Logistics )
			{
				info.m_fragmentType = FragmentType.Supply; // 只有增幅
			}
			info.m_buyPrice = new List< int >();
			Hashtable buyPriceHashtable = (Hashtable)MiniJSON.jsonDecode( fields[ 4 ] );
			foreach( object priceValue in buyPriceHashtable.Values )
			{
				info.m_buyPrice.Add( int.Parse( priceValue.ToString() ) );
			}
			info.m_sellPrice = int.Parse( fields[ 5 ] );
			
			info.m_condition = new int[ CSGlobalScript.s_MaxStarCount ];
			info.m_combineCostPrice = new int[ CSGlobalScript.s_MaxStarCount ];
			
			info.m_condition[ 0 ] = int.Parse( fields[ 6 ] );
			InventoryInfo inv = GetInventoryInfoById(info.m_correspondingEquipment);

			if(inv != null)
			{
				info.m_icon = inv.m_icon;
			}
			info.m_combineCostPrice[ 0 ] = int.Parse( fields[ 7 ] );
			info.m_condition[ 1 ] = int.Parse( fields[ 8 ] );
			info.m_combineCostPrice[ 1 ] = int.Parse( fields[ 9 ] );
			info.m_condition[ 2 ] = int.Parse( fields[ 10 ] );
			info.m_combineCostPrice[ 2 ] = int.Parse( fields[ 11 ] );			
			info.m_condition[ 3 ] = int.Parse( fields[ 12 ] );
			info.m_combineCostPrice[ 3 ] = int.Parse( fields[ 13 ] );			
			info.m_condition[ 4 ] = int.Parse( fields[ 14 ] );
			info.m_combineCostPrice[ 4 ] = int.Parse( fields[ 15 ] );

			// Counts the leading positive requirements and stops at the first zero or negative
			// one. Requirements 10, 20, 40, 0, 50 raise m_starMaxLv by 3.
			foreach( int condition in info.m_condition )
				if( condition > 0 )
				{
					info.m_starMaxLv ++;
				} else {
					break;
				}

			if ( fields.Length > 16 )
			{
				info.m_fromWhere = fields [ 16 ];
			}

			if( !m_fragmentTable.ContainsKey( info.m_id ) )
			{
				m_fragmentTable.Add( info.m_id, info );
			}
			else
			{
				m_fragmentTable[ info.m_id ] = info;
			}
		} );

		if ( m_fragmentTable.Count == 0 ) 
		{
			if(CSTalkingData.s_instance != null)
			{
				CSTalkingData.s_instance.OnEvent( "資料錯誤" , "txt" , "fragment_info" );
			}
			Debug.LogWarning("資料錯誤txt fragment_info");
			s_IsDataError = true;
		}

	}
	#endregion

	#region invite data
	/// <summary>
	/// Appends entertain_info rows to m_InviteData in file order. When field 1 is not empty, it is
	/// a JSON object whose keys become reward ids and whose integer values become amounts.
	/// </summary>
	private void LoadInviteData()
	{
		string txt = LoadTextData( "entertain_info" , string.Empty, true );

         ParseTextData( txt, ( fields ) =>
		{
			CSInviteData info = new CSInviteData();
			info.m_AccCount = CSCommonFunctionScript.GetIntData( fields , 0 , string.Empty ); // 好人數不算本人

			if( ( fields[ 1 ] != null ) && ( fields[ 1 ] != string.Empty 
			       
			       ) )
			{
				Hashtable RewardHashtable = (Hashtable)MiniJSON.jsonDecode( fields[ 1 ] );
				foreach( DictionaryEntry element in RewardHashtable )
				{
					info.m_Reward.Add( NewRewardInfo( element.Key.ToString(), int.Parse( element.Value.ToString() ), string.Empty, 0 ) );
				}
			}
			
			m_InviteData.Add(info);
		} );
	}
	
	public List< CSInviteData > GetInviteData()
	{
		return m_InviteData;
	}
	#endregion
	#region item
	public ItemTable GetItemTable()
	{
		return this.m_itemTable;
	}

	public ItemInfo GetItemInfoById( string id )
	{
		if( !String.IsNullOrEmpty( id ) && m_itemTable.ContainsKey( id ) )
		{
			return m_itemTable[ id ];
		}

		return null;
	}
	
	/// <summary>
	/// Scans linearly for the first item whose blueprint produces this equipment. Returns null when
	/// no item does or the id is empty.
	/// </summary>
	public ItemInfo GetItemOfBlueprintByEquipId( string equipId )
	{
		if( !String.IsNullOrEmpty( equipId ) )
		{
			foreach( ItemInfo info in m_itemTable.Values )
			{
				if( ( info.m_BlueprintEquip != null ) && ( info.m_BlueprintEquip.m_id == equipId ) )
				{
					return info;
				}
			}
		}

		return null;
	}
	#endregion
}
