/*
 * Shows a live debug readout of the fight, with a player column and an enemy column of labels for
 * state, stats, equipment and skills, split across four switchable tabs. Awake publishes the
 * instance through a static field. Start opens the equipment tab and then hides the whole panel.
 * While the panel is active, Update calls SetInfo every frame, first for the player and then for
 * the enemy. SetInfo reads the role state managers, the shared data centre, the game manager's NPC
 * info, the item database and the character manager. The Click methods switch which tab is
 * visible.
 */
using UnityEngine;

public class CSFavorite_FightInfo : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so it holds whichever instance woke last and stays null until one has.
    /// </summary>
    public static CSFavorite_FightInfo s_instance = null;

    #region 部件
    /// <summary>
    /// Root of the readout. Its active flag gates the per-frame refresh in Update, so hiding it
    /// stops all label updates.
    /// </summary>
    public GameObject m_Plane;
    [SerializeField]
    GameObject m_Select;
    [SerializeField]
    GameObject m_BtnEquip;
    [SerializeField]
    GameObject m_BtnSkill;
    [SerializeField]
    GameObject m_BtnState;
    [SerializeField]
    GameObject m_BtnValue;

    /// <summary>
    /// Four content panels, one per tab. Exactly one is left active by each Click method.
    /// </summary>
    [SerializeField]
    GameObject m_Equip;
    [SerializeField]
    GameObject m_Skill;
    [SerializeField]
    GameObject m_State;
    [SerializeField]
    GameObject m_Value;

    /// <summary>
    /// One role's set of labels, assigned in the Inspector. Every label that SetInfo touches must
    /// be assigned, or it throws when it writes that label's text.
    /// </summary>
    [System.Serializable]
    public class CSInfo
    {
        public UILabel m_state;
        public UILabel m_durable;
        public UILabel m_blood;
        public UILabel m_rage;
        public UILabel m_dizzy;

        public UILabel m_defJ;
        public UILabel m_defH;
        public UILabel m_defU;
        public UILabel m_speedJ;
        public UILabel m_speedH;
        public UILabel m_speedU;
        public UILabel m_atkJ;
        public UILabel m_atkH;
        public UILabel m_atkU;
        public UILabel m_indexATK;
        public UILabel m_indexDodge;
        public UILabel m_indexBlock;
        public UILabel m_indexSkill;

        /// <summary>
        /// Two skill slots, each with a level label and a value label per skill effect. They match
        /// m_SkillData indices 0 and 1.
        /// </summary>
        public UILabel m_skill1_id;
        public UILabel m_skill1_lvDamage;
        public UILabel m_skill1_lvRage;
        public UILabel m_skill1_lvBlood;
        public UILabel m_skill1_lvTime;
        public UILabel m_skill1_lvSucc;

        public UILabel m_skill1_valueDamage;
        public UILabel m_skill1_valueRage;
        public UILabel m_skill1_valueBlood;
        public UILabel m_skill1_valueTime;
        public UILabel m_skill1_valueSucc;

        public UILabel m_skill2_id;
        public UILabel m_skill2_lvDamage;
        public UILabel m_skill2_lvRage;
        public UILabel m_skill2_lvBlood;
        public UILabel m_skill2_lvTime;
        public UILabel m_skill2_lvSucc;

        public UILabel m_skill2_valueDamage;
        public UILabel m_skill2_valueRage;
        public UILabel m_skill2_valueBlood;
        public UILabel m_skill2_valueTime;
        public UILabel m_skill2_valueSucc;

        /// <summary>
        /// Equipment item ids, one label per slot.
        /// </summary>
        public UILabel m_equipId_Hair;
        public UILabel m_equipId_Bikini;
        public UILabel m_equipId_Glove;
        public UILabel m_equipId_Shoes;
        public UILabel m_equipId_Waist;
        public UILabel m_equipId_Deco;

        /// <summary>
        /// Model names looked up from the item database for the ids above.
        /// </summary>
        public UILabel m_equipModel_Hair;
        public UILabel m_equipModel_Bikini;
        public UILabel m_equipModel_Glove;
        public UILabel m_equipModel_Shoes;
        public UILabel m_equipModel_Waist;
        public UILabel m_equipModel_Deco;
    }
    /// <summary>
    /// Index 0 is filled from the player state manager and index 1 from the enemy's, so the array
    /// needs at least two entries.
    /// </summary>
    [SerializeField]
    CSInfo[] m_Role;
    #endregion

    #region functionn
    /// <summary>
    /// Publishing the instance in Awake makes it available to other scripts before any Start runs.
    /// </summary>
    void Awake()
    {
        s_instance = this;
    }

    /// <summary>
    /// The equipment tab is selected before the panel is hidden, so the first time the panel is
    /// shown it opens on equipment.
    /// </summary>
    void Start()
    {
        ClickEquip();
        m_Plane.SetActive(false);
    }

    /// <summary>
    /// The refresh runs every frame only while the panel is visible. Nothing is cached between
    /// frames.
    /// </summary>
    void Update()
    {
        if (m_Plane.activeSelf)
        {
            // The player goes first. Its call also writes the NPC's equipment into m_Role[1], and
            // the enemy call that follows does not touch those labels unless its role type is
            // PLAYER.
            SetInfo(m_Role[0], CSPlayerStateManager.s_instance);
            SetInfo(m_Role[1], CSEnemyStateManager.s_instance);
        }
    }

    /// <summary>
    /// Maps each fight state to a display label. A value with no case falls through and returns an
    /// empty string, so the state label shows blank.
    /// </summary>
    string TransformState(ROLE_STATE _state)
    {
        string ret = string.Empty;
        switch (_state)
        {
            case ROLE_STATE.BLOCK:
                ret = "防禦";
                break;
            case ROLE_STATE.DIZZY:
                ret = "暈眩";
                break;
            case ROLE_STATE.DODGE:
                ret = "閃躲";
                break;
            case ROLE_STATE.ENTER_SCENE:
                ret = "進場";
                break;
            case ROLE_STATE.HIT:
                ret = "受傷";
                break;
            case ROLE_STATE.HOOK:
                ret = "鉤拳";
                break;
            case ROLE_STATE.IDLE:
                ret = "待機";
                break;
            case ROLE_STATE.INTERMISSION:
                ret = "休息";
                break;
            case ROLE_STATE.JAB:
                ret = "刺拳";
                break;
            case ROLE_STATE.KOLOSE:
                ret = "被擊倒";
                break;
            case ROLE_STATE.KOWIN:
                ret = "擊倒對手";
                break;
            case ROLE_STATE.LOSE:
                ret = "失敗";
                break;
            case ROLE_STATE.NONE:
                ret = "無";
                break;
            case ROLE_STATE.SKILL:
                ret = "技能";
                break;
            case ROLE_STATE.UPPER:
                ret = "上鉤拳";
                break;
            case ROLE_STATE.WIN:
                ret = "勝利";
                break;
        }
        return ret;
    }

    /// <summary>
    /// Tab switch: moves the highlight, shows the equipment panel and hides the other three. The
    /// other Click methods follow the same pattern for their own tab.
    /// </summary>
    void ClickEquip()
    {
        m_Select.transform.position = m_BtnEquip.transform.position;
        m_Equip.SetActive(true);
        m_Skill.SetActive(false);
        m_State.SetActive(false);
        m_Value.SetActive(false);
    }

    void ClickSkill()
    {
        m_Select.transform.position = m_BtnSkill.transform.position;
        m_Equip.SetActive(false);
        m_Skill.SetActive(true);
        m_State.SetActive(false);
        m_Value.SetActive(false);
    }

    void ClickState()
    {
        m_Select.transform.position = m_BtnState.transform.position;
        m_Equip.SetActive(false);
        m_Skill.SetActive(false);
        m_State.SetActive(true);
        m_Value.SetActive(false);
    }

    void ClickValue()
    {
        m_Select.transform.position = m_BtnValue.transform.position;
        m_Equip.SetActive(false);
        m_Skill.SetActive(false);
        m_State.SetActive(false);
        m_Value.SetActive(true);
    }

    /// <summary>
    /// Fills one role's labels from its state manager, writing every field on each call. Equipment
    /// and skill labels are only written when their source data exists, so otherwise they keep
    /// whatever text they last had.
    /// </summary>
    void SetInfo(CSInfo info, CSRoleStateManager roleManager)
    { 
        // State
        info.m_state.text = TransformState(roleManager.m_RoleState);

        // Index
        info.m_durable.text = roleManager.m_RoleData.Durable + "/" + roleManager.m_RoleData.m_DurableLimit;
        // Current and limit values are joined with a slash. For example, Blood 80 with
        // m_BloodLimit 120 shows "80/120".
        info.m_blood.text = roleManager.m_RoleData.Blood + "/" + roleManager.m_RoleData.m_BloodLimit;
        // Rage is shown against a fixed 100 rather than a stored limit. For example, Rage 35 shows
        // "35/100".
        info.m_rage.text = roleManager.m_RoleData.Rage + "/" + 100;
        info.m_dizzy.text = roleManager.m_RoleData.Dizzy + "/" + roleManager.m_RoleData.m_DizzyLimit;
        // Appending an empty string converts each stat to its default text form.
        info.m_defJ.text = roleManager.m_RoleData.Defense_Jab+"";
        info.m_defH.text = roleManager.m_RoleData.Defense_Hook + "";
        info.m_defU.text = roleManager.m_RoleData.Defense_Uppercut + "";
        info.m_speedJ.text = roleManager.m_RoleData.m_Speed_Jab + "";
        info.m_speedH.text = roleManager.m_RoleData.m_Speed_Hook + "";
        info.m_speedU.text = roleManager.m_RoleData.m_Speed_Uppercut + "";
        info.m_atkJ.text = roleManager.m_RoleData.m_ATK_Jab + "";
        info.m_atkH.text = roleManager.m_RoleData.m_ATK_Hook + "";
        info.m_atkU.text = roleManager.m_RoleData.m_ATK_Uppercut + "";

        // Counts are shown as successes over attempts. For example, 3 successful attacks out of 10
        // gives "3/10". Block and skill are single counts with no total.
        info.m_indexATK.text = roleManager.m_RoleData.IndexAttackTotalSuccess + "/" + roleManager.m_RoleData.IndexAttackTotal;
        info.m_indexDodge.text = roleManager.m_RoleData.IndexDodgeSuccess + "/" + roleManager.m_RoleData.IndexDodge;
        info.m_indexBlock.text = roleManager.m_RoleData.IndexDefenseSuccess + "";
        info.m_indexSkill.text = roleManager.m_RoleData.IndexSkill + "";

        // Equip
        if (CSDataCenter.m_PKRoleInfo != null && roleManager.m_RoleType == ROLE_TYPE.PLAYER)
        {
            // Runs only for the player and only when m_PKRoleInfo is set. EquipIn is read by fixed
            // position, and positions 0 through 5 must exist.
            info.m_equipId_Hair.text = CSDataCenter.m_PKRoleInfo.EquipIn[0];
            info.m_equipId_Bikini.text = CSDataCenter.m_PKRoleInfo.EquipIn[1];
            info.m_equipId_Glove.text = CSDataCenter.m_PKRoleInfo.EquipIn[2];
            // Slot order in EquipIn is hair, bikini, glove, waist, shoes, deco, so index 3 feeds
            // the waist label and index 4 the shoes label.
            info.m_equipId_Waist.text = CSDataCenter.m_PKRoleInfo.EquipIn[3];
            info.m_equipId_Shoes.text = CSDataCenter.m_PKRoleInfo.EquipIn[4];
            info.m_equipId_Deco.text = CSDataCenter.m_PKRoleInfo.EquipIn[5];

            CSDatabase.InventoryInfo temp = new CSDatabase.InventoryInfo();
            // Each id is looked up in the item database. When the lookup returns null, that model
            // label is skipped and keeps its previous text.
            temp = CSDatabase.instance.GetInventoryInfoById(CSDataCenter.m_PKRoleInfo.EquipIn[0]);
            if (temp != null)
                info.m_equipModel_Hair.text = temp.m_model;
            temp = CSDatabase.instance.GetInventoryInfoById(CSDataCenter.m_PKRoleInfo.EquipIn[1]);
            if (temp != null)
                info.m_equipModel_Bikini.text = temp.m_model;
            temp = CSDatabase.instance.GetInventoryInfoById(CSDataCenter.m_PKRoleInfo.EquipIn[2]);
            if (temp != null)
                info.m_equipModel_Glove.text = temp.m_model;
            temp = CSDatabase.instance.GetInventoryInfoById(CSDataCenter.m_PKRoleInfo.EquipIn[3]);
            if (temp != null)
                info.m_equipModel_Waist.text = temp.m_model;
            temp = CSDatabase.instance.GetInventoryInfoById(CSDataCenter.m_PKRoleInfo.EquipIn[4]);
            if (temp != null)
                info.m_equipModel_Shoes.text = temp.m_model;
            temp = CSDatabase.instance.GetInventoryInfoById(CSDataCenter.m_PKRoleInfo.EquipIn[5]);
            if (temp != null)
                info.m_equipModel_Deco.text = temp.m_model;
        }

        // This block also runs only during the player's call. Instead of writing to info, it
        // writes the fighting NPC's equipment straight into the enemy column, m_Role[1], using the
        // same slot order and the same null-skip for models.
        if (CSGameManager.s_FightingNpcInfo != null && roleManager.m_RoleType == ROLE_TYPE.PLAYER)
        {
            // The six indices of m_equipIn must exist whenever s_FightingNpcInfo is set.
            m_Role[1].m_equipId_Hair.text = CSGameManager.s_FightingNpcInfo.m_equipIn[0];
            m_Role[1].m_equipId_Bikini.text = CSGameManager.s_FightingNpcInfo.m_equipIn[1];
            m_Role[1].m_equipId_Glove.text = CSGameManager.s_FightingNpcInfo.m_equipIn[2];
            m_Role[1].m_equipId_Waist.text = CSGameManager.s_FightingNpcInfo.m_equipIn[3];
            m_Role[1].m_equipId_Shoes.text = CSGameManager.s_FightingNpcInfo.m_equipIn[4];
            m_Role[1].m_equipId_Deco.text = CSGameManager.s_FightingNpcInfo.m_equipIn[5];

            CSDatabase.InventoryInfo temp = new CSDatabase.InventoryInfo();
            temp = CSDatabase.instance.GetInventoryInfoById(CSGameManager.s_FightingNpcInfo.m_equipIn[0]);
            if (temp != null)
                m_Role[1].m_equipModel_Hair.text = temp.m_model;
            temp = CSDatabase.instance.GetInventoryInfoById(CSGameManager.s_FightingNpcInfo.m_equipIn[1]);
            if (temp != null)
                m_Role[1].m_equipModel_Bikini.text = temp.m_model;
            temp = CSDatabase.instance.GetInventoryInfoById(CSGameManager.s_FightingNpcInfo.m_equipIn[2]);
            if (temp != null)
                m_Role[1].m_equipModel_Glove.text = temp.m_model;
            temp = CSDatabase.instance.GetInventoryInfoById(CSGameManager.s_FightingNpcInfo.m_equipIn[3]);
            if (temp != null)
                m_Role[1].m_equipModel_Waist.text = temp.m_model;
            temp = CSDatabase.instance.GetInventoryInfoById(CSGameManager.s_FightingNpcInfo.m_equipIn[4]);
            if (temp != null)
                m_Role[1].m_equipModel_Shoes.text = temp.m_model;
            temp = CSDatabase.instance.GetInventoryInfoById(CSGameManager.s_FightingNpcInfo.m_equipIn[5]);
            if (temp != null)
                m_Role[1].m_equipModel_Deco.text = temp.m_model;
        }

        // Skill
        int skillAddLv = CSCharManager.instance.m_CSCharControl[(int)roleManager.m_RoleType].m_RoleInfoAddition.SkillLv;
        // skillAddLv comes from the character control at the index equal to the role type's enum
        // value, so that value must be a valid index into m_CSCharControl. The slot is shown only
        // when its m_SkillInfo is set. m_SkillData must still hold at least two entries, because
        // both slots are read.
        if (roleManager.m_RoleData.m_SkillData[0].m_SkillInfo != null)
        {
            info.m_skill1_id.text = roleManager.m_RoleData.m_SkillData[0].m_SkillID;
            // Shown level is the stored effect level plus the bonus. For example, Lv 2 with
            // skillAddLv 1 shows "3". The value labels beside it show m_value with no bonus
            // applied.
            info.m_skill1_lvBlood.text = (roleManager.m_RoleData.m_SkillData[0].m_SkillEffectHpLess.Lv + skillAddLv) + "";
            info.m_skill1_valueBlood.text = roleManager.m_RoleData.m_SkillData[0].m_SkillEffectHpLess.m_value + "";
            info.m_skill1_lvDamage.text = (roleManager.m_RoleData.m_SkillData[0].m_SkillEffectDamage.Lv + skillAddLv) + "";
            info.m_skill1_valueDamage.text = roleManager.m_RoleData.m_SkillData[0].m_SkillEffectDamage.m_value + "";
            info.m_skill1_lvRage.text = (roleManager.m_RoleData.m_SkillData[0].m_SkillEffectCost.Lv + skillAddLv) + "";
            info.m_skill1_valueRage.text = roleManager.m_RoleData.m_SkillData[0].m_SkillEffectCost.m_value + "";
            info.m_skill1_lvSucc.text = (roleManager.m_RoleData.m_SkillData[0].m_SkillEffectSuccess.Lv + skillAddLv) + "";
            info.m_skill1_valueSucc.text = roleManager.m_RoleData.m_SkillData[0].m_SkillEffectSuccess.m_value + "";
            info.m_skill1_lvTime.text = (roleManager.m_RoleData.m_SkillData[0].m_SkillEffectCdTime.Lv + skillAddLv) + "";
            info.m_skill1_valueTime.text = roleManager.m_RoleData.m_SkillData[0].m_SkillEffectCdTime.m_value + "";
        }
        // Same as the first slot, for index 1. Both slots use the same skillAddLv, and a slot with
        // no skill keeps its old labels.
        if (roleManager.m_RoleData.m_SkillData[1].m_SkillInfo != null)
        {
            info.m_skill2_id.text = roleManager.m_RoleData.m_SkillData[1].m_SkillID;
            info.m_skill2_lvBlood.text = (roleManager.m_RoleData.m_SkillData[1].m_SkillEffectHpLess.Lv + skillAddLv) + "";
            info.m_skill2_valueBlood.text = roleManager.m_RoleData.m_SkillData[1].m_SkillEffectHpLess.m_value + "";
            info.m_skill2_lvDamage.text = (roleManager.m_RoleData.m_SkillData[1].m_SkillEffectDamage.Lv + skillAddLv) + "";
            info.m_skill2_valueDamage.text = roleManager.m_RoleData.m_SkillData[1].m_SkillEffectDamage.m_value + "";
            info.m_skill2_lvRage.text = (roleManager.m_RoleData.m_SkillData[1].m_SkillEffectCost.Lv + skillAddLv) + "";
            info.m_skill2_valueRage.text = roleManager.m_RoleData.m_SkillData[1].m_SkillEffectCost.m_value + "";
            info.m_skill2_lvSucc.text = (roleManager.m_RoleData.m_SkillData[1].m_SkillEffectSuccess.Lv + skillAddLv) + "";
            info.m_skill2_valueSucc.text = roleManager.m_RoleData.m_SkillData[1].m_SkillEffectSuccess.m_value + "";
            info.m_skill2_lvTime.text = (roleManager.m_RoleData.m_SkillData[1].m_SkillEffectCdTime.Lv + skillAddLv) + "";
            info.m_skill2_valueTime.text = roleManager.m_RoleData.m_SkillData[1].m_SkillEffectCdTime.m_value + "";
        }
    }
    #endregion
}
