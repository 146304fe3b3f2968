/*
 * Keeps one shared highlight effect and decides, from tutorial progress, open child panels and
 * stored flags, which single target may show it. A caller passes the target it is drawing and an
 * attach transform to s_CheckTargetType. CheckTargetCondition walks a fixed priority list, and the
 * effect is moved under the attach point only when the winner equals that target. The flags live
 * on the scene instance and are reached through static members, so Awake must have set s_instance
 * before any static member is used, or the access throws NullReferenceException. s_ReachTatget,
 * s_ClearPrompt and s_DirectHide hide the effect, and s_ForReturn re-shows it after returning to a
 * panel.
 */
using UnityEngine;



public class CSPromptManager : MonoBehaviour
{
    [SerializeField]
    private GameObject m_Effect;

    public enum TargetType
    {
        None,

        Fight_General,
        Fight_Elite,

        Hallroad_Equip_Hair,
        Hallroad_Equip_Bikini,
        Hallroad_Equip_Glove,
        Hallroad_Equip_Shoes,
        Hallroad_Equip_Decorative,
        Hallroad_Equip_Waist,

        Hallroad_Training,

        PVP,
    }

    private static CSPromptManager s_instance;

    private GameObject m_EffectClone;

    /// <summary>
    /// Target of the last call that showed the effect; s_ReachTatget compares against it. Hiding
    /// the effect does not reset it.
    /// </summary>
    private TargetType m_TargetType;

    [SerializeField]
    private bool m_Prompt_FightGeneral;
    public static bool s_Prompt_FightGeneral
    {
        get
        {
            return s_instance.m_Prompt_FightGeneral;
        }
        set
        {
            s_instance.m_Prompt_FightGeneral = value;
        }
    }
    [SerializeField]
    private bool m_Prompt_FightElite;
    public static bool s_Prompt_FightElite
    {
        get
        {
            return s_instance.m_Prompt_FightElite;
        }
        set
        {
            s_instance.m_Prompt_FightElite = value;

            // Only the elite flag refreshes the map panel, and only while one exists; the general
            // and PVP setters just store the value.
            if (CSInterfaceMapGeneral.s_instance != null)
            {
                CSInterfaceMapGeneral.s_instance.SetPrompt();
            }
        }
    }
    [SerializeField]
    private bool m_Prompt_PVP;
    static public bool s_Prompt_PVP
    {
        get
        {
            return s_instance.m_Prompt_PVP;
        }
        set
        {
            s_instance.m_Prompt_PVP = value;
        }
    }

    void Awake()
    {
        s_instance = this;
    }

    /// <summary>
    /// False until the first effect clone is made, so callers can test this before touching
    /// m_EffectClone.
    /// </summary>
    static public bool s_CheckEffectActiveSelf
    {
        get
        {
            if (s_instance.m_EffectClone == null)
            {
                return false;
            }

            return s_instance.m_EffectClone.activeSelf;
        }
    }

