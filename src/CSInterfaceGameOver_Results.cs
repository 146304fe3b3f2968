/*
 * Result screens shown when a battle ends, one class per outcome: assassin loss, assassin win,
 * elite win, NPC win, normal win and PVP win. Each Init fills its labels from the game manager's
 * battle results and chapter data. The two experience screens animate the role's exp bar level by
 * level with HOTween, chaining PlayExpBar and PlayExpEnd until the role reaches its new level,
 * then schedule the reward step. When leaving, those screens register a scene-load callback that
 * runs a chain in order: level-up message, then story, then tutorials and unlock messages, then
 * NPC creation.
 */
using System;
using System.Collections;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// Assassin loss screen: shows the chapter's goal against the value reached and marks success or
/// failure from the game manager's condition check.
/// </summary>
public class CSInterfaceGameOver_LoseAssassin : CSInterfaceGameOver_Base
{
    [SerializeField] private UILabel m_Condition;

    [SerializeField] private UILabel m_ResultContent;

    [SerializeField] private UITexture m_ResultSueecss;

    [SerializeField] private UITexture m_ResultFailure;

    public override void Init()
    {
        bool isWin = true;
        int i_Type = CSGameManager.s_ChapterData.m_ConditionType;
        // The localized text keys are built from the condition type, and "##" in each is replaced
        // by a number: the required value here, the reached value below.
        m_Condition.text = Localization.Get("ChapterConditionType_" + i_Type);
        m_Condition.text = m_Condition.text.Replace("##", CSGameManager.s_ChapterData.m_ConditionValue.ToString());

        m_ResultContent.text = Localization.Get("ChapterResultType_" + i_Type);
        m_ResultContent.text = m_ResultContent.text.Replace("##", CSGameManager.s_instance.GetConditionValue(i_Type).ToString());

        // Success and failure come from CheckReachCondition, so exactly one of the two textures is
        // shown.
        isWin = CSGameManager.s_instance.CheckReachCondition();

        m_ResultSueecss.gameObject.SetActive(isWin == true);
        m_ResultFailure.gameObject.SetActive(!isWin);

    }
    public override void Leave(bool FrontUI, string targetUIName = "")
    {
        base.Leave(FrontUI, targetUIName);
        // Registered after base.Leave so that LoadSceneFinishCB runs once the next scene has
        // loaded.
        CSGameManager.s_instance.m_LoadSceneFinishCB = LoadSceneFinishCB;
    }
    /// <summary>
    /// Opens the chapter's story, with no completion callback, only when this chapter is the one
    /// that unlocks the battle button.
    /// </summary>
    private void LoadSceneFinishCB()
    {
        CSDatabase.CSTutorialAndLock t_LockBattleButton = CSDatabase.instance.GetUnLockData(CSDatabase.LockType.BattleButton.ToString());
        if (t_LockBattleButton.m_Value == CSGameManager.s_ChapterData.m_ID)
        {
            CSInterfaceStory.Show(CSGameManager.s_ChapterData.m_ID, 1, null);
        }

    }
}
/// <summary>
/// Assassin win screen: the same exp and reward flow as the normal win screen, plus the chapter
/// condition text, but without rank, pass marker or static instance.
/// </summary>
public class CSInterfaceGameOver_WinAssassin : CSInterfaceGameOver_Base
{
    [SerializeField] private UILabel m_RoleLv;

    [SerializeField] private UILabel m_RoleAddExp;

    [SerializeField] private UILabel m_BarExp;

    [SerializeField] private UISprite m_RoleIcon;

    [SerializeField] private UILabel m_GymExp;

    [SerializeField] private UILabel m_Coin;

    /// <summary>
    /// Tweened by HOTween through its field name given as a string in PlayExpBar, so renaming it
    /// breaks the animation; holds the bar fill from 0 to 1.
    /// </summary>
    public float m_TweenExpBar = 0;

    private float m_TargetExpBar = 0;

    /// <summary>
    /// Shown exp number, tweened alongside m_TweenExpBar under its field name.
    /// </summary>
    public int m_TweenExp = 0;

