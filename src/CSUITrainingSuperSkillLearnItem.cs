/*
 * Renders one upgradeable effect row in the learn panel and forwards its buy button to the panel.
 * SetData fills in the effect description with its current value, the level, and the coin and
 * point cost of the next level. For Damage effects it also places a fist-type icon after the text.
 * OnBuyClick passes m_index, which must match this row's position in the panel's item array, to
 * the open panel's LearnSkill.
 */
using UnityEngine;

public class CSUITrainingSuperSkillLearnItem : MonoBehaviour {
    public UILabel m_LearnName;
    public UILabel m_NowLevel;
    public UILabel m_Cost;
    public UISprite m_AttributeIcon;
    public UIButton m_AddButton;
    public UILabel m_PointRequire;

    /// <summary>
    /// Position of this row in the panel's item array; LearnSkill uses it to index the panel's
    /// pending list, which is built in the same order.
    /// </summary>
    public int m_index = 0;

    void Awake() {
        if(m_AttributeIcon != null) {
            m_AttributeIcon.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// A null skill or effect hides the row instead of filling it.
    /// </summary>
    public void SetData(CSDatabase.SkillInfo skillinfo, CSDatabase.SkillEffect attribute, string textColor = "[FFFFFF]") {
        if(attribute == null || skillinfo == null) {
            gameObject.SetActive(false);
            return;
        }
        gameObject.SetActive(true);
        string Para = textColor + attribute.Description + "[-]";

        float NowValue = attribute.m_value;
        // The shown value is scaled per type: Damage multiplies by m_DamageCount (12.5 with 3 hits
        // shows 37.50), and HpLess multiplies by 100.
        if(attribute.m_AttributeType == CSDatabase.SkillAttributeType.Damage) {
            NowValue *= attribute.m_DamageCount;
        }
        else if(attribute.m_AttributeType == CSDatabase.SkillAttributeType.HpLess) {
            NowValue *= 100f;
        }
        Para = Para.Replace("##", "[FF9600]" + NowValue.ToString("0.00") + "[-]");

        if(m_LearnName != null) {
            m_LearnName.text = Para;
        }
        if(m_NowLevel != null) {
            // The shown level adds AdditionSkillLv to Lv.
            m_NowLevel.text = Localization.Get("LvText") + (attribute.Lv + attribute.AdditionSkillLv);
        }
        int RequireCoin = 0;
        int requirePoint = 0;
        // The cost row is looked up at the current Lv, the price of the next level; with no row,
        // both coin and point costs display 0.
        CSDatabase.LevelUpSkillCost cost = CSDatabase.instance.GetSkillLevelCost(attribute.m_LevelUpModeCode, attribute.Lv);
        if(cost != null) {
            RequireCoin = cost.m_CoinRequire;
            requirePoint = cost.m_TrainPointRequire;
        }
        if(m_Cost != null) {
            m_Cost.text = RequireCoin.ToString();
        }
        if(m_PointRequire != null) {
            m_PointRequire.text = Localization.Get("Point") + ":" + requirePoint.ToString();
        }
        if(m_AttributeIcon != null) {
            if(attribute.m_AttributeType == CSDatabase.SkillAttributeType.Damage) {
                m_AttributeIcon.gameObject.SetActive(true);

                switch(skillinfo.m_fist) {
                    case CSDatabase.FISTTYPE.JAB: m_AttributeIcon.spriteName = "UI_Value_Icon_01"; break;
                    case CSDatabase.FISTTYPE.HOOK: m_AttributeIcon.spriteName = "UI_Value_Icon_02"; break;
                    case CSDatabase.FISTTYPE.UPPER: m_AttributeIcon.spriteName = "UI_Value_Icon_03"; break;
                    default: m_AttributeIcon.gameObject.SetActive(false); break;
                }

                // The icon sits 30 units past the name label's printed width, so m_LearnName must
                // be set whenever m_AttributeIcon is.
                m_AttributeIcon.transform.localPosition = m_LearnName.transform.localPosition + Vector3.right * (m_LearnName.printedSize.x + 30f);
            }
            else {
                m_AttributeIcon.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The tutorial is advanced before the level-up is requested, and the request is made only
    /// while the panel exists.
    /// </summary>
    public void OnBuyClick() {
        CSTutorialManager.Instance.Click(float.MaxValue);
        CSTutorialManager.Instance.DoTutorial();
        if(CSUITrainingSuperSkillLearnPanel.instance != null) {
            CSUITrainingSuperSkillLearnPanel.instance.LearnSkill(m_index);
        }
    }
}
