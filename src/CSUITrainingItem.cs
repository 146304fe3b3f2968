/*
 * Drives one training row for either a base attribute or a skill, showing its icon, name, level
 * and the gold price of the next level. Init(PropertyCode) takes the level from the shared
 * CSDataCenter.m_PKRoleInfo.PT record and the price from the TrainBasePointCost table, while
 * Init(SkillInfo) takes both from the skill record. OnUpgradeClick checks the role level, skill
 * points and gold. It then asks for confirmation for an unlearned skill, or otherwise sends the
 * request to the server with Refresh as the callback. Refresh spends one skill point and the
 * price, raises the level locally, reprices the row and plays a bounce animation.
 */
using UnityEngine;

public class CSUITrainingItem : MonoBehaviour {

    [SerializeField]
    CSUITrainingMenu.TrainingType m_trainingType;

    [SerializeField]
    UISprite m_icon;
    [SerializeField]
    UILabel m_attributename;
    [SerializeField]
    UILabel m_title;
    [SerializeField]
    UILabel m_gold;
    [SerializeField]
    UIButton m_TrainSkillButton;

    /// <summary>
    /// Only Init(PropertyCode) assigns this, so the skill overload leaves it as it was.
    /// </summary>
    CSDatabase.PropertyCode m_propertyCode;
    string m_name;
    /// <summary>
    /// Level shown in the title. OnUpgradeClick compares it with the role level, and it is the
    /// index into the price table.
    /// </summary>
    int m_lv;
    /// <summary>
    /// Gold cost of the next upgrade. OnUpgradeClick checks it against Coin_General before
    /// upgrading, and Refresh subtracts it.
    /// </summary>
    int m_price;

    const int kMaxAttrLevel = 20;
    const int kMaxSkillLevel = 99;

    /// <summary>
    /// Static, so every row shares it. It counts upgrades applied through Refresh, and each row's
    /// Awake sets it back to 0, so the count restarts whenever a new row is created.
    /// </summary>
    public static int m_TrainBasePointCount = 0;

    void Awake()
    {
        m_TrainBasePointCount = 0;
    }

    /// <summary>
    /// The three defence codes share one sprite, and any code outside these cases gets an empty
    /// sprite name.
    /// </summary>
    string GetAttrIconName()
    {
        switch (m_propertyCode)
        {
            case CSDatabase.PropertyCode.Jab:
                return "UI_Value_Icon_01";
            case CSDatabase.PropertyCode.Hook:
                return "UI_Value_Icon_02";
            case CSDatabase.PropertyCode.Upper:
                return "UI_Value_Icon_03";
            case CSDatabase.PropertyCode.Spirit:
                return "UI_Value_Icon_04";
            case CSDatabase.PropertyCode.Vigor:
                return "UI_Value_Icon_05";
            case CSDatabase.PropertyCode.Defense_Jab:
            case CSDatabase.PropertyCode.Defense_Hook:
            case CSDatabase.PropertyCode.Defense_Upper:
                return "UI_Value_Icon_06";
        }
        return string.Empty;
    }

    /// <summary>
    /// Localized display name. The three defence codes share one key, and unlisted codes give an
    /// empty string.
    /// </summary>
    string GetAttrName()
    {
        switch (m_propertyCode)
        {
            case CSDatabase.PropertyCode.Jab:
                return Localization.Get("Strengthen_Jab");
            case CSDatabase.PropertyCode.Hook:
                return Localization.Get("Strengthen_Hook");
            case CSDatabase.PropertyCode.Upper:
                return Localization.Get("Strengthen_UpperCut");
            case CSDatabase.PropertyCode.Spirit:
                return Localization.Get("Strengthen_Spirit");
            case CSDatabase.PropertyCode.Vigor:
                return Localization.Get("Strengthen_Vigor");
            case CSDatabase.PropertyCode.Defense_Jab:
            case CSDatabase.PropertyCode.Defense_Hook:
            case CSDatabase.PropertyCode.Defense_Upper:
                return Localization.Get("Strengthen_Defence");
        }
        return string.Empty;
    }