    private int m_TargetExp = 0;

    [SerializeField] private UISlider m_ExpSlider;

    [SerializeField] private CSEffect_Alpha m_RoleEffect;

    [SerializeField] private GameObject m_ItemPrefab;

    [SerializeField] private UIScrollView m_ItemScrollView;

    [SerializeField] private CSEffect_Alpha m_RewardEffect;
    [SerializeField] private UILabel m_Condition;

    static Action s_ShowStoryEnd;
    #region function 
    void OnDestroy()
    {
        // The isQuitting guard keeps this call from running during application shutdown.
        if (CSGameApplication.isQuitting == false)
        {
            CSMessageItem.s_instance.OnMessageHide();
        }
    }

    public override void Init()
    {
        // Coins are summed over every entry in the game manager's coin list; an empty list shows
        // 0.
        int t_TotalCoin = 0;
        foreach (int t_Coin in CSGameManager.s_instance.m_Coin)
        {
            t_TotalCoin += t_Coin;
        }
        m_Coin.text = t_TotalCoin.ToString();

        CSDatabase.ChapterInfo t_ChapterInfo = CSDatabase.instance.GetChapterInfoById(CSGameManager.s_ChapterData.m_ID);
        // Chapter exp is scaled by the player's percentage bonus and then truncated; for example
        // 200 base exp with a bonus of 15 gives (int)(200 * 1.15) = 230.
        int t_AddExp_Role = (int)(t_ChapterInfo.m_Exp_Player * (1 + (CSCharManager.instance.m_CSCharControl[(int)ROLE_TYPE.PLAYER].m_RoleInfoAddition.m_AddRoleExp * 0.01f)));
        m_RoleAddExp.text = "+" + t_AddExp_Role.ToString();
        int t_AddExp_HallRoad = (int)(t_ChapterInfo.m_Exp_Hallroad * (1 + (CSCharManager.instance.m_CSCharControl[(int)ROLE_TYPE.PLAYER].m_RoleInfoAddition.m_AddPlayerExp * 0.01f)));
        m_GymExp.text = "+" + t_AddExp_HallRoad.ToString();

        int t_RoleLv = CSDataCenter.m_PKRoleInfo.LV;
        int t_RoleExp = CSDataCenter.m_PKRoleInfo.Exp;
        m_RoleLv.text = Localization.Get("LvText") + t_RoleLv.ToString();
        m_RoleIcon.spriteName = "head_" + CSDataCenter.m_PKRoleInfo.RoleID;

        int t_RoleLvExpValue = CSDatabase.instance.GetRoleExp(t_RoleLv);
        // The bar starts at the role's exp before the battle; for example 40 exp at a level
        // needing 100 gives 0.4.
        m_TweenExpBar = (float)t_RoleExp / (float)t_RoleLvExpValue;
        m_ExpSlider.value = m_TweenExpBar;
        m_TweenExp = t_RoleExp;
        m_BarExp.text = t_RoleExp.ToString() + "/" + t_RoleLvExpValue.ToString();

        for (int i = 0; i < CSGameManager.s_instance.m_Reward.Count; i++)
        {
            CSRespondData.Reward t_Reward = CSGameManager.s_instance.m_Reward[i];

            GameObject t_obj = (GameObject)Instantiate(m_ItemPrefab, Vector3.zero, Quaternion.identity);
            CSItemObject t_ItemObj = t_obj.gameObject.GetComponentInChildren<CSItemObject>();
            // Each reward becomes one instantiated item, with CSMessageItem's OverItem passed as
            // its handler.
            t_ItemObj.SetData(t_Reward.id, t_Reward.amount, null, CSMessageItem.s_instance.OverItem);
            t_ItemObj.ShowAddIcon(t_Reward.id);
            t_obj.transform.parent = m_ItemScrollView.transform;
            t_obj.transform.localScale = Vector3.one;
            // Items are spaced 105 units apart on x, so item 0 sits at 0 and item 2 at 210.
            t_obj.transform.localPosition = new Vector3(105 * i, 0, 0);
        }
        // Max level is when the role's level equals the hall road level and its exp fills the
        // level; the bar shows the LevelMax text and PlayExpEnd runs directly, with no tween.
        if (CSDataCenter.m_PKRoleInfo.LV == CSDataCenter.m_PKHallRoad.LV && CSDataCenter.m_PKRoleInfo.Exp == t_RoleLvExpValue)
        {
            m_BarExp.text = Localization.Get("LevelMax");
            // Invoke calls the method by name after the role effect's delay, so the bar starts
            // moving once that effect has played.
            Invoke("PlayExpEnd", m_RoleEffect.GetDelayTime());
        }
        else
        {
            Invoke("PlayExpBar", m_RoleEffect.GetDelayTime());
        }

        m_Condition.text = Localization.Get("ChapterConditionType_" + CSGameManager.s_ChapterData.m_ConditionType);
        m_Condition.text = m_Condition.text.Replace("##", CSGameManager.s_ChapterData.m_ConditionValue.ToString());
    }

