// The game's shared enums and named constants. Where the code casts a value to int, indexes with it,
// compares it with a number, saves it or parses its name, the number is written out.
global using GAMESTATE = CSGameManager.GAMESTATE;

/// <summary>
/// Fighter side. PLAYER and ENEMY index the two-element fighter arrays; NPC and FIRSTMATCH are older
/// names of the enemy side. CSCharManager keeps the enemy in slot 0 and the player in slot 1.
/// </summary>
public enum ROLE_TYPE
{
	ENEMY = 0,
	PLAYER = 1,
	NPC = ENEMY,
	FIRSTMATCH = ENEMY,
	MAX = 2,
}

/// <summary>
/// Role state IDs, the keys CSRoleStateManager registers its state scripts under.
/// </summary>
public enum ROLE_STATE
{
	NONE = 0,
	IDLE = 1,
	JAB = 2,
	HOOK = 3,
	UPPER = 4,
	BLOCK = 5,
	DEFENSE = BLOCK,
	DODGE = 6,
	HIT = 7,
	DIZZY = 8,
	KO_LOSE = 9,
	KOLOSE = KO_LOSE,
	KOWIN = 10,
	LOSE = 11,
	WIN = 12,
	TKOWIN = WIN,
	SKILL = 13,
	ONESELF_KO = SKILL,
	ENTER_SCENE = 14,
	INTERMISSION = 15,
	FORSKILL = 16,
	MENTALDAMAGE = FORSKILL,
}

/// <summary>
/// Older names of the state IDs that the input commands send.
/// </summary>
public enum ACTION
{
	RightAttck = ROLE_STATE.JAB,
	RightJab = ROLE_STATE.HOOK,
	RightAppercut = ROLE_STATE.UPPER,
	IsBlock = ROLE_STATE.BLOCK,
	LeftJab = ROLE_STATE.DODGE,
}

/// <summary>
/// State IDs that CSGameManager sets at the start and end of a fight.
/// </summary>
public enum STATE_INDEX
{
	IDLE = ROLE_STATE.IDLE,
	KNOCKOUT = ROLE_STATE.KO_LOSE,
	LOSE = ROLE_STATE.LOSE,
	WIN = ROLE_STATE.WIN,
	START = ROLE_STATE.ENTER_SCENE,
	WAYOUT = ROLE_STATE.INTERMISSION,
}

/// <summary>
/// The enemy's state IDs.
/// </summary>
public static class ENEMY_STATE
{
	public const ROLE_STATE IDLE = ROLE_STATE.IDLE;
}

/// <summary>
/// Skin-renderer slots of the avatar editor; values 0 to 13 each get a renderer.
/// </summary>
public enum EDITOR_PART
{
	BODY,
	FACE,
	HAIR,
	BIKINI,
	GLOVE,
	WAIST,
	SHOES,
	DECORATION,
	HEADGEAR,
	SKIN,
	BREAST,
	EMOTICONS,
	ACTION_FACE,
	ACTION_BODY,
}

/// <summary>
/// Skin-renderer slots of a fighter; values 0 to 9 each get a renderer.
/// </summary>
public enum PART
{
	BODY,
	FACE,
	HAIR,
	BIKINI,
	PANTS,
	GLOVE,
	WAIST,
	SHOES,
	DECORATION,
	HEADGEAR,
	MAX,
}

/// <summary>
/// Tutorials. The value is the 1-based bit of the teaching flag the server keeps, so it must stay
/// within 1 to 32; the names match the unlock IDs of the tutorial table.
/// </summary>
public enum TutorialType
{
	None = 0,
	Step01 = 1,
	EquipSuit = 2,
	TrainBaseAttribute = 3,
	TrainSkill = 4,
	EquipShoes = 5,
	Lottery = 6,
	EquipStarUp = 7,
	ChangeRole = 8,
	ExchangeCoin = 9,
	EquipGloves = 10,
	OpenMission = 11,
	OpenDailyMission = 12,
	MainMission = 13,
	BoxingCombo = 14,
	Chapter2Map3 = 15,
	BattleButton = 16,
	BattleFree1 = 17,
	FirstTimeInLobby = 18,
	BattleAI = 19,
	KnowBlueprint = 20,
	UnlockGlove = 21,
	MissionDaily = 22,
	UnlockSuit = 23,
	UnlockShoes = 24,
	UnlockLottery = 25,
}

