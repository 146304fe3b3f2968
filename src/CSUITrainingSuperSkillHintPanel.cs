/*
 * Shows a hint for one skill: its name, the hall level needed to buy it, a lock marker, and up to
 * m_Attributes.Length upgradeable effect lines. Awake records where the first attribute label sits
 * and hides the panel. Init then fills the labels in order, one for each effect that resolves. An
 * odd-numbered slot is moved to sit after the label before it, so effects show two to a row. The
 * single damage icon is moved next to whichever label holds a Damage effect.
 */
using UnityEngine;

public class CSUITrainingSuperSkillHintPanel : MonoBehaviour {

    [SerializeField]
    UILabel m_skillTitle = null;
    [SerializeField]
    UILabel m_skilllimitDescription = null;
    [SerializeField]
    GameObject m_SkillLockIcon = null;
    [SerializeField]
    UILabel[] m_Attributes = null;
    [SerializeField]
    UISprite m_DamageAttributeIcon = null;
    /// <summary>
    /// Left edge for odd-slot labels, taken in Awake from the first attribute label's local x; the
    /// -200 is only used until Awake runs.
    /// </summary>
    float m_OddTextPositionX = -200.0f;

    void Awake() {
        // Awake reads m_Attributes[0], so at least one attribute label must be assigned.
        m_OddTextPositionX = m_Attributes[0].transform.localPosition.x;
        gameObject.SetActive(false);
    }

    public void Init(CSDatabase.SkillInfo skillinfo) {
        // The damage icon and all labels are reset first, so a null skill or a skill with fewer
        // effects leaves nothing from the previous call.
        m_DamageAttributeIcon.gameObject.SetActive(false);
        for(int i = 0; i < m_Attributes.Length; i++) {
            m_Attributes[i].text = string.Empty;
        }
        if(skillinfo == null) {
            m_skillTitle.text = string.Empty;
            m_skilllimitDescription.text = string.Empty;
            m_SkillLockIcon.SetActive(false);
            return;
        }
        m_skillTitle.text = skillinfo.m_name;
        m_skilllimitDescription.text = "[FFE925]" + Localization.Get("Setting_HallRoadLv") + "[-]" + skillinfo.m_BuySkillLimitLv;
        // The lock shows only for a skill not yet owned (m_lv <= 0) whose required level is above
        // the player's hall level.
        if(skillinfo.m_lv <= 0) {
            if(CSDataCenter.m_PKHallRoad.LV < skillinfo.m_BuySkillLimitLv) {
                m_SkillLockIcon.SetActive(true);
            }
            else {
                m_SkillLockIcon.SetActive(false);
            }
        }
        else {
            m_SkillLockIcon.SetActive(false);
        }

        int Count = 0;
        string Attribute = string.Empty;
        CSDatabase.SkillEffect Effect = null;
        // Set when a Damage effect gets a fist icon; it widens the gap of the next odd-slot label
        // and is reset only once an odd slot is placed.
        bool IncludeAttribute = false;
        for(int j = 0; j < skillinfo.m_CanLevelUpSkillEffects.Count; j++) {
            Effect = CSDatabase.instance.GetCanLevelUpAttribute(skillinfo.m_id, skillinfo.m_CanLevelUpSkillEffects[j]);
            if(Effect == null) continue;
            Attribute = Effect.Description;
            float v = Effect.m_value;
            // HpLess values are multiplied by 100 before the "##" placeholder is filled, so 0.25
            // shows as 25.00.
            if(Effect.m_AttributeType == CSDatabase.SkillAttributeType.HpLess) {
                v *= 100f;
            }
            Attribute = Attribute.Replace("##", "[6DFF6D]" + v.ToString("0.00") + "[-]");
            m_Attributes[Count].text = Attribute;

            if(Effect.m_AttributeType == CSDatabase.SkillAttributeType.Damage) {
                m_DamageAttributeIcon.gameObject.SetActive(true);

                switch(skillinfo.m_fist) {
                    case CSDatabase.FISTTYPE.JAB: IncludeAttribute = true; m_DamageAttributeIcon.spriteName = "UI_Value_Icon_01"; break;
                    case CSDatabase.FISTTYPE.HOOK: IncludeAttribute = true; m_DamageAttributeIcon.spriteName = "UI_Value_Icon_02"; break;
                    case CSDatabase.FISTTYPE.UPPER: IncludeAttribute = true; m_DamageAttributeIcon.spriteName = "UI_Value_Icon_03"; break;
                    default: m_DamageAttributeIcon.gameObject.SetActive(false); break;
                }
                // The icon is moved under the label's parent and placed 30 units past the label's
                // printed text width.
                m_DamageAttributeIcon.transform.parent = m_Attributes[Count].transform.parent;
                m_DamageAttributeIcon.transform.localScale = Vector3.one;
                m_DamageAttributeIcon.transform.localPosition = m_Attributes[Count].transform.localPosition + Vector3.right * (m_Attributes[Count].printedSize.x + 30f);
            }

            // Example: base x -200 and previous label width 120 gives x = 30 - 200 + 120 = -50, or
            // -5 when a damage icon added 45 more.
            if(Count % 2 == 1) {
                float XDis = 30f;
                if(IncludeAttribute) XDis += 45f;
                m_Attributes[Count].transform.localPosition = new Vector3(XDis + m_OddTextPositionX + m_Attributes[Count - 1].printedSize.x, m_Attributes[Count].transform.localPosition.y);
                IncludeAttribute = false;
            }
            Count++;
        }

        // Slots after the last filled one are cleared again.
        for(int i = Count; i < m_Attributes.Length; i++) {
            m_Attributes[i].text = string.Empty;
        }
    }
}