    #region role exp
    /// <summary>
    /// Tweens the bar for the level held in CSDataCenter.m_PKRoleInfo.LV: to the final exp if this
    /// is the result level, otherwise to a full bar. Its tween calls PlayExpEnd on completion.
    /// </summary>
    void PlayExpBar()
    {
        int t_NowRoleLv = CSDataCenter.m_PKRoleInfo.LV;
        int t_LvExpValue = CSDatabase.instance.GetRoleExp(t_NowRoleLv);
        if (t_NowRoleLv == CSGameManager.s_instance.m_Role_lv)
        {
            m_TargetExp = CSGameManager.s_instance.m_Role_exp;
            m_TargetExpBar = (float)CSGameManager.s_instance.m_Role_exp / (float)t_LvExpValue;
        }
        else
        {
            // Only on the path to a full bar; the slider and label are set to the current exp
            // before the tween starts.
            m_ExpSlider.value = m_TweenExp;
            m_BarExp.text = m_TweenExp.ToString() + "/" + t_LvExpValue.ToString();
            m_TargetExpBar = 1.0f;
            m_TargetExp = t_LvExpValue;
        }
        UpdateExp();
        // Duration is one second per full bar; for example going from 0.4 to 1.0 takes 0.6
        // seconds.
        HOTween.To(this, 1.0f * (m_TargetExpBar - m_TweenExpBar), new TweenParms().Prop("m_TweenExpBar", m_TargetExpBar).Prop("m_TweenExp", m_TargetExp).Ease(EaseType.Linear).OnUpdate(UpdateExp).OnComplete(PlayExpEnd));
    }
    /// <summary>
    /// Tween update callback; the denominator is read from the role's current level, which
    /// PlayExpEnd raises, so each pass shows that level's requirement.
    /// </summary>
    void UpdateExp()
    {
        m_ExpSlider.value = m_TweenExpBar;

        int t_NowRoleLv = CSDataCenter.m_PKRoleInfo.LV;
        int t_RoleLvExpValue = CSDatabase.instance.GetRoleExp(t_NowRoleLv);
        m_BarExp.text = m_TweenExp.ToString() + "/" + t_RoleLvExpValue.ToString();
    }
    /// <summary>
    /// Called when a tween ends, or directly at max level. While the shown level is below the
    /// result level it raises m_PKRoleInfo.LV by one, resets the bar to 0 and tweens again. For
    /// example, level 3 at 0.4 going to level 5 at 0.2 runs 0.6 s, then 1 s, then 0.2 s.
    /// </summary>
    public void PlayExpEnd()
    {
        if (CSDataCenter.m_PKRoleInfo.LV < CSGameManager.s_instance.m_Role_lv)
        {
            CSDataCenter.m_PKRoleInfo.LV++;
            m_RoleLv.text = Localization.Get("LvText") + CSDataCenter.m_PKRoleInfo.LV;
            m_TweenExp = 0;
            m_TweenExpBar = 0;
            PlayExpBar();
        }
        else
        {
            // The last pass writes the result level and exp into CSDataCenter.m_PKRoleInfo, so the
            // shared role data matches the battle result from here on.
            CSDataCenter.m_PKRoleInfo.LV = CSGameManager.s_instance.m_Role_lv;
            CSDataCenter.m_PKRoleInfo.Exp = CSGameManager.s_instance.m_Role_exp;

            int t_RoleLvExpValue = CSDatabase.instance.GetRoleExp(CSDataCenter.m_PKRoleInfo.LV);
            if (CSDataCenter.m_PKRoleInfo.LV == CSDataCenter.m_PKHallRoad.LV && CSDataCenter.m_PKRoleInfo.Exp == t_RoleLvExpValue)
            {
                m_BarExp.text = Localization.Get("LevelMax");
            }
            PlayReward();
        }
    }
    #endregion
    void PlayReward()
    {
        // Invokes PlayEnd by name once the reward effect's spend time has passed.
        Invoke("PlayEnd", m_RewardEffect.GetSpendTime());
    }
    #endregion
    public override void Leave(bool FrontUI, string targetUIName = "")
    {
        // The arguments passed in are ignored: the base always gets true and an empty name, and
        // CheckLevelUp is registered as the game manager's scene-load callback.
        CSGameManager.s_instance.m_LoadSceneFinishCB = CheckLevelUp;
        base.Leave(true, string.Empty);
    }

