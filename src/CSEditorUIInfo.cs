/*
 * Fills and updates the editor's popup lists and labels for actions, costume parts and body
 * options. Awake publishes the instance through s_instance. init must run after the manager, data,
 * character and camera singletons exist, because it caches them, empties every popup list, refills
 * each from the data singleton's collections and sorts it. It then sets each displayed value
 * through SetPopupListValue from the NPC info. SetPopupListValue builds the shown text from BBCode
 * prefixes and, for equipment, from GetValueOfData_Equip. OnChangeMode switches the active menu
 * panel and camera mode, and ClickActionType toggles the body action set and refills its list.
 */
using UnityEngine;

public class CSEditorUIInfo : MonoBehaviour {
    #region 單例(Singleton)
    /// <summary>
    /// Set in Awake to the instance that last awoke; other code reaches this component through it.
    /// </summary>
    public static CSEditorUIInfo s_instance;
    /// <summary>
    /// These references are cached by init from the other singletons and stay null until init runs,
    /// so the methods that use them need init first.
    /// </summary>
    private CSEditorManager m_CSEditorManager;
    private CSEditorData m_CSEditorData;
    private CSEditorCharacter m_CSEditorCharacter;
    private CSEditorCamera m_CSEditorCamera;
    #endregion

    #region 控制項
    /// <summary>
    /// OnChangeMode activates only the entry whose index equals the chosen mode and deactivates the
    /// rest.
    /// </summary>
    public GameObject[] m_ModeObject; // 主選單的對象(0為服裝,1為動作,2為表情,3為身體)
    public UILabel m_ActionType; // 動作類型

