/*
 * Drives the in-fight display of a boxing match. Each frame it reads both fighters'
 * CSRoleFightInfo from CSGameManager to refresh the durability, blood and rage sliders, the round
 * clock and the chapter-condition panel, then ticks the skill and text sub-panels. Other game code
 * reaches it through the static s_Instance set in Awake and calls PlayRound, PlayKOTime,
 * PlayInterMission and PlayGameOver to show the round, KO, break and result screens. ModeCommand
 * and ModeFight switch control schemes and manual or auto fighting, reading shared statics such as
 * CSGameManager.s_InAutoFight and CSCommandManager.s_CommandState. PlayGameOver reports the
 * result, clears s_Instance and loads a result screen chosen by chapter type.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Core;

/// <summary>
/// Single-instance display controller whose references are mostly serialized and assigned in the
/// scene; many methods index arrays such as m_BrokenBG, m_KOHeart or m_ModeFight by fixed
/// positions, so those arrays must be filled at least up to the indices used.
/// </summary>
public class CSInterfaceGame : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy and PlayGameOver, so the static accessors below return
    /// null before the display wakes and after the match ends.
    /// </summary>
    public static CSInterfaceGame s_Instance = null;

    /// <summary>
    /// Passes through to the serialized skill panel and yields null whenever no instance is
    /// registered; s_Text and s_Pause work the same way.
    /// </summary>
    public static CSInterfaceGameSkill s_Skill
    {
        get
        {
            if (s_Instance == null)
                return null;

            return s_Instance.m_GameSkill;
        }
    }

    public static CSInterfaceGameText s_Text
    {
        get
        {
            if (s_Instance == null)
                return null;

            return s_Instance.m_GameText;
        }
    }

    public static CSInterfaceGamePause s_Pause
    {
        get
        {
            if (s_Instance == null)
                return null;

            return s_Instance.m_GamePause;
        }
    }
    /// <summary>
    /// Time.time of the last change to CheckMode; the blood check in Update only acts once more
    /// than one second has passed since this value.
    /// </summary>
    public float TmrAntiMod;
    /// <summary>
    /// Enemy blood captured in Start, before any hit lands, and used as the baseline for the 80
    /// percent threshold in Update.
    /// </summary>
    public float EnemyBloodMax;
    /// <summary>
    /// Set while the enemy's blood was recently above 80 percent of EnemyBloodMax; Update clears it
    /// after a second unless the enemy's blood reaches zero first.
    /// </summary>
    public bool CheckMode;
    [SerializeField]
    private CSInterfaceGameRoundTime m_GameRoundTime;

    [SerializeField]
    private CSInterfaceGameInterMission m_GameInterMission;

    [SerializeField]
    private CSInterfaceGameKO m_GameKO;

    [SerializeField]
    private CSInterfaceGameSkill m_GameSkill;

    [SerializeField]
    private CSInterfaceGameText m_GameText;

    [SerializeField]
    private CSInterfaceGamePause m_GamePause;

    [SerializeField]
    private CSPlayEffect m_EffectRoundTime;

    [SerializeField]
    private UILabel m_RoundTime;

    [SerializeField]
    private UILabel m_RoundNumber;

    [SerializeField]
    private CSPlayEffect[] m_AttachRound;

    [SerializeField]
    private GameObject[] m_RoundClone;

    [SerializeField]
    private UILabel[] m_KOCount;

    [SerializeField]
    private UISprite[] m_KOHeart;

    [SerializeField]
    private GameObject m_ButtonMain;

    [SerializeField]
    private GameObject m_Btn_Auto;

    [SerializeField]
    private GameObject m_Btn_Hand;

    [SerializeField]
    private CSSlider m_Bar_Enemy_Durable;

    [SerializeField]
    private CSSlider m_Bar_Enemy_Blood;

    [SerializeField]
    private CSSlider m_Bar_Enemy_Rage;

    [SerializeField]
    private CSSlider m_Bar_Player_Durable;

    [SerializeField]
    private CSSlider m_Bar_Player_Blood;

    [SerializeField]
    private CSSlider m_Bar_Player_Rage;

    [SerializeField]
    private UISprite m_Player_HP_Effect;

    [SerializeField]
    private GameObject[] m_ModeCommand;

    [SerializeField]
    private GameObject[] m_ModeFight;

    [SerializeField]
    private GameObject m_ModeBroken;

    /// <summary>
    /// Index 0 is shown when the enemy breaks and index 1 when the player breaks, as ShowBrokenBG
    /// sets them.
    /// </summary>
    [SerializeField]
    private GameObject[] m_BrokenBG = new GameObject[2] { null, null };

    [SerializeField]
    private GameObject[] m_RockerPrompt;

    [SerializeField]
    private GameObject[] m_RockerPromptEffect;

    [SerializeField]
    private UILabel[] m_RockerPromptSkillName;

    [SerializeField]
    private GameObject[] m_ButtonPrompt;

    [SerializeField]
    private GameObject[] m_ButtonPromptEffect;

    [SerializeField]
    private UILabel[] m_ButtonPromptSkillName;

    [SerializeField]
    private GameObject[] m_CatPawPrompt;

    /// <summary>
    /// Buff icon controllers; UIBuffInit calls init on each one, so every slot must be assigned.
    /// </summary>
    public CSUIBuffController[] m_Buff;

    [SerializeField]
    private GameObject m_ModeAutoOption;

    [SerializeField]
    private UISprite m_Btn_TimeSpeed;

    [SerializeField]
    private UILabel m_TextInAutoFight;

    [SerializeField]
    private CSFilterScript m_EffectBlur;
    /// <summary>
    /// Turned on by StartBlur and off by StopBlur; Update calls BlurValue each frame only while it
    /// is true.
    /// </summary>
    private bool m_BlurEnable;
    /// <summary>
    /// Chooses how BlurValue sets the amount: true while the KO screen is up (set in PlayKOTime),
    /// false after HideGameKO.
    /// </summary>
    private bool m_BlurIncrement;

    [SerializeField]
    private CSPlayEffect[] m_EffectSweat;

    [SerializeField]
    private CSPlayEffect[] m_EffectReplyBlood;

    [SerializeField]
    private UILabel[] m_LabelReplyBlood;

    [SerializeField]
    private GameObject m_ConditionBackground;

    [SerializeField]
    private UILabel m_ConditionContent;

    [SerializeField]
    private UITexture m_ConditionSuccess;

    [SerializeField]
    private UITexture m_Conditionfailure;

    [SerializeField]
    private UISprite m_Screen;

    private int m_Round;

    /// <summary>
    /// Last state passed to ModeCommand; ButtonAutoAndHand, ModeFight and the time-speed button
    /// read it and treat None as no controls shown.
    /// </summary>
    public COMMAND_STATE m_ModeCommandState;

    /// <summary>
    /// Dots appended to the auto-fight label; InAutoFightDot grows it one dot at a time up to three
    /// and then empties it.
    /// </summary>
    public string m_InAutoFightDot;

    /// <summary>
    /// Whole seconds last drawn on the round clock; int.MaxValue never matches a real round time,
    /// so after Init the next UpdateRoundTime always redraws.
    /// </summary>
    private int m_NowTime = int.MaxValue;

    /// <summary>
    /// Result of the last match, kept static because PlayGameOver clears s_Instance before loading
    /// the result screen.
    /// </summary>
    public static bool s_IsWin;

    // Use this for initialization
    void Awake()
    {
        // Registering in Awake, before any Start in the scene runs, lets other components reach
        // the display through the static accessors during their own Start.
        s_Instance = this;
    }

    /// <summary>
    /// Repeats the setup sequence of Start without recording EnemyBloodMax; see Start for the order
    /// of its steps.
    /// </summary>
    void Enable()
    {
        if (CSTalkingData.s_instance != null)
        {
            CSTalkingData.s_instance.OnBeginMission(CSGameManager.s_ChapterData.m_ID.ToString(), false);
        }

        if (CSTutorialManager.Instance.IsInTutorial() == false && CSTutorialManager.Instance.CheckIsFinish(16) == false)
        {
            CSTutorialManager.Instance.ShowTutorial(TutorialType.BattleButton, null);
        }

        m_EffectBlur.gameObject.SetActive(false);
        m_GameRoundTime.Hide();
        HideBrokenBG();

        CSRoleFightInfo role_fi = CSGameManager.s_instance.m_RoleFightInfo[ROLE_TYPE.ENEMY];
        UpdateBar(role_fi, m_Bar_Enemy_Durable, m_Bar_Enemy_Blood, m_Bar_Enemy_Rage, true);

        role_fi = CSGameManager.s_instance.m_RoleFightInfo[ROLE_TYPE.PLAYER];
        UpdateBar(role_fi, m_Bar_Player_Durable, m_Bar_Player_Blood, m_Bar_Player_Rage, true);

        if (CSCameraState.s_instance != null)
            CSCameraState.s_instance.SetSceneCameraEnable = true;

        m_GameSkill.Init();

        m_ButtonPromptSkillName[0].text = m_GameSkill.GetName(0);
        m_ButtonPromptSkillName[1].text = m_GameSkill.GetName(1);

        m_RockerPromptSkillName[0].text = m_GameSkill.GetName(0);
        m_RockerPromptSkillName[1].text = m_GameSkill.GetName(1);

        this.Init();

        for (int i = 0; i < m_RoundClone.Length; ++i)
        {
            CSCommonFunctionScript.InstantiateUIAnimation(m_AttachRound[i], m_RoundClone[i]);
        }

        InitCombineTutorial();

        ModeFight(CSGameManager.s_InAutoFight);
        if (CSTutorialManager.Instance.IsInTutorial() == true
        && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BattleButton)
        {
            CSCommandManager.s_CommandState = COMMAND_STATE.Gesture;
        }
        CSGameManager.s_instance.ModeCommand(CSCommandManager.s_CommandState, false);

        SetButtonPromptEffect(false, 0);
        SetButtonPromptEffect(false, 1);
    }

    void OnDestroy()
    {
        // Clears the registration first so the static accessors stop handing out this destroyed
        // object.
        s_Instance = null;

        // Buff cleanup is skipped while the application is quitting; otherwise buff states 4 to 6
        // and 9 to 22 are ended for both roles.
        if (CSGameApplication.isQuitting == false)
        {
            CSCharManager charManager = CSCharManager.instance;
            if (charManager != null)
            {
                // Loops over role state managers 0 and 1, so m_StateManager needs at least two
                // entries and each BuffState array at least 23.
                for (int i = 0; i < 2; ++i)
                {
                    CSBuffState[] buffs = charManager.m_StateManager[i].BuffState;
                    buffs[4].End();
                    buffs[5].End();
                    buffs[6].End();

					// Buff State End 
					buffs[ 9].End();
					buffs[10].End();
					buffs[11].End();
					buffs[12].End();
					buffs[13].End();
					buffs[14].End();
					buffs[15].End();
					buffs[16].End();
					buffs[17].End();
					buffs[18].End();
					buffs[19].End();
					buffs[20].End();
					buffs[21].End();
					buffs[22].End();
                }
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        // Reports the mission start to CSTalkingData when it exists, using the chapter ID from the
        // static chapter data, which must already be set.
        if (CSTalkingData.s_instance != null)
        {
            CSTalkingData.s_instance.OnBeginMission(CSGameManager.s_ChapterData.m_ID.ToString(), false);
        }

        // Offers the battle-button tutorial when no tutorial is running and tutorial 16 is not yet
        // finished.
        if (CSTutorialManager.Instance.IsInTutorial() == false && CSTutorialManager.Instance.CheckIsFinish(16) == false)
        {
            CSTutorialManager.Instance.ShowTutorial(TutorialType.BattleButton, null);
        }

        // Starts with the blur, the round-time panel and the break backgrounds hidden;
        // HideBrokenBG also needs CSExploderCamera.s_instance to exist at this point.
        m_EffectBlur.gameObject.SetActive(false);
        m_GameRoundTime.Hide();
        HideBrokenBG();

        // Bars are filled with the direct flag set, unlike the per-frame calls in Update; the
        // player call comes second, so it decides whether the low-HP effect starts visible.
        CSRoleFightInfo role_fi_enemy = CSGameManager.s_instance.m_RoleFightInfo[ROLE_TYPE.ENEMY];
        UpdateBar(role_fi_enemy, m_Bar_Enemy_Durable, m_Bar_Enemy_Blood, m_Bar_Enemy_Rage, true);
		// Captures the enemy's starting blood as the baseline for the threshold check in Update.
		EnemyBloodMax = role_fi_enemy.Blood;
        

        CSRoleFightInfo role_fi_player = CSGameManager.s_instance.m_RoleFightInfo[ROLE_TYPE.PLAYER];
        UpdateBar(role_fi_player, m_Bar_Player_Durable, m_Bar_Player_Blood, m_Bar_Player_Rage, true);

        if (CSCameraState.s_instance != null)
            CSCameraState.s_instance.SetSceneCameraEnable = true;

        // The skill panel must be initialised before GetName, which fills both the button and
        // rocker prompt labels with the same two skill names.
        m_GameSkill.Init();

        m_ButtonPromptSkillName[0].text = m_GameSkill.GetName(0);
        m_ButtonPromptSkillName[1].text = m_GameSkill.GetName(1);

        m_RockerPromptSkillName[0].text = m_GameSkill.GetName(0);
        m_RockerPromptSkillName[1].text = m_GameSkill.GetName(1);

        // Init draws the round number and KO counters and resets buff state for both the icons and
        // the roles.
        this.Init();

        // Each round clone is paired with the m_AttachRound entry at the same index, so
        // m_AttachRound needs at least as many entries as m_RoundClone.
        for (int i = 0; i < m_RoundClone.Length; ++i)
        {
            CSCommonFunctionScript.InstantiateUIAnimation(m_AttachRound[i], m_RoundClone[i]);
        }

        InitCombineTutorial();

        // Fight mode is applied before command mode; during the battle-button tutorial the shared
        // command state is forced to Gesture before CSGameManager.ModeCommand receives it.
        ModeFight(CSGameManager.s_InAutoFight);
        if (CSTutorialManager.Instance.IsInTutorial() == true
        && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BattleButton)
        {
            CSCommandManager.s_CommandState = COMMAND_STATE.Gesture;
        }
        CSGameManager.s_instance.ModeCommand(CSCommandManager.s_CommandState, false);

        // Both button prompt effects start hidden, whatever the VIP skill count allows.
        SetButtonPromptEffect(false, 0);
        SetButtonPromptEffect(false, 1);
    }

    /// <summary>
    /// Shows the current round index, resets m_NowTime so the clock redraws on the next frame,
    /// refreshes the KO counters and reinitialises the buff icons and both roles' buff state.
    /// </summary>
    public void Init()
    {
        if (CSGameManager.s_instance != null)
        {
            m_RoundNumber.text = CSGameManager.s_instance.m_RoundIndex.ToString();
            m_NowTime = int.MaxValue;
        }

        SetUIKOCount();

        UIBuffInit();

        CSGameManager.s_instance.m_RolePlayer.BuffStateInit();
        CSGameManager.s_instance.m_RoleEnemy.BuffStateInit();
    }

    /// <summary>
    /// Acts only in manual fighting during the boxing-combo tutorial, where it registers
    /// BoxingComboTutorialEnd to run when that tutorial finishes.
    /// </summary>
    private void InitCombineTutorial()
    {
        if (CSGameManager.s_InAutoFight == true)
            return;

        if (CSTutorialManager.Instance.GetNowTutorialType() != TutorialType.BoxingCombo)
            return;

        CSTutorialManager.Instance.SetTutorialFinishCallback(BoxingComboTutorialEnd);

        bool checkTutfin = CSTutorialManager.Instance.CheckIsFinish(14);
    }

    /// <summary>
    /// The remaining KO count for a side is Skill_KOCount minus IndexTKO, so 3 and 1 give "2". When
    /// the label differs, the heart pops to scale 2.5 over 0.2 s and back to 1 over 0.05 s while it
    /// dips 10 units and returns. The label is rewritten only in the callback after the pop, so a
    /// repeat call during the animation starts it again because the text still differs.
    /// </summary>
    public void SetUIKOCount()
    {
        CSRoleFightInfo role_fi = CSGameManager.s_instance.m_RoleFightInfo[ROLE_TYPE.ENEMY];
        if (m_KOCount[0].text != (role_fi.Skill_KOCount - role_fi.IndexTKO).ToString())
        {
            CSCommonFunctionScript.LocalScaleTo(m_KOHeart[0].transform,
                                                new Vector3(2.5f, 2.5f, 2.5f),
                                                0.2f, EaseType.Linear,
                                                delegate()
                                                {
                                                    CSCommonFunctionScript.LocalScaleTo(m_KOHeart[0].transform,
                                                                                        new Vector3(1.0f, 1.0f, 1.0f),
                                                                                        0.05f, EaseType.Linear,
                                                                                        SetUIKOCountCallback_E);
                                                });
            CSCommonFunctionScript.LocalMoveTo(m_KOHeart[0].transform,
                                               new Vector3(20, -10, 0),
                                               0.2f, EaseType.Linear,
                                               delegate()
                                               {
                                                   CSCommonFunctionScript.LocalMoveTo(m_KOHeart[0].transform,
                                                                                      new Vector3(20, 0, 0),
                                                                                      0.05f, EaseType.Linear);
                                               });
        }

        role_fi = CSGameManager.s_instance.m_RoleFightInfo[ROLE_TYPE.PLAYER];

        if (m_KOCount[1].text != (role_fi.Skill_KOCount - role_fi.IndexTKO).ToString())
        {
            // The player's heart uses a negative X scale, so it stays mirrored through the pop.
            CSCommonFunctionScript.LocalScaleTo(m_KOHeart[1].transform,
                                                new Vector3(-2.5f, 2.5f, 1.5f),
                                                0.2f, EaseType.Linear,
                                                delegate()
                                                {
                                                    CSCommonFunctionScript.LocalScaleTo(m_KOHeart[1].transform,
                                                                                        new Vector3(-1.0f, 1.0f, 1.0f),
                                                                                        0.05f, EaseType.Linear,
                                                                                        SetUIKOCountCallback_P);
                                                });
            CSCommonFunctionScript.LocalMoveTo(m_KOHeart[1].transform,
                                               new Vector3(20, -10, 0),
                                               0.2f, EaseType.Linear,
                                               delegate()
                                               {
                                                   CSCommonFunctionScript.LocalMoveTo(m_KOHeart[1].transform,
                                                                                      new Vector3(20, 0, 0),
                                                                                      0.05f, EaseType.Linear);
                                               });
        }
    }

    /// <summary>
    /// Runs when the enemy heart's shrink tween ends and reads the counts fresh, so any change
    /// during the animation is shown.
    /// </summary>
    void SetUIKOCountCallback_E()
    {
        CSRoleFightInfo role_fi = CSGameManager.s_instance.m_RoleFightInfo[ROLE_TYPE.ENEMY];
        m_KOCount[0].text = (role_fi.Skill_KOCount - role_fi.IndexTKO).ToString();
    }

    /// <summary>
    /// Player counterpart of SetUIKOCountCallback_E, writing label 1.
    /// </summary>
    void SetUIKOCountCallback_P()
    {
        CSRoleFightInfo role_fi = CSGameManager.s_instance.m_RoleFightInfo[ROLE_TYPE.PLAYER];
        m_KOCount[1].text = (role_fi.Skill_KOCount - role_fi.IndexTKO).ToString();
    }
    //遊戲勝利聲音
    void PlaySound()
    {
        Invoke("PlaySound", 1f);
        Debug.Log("win");
        CSAudioManager.m_AudioManager.PlayRoleSound(CSGameManager.s_FightingNpcInfo.m_sound, "win");
    }

    // Update is called once per frame
    void Update()
    {
        // Everything in this block needs the game manager; the skill, clock, blur and text updates
        // below run even without it.
        if (CSGameManager.s_instance != null)
        {
            CSRoleFightInfo role_fi = CSGameManager.s_instance.m_RoleFightInfo[ROLE_TYPE.ENEMY];
            UpdateBar(role_fi, m_Bar_Enemy_Durable, m_Bar_Enemy_Blood, m_Bar_Enemy_Rage);

			Debug.Log(" BLOOD "+role_fi.Blood+"  MAX"+EnemyBloodMax*0.8f);
			// With EnemyBloodMax 1000 the threshold is 800. While the enemy stays above it,
			// CheckMode is re-armed once a second and stays set. If the enemy's blood reaches zero
			// before a second passes without re-arming, the block below logs its message;
			// otherwise CheckMode is cleared. This flags an enemy whose blood falls from above 80
			// percent to zero within about a second.
			if(role_fi.Blood > EnemyBloodMax*0.8f && (Time.time - TmrAntiMod > 1f))
            {
                CheckMode = true;
                TmrAntiMod = Time.time;

            }

            if(CheckMode)
            {
                if(role_fi.Blood <= 0)
                {
                    Debug.Log("!!!!!!!!!!!!!!!!!!!!YOU USE MOD!!!!!!!!!!!!!!!!!!!");
					
                }
                else if((Time.time - TmrAntiMod > 1f))
                {
                    CheckMode = false;
                    TmrAntiMod = Time.time;
                }
            }
			
			
            // The player bar is updated after the enemy's, so the player's blood decides the
            // low-HP effect each frame.
            role_fi = CSGameManager.s_instance.m_RoleFightInfo[ROLE_TYPE.PLAYER];
            UpdateBar(role_fi, m_Bar_Player_Durable, m_Bar_Player_Blood, m_Bar_Player_Rage);

            // The condition panel is refreshed every frame while the game manager exists.
            RefreshConditionProgress();
        }

        m_GameSkill.Run();


        UpdateRoundTime();


        // Blur is animated only between StartBlur and StopBlur.
        if (m_BlurEnable == true)
        {
            BlurValue(m_BlurIncrement);
        }

        if (m_GameText != null)
        {
            m_GameText.Run();
        }
        
    }

    //**************************************************

    void UpdateBar(CSRoleFightInfo _RoleFightInfo, CSSlider Slider_Durable, CSSlider Slider_HP, CSSlider Slider_Rage, bool IsDirect = false)
    {
        // Rage is scaled by 0.01, so a rage of 100 fills the bar; durability and blood percentages
        // are passed to the sliders as given.
        float valueD = _RoleFightInfo.PercentDurable;
        float valueHP = _RoleFightInfo.PercentBlood;
        float valueRage = _RoleFightInfo.Rage * 0.01f;

        // A single low-HP effect is toggled for whichever role is passed, on below 0.2, so the
        // last call of a frame decides its state.
        if (valueHP < 0.2f)
        {
            m_Player_HP_Effect.gameObject.SetActive(true);
        }
        else
        {
            m_Player_HP_Effect.gameObject.SetActive(false);
        }

        Slider_Durable.SetValue(valueD, IsDirect);
        Slider_HP.SetValue(valueHP, IsDirect);
        Slider_Rage.SetValue(valueRage, IsDirect);
    }

    //**************************************************

    void UpdateRoundTime()
    {
        // Redraws only when the whole-second value changes, so the warning shake and scale pulse
        // below run once per second rather than once per frame.
        if (CSGameManager.s_instance != null)
        {
            if (m_NowTime == (int)CSGameManager.s_instance.m_RoundTime)
                return;

            m_NowTime = (int)CSGameManager.s_instance.m_RoundTime;
        }

        // At 10 seconds or less the clock turns red, shakes for 0.1 s and scales to 1.1, then
        // scales back to 1 after a 0.5 s delay.
        if (m_NowTime < 11)
        {
            m_RoundTime.color = Color.red;
            CSCommonFunctionScript.Shake(m_RoundTime.transform, 0.1f, Vector3.zero, 0, 0, null, 0.1f);
            CSCommonFunctionScript.LocalScaleTo(m_RoundTime.transform, new Vector3(1.1f, 1.1f, 1.1f), 0.1f);
            CSCommonFunctionScript.LocalScaleTo(m_RoundTime.transform, new Vector3(1f, 1f, 1f), 0.1f, EaseType.Linear, null, 0.5f);
        }
        else
        {
            m_RoundTime.color = Color.white;
        }

        // Formats the time as minutes and padded seconds, so 75 gives "1:15" and 65 gives "1:05";
        // minutes are not padded.
        int now_M = m_NowTime / 60;
        m_RoundTime.text = now_M + ":";
        int now_S = m_NowTime % 60;
        if (now_S < 10)
            m_RoundTime.text += "0";

        m_RoundTime.text += now_S;
    }

    //**************************************************

    public void PlayRound(System.Action PlayEndCB, int Round)
    {
        // Round is 1-based: round 1 plays m_AttachRound[0], and 0 or a value past the array length
        // is out of range. The stored round is later read by PlayRoundSound.
        m_Round = Round;
        m_AttachRound[Round - 1].Play(PlayEndCB);

        PlayRoundDiaplay();
    }

    public void PlayRoundDiaplay()
    {
        // RoundTime runs as the completion callback of the round-time effect.
        m_EffectRoundTime.Play(RoundTime);
    }

    public void PlayRoundSound()
    {
        // The sound index is the stored round plus 10, so round 2 plays sound 12.
        CSAudioManager.m_AudioManager.PlaySound(true, 10 + m_Round, false);
    }
    //**************************************************

    public void PlayKOTime(bool isKOLose)
    {
        // In auto fight the KO screen is always shown as not lost.
        if (CSGameManager.s_InAutoFight == true)
            isKOLose = false;

        HideCombineUI();
        m_GameKO.Show(isKOLose);
        // Switches BlurValue to follow KOTouchValue and hides all controls by applying the None
        // command state.
        m_BlurIncrement = true;
        ModeCommand(COMMAND_STATE.None);
    }

    public void HideGameKO(bool Gameing)
    {
        // Returns the blur to its slow creep and stops the camera blur; controls come back only
        // when the match continues, using the shared command state.
        m_GameKO.Hide();
        m_BlurIncrement = false;
        CSCameraBreastWave.m_instance.StopBlur();
        if (Gameing == true)
            ModeCommand(CSCommandManager.s_CommandState);
    }

    ///////////////傳送遊戲資訊///////////////////
    public Hashtable GetNowRoleProp()
    {
        // Returns a table with the keys base, game, index, value and skill; each list keeps
        // insertion order, so adding or reordering an entry moves every later value to a new
        // position.
        Hashtable hash = new Hashtable();

        CSPropertyValue basePropertyValue = CSDataCenter.GetRoleSelfPropertyValue();
        CSPropertyValue equipPropertyValue = CSDataCenter.GetRoleEquipPropertyValue();

        ArrayList attr = new ArrayList();
        // The base list holds the role's own eight attributes: jab, hook, upper, spirit, vigor and
        // the three matching defenses.
        attr.Add(basePropertyValue.Jab);
        attr.Add(basePropertyValue.Hook);
        attr.Add(basePropertyValue.Upper);
        attr.Add(basePropertyValue.Spirit);
        attr.Add(basePropertyValue.Vigor);
        attr.Add(basePropertyValue.Defense_Jab);
        attr.Add(basePropertyValue.Defense_Hook);
        attr.Add(basePropertyValue.Defense_Upper);
        hash.Add("base", attr);

        ArrayList game = new ArrayList();
        // The game list holds the round index, then the game timer.
        game.Add(CSGameManager.s_instance.m_RoundIndex);
        game.Add(CSGameManager.s_instance.m_GameTimer);
        hash.Add("game", game);


        ArrayList index = new ArrayList();
        // Attempt and success counters, mostly in pairs, read from the player state manager's role
        // data.
        index.Add(CSPlayerStateManager.s_instance.m_RoleData.IndexAttackJab);
        index.Add(CSPlayerStateManager.s_instance.m_RoleData.IndexAttackJabSuccess);
        index.Add(CSPlayerStateManager.s_instance.m_RoleData.IndexAttackHook);
        index.Add(CSPlayerStateManager.s_instance.m_RoleData.IndexAttackHookSuccess);
        index.Add(CSPlayerStateManager.s_instance.m_RoleData.IndexAttackUpper);
        index.Add(CSPlayerStateManager.s_instance.m_RoleData.IndexAttackUpperSuccess);
        index.Add(CSPlayerStateManager.s_instance.m_RoleData.IndexAttackSkill);
        index.Add(CSPlayerStateManager.s_instance.m_RoleData.IndexAttackSkillSuccess);
        index.Add(CSPlayerStateManager.s_instance.m_RoleData.IndexAttackTotal);
        index.Add(CSPlayerStateManager.s_instance.m_RoleData.IndexAttackTotalSuccess);
        index.Add(CSPlayerStateManager.s_instance.m_RoleData.IndexDodge);
        index.Add(CSPlayerStateManager.s_instance.m_RoleData.IndexDodgeSuccess);
        index.Add(CSPlayerStateManager.s_instance.m_RoleData.IndexTKO);
        index.Add(CSPlayerStateManager.s_instance.m_RoleData.IndexTKOTotal);
        index.Add(CSPlayerStateManager.s_instance.m_RoleData.IndexDizzy);
        index.Add(CSPlayerStateManager.s_instance.m_RoleData.IndexDefenseSuccess);
        index.Add(CSPlayerStateManager.s_instance.m_RoleData.IndexSkill);

        hash.Add("index", index);
        ArrayList value = new ArrayList();
        value.Add(CSPlayerStateManager.s_instance.m_RoleData.BloodAdd);
        value.Add(CSPlayerStateManager.s_instance.m_RoleData.BloodMax);
        hash.Add("value", value);

        ArrayList skill = new ArrayList();
        // Needs at least two entries in m_SkillData.
        skill.Add(CSPlayerStateManager.s_instance.m_RoleData.m_SkillData[0].m_SkillID);
        skill.Add(CSPlayerStateManager.s_instance.m_RoleData.m_SkillData[1].m_SkillID);
        hash.Add("skill", skill);
        return hash;
    }
    public Hashtable GetNowNPCProp()
    {
        Hashtable hash = new Hashtable();

        ArrayList attr = new ArrayList();
        // Same attribute order as the base list of GetNowRoleProp, read from the fighting NPC's
        // info; only the base key is filled.
        attr.Add(CSGameManager.s_FightingNpcInfo.m_jab);
        attr.Add(CSGameManager.s_FightingNpcInfo.m_hook);
        attr.Add(CSGameManager.s_FightingNpcInfo.m_uppercut);
        attr.Add(CSGameManager.s_FightingNpcInfo.m_spirit);
        attr.Add(CSGameManager.s_FightingNpcInfo.m_vigor);
        attr.Add(CSGameManager.s_FightingNpcInfo.m_jabDefense);
        attr.Add(CSGameManager.s_FightingNpcInfo.m_hookDefense);
        attr.Add(CSGameManager.s_FightingNpcInfo.m_uppercutDefense);
        hash.Add("base", attr);
        return hash;
    }
    //**************************************************

    public void PlayGameOver(bool IsWin)
    {
        // Stored statically first, because the result screen is loaded after s_Instance is
        // cleared.
        s_IsWin = IsWin;

        // The result flag is 1 for a win and 0 for a loss; both property tables are built at this
        // moment from the live fight data.
        if (s_IsWin)
            ReportPvEResultC2S.Send(CSGameManager.s_ChapterData, 1, GetNowRoleProp(), GetNowNPCProp());
        else
        {
            ReportPvEResultC2S.Send(CSGameManager.s_ChapterData, 0, GetNowRoleProp(), GetNowNPCProp());
        }

        if (CSTalkingData.s_instance != null)
        {
            if (s_IsWin)
            {
                CSTalkingData.s_instance.OnCompleted(CSGameManager.s_ChapterData.m_ID.ToString(), false);
            }
            else
            {
                CSTalkingData.s_instance.OnFailed(CSGameManager.s_ChapterData.m_ID.ToString(), "Fail");
            }
        }

        // Cleared before the result screen loads, so the static accessors return null from here on
        // even though this object still exists.
        s_Instance = null;  //先清掉

        // Each win branch picks a result screen by chapter type. Every branch except NPC plays the
        // sound stored under the WIN PlayerPrefs key, first writing a default value when the key
        // is missing. Chapter types not listed here load no screen.
        if (s_IsWin)
        {
            CSGameManager.s_instance.PlayFlash(10);

            if ((CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Noraml) ||
              (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.OutSide) ||
              (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Special) ||
              (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Dream))
            {
                Debug.Log("WIN" + CSGameManager.s_FightingNpcInfo.m_sound);
                if (!PlayerPrefs.HasKey("WIN"))
                {
                    PlayerPrefs.SetString("WIN", "1100001");
                }
                CSAudioManager.m_AudioManager.PlayRoleSound(PlayerPrefs.GetString("WIN"), "win");
                CSUIsManager.s_LoadMainUI("InterfaceGameOver_WinNormal", string.Empty);
            }
            else if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.PVP)
            {
                Debug.Log("WIN" + CSGameManager.s_FightingNpcInfo.m_sound);
                if (!PlayerPrefs.HasKey("WIN"))
                {
                    PlayerPrefs.SetString("WIN", "1100001");
                }
                CSAudioManager.m_AudioManager.PlayRoleSound(PlayerPrefs.GetString("WIN"), "win");
                CSUIsManager.s_LoadMainUI("InterfaceGameOver_WinPVP", string.Empty);
            }
            else if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.NPC)
            {
                Debug.Log("WINnpc");
                CSUIsManager.s_LoadMainUI("InterfaceGameOver_WinNPC", string.Empty);
            }
            else if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.EliteBattle)
            {
                Debug.Log("WIN" + CSGameManager.s_FightingNpcInfo.m_sound);
                if (!PlayerPrefs.HasKey("WIN"))
                {
                    PlayerPrefs.SetString("WIN", "1100001");
                }
                CSAudioManager.m_AudioManager.PlayRoleSound(PlayerPrefs.GetString("WIN"), "win");
                CSUIsManager.s_LoadMainUI("InterfaceGameOver_WinElite", string.Empty);
            }
            else if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Assassin)
            {
                Debug.Log("WIN" + CSGameManager.s_FightingNpcInfo.m_sound);
                if (!PlayerPrefs.HasKey("WIN"))
                {
                    PlayerPrefs.SetString("WIN", "1100001");
                }
                CSAudioManager.m_AudioManager.PlayRoleSound(PlayerPrefs.GetString("WIN"), "win");
                CSUIsManager.s_LoadMainUI("InterfaceGameOver_WinAssassin", string.Empty);
            }
        }
        else
        {
            // On a loss only Assassin chapters get their own screen, and that branch also plays
            // the stored WIN sound; all other chapter types share InterfaceGameOver_Lose.
            if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Assassin)
            {
                Debug.Log("WIN" + CSGameManager.s_FightingNpcInfo.m_sound);
                if (!PlayerPrefs.HasKey("WIN"))
                {
                    PlayerPrefs.SetString("WIN", "1100001");
                }
                CSAudioManager.m_AudioManager.PlayRoleSound(PlayerPrefs.GetString("WIN"), "win");
                CSUIsManager.s_LoadMainUI("InterfaceGameOver_LoseAssassin", string.Empty);
                Debug.Log("WINas");
            }
            else
            {
                Debug.Log("WINlose");
                CSUIsManager.s_LoadMainUI("InterfaceGameOver_Lose", string.Empty);
            }
        }
    }

    //**************************************************

    public void PlayInterMission(System.Action PlayEndCB)
    {
        // Hides the combo panel and makes the round-time sprite fully transparent, keeping its
        // colour, before the break effect runs with PlayEndCB as its callback.
        HideCombineUI();

        UISprite roundSprite = m_EffectRoundTime.GetComponent<UISprite>();
        Color roundColor = roundSprite.color;
        roundSprite.color = new Color(roundColor.r, roundColor.g, roundColor.b, 0.0f);


        m_GameInterMission.PlayEffect(PlayEndCB);
    }

    /// <summary>
    /// 用於遊戲開始前，模擬結束上一回合顯示時間用
    /// </summary>
    public void PlayAutoRoundTime()
    {
        m_GameRoundTime.Show();
    }

    public void HideAutoRoundTime()
    {
        m_GameRoundTime.Hide();
    }

    //**************************************************

    public void PlaySweat(ROLE_TYPE role)
    {
        // Positions are offsets from the screen centre in UI units, derived from m_Screen's size.
        float uiHalfWidth = m_Screen.width * 0.5f;
        float uiHalfHeight = m_Screen.height * 0.5f;

        // Integer Random.Range excludes its upper bound, so with 4 effects 1 to 3 droplets play;
        // the same effect may be picked more than once.
        int amount = Random.Range(1, m_EffectSweat.Length);

        for (int i = 0; i < amount; ++i)
        {
            int randEffect = Random.Range(0, m_EffectSweat.Length);

            float randPosX = 0;
            float randPosY = 0;
            // Player sweat lands 20 to 50 percent of the half width left of centre and up to 60
            // percent of the half height above it; enemy sweat is mirrored to the right and sits
            // 30 to 70 percent up.
            if (role == ROLE_TYPE.PLAYER)
            {
                randPosX = Random.Range(-uiHalfWidth * 0.2f, -uiHalfWidth * 0.5f);
                randPosY = Random.Range(0 * uiHalfHeight, 0.6f * uiHalfHeight);
            }
            else
            {//Enemy
                randPosX = Random.Range(uiHalfWidth * 0.2f, uiHalfWidth * 0.5f);
                randPosY = Random.Range(0.3f * uiHalfHeight, 0.7f * uiHalfHeight);
            }

            // X and Y share one random scale between 0.75 and 1.35; Z scale is 0.
            float randScale = Random.Range(0.75f, 1.35f);

            m_EffectSweat[randEffect].PlayClone(null, gameObject, true, true, new Vector3(randPosX, randPosY, 0), new Vector3(randScale, randScale, 0));
        }
    }

    public void PlayReplyBlood(ROLE_TYPE type, float addValue)
    {
        // The ROLE_TYPE value serves as the index into both reply-blood arrays.
        CSPlayEffect effectRoot = m_EffectReplyBlood[(int)type];
        // The root is switched on only for the lookup, because GetComponentInChildren skips
        // inactive objects by default; if nothing is found, no text is set and nothing plays.
        effectRoot.gameObject.SetActive(true);
        CSPlayEffect effect = effectRoot.gameObject.GetComponentInChildren<CSPlayEffect>();
        effectRoot.gameObject.SetActive(false);

        if (effect == null)
            return;

        // The label reads "+50HP" for an addValue of 50.
        m_LabelReplyBlood[(int)type].text = "+" + addValue + "HP";

        // The clone is placed under the effect root's parent.
        GameObject clone = effectRoot.transform.parent.gameObject;
        effectRoot.PlayClone(null, clone);
    }

    //**************************************************
    //**************************************************

    void RoundTime()
    {
        // Completion callback of the round-time effect. During the boxing-combo tutorial it also
        // advances the tutorial and switches the enemy to state 8, passing a centred dizzy
        // parameter built with int.MaxValue.
        m_EffectRoundTime.gameObject.SetActive(true);
        if (CSTutorialManager.Instance.IsInTutorial() == true
        && CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BoxingCombo)
        {
            CSTutorialManager.Instance.Click();
            CSTutorialManager.Instance.DoTutorial(null);
            CSEnemyStateManager.s_instance.ChangeState(8, CSGlobalScript.s_DizzyParameter(DIRECTION_TYPE.CENTER, int.MaxValue));
        }
    }

    //**************************************************

    public void ClickPause()
    {

        // Pausing is refused during the boxing-combo and battle-button tutorials.
        if (CSTutorialManager.Instance.IsInTutorial() == true)
        {
            if (CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BoxingCombo)
            {
                return;
            }
            else if (CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BattleButton)
            {
                return;
            }
        }

        m_GamePause.SetEnable(true);
        // Time scale 0 freezes the fight after the pause panel is shown; the game manager is then
        // notified through OnGamePauseEvent.
        CSSceneManager.s_instance.TimeScaleController(0.0f);
        CSGameManager.s_instance.OnGamePauseEvent(PauseEnable: true);
    }

    public void ClickAutoFight()
    {
        // Only flips the shared flag; it does not call ModeFight or ModeCommand itself.
        CSGameManager.s_InAutoFight = true;
    }

    public void ClickHandFight()
    {
        CSGameManager.s_InAutoFight = false;
    }

    //**************************************************

    public void StartBlur(Camera NowCamera, GameObject Target, RenderTexture texture)
    {
        // Activates the filter object before its camera, target and texture are set; m_BlurEnable
        // lets Update drive the amount from then on.
        m_BlurEnable = true;
        m_EffectBlur.gameObject.SetActive(true);
        m_EffectBlur.SetTarget(NowCamera, Target, texture);
    }

    public void StopBlur()
    {
        m_BlurEnable = false;
        m_EffectBlur.gameObject.SetActive(false);
    }

    public void BlurValue(bool Increment)
    {
        // Outside KO the amount rises by 0.0001 per frame and caps at 0.02, which takes 200 frames
        // from zero. During KO it follows KOTouchValue: 100 gives 0, 50 gives 0.01 and 0 gives
        // 0.02, while values above 100 give a negative amount.
        if (Increment == false)
        {
            m_EffectBlur.Amount += 0.0001f;
            if (m_EffectBlur.Amount > 0.02f)
                m_EffectBlur.Amount = 0.02f;
        }
        else
        {
            m_EffectBlur.Amount = (CSGameManager.s_instance.KOTouchValue - 100f) * -0.0002f;
        }
    }

    public void UIBuffInit()
    {
        for (int i = 0; i < m_Buff.Length; ++i)
        {
            m_Buff[i].init();
        }
    }


    //**************************************************

    public void ClickTimeSpeed()
    {
        // Cycles the speed 1, 2, 3 and back to 1, copies it into s_ChangeTimeSpeed and re-applies
        // the time scale through TimeScaleController with m_LastTimeScale.
        CSGameManager.s_TimeSpeed ++;
        
        if (CSGameManager.s_TimeSpeed > 3)
        {
            CSGameManager.s_TimeSpeed = 1;
        }

        CSGameManager.s_ChangeTimeSpeed = CSGameManager.s_TimeSpeed;

        ChangeTimeSpeedText();

        CSSceneManager.s_instance.TimeScaleController(CSSceneManager.s_instance.m_LastTimeScale);
    }

    public void ChangeTimeSpeedText()
    {
        // Maps the speed to an icon index: speed 1 gives 10, speed 2 gives (2 - 0.5) * 10 = 15 and
        // speed 3 gives (3 - 1) * 10 = 20. Both the sprite and the button's normal sprite are set,
        // so the button's idle state shows the same icon.
        int btnFightIconIndex = (int)((CSGameManager.s_TimeSpeed - (CSGameManager.s_TimeSpeed - 1) * 0.5f) * 10);
        m_Btn_TimeSpeed.spriteName = CSGlobalScript.s_FightIcon_TimeSpeed(btnFightIconIndex);
        m_Btn_TimeSpeed.GetComponent<UIButton>().normalSprite = CSGlobalScript.s_FightIcon_TimeSpeed(btnFightIconIndex);
    }

    public void ShowBrokenBG(ROLE_TYPE Type)
    {
        // Exactly one background is visible: index 0 for the enemy, index 1 for the player.
        m_ModeBroken.gameObject.SetActive(true);

        m_BrokenBG[0].SetActive(Type == ROLE_TYPE.ENEMY);
        m_BrokenBG[1].SetActive(Type == ROLE_TYPE.PLAYER);
    }

    public void ShowCamera_Player()
    {
        // Attaches effect 9 with FX_BrokeModel to role state manager 1 before the exploder camera
        // shows the player.
        CSCharManager.instance.GetRoleStateManager(1).AttachAttackEffect(9, "FX_BrokeModel", true);

        CSExploderCamera.s_instance.ShowCamera(ROLE_TYPE.PLAYER);
    }

    public void ShowCamera_Enemy()
    {
        // Chapters whose ID is a multiple of ten, such as 30, attach effect 10 to role state
        // manager 0 instead of effect 9.
        if (CSGameManager.s_ChapterData.m_ID % 10 == 0)
        {
            CSCharManager.instance.GetRoleStateManager(0).AttachAttackEffect(10, "FX_BrokeModel", false);
        }
        else
        {
            CSCharManager.instance.GetRoleStateManager(0).AttachAttackEffect(9, "FX_BrokeModel", false);
        }

        CSExploderCamera.s_instance.ShowCamera(ROLE_TYPE.ENEMY);
    }

    public void HideBrokenBG()
    {
        // Needs CSExploderCamera.s_instance; Start calls this method, so that camera must exist
        // before this display starts.
        CSExploderCamera.s_instance.HideCamera();
        m_ModeBroken.gameObject.SetActive(false);

        m_BrokenBG[0].SetActive(false);
        m_BrokenBG[1].SetActive(false);
    }

    public void BoxingComboTutorialEnd()
    {
        // Registered by InitCombineTutorial as the tutorial's finish callback; it returns the
        // enemy to idle.
        CSEnemyStateManager.s_instance.ChangeState(ENEMY_STATE.IDLE);
    }

    /// 連打
    public void ShowCombineUI(bool IsRandomVale = false)
    {
        // The combo panel never shows in auto fight or without a CSCombinationPunchNew instance.
        // In a tutorial it is hidden for the battle-button type, and other types fall through to
        // the checks below. Outside tutorials it is hidden while the BoxingCombo lock is on.
        if (CSGameManager.s_InAutoFight == true)
            return;

        if (CSCombinationPunchNew.s_instance == null)
            return;

        if (CSTutorialManager.Instance.IsInTutorial() == true)
        {
            if (CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BoxingCombo)
            {
            }
            else if (CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.BattleButton)
            {
                CSCombinationPunchNew.s_instance.Hide();
                return;
            }
        }
        else
        {
            var isLock = CSDatabase.instance.GetLockResult(CSDatabase.LockType.BoxingCombo);

            if (isLock == true)
            {
                CSCombinationPunchNew.s_instance.Hide();
                return;
            }
        }

        // The panel's own CheckShow decides last; IsRandomVale makes it re-randomise before it
        // shows.
        if (CSCombinationPunchNew.s_instance.CheckShow() == false)
            return;

        if (IsRandomVale == true)
            CSCombinationPunchNew.s_instance.InitRamdom();

        CSCombinationPunchNew.s_instance.Show();
    }

    public void HideCombineUI()
    {
        if (CSCombinationPunchNew.s_instance != null)
            CSCombinationPunchNew.s_instance.Hide();
    }

    public void ModeCommand(COMMAND_STATE state)
    {
        // Stored first because ButtonAutoAndHand and the time-speed and auto-option toggles below
        // read m_ModeCommandState.
        m_ModeCommandState = state;

        m_GameSkill.ModeCommand(0, state);
        m_GameSkill.ModeCommand(1, state);

        for (int i = 0; i < m_ModeCommand.Length; ++i)
        {
            // Panel i belongs to the state whose integer value is i + 1, so panel 0 matches value
            // 1; a panel shows only for the current state and only in manual fighting.
            m_ModeCommand[i].gameObject.SetActive((i == (int)state - 1) && (CSGameManager.s_InAutoFight == false));
        }
		// Skill buttons are enabled for every state except None.
		s_Skill.ButtonSkillActive((state!=COMMAND_STATE.None));
        if (state == COMMAND_STATE.Button)
            ButtonPromptActive(CSCommandManager.s_Prompt);

        if (state == COMMAND_STATE.CatPaw)
            CatPawPromptActive(CSCommandManager.s_Prompt);

        // Leaving Rocker mode clears any held rocker input through
        // CSCommandManager.RemoveRockerPress.
        if (state == COMMAND_STATE.Rocker)
            RockerPromptActive(CSCommandManager.s_Prompt);
        else
            CSCommandManager.RemoveRockerPress();

        ButtonAutoAndHand();

        m_Btn_TimeSpeed.gameObject.SetActive(m_ModeCommandState != COMMAND_STATE.None);
        // Auto-fight options are hidden when no controls are shown and in PVP chapters.
        m_ModeAutoOption.SetActive(m_ModeCommandState == COMMAND_STATE.None || CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.PVP ? false  :  true);
    }

    public void ModeFight(bool Auto)
    {
        // Entry 0 is the auto-fight display and entry 1 the manual one.
        m_ModeFight[0].SetActive(Auto);
        m_ModeFight[1].SetActive(!Auto);

        ButtonAutoAndHand();

        ChangeTimeSpeedText();

        // Auto fight starts the dot animation at once and repeats it every 3 seconds; switching
        // back cancels it and re-applies the shared command state unless controls are hidden.
        if (Auto == true)
        {
            InvokeRepeating("InAutoFightDot", 0.0f, 3);
        }
        else
        {
            CancelInvoke("InAutoFightDot");
            if (m_ModeCommandState != COMMAND_STATE.None)
                ModeCommand(CSCommandManager.s_CommandState);
        }
    }

    /// <summary>
    /// 在自動戰鬥中提示
    /// </summary>
    public void InAutoFightDot()
    {
        // Cycles through "", ".", "..", "..." and back to "", one step per call, appended to the
        // localised InAutoFight text.
        if (m_InAutoFightDot.Length >= 3)
            m_InAutoFightDot = string.Empty;
        else
            m_InAutoFightDot += ".";

        m_TextInAutoFight.text = Localization.Get("InAutoFight") + m_InAutoFightDot;
    }

    public void ButtonMainActive(bool active)
    {
        m_ButtonMain.SetActive(active);
        ButtonAutoAndHand();
    }

    public void ButtonAutoAndHand()
    {
        // The auto button shows in manual fighting and the hand button in auto fighting; each is
        // also gated by s_FightModeDisplay (1 and 0) and hidden when the command state is None.
        m_Btn_Auto.SetActive(CSGameManager.s_InAutoFight == false && CSGlobalScript.s_FightModeDisplay(1) && m_ModeCommandState != COMMAND_STATE.None);
        m_Btn_Hand.SetActive(CSGameManager.s_InAutoFight == true && CSGlobalScript.s_FightModeDisplay(0) && m_ModeCommandState != COMMAND_STATE.None);
    }

    /// <summary>
    /// Prompts come in pairs, one per skill slot, and stay hidden during auto fight;
    /// ButtonPromptActive and CatPawPromptActive follow the same rule.
    /// </summary>
    public void RockerPromptActive(bool active)
    {
        m_RockerPrompt[0].SetActive(active && CSGameManager.s_InAutoFight == false);
        m_RockerPrompt[1].SetActive(active && CSGameManager.s_InAutoFight == false);
    }

    public void ButtonPromptActive(bool active)
    {
        m_ButtonPrompt[0].SetActive(active && CSGameManager.s_InAutoFight == false);
        m_ButtonPrompt[1].SetActive(active && CSGameManager.s_InAutoFight == false);
    }

    public void CatPawPromptActive(bool active)
    {
        m_CatPawPrompt[0].SetActive(active && CSGameManager.s_InAutoFight == false);
        m_CatPawPrompt[1].SetActive(active && CSGameManager.s_InAutoFight == false);
    }

    public void SetRockerPromptEffect(bool show, int index)
    {
        // A glow shows only for slots the VIP level unlocks: with m_SkillAmount 1, index 0 can
        // show and index 1 stays hidden.
        m_RockerPromptEffect[index].SetActive(show && CSDataCenter.s_instance.m_VIP.m_SkillAmount > index);
    }

    public void SetButtonPromptEffect(bool show, int index)
    {
        m_ButtonPromptEffect[index].SetActive(show && CSDataCenter.s_instance.m_VIP.m_SkillAmount > index);
    }

    public void RefreshConditionProgress()
    {
        // The panel shows only in Assassin chapters while the combo panel is hidden, neither role
        // is in SKILL state and the game is not in the KO, KO-climb, intermission, ready or start
        // state.
        var isActive = true;

        if (CSCombinationPunchNew.s_instance.IsShow()) isActive = false;
        if(CSGameManager.s_ChapterData.m_Type != CSDatabase.CSChapterType.Assassin) isActive = false;

        if (CSGameManager.s_instance.m_RolePlayer.m_RoleState == ROLE_STATE.SKILL)
            isActive = false;

        if (CSGameManager.s_instance.m_RoleEnemy.m_RoleState == ROLE_STATE.SKILL)
            isActive = false;

        if (CSGameManager.s_GameState == GAMESTATE.GAME_KOCLIMB)
            isActive = false;

        if (CSGameManager.s_GameState == GAMESTATE.GAME_KO)
            isActive = false;

        if (CSGameManager.s_GameState == GAMESTATE.GAME_INTERMISSION)
            isActive = false;

        if (CSGameManager.s_GameState == GAMESTATE.GAMEREADY)
            isActive = false;

        if (CSGameManager.s_GameState == GAMESTATE.GAMESTART)
            isActive = false;

        m_ConditionBackground.SetActive(isActive);


        // The text and icons below are still computed while the background is hidden.
        var result = CSGameManager.s_instance.CheckReachCondition();
        var notYet = !result;

        var conditionType = CSGameManager.s_ChapterData.m_ConditionType;

        var conditionValue = CSGameManager.s_instance.GetConditionValue(conditionType).ToString();

        var conditionName = Localization.Get("ChapterResultType_" + conditionType);

        // Decides which of the success icon, failure icon and text shows. Types 0, 2 and 4 show
        // only the text. Types 3 and 8 show the failure icon until the condition is reached, then
        // the text with the limit prefix and value/target; type 5 does the same without the
        // prefix. Other types show the success icon once reached and the value/target text before
        // that.
        switch (conditionType)
        {
            case 0: //時間到達
            case 2: //敵人連續攻擊被閃幾次
            case 4: //敵人打中幾次

                result = false;
                notYet = false;

                break;

            case 3: //擊倒敵人次數
            case 8:
                
                result = false;
                conditionName = Localization.Get("ChapterConditionLimit") + conditionName;
                conditionValue = conditionValue + "/" + CSGameManager.s_ChapterData.m_ConditionValue;

                break;
            case 5: //玩家承受傷害
                result = false;
                
                conditionValue = conditionValue + "/" + CSGameManager.s_ChapterData.m_ConditionValue;

                break;

            default: //玩家連續攻擊多少次   &   玩家使用必殺技次數  和  其他
              
                notYet = false;
                conditionValue = conditionValue + "/" + CSGameManager.s_ChapterData.m_ConditionValue;

                break;
        }

        m_ConditionSuccess.gameObject.SetActive(result == true);
        m_Conditionfailure.gameObject.SetActive(notYet == true);
        m_ConditionContent.gameObject.SetActive(result == false && notYet == false);

        // The localised text holds a ## placeholder that is replaced by the value, so a current
        // value of 3 against a target of 5 reads "3/5".
        conditionName = conditionName.Replace("##", conditionValue);
        m_ConditionContent.text = conditionName;
    }
}