    #region check LevelUp
    /// <summary>
    /// Starts the post-battle chain: if the hall road level rose, the level-up message gets
    /// ClickUnLockOK as its callback; otherwise ClickUnLockOK runs at once.
    /// </summary>
    public void CheckLevelUp()
    {
        if (CSGameManager.s_PKHallRoadLevelAfter > CSGameManager.s_PKHallRoadLevelBefore)
        {
            // 顯示升等訊息
            CSMessageLevelUp.s_instance.OnMessageDisplay(CSGameManager.s_PKHallRoadApBefore, CSGameManager.s_PKHallRoadLevelBefore, CSGameManager.s_PKHallRoadLevelAfter, ClickUnLockOK);
        }
        else
        {
            ClickUnLockOK();
        }
    }
    #endregion

    #region message story
    /// <summary>
    /// The story is skipped for the chapter that unlocks battle AI; in every other chapter the data
    /// manager's show-story setting decides. Either path reaches ShowStoryEnd, directly or as the
    /// story's callback.
    /// </summary>
    private void ClickUnLockOK()
    {
        bool t_ShowStory = true;
        if (CSGameManager.s_ChapterData.m_ID == CSDatabase.instance.GetUnLockData(CSDatabase.LockType.BattleAI.ToString()).m_Value)
        {
            t_ShowStory = false;
        }
        else
        {
            t_ShowStory = CSDataManager.s_instance.GetShowStory();
        }

        if (t_ShowStory)
        {
            CSInterfaceStory.Show(CSGameManager.s_ChapterData.m_ID, 1, ShowStoryEnd);
        }
        else
        {
            ShowStoryEnd();
        }
    }
    /// <summary>
    /// The blueprint tutorial is checked only while tutorial 20 is unfinished and the chapter is
    /// the one that unlocks KnowBlueprint; it is shown when the owned blueprints include a Bikini.
    /// </summary>
    private void ShowStoryEnd()
    {
        // 教學
        if (!CSTutorialManager.Instance.CheckIsFinish(20))
        {
            // 第一類教學
            CSDatabase.CSTutorialAndLock t_LockKnowBlueprint = CSDatabase.instance.GetUnLockData(CSDatabase.LockType.KnowBlueprint.ToString());
            if (t_LockKnowBlueprint != null)
            {
                if (t_LockKnowBlueprint.m_Value == CSGameManager.s_ChapterData.m_ID)
                {
                    foreach (CSDatabase.InventoryType t_Type in CSDatabase.instance.FindOwnBlueprint(false))
                    {
                        if (t_Type == CSDatabase.InventoryType.Bikini)// 教學藍圖只有比基尼
                        {
                            CSTutorialManager.Instance.ShowTutorial(TutorialType.KnowBlueprint);
                        }
                    }
                }

            }
        }

        #region get all unlock
        // 解放心進行派對
        ArrayList t_UnLockNewParty = new ArrayList();
        // Unlocks are collected only on the first pass of a chapter; on a later pass the list
        // stays empty and the wait list runs directly.
        if (CSGameManager.s_IsFirstParstLevel)
        {
            CSDatabase.instance.GetUnLockChapterData(CSGameManager.s_ChapterData.m_ID, t_UnLockNewParty);
        }

        if (t_UnLockNewParty.Count > 0)
        {
            foreach (string t_New in t_UnLockNewParty)
            {
                if (t_New == CSDatabase.LockType.KnowElite.ToString())
                {
                    // Unlocking KnowElite also turns on the fight-elite prompt flag.
                    CSPromptManager.s_Prompt_FightElite = true;
                }
                // Each unlock gets its own message with CSTutorialUnlock.s_DoWaitList as the
                // callback.
                CSMessageUnlock.s_instance.CheckUnlcokShowMessage(t_New, false, CSTutorialUnlock.s_DoWaitList);
            }
        }
        else
        {
            CSTutorialUnlock.s_DoWaitList();
        }
        #endregion

        // NPC creation happens only on a repeat pass, and only for chapters of the Noraml type.
        if (CSGameManager.s_IsFirstParstLevel)
        {
        }
        else
        {
            if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Noraml)
            {
                CSDataCenter.s_instance.CreateNPC(CSGameManager.s_ChapterData);
            }
        }

    }
    #endregion
}
/// <summary>
/// Elite win screen: rank display plus the elite battle coin count.
/// </summary>
public class CSInterfaceGameOver_WinElite : CSInterfaceGameOver_Base
{
    [SerializeField] private UILabel m_Elite_Coin;