    string GetAttrAbilityName()
    {
        switch (m_propertyCode)
        {
            case CSDatabase.PropertyCode.Jab:
                return Localization.Get("Jab LV");
            case CSDatabase.PropertyCode.Hook:
                return Localization.Get("Hook LV");
            case CSDatabase.PropertyCode.Upper:
                return Localization.Get("UpperCut LV");
            case CSDatabase.PropertyCode.Spirit:
                return Localization.Get("Spirit LV");
            case CSDatabase.PropertyCode.Vigor:
                return Localization.Get("Vigor Lv");
            case CSDatabase.PropertyCode.Defense_Jab:
            case CSDatabase.PropertyCode.Defense_Hook:
            case CSDatabase.PropertyCode.Defense_Upper:
                return Localization.Get("Defence LV");
        }
        return string.Empty;
    }

    /// <summary>
    /// Current trained points for the property, read from the shared PT record and truncated to
    /// int. Any other code returns 0.
    /// </summary>
    int GetAttrLV()
    {
        switch (m_propertyCode)
        {
            case CSDatabase.PropertyCode.Jab:
                return (int)CSDataCenter.m_PKRoleInfo.PT.Jab;
            case CSDatabase.PropertyCode.Hook:
                return (int)CSDataCenter.m_PKRoleInfo.PT.Hook;
            case CSDatabase.PropertyCode.Upper:
                return (int)CSDataCenter.m_PKRoleInfo.PT.Upper;
            case CSDatabase.PropertyCode.Spirit:
                return (int)CSDataCenter.m_PKRoleInfo.PT.Spirit;
            case CSDatabase.PropertyCode.Vigor:
                return (int)CSDataCenter.m_PKRoleInfo.PT.Vigor;
            case CSDatabase.PropertyCode.Defense_Jab:
                return (int)CSDataCenter.m_PKRoleInfo.PT.Defense_Jab;
            case CSDatabase.PropertyCode.Defense_Hook:
                return (int)CSDataCenter.m_PKRoleInfo.PT.Defense_Hook;
            case CSDatabase.PropertyCode.Defense_Upper:
                return (int)CSDataCenter.m_PKRoleInfo.PT.Defense_Upper;
        }
        return 0;
    }

    /// <summary>
    /// One more than the current level, e.g. 4 when 3 points are trained.
    /// </summary>
    int GetNextAttrLV()
    {
        return GetAttrLV() + 1;
    }

    /// <summary>
    /// Effective stat of the last used role. The five offensive codes give (base + trained points)
    /// * growth, truncated. The defence codes give base + trained points with no growth factor.
    /// Example: base 10, 3 points and growth 1.5 give (10 + 3) * 1.5 = 19.5, which becomes 19.
    /// </summary>
    int GetAttrLvValue()
    {
        CSDatabase.RoleInfo info = CSDatabase.instance.GetRoleInfoById(CSDataCenter.m_PKHallRoad.Last_Use);

        switch (m_propertyCode)
        {
            case CSDatabase.PropertyCode.Jab:
                return (int)((info.m_baseJab + CSDataCenter.m_PKRoleInfo.PT.Jab) * info.m_grownJab);
            case CSDatabase.PropertyCode.Hook:
                return (int)((info.m_baseHook + CSDataCenter.m_PKRoleInfo.PT.Hook) * info.m_grownHook);
            case CSDatabase.PropertyCode.Upper:
                return (int)((info.m_baseUppercut + CSDataCenter.m_PKRoleInfo.PT.Upper) * info.m_grownUppercut);
            case CSDatabase.PropertyCode.Spirit:
                return (int)((info.m_baseVigor + CSDataCenter.m_PKRoleInfo.PT.Spirit) * info.m_grownVigor);
            case CSDatabase.PropertyCode.Vigor:
                return (int)((info.m_baseSpirit + CSDataCenter.m_PKRoleInfo.PT.Vigor) * info.m_grownSpirit);
            case CSDatabase.PropertyCode.Defense_Jab:
                return (int)(info.m_baseDefenseJab + CSDataCenter.m_PKRoleInfo.PT.Defense_Jab);
            case CSDatabase.PropertyCode.Defense_Hook:
                return (int)(info.m_baseDefenseHook + CSDataCenter.m_PKRoleInfo.PT.Defense_Hook);
            case CSDatabase.PropertyCode.Defense_Upper:
                return (int)(info.m_baseDefenseUpper + CSDataCenter.m_PKRoleInfo.PT.Defense_Upper);
        }
        return 0;
    }

