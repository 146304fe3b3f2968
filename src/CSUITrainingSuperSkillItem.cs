/*
 * Drives one entry in the super skill list: its icon, title, price and a button that buys or
 * strengthens the skill. Init works out the purchase price as the sum of the level-0 costs of
 * every resolvable effect. It also switches the look between unowned (black icon, gold price, red
 * Purchase button) and owned (white icon, Strengthen button). OnUpgradeClick checks the hall level
 * and coins for an unowned skill, then asks for confirmation; the yes callback sends the buy
 * request. For an owned skill it opens or closes the learn panel instead. The pending price is
 * kept on the shared CSUITrainingSuperSkillContents instance so the confirmation callback can read
 * it.
 */
using UnityEngine;
using System.Collections;

public class CSUITrainingSuperSkillItem : MonoBehaviour {

    [SerializeField]
    CSUITrainingMenu.TrainingType m_trainingType;
    [SerializeField]
    UISprite m_icon = null;
    [SerializeField]
    UILabel m_title = null;
    [SerializeField]
    GameObject m_GoldPanel = null;
    [SerializeField]
    UILabel m_gold = null;
    [SerializeField]
    UIButton m_TrainSkillButton = null;
    [SerializeField]
    UISprite m_TrainSkillButtonBG = null;
    [SerializeField]
    UILabel m_TrainSkillButtonText;
    [SerializeField]
    GameObject m_LockIcon = null;

    CSDatabase.SkillInfo m_skillInfo;
    int m_price = 0;

    public CSDatabase.SkillInfo skillInfo { get { return m_skillInfo; } }

    public void Init(CSDatabase.SkillInfo skillInfo) {
        m_skillInfo = skillInfo;

        // Effects that don't resolve, or have no level-0 cost row, add nothing; a skill with no
        // such entries has price 0.
        m_price = 0;
        CSDatabase.LevelUpSkillCost RequireCoin = null;
        for(int i = 0; i < m_skillInfo.m_CanLevelUpSkillEffects.Count; i++) {
            CSDatabase.SkillEffect Effect = CSDatabase.instance.GetCanLevelUpAttribute(m_skillInfo.m_id, m_skillInfo.m_CanLevelUpSkillEffects[i]);
            if(Effect == null) continue;

            RequireCoin = CSDatabase.instance.GetSkillLevelCost(Effect.m_LevelUpModeCode, 0);
            if(RequireCoin == null) continue;
            m_price += RequireCoin.m_CoinRequire;
        }

        // The lock is cleared first and set again only for an unowned skill above the player's
        // hall level, so a reused item never keeps an old lock.
        m_LockIcon.SetActive(false);

        if(skillInfo.skilllv <= 0) {
            m_GoldPanel.SetActive(true);
            m_icon.color = Color.black;
            m_TrainSkillButtonText.text = Localization.Get("Purchase");
            m_TrainSkillButtonBG.spriteName = "pillbutton_red";

            if(CSDataCenter.m_PKHallRoad.LV < skillInfo.m_BuySkillLimitLv) {
                m_LockIcon.SetActive(true);
            }
        }
        else {
            m_GoldPanel.SetActive(false);
            m_icon.color = Color.white;
            m_TrainSkillButtonBG.spriteName = "SC_button_A";
            m_TrainSkillButtonText.text = Localization.Get("Strengthen");
        }

        m_icon.spriteName = skillInfo.m_icon;
        m_title.text = skillInfo.m_name;
        m_gold.text = m_price.ToString();
    }

    public void OnIconClick() {
        // Opens the shared hint panel for this entry's skill.
        CSUITrainingSuperSkillContents.instance.ShowHints(m_skillInfo);
    }

    public void OnUpgradeClick() {
        // An unowned skill is bought; an owned one toggles the learn panel.
        if(m_skillInfo.skilllv <= 0) {
            if(CSDataCenter.m_PKHallRoad.LV < skillInfo.m_BuySkillLimitLv) {
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("HallRoadLevelIsNotEnough") + CSMessage.s_Color + skillInfo.m_BuySkillLimitLv.ToString() + "[-]", 3f);
                return;
            }
            // The price is reset and summed again on the shared contents object instead of reusing
            // m_price, so YesLearnNewSkill checks against the same value that appears in the
            // dialog.
            CSUITrainingSuperSkillContents.instance.WaitBuySkillCost = 0;
            CSDatabase.LevelUpSkillCost RequireCoin = null;
            for(int i = 0; i < m_skillInfo.m_CanLevelUpSkillEffects.Count; i++) {
                CSDatabase.SkillEffect Effect = CSDatabase.instance.GetCanLevelUpAttribute(m_skillInfo.m_id, m_skillInfo.m_CanLevelUpSkillEffects[i]);
                if(Effect == null) continue;

                RequireCoin = CSDatabase.instance.GetSkillLevelCost(Effect.m_LevelUpModeCode, 0);
                if(RequireCoin != null) {
                    CSUITrainingSuperSkillContents.instance.WaitBuySkillCost += RequireCoin.m_CoinRequire;
                }
            }
            if(CSDataCenter.m_PKHallRoad.Coin_General < CSUITrainingSuperSkillContents.instance.WaitBuySkillCost) {
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Not Enough Money"), 3f);
                return;
            }
            string YesNoInfo = Localization.Get("LearnNewSkill") + m_skillInfo.m_name;
            // The "##" placeholder in the localized text receives the total coin cost.
            YesNoInfo = YesNoInfo.Replace("##", CSUITrainingSuperSkillContents.instance.WaitBuySkillCost.ToString());
            CSMessageChoose.s_instance.OnMessageDisplay(YesNoInfo, YesLearnNewSkill, null);
            // After the dialog opens, the tutorial is advanced.
            CSTutorialManager.Instance.Click(float.MaxValue);
            CSTutorialManager.Instance.DoTutorial();

        }
        else {
            // If the learn panel already exists it is dropped; otherwise Show creates or reuses it
            // for this skill.
            if(CSUITrainingSuperSkillLearnPanel.isShow == false) {
                CSUITrainingSuperSkillLearnPanel.Show(m_skillInfo);
            }
            else {
                CSUITrainingSuperSkillLearnPanel.instance.DropPanel();
            }
        }
    }

    void YesLearnNewSkill() {
        // The balance is checked again because the dialog stays open between the click and this
        // callback.
        if(CSDataCenter.m_PKHallRoad.Coin_General < CSUITrainingSuperSkillContents.instance.WaitBuySkillCost) {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Not Enough Money"), 3f);
            return;
        }
        CSTutorialManager.Instance.TutorialEnd(false);
        // The skill is recorded on the shared contents object before the request goes out.
        CSUITrainingSuperSkillContents.instance.WaitBuySkillInfo = m_skillInfo;
        CSMessageWaitServer.s_instance.SetVisible(true);

        Hashtable ht = null;
        // Only without a live connection is a local reply table with id and res 0 built; otherwise
        // null is passed to Send.
        if(!CSNetworkManager.s_NowNetwork.m_Connection) {
            ht = new Hashtable();
            ht.Add("id", m_skillInfo.m_id);
            ht.Add("res", 0);
        }

        BuySkillC2S.Send(m_skillInfo.m_id, ht);
    }
}
