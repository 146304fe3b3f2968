/*
 * Shows a skill's upgradeable effects and levels them up with coins and training points. It also
 * lets the player buy more training points with virtual currency. A single instance is loaded on
 * demand by Show, slides in with BringPanel, and is destroyed when DropPanel's tween ends. Each
 * row click sends a level-up request through LearnSkill, and the panel waits for the server reply
 * in LevelUpSkillResult before charging the cost and raising the level. Training point buys go
 * through YesBuyBaseTrainingPoint and are applied in BuyBaseTrainPointResponse. Both reply
 * handlers are hooked up only while the object is enabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class CSUITrainingSuperSkillLearnPanel : MonoBehaviour {

    public static CSUITrainingSuperSkillLearnPanel instance { get; private set; }

    /// <summary>
    /// True from Awake or Show until OnDestroy clears the instance.
    /// </summary>
    public static bool isShow { get { return instance != null; } }

    /// <summary>
    /// Pending level-up for one effect, matched by attribute type; m_LearnLevel counts levels
    /// requested but not yet confirmed.
    /// </summary>
    public class WaitLearnSkill {
        public ROLE_TYPE m_RoleType = ROLE_TYPE.PLAYER;
        public CSDatabase.SkillAttributeType m_AttributeType;
        public int m_LearnLevel = 0;
    }

    [SerializeField]
    UIPanel m_panel = null;
    [SerializeField]
    Transform m_contents = null;
    [SerializeField]
    UISprite m_icon = null;
    [SerializeField]
    UILabel m_title = null;
    [SerializeField]
    UILabel m_liimit = null;
    [SerializeField]
    UILabel m_TrainingPoint = null;
    [SerializeField]
    GameObject m_BuyTrainingPointButton = null;

    [SerializeField]
    CSUITrainingSuperSkillLearnItem[] m_UITrainingSuperSkillLearnItems = null;

    CSDatabase.SkillInfo m_skillInfo;
    List<WaitLearnSkill> m_WaitLearnSkills = new List<WaitLearnSkill>();
    /// <summary>
    /// Successful level-ups during this opening, reported once as SkillPoint interaction data when
    /// the panel is destroyed.
    /// </summary>
    int m_LearnSkillCount;
    /// <summary>
    /// Row index of the latest request; LevelUpSkillResult reads it to find which effect to charge
    /// and raise.
    /// </summary>
    int m_LearnIndex;

    void Awake() {
        instance = this;
    }

    /// <summary>
    /// Reply handlers are subscribed only while enabled, so a hidden or destroyed panel does not
    /// react to replies.
    /// </summary>
    void OnEnable() {
        BuyTPS2C.onRespond += BuyBaseTrainPointResponse;
        LevelUpSkillS2C.onRespond += LevelUpSkillResult;
    }

    void OnDisable() {
        BuyTPS2C.onRespond -= BuyBaseTrainPointResponse;
        LevelUpSkillS2C.onRespond -= LevelUpSkillResult;
    }

    /// <summary>
    /// The point line is rebuilt every frame so its recovery countdown keeps ticking.
    /// </summary>
    void Update() {
        RefreshSkillPoint();
    }

    void OnDestroy() {
        // Interaction data is skipped while the application is quitting; the static instance is
        // cleared only if it still points here.
        if(CSGameApplication.isQuitting == false &&
            m_LearnSkillCount > 0) {
            CSDataCenter.s_instance.AddRoleInteractiveData(CSRoleInteractiveType.SkillPoint, m_LearnSkillCount);
            m_LearnSkillCount = 0;
        }

        m_WaitLearnSkills.Clear();
        m_WaitLearnSkills = null;
        m_skillInfo = null;
        if(instance == this) instance = null;
    }

    /// <summary>
    /// Fills the header and one row for each resolvable effect. Rows beyond the item array's length
    /// are dropped and unused rows are hidden.
    /// </summary>
    void RefreshInfo(CSDatabase.SkillInfo skillInfo, bool isfirstenter = true) {
        m_skillInfo = skillInfo;
        m_icon.spriteName = m_skillInfo.m_icon;
        m_title.text = m_skillInfo.m_name;
        m_liimit.text = Localization.Get("Setting_HallRoadLv") + m_skillInfo.m_BuySkillLimitLv;
        int SkillItemCount = 0;
        WaitLearnSkill waitlearn;
        CSDatabase.SkillEffect effect;
        for(int i = 0; i < m_skillInfo.m_CanLevelUpSkillEffects.Count; i++) {
            effect = CSDatabase.instance.GetCanLevelUpAttribute(m_skillInfo.m_id, m_skillInfo.m_CanLevelUpSkillEffects[i]);
            if(effect == null) continue;
            // Only a first entry adds pending entries; later refreshes re-render rows without
            // growing the list, which therefore stays parallel to the rows.
            if(isfirstenter == true) {
                waitlearn = new WaitLearnSkill();
                waitlearn.m_RoleType = ROLE_TYPE.PLAYER;
                waitlearn.m_AttributeType = effect.m_AttributeType;
                m_WaitLearnSkills.Add(waitlearn);
            }

            m_UITrainingSuperSkillLearnItems[SkillItemCount].gameObject.SetActive(true);
            m_UITrainingSuperSkillLearnItems[SkillItemCount].SetData(skillInfo, effect, "[FFFFFF]");

            SkillItemCount++;
            // The pending entry is added before this cap check, so pending count and filled rows
            // stay equal.
            if(SkillItemCount >= m_UITrainingSuperSkillLearnItems.Length) {
                break;
            }
        }
        for(int i = SkillItemCount; i < m_UITrainingSuperSkillLearnItems.Length; i++) {
            m_UITrainingSuperSkillLearnItems[i].gameObject.SetActive(false);
        }
    }
    void BringPanel(CSDatabase.SkillInfo skillInfo) {
        gameObject.SetActive(true);
        // Pending entries are cleared before RefreshInfo rebuilds them for the new skill.
        m_WaitLearnSkills.Clear();
        RefreshInfo(skillInfo);
        m_panel.alpha = 0f;
        // Running tweens on the same target are killed first, so a drop started earlier cannot
        // finish and destroy the panel after it is brought back.
        HOTween.Kill(m_panel);
        HOTween.To(m_panel, 0.5f,
            new TweenParms().Prop("alpha", 1f)
            .Ease(EaseType.Linear)
            .AutoKill(true)
            .OnComplete(() => {
                CSTutorialManager.Instance.DoTutorial();
            }));
        // The contents start 1000 units to the right and slide to the origin over 0.5 seconds
        // while the alpha fades from 0 to 1.
        m_contents.localPosition = new Vector3(1000f, 0f, 0f);
        HOTween.Kill(m_contents);
        HOTween.To(m_contents, 0.5f,
            new TweenParms().Prop("localPosition", new Vector3(0f, 0f, 0f))
            .Ease(EaseType.EaseInOutBack)
            .AutoKill(true));
    }

    public void DropPanel() {
        CSTutorialManager.Instance.Click(float.MaxValue);
        HOTween.Kill(m_panel);
        HOTween.To(m_panel, 0.5f,
            new TweenParms().Prop("alpha", 0)
            .Ease(EaseType.Linear)
            .AutoKill(true));
        HOTween.Kill(m_contents);
        HOTween.To(m_contents, 0.5f,
            new TweenParms().Prop("localPosition", new Vector3(1000f, 0f, 0f))
            .Ease(EaseType.EaseInOutBack)
            .OnComplete(() => {
                // The panel is destroyed only when the slide-out finishes, which runs OnDestroy
                // and clears the instance.
                Destroy(gameObject);
                CSTutorialManager.Instance.DoTutorial();
            })
            .AutoKill(true));
    }

    public static void Show(CSDatabase.SkillInfo info) {
        if(instance == null) {
            // With no instance, the prefab is loaded and its component becomes the instance; the
            // callback may run later, so BringPanel waits for it.
            CSUIsManager.s_LoadChildUI("InterfaceSkillLearnPanel", (o) => {
                o.transform.localScale = Vector3.one;
                instance = o.GetComponent<CSUITrainingSuperSkillLearnPanel>();
                instance.BringPanel(info);
            });
        }
        else {
            instance.BringPanel(info);
        }
    }
    public void RefreshSkillPoint() {
        // At or above the VIP maximum the line reads full; otherwise it shows the time left until
        // the next point.
        if(CSDataCenter.m_PKHallRoad.PT_Amount >= CSDataCenter.s_instance.m_VIP.m_TrainingPointMax) {
            m_TrainingPoint.text = Localization.Get("Skill points") + "[39FFFF]" + CSDataCenter.m_PKHallRoad.PT_Amount + "[-]" + Localization.Get("AlreadyFull");
        }
        else {
            string buf = string.Empty;

            // Time left is PT_Time plus the recovery interval minus now; for example 1000 + 300 -
            // 1200 leaves 100.
            long PassTime = (CSDataCenter.m_PKHallRoad.PT_Time + CSDataCenter.s_RecoveryPointTime) - CSDataCenter.s_instance.GetNowTime();
            buf = CSCommonFunctionScript.TimeLongToString(PassTime, 2);
            m_TrainingPoint.text = Localization.Get("Skill points") + "[39FFFF]" + CSDataCenter.m_PKHallRoad.PT_Amount + "[-](" + buf + ")";
        }
    }
    public void LearnSkill(int index) {
        m_LearnIndex = index;
        // The index must be valid for both the pending list and the row array.
        if(m_LearnIndex < 0 || m_LearnIndex >= m_WaitLearnSkills.Count || m_LearnIndex >= m_UITrainingSuperSkillLearnItems.Length) {
            return;
        }

        CSDatabase.SkillEffect SkillEffect = CSDatabase.instance.GetCanLevelUpAttribute(m_skillInfo.m_id, m_WaitLearnSkills[m_LearnIndex].m_AttributeType);
        if(SkillEffect != null) {
            // Max level, too few points and too few coins each show a message and end a TrainSkill
            // tutorial.
            if(SkillEffect.Lv >= SkillEffect.LvMax) {
                CSMessageClick.s_instance.OnMessageDisplay(Localization.Get("LevelCanNotGreaterThanBoxhall"), null, false, int.MaxValue);
                TutorialEnd();
                return;
            }

            CSDatabase.LevelUpSkillCost costdata = CSDatabase.instance.GetSkillLevelCost(SkillEffect.m_LevelUpModeCode, SkillEffect.Lv);
            if(costdata != null) {
                if(CSDataCenter.m_PKHallRoad.PT_Amount < costdata.m_TrainPointRequire) {
                    CSMessageClick.s_instance.OnMessageDisplay(Localization.Get("NotEnoughSkillPoint"), null, false, int.MaxValue);
                    TutorialEnd();
                    return;
                }

                if(costdata.m_CoinRequire > CSDataCenter.m_PKHallRoad.Coin_General) {
                    CSMessageClick.s_instance.OnMessageDisplay(Localization.Get("Not Enough Money") + "!", null, false, int.MaxValue);
                    TutorialEnd();
                    return;
                }
            }
            else {
                // With no effect or no cost row, the click does nothing and shows no message.
                return;
            }
        }
        else {
            return;
        }



        // The level is counted as pending before sending; every reply resets it to zero.
        m_WaitLearnSkills[m_LearnIndex].m_LearnLevel++;

        bool NewLearn = false;
        ArrayList WaitLearnLevels = new ArrayList();
        // Levels are copied in row order up to and including the first nonzero entry, so the
        // request lists every row up to the one clicked.
        for(int i = 0; i < m_WaitLearnSkills.Count; i++) {
            WaitLearnLevels.Add(m_WaitLearnSkills[i].m_LearnLevel);
            if(m_WaitLearnSkills[i].m_LearnLevel > 0) {
                NewLearn = true;
                break;
            }
        }
        if(NewLearn == false) {
            return;
        }
        CSMessageWaitServer.s_instance.SetVisible(true);

        Hashtable ht = null;
        // Only without a live connection is a local reply table with res "0" attached.
        if(!CSNetworkManager.s_NowNetwork.m_Connection) {
            ht = new Hashtable();
            ht.Add("res", "0");
        }

        LevelUpSkillC2S.Send(m_skillInfo.m_id, WaitLearnLevels, ht);
    }

    /// <summary>
    /// Ends the tutorial only while a TrainSkill tutorial is running.
    /// </summary>
    void TutorialEnd() {
        if(CSTutorialManager.Instance.IsInTutorial() &&
            CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.TrainSkill) {
            CSTutorialManager.Instance.TutorialEnd(true);
        }
    }

    public void LevelUpSkillResult(int Error) {
        CSMessageWaitServer.s_instance.SetVisible(false);

        // Pending levels are cleared after every reply, success or error.
        for(int i = 0; i < m_WaitLearnSkills.Count; i++) {
            m_WaitLearnSkills[i].m_LearnLevel = 0;
        }

        if(Error != 0) {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("LevelUpSkill_" + Error), 3f);
            return;
        }
        // The cost is looked up at the effect's current Lv before Lv++, so the charge is for the
        // level just bought and not the next one.
        CSDatabase.SkillEffect SkillEffect = CSDatabase.instance.GetCanLevelUpAttribute(m_skillInfo.m_id, m_WaitLearnSkills[m_LearnIndex].m_AttributeType);
        CSDatabase.LevelUpSkillCost costdata = CSDatabase.instance.GetSkillLevelCost(SkillEffect.m_LevelUpModeCode, SkillEffect.Lv);

        // Coins and points are deducted here on a successful reply, not when the request is sent.
        CSDataCenter.m_PKHallRoad.Coin_General -= costdata.m_CoinRequire;
        CSUIJumpOutNumberPanel.ShowGeneralCoin(-costdata.m_CoinRequire);
        CSDataCenter.m_PKHallRoad.PT_Amount -= costdata.m_TrainPointRequire;
        SkillEffect.Lv++;

        m_LearnSkillCount++;
        RefreshInfo(m_skillInfo, false);
        RefreshSkillPoint();
        if(CSUIRoleAttribute.instance != null) {
            CSUIRoleAttribute.instance.RefreshSkillInfo();
            CSUIRoleAttribute.ms_HaveDoSkillAction = true;
        }
    }
    public void OnBuyTrainingPointButtonClick() {
        // Both the price row and the purchase counter must exist before the dialog opens.
        CSDatabase.CSCostData cost = CSDatabase.instance.GetCostData(CSDatabase.CostType.TrainingPoint, true);
        if(cost == null) return;
        CSDatabase.CSCost XCost = CSDatabase.instance.GetCost(CSDatabase.CostType.TrainingPoint);
        if(XCost == null) return;
        // Buying stops once the purchase count reaches the VIP limit.
        if(XCost.m_Times >= CSDataCenter.s_instance.m_VIP.m_BuyTrainingTimes) {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("BuyTimesFull"), 3.0f);
            return;
        }
        string message = Localization.Get("BuyBaseTrainPointAsk");
        message = message.Replace("##", CSMessage.s_Color + cost.m_Cost.ToString() + "[-]");
        string Times = "(" + Localization.Get("Mes_BuyTimes") + ")";
        // The remaining-times text is the limit minus buys so far, over the limit; a limit of 5
        // with 2 buys shows 3/5.
        Times = Times.Replace("##", CSMessage.s_Color + (CSDataCenter.s_instance.m_VIP.m_BuyTrainingTimes - XCost.m_Times)
            + "/" + CSDataCenter.s_instance.m_VIP.m_BuyTrainingTimes + "[-]");
        message = message + "\n" + Times;

        CSMessageChoose.s_instance.OnMessageDisplay(message, YesBuyBaseTrainingPoint, null, true);
    }
    void YesBuyBaseTrainingPoint() {
        CSDatabase.CSCostData cost = CSDatabase.instance.GetCostData(CSDatabase.CostType.TrainingPoint, true);
        if(cost == null) return;
        // Training points are bought with virtual coins, not the general coins spent on skills.
        if(CSDataCenter.m_PKHallRoad.Coin_Virtual < cost.m_Cost) {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("NotEnoughVirtualMoney"), 3f);
            return;
        }
        CSMessageWaitServer.s_instance.SetVisible(true);
        if(!CSNetworkManager.s_NowNetwork.m_Connection) {
            int Next = 0;
            CSDatabase.CSCost XCost = CSDatabase.instance.GetCost(CSDatabase.CostType.TrainingPoint);
            // The offline next price is the entry after the current count when one exists; with 3
            // entries and m_Times 1 it is entry 2, and with m_Times 2 it falls back to the current
            // cost.
            if((XCost.m_Times + 1) < XCost.m_Value.Count) {
                Next = XCost.m_Value[XCost.m_Times + 1].m_Cost;
            }
            else {
                Next = cost.m_Cost;
            }

            long DelayTime = (long)(Time.realtimeSinceStartup - Time.realtimeSinceStartup);
            long nowTime = CSDataCenter.s_instance.GetNowTime() + DelayTime;

            Hashtable ht = new Hashtable();
            ht.Add("res", 0);
            ht.Add("coin", cost.m_Cost);
            ht.Add("next_coin", Next);
            ht.Add("tp", cost.m_Value);
            // The time goes in multiplied by 1000, matching the division applied to tp_time in
            // BuyBaseTrainPointResponse.
            ht.Add("tp_time", nowTime * 1000);
            ht.Add("buy_tp_times", XCost.m_Times + 1);

            BuyTPC2S.Send(ht);
        }
        else {
            BuyTPC2S.Send(null);

        }
    }

    void BuyBaseTrainPointResponse(int error, Hashtable parameter) {
        CSMessageWaitServer.s_instance.SetVisible(false);
        // Error 1015 has its own localized message; any other code is shown by number.
        if(error != 0) {
            if(error == 1015) {
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("BuyTP_1015"), 3f);
            }
            else {
                CSMessageDisplay.s_instance.OnMessageDisplay("錯誤代碼[" + error + "]", 3f);
            }
            return;
        }
        if(parameter.Contains("coin")) {
            int buf = int.Parse(parameter["coin"].ToString());
            CSDataCenter.m_PKHallRoad.Coin_Virtual -= buf;
            CSUIJumpOutNumberPanel.ShowVirtualCoin(-buf);
            if(CSTalkingData.s_instance != null) {
                CSTalkingData.s_instance.OnPurchase("BuyTP", buf, 1);
            }
        }
        if(parameter.Contains("tp")) {
            CSDataCenter.m_PKHallRoad.PT_Amount += int.Parse(parameter["tp"].ToString());
        }
        if(parameter.Contains("tp_time")) {
            // tp_time arrives multiplied by 1000 and is stored divided back.
            CSDataCenter.m_PKHallRoad.PT_Time = long.Parse(parameter["tp_time"].ToString()) / 1000;
        }
        if(parameter.Contains("next_coin") && parameter.Contains("buy_tp_times")) {
            CSDatabase.CSCost xcost = CSDatabase.instance.GetCost(CSDatabase.CostType.TrainingPoint);
            if(xcost != null) {
                xcost.m_Times = int.Parse(parameter["buy_tp_times"].ToString());
                // The new next price is stored at the new purchase count, clamped to the last
                // entry; with 3 entries and a count of 5 it goes to index 2.
                int Index = xcost.m_Times;
                if(xcost.m_Times >= xcost.m_Value.Count) {
                    Index = xcost.m_Value.Count - 1;
                }
                xcost.m_Value[Index].m_Cost = int.Parse(parameter["next_coin"].ToString());
            }
        }

        // Rows are redrawn without rebuilding the pending list.
        RefreshInfo(m_skillInfo, false);
    }
}