    /// <summary>
    /// Same formula with one extra point, i.e. the value after the next upgrade. With the numbers
    /// above it is (10 + 3 + 1) * 1.5 = 21.
    /// </summary>
    int GetNextAttrLvValue()
    {
        CSDatabase.RoleInfo info = CSDatabase.instance.GetRoleInfoById(CSDataCenter.m_PKHallRoad.Last_Use);

        switch (m_propertyCode)
        {
            case CSDatabase.PropertyCode.Jab:
                return (int)((info.m_baseJab + CSDataCenter.m_PKRoleInfo.PT.Jab + 1) * info.m_grownJab);
            case CSDatabase.PropertyCode.Hook:
                return (int)((info.m_baseHook + CSDataCenter.m_PKRoleInfo.PT.Hook + 1) * info.m_grownHook);
            case CSDatabase.PropertyCode.Upper:
                return (int)((info.m_baseUppercut + CSDataCenter.m_PKRoleInfo.PT.Upper + 1) * info.m_grownUppercut);
            case CSDatabase.PropertyCode.Spirit:
                return (int)((info.m_baseVigor + CSDataCenter.m_PKRoleInfo.PT.Spirit + 1) * info.m_grownVigor);
            case CSDatabase.PropertyCode.Vigor:
                return (int)((info.m_baseSpirit + CSDataCenter.m_PKRoleInfo.PT.Vigor + 1) * info.m_grownSpirit);
            case CSDatabase.PropertyCode.Defense_Jab:
                return (int)(info.m_baseDefenseJab + CSDataCenter.m_PKRoleInfo.PT.Defense_Jab + 1);
            case CSDatabase.PropertyCode.Defense_Hook:
                return (int)(info.m_baseDefenseHook + CSDataCenter.m_PKRoleInfo.PT.Defense_Hook + 1);
            case CSDatabase.PropertyCode.Defense_Upper:
                return (int)(info.m_baseDefenseUpper + CSDataCenter.m_PKRoleInfo.PT.Defense_Upper + 1);
        }
        return 0;
    }

