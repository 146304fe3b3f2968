/*
 * Static helpers shared by fight and UI code. They hold fixed tuning constants and builders that
 * return a fresh Hashtable of action parameters keyed by strings such as "Direction" and
 * "RoleState". They also map enums or indices to localized text and to sprite or model names. The
 * fight AI helpers pack a behaviour group, fist and mode into one integer ID and unpack it with
 * matching arithmetic. Other methods read global game state (tutorial, current chapter, player
 * buffs) to decide which fight buttons show, what reward multipliers apply and which outfit model
 * a chapter stage uses.
 */
using System.Collections;
using UnityEngine;

public class CSGlobalScript : MonoBehaviour
{
	// -------------------------------------------------------
	public static float s_PositiveAndNormalAttributeValue { get { return 130; } }
	public static float s_NormalAndWeakAttributeValue { get { return 70; } }
	public static float s_StandardAttributeValue { get { return 100; } }
	// -------------------------------------------------------
	public static int s_MaxStarCount { get { return 5; } }
	public static int s_MaxBaseTrainPoint { get { return 10; } }
	public static int s_MaxItemCount { get { return 999; } }
	// -------------------------------------------------------
	public static Hashtable s_RightDefaultParameter
	{
		get
		{
			Hashtable _param = new Hashtable();
			_param.Add("Direction", DIRECTION_TYPE.RIGHT);
			return _param;
		}
	}
	public static Hashtable s_CenterDefaultParameter
	{
		get
		{
			Hashtable _param = new Hashtable();
			_param.Add("Direction", DIRECTION_TYPE.CENTER);
			return _param;
		}
	}
	public static Hashtable s_LeftDefaultParameter
	{
		get
		{
			Hashtable _param = new Hashtable();
			_param.Add("Direction", DIRECTION_TYPE.LEFT);
			return _param;
		}
	}
	/// <summary>
	/// Keys are plain strings, so a misspelling here produces a table with a different key rather
	/// than a compile error.
	/// </summary>
	public static Hashtable s_KOLoseParameter(ROLE_STATE SetState, int ActionIndex)
	{
		Hashtable _param = new Hashtable();
		_param.Add("RoleState", SetState);
		_param.Add("ActionIndex", ActionIndex);
		return _param;
	}
	public static Hashtable s_HitParameter(DIRECTION_TYPE dir, ROLE_STATE SetState)
	{
		Hashtable _param = new Hashtable();
		_param.Add("Direction", dir);
		_param.Add("RoleState", SetState);
		return _param;
	}
	public static Hashtable s_DizzyParameter(DIRECTION_TYPE dir, float time)
	{
		Hashtable _param = new Hashtable();
		_param.Add("Direction", dir);
		_param.Add("Timer", time);
		return _param;
	}
	public static Hashtable s_ForSkillParameter(int ActionIndex)
	{
		Hashtable _param = new Hashtable();
		_param.Add("ActionIndex", ActionIndex);
		return _param;
	}
	// -------------------------------------------------------
	// -------------------------------------------------------
	public static Color s_ButtonTextColor { get { return new Color(1f, 1f, 1f); } }
	public static Color s_AttributePositiveColor { get { return new Color(0, 1f, 70f / 255f); } }
	public static Color s_AttributeNegativeColor { get { return new Color(1f, 0, 0); } }
	// -------------------------------------------------------
	public static string s_GetCheckbox(bool enabled)
	{
		if (enabled)
			return "checkbox_blue";
		else
			return "checkbox_gray";
	}
	// -------------------------------------------------------
	public static string s_GetFText_Red(int index)
	{
		string _model = "UI_FText_Hit" + index;
		return _model;
	}
	public static string s_GetFText_Red(string index)
	{
		string _model = "UI_FText_Hit" + index;
		return _model;
	}
	public static string s_GetFText_Blue(int index)
	{
		string _model = "UI_FTextB_Hit" + index;
		return _model;
	}
	public static string s_GetFText_Blue(string index)
	{
		string _model = "UI_FTextB_Hit" + index;
		return _model;
	}
	public static string s_GetFText_Gray(int index)
	{
		string _model = "UI_FTextG_Hit" + index;
		return _model;
	}
	public static string s_GetFText_Gray(string index)
	{
		string _model = "UI_FTextG_Hit" + index;
		return _model;
	}
	// -------------------------------------------------------
	public static string s_FightModeText(CSDatabase.FIGHTMODE FightMode)
	{
		if (FightMode == CSDatabase.FIGHTMODE.ATTACK) { return Localization.Get("BattleHelp_Attack"); }
		if (FightMode == CSDatabase.FIGHTMODE.DODGE) { return Localization.Get("BattleHelp_Dodg"); }
		if (FightMode == CSDatabase.FIGHTMODE.DEFENSE) { return Localization.Get("BattleHelp_Defense"); }
		return Localization.Get("FightMode");
	}
	public static string s_FightModeIcon(CSDatabase.FIGHTMODE FightMode)
	{
		if (FightMode == CSDatabase.FIGHTMODE.ATTACK) { return "H_button_05"; }
		if (FightMode == CSDatabase.FIGHTMODE.DODGE) { return "H_button_04"; }
		if (FightMode == CSDatabase.FIGHTMODE.DEFENSE) { return "H_button_06"; }
		return string.Empty;
	}
	// -------------------------------------------------------
	public static string s_FightFistText(CSDatabase.FISTTYPE FightFist)
	{
		if (FightFist == CSDatabase.FISTTYPE.JAB) { return Localization.Get("BattleHelp_Jab"); }
		if (FightFist == CSDatabase.FISTTYPE.HOOK) { return Localization.Get("BattleHelp_Hook"); }
		if (FightFist == CSDatabase.FISTTYPE.UPPER) { return Localization.Get("BattleHelp_UpperCut"); }
		return Localization.Get("FightFist");
	}
	public static string s_FightFistIcon(CSDatabase.FISTTYPE FightFist)
	{
		if (FightFist == CSDatabase.FISTTYPE.JAB) { return "H_button_01"; }
		if (FightFist == CSDatabase.FISTTYPE.HOOK) { return "H_button_02"; }
		if (FightFist == CSDatabase.FISTTYPE.UPPER) { return "H_button_03"; }
		return string.Empty;
	}
	// -------------------------------------------------------
	public static string s_FightIcon_TimeSpeed(int Speed_Multiply_Ten)
	{
		return "UI_timespeed_" + Speed_Multiply_Ten;
	}
	// -------------------------------------------------------
	public static bool s_FightModeDisplay(int type) //攻防閃按鈕顯示與否
	{
		// type selects the button: 0 attack, 1 dodge, 2 defense, as the inline notes say. Any
		// other value reaches the final return false. The BattleAI tutorial check comes first, so
		// that tutorial shows every button even when the general tutorial rule would hide them
		// outside the FIGHTING state.
		if (CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BattleAI)
			return true;
		if(CSTutorialManager.Instance.IsInTutorial() && CSGameManager.s_GameState != CSGameManager.GameState.FIGHTING)
			return false;
		switch (CSGameManager.s_ChapterData.m_Type) 
		{
		case CSDatabase.CSChapterType.Noraml:	//一般關卡
			{
				// Counts evaluation entries equal to 1 or 2. Dodge and defense unlock only with at
				// least two such entries and m_PosType 1, e.g. entries {1,2,0} count 2 and pass,
				// {1,0,0} count 1 and fail.
				int _cnt = 0;
				foreach(int _state in CSGameManager.s_ChapterData.m_Evaluate)
				{
				if(_state == 1 || _state == 2)
					_cnt++;
				}

				if (type == 0) 
				{
					return true; //是否顯示攻擊按鈕
				}
				else if (type == 1) 
				{
					return (_cnt >= 2 && CSGameManager.s_ChapterData.m_PosType == 1); //是否顯示閃避按鈕
				}
				else if (type == 2) 
				{
					return (_cnt >= 2 && CSGameManager.s_ChapterData.m_PosType == 1); //是否顯示防護按鈕
				}
			}
			break;
		// In PVP the attack button is hidden, dodge always shows, and defense shows only while the
		// game state is FIGHTING.
		case CSDatabase.CSChapterType.PVP:		//PVP關
			{
				if (type == 0) 
				{
					return false; //是否顯示攻擊按鈕
				}
				else if (type == 1) 
				{
					return true; //是否顯示閃避按鈕
				}
				else if (type == 2) 
				{
					if(CSGameManager.s_GameState == CSGameManager.GameState.FIGHTING)
						return true;//是否顯示防護按鈕
					else
						return false;
				}
			}
			break;

		// OutSide and Special share one branch that shows all three buttons.
		case CSDatabase.CSChapterType.OutSide:
		case CSDatabase.CSChapterType.Special:
				if (type == 0) 
				{
					return true; //是否顯示攻擊按鈕
				}
				if (type == 1) 
				{
					return true; //是否顯示閃避按鈕
				}
				if (type == 2) 
				{
					return true; //是否顯示防護按鈕
				}
			break;

		// Any other chapter type shows only the attack button.
		default:
			{
				if (type == 0) 
				{
					return true; //是否顯示攻擊按鈕
				}
				else if (type == 1) 
				{
					return false; //是否顯示閃避按鈕
				}
				else if (type == 2) 
				{
					return false; //是否顯示防護按鈕
				}
			}
			break;
		}
		return false;
	}
	// -------------------------------------------------------
	public static CSDatabase.AIBehaviorMode s_FightAIGroup(int typeId)
	{
		// IDs start at 1001 and come in blocks of nine per behaviour group, so the block number is
		// the group, e.g. 1014 gives 13 / 9 = 1.
		typeId = typeId - 1001;
		typeId = typeId / 9;
		return (CSDatabase.AIBehaviorMode)typeId;
	}
	public static int s_FightAIType(CSDatabase.FIGHTMODE mode, CSDatabase.FISTTYPE fist, CSDatabase.AIBehaviorMode groupType)
	{
		// Builds 1000 + group * 9 + fist offset 1..3 + mode offset 0, 3 or 6. For example, group
		// 1, HOOK and DODGE give 1000 + 9 + 2 + 3 = 1014. An unmatched fist or mode adds nothing.
		int _type = 1000 + (int)groupType * 9;
		switch (fist)
		{
			case CSDatabase.FISTTYPE.JAB: _type += 1; break;
			case CSDatabase.FISTTYPE.HOOK: _type += 2; break;
			case CSDatabase.FISTTYPE.UPPER: _type += 3; break;
		}
		switch (mode)
		{
			case CSDatabase.FIGHTMODE.ATTACK: _type += 0; break;
			case CSDatabase.FIGHTMODE.DODGE: _type += 3; break;
			case CSDatabase.FIGHTMODE.DEFENSE: _type += 6; break;
		}
		return _type;
	}
	public static CSDatabase.FIGHTMODE s_FightAIMode(int typeId)
	{
		// Within a block of nine, the mode is the row of three: 1014 gives 13 % 9 = 4, then 4 / 3
		// = 1, returned as enum value 2. Below 1001 the C# remainder is negative: -1 still divides
		// to 0, but -4 gives -1, fails the range check and yields NONE.
		typeId = typeId - 1001; //通常程式碼都是由0開始算的
		typeId = typeId % 9; //取餘數
		int _fightMode = typeId / 3;
		if (_fightMode + 1 > 0 && _fightMode + 1 <= 3) return (CSDatabase.FIGHTMODE)(_fightMode + 1);
		return CSDatabase.FIGHTMODE.NONE;
	}
	public static CSDatabase.FISTTYPE s_FightAIFist(int typeId)
	{
		// The fist is the column within the row: 1014 gives 4 % 3 = 1, returned as enum value 2. A
		// negative remainder, as 1000 giving -1, fails the range check and yields NONE.
		typeId = typeId - 1001;//通常程式碼都是由0開始算的
		typeId = typeId % 9; //取餘數
		int _fightFist = typeId % 3;
		if (_fightFist + 1 > 0 && _fightFist + 1 <= 3) return (CSDatabase.FISTTYPE)(_fightFist + 1);
		return CSDatabase.FISTTYPE.NONE;
	}
	// -------------------------------------------------------
	public static ArrayList s_SendPacketRate()//算倍率
	{
		// Returns four doubles in a fixed order that readers must index by position: coin, role
		// exp, player exp, stamina. Each buff is a percentage added to 1, e.g. Buff_AddCoin 50
		// gives 1.5. Coin caps at 3 and both exp values at 2.5.
		ArrayList _return = new ArrayList();
		double _coinMultiply = 1 + CSCharManager.instance.m_CSCharControl[(int)ROLE_TYPE.PLAYER].m_BattleSkill_Passive.Buff_AddCoin * 0.01;
		if (_coinMultiply > 3) _coinMultiply = 3; //最大值3倍
		_return.Add(_coinMultiply);
		double _expMultiply = 1 + CSCharManager.instance.m_CSCharControl[(int)ROLE_TYPE.PLAYER].m_RoleInfoAddition.m_AddRoleExp * 0.01;
		if (_expMultiply > 2.5) _expMultiply = 2.5;
		_return.Add(_expMultiply);
		double _playerExpMultiply = 1 + CSCharManager.instance.m_CSCharControl[(int)ROLE_TYPE.PLAYER].m_RoleInfoAddition.m_AddPlayerExp * 0.01;
		if (_playerExpMultiply > 2.5) _playerExpMultiply = 2.5;
		_return.Add(_playerExpMultiply);
		double _staminaMultiply = 1;
		if (_staminaMultiply > 3) _staminaMultiply = 3;
		_return.Add(_staminaMultiply);
		return _return;
	}
	// -------------------------------------------------------
	public static int s_GetChapterStepAngry(int chapterId)
	{
		// Only the last digit of the ID counts: 1032 gives 2 and returns 50. Digits 4 to 9 and
		// negative remainders leave 0.
		chapterId = chapterId % 10; //關卡肉體階段參考
		int _angry = 0;
		switch (chapterId)
		{
		case 0: _angry = 0; break;
		case 1: _angry = 25; break;
		case 2: _angry = 50; break;
		case 3: _angry = 100; break;
		}
		return _angry;
	}
	public static string s_GetChapterStepModel(PART part, CSDatabase.InventoryInfo equipInfo, CSDatabase.ChapterInfo chapterInfo, bool useStep = true)
	{
		string _model = string.Empty;
		if (equipInfo != null) _model = equipInfo.m_model;
		// Headgear and pants start empty whatever is equipped, though the stage logic below may
		// still set them.
		if (part == PART.HEADGEAR) _model = string.Empty; //頭飾尚未實作
		if (part == PART.PANTS) _model = string.Empty; //下裳尚未實作

		// Each check below returns the plain equipment model. The stage swap therefore applies
		// only to normal chapters with m_PosType 1, outside try-on, and when m_BrokenMoldeHP is
		// not negative.
		if (useStep == false) //戰鬥結束後退回非關卡狀態
			return _model;
		if (chapterInfo == null) //沒有關卡ID資訊
			return _model;
		if (chapterInfo.m_Type != CSDatabase.CSChapterType.Noraml) //不是關卡模式
			return _model;
		if (chapterInfo.m_PosType != 1) //不是RAID關卡
			return _model;
		if (CSTryWearing.s_TestShow) //正在試穿泳衣
			return _model;
		if (CSDataCenter.s_instance.m_BrokenMoldeHP < 0) //沒有達到角色破壞
			return _model;

		// The stage is the last digit of the chapter ID: 1023 gives 3, which switches the bikini
		// to its broken model and clears the pants. Stage 1 and unmatched stages keep the model
		// chosen above. Stage 2 pants are rebuilt from equipInfo because the earlier clearing
		// emptied _model.
		int _stepLv = chapterInfo.m_ID % 10; //關卡肉體階段參考
		if (_stepLv == 0 && part == PART.BIKINI) _model = "000000"; //初期沒有比基尼(耳環)
		else if (_stepLv == 0 && part == PART.DECORATION) _model = null; //(耳環)初期沒有飾品
		else if (_stepLv == 0 && part == PART.HEADGEAR)
		{
			// If the chapter's headgear ID finds no inventory entry, the headgear model stays
			// empty.
			CSDatabase.InventoryInfo _temp = CSDatabase.instance.GetInventoryInfoById(chapterInfo.m_HeadgearId);
			if (_temp != null) _model = _temp.m_model;
		}

		else if (_stepLv == 2 && part == PART.BIKINI && equipInfo != null) _model = equipInfo.m_BrokenModel + "_B1"; //中期沒有上衣
		else if (_stepLv == 3 && part == PART.BIKINI && equipInfo != null) _model = equipInfo.m_BrokenModel; //衣服破掉
		else if (_stepLv == 2 && part == PART.PANTS && equipInfo != null) _model = equipInfo.m_model + "_B2";
		else if (_stepLv == 3 && part == PART.PANTS) _model = null;
		return _model;
	}
}
