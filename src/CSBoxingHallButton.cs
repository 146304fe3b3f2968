/*
 * Drives one boxing-hall menu button. OnEnable tints it black and shows the lock icon when its
 * feature is locked, and tints it white otherwise. The click handlers open the matching panel or
 * menu only while the feature is unlocked. Every lock query goes through
 * CSDatabase.instance.GetLockResult, where true means locked. OnPanelSwitch checks the single
 * m_LockType, while OnMainTrainClick and OnSupplyClick check groups of lock entries and can report
 * the lowest gym level that unlocks them.
 */
using UnityEngine;

///每個按鈕都需掛上這個script
public class CSBoxingHallButton : MonoBehaviour {
	/// <summary>
	/// Selects which panel OnPanelSwitch opens. TRAIN_POINT_TRAIN_SKILL and ALL_SUPPLY also change
	/// how OnEnable works out the lock state.
	/// </summary>
	public enum BOXINGHALLBUTTONTYPE
    {
        EQUIP_GLOVES,
        EQUIP_CLOTHES,
        EQUIP_SHOES,
        TRAIN_BASE_POINT,
        EQUIP_SKILL,
        TRAIN_SKILL,
        SUPPLY_TRAINER,
        SUPPLY_PHYSICIAN,
        SUPPLY_CHEERTEAM,
        SUPPLY_CAMPSTOOL,
        SUPPLY_GUARD,
        CHANGE_ROLE,
        EQUIP_GLOVES_IN_EQUIP,
        EQUIP_CLOTHES_IN_EQUIP,
        EQUIP_SHOES_IN_EQUIP,
        TRAIN_POINT_TRAIN_SKILL,
        ALL_SUPPLY,
        STOREHOUSE,
        ACCESSORY_FRAGMENT,
        ACCESSORY,
    }
    public BOXINGHALLBUTTONTYPE m_BoxingHallButtonType = BOXINGHALLBUTTONTYPE.EQUIP_GLOVES;
    /// <summary>
    /// Lock checked by OnEnable for ordinary types and by OnPanelSwitch on every click, whatever
    /// button type is passed in.
    /// </summary>
    public CSDatabase.LockType m_LockType;
    /// <summary>
    /// Optional; when null, only the colours show the lock state.
    /// </summary>
    public UISprite m_LockIcon;
    /// <summary>
    /// When false, OnMainTrainClick and OnSupplyClick still block clicks on locked features but
    /// show no level message.
    /// </summary>
    public bool m_ShowInfo = true;