/// <summary>
/// Older tutorial names, passed to CSTutorialManager.CheckIsFinish.
/// </summary>
public static class Tutorial
{
	public static class GameTutorialKind
	{
		public const int ClickFightGeneral = (int)TutorialType.BattleAI;
		public const int GameFightWin = (int)TutorialType.BattleAI;
	}
}

public static class CSTutorial_Finish_Value
{
	public const int FengMoFishCampaign = (int)TutorialType.KnowBlueprint;
}

public enum TutorialStep
{
	StartTutorial = 0,
}

/// <summary>
/// Index into CSTutorialScript.m_TutorialText.
/// </summary>
public enum CSTutorialTextType
{
	Icon,
	Role,
	RoleLeft,
	RoleRight,
}

/// <summary>
/// Store IDs sent to the server as store_id.
/// </summary>
public enum StoreType
{
	None = 0,
	Normal = 1,
	PVP = 2,
	Elite = 3,
}

/// <summary>
/// Punch, hit and dodge direction; animation events give it as a number.
/// </summary>
public enum DIRECTION_TYPE
{
	RIGHT = 0,
	CENTER = 1,
	LEFT = 2,
	STOMACH = 3,
}

/// <summary>
/// Kind of a role reaction (column 1 of role_interactive_info).
/// </summary>
public enum CSRoleInteractiveType
{
	TouchRole = 1,
	IdleLobby = 2,
	IdleHallRoad = 3,
	HallRoadLevelUp = 4,
	RotateRole = 5,
	Battle = 6,
	OutSide = 7,
	Special = 8,
	Equip = 9,
	Stockroom = 10,
	Training = 11,
	LearnSkill = 12,
	SkillPoint = 13,
	Supply = 14,
	Store = 15,
	UpdateStore = 16,
	Lottery = 17,
	Mail = 18,
	ChangeRole = 19,
	SpecialDay = 20,
}

/// <summary>
/// Where a role reaction shows (column 0 of role_interactive_info); indexes a three-element array.
/// </summary>
public enum CSRoleInteractiveLoc
{
	Null = 0,
	HallRoad = 1,
	Lobby = 2,
}

/// <summary>
/// Battle control mode, saved as the "CommandMode" preference; entry (value - 1) of
/// CSInterfaceGame.m_ModeCommand belongs to each mode.
/// </summary>
public enum COMMAND_STATE
{
	None = 0,
	Gesture = 1,
	Rocker = 2,
	Button = 3,
	CatPaw = 4,
	ALL_DISABLE = 5,
}

/// <summary>
/// Activity kinds: the server's activity "type" after CSDatabase.OriginalTypeToType (which folds
/// 400-499, 500-599, 600-699, 1000-1099 into 400, 500, 600, 1000) and the ID of the ActivityType
/// table; column 8 of that table gives it by name.
/// </summary>
public enum ActivityType
{
	None = 0,
	LotteryChoice = 10,
	IAP_One = 11,
	IAP_Acc = 12,
	TimeSign = 13,
	IAP_Item = 14,
	EliteItemDouble = 21,
	NormalCoinDouble = 22,
	NormalItemDouble = 23,
	Rank_ExchangeOne = 400,
	Assassin = 500,
	Rank_Acc = 600,
	Rank_ManyExchangeOne = 1000,
}

/// <summary>
/// Attach point of an attack effect; animation events give it as a number. Max clears them all.
/// </summary>
public enum EFFECT_POS
{
	FACE = 0,
	FACE_FRONT = 1,
	LEFT = 2,
	RIGHT = 3,
	FOOT = 4,
	STOMACH = 5,
	F_STOMACH = 6,
	ANKLE_L = 7,
	ANKLE_R = 8,
	CHEST = 9,
	ANKLE_C = 10,
	Max = 11,
}

/// <summary>
/// Index of the active light in CSCharManager.m_RoleLight; NULL turns them all off.
/// </summary>
public enum ROLE_LIGHT
{
	NULL = -1,
	EQUIP = 0,
	FIGHT = 1,
}

public enum BASICINFO
{
	NULL,
	RETURN,
	ALL_NULL,
	ALL_RETURN,
	ALL_HALLROAL,
}

public enum CAMERA_STATE
{
	NOTHING,
	SHAKE,
	ZOOM,
	LASTATK,
}

public enum RESULT_ATTACK
{
	NONE,
	SUCC,
	FAIL,
}

public enum RESULT_DEFENSE
{
	NONE,
	SUCC,
	FAIL,
}

public enum RESULT_CRIT
{
	FAIL,
	SUCC,
}