    /// <summary>
    /// Success path of an upgrade, run as the server callback or after the skill confirmation. It
    /// takes one skill point and m_price gold from the shared hall data and shows the gold change
    /// before the level rises.
    /// </summary>
    void Refresh()
    {
        CSDataCenter.m_PKHallRoad.PT_Amount--;
        CSDataCenter.m_PKHallRoad.Coin_General -= m_price;
        CSUIJumpOutNumberPanel.ShowGeneralCoin(-m_price);
        CSUITrainingContents.instance.RefreshSkillPoint();
        // m_lv and the matching PT field are raised separately. They must move together so that a
        // later Init and OnUpgradeClick see the same level.
        m_lv++;

        ++m_TrainBasePointCount;

        // Only the field for the row's code changes. A code outside these cases raises m_lv but no
        // stored attribute.
        switch (m_propertyCode)
        {
            case CSDatabase.PropertyCode.Jab:
                CSDataCenter.m_PKRoleInfo.PT.Jab++;
                break;
            case CSDatabase.PropertyCode.Hook:
                CSDataCenter.m_PKRoleInfo.PT.Hook++;
                break;
            case CSDatabase.PropertyCode.Upper:
                CSDataCenter.m_PKRoleInfo.PT.Upper++;
                break;
            case CSDatabase.PropertyCode.Spirit:
                CSDataCenter.m_PKRoleInfo.PT.Spirit++;
                break;
            case CSDatabase.PropertyCode.Vigor:
                CSDataCenter.m_PKRoleInfo.PT.Vigor++;
                break;
            case CSDatabase.PropertyCode.Defense_Jab:
                CSDataCenter.m_PKRoleInfo.PT.Defense_Jab++;
                break;
            case CSDatabase.PropertyCode.Defense_Hook:
                CSDataCenter.m_PKRoleInfo.PT.Defense_Hook++;
                break;
            case CSDatabase.PropertyCode.Defense_Upper:
                CSDataCenter.m_PKRoleInfo.PT.Defense_Upper++;
                break;
        }

        // Price table is indexed by level; past the end of the table the last entry is reused, so
        // cost stops rising. An empty table would throw here. Skill rows use the skill level cost.
        m_price = 0;
        CSDatabase.CSCost cost = CSDatabase.instance.GetCost(CSDatabase.CostType.TrainBasePointCost);
        // Skill rows price the level after the new one, matching Init(SkillInfo): a skill now at
        // level 3 shows GetCostByLv(4).
        if (m_trainingType == CSUITrainingMenu.TrainingType.Skill)
        {
            m_price = CSDatabase.instance.GetCostByLv(m_lv + 1);
        }
        else if (cost != null)
        {
            // Uses the already raised level as the index, so a row that has just reached level 3
            // shows entry 3.
            if (m_lv < cost.m_Value.Count)
            {
                m_price = cost.m_Value[m_lv].m_Cost;
            }
            else
            {
                m_price = cost.m_Value[cost.m_Value.Count - 1].m_Cost;
            }
        }
        m_gold.text = m_price.ToString();

        m_title.text = Localization.Get("LvText") + ":" + m_lv;

        // Pops the row to 1.5x and bounces it back to normal size over 0.5 s as feedback for the
        // upgrade.
        transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        Holoville.HOTween.HOTween.To(transform, 0.5f, new Holoville.HOTween.TweenParms().Prop("localScale", Vector3.one).Ease(Holoville.HOTween.EaseType.EaseOutBounce).AutoKill(true));
    }

    //Use in attribute
    public void Init(CSDatabase.PropertyCode pc)
    {
        // Attribute-row setup. The price is the cost entry at the current level, e.g. level 2 uses
        // entry 2. If the cost table is null the price stays 0.
        m_propertyCode = pc;
        m_name = GetAttrName();
        m_lv = GetAttrLV();
        m_price = 0;
        CSDatabase.CSCost cost = CSDatabase.instance.GetCost(CSDatabase.CostType.TrainBasePointCost);
        if (cost != null)
        {
            if (m_lv < cost.m_Value.Count)
            {
                m_price = cost.m_Value[m_lv].m_Cost;
            }
            else
            {
                m_price = cost.m_Value[cost.m_Value.Count - 1].m_Cost;
            }
        }

        m_icon.spriteName = GetAttrIconName();
        m_attributename.text = GetAttrName();
        m_title.text = Localization.Get("LvText") + ":" + m_lv;
        m_gold.text = m_price.ToString();
    }

    //Use in skill
    public void Init(CSDatabase.SkillInfo skillInfo)
    {
        // Skill-row setup. The price is for the next level, so a level 0 skill shows the cost of
        // level 1. m_propertyCode is not touched here.
        m_name = skillInfo.m_name;
        m_lv = skillInfo.skilllv;
        m_price = CSDatabase.instance.GetCostByLv(skillInfo.skilllv + 1);

        // A skill at level 0 draws its icon black, and a learned skill uses the normal colour.
        if (skillInfo.skilllv == 0)
            m_icon.color = Color.black;
        else
            m_icon.color = Color.white;

        m_icon.spriteName = skillInfo.m_icon;
        m_title.text = Localization.Get("LvText") + ":" + m_lv;
        m_gold.text = m_price.ToString();
    }