    public override void Init()
    {
        InitRank();
        m_Elite_Coin.text = CSGameManager.s_instance.m_EliteBattleCoin.ToString();
    }

    public override void Leave(bool FrontUI, string targetUIName = "")
    {
        // The base always gets true and an empty name, whatever is passed in.
        base.Leave(true, string.Empty);
    }
}
/// <summary>
/// NPC win screen: shows the rank and marks the current NPC as dead in the data center.
/// </summary>
public class CSInterfaceGameOver_WinNPC : CSInterfaceGameOver_Base
{

    public override void Init()
    {
        InitRank();
        CSDataCenter.s_instance.SetNPCIsDead();
    }

    public override void Leave(bool FrontUI, string targetUIName = "")
    {
        base.Leave(true, string.Empty);
    }
}
/// <summary>
/// Normal win screen. It has the same exp tween chain and post-battle chain as the assassin win
/// screen, adds the rank and a pass marker, and exposes a static instance.
/// </summary>
public class CSInterfaceGameOver_WinNormal : CSInterfaceGameOver_Base
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null whenever no normal win screen exists.
    /// </summary>
    public static CSInterfaceGameOver_WinNormal s_instance;

    #region UI 
    [SerializeField] private UILabel m_RoleLv;

    [SerializeField] private UILabel m_RoleAddExp;

    [SerializeField] private UILabel m_BarExp;

    [SerializeField] private UISprite m_RoleIcon;

    [SerializeField] private UILabel m_GymExp;

    [SerializeField] private UILabel m_Coin;


    public float m_TweenExpBar = 0;

    private float m_TargetExpBar = 0;

    public int m_TweenExp = 0;

    private int m_TargetExp = 0;

    [SerializeField] private UISlider m_ExpSlider;

    [SerializeField] private CSEffect_Alpha m_RoleEffect;

    [SerializeField] private GameObject m_ItemPrefab;

    [SerializeField] private UIScrollView m_ItemScrollView;

    [SerializeField] private CSEffect_Alpha m_RewardEffect;


    /// <summary>
    /// Shown only when the chapter data marks the chapter as already passed.
    /// </summary>
    [SerializeField] private GameObject m_ShowIsPass;

    #endregion

    static Action s_ShowStoryEnd;

    #region function 
    void Awake()
    {
        s_instance = this;
        HideBox();
    }
    void OnDestroy()
    {
        s_instance = null;
        if (CSGameApplication.isQuitting == false)
        {
            CSMessageItem.s_instance.OnMessageHide();
        }
    }

    public override void Init()
    {
        int t_TotalCoin = 0;
        foreach (int t_Coin in CSGameManager.s_instance.m_Coin)
        {
            t_TotalCoin += t_Coin;
        }
        m_Coin.text = t_TotalCoin.ToString();

        CSDatabase.ChapterInfo t_ChapterInfo = CSDatabase.instance.GetChapterInfoById(CSGameManager.s_ChapterData.m_ID);
        int t_AddExp_Role = (int)(t_ChapterInfo.m_Exp_Player * (1 + (CSCharManager.instance.m_CSCharControl[(int)ROLE_TYPE.PLAYER].m_RoleInfoAddition.m_AddRoleExp * 0.01f)));
        m_RoleAddExp.text = "+" + t_AddExp_Role.ToString();
        int t_AddExp_HallRoad = (int)(t_ChapterInfo.m_Exp_Hallroad * (1 + (CSCharManager.instance.m_CSCharControl[(int)ROLE_TYPE.PLAYER].m_RoleInfoAddition.m_AddPlayerExp * 0.01f)));
        m_GymExp.text = "+" + t_AddExp_HallRoad.ToString();

        int t_RoleLv = CSDataCenter.m_PKRoleInfo.LV;
        int t_RoleExp = CSDataCenter.m_PKRoleInfo.Exp;
        m_RoleLv.text = Localization.Get("LvText") + t_RoleLv.ToString();
        m_RoleIcon.spriteName = "head_" + CSDataCenter.m_PKRoleInfo.RoleID;

        int t_RoleLvExpValue = CSDatabase.instance.GetRoleExp(t_RoleLv);
        m_TweenExpBar = (float)t_RoleExp / (float)t_RoleLvExpValue;
        m_ExpSlider.value = m_TweenExpBar;
        m_TweenExp = t_RoleExp;
        m_BarExp.text = t_RoleExp.ToString() + "/" + t_RoleLvExpValue.ToString();

        // The rank display is initialized before the reward items are built.
        InitRank();

        for (int i = 0; i < CSGameManager.s_instance.m_Reward.Count; i++)
        {
            CSRespondData.Reward t_Reward = CSGameManager.s_instance.m_Reward[i];

            GameObject t_obj = (GameObject)Instantiate(m_ItemPrefab, Vector3.zero, Quaternion.identity);
            CSItemObject t_ItemObj = t_obj.gameObject.GetComponentInChildren<CSItemObject>();
            t_ItemObj.SetData(t_Reward.id, t_Reward.amount, null, CSMessageItem.s_instance.OverItem);
            t_ItemObj.ShowAddIcon(t_Reward.id);
            t_obj.transform.parent = m_ItemScrollView.transform;
            t_obj.transform.localScale = Vector3.one;
            t_obj.transform.localPosition = new Vector3(105 * i, 0, 0);
        }
        if (CSDataCenter.m_PKRoleInfo.LV == CSDataCenter.m_PKHallRoad.LV && CSDataCenter.m_PKRoleInfo.Exp == t_RoleLvExpValue)
        {
            m_BarExp.text = Localization.Get("LevelMax");
            Invoke("PlayExpEnd", m_RoleEffect.GetDelayTime());
        }
        else
        {
            Invoke("PlayExpBar", m_RoleEffect.GetDelayTime());
        }

        m_ShowIsPass.SetActive(CSGameManager.s_ChapterData.m_IsPass);
    }

    #region role exp
    void PlayExpBar()
    {
        int t_NowRoleLv = CSDataCenter.m_PKRoleInfo.LV;
        // The denominator is the exp needed at the level shown now, not at the result level.
        int t_LvExpValue = CSDatabase.instance.GetRoleExp(t_NowRoleLv);
        if (t_NowRoleLv == CSGameManager.s_instance.m_Role_lv)
        {
            m_TargetExp = CSGameManager.s_instance.m_Role_exp;
            m_TargetExpBar = (float)CSGameManager.s_instance.m_Role_exp / (float)t_LvExpValue;
        }
        else
        {
            m_ExpSlider.value = m_TweenExp;
            m_BarExp.text = m_TweenExp.ToString() + "/" + t_LvExpValue.ToString();
            m_TargetExpBar = 1.0f;
            m_TargetExp = t_LvExpValue;
        }
        UpdateExp();
        // One second per full bar, linear; PlayExpEnd runs on completion and decides whether
        // another level follows.
        HOTween.To(this, 1.0f * (m_TargetExpBar - m_TweenExpBar), new TweenParms().Prop("m_TweenExpBar", m_TargetExpBar).Prop("m_TweenExp", m_TargetExp).Ease(EaseType.Linear).OnUpdate(UpdateExp).OnComplete(PlayExpEnd));
    }
    void UpdateExp()
    {
        m_ExpSlider.value = m_TweenExpBar;

        int t_NowRoleLv = CSDataCenter.m_PKRoleInfo.LV;
        int t_RoleLvExpValue = CSDatabase.instance.GetRoleExp(t_NowRoleLv);
        m_BarExp.text = m_TweenExp.ToString() + "/" + t_RoleLvExpValue.ToString();
    }
    public void PlayExpEnd()
    {
        // Level-up loop: each pass raises the shared role level by one until it reaches m_Role_lv.
        if (CSDataCenter.m_PKRoleInfo.LV < CSGameManager.s_instance.m_Role_lv)
        {
            CSDataCenter.m_PKRoleInfo.LV++;
            m_RoleLv.text = Localization.Get("LvText") + CSDataCenter.m_PKRoleInfo.LV;
            m_TweenExp = 0;
            m_TweenExpBar = 0;
            PlayExpBar();
        }
        else
        {
            CSDataCenter.m_PKRoleInfo.LV = CSGameManager.s_instance.m_Role_lv;
            CSDataCenter.m_PKRoleInfo.Exp = CSGameManager.s_instance.m_Role_exp;

            int t_RoleLvExpValue = CSDatabase.instance.GetRoleExp(CSDataCenter.m_PKRoleInfo.LV);
            // Same max-level test as in Init, applied to the final level and exp.
            if (CSDataCenter.m_PKRoleInfo.LV == CSDataCenter.m_PKHallRoad.LV && CSDataCenter.m_PKRoleInfo.Exp == t_RoleLvExpValue)
            {
                m_BarExp.text = Localization.Get("LevelMax");
            }
            PlayReward();
        }
    }
    #endregion
    void PlayReward()
    {
        Invoke("PlayEnd", m_RewardEffect.GetSpendTime());
    }
    #endregion
    public override void Leave(bool FrontUI, string targetUIName = "")
    {
        // CheckLevelUp runs after the next scene loads and begins the level-up, story and unlock
        // chain.
        CSGameManager.s_instance.m_LoadSceneFinishCB = CheckLevelUp;
        base.Leave(true, string.Empty);
    }

    #region check LevelUp
    public void CheckLevelUp()
    {
        if (CSGameManager.s_PKHallRoadLevelAfter > CSGameManager.s_PKHallRoadLevelBefore)
        {
            // 顯示升等訊息
            CSMessageLevelUp.s_instance.OnMessageDisplay(CSGameManager.s_PKHallRoadApBefore, CSGameManager.s_PKHallRoadLevelBefore, CSGameManager.s_PKHallRoadLevelAfter, ClickUnLockOK);
        }
        else
        {
            ClickUnLockOK();
        }
    }
    #endregion

    #region message story
    private void ClickUnLockOK()
    {
        bool t_ShowStory = true;
        // Chapter id is compared against the BattleAI unlock value; a match skips the story.
        if (CSGameManager.s_ChapterData.m_ID == CSDatabase.instance.GetUnLockData(CSDatabase.LockType.BattleAI.ToString()).m_Value)
        {
            t_ShowStory = false;
        }
        else
        {
            t_ShowStory = CSDataManager.s_instance.GetShowStory();
        }

        if (t_ShowStory)
        {
            CSInterfaceStory.Show(CSGameManager.s_ChapterData.m_ID, 1, ShowStoryEnd);
        }
        else
        {
            ShowStoryEnd();
        }
    }
    private void ShowStoryEnd()
    {
        // 教學
        if (!CSTutorialManager.Instance.CheckIsFinish(20))
        {
            // 第一類教學
            CSDatabase.CSTutorialAndLock t_LockKnowBlueprint = CSDatabase.instance.GetUnLockData(CSDatabase.LockType.KnowBlueprint.ToString());
            if (t_LockKnowBlueprint != null)
            {
                if (t_LockKnowBlueprint.m_Value == CSGameManager.s_ChapterData.m_ID)
                {
                    // FindOwnBlueprint(false) is iterated in full, and ShowTutorial is called for
                    // each Bikini entry found.
                    foreach (CSDatabase.InventoryType t_Type in CSDatabase.instance.FindOwnBlueprint(false))
                    {
                        if (t_Type == CSDatabase.InventoryType.Bikini)// 教學藍圖只有比基尼
                        {
                            CSTutorialManager.Instance.ShowTutorial(TutorialType.KnowBlueprint);
                        }
                    }
                }

            }
        }

        #region get all unlock
        // 解放心進行派對
        ArrayList t_UnLockNewParty = new ArrayList();
        // The unlock list is filled only when this is the chapter's first pass.
        if (CSGameManager.s_IsFirstParstLevel)
        {
            CSDatabase.instance.GetUnLockChapterData(CSGameManager.s_ChapterData.m_ID, t_UnLockNewParty);
        }

        if (t_UnLockNewParty.Count > 0)
        {
            foreach (string t_New in t_UnLockNewParty)
            {
                if (t_New == CSDatabase.LockType.KnowElite.ToString())
                {
                    CSPromptManager.s_Prompt_FightElite = true;
                }
                CSMessageUnlock.s_instance.CheckUnlcokShowMessage(t_New, false, CSTutorialUnlock.s_DoWaitList);
            }
        }
        else
        {
            // With no unlocks, the wait list still runs, so the queued tutorial steps continue.
            CSTutorialUnlock.s_DoWaitList();
        }
        #endregion

        if (CSGameManager.s_IsFirstParstLevel)
        {
        }
        else
        {
            // The chapter type must be Noraml for an NPC to be created after a repeat pass.
            if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Noraml)
            {
                CSDataCenter.s_instance.CreateNPC(CSGameManager.s_ChapterData);
            }
        }

    }
    #endregion
}
/// <summary>
/// PVP win screen: role head and bar sprites, rank digits and rank change.
/// </summary>
public class CSInterfaceGameOver_WinPVP : CSInterfaceGameOver_Base
{
    [SerializeField] private UISprite[] m_PVP_RankNumber;

    [SerializeField] private UISprite m_PVP_RoleIcon;

    [SerializeField] private UISprite m_PVP_RoleBG;

    [SerializeField] private UILabel m_PVP_RankUpValue;

    public override void Init()
    {
        m_PVP_RoleIcon.spriteName = "head_" + CSDataCenter.m_PKRoleInfo.RoleID;
        // Both sprite names come from the role id with the "head_" and "bar_" prefixes.
        m_PVP_RoleBG.spriteName = "bar_" + CSDataCenter.m_PKRoleInfo.RoleID;

        InitRank();

        // The rank is drawn as digit sprites whose names share the "UI00_NumT2_" prefix.
        CSCommonFunctionScript.SetNumber(m_PVP_RankNumber, CSGameManager.s_instance.m_Rank, "UI00_NumT2_", false);
        // The rank change is shown as a raw number, with no sign added.
        m_PVP_RankUpValue.text = CSGameManager.s_instance.m_RankChange.ToString();
    }

    public override void Leave(bool FrontUI, string targetUIName = "")
    {
        base.Leave(true, string.Empty);
    }
}