/// <summary>
/// Friend-screen tab; the tab buttons are indexed by value - 1.
/// </summary>
public enum FriendType
{
	Friend = 1,
	Request = 2,
	Invite = 3,
}

/// <summary>
/// Stat keys of the server's buff table: the codes of CSDatabase.PropertyCode.
/// </summary>
public enum BuffParam
{
	Jab = CSDatabase.PropertyCode.Jab,
	Hook = CSDatabase.PropertyCode.Hook,
	Upper = CSDatabase.PropertyCode.Upper,
	Spirit = CSDatabase.PropertyCode.Spirit,
	Vigor = CSDatabase.PropertyCode.Vigor,
	Defense_Jab = CSDatabase.PropertyCode.Defense_Jab,
	Defense_Hook = CSDatabase.PropertyCode.Defense_Hook,
	Defense_Upper = CSDatabase.PropertyCode.Defense_Upper,
	Speed_Jab = CSDatabase.PropertyCode.Speed_Jab,
	Speed_Hook = CSDatabase.PropertyCode.Speed_Hook,
	Speed_Upper = CSDatabase.PropertyCode.Speed_Upper,
	CritLv = CSDatabase.PropertyCode.CritLV,
	BloodReply = CSDatabase.PropertyCode.BloodReply,
	CritDamage = CSDatabase.PropertyCode.CritDamage,
	BloodAddition = CSDatabase.PropertyCode.BloodAddition,
}

/// <summary>
/// Index of a buff in CSRoleStateManager's 23 buff states; the name becomes CSBuffState.m_Name.
/// </summary>
public enum BUFF_TYPE
{
	DIZZY_TIME,
	REDUCEDAMAGE,
	CUTUSEUPPER,
	JABINVINCIBLE,
	CRIT_PROBABILITY,
	NO_DURABLE,
	NO_DIZZY,
	CUTUSEHOOK,
	CUTUSEJAB,
	KO_CLIMB,
	NO_BLOOD,
	RAY,
	ADD_OPPONENT_DIZZY,
	SPEED_JAB,
	SPEED_HOOK,
	SPEED_UPPER,
	CRITLV,
	CRITDAMAGE,
	BLOODREPLY,
	BLOODADDITION,
	SKILL_PROBABILITY_INVALID,
	REDUCEDAMAGE_INITIATIVESKILL,
	REDUCEDAMAGE_FOULSKILL,
}

/// <summary>
/// The buff-state indices a skill hit applies to its target.
/// </summary>
public enum BUFF_STATE
{
	REDUCEDAMAGE = BUFF_TYPE.REDUCEDAMAGE,
	CUTUSEUPPER = BUFF_TYPE.CUTUSEUPPER,
	JABINVINCIBLE = BUFF_TYPE.JABINVINCIBLE,
	CUTUSEHOOK = BUFF_TYPE.CUTUSEHOOK,
	CUTUSEJAB = BUFF_TYPE.CUTUSEJAB,
}

/// <summary>
/// Skill effect type codes (SkillEffect.m_type); CSBattleSkill runs Begin_n/Use_n/End_n by them.
/// </summary>
public enum PQEffectType
{
	DAMAGE_VALUE = 1,
	DAMAGE_HP = 2,
	DAMAGE_LOST = 3,
	DAMAGE_FAINT_TIME = 4,
	RAISE_DEFEND_TIME = 5,
	DAMAGE_SP1 = 6,
	CAN_BREAK_DEFENDING_ATTACK = 7,
	DAMAGE_HEAL = 20,
	DAMAGE_DUR = 21,
	DAMAGE_SP2 = 22,
	DAMAGE_SP3 = 23,
}

/// <summary>
/// Battle skill phase; indexes CSBattleSkill.m_TypeFunName ("Begin", "Use", "End").
/// </summary>
public enum CSBattleSkillType
{
	Begin = 0,
	Use = 1,
	End = 2,
}

/// <summary>
/// Fighter side as the index CSCharManager.GetRoleStateManager takes.
/// </summary>
public static class CSCharType
{
	public const int PLAYER = (int)ROLE_TYPE.PLAYER;
	public const int OPPONENT = (int)ROLE_TYPE.ENEMY;
}

/// <summary>
/// Hit sounds: indexes of CSAudioManager.m_SoundList; animation events give them by name.
/// </summary>
public enum FIGHTAUDIO
{
	PunchHit = 0,
	Punch_JabHit = 3,
	Punch_HookHit = 4,
	Punch_UpperHit = 5,
	Punch_JabHitO = 21,
	Punch_HookHitO = 22,
	Punch_UpperHitO = 23,
}