    public void OnIconClick()
    {
        // Hint title: the name inside a colour tag, followed by the localized level label and the
        // level.
        string name = string.Format("[FFDC00]{0}[-] " + Localization.Get("LvText") + "{1}", m_name, m_lv);
        CSDatabase.RoleInfo info = CSDatabase.instance.GetRoleInfoById(CSDataCenter.m_PKHallRoad.Last_Use);

        // growth stays 0 for any property outside these five cases, so the hint then shows 0 as
        // the product.
        float growth = 0;
        switch (m_propertyCode)
        {
            case CSDatabase.PropertyCode.Jab:
                growth = info.m_grownJab;
                break;
            case CSDatabase.PropertyCode.Hook:
                growth = info.m_grownHook;
                break;
            case CSDatabase.PropertyCode.Upper:
                growth = info.m_grownUppercut;
                break;
            case CSDatabase.PropertyCode.Spirit:
                growth = info.m_grownSpirit;
                break;
            case CSDatabase.PropertyCode.Vigor:
                growth = info.m_grownVigor;
                break;
        }

        // Hint body in the form "growth X level = product", e.g. 1.5 X 4 = 6.
        string message = string.Format("[005AB4]{0} {1} X {2} {3} = [-][FF6800]{4}", Localization.Get("Parameter"), growth, Localization.Get("Fight_Level"), m_lv, growth * m_lv);

        // Adds the row's local y to its parent's so the hint lines up with the row inside the
        // moving list.
        CSUITrainingContents.instance.ShowHints(name, message, transform.localPosition.y + transform.parent.localPosition.y, m_propertyCode);
    }

    /// <summary>
    /// Checks run in order. The first failure shows a 3 s message and closes the attribute tutorial
    /// step. The level must stay below the role level, at least one skill point is needed, and the
    /// price must not exceed Coin_General.
    /// </summary>
    public void OnUpgradeClick()
    {
        // Example: with role level 10, a row at level 9 can upgrade but a row at level 10 is
        // refused.
        if (m_lv >= CSDataCenter.m_PKRoleInfo.LV)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("LevelCanNotGreaterThanRole"), 3f);
            DoTutorial(false);
            return;
        }

        if (CSDataCenter.m_PKHallRoad.PT_Amount < 1)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("NotEnoughSkillPoint"), 3f);
            DoTutorial(false);
            return;
        }

        if (m_price > CSDataCenter.m_PKHallRoad.Coin_General)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Not Enough Money"), 3f);
            DoTutorial(false);
            return;
        }

        // For an unlearned skill, confirming calls Refresh directly without a server call, and
        // cancelling does nothing. Any other row sends the request and passes Refresh as the
        // callback.
        if (m_trainingType == CSUITrainingMenu.TrainingType.Skill && m_lv == 0)
        {
            string message = string.Format("[FF8F3F]{0}LV1\n[6F6F3F]{1}", m_name, Localization.Get("Are You Sure to Buy ?"));
            CSMessageChoose.s_instance.OnMessageDisplay(message, delegate()
            {
                Refresh();
            }, null);
        }
        else
        {
            CSUITrainingContents.instance.SendLearnBasePointToServer(m_propertyCode, Refresh);
            // The tutorial advances right after sending, not after the server reply.
            DoTutorial(true);
        }
    }

    /// <summary>
    /// With true, ends the TrainBaseAttribute step and moves the tutorial on. With false, ends the
    /// running tutorial only if it is that same step, so other tutorials are left alone.
    /// </summary>
    void DoTutorial(bool IsCanDo)
    {
        if (IsCanDo)
        {
            CSTutorialManager.Instance.TutorialEndOther(TutorialType.TrainBaseAttribute);

            CSTutorialManager.Instance.Click(float.MaxValue);
            CSTutorialManager.Instance.DoTutorial();    
        }
        else
        {
            if (CSTutorialManager.Instance.IsInTutorial())
            {
                if (CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.TrainBaseAttribute)
                {
                    CSTutorialManager.Instance.TutorialEnd();
                }
            }
        }
    }
}