    void OnEnable() {
        // True means the feature is locked; false is passed so no message appears while the look
        // is only being refreshed.
        bool Result = CSDatabase.instance.GetLockResult(m_LockType, false);
        // The combined training button counts as locked only when both training features are
        // locked; if either one is open, Result becomes false and the button looks usable.
        if (m_BoxingHallButtonType == BOXINGHALLBUTTONTYPE.TRAIN_POINT_TRAIN_SKILL) {
            Result = true;
            if (!CSDatabase.instance.GetLockResult(CSDatabase.LockType.TrainBaseAttribute, false)) Result = false;
            else if (!CSDatabase.instance.GetLockResult(CSDatabase.LockType.TrainSkill, false)) Result = false;
        }
        else if (m_BoxingHallButtonType == BOXINGHALLBUTTONTYPE.ALL_SUPPLY)
        {
            // Same rule for the supply group: one open supply out of five is enough to show the
            // button as unlocked, and the else-if chain stops at the first open one.
            Result = true; 
            if (!CSDatabase.instance.GetLockResult(CSDatabase.LockType.Supply_Trainer, false)) Result = false;
            else if (!CSDatabase.instance.GetLockResult(CSDatabase.LockType.Supply_Physician, false)) Result = false;
            else if (!CSDatabase.instance.GetLockResult(CSDatabase.LockType.Supply_CheerTeam, false)) Result = false;
            else if (!CSDatabase.instance.GetLockResult(CSDatabase.LockType.Supply_Campstool, false)) Result = false;
            else if (!CSDatabase.instance.GetLockResult(CSDatabase.LockType.Supply_Guard, false)) Result = false;
        }

        // Takes the first UIButton and UISprite found on this object or its children; the state
        // colours are applied to those two only.
        UIButton _Button = gameObject.GetComponentInChildren<UIButton>();
        UISprite _Sprite = gameObject.GetComponentInChildren<UISprite>();
        // Locked look: every button state colour and the sprite go black, so hovering or pressing
        // shows no change, and the lock icon appears.
        if (Result) {
            _Button.defaultColor = Color.black;
            _Button.hover = Color.black;
            _Button.pressed = Color.black;
            _Button.disabledColor = Color.black;
            _Sprite.color = Color.black;
            if (m_LockIcon != null)
            {
                m_LockIcon.gameObject.SetActive(true);
            }
        }
        else {
            // Unlocked look: a white tint for all states, with the lock icon hidden.
            _Button.defaultColor = Color.white;
            _Button.hover = Color.white;
            _Button.pressed = Color.white;
            _Button.disabledColor = Color.white;
            _Sprite.color = Color.white;
            if (m_LockIcon != null)
            {
                m_LockIcon.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Opens the panel for buttontype unless m_LockType is locked; showinfo is passed on to
    /// GetLockResult, so callers can turn off its lock message.
    /// </summary>
    public void OnPanelSwitch(BOXINGHALLBUTTONTYPE buttontype, bool showinfo = true) {
        bool Result = CSDatabase.instance.GetLockResult(m_LockType, showinfo);
        if (Result)
        {
            return;
        }

        // The tutorial manager is told of the click only when the lock check lets it through.
        CSTutorialManager.Instance.Click(float.MaxValue);

        switch (buttontype)
        {
            // The first three cases open the equipment panel on a category, while the _IN_EQUIP
            // cases switch category on the CSUICategory instance that is already open.
            case BOXINGHALLBUTTONTYPE.EQUIP_GLOVES:
                CSUIEquipmentPanel.OpenPanel(CSUICategory.CategoryType.Gloves);
                break;
            case BOXINGHALLBUTTONTYPE.EQUIP_CLOTHES:
                CSUIEquipmentPanel.OpenPanel(CSUICategory.CategoryType.Bikini);
                break;
            case BOXINGHALLBUTTONTYPE.EQUIP_SHOES:
                CSUIEquipmentPanel.OpenPanel(CSUICategory.CategoryType.Shoes);
                break;
            case BOXINGHALLBUTTONTYPE.EQUIP_GLOVES_IN_EQUIP:
                CSUICategory.instance.OnGloveClick();
                break;
            case BOXINGHALLBUTTONTYPE.EQUIP_CLOTHES_IN_EQUIP:
                CSUICategory.instance.OnBikiniClick();
                break;
            case BOXINGHALLBUTTONTYPE.EQUIP_SHOES_IN_EQUIP:
                CSUICategory.instance.OnShoesClick();
                break;
            // The remaining cases call handlers on menus reached through their static instance
            // fields.
            case BOXINGHALLBUTTONTYPE.TRAIN_BASE_POINT:
                CSUITrainingMenu.instance.OnAbilityClick();
                break;
            case BOXINGHALLBUTTONTYPE.TRAIN_SKILL:
                CSUITrainingMenu.instance.OnSkillClick();
                break;
            case BOXINGHALLBUTTONTYPE.SUPPLY_TRAINER:
                CSUILogisticsMenu.instance.OnTrainerClick();
                break;
            case BOXINGHALLBUTTONTYPE.SUPPLY_PHYSICIAN:
                CSUILogisticsMenu.instance.OnProtectionStaffClick();
                break;
            case BOXINGHALLBUTTONTYPE.SUPPLY_CHEERTEAM:
                CSUILogisticsMenu.instance.OnCheerleadingClick();
                break;
            case BOXINGHALLBUTTONTYPE.SUPPLY_CAMPSTOOL:
                CSUILogisticsMenu.instance.OnFoldingStoolClick();
                break;
            case BOXINGHALLBUTTONTYPE.SUPPLY_GUARD:
                CSUILogisticsMenu.instance.OnMouthguardClick();
                break;
            case BOXINGHALLBUTTONTYPE.CHANGE_ROLE:
                CSUIBoxingHallMenu.instance.OnCharacterClick();
                break;
            case BOXINGHALLBUTTONTYPE.STOREHOUSE:
                CSUIBoxingHallMenu.instance.OnItemClick();
                break;
            case BOXINGHALLBUTTONTYPE.ACCESSORY_FRAGMENT:
                CSUIItemMenu.instance.OnAccessoryDebrisClick();
                break;
            case BOXINGHALLBUTTONTYPE.ACCESSORY:
                CSUIItemMenu.instance.OnAccessoryClick();
                break;
        }
    }

    /// <summary>
    /// Opens the training menu unless both training features are locked. In that case it can show
    /// the lower of their two unlock values instead.
    /// </summary>
    public void OnMainTrainClick()
    {
        bool Result = false;
        // Reads the raw table entries for their m_Value; the locked tests below still go through
        // GetLockResult.
        CSDatabase.CSTutorialAndLock _Train = CSDatabase.instance.m_TutorialAndLocData[CSDatabase.LockType.TrainBaseAttribute.ToString()];
        CSDatabase.CSTutorialAndLock _Skill = CSDatabase.instance.m_TutorialAndLocData[CSDatabase.LockType.TrainSkill.ToString()];
        // If either entry is null, the tests are skipped, Result stays false and the menu opens.
        if (_Train != null && _Skill != null) {
            if (!CSDatabase.instance.GetLockResult(CSDatabase.LockType.TrainBaseAttribute, false) ||
                !CSDatabase.instance.GetLockResult(CSDatabase.LockType.TrainSkill, false)) {
                Result = false;
            }
            else {
                if (m_ShowInfo)
                {
                    // The smaller m_Value is the level at which the first training feature opens;
                    // for example, 5 for base training and 8 for skills gives 5.
                    int Value = _Train.m_Value < _Skill.m_Value ? _Train.m_Value : _Skill.m_Value;

                    string pre = Localization.Get("Gym Lv Req:");
                    string post = Localization.Get("Unlock");
                    // The number sits between CSMessage.s_Color and the "[-]" closing tag, so only
                    // the level is coloured.
                    string desc = string.Format("{0} {1} {2}", pre, CSMessage.s_Color + Value + "[-]", post);

                    CSMessageDisplay.s_instance.OnMessageDisplay(desc, 3f);
                }

                Result = true;
            }
        }

        if (Result)
        {
            return;
        }
        // Unlike OnPanelSwitch, this reports the tutorial click after the menu opens.
        CSUIBoxingHallMenu.instance.OnTrainingClick();
        CSTutorialManager.Instance.Click(float.MaxValue);
    }
    /// <summary>
    /// Same gating as OnMainTrainClick, applied to the five supply features: clicks are blocked
    /// only when all five are locked, and the logistics menu opens otherwise.
    /// </summary>
    public void OnSupplyClick()
    {
        bool Result = false;
        CSDatabase.CSTutorialAndLock _Trainer = CSDatabase.instance.m_TutorialAndLocData[CSDatabase.LockType.Supply_Trainer.ToString()];
        CSDatabase.CSTutorialAndLock _Physician = CSDatabase.instance.m_TutorialAndLocData[CSDatabase.LockType.Supply_Physician.ToString()];
        CSDatabase.CSTutorialAndLock _CheerTeam = CSDatabase.instance.m_TutorialAndLocData[CSDatabase.LockType.Supply_CheerTeam.ToString()];
        CSDatabase.CSTutorialAndLock _Campstool = CSDatabase.instance.m_TutorialAndLocData[CSDatabase.LockType.Supply_Campstool.ToString()];
        CSDatabase.CSTutorialAndLock _Guard = CSDatabase.instance.m_TutorialAndLocData[CSDatabase.LockType.Supply_Guard.ToString()];

        // Only the trainer and physician entries are null-checked before the lock tests and the
        // minimum below.
        if (_Trainer != null && _Physician != null) {
            if (!CSDatabase.instance.GetLockResult(CSDatabase.LockType.Supply_Trainer, false) ||
                !CSDatabase.instance.GetLockResult(CSDatabase.LockType.Supply_Physician, false) ||
                !CSDatabase.instance.GetLockResult(CSDatabase.LockType.Supply_CheerTeam, false) ||
                !CSDatabase.instance.GetLockResult(CSDatabase.LockType.Supply_Campstool, false) ||
                !CSDatabase.instance.GetLockResult(CSDatabase.LockType.Supply_Guard, false)) {
                Result = false;
            }
            else {
                if (m_ShowInfo)
                {
                    // Running minimum of the five unlock values; for example, 6, 4, 9, 7 and 5
                    // leave 4, the first level at which any supply opens.
                    int Value = _Trainer.m_Value < _Physician.m_Value ? _Trainer.m_Value : _Physician.m_Value;
                    Value = Value < _CheerTeam.m_Value ? Value : _CheerTeam.m_Value;
                    Value = Value < _Campstool.m_Value ? Value : _Campstool.m_Value;
                    Value = Value < _Guard.m_Value ? Value : _Guard.m_Value;

                    string pre = Localization.Get("Gym Lv Req:");
                    string post = Localization.Get("Unlock");
                    string desc = string.Format("{0} {1} {2}", pre, CSMessage.s_Color + Value + "[-]", post);

                    CSMessageDisplay.s_instance.OnMessageDisplay(desc, 3f);
                }

                Result = true;
            }
        }

        if (Result)
        {
            return;
        }
        CSUIBoxingHallMenu.instance.OnLogisticsClick();
        CSTutorialManager.Instance.Click(float.MaxValue);
    }
}