    /// <summary>
    /// Shows the effect only when the condition chain's single result equals type. For example,
    /// with the ClickFightGeneral tutorial unfinished and no codition, the chain yields
    /// Fight_General, so a Fight_Elite request does nothing even if the elite flag is set.
    /// </summary>
    static public void s_CheckTargetType(Transform attach, TargetType type, object codition = null)
    {
        if (type == CheckTargetCondition(codition))
        {
            s_instance.m_TargetType = type;

            // The clone is made once and reused; later calls only reactivate and move it.
            if (s_instance.m_EffectClone == null)
            {
                s_instance.m_EffectClone = Instantiate(s_instance.m_Effect, Vector3.zero, Quaternion.identity) as GameObject;
            }

            s_instance.m_EffectClone.SetActive(true);

            // Reparenting and then resetting local scale and position places the effect at the
            // attach point's origin, at the parent's scale.
            s_instance.m_EffectClone.transform.parent = attach.transform;
            s_instance.m_EffectClone.transform.localScale = Vector3.one;
            s_instance.m_EffectClone.transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Fails while any tutorial runs, or while any active child panel is not on the allowed list.
    /// With no child panels the check passes.
    /// </summary>
    private bool ReachBaseCondition()
    {
        if (CSTutorialManager.Instance.IsInTutorial())
        {
            return false;
        }

        if (CheckChildListCanShow == false)
        {
            return false;
        }

        return true;
    }
    static public void s_DirectHide()
    {
        if (s_CheckEffectActiveSelf)
        {
            s_instance.m_EffectClone.SetActive(false);
        }
    }

    /// <summary>
    /// Reactivates an existing clone without creating or moving one, and only when a fight flag is
    /// set; the PVP flag is not checked here.
    /// </summary>
    static public void s_DirectShow()
    {
        if (s_instance.m_Prompt_FightElite == true 
            || s_instance.m_Prompt_FightGeneral == true)
        {
            if (s_instance.m_EffectClone != null)
            {
                s_instance.m_EffectClone.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Checks run in a fixed order and the first match wins, so the equipment and training checks
    /// outrank the fight checks, and PVP comes last.
    /// </summary>
    static private TargetType CheckTargetCondition(object codition)
    {
        if (s_instance.ReachBaseCondition() == false)
        {
            return TargetType.None;
        }

        if (s_instance.Check_Hallroad_Equip(CSDatabase.InventoryType.Hair))
        {
            return TargetType.Hallroad_Equip_Hair;
        }

        if (s_instance.Check_Hallroad_Equip(CSDatabase.InventoryType.Bikini))
        {
            return TargetType.Hallroad_Equip_Bikini;
        }

        if (s_instance.Check_Hallroad_Equip(CSDatabase.InventoryType.Gloves))
        {
            return TargetType.Hallroad_Equip_Glove;
        }

        if (s_instance.Check_Hallroad_Equip(CSDatabase.InventoryType.Shoes))
        {
            return TargetType.Hallroad_Equip_Shoes;
        }

        if (s_instance.Check_Hallroad_Equip(CSDatabase.InventoryType.Accessory))
        {
            return TargetType.Hallroad_Equip_Decorative;
        }

        if (s_instance.Check_Hallroad_Equip(CSDatabase.InventoryType.Waist))
        {
            return TargetType.Hallroad_Equip_Waist;
        }

        if (s_instance.Check_Training())
        {
            return TargetType.Hallroad_Training;
        }

        if (s_instance.Check_Fight_General(codition))
        {
            return TargetType.Fight_General;
        }

        if (s_instance.Check_Fight_Elite())
        {
            return TargetType.Fight_Elite;
        }

        if (s_instance.Check_PVP())
        {
            return TargetType.PVP;
        }

        return TargetType.None;
    }

    /// <summary>
    /// Also clears both fight flags, and clearing the elite flag refreshes the map panel. The PVP
    /// flag is left unchanged.
    /// </summary>
    static public void s_ClearPrompt()
    {
        if (s_CheckEffectActiveSelf)
        {
            s_instance.m_EffectClone.SetActive(false);
        }

        s_Prompt_FightGeneral = false;
        s_Prompt_FightElite = false;
    }
    /// <summary>
    /// Does nothing unless type equals the target last shown, so reaching some other target leaves
    /// the effect and flags untouched.
    /// </summary>
    static public void s_ReachTatget(TargetType type)
    {
        if (s_instance.m_TargetType == type)
        {
            if (s_CheckEffectActiveSelf)
            {
                s_instance.m_EffectClone.SetActive(false);
            }

            s_Prompt_FightGeneral = false;
            s_Prompt_FightElite = false;
        }
    }

    /// <summary>
    /// Re-evaluates with no codition, so Check_Fight_General uses its tutorial and flag branch.
    /// State does not change between the two calls, so the chain gives the same result both times
    /// and at most one of them shows the effect.
    /// </summary>
    static public void s_ForReturn(Transform attach)
    {
        if (s_instance.ReachBaseCondition())
        {

            if (s_CheckEffectActiveSelf == false)
            {
                if (s_instance.CheckReturn_Fight_General)
                {
                    s_CheckTargetType(attach, TargetType.Fight_General);
                }

                if (s_instance.CheckReturn_Fight_Elite)
                {
                    s_CheckTargetType(attach, TargetType.Fight_Elite);
                }
            }
        }
        else
        {
            // Once the base condition fails, any visible effect is hidden rather than moved.
            if (s_CheckEffectActiveSelf)
            {
                s_instance.m_EffectClone.SetActive(false);
            }
        }
    }

    /// <summary>
    /// False when no main panel is set or the main panel is InterfaceMapGeneral or
    /// InterfaceFighting; the elite getter below applies the same three checks.
    /// </summary>
    bool CheckReturn_Fight_General
    {
        get
        {
            if (CSUIsManager.s_MainPanel == null)
            {
                return false;
            }

            if (CSUIsManager.s_MainPanel.name == "InterfaceMapGeneral")
            {
                return false;
            }

            if (CSUIsManager.s_MainPanel.name == "InterfaceFighting") 
            {
                return false;
            }

            return true;
        }
    }

    bool CheckReturn_Fight_Elite
    {
        get
        {
            if (CSUIsManager.s_MainPanel == null)
            {
                return false;
            }

            if (CSUIsManager.s_MainPanel.name == "InterfaceMapGeneral")
            {
                return false;
            }

            if (CSUIsManager.s_MainPanel.name == "InterfaceFighting")
            {
                return false;
            }

            return true;
        }
    }

    bool CheckChildListCanShow
    {
        get
        {
            bool AllCanShow = true;
            // Inactive panels are skipped, and the loop runs through the whole list instead of
            // stopping at the first panel that blocks.
            foreach (GameObject panel in CSUIsManager.s_ChildList)
            {
                if (panel.activeSelf)
                {
                    if (CheckChildListCanShowByName(panel.name) == false)
                    {
                        AllCanShow = false;
                    }
                }
            }

            return AllCanShow;
        }
    }
    /// <summary>
    /// Only InterfaceStory and InterfacePVP_SettingRole may be open while the effect shows.
    /// </summary>
    private bool CheckChildListCanShowByName(string name)
    {
        if (name == "InterfaceStory")
        {
            return true;
        }

        if (name == "InterfacePVP_SettingRole")
        {
            return true;
        }

        return false;
    }

    private bool Check_Fight_General(object codition)
    {
        if (codition != null)
        {
            // Any non-null codition is cast to ChapterInfo, so passing another type throws
            // InvalidCastException. In this branch the s_Prompt_FightGeneral flag is not
            // consulted.
            CSDatabase.ChapterInfo info = (CSDatabase.ChapterInfo)codition;
            // All three must hold: a Dream chapter, its ID equal to the map's current arrow, and
            // the ClickFightGeneral tutorial not finished.
            if (info.m_Type == CSDatabase.CSChapterType.Dream && info.m_ID == CSInterfaceMapGeneral.GetArrow()
                && CSTutorialManager.Instance.CheckIsFinish(Tutorial.GameTutorialKind.ClickFightGeneral) == false)
            {
                return true;
            }
        }
        else
        {
            if (CSTutorialManager.Instance.CheckIsFinish(Tutorial.GameTutorialKind.ClickFightGeneral) == false)
            {
                return true;
            }

            if (s_Prompt_FightGeneral == true)
            {
                return true;
            }
        }

        return false;
    }
    private bool Check_Fight_Elite()
    {
        if (s_Prompt_FightElite == false)
        {
            return false;
        }

        return true;
    }
    private bool Check_Hallroad_Equip(CSDatabase.InventoryType type)
    {
        return false;
    }
    private bool Check_Training()
    {
        return false;
    }
    /// <summary>
    /// True only outside a tutorial, after the GameFightWin tutorial is finished, with PVP not
    /// locked and no PVP role stored.
    /// </summary>
    private bool Check_PVP()
    {
        if (CSTutorialManager.Instance.IsInTutorial())
        {
            return false;
        }

        if (CSTutorialManager.Instance.CheckIsFinish(Tutorial.GameTutorialKind.GameFightWin))
        {
            if (CSDatabase.instance.GetLockResult(CSDatabase.LockType.PVP, false) == false)
            {
                if (string.IsNullOrEmpty(CSDataCenter.s_instance.m_PVP_Role))
                {
                    return true;
                }
            }
        }

        return false;
    }
}