/// <summary>
/// Music: indexes of CSAudioManager.m_MusicList (0 battle, 5 lobby, 7 chapter choice).
/// </summary>
public enum AudioList_BGM
{
	MainBackground2 = 5,
	MainBackground4 = 4,
}

public enum AUDIOBGMENU
{
	RANKING = 5,
}

public enum CSEventMusicType
{
	Tutorial = 2,
}

public static class ENUM_MUSIC_TYPE
{
	public const int HALL_ROAD = 5;
}

public static class CSData
{
	public static class Music
	{
		public const int Final5 = 5;
	}
}

public enum CSLoginPanelType
{
	None,
	First,
	Login,
	Register,
	Binding,
	Second_Binding,
	Second_NoBinding,
}

/// <summary>
/// Results a loader reports: -1 failed, 0 loading, 1 done.
/// </summary>
public static class AssetLoadResult
{
	public const int Fail = -1;
	public const int Loading = 0;
	public const int Done = 1;
}

public enum EResultCode
{
	ERESULT_DONE = AssetLoadResult.Done,
}

/// <summary>
/// Index into CharEditor's face and action lists.
/// </summary>
public enum Anima_Type
{
	FaceNormal,
	FaceEffect,
	CharAction,
}

/// <summary>
/// Index into CharEditor's part arrays.
/// </summary>
public enum Part_Type
{
	Head,
	Hair,
	Cloths,
	Shoes,
}

public enum LotteryState
{
	Free,
	InCD,
	NoFree,
}

/// <summary>
/// Avatar editor action type, toggled between 0 and 1.
/// </summary>
public enum Editor_ActionType
{
	Old = 0,
	New = 1,
}

/// <summary>
/// Avatar editor file version, toggled between 0 and 1.
/// </summary>
public enum Editor_Ver
{
	Old = 0,
	NewFace = 1,
}

/// <summary>
/// V1 is the first (old) face system: CSEditorUIInfo lists ListActionFace for V1, the list that
/// CSEditorData.OnGetActionFace searches for Old.
/// </summary>
public static class Editor_Version
{
	public const Editor_Ver Old = Editor_Ver.Old;
	public const Editor_Ver V1 = Editor_Ver.Old;
}

/// <summary>
/// Avatar editor page, the index of CSEditorUIInfo.m_ModeObject.
/// </summary>
public enum Editor_Mode
{
	Equip = 0,
	Action = 1,
	Face = 2,
	Body = 3,
}

public enum FileSeparateType
{
	CSV,
	TAB,
}

public enum EffectDestroy
{
	ChildCountZero,
	UseTrailRenderer,
}

/// <summary>
/// Depths given to the lobby textures.
/// </summary>
public enum NearTextureId
{
	LOBBY_BG = 0,
	LOBBY_SELF_AND_NPC = 1,
}

public enum GameOverType
{
}

public enum NetworkErrorCode
{
	OK = 0,
}

public enum ClientErrorCode
{
	TargetNotExist = ErrorCode.kRes_NotExist,
}

/// <summary>
/// Login account types as CSAccount.m_Type stores them: 0 the fast (guest) account, 1 an account
/// with a password.
/// </summary>
public static class EnumDatabase
{
	public enum AccountType
	{
		Guest = 0,
		Device = 1,
		Facebook = 2,
		Google = 3,
		Twitter = 4,
	}

	public enum NetworkType
	{
		Wapa = 1,
	}
}

public static class GAMETYPE
{
	public const int MODE = (int)EnumDatabase.AccountType.Facebook;
}

public static class EnumFightFist
{
	public const CSDatabase.FISTTYPE NULL = CSDatabase.FISTTYPE.NONE;
}

public static class EnumFightMode
{
	public const CSDatabase.FIGHTMODE Null = CSDatabase.FIGHTMODE.NONE;
}

public static class CSConst
{
	public enum ErrorCodes
	{
		OK = ErrorCode.kRes_Success,
	}

	/// <summary>
	/// Gacha types as StartGachaC2S sends them (the values of CSInterfaceLottery.LotteryType).
	/// </summary>
	public enum GachaType
	{
		GACHA_TYPE_VIRTUAL = 2,
		GACHA_TYPE_COSPLAY = 4,
	}
}

public static class CSUIString
{
	public static string s_INTERFACE_FIGHTING = "InterfaceFighting";
	public static string s_INTERFACE_LOBBY = "InterfaceLobby";
	public static string s_INTERFACE_MAP_GENERAL = "InterfaceMapGeneral";
}
