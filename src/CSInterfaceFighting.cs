/*
 * Drives the screen shown before a fight: Start fills chapter-specific labels, enemy weakness
 * icons, role and skill info, then loads an arena background whose callback runs any pending
 * battle tutorial before setting the fight buttons' visibility. A fight click goes through
 * EnterFight, which either sends a start request whose response handler (subscribed in OnEnable)
 * calls StartBattle, or calls StartBattle directly for elite and dream chapters. StartBattle
 * deducts AP for some chapter types and, after a short delay, loads the Game scene at most once.
 * In elite chapters the player can cycle through owned roles, and OnDestroy calls the data
 * center's ChangeRole if the role differs from the one held at Awake. Nearly all inputs are read
 * from static game and data-center state rather than passed in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Linq;
using Holoville.HOTween;

public class CSInterfaceFighting : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened instance.
    /// </summary>
    public static CSInterfaceFighting s_instance;

    /// <summary>
    /// Hidden in LoadingFinishTutorial during the dream-chapter BattleButton tutorial.
    /// </summary>
    [SerializeField] private UIButton        m_BtnReturn;
    [SerializeField] private UIButton        m_BtnReviseEquip;
    /// <summary>
    /// Visibility of the two fight buttons is decided by CSGlobalScript.s_FightModeDisplay with
    /// argument 1 here and 0 for the manual button.
    /// </summary>
    [SerializeField] private UIButton        m_BtnFightAutomatic;
    [SerializeField] private UIButton        m_BtnFightManual;

    /// <summary>
    /// Text switches between the plain fight caption and the condition-fight caption for assassin
    /// chapters.
    /// </summary>
    [SerializeField] private UILabel m_TextFightManual;
    /// <summary>
    /// Hidden for assassin chapters; otherwise replayed each time the info panels are toggled.
    /// </summary>
    [SerializeField] private CSContinuousTexture m_IconLogo;

    [SerializeField] private CSInterfaceAutoMode m_GroupAutoOption;

    //美編 新圖層
    [SerializeField] private UILabel m_TxtChapterName;
    [SerializeField] private UnityEngine.MeshRenderer m_Background;
    [SerializeField] private GameObject m_GroupCondition;
    [SerializeField] private UILabel m_ConditionContent;
    [SerializeField] private GameObject m_GroupPropInfo_Player;
    [SerializeField] private GameObject m_GroupPropInfo_Enemy;
    /// <summary>
    /// Filled front to back by SetAttribute; every slot past the last used one is hidden.
    /// </summary>
    [SerializeField] private CSWeakPromptIcon[] m_WeakPromptIconItem;
    [SerializeField] private CSAbilityValue m_AbilityValueP;
    [SerializeField] private CSAbilityValue m_AbilityValueE;
    [SerializeField] private UILabel m_MessageContent;
    [SerializeField] private UILabel m_MessageTitle;
    /// <summary>
    /// One sprite per non-empty logistics ID, so the array must be at least as long as the number
    /// of filled logistics slots.
    /// </summary>
    [SerializeField] private UISprite[] m_MessageIcon;
    /// <summary>
    /// Turned white in Start when a suit skill or passive skill exists; no code here sets it back.
    /// </summary>
    [SerializeField] private UISprite m_BtnSuit;
    [SerializeField] private UISprite m_BtnLogistics;
    [SerializeField] private UILabel m_PromptIconMessage;
    [SerializeField] private CSRoleTalk m_RoleTalk;

    /// <summary>
    /// Role selector arrows, shown only in elite chapters where more than one role is owned, and
    /// hidden while a role body is being rebuilt.
    /// </summary>
    [SerializeField] private GameObject m_GroupSeletRole;
    [SerializeField] private GameObject m_GroupFrome;
    [SerializeField] private UILabel m_FromeServer;
    [SerializeField] private UILabel m_FromeGymLv;

    /// <summary>
    /// Skill buttons are shown only in elite chapters, by UdateSkillIcon.
    /// </summary>
    [SerializeField] private GameObject m_BtnSkill_1;
    [SerializeField] private UISprite m_SkillIcon_1;
    [SerializeField] private GameObject m_BtnSkill_2;
    [SerializeField] private UISprite m_SkillIcon_2;
    [SerializeField] private GameObject m_BtnPassiveSkill;
    [SerializeField] private UISprite m_PassiveSkillIcon;

    [SerializeField] private GameObject m_TutorialEffect;
    [SerializeField]
    private UIAtlas m_AtlasRole;
    public UIAtlas AtlasRole { get { return m_AtlasRole; } }
    [SerializeField]
    private UIAtlas m_AtlasSkill;
    public UIAtlas AtlasSkill { get { return m_AtlasSkill; } }

    private CSCharManager m_CharManager = null;
    //美編 新圖層
    private CSDatabase.SkillInfo m_PassiveSkill = null;
    /// <summary>
    /// Replaced in Start by the database lookup, which may leave it null; ClickShowEquip checks for
    /// that.
    /// </summary>
    private CSDatabase.SuitSkill m_SuitSkill = new CSDatabase.SuitSkill();
    /// <summary>
    /// Position of the current role in m_OwnRoleList; -1 means it has not been located yet.
    /// </summary>
    private int m_CurrentRoleIndex = -1;
    /// <summary>
    /// Filled once by InitRole in data-center dictionary order and used as a ring by ClickLeft and
    /// ClickRight.
    /// </summary>
    private List<PacketRoleInfo> m_OwnRoleList = new List<PacketRoleInfo>();
    /// <summary>
    /// Role ID at Awake, compared in OnDestroy to decide whether the role change must be committed.
    /// </summary>
    private string m_InitSelectRole;

    /// <summary>
    /// Guards BeginGameScene so the Game scene is requested only once even if StartBattle runs more
    /// than once.
    /// </summary>
    private bool m_IsInLoadingBattleScene = false;

    private void Awake()
    {
        s_instance = this;
        // Capturing the role before any selection lets OnDestroy tell whether ChangeCharacter
        // switched it.
        m_InitSelectRole = CSDataCenter.m_PKRoleInfo.RoleID;
    }

    private void OnDestroy()
    {
        // On application quit the role commit and the skill tooltip cleanup are skipped.
        if (!CSGameApplication.isQuitting)
        {
            if (CSDataCenter.m_PKRoleInfo != null)
            {
                string CurrentRoleID = CSDataCenter.m_PKRoleInfo.RoleID;
                if (CurrentRoleID != m_InitSelectRole)
                {
                    // ChangeCharacter only updates local data, so the switch is committed here
                    // when the screen is torn down.
                    CSDataCenter.s_instance.ChangeRole(CurrentRoleID, null);
                }
            }
            HideSkillInfo();
        }

    }

    private void OnEnable()
    {
        // Each response handler finishes with StartBattle on success; unsubscribing in OnDisable
        // keeps a disabled screen from starting a battle.
        PlayChapterS2C.onRespond += OnPlayChapterRespond;
        playAssassinS2C.onRespond += OnPlayAssassinRespond;
        StartPvPBattleS2C.onRespond += OnPlayPvpChapterRespond;
    }

    private void OnDisable()
    {
        PlayChapterS2C.onRespond -= OnPlayChapterRespond;
        playAssassinS2C.onRespond -= OnPlayAssassinRespond;
        StartPvPBattleS2C.onRespond -= OnPlayPvpChapterRespond;
    }

    private void Start()
    {
        // Music index 7 is used on this screen; ClickSetting switches to 5 when leaving for the
        // settings panel.
        CSAudioManager.m_AudioManager.ChangeMusic(7, true);

        m_CharManager = CSCharManager.instance;
        m_CharManager.SetRoleLightActive(ROLE_LIGHT.FIGHT);

        m_GroupFrome.SetActive(false);
        m_GroupCondition.gameObject.SetActive(false);

        // InitRole must run before the chapter switch below, because it also refreshes the fight
        // button state and skill icons for the current role.
        InitRole();

        HideSkillInfo();

        switch (CSGameManager.s_ChapterData.m_Type)
        {
            case CSDatabase.CSChapterType.Noraml:
                //美編 新圖層
                m_TxtChapterName.text = CSGameManager.s_ChapterData.m_Chapter.ToString() + "-" + CSGameManager.s_ChapterData.m_Section.ToString() + " " + CSGameManager.s_ChapterData.m_Name;
                m_TextFightManual.text = Localization.Get("Fight");
                CSInterfaceMapGeneral.SetArrow(CSGameManager.s_ChapterData.m_ID);
                break;

            case CSDatabase.CSChapterType.PVP:
                //美編 新圖層
                m_TxtChapterName.text = Localization.Get("Angel Tournament");
                m_TextFightManual.text = Localization.Get("Fight");
                break;

            case CSDatabase.CSChapterType.EliteBattle:
                //美編 新圖層
                m_TxtChapterName.text = Localization.Get("Elite Championship");
                m_TextFightManual.text = Localization.Get("Fight");
                m_AbilityValueP.ShowHP();
                m_AbilityValueE.ShowHP();
                m_GroupFrome.SetActive(true);
                m_FromeServer.text = string.Empty;
                // The level line is the localized "LvText" plus ":" plus the elite opponent's
                // player level; the server label is left empty.
                m_FromeGymLv.text = Localization.Get("LvText") + ":" + CSGameManager.s_ChapterData.m_ElitePlayerInfo.m_PlayerLv;
                break;

            case CSDatabase.CSChapterType.NPC:
                //美編 新圖層
                m_TxtChapterName.text = CSGameManager.s_ChapterData.m_Name;
                m_TextFightManual.text = Localization.Get("Fight");
                break;

            case CSDatabase.CSChapterType.Assassin:
                //美編 新圖層
                m_TxtChapterName.text = CSGameManager.s_ChapterData.m_Name;
                m_TextFightManual.text = Localization.Get("ChapterConditionFight");
                // The condition text is looked up by condition type, then every "##" placeholder
                // is replaced with the condition value.
                m_ConditionContent.text = Localization.Get("ChapterConditionType_" + CSGameManager.s_ChapterData.m_ConditionType);
                m_ConditionContent.text = m_ConditionContent.text.Replace("##", CSGameManager.s_ChapterData.m_ConditionValue.ToString());
                // When the rendered label is wider than 245, a line break and indent are inserted
                // before the [D14738] markup tag so the text wraps at that point.
                if (m_ConditionContent.width > 245)
                    m_ConditionContent.text = m_ConditionContent.text.Replace("[D14738]", "\n    [D14738]");
                m_GroupCondition.gameObject.SetActive(true);
                m_IconLogo.gameObject.SetActive(false);
                m_AbilityValueE.gameObject.SetActive(false);
                break;

            default:
                //美編 新圖層
                m_TxtChapterName.text = CSGameManager.s_ChapterData.m_Name;
                m_TextFightManual.text = Localization.Get("Fight");
                break;
        }

        // Fills the enemy weakness icons from CSGameManager.s_FightingNpcInfo.
        SetAttribute();

        m_CharManager.SetInitTransform(true);

        // The logistics button turns white as soon as one non-empty logistics ID is found; the
        // loop stops at the first.
        foreach (string ID in CSDataCenter.m_PKRoleInfo.Logistics)
        {
            if (!string.IsNullOrEmpty(ID))
            {
                m_BtnLogistics.color = Color.white;
                break;
            }
        }

        m_SuitSkill = CSDatabase.instance.GetSuitSkillOfCurrent();
        if (m_SuitSkill != null)
        {
            m_BtnSuit.color = Color.white;
        }
        // A passive skill alone is enough to light the suit button even without a suit skill.
        m_PassiveSkill = CSDatabase.instance.GetSkillInfoById(CSDataCenter.m_PKRoleInfo.PassiveSkill);
        if (m_BtnSuit.color != Color.white && m_PassiveSkill != null)
        {
            m_BtnSuit.color = Color.white;
        }
        // Background loading is started last; its callback continues the setup with the tutorial
        // and fight buttons.
        ShowBG();

    }

    /// <summary> 設定對戰對象屬性加成 </summary>
    private void SetAttribute()
    {
        // Both property panels start hidden; ShowInfoPlayer and ShowInfoEnemy toggle them from
        // this state.
        m_GroupPropInfo_Player.SetActive(false);
        m_GroupPropInfo_Enemy.SetActive(false);
        // num is the next free icon slot; each shown entry takes one, in the order jab, hook,
        // uppercut defense, then weakness equips, roles and skills.
        int num = 0;
        // A defense value is shown only when it sits at or below the weak threshold or at or above
        // the positive threshold; values strictly between the two are treated as normal and get no
        // icon.
        if (CSGameManager.s_FightingNpcInfo.m_jabDefense <= CSGlobalScript.s_NormalAndWeakAttributeValue || CSGameManager.s_FightingNpcInfo.m_jabDefense >= CSGlobalScript.s_PositiveAndNormalAttributeValue)
        {
            m_WeakPromptIconItem[num].gameObject.SetActive(true);
            m_WeakPromptIconItem[num].ShowProp(CSDatabase.PropertyCode.Defense_Jab, CSGameManager.s_FightingNpcInfo.m_jabDefense);
            num++;
        }
        if (CSGameManager.s_FightingNpcInfo.m_hookDefense <= CSGlobalScript.s_NormalAndWeakAttributeValue || CSGameManager.s_FightingNpcInfo.m_hookDefense >= CSGlobalScript.s_PositiveAndNormalAttributeValue)
        {
            m_WeakPromptIconItem[num].gameObject.SetActive(true);
            m_WeakPromptIconItem[num].ShowProp(CSDatabase.PropertyCode.Defense_Hook, CSGameManager.s_FightingNpcInfo.m_hookDefense);
            num++;
        }
        if (CSGameManager.s_FightingNpcInfo.m_uppercutDefense <= CSGlobalScript.s_NormalAndWeakAttributeValue || CSGameManager.s_FightingNpcInfo.m_uppercutDefense >= CSGlobalScript.s_PositiveAndNormalAttributeValue)
        {
            m_WeakPromptIconItem[num].gameObject.SetActive(true);
            m_WeakPromptIconItem[num].ShowProp(CSDatabase.PropertyCode.Defense_Upper, CSGameManager.s_FightingNpcInfo.m_uppercutDefense);
            num++;
        }
        // Each weakness entry is looked up by ID and indexed directly into the icon array, so the
        // total of shown defenses and weakness entries must not exceed
        // m_WeakPromptIconItem.Length.
        for (int i = 0; i < CSGameManager.s_FightingNpcInfo.m_weaknessEquip.Count; i++)
        {
            CSDatabase.InventoryInfo info = CSDatabase.instance.GetInventoryInfoById(CSGameManager.s_FightingNpcInfo.m_weaknessEquip[i]);
            m_WeakPromptIconItem[num].gameObject.SetActive(true);
            m_WeakPromptIconItem[num].ShowEquip(info.m_icon, info.m_name);
            num++;
        }
        for (int i = 0; i < CSGameManager.s_FightingNpcInfo.m_weaknessRole.Count; i++)
        {
            CSDatabase.RoleInfo info = CSDatabase.instance.GetRoleInfoById(CSGameManager.s_FightingNpcInfo.m_weaknessRole[i]);
            m_WeakPromptIconItem[num].gameObject.SetActive(true);
            // Role icons use the sprite name "head_" plus the role ID.
            m_WeakPromptIconItem[num].ShowRole("head_" + info.m_id, info.m_name);
            num++;
        }
        for (int i = 0; i < CSGameManager.s_FightingNpcInfo.m_weaknessSkill.Count; i++)
        {
            CSDatabase.SkillInfo info = CSDatabase.instance.GetSkillInfoById(CSGameManager.s_FightingNpcInfo.m_weaknessSkill[i]);
            m_WeakPromptIconItem[num].gameObject.SetActive(true);
            m_WeakPromptIconItem[num].ShowSkill(info.m_icon, info.m_name);
            num++;
        }
        // Slots left over after all entries are hidden so icons from scene setup do not show stale
        // data.
        for (; num < m_WeakPromptIconItem.Length; num++)
        {
            m_WeakPromptIconItem[num].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Picks the arena background texture by chapter type and, for most types, stores the arena
    /// number in PlayerPrefs under "Arena"; the Normal and NPC branch leaves the stored value
    /// untouched.
    /// </summary>
    private void ShowBG()
    {

        // Chapter types not matched below keep this bare name without a number.
        string Path = "BoxingArena";

        if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Noraml
            || CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.NPC)
        {
            int number = 1;
            // The digit right after the "outer_floor_d" prefix of the floor texture name, plus
            // one, becomes the arena number: "outer_floor_d3..." gives "3", then 4, so
            // "BoxingArena4". A name no longer than the prefix keeps 1, giving "BoxingArena1".
            if (CSGameManager.s_ChapterData.m_FloorTextureOut.Length > "outer_floor_d".Length)
            {
                string str = CSGameManager.s_ChapterData.m_FloorTextureOut.Substring("outer_floor_d".Length, 1);
                // TryParse writes 0 to number when the character is not a digit, so that case
                // yields "BoxingArena0" rather than the default 1.
                if (Int32.TryParse(str, out number))
                {
                    number++;
                }
            }
            Path = Path + number.ToString();
        }
        else if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Special)
        {
            Path = "BoxingArena9";
            PlayerPrefs.SetInt("Arena", 9);
        }
        else if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.OutSide)
        {
            if (CSGameManager.s_ChapterData.m_Chapter == 2)
            {
                Path = "BoxingArena8";
                PlayerPrefs.SetInt("Arena", 8);
            }
            else
            {
                Path = "BoxingArena7";
                PlayerPrefs.SetInt("Arena", 7);
            }
        }
        else if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.PVP)
        {
            Path = "BoxingArena7";
            PlayerPrefs.SetInt("Arena", 7);
        }
        else if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.EliteBattle)
        {
            Path = "BoxingArena7";
            PlayerPrefs.SetInt("Arena", 7);
        }
        else if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Dream)
        {
            Path = "BoxingArena9";
            PlayerPrefs.SetInt("Arena", 9);
        }
        else if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Assassin)
        {
            Path = "BoxingArena10";
            PlayerPrefs.SetInt("Arena", 10);
        }
        // LoadingFinishBG is passed as the completion callback; the rest of the screen setup waits
        // on it.
        CSLoadingTexture.LoadAndInstanceByAsync(Path, "Texture/BG", true, LoadingFinishBG, m_Background.material);
        
    }

    private void LoadingFinishBG(Texture2D GO)
    {
        // After Chapter2Map3 but before BattleFree1 is done, the BattleFree1 tutorial is shown and
        // LoadingFinishTutorial is handed to the tutorial manager instead of being called here.
        if (CSTutorialManager.Instance.CheckIsFinish((int)TutorialType.Chapter2Map3) == true && CSTutorialManager.Instance.CheckIsFinish((int)TutorialType.BattleFree1) == false)
        {
            CSTutorialManager.Instance.SetLoadingStageCallBack(LoadingFinishTutorial);
            CSTutorialManager.Instance.ShowTutorial(TutorialType.BattleFree1, null);
            return;
        }
        // Likewise, once BattleFree1 is done, the BattleAI tutorial takes precedence until it is
        // finished; only when neither applies does setup continue directly.
        if (CSTutorialManager.Instance.CheckIsFinish((int)TutorialType.BattleFree1) == true && CSTutorialManager.Instance.CheckIsFinish((int)TutorialType.BattleAI) == false)
        {
            CSTutorialManager.Instance.SetLoadingStageCallBack(LoadingFinishTutorial);
            CSTutorialManager.Instance.ShowTutorial(TutorialType.BattleAI, null);
            return;
        }
        LoadingFinishTutorial();
    }

    private void LoadingFinishTutorial()
    {
        CSInterfaceBasicInfo.s_instance.OnBasicDisplay(BASICINFO.NULL);
        CSPromptManager.s_CheckTargetType(m_BtnFightManual.transform, CSPromptManager.TargetType.Fight_General, null);

        // During the dream chapter's BattleButton tutorial the equip and return buttons are hidden
        // so only the fight path remains.
        if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Dream
            && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BattleButton)
        {
            m_BtnReviseEquip.gameObject.SetActive(false);
            m_BtnReturn.gameObject.SetActive(false);
        }

        m_BtnFightManual.gameObject.SetActive(CSGlobalScript.s_FightModeDisplay(0));
        m_BtnFightAutomatic.gameObject.SetActive(CSGlobalScript.s_FightModeDisplay(1));

        m_GroupAutoOption.Show();

        // Invoke looks the method up by name, so renaming HideBattleLoading silently stops the
        // loading screen from being hidden.
        Invoke("HideBattleLoading", 1.0f);
    }


    private void HideBattleLoading()
    {
        CSTutorialManager.Instance.DoTutorial(null);
        CSTutorialManager.Instance.SetVisible(true);

        if (CSTutorialManager.Instance.IsInTutorial()
            && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BattleButton)
        {
            // In the BattleButton tutorial the mask is made fully transparent.
            CSTutorialManager.Instance.SetMaskAlpha(0);
        }

        CSInterfaceBattleLoading.s_instance.SetVisible(false);
        // The talk ID is the chapter ID minus its mode value.
        m_RoleTalk.ShowTalk(CSGameManager.s_ChapterData.m_ID - CSGameManager.s_ChapterData.m_Mode);
    }

    public void ClickFightAuto()
    {
        // Auto fight silently does nothing until both a fist and a fight mode are chosen; manual
        // fight has no such check.
        if (CSDataCenter.s_FightFist == EnumFightFist.NULL)
            return;
        if (CSDataCenter.s_FightMode == EnumFightMode.Null)
            return;
        CSGameManager.s_InAutoFight = true;
        EnterFight();
    }

    public void ClickFightManual()
    {
        CSGameManager.s_InAutoFight = false;
        EnterFight();
    }

    /// <summary>
    /// Shows the wait overlay and, by chapter type, sends the matching start request or, for elite
    /// and dream chapters, hides the overlay and starts the battle locally. When the connection
    /// flag is false, a parameter table is built for the request; otherwise null is sent.
    /// </summary>
    private void EnterFight()
    {
        CSMessageWaitServer.s_instance.SetVisible(true);
        Hashtable Parameters = null;

        if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.PVP)
        {
            if (!CSNetworkManager.s_NowNetwork.m_Connection)
            {
                Parameters = new Hashtable();
                Parameters.Add("res", "0");
                // Sends the remaining count: with a maximum of 5 and m_PVP_Times 2 this is 5 - (2
                // - 1) = 4. OnPlayPvpChapterRespond turns the returned count back into used times,
                // 5 - 4 = 1.
                Parameters.Add("pvp_times", CSDataCenter.s_PVP_TimesMax - (CSDataCenter.s_instance.m_PVP_Times - 1));
                // The value from GetNowTime is multiplied by 1000 as a long.
                Parameters.Add("pvp_flag", CSDataCenter.s_instance.GetNowTime() * 1000L);
            }
            StartPvPBattleC2S.Send(CSGameManager.s_PVP_Opponent.m_Index, Parameters);
        }
        else if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.NPC)
        {
            // NPC chapters always send the "res" parameter, whether or not the connection flag is
            // set.
            Parameters = new Hashtable();
            Parameters.Add("res", "0");
            PlayChapterC2S.Send(CSGameManager.s_ChapterData.m_ID.ToString(), Parameters);
        }
        else if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Special
            || CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.OutSide)
        {
            if (!CSNetworkManager.s_NowNetwork.m_Connection)
            {
                Parameters = new Hashtable();
                Parameters.Add("res", "0");
            }
            PlayChapterC2S.Send(CSGameManager.s_ChapterData.m_ID.ToString(), Parameters);
        }
        else if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Noraml)
        {
            if (!CSNetworkManager.s_NowNetwork.m_Connection)
            {
                Parameters = new Hashtable();
                Parameters.Add("res", "0");
                bool isPass = false;
                // Pass is flagged only for position type 1 chapters whose ID ends in 0, 1 or 2: ID
                // 42 gives 2 < 3, so true; ID 47 gives false.
                if (CSGameManager.s_ChapterData.m_PosType == 1 && ((CSGameManager.s_ChapterData.m_ID % 10) < 3))
                {
                    isPass = true;
                }
                Parameters.Add("isPass", isPass);
            }
            PlayChapterC2S.Send(CSGameManager.s_ChapterData.m_ID.ToString(), Parameters);
        }
        else if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.EliteBattle)
        {
            CSMessageWaitServer.s_instance.SetVisible(false);
            CSUIsManager.s_ShowLoading(false);
            StartBattle();
        }
        else if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Dream)
        {
            CSMessageWaitServer.s_instance.SetVisible(false);
            CSUIsManager.s_ShowLoading(false);
            // Dream chapters advance the tutorial here, since no server response handler runs for
            // them.
            CSTutorialManager.Instance.Click(0);
            StartBattle();
        }
        else if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Assassin)
        {
            if (!CSNetworkManager.s_NowNetwork.m_Connection)
            {
                Parameters = new Hashtable();
                // The assassin request uses the key "rs", and its ID comes from the data center's
                // current assassin chapter rather than the chapter data.
                Parameters.Add("rs", "0");
            }
            playAssassinC2S.Send(CSDataCenter.s_instance.m_NowAsnChapter.ToString(), Parameters);
        }
    }

    /// <summary>
    /// Any non-zero error shows a localized "StartPvPBattle_" message and stops; on success the
    /// remaining count and flag from the result are stored before the battle starts.
    /// </summary>
    private void OnPlayPvpChapterRespond(int error, CSRespondData.PvpBattleStart result)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);
        CSUIsManager.s_ShowLoading(false);

        if (error != 0)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("StartPvPBattle_" + error));
            return;
        }

        CSDataCenter.s_instance.m_PVP_Times = CSDataCenter.s_PVP_TimesMax - result.pvp_times;
        CSDataCenter.s_instance.m_PVP_Time = result.pvp_flag;
        StartBattle();
    }

    /// <summary>
    /// Error 0 records the pass flag from the response and starts the battle. Error 1023 shows its
    /// message and, for OutSide and Special chapters only, returns to that mode's main UI with the
    /// loading screen shown; other errors only show the message.
    /// </summary>
    private void OnPlayChapterRespond(int error, bool isPass)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);
        CSUIsManager.s_ShowLoading(false);

        switch (error)
        {
            case 0:
                CSTutorialManager.Instance.Click(0);
                CSGameManager.s_ChapterData.m_IsPass = isPass;
                StartBattle();
                break;

            case 1023:
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("PlayChapter_" + error));
                if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.OutSide)
                {
                    CSInterfaceBattleLoading.s_instance.SetVisible(true);
                    CSUIsManager.s_LoadMainUI("InterfaceOutSideGame", "InterfaceLobby");
                }
                else if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Special)
                {
                    CSInterfaceBattleLoading.s_instance.SetVisible(true);
                    CSUIsManager.s_LoadMainUI("InterfaceSpecial", "InterfaceLobby");
                }
                break;

            default:
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("PlayChapter_" + error));
                break;
        }
    }

    /// <summary>
    /// Same pattern for assassin chapters, with messages under the "playAssassin_" prefix.
    /// </summary>
    private void OnPlayAssassinRespond(int error)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);
        CSUIsManager.s_ShowLoading(false);

        switch (error)
        {
            case 0:
                CSTutorialManager.Instance.Click(0);
                StartBattle();
                break;

            default:
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("playAssassin_" + error));
                break;
        }
    }

    /// <summary>
    /// AP is reduced by the chapter's m_AP_Fail for Normal, OutSide, Special and Assassin chapters.
    /// Each call deducts again; only the scene load is guarded against repeats.
    /// </summary>
    public void StartBattle()
    {
        if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Noraml
           || CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.OutSide
           || CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Special
           || CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Assassin)
        {
            CSDataCenter.m_PKHallRoad.AP -= CSGameManager.s_ChapterData.m_AP_Fail;
        }
        CSUIsManager.s_ShowLoading(true);
        // The half-second delay lets the loading overlay appear before the scene switch; the
        // method is called by name.
        Invoke("BeginGameScene", 0.5f);
    }

    private void BeginGameScene()
    {
        if (m_IsInLoadingBattleScene)
        {
            return;
        }
        m_IsInLoadingBattleScene = true;
        // Both player and enemy switch to animator controller 1 before the Game scene loads.
        CSCharManager.instance.ChangePlayerAnimatorController(1, ROLE_TYPE.ENEMY);
        CSCharManager.instance.ChangePlayerAnimatorController(1, ROLE_TYPE.PLAYER);
        CSUIsManager.s_LoadScene("Game");
    }

    public void ClickSetting()
    {
        // Passes this interface's name to the hall panel while switching to music 5.
        CSInterfaceBattleLoading.s_instance.SetVisible(true, null, false);
        CSAudioManager.m_AudioManager.ChangeMusic(5, true);
        CSUIBoxingHallPanel.OpenPanel("InterfaceFighting");
    }

    /// <summary>
    /// Toggles the player property panel with a vertical scale tween. When hidden, a zero-length
    /// tween sets the height to 0 and toggles it active through its callback, then it grows to full
    /// height in 0.25 s; when shown, it snaps to full height and shrinks in 0.15 s before being
    /// toggled inactive.
    /// </summary>
    public void ShowInfoPlayer()
    {
        if (!m_GroupPropInfo_Player.activeSelf)
        {
            CSCommonFunctionScript.LocalScaleTo(m_GroupPropInfo_Player.transform, new Vector3(1.0f, 0.0f, 1.0f),
                0.0f, EaseType.EaseInSine, SetActionPlayer);
            CSCommonFunctionScript.LocalScaleTo(m_GroupPropInfo_Player.transform, new Vector3(1.0f, 1.0f, 1.0f),
                0.25f, EaseType.EaseInSine, () =>
                {
                    // Either direction advances the BattleFree1 tutorial once its tween finishes.
                    if (CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BattleFree1)
                    {
                        CSTutorialManager.Instance.DoTutorial(null);
                    }
                });
        }
        else
        {
            CSCommonFunctionScript.LocalScaleTo(m_GroupPropInfo_Player.transform, new Vector3(1.0f, 1.0f, 1.0f),
                0.0f, EaseType.EaseInSine);
            CSCommonFunctionScript.LocalScaleTo(m_GroupPropInfo_Player.transform, new Vector3(1.0f, 0.0f, 1.0f),
                0.15f, EaseType.EaseInSine, () =>
                {
                    SetActionPlayer();
                    if (CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BattleFree1)
                    {
                        CSTutorialManager.Instance.DoTutorial(null);
                    }
                });
        }
    }

    /// <summary>
    /// Same toggle as ShowInfoPlayer for the enemy panel, without any tutorial step.
    /// </summary>
    public void ShowInfoEnemy()
    {
        if (!m_GroupPropInfo_Enemy.activeSelf)
        {
            CSCommonFunctionScript.LocalScaleTo(m_GroupPropInfo_Enemy.transform, new Vector3(1.0f, 0.0f, 1.0f),
                0.0f, EaseType.EaseInSine, SetActionEnemy);
            CSCommonFunctionScript.LocalScaleTo(m_GroupPropInfo_Enemy.transform, new Vector3(1.0f, 1.0f, 1.0f),
                0.25f, EaseType.EaseInSine);
        }
        else
        {
            CSCommonFunctionScript.LocalScaleTo(m_GroupPropInfo_Enemy.transform, new Vector3(1.0f, 1.0f, 1.0f),
                0.0f, EaseType.EaseInSine);
            CSCommonFunctionScript.LocalScaleTo(m_GroupPropInfo_Enemy.transform, new Vector3(1.0f, 0.0f, 1.0f),
                0.15f, EaseType.EaseInSine, SetActionEnemy);
        }

    }

    private void SetActionPlayer()
    {
        m_GroupPropInfo_Player.SetActive(!m_GroupPropInfo_Player.activeSelf);
    }

    private void SetActionEnemy()
    {
        m_GroupPropInfo_Enemy.SetActive(!m_GroupPropInfo_Enemy.activeSelf);

    }

    public void ClickShowInfo()
    {
        if (CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BattleFree1)
        {
            // Clicking during the BattleFree1 tutorial is reported with float.MaxValue, the same
            // value IconMessage and Hide use.
            CSTutorialManager.Instance.Click(float.MaxValue);
        }
        m_IconLogo.RunAgain();
        ShowInfoPlayer();
        ShowInfoEnemy();
    }

    /// <summary>
    /// Toggles the message panel's visibility and rebuilds its text with every suit skill
    /// description, then the passive skill description, each separated by a blank line. The text is
    /// rebuilt even when the toggle hides it.
    /// </summary>
    public void ClickShowEquip()
    {
        CloseInfoMessageIcon();
        m_MessageContent.gameObject.SetActive(!m_MessageContent.gameObject.activeSelf);
        m_MessageTitle.text = Localization.Get("Fight_Equips");
        m_MessageContent.text = string.Empty;
        if (m_SuitSkill != null)
        {
            foreach (KeyValuePair<string, CSDatabase.SuitInfo> it in m_SuitSkill)
            {
                if (it.Value != null)
                {
                    // A separator is added only once some text exists, so the first description
                    // has no leading blank lines.
                    if (!string.IsNullOrEmpty(m_MessageContent.text))
                    {
                        m_MessageContent.text += "\n\n";
                    }
                    if (it.Value.m_skillInfo != null)
                        m_MessageContent.text += it.Value.m_skillInfo.m_description;
                }
            }
        }

        if (m_PassiveSkill != null)
        {
            if (!string.IsNullOrEmpty(m_MessageContent.text))
            {
                m_MessageContent.text += "\n\n";
            }
            m_MessageContent.text += m_PassiveSkill.m_description;
        }
    }
    /// <summary>
    /// Works like ClickShowEquip for logistics: each non-empty ID adds its description and lights
    /// the next icon, while CloseInfoMessageIcon first hides all icons so none remain from an
    /// earlier open.
    /// </summary>
    public void ClickShowLogistics()
    {
        CloseInfoMessageIcon();
        m_MessageContent.gameObject.SetActive(!m_MessageContent.gameObject.activeSelf);
        m_MessageTitle.text = Localization.Get("Fight_Logistics");
        m_MessageContent.text = string.Empty;

        int count = 0;
        foreach (string ID in CSDataCenter.m_PKRoleInfo.Logistics)//例如X1或空字
        {
            if (!string.IsNullOrEmpty(ID))//不為空字
            {
                CSDatabase.LogisticsInfo TempLogistics = CSDatabase.instance.GetLogisticsInfoById(ID);

                //單行訊息並組合
                if (!string.IsNullOrEmpty(m_MessageContent.text))
                {
                    m_MessageContent.text += "\n\n";
                }
                m_MessageContent.text += CSDatabase.instance.GetLogisticDescription(TempLogistics);

                //icon設定
                m_MessageIcon[count].gameObject.SetActive(true);
                m_MessageIcon[count].spriteName = TempLogistics.m_icon;
                count++;
            }
        }
    }

    /// <summary>
    /// Return handling is left to the basic info interface.
    /// </summary>
    public void ClickReturn()
    {
        CSInterfaceBasicInfo.s_instance.OnReturnClick();
    }

    /// <summary>
    /// Refreshes the role display, then prepares the role selector only for elite chapters with
    /// more than one owned role; with a single role the list stays empty and the selector hidden.
    /// </summary>
    private void InitRole()
    {
        UpdateRoleInfo();
        m_GroupSeletRole.SetActive(false);
        if (CSGameManager.s_ChapterData.m_Type != CSDatabase.CSChapterType.EliteBattle)
        {
            return;
        }
        Dictionary<string, PacketRoleInfo> roleInfos = CSDataCenter.s_instance.GetAllRoleData();
        if (roleInfos.Count == 1)
        {
            return;
        }
        m_GroupSeletRole.SetActive(true);
        PacketRoleInfo currentRole = CSDataCenter.m_PKRoleInfo;
        int index = 0;
        foreach (KeyValuePair<string, PacketRoleInfo> kvp in roleInfos)
        {
            m_OwnRoleList.Add(kvp.Value);
            // The index is captured on the first match; if the current role is not in the
            // dictionary it stays -1, and the next ClickRight moves to 0 while ClickLeft wraps to
            // the last role.
            if (m_CurrentRoleIndex == -1 && kvp.Value.RoleID == currentRole.RoleID)
            {
                m_CurrentRoleIndex = index;
            }
            else
            {
                index++;
            }
        }
    }

    /// <summary>
    /// Moves forward through m_OwnRoleList, wrapping from the last entry to 0.
    /// </summary>
    public void ClickRight()
    {
        m_CurrentRoleIndex++;
        if (m_CurrentRoleIndex >= m_OwnRoleList.Count)
        {
            m_CurrentRoleIndex = 0;
        }
        ChangeCharacter();

    }

    public void ClickLeft()
    {
        // Moves backward, wrapping from 0 to the last entry.
        m_CurrentRoleIndex--;
        if (m_CurrentRoleIndex < 0)
        {
            m_CurrentRoleIndex = m_OwnRoleList.Count - 1;
        }
        ChangeCharacter();
    }

    /// <summary>
    /// Hides the selector while the new role's body is built, so no second switch starts mid-build;
    /// ChangeRoleFinish shows it again and refreshes the display.
    /// </summary>
    private void ChangeCharacter()
    {
        m_GroupSeletRole.SetActive(false);
        string newRoleID = m_OwnRoleList[m_CurrentRoleIndex].RoleID;

        CSRespondData.Role roleData = new CSRespondData.Role();
        roleData.rid = newRoleID;
        CSDataCenter.s_instance.SetDataWithChangeRoleResult(roleData, false);
        // The role ID is copied from the hall's Last_Use after the data-center update rather than
        // from newRoleID.
        CSDataCenter.m_PKRoleInfo.RoleID = CSDataCenter.m_PKHallRoad.Last_Use;
        CSCharManager.instance.CreatePlayerBody(CSDataCenter.m_PKRoleInfo, ChangeRoleFinish);
    }

    private void ChangeRoleFinish()
    {
        m_GroupSeletRole.SetActive(true);
        UpdateRoleInfo();
    }

    /// <summary>
    /// In elite chapters the manual fight button is disabled when the current role's elite HP is 0;
    /// in all other cases it is enabled.
    /// </summary>
    private void UpdateRoleInfo()
    {
        if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.EliteBattle)
        {
            if (CSDataCenter.m_PKRoleInfo.EliteHP == 0)
            {
                m_BtnFightManual.enabled = false;
                m_BtnFightManual.state = UIButtonColor.State.Disabled;
            }
            else
            {
                m_BtnFightManual.enabled = true;
                m_BtnFightManual.state = UIButtonColor.State.Normal;
            }
        }
        else
        {
            m_BtnFightManual.enabled = true;
            m_BtnFightManual.state = UIButtonColor.State.Normal;
        }
        m_AbilityValueP.UpdatData();
        UdateSkillIcon();
    }

    /// <summary> 更新涅槃技能 </summary>
    private void UdateSkillIcon()
    {
        m_BtnSkill_1.SetActive(false);
        m_BtnSkill_2.SetActive(false);
        m_BtnPassiveSkill.SetActive(false);
        if (CSGameManager.s_ChapterData.m_Type != CSDatabase.CSChapterType.EliteBattle)
        {
            return;
        }

        // Reads slots 0 and 1 of Nirvana_Use, so the array needs at least two entries; each button
        // is shown only when its skill ID resolves.
        CSDatabase.SkillInfo skillInfo = CSDatabase.instance.GetSkillInfoById(CSDataCenter.m_PKRoleInfo.Nirvana_Use[0]);
        if (skillInfo != null)
        {
            m_BtnSkill_1.SetActive(true);
            m_SkillIcon_1.spriteName = skillInfo.m_icon;
        }

        skillInfo = CSDatabase.instance.GetSkillInfoById(CSDataCenter.m_PKRoleInfo.Nirvana_Use[1]);
        if (skillInfo != null)
        {
            m_BtnSkill_2.SetActive(true);
            m_SkillIcon_2.spriteName = skillInfo.m_icon;
        }

        skillInfo = CSDatabase.instance.GetSkillInfoById(CSDataCenter.m_PKRoleInfo.PassiveSkill);
        if (skillInfo != null)
        {
            m_BtnPassiveSkill.SetActive(true);
            m_PassiveSkillIcon.spriteName = skillInfo.m_icon;
        }
    }
    private void ShowSkillInfo1()
    {
        ShowSkillInfo(0);
    }
    private void ShowSkillInfo2()
    {
        ShowSkillInfo(1);
    }
    /// <summary>
    /// Shows the tooltip for the Nirvana_Use slot at Index, the same slots UdateSkillIcon reads.
    /// </summary>
    private void ShowSkillInfo(int Index)
    {
        CSDatabase.SkillInfo skillInfo = CSDatabase.instance.GetSkillInfoById(CSDataCenter.m_PKRoleInfo.Nirvana_Use[Index]);
        CSMessageSkillInfo.s_instance.OnMessageDisplay(skillInfo, Vector3.zero, false);
    }
    private void HideSkillInfo()
    {
        CSMessageSkillInfo.s_instance.OnMessageHide();
    }
    private void ShowPassiveSkillInfo()
    {
        CSDatabase.SkillInfo skillInfo = CSDatabase.instance.GetSkillInfoById(CSDataCenter.m_PKRoleInfo.PassiveSkill);
        CSMessageSkillInfo.s_instance.OnMessageDisplay(skillInfo, Vector3.zero, false);
    }
    private void HidePassiveSkillInfo()
    {
        CSMessageSkillInfo.s_instance.OnMessageHide();
    }

    /// <summary>
    /// Cancelling any pending Hide keeps a release from an earlier press from clearing this new
    /// message.
    /// </summary>
    public void IconMessage(string Message)
    {
        CancelInvoke("Hide");
        if (CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BattleFree1)
        {
            CSTutorialManager.Instance.Click(float.MaxValue);
            CSTutorialManager.Instance.DoTutorial(null);
        }
        m_PromptIconMessage.gameObject.SetActive(true);
        m_PromptIconMessage.text = Message;
    }

    /// <summary>
    /// The message stays for 1 s during the BattleFree1 tutorial and 0.5 s otherwise before Hide
    /// runs.
    /// </summary>
    public void IconRelease()
    {
        if (CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BattleFree1)
        {
            Invoke("Hide", 1f);
        }
        else
        {
            Invoke("Hide", 0.5f);
        }
    }

    /// <summary>
    /// Also advances the BattleFree1 tutorial, so in that tutorial both showing and hiding an icon
    /// message move it forward.
    /// </summary>
    private void Hide()
    {
        if (CSTutorialManager.Instance.IsInTutorial() && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BattleFree1)
        {
            CSTutorialManager.Instance.Click(float.MaxValue);
            CSTutorialManager.Instance.DoTutorial(null);
        }
        m_PromptIconMessage.gameObject.SetActive(false);
        m_PromptIconMessage.text = string.Empty;
    }
    private void CloseInfoMessageIcon()
    {
        foreach (UISprite it in m_MessageIcon)
        {
            it.gameObject.SetActive(false);
        }
    }
}