    // 動作       
    public CSEditorPopupList m_PopupListActionFace;
    public CSEditorPopupList m_PopupListEmoticons;
    public CSEditorPopupList m_PopupListActionBody;
    // 服裝  
    public CSEditorPopupList m_PopupListHair;
    public CSEditorPopupList m_PopupListBikini;
    public CSEditorPopupList m_PopupListGlove;
    public CSEditorPopupList m_PopupListWaist;
    public CSEditorPopupList m_PopupListShoes;
    public CSEditorPopupList m_PopupListDecoration;
    public CSEditorPopupList m_PopupListHeadgear;
    // 身體
    public CSEditorPopupList m_PopupListFace;
    public CSEditorPopupList m_PopupListBreast;
    public CSEditorPopupList m_PopupListSkin;
    // 繪圖Container
    public CSEditorContainer m_Container;
    public GameObject m_ContainerRange;
    #endregion
    #region 繼承
    void Awake() {
        s_instance = this;
    }
    #endregion
    #region 方法
    /// <summary>
    /// 初始化
    /// </summary>
    public void init() {
        // init reads the other singletons, so it must run after their Awake has assigned them;
        // otherwise these fields stay null.
        m_CSEditorManager = CSEditorManager.s_instance;
        m_CSEditorData = CSEditorData.s_instance;
        m_CSEditorCharacter = CSEditorCharacter.s_instance;
        m_CSEditorCamera = CSEditorCamera.s_instance;
        // Every list is emptied before it is refilled, so calling init again does not duplicate
        // entries; the emoticon list alone is optional and guarded against null.
        m_PopupListActionFace.m_items.Clear();
        if (m_PopupListEmoticons != null)
            m_PopupListEmoticons.m_items.Clear();
        m_PopupListActionBody.m_items.Clear();

        m_PopupListHair.m_items.Clear();
        m_PopupListBikini.m_items.Clear();
        m_PopupListGlove.m_items.Clear();
        m_PopupListWaist.m_items.Clear();
        m_PopupListShoes.m_items.Clear();
        m_PopupListDecoration.m_items.Clear();
        m_PopupListHeadgear.m_items.Clear();

        m_PopupListFace.m_items.Clear();
        m_PopupListBreast.m_items.Clear();
        m_PopupListSkin.m_items.Clear();
        // m_PopupListActionFace
        if (CSEditorManager.s_instance.m_Editor_Version == Editor_Version.V1) {
            foreach (CSEditorData_Action Action in m_CSEditorData.ListActionFace) {
                m_PopupListActionFace.m_items.Add(Action.m_Id);
            }
            m_PopupListActionFace.SortItemList();
        }
        else {
            foreach (CSEditorData_Action Action in m_CSEditorData.ListActionFace_New) {
                m_PopupListActionFace.m_items.Add(Action.m_Id);
            }
            m_PopupListActionFace.SortItemList();
            foreach (CSEditorData_Action Emoticon in m_CSEditorData.ListEmoticons) {
                // An unassigned emoticon list is skipped; the later lists are still filled.
                if (m_PopupListEmoticons == null) break;
                m_PopupListEmoticons.m_items.Add(Emoticon.m_Id);
            }
            if (m_PopupListEmoticons != null)
                m_PopupListEmoticons.SortItemList();
        }
        // m_PopupListActionBody
        if (m_CSEditorCharacter.m_ActionType == Editor_ActionType.Old) {
            foreach (CSEditorData_Action Action in m_CSEditorData.ListActionBody) {
                m_PopupListActionBody.m_items.Add(Action.m_Id);
            }
            m_PopupListActionBody.SortItemList();
        }
        else {
            foreach (CSEditorData_Action Action in m_CSEditorData.ListActionBody_New) {
                m_PopupListActionBody.m_items.Add(Action.m_Id);
            }
            m_PopupListActionBody.SortItemList();
        }
        // m_PopupListHair
        foreach (var Hair in m_CSEditorData.m_equipHair) {
            m_PopupListHair.m_items.Add(Hair.Key);
        }
        m_PopupListHair.SortItemList();
        // m_PopupListBikini
        foreach (var Bikini in m_CSEditorData.m_equipBiki) {
            m_PopupListBikini.m_items.Add(Bikini.Key);
        }
        m_PopupListBikini.SortItemList();
        // m_PopupListGlove
        foreach (var Glove in m_CSEditorData.m_equipGlov) {
            m_PopupListGlove.m_items.Add(Glove.Key);
        }
        m_PopupListGlove.SortItemList();
        // m_PopupListWaist
        foreach (var Waist in m_CSEditorData.m_equipWais) {
            m_PopupListWaist.m_items.Add(Waist.Key);
        }
        m_PopupListWaist.SortItemList();
        // m_PopupListShoes
        foreach (var Shoes in m_CSEditorData.m_equipShoe) {
            m_PopupListShoes.m_items.Add(Shoes.Key);
        }
        m_PopupListShoes.SortItemList();
        // m_PopupListDecoration
        foreach (var Dreation in m_CSEditorData.m_equipDeco) {
            m_PopupListDecoration.m_items.Add(Dreation.Key);
        }
        m_PopupListDecoration.SortItemList();
        // m_PopupListFace
        foreach (var Face in m_CSEditorData.m_bodyFace) {
            m_PopupListFace.m_items.Add(Face.Key);
        }
        m_PopupListFace.SortItemList();
        // m_PopupListSkin
        foreach (var Color in m_CSEditorData.m_bodyColor) {
            m_PopupListSkin.m_items.Add(Color.Key);
        }
        m_PopupListSkin.SortItemList();
        // m_PopupListBreast
        foreach (var Size in m_CSEditorData.m_bodySize) {
            m_PopupListBreast.m_items.Add(Size.Key);
        }
        m_PopupListBreast.SortItemList();
        // m_PopupListHeadgear
        foreach (var Headgear in m_CSEditorData.m_equipHead) {
            m_PopupListHeadgear.m_items.Add(Headgear.Key);
        }
        m_PopupListHeadgear.SortItemList();

        // With the items in place, the displayed values are set: face and body actions start with
        // an empty id, and the rest use the NPC info's current selections.
        SetPopupListValue(EDITOR_PART.ACTION_FACE, string.Empty);
        SetPopupListValue(EDITOR_PART.EMOTICONS, m_CSEditorData.m_NpcInfo.m_EmoticonsClip);
        SetPopupListValue(EDITOR_PART.ACTION_BODY, string.Empty);

        SetPopupListValue(EDITOR_PART.HAIR, m_CSEditorData.m_NpcInfo.m_EquipHair);
        SetPopupListValue(EDITOR_PART.BIKINI, m_CSEditorData.m_NpcInfo.m_EquipBikini);
        SetPopupListValue(EDITOR_PART.GLOVE, m_CSEditorData.m_NpcInfo.m_EquipGlove);
        SetPopupListValue(EDITOR_PART.SHOES, m_CSEditorData.m_NpcInfo.m_EquipShose);
        SetPopupListValue(EDITOR_PART.WAIST, m_CSEditorData.m_NpcInfo.m_EquipWaist);
        SetPopupListValue(EDITOR_PART.DECORATION, m_CSEditorData.m_NpcInfo.m_EquipDecoraction);
        SetPopupListValue(EDITOR_PART.HEADGEAR, m_CSEditorData.m_NpcInfo.m_EquipHeadgear);

        SetPopupListValue(EDITOR_PART.FACE, m_CSEditorData.m_NpcInfo.m_BodyFace);
        SetPopupListValue(EDITOR_PART.SKIN, m_CSEditorData.m_NpcInfo.m_BodySkin);
        SetPopupListValue(EDITOR_PART.BREAST, m_CSEditorData.m_NpcInfo.m_BodyBreast);

        // The label shows the enum name of the current action type.
        m_ActionType.text = m_CSEditorCharacter.m_ActionType.ToString();
    }
    /// <summary>
    /// 改變主選單
    /// </summary>
    /// <param name="Mode"></param>
    public void OnChangeMode(int Mode) {
        // Mode is cast straight to Editor_Mode, stored on the manager, passed to the camera and
        // saved under the Mode player preference. A Mode outside the array's range leaves every
        // panel inactive. Example: Mode 2 activates m_ModeObject[2] only.
        m_CSEditorManager.m_Editor_Mode = (Editor_Mode)Mode;
        for (int i = 0; i < m_ModeObject.Length; i++) {
            m_ModeObject[i].SetActive(i == Mode);
        }
        m_CSEditorCamera.OnChangeMode(Mode);

        PlayerPrefs.SetInt("Mode", Mode);
    }
    /// <summary>
    /// 選擇臉部動作
    /// </summary>
    public void OnChangeActionFace() {
        if (m_CSEditorCharacter == null)
            return;
    }
    /// <summary>
    /// 選擇身體動作
    /// </summary>
    public void OnChangeActionBody() {
        if (m_CSEditorCharacter == null)
            return;
    }
    /// <summary>
    /// 設定popup list
    /// </summary>
    public void SetPopupListValue(EDITOR_PART type, string id) {
        // The equipment lookup runs for every part, but only the equipment cases use its result;
        // face, skin and breast do their own lookups, and the action cases show the raw id.
        CSEditorData_Equip equip = m_CSEditorData.OnGetEquip(type, id);
        switch (type) {
            // Equipment cases build their text through GetValueOfData_Equip with a part label and
            // set the popup's State to 0; the headgear case sets only the text.
            case EDITOR_PART.BIKINI:
                m_PopupListBikini.m_value = GetValueOfData_Equip(equip, "衣服");
                m_PopupListBikini.State = 0;
                break;
            case EDITOR_PART.DECORATION:
                m_PopupListDecoration.m_value = GetValueOfData_Equip(equip, "裝飾");
                m_PopupListDecoration.State = 0;
                break;
            case EDITOR_PART.GLOVE:
                m_PopupListGlove.m_value = GetValueOfData_Equip(equip, "手套");
                m_PopupListGlove.State = 0;
                break;
            case EDITOR_PART.HAIR:
                m_PopupListHair.m_value = GetValueOfData_Equip(equip, "頭髮");
                m_PopupListHair.State = 0;
                break;
            case EDITOR_PART.WAIST:
                m_PopupListWaist.m_value = GetValueOfData_Equip(equip, "腰帶");
                m_PopupListWaist.State = 0;
                break;
            case EDITOR_PART.SHOES:
                m_PopupListShoes.m_value = GetValueOfData_Equip(equip, "鞋子");
                m_PopupListShoes.State = 0;
                break;
            case EDITOR_PART.HEADGEAR:
                m_PopupListHeadgear.m_value = GetValueOfData_Equip(equip, "頭套");
                break;
            case EDITOR_PART.FACE:
                CSEditorData_Face face = m_CSEditorData.OnGetFace(id);
                // The text is a BBCode prefix and the part label, then another prefix and the
                // record's id, then a third prefix and its name, with no separator between them.
                m_PopupListFace.m_value = CSColor.GetBBCode(0, 0, 0) + "臉型" + CSColor.GetBBCode(Color.white) + face.m_Id + CSColor.GetBBCode(0, 0, 255) + face.m_Name;
                break;
            case EDITOR_PART.SKIN:
                CSEditorData_Color color = m_CSEditorData.OnGetColor(id);
                m_PopupListSkin.m_value = CSColor.GetBBCode(0, 0, 0) + "皮膚" + CSColor.GetBBCode(Color.white) + color.m_Id + CSColor.GetBBCode(0, 0, 255) + color.m_Name;
                break;
            case EDITOR_PART.BREAST:
                CSEditorData_Size size = m_CSEditorData.OnGetSize(id);
                m_PopupListBreast.m_value = CSColor.GetBBCode(0, 0, 0) + "胸圍" + CSColor.GetBBCode(Color.white) + size.m_Id + CSColor.GetBBCode(0, 0, 255) + size.m_Name;
                break;
            case EDITOR_PART.ACTION_FACE:
                m_PopupListActionFace.m_value = CSColor.GetBBCode(0, 0, 0) + "臉部動作" + CSColor.GetBBCode(Color.white) + id;
                break;
            case EDITOR_PART.EMOTICONS:
                if (m_PopupListEmoticons != null)
                    m_PopupListEmoticons.m_value = CSColor.GetBBCode(0, 0, 0) + "表情符號" + CSColor.GetBBCode(Color.white) + id;
                break;
            case EDITOR_PART.ACTION_BODY:
                m_PopupListActionBody.m_value = CSColor.GetBBCode(0, 0, 0) + "姿體動作" + CSColor.GetBBCode(Color.white) + id;
                break;
        }
    }
    /// <summary>
    /// Returns the label alone when equip is null. Otherwise it appends the id, and adds the
    /// translated name after a tab only when m_Language has the equipment's name as a key. Example:
    /// an equip whose name is not in m_Language yields the label plus the id, with no tab.
    /// </summary>
    private string GetValueOfData_Equip(CSEditorData_Equip equip, string value) {
        string ReturnValue = CSColor.GetBBCode(0, 0, 0) + value;
        if (equip != null) {
            ReturnValue += CSColor.GetBBCode(Color.white) + equip.m_Id;
            if (m_CSEditorData.m_Language.ContainsKey(equip.m_Name)) {
                ReturnValue += "\t" + CSColor.GetBBCode(0, 0, 255) + m_CSEditorData.m_Language[equip.m_Name];
            }
        }
        return ReturnValue;
    }
    public void ClickActionType() {
        // Steps the action type to the next ordinal and wraps at 2, so it alternates between
        // ordinals 0 and 1: from 0 it goes to 1, and from 1 it reaches 2 and resets to 0.
        int Type = (int)m_CSEditorCharacter.m_ActionType + 1;
        if (Type >= 2) {
            Type = 0;
        }
        m_CSEditorCharacter.m_ActionType = (Editor_ActionType)Type;
        // The character is told of the new type before the label and the list are refreshed.
        m_CSEditorCharacter.OnChangeAction_Type(Type);
        m_ActionType.text = m_CSEditorCharacter.m_ActionType.ToString();
        // The body action list is emptied and rebuilt from the source that matches the new type,
        // New or Old.
        m_PopupListActionBody.m_items.Clear();
        if (m_CSEditorCharacter.m_ActionType == Editor_ActionType.New) {
            foreach (CSEditorData_Action Action in m_CSEditorData.ListActionBody_New) {
                m_PopupListActionBody.m_items.Add(Action.m_Id);
            }
        }
        else if (m_CSEditorCharacter.m_ActionType == Editor_ActionType.Old) {
            foreach (CSEditorData_Action Action in m_CSEditorData.ListActionBody) {
                m_PopupListActionBody.m_items.Add(Action.m_Id);
            }
        }
    }
    #endregion
}
