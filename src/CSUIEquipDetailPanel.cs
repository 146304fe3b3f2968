/*
 * Shows a detail popup for one inventory item and can equip every owned piece of that item's suit.
 * RefreshInfo rebuilds the layout: a level requirement and description, one row per per-level
 * growth value of at least 1, formula rows for each nonzero main property, percentage rows for
 * three secondary stats, then the suit's part icons, with each block pushed down by the height of
 * the block above it. Show and Hide run a fade and slide tween through BringPanel and DropPanel,
 * and the static instance lives from Awake until OnDestroy. EquipAllOwnSuit queues item ids.
 * WearWaitSuit and OnSetupEquipRespond then send one equip request at a time, and each waits for
 * the server's answer and a body rebuild before the next is sent.
 */
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;
using SmoothMoves;

/// <summary>
/// The popup has a single instance. instance is set in Awake and again in Show's load callback, and
/// cleared in OnDestroy, so isShow stays true for as long as the panel object exists, including
/// during its closing tween.
/// </summary>
public class CSUIEquipDetailPanel : MonoBehaviour
{
    /// <summary>
    /// 装备套装结果
    /// </summary>
    public enum WearSuitInfo
    {
        /// <summary>
        /// 成功装备
        /// </summary>
        SUCCESS,
        /// <summary>
        /// 部分装备因等级不足被禁止
        /// </summary>
        SOME_CANNOT_WEAR,
        /// <summary>
        /// 全部装备因等级不足被禁止
        /// </summary>
        ALL_CANNOT_WEAR,
        /// <summary>
        /// 只装备了已拥有的物品
        /// </summary>
        SUCCESS_WEAR_OWNED
    }

#pragma warning disable 0649

    [SerializeField]
    private UIPanel m_panel;

    [SerializeField]
    private UIScrollView m_scrollview;

    [SerializeField]
    private Transform m_contents;

    /// <summary>
    /// 等级需求
    /// </summary>
    [SerializeField]
    private UILabel m_equipedLimits;

    /// <summary>
    /// 简介
    /// </summary>
    [SerializeField]
    private UILabel m_introduction;

    /// <summary>
    /// suit描述
    /// </summary>
    [SerializeField]
    private UILabel m_suitDescription;

    /// <summary>
    /// Suit part icons in slot order. m_Suits and m_partIconParent are indexed in step with this
    /// array, so both need at least as many entries as it has.
    /// </summary>
    [SerializeField]
    private UISprite[] m_partIcons;

    [SerializeField]
    private Transform m_propertyInfos;

    [SerializeField]
    private Transform m_suitInfos;

    [SerializeField]
    private GameObject m_WearSuitButton;

    /// <summary>
    /// Parent of every cloned attribute row. Rows are placed by localPosition relative to this
    /// transform.
    /// </summary>
    [SerializeField]
    private Transform m_PropertyTransform;

    [SerializeField]
    private GameObject m_SplitLine;

    /// <summary>
    /// Template rows. Awake hides them, and each visible row is an active clone parented under
    /// m_PropertyTransform.
    /// </summary>
    [SerializeField]
    private CSUIAttributeValueItem m_AttributeItem;

    [SerializeField]
    private CSUIEquipDetailAttributeContent m_ContenItem;

    [SerializeField]
    private CSUIEquipDetailAttributeContent2 m_ContenItem2;

    /// <summary>
    /// Header placed half a row below the last growth row, between the growth rows and the formula
    /// rows.
    /// </summary>
    [SerializeField]
    private Transform m_Formula;

    /// <summary>
    /// 套装物品栏
    /// </summary>
    [SerializeField]
    private CSUIEquipDetailSuitScript[] m_Suits;
#pragma warning restore 0649

    public static CSUIEquipDetailPanel instance { get; private set; }

    public static bool isShow 
    { 
        get
        {
            return (instance != null);
        }
    }

    /// <summary>
    /// 显示的物品数据
    /// </summary>
    CSDatabase.InventoryInfo m_inventoryInfo;

    /// <summary>
    /// Parent objects of the part icons, cached in Awake. Switching a parent off hides the whole
    /// suit slot when it has no item.
    /// </summary>
    GameObject[] m_partIconParent;
    /// <summary>
    /// Layout positions captured once in Awake. Each refresh offsets from these saved values, so
    /// repeated refreshes do not pile their offsets on top of each other.
    /// </summary>
    Vector3 m_propertyInfoStartPosition;
    Vector3 m_suitInfoStartPosition;
    Vector3 m_suitButtonStartPosition;

    /// <summary>
    /// Label heights that need no extra shift. Only the printed height above 22 (description) or 30
    /// (suit text) pushes later blocks down.
    /// </summary>
    float m_propertyInfoBaseDelta = 22f;
    float m_suitButtonBaseDelta = 30f;

    /// <summary>
    /// 套装下一件装备
    /// </summary>
    List<string> m_WaitWearEquips = new List<string>();

    /// <summary>
    /// 当前正在穿的那一件套装
    /// </summary>
    string m_NowWearingSuit = string.Empty;

    /// <summary>
    /// 装备套装类型
    /// </summary>
    WearSuitInfo m_WearSuitInfo;

    /// <summary>
    /// BBCode colour prefix taken from the description label's designer colour, so the text keeps
    /// that colour while the label itself is tinted white.
    /// </summary>
    string m_InitColor;

    /// <summary>
    /// Rows created during the last refresh. RefreshInfo and OnDestroy destroy and empty these
    /// lists.
    /// </summary>
    List<CSUIAttributeValueItem> m_AttributeItems = new List<CSUIAttributeValueItem>();

    List<CSUIEquipDetailAttributeContent> m_ContentItems = new List<CSUIEquipDetailAttributeContent>();

    List<CSUIEquipDetailAttributeContent2> m_ContentItem2s = new List<CSUIEquipDetailAttributeContent2>();

    /// <summary>
    /// Vertical spacing: 50 units per growth or formula row, and twice 30, that is 60, per
    /// secondary-stat row.
    /// </summary>
    float m_DeltaPropertyEach = 50f;

    float m_DeltaProperty2Each = 30f;

    /// <summary>
    /// Runs when the prefab is created. It caches layout state and then deactivates the object
    /// until BringPanel turns it on.
    /// </summary>
    void Awake()
    {
        instance = this;

        m_partIconParent = new GameObject[m_partIcons.Length];

        for (int i = 0; i < m_partIcons.Length; i++)
        {
            m_partIconParent[i] = m_partIcons[i].transform.parent.gameObject;
        }


        // Must run before any refresh moves these transforms, or the saved start positions would
        // already include an offset.
        m_propertyInfoStartPosition = m_propertyInfos.localPosition;
        m_suitInfoStartPosition = m_suitInfos.localPosition;
        m_suitButtonStartPosition = m_WearSuitButton.transform.localPosition;

        m_AttributeItem.gameObject.SetActive(false);

        m_ContenItem.gameObject.SetActive(false);

        m_ContenItem2.gameObject.SetActive(false);

        // Deactivating here keeps the panel hidden until BringPanel activates it. That activation
        // fires OnEnable, which subscribes to equip responses.
        gameObject.SetActive(false);
        // Reads the colour before the next line overwrites it with white.
        m_InitColor = CSColor.GetBBCode(m_introduction.color);
        m_introduction.color = Color.white;

    }

    /// <summary>
    /// The handler is only subscribed while the panel is active. Equip responses that arrive while
    /// it is hidden or destroyed never reach it.
    /// </summary>
    void OnEnable()
    {
        SetupEquipS2C.onRespond += OnSetupEquipRespond;
    }
    void OnDisable()
    {
        SetupEquipS2C.onRespond -= OnSetupEquipRespond;
    }
    void OnDestroy()
    {
        // During application quit the row cleanup is skipped and only the static reference is
        // released.
        if (CSGameApplication.isQuitting == false)
        {
            m_WaitWearEquips.Clear();
            m_WaitWearEquips = null;


            for (int i = 0; i < m_AttributeItems.Count; i++)
            {
                Destroy(m_AttributeItems[i].gameObject);
                m_AttributeItems[i] = null;
            }
            m_AttributeItems.Clear();
            m_AttributeItems = null;

            for (int i = 0; i < m_ContentItems.Count; i++)
            {
                Destroy(m_ContentItems[i].gameObject);
                m_ContentItems[i] = null;
            }

            m_ContentItems.Clear();
            m_ContentItems = null;


            for (int i = 0; i < m_ContentItem2s.Count; i++)
            {
                Destroy(m_ContentItem2s[i].gameObject);
                m_ContentItem2s[i] = null;
            }

            m_ContentItem2s.Clear();
            m_ContentItem2s = null;

        }

        // Only clears the static reference if it still points here, so a newer panel registered by
        // Show is not cleared.
        if (instance == this)
        {
            instance = null;
        }

    }

    /// <summary>
    /// Rebuilds every block of the panel for one item. Previous rows are destroyed first, so on
    /// each call the row lists start empty and every row is newly cloned.
    /// </summary>
    public void RefreshInfo(CSDatabase.InventoryInfo inventoryInfo)
    {

        for (int i = 0; i < m_AttributeItems.Count; i++)
        {
            Destroy(m_AttributeItems[i].gameObject);
            m_AttributeItems[i] = null;
        }
        m_AttributeItems.Clear();

        for (int i = 0; i < m_ContentItems.Count; i++)
        {
            Destroy(m_ContentItems[i].gameObject);
            m_ContentItems[i] = null;
        }

        m_ContentItems.Clear();

        for (int i = 0; i < m_ContentItem2s.Count; i++)
        {
            Destroy(m_ContentItem2s[i].gameObject);

        }

        m_ContentItem2s.Clear();

        m_inventoryInfo = inventoryInfo;
        // True when the role's level is below the item's required level. In that case the first
        // colour code is used for the requirement text, otherwise the second.
        bool isLevelReach = (CSDataCenter.m_PKRoleInfo.LV < inventoryInfo.m_equippedLevel);
        string redText = (isLevelReach) ? CSColor.GetBBCode(255, 60, 153) : CSColor.GetBBCode(0, 60, 0);
        string localized_EquipNeedLevel = Localization.Get("Boxer LV Req:");
        m_equipedLimits.text = redText + localized_EquipNeedLevel + inventoryInfo.m_equippedLevel;
        m_introduction.text = m_InitColor + m_inventoryInfo.m_description;


        //常规属性
        float propertyDelta = m_introduction.printedSize.y - m_propertyInfoBaseDelta;
        m_propertyInfos.localPosition = new Vector3(m_propertyInfoStartPosition.x, m_propertyInfoStartPosition.y - propertyDelta);
        // Chooses which row of m_levelAddition to show: the owned level for an owned item, the
        // initial level otherwise, both converted to a zero-based index. Example: m_lv 3 gives
        // index 2. A level of 0 gives -1, which is clamped to 0.
        int lvEffectIndex = 0;
        if (inventoryInfo.m_currentOwn)
        {
            lvEffectIndex = inventoryInfo.m_lv - 1;
        }
        else
        {
            lvEffectIndex = inventoryInfo.m_initLv - 1;
        }
        if (lvEffectIndex < 0)
        {
            lvEffectIndex = 0;
        }

        int index = 0;

        // Growth factor per property, in the same 0..7 order as the switch below. The formula rows
        // read grows[0] to grows[7] as the multiplier for each property.
        float[] grows = new float[8];

        for (int i = 0; i < grows.Length; i++)
        {
            grows[i] = 0f;
        }

        for (int j = 0; j < inventoryInfo.m_levelAddition[lvEffectIndex].Count; j++)
        {
            // Only growth values of at least 1 get a row of their own. Smaller values are still
            // recorded in grows and appear in the formula rows.
            if (inventoryInfo.m_levelAddition[lvEffectIndex][j] >= 1f)
            {
                CSUIAttributeValueItem item = null;
                if (index < m_AttributeItems.Count)
                {
                    item = m_AttributeItems[index];
                }
                else
                {
                    GameObject itemGO = GameObject.Instantiate(m_AttributeItem.gameObject) as GameObject;
                    itemGO.SetActive(true);
                    itemGO.transform.parent = m_PropertyTransform;
                    itemGO.transform.localScale = Vector3.one;
                    item = itemGO.GetComponent<CSUIAttributeValueItem>();
                    if (item == null)
                    {
                        Destroy(itemGO);
                        continue;
                    }
                    m_AttributeItems.Add(item);
                }
                // Growth rows stack downward 50 units apart, starting at 0. index counts only the
                // rows that were shown, so hidden values leave no gaps.
                item.transform.localPosition = Vector3.down * m_DeltaPropertyEach * index;

                switch (j)
                {
                    case 0:
                        item.ShowIcon(CSDatabase.PropertyCode.Jab);
                        item.m_PropertyValue.text = string.Format("[FFFFFF]{0}:[FFC800]{1}", Localization.Get("Grow_Jab"), inventoryInfo.m_levelAddition[lvEffectIndex][j]);
                        break;
                    case 1:
                        item.ShowIcon(CSDatabase.PropertyCode.Hook);
                        item.m_PropertyValue.text = string.Format("[FFFFFF]{0}:[FFC800]{1}", Localization.Get("Grow_Hook"), inventoryInfo.m_levelAddition[lvEffectIndex][j]);
                        break;
                    case 2:
                        item.ShowIcon(CSDatabase.PropertyCode.Upper);
                        item.m_PropertyValue.text = string.Format("[FFFFFF]{0}:[FFC800]{1}", Localization.Get("Grow_UpperCut"), inventoryInfo.m_levelAddition[lvEffectIndex][j]);
                        break;
                    case 3:
                        item.ShowIcon(CSDatabase.PropertyCode.Spirit);
                        item.m_PropertyValue.text = string.Format("[FFFFFF]{0}:[FFC800]{1}", Localization.Get("Grow_Spirit"), inventoryInfo.m_levelAddition[lvEffectIndex][j]);
                        break;
                    case 4:
                        item.ShowIcon(CSDatabase.PropertyCode.Vigor);
                        item.m_PropertyValue.text = string.Format("[FFFFFF]{0}:[FFC800]{1}", Localization.Get("Grow_Vigor"), inventoryInfo.m_levelAddition[lvEffectIndex][j]);
                        break;
                    case 5:
                        item.ShowIcon(CSDatabase.PropertyCode.Defense_Jab);
                        item.m_PropertyValue.text = string.Format("[FFFFFF]{0}:[FFC800]{1}", Localization.Get("Jab_Grow_Defense"), inventoryInfo.m_levelAddition[lvEffectIndex][j]);
                        break;
                    case 6:
                        item.ShowIcon(CSDatabase.PropertyCode.Defense_Hook);
                        item.m_PropertyValue.text = string.Format("[FFFFFF]{0}:[FFC800]{1}", Localization.Get("Hook_Grow_Defense"), inventoryInfo.m_levelAddition[lvEffectIndex][j]);
                        break;
                    case 7:
                        item.ShowIcon(CSDatabase.PropertyCode.Defense_Upper);
                        item.m_PropertyValue.text = string.Format("[FFFFFF]{0}:[FFC800]{1}", Localization.Get("UpperCut_Grow_Defense"), inventoryInfo.m_levelAddition[lvEffectIndex][j]);
                        break;
                }
                // The value is stored whether or not a row was shown, because the formula rows
                // below need every growth factor.
                grows[j] = inventoryInfo.m_levelAddition[lvEffectIndex][j];
                item.m_PropertyValue.color = Color.white;
                index++;
            }

            else
            {
                grows[j] = inventoryInfo.m_levelAddition[lvEffectIndex][j];
            }
        }

        // Vertical offset applied to every later block: 10 up when growth rows exist, 35 up when
        // none do. The larger lift closes the gap left by the hidden split line.
        Vector3 noattributedelta = Vector3.up * 10;
        if (index <= 0)
        {
            m_SplitLine.SetActive(false);
            noattributedelta = Vector3.up * 35;
        }
        else
        {
            m_SplitLine.SetActive(true);
            // Example: with 2 growth rows the split line sits at 10 - 50*2 = -90, and the formula
            // header at 10 - 50*2.5 = -115.
            m_SplitLine.transform.localPosition = noattributedelta + Vector3.down * m_DeltaPropertyEach * index;
        }


        m_Formula.localPosition = noattributedelta + Vector3.down * m_DeltaPropertyEach * (index + 0.5f);



        // BaseValues combines the item's base property with its m_prop attributes. starproperty
        // sums what every non-empty slot string adds. These become the "base" and "+" terms in
        // each formula row.
        CSPropertyValue BaseValues = new CSPropertyValue();
        BaseValues.Add(inventoryInfo.m_EquipBaseProperty);

        CSPropertyValue accProperty = new CSPropertyValue();
        accProperty.AddAttribute(inventoryInfo.m_prop);

        CSPropertyValue starproperty = new CSPropertyValue();

        foreach (string slot in inventoryInfo.Slot)
        {
            if (string.IsNullOrEmpty(slot) == false)
            {
                CSDataCenter.AddPropertyValue(starproperty, slot);
            }
        }

        BaseValues.Add(accProperty);

        // Current total per property for this item id, as computed by CSDataCenter. This is the
        // left-hand value of each formula row, and any property whose value is 0 gets no row.
        CSPropertyValue nowvalues = CSDataCenter.GetEquipmentPropertyValue(inventoryInfo.m_id, 0);


        // Each call adds at most one row and returns the next row index. index keeps counting on
        // from the growth rows, so the formula rows continue the same 50-unit grid below them.
        index = NewEquipDetailAttributeContent(index, CSDatabase.PropertyCode.Jab, noattributedelta, "JabAttackPower", grows[0], (int)nowvalues.Jab, (int)BaseValues.Jab, (int)starproperty.Jab, (int)inventoryInfo.m_BuffProperty.Jab);
        index = NewEquipDetailAttributeContent(index, CSDatabase.PropertyCode.Hook, noattributedelta, "HookAttackPower", grows[1], (int)nowvalues.Hook, (int)BaseValues.Hook, (int)starproperty.Hook, (int)inventoryInfo.m_BuffProperty.Hook);
        index = NewEquipDetailAttributeContent(index, CSDatabase.PropertyCode.Upper, noattributedelta, "UpperCutAttackPower", grows[2], (int)nowvalues.Upper, (int)BaseValues.Upper, (int)starproperty.Upper, (int)inventoryInfo.m_BuffProperty.Upper);
        index = NewEquipDetailAttributeContent(index, CSDatabase.PropertyCode.Spirit, noattributedelta, "SpiritPower", grows[3], (int)nowvalues.Spirit, (int)BaseValues.Spirit, (int)starproperty.Spirit, (int)inventoryInfo.m_BuffProperty.Spirit);
        index = NewEquipDetailAttributeContent(index, CSDatabase.PropertyCode.Vigor, noattributedelta, "VigorPower", grows[4], (int)nowvalues.Vigor, (int)BaseValues.Vigor, (int)starproperty.Vigor, (int)inventoryInfo.m_BuffProperty.Vigor);

        index = NewEquipDetailAttributeContent(index, CSDatabase.PropertyCode.Defense_Jab, noattributedelta, "DefendJabPower", grows[5], (int)nowvalues.Defense_Jab, (int)BaseValues.Defense_Jab, (int)starproperty.Defense_Jab, (int)inventoryInfo.m_BuffProperty.Defense_Jab);
        index = NewEquipDetailAttributeContent(index, CSDatabase.PropertyCode.Defense_Hook, noattributedelta, "DefendHookPower", grows[6], (int)nowvalues.Defense_Hook, (int)BaseValues.Defense_Hook, (int)starproperty.Defense_Hook, (int)inventoryInfo.m_BuffProperty.Defense_Hook);
        index = NewEquipDetailAttributeContent(index, CSDatabase.PropertyCode.Defense_Upper, noattributedelta, "DefendUpperCutPower", grows[7], (int)nowvalues.Defense_Upper, (int)BaseValues.Defense_Upper, (int)starproperty.Defense_Upper, (int)inventoryInfo.m_BuffProperty.Defense_Upper);


        // Hides any leftover rows beyond the last one used.
        for (int i = index; i < m_ContentItems.Count; i++)
        {
            m_ContentItems[i].gameObject.SetActive(false);
        }



        // Secondary stats get their own counter, index2. Their rows start below the last formula
        // row, and the multiplier turns a level into the number inserted into the localized text.
        int index2 = 0;
        index2 = NewEquipDetailAttributeContent2(index2, index, noattributedelta, (int)nowvalues.CritLV, (int)inventoryInfo.m_BuffProperty.CritLV, "CriticalLevel", "AddPercentage", 0.50f);
        index2 = NewEquipDetailAttributeContent2(index2, index, noattributedelta, (int)nowvalues.CritDamage, (int)inventoryInfo.m_BuffProperty.CritDamage, "CriticalDamageLevel", "AddDamagePercentage", 0.25f);
        index2 = NewEquipDetailAttributeContent2(index2, index, noattributedelta, (int)nowvalues.BloodReply, (int)inventoryInfo.m_BuffProperty.BloodReply, "RecoverLevel", "RecoverPerSecond", 0.02f);


        // Total height used by the rows above the suit block. Example: index 3 and index2 1 give
        // 50*4 + 60*1 = 260.
        float suitInft_localPositionY = m_DeltaPropertyEach * (index + 1) + m_DeltaProperty2Each * 2 * index2;



        // count is the next free suit slot. It only advances for parts found in the database, so
        // visible icons are packed to the left and the trailing slots are hidden below.
        int count = 0;
        //套装属性
        CSDatabase.SuitInfo suitInfo = CSDatabase.instance.GetSuitInfoById(m_inventoryInfo.m_suitId);
        if (suitInfo != null)
        {
            m_suitInfos.localPosition = noattributedelta + new Vector3(m_suitInfoStartPosition.x, m_suitInfoStartPosition.y - propertyDelta - suitInft_localPositionY);//index下一个
            m_suitInfos.gameObject.SetActive(true);
            if (suitInfo.m_skillInfo != null)
            {
                m_suitDescription.text = suitInfo.m_skillInfo.m_description;
            }
            else
            { 
                m_suitDescription.text = string.Empty;
            }
            // Moves the wear-suit button down by however far the suit description grew past its
            // 30-unit baseline.
            float suitDisplayDelta = m_suitDescription.printedSize.y - m_suitButtonBaseDelta;
            m_WearSuitButton.transform.localPosition = new Vector3(m_suitButtonStartPosition.x, m_suitButtonStartPosition.y - suitDisplayDelta);
            // Walks one suit entry per icon slot, so the suit's m_equip array is read up to
            // m_partIcons.Length entries.
            for (int i = 0; i < m_partIcons.Length; i++)
            {
                CSDatabase.InventoryInfo curSuit = CSDatabase.instance.GetInventoryInfoById(suitInfo.m_equip[i]);
                if (curSuit != null)
                {
                    m_Suits[count].InventoryId = curSuit.m_id;
                    m_Suits[count].m_Frame.gameObject.SetActive(true);
                    m_partIconParent[count].SetActive(true);
                    CSCommonFunctionScript.SetSpriteIconAuto(m_partIcons[count], curSuit.m_icon);
                    // Owned parts show their normal colour and quality frame. Unowned parts get a
                    // black icon tint and the gray frame.
                    if (curSuit.m_currentOwn)
                    {
                        m_partIcons[count].color = Color.white;
                        m_Suits[count].m_Frame.spriteName = CSDatabase.instance.GetFrameName(curSuit.Quality, curSuit);
                    }
                    else
                    {
                        m_partIcons[count].color = Color.black;
                        m_Suits[count].m_Frame.spriteName = "item_frame_Gray";
                    }
                    count++;
                }
            }
        }
        else
        {
            m_suitInfos.localPosition = Vector3.zero;
            m_suitInfos.gameObject.SetActive(false);
            m_WearSuitButton.transform.localPosition = Vector3.zero;
            m_suitDescription.text = string.Empty;
        }

        // Hides every slot not filled above. When the item has no suit, this hides all of them.
        for (; count < m_partIcons.Length; count++)
        {
            m_partIconParent[count].SetActive(false);
            m_Suits[count].m_Frame.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Adds one row of the form value = base x growth + slot bonus, with a green buff term added
    /// when CSPlusBuffPanel.CanShow is true. It returns _index unchanged when value is 0 and _index
    /// + 1 otherwise. Example: value 120, base 100, growth 1.2, slot bonus 0 gives "120 = 100 x 1.2
    /// + 0" with colour tags.
    /// </summary>
    int NewEquipDetailAttributeContent(int _index, CSDatabase.PropertyCode PropertyCode, Vector3 _noattributemultidelta, string text, float _grows, int value, int baseValue, int nowaccValue, int buffValue)
    {
        if (value == 0)
            return _index;

        CSUIEquipDetailAttributeContent item;
        if (_index < m_ContentItems.Count)
        {
            item = m_ContentItems[_index];
        }
        else
        {
            GameObject itemGO = GameObject.Instantiate(m_ContenItem.gameObject) as GameObject;
            itemGO.SetActive(true);
            itemGO.transform.parent = m_PropertyTransform;
            itemGO.transform.localScale = Vector3.one;
            // A new row sits 1.5 row steps below its index, which leaves space for the split line
            // and the formula header. Example: _index 2 with offset 10 up gives 10 - 50*3.5 =
            // -165.
            itemGO.transform.localPosition = _noattributemultidelta + Vector3.down * m_DeltaPropertyEach * (_index + 1.5f);
            item = itemGO.GetComponent<CSUIEquipDetailAttributeContent>();

            m_ContentItems.Add(item);
        }
        item.ShowIcon(PropertyCode);
        item.m_PropertyName.text = Localization.Get(text);

        string str = "[FFFFFF]" + value;
        str += " = " + baseValue + " x [FFC800]" + _grows + "[-]";
        str += " + " + nowaccValue;
        if (CSPlusBuffPanel.CanShow)
        {
            str += " + [00FF00]" + buffValue + "[-]";
        }
        item.m_PropertyValue.color = Color.white;
        item.m_PropertyValue.text = str;
        _index++;
        return _index;
    }

    /// <summary>
    /// Adds one secondary-stat row when value is nonzero. The localized text2 must contain "##",
    /// which is replaced by value times multi. Example: a crit level of 10 with multi 0.5 prints 5.
    /// _index only sets where the block starts, and _index2 is returned plus one.
    /// </summary>
    int NewEquipDetailAttributeContent2(int _index2, int _index, Vector3 _noattributemultidelta, int value, int buffValue, string text1, string text2, float multi)
    {
        if (value == 0)
            return _index2;
        CSUIEquipDetailAttributeContent2 item;

        if (_index2 < m_ContentItem2s.Count)
        {
            item = m_ContentItem2s[_index2];
        }
        else
        {
            GameObject itemGO = GameObject.Instantiate(m_ContenItem2.gameObject) as GameObject;
            itemGO.SetActive(true);
            itemGO.transform.parent = m_PropertyTransform;
            itemGO.transform.localScale = Vector3.one;
            // Starts 1.5 row steps below the last formula row, then moves down 60 units for each
            // earlier secondary row.
            itemGO.transform.localPosition = _noattributemultidelta + Vector3.down * m_DeltaPropertyEach * (_index + 1.5f) + Vector3.down * m_DeltaProperty2Each * 2 * _index2;

            item = itemGO.GetComponent<CSUIEquipDetailAttributeContent2>();
            m_ContentItem2s.Add(item);
        }

        item.m_PropertyName.text = Localization.Get(text1);

        string str = Localization.Get(text2);
        str = str.Replace("##", (value * multi).ToString());
        item.m_PropertyValue.text = str;
        _index2++;
        return _index2;
    }

    /// <summary>
    /// Makes the panel visible and fills it. The fade and slide restart from their starting values
    /// on every call, and HOTween.Kill stops any running tween on the same target first, so opening
    /// and closing cannot fight each other.
    /// </summary>
    void BringPanel(CSDatabase.InventoryInfo inventoryInfo)
    {
        gameObject.SetActive(true);
        RefreshInfo(inventoryInfo);
        m_panel.alpha = 0;
        HOTween.Kill(m_panel);
        HOTween.To(m_panel, 0.5f, new TweenParms().Prop("alpha", 1f).Ease(EaseType.Linear).AutoKill(true));
        m_contents.localPosition = new Vector3(270, 0, 0);
        HOTween.Kill(m_contents);
        // Once the slide ends, the scroll view is nudged by one unit, which makes it recompute its
        // position after the content has moved.
        HOTween.To(m_contents, 0.5f, new TweenParms().Prop("localPosition", new Vector3(-690, 0, 0)).Ease(EaseType.EaseInOutBack)
            .OnComplete(() => { m_scrollview.MoveRelative(Vector3.up); }).AutoKill(true));
    }

    /// <summary>
    /// Reverses BringPanel's tweens and destroys the panel when the slide finishes. OnDestroy then
    /// clears instance, so isShow stays true until the animation ends.
    /// </summary>
    void DropPanel()
    {
        HOTween.Kill(m_panel);
        HOTween.To(m_panel, 0.5f, new TweenParms().Prop("alpha", 0).Ease(EaseType.Linear).AutoKill(true));
        HOTween.Kill(m_contents);
        HOTween.To(m_contents, 0.5f, new TweenParms().Prop("localPosition", new Vector3(270, 0, 0)).Ease(EaseType.EaseInOutBack).OnComplete(
                () =>
                {
                    GameObject.Destroy(gameObject);
                })
            .AutoKill(true));
    }

    /// <summary>
    /// 如果显示则隐藏
    /// </summary>
    public static void Hide()
    {
        if (instance != null)
        {
            instance.DropPanel();
        }
    }

    /// <summary>
    /// If no panel exists, it loads the prefab and fills it in the load callback. Otherwise it
    /// refills the existing panel. Calling Show again while a load is still pending starts a second
    /// load, because instance is still null at that point.
    /// </summary>
    public static void Show(CSDatabase.InventoryInfo info)
    {
        if (instance == null)
        {
            CSUIsManager.s_LoadChildUI("InterfaceEquipDetail", (go) =>
                {
                    go.transform.localScale = Vector3.one;
                    instance = go.GetComponent<CSUIEquipDetailPanel>();
                    instance.BringPanel(info);
                });
        }
        else
            instance.BringPanel(info);

    }

    /// <summary>
    /// Starts equipping every owned part of the shown item's suit. Parts not owned are skipped.
    /// Parts above the role's level are counted but not queued. The queue is then sent one item at
    /// a time through WearWaitSuit.
    /// </summary>
    public void EquipAllOwnSuit()
    {
        CSDatabase.SuitInfo count = CSDatabase.instance.GetSuitInfoById(m_inventoryInfo.m_suitId);
        if (count == null)
            return;


        m_WaitWearEquips.Clear();

        // The outcome starts as SUCCESS and becomes SUCCESS_WEAR_OWNED if any part is missing or
        // not owned. The level checks below can override it. Example: 4 parts, 3 owned, 1 of those
        // too high in level gives SOME_CANNOT_WEAR.
        m_WearSuitInfo = WearSuitInfo.SUCCESS;



        int total = 0;
        int cannotWear = 0;
        for (int i = 0; i < count.m_equip.Length; i++)
        {
            CSDatabase.InventoryInfo inventoryInfo = CSDatabase.instance.GetInventoryInfoById(count.m_equip[i]);
            if (inventoryInfo == null || inventoryInfo.m_currentOwn == false)
            {
                m_WearSuitInfo = WearSuitInfo.SUCCESS_WEAR_OWNED;
                continue;
            }
            else
            {
                total++;
                if (CSDataCenter.m_PKRoleInfo.LV < inventoryInfo.m_equippedLevel)
                {
                    cannotWear++;
                    continue;
                }
                m_WaitWearEquips.Add(inventoryInfo.m_id);
            }
        }


        // No owned part at all: a message is shown and nothing is sent.
        if (total <= 0)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("DonotHaveAnySuit"), 3);
            return;
        }

        if (cannotWear > 0)
        {
            // Example: 2 owned parts that are both above the role's level means cannotWear 2 >=
            // total 2, so the result is ALL_CANNOT_WEAR and the queue stays empty.
            if (cannotWear >= total)
            {
                m_WearSuitInfo = WearSuitInfo.ALL_CANNOT_WEAR;
            }
            else
            {
                m_WearSuitInfo = WearSuitInfo.SOME_CANNOT_WEAR;
            }
        }

        CSMessageWaitServer.s_instance.SetVisible(true);
        m_NowWearingSuit = string.Empty;
        // Takes the inventory panel's handler off the equip response event for the duration of the
        // chain, so only this panel reacts to each reply. The handler is added back when the chain
        // ends or a request fails.
        SetupEquipS2C.onRespond -= CSUIInventory.instance.OnSetupEquipRespond;
        WearWaitSuit();
    }
    /// <summary>
    /// Processes the queue front to back. When the queue is empty it restores the inventory
    /// handler, refreshes the dependent panels, and reports the outcome using the last item
    /// attempted. Otherwise it sends one equip request, and OnSetupEquipRespond calls back into
    /// this method after a successful reply.
    /// </summary>
    void WearWaitSuit()
    {
        if (m_WaitWearEquips.Count <= 0)
        {
            //wear end
            SetupEquipS2C.onRespond += CSUIInventory.instance.OnSetupEquipRespond;
            CSUIInventory.instance.RefreshEquipInfo();
            CSUIRoleAttribute.instance.RefreshInfo();
            CSUIRoleEquiped.instance.RefreshInfo();
            CSMessageWaitServer.s_instance.SetVisible(false);

            CSDatabase.InventoryInfo inventoryInfo = CSDatabase.instance.GetInventoryInfoById(m_NowWearingSuit);
            m_NowWearingSuit = string.Empty;
            // When no item was attempted, m_NowWearingSuit was empty here, and the result message
            // depends on that lookup returning null.
            if (inventoryInfo == null)
                return;
            CSDatabase.SuitInfo suitInfo = CSDatabase.instance.GetSuitInfoById(inventoryInfo.m_suitId);
            if(suitInfo == null)
                return;

            switch (m_WearSuitInfo)
            {
                case WearSuitInfo.SUCCESS:
                    CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("AlreadyWear") + suitInfo.m_name, 3);
                    break;
                case WearSuitInfo.SOME_CANNOT_WEAR:
                    CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("RoleLevelTooLowCanNotWearSomeSuits"), 3);
                    break;
                case WearSuitInfo.ALL_CANNOT_WEAR:
                    CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("RoleLevelTooLowCanNotWearSuits"), 3);
                    break;
                case WearSuitInfo.SUCCESS_WEAR_OWNED:
                    CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("WearOwnSuit"), 3);
                    break;
            }
            
            return;
        }
        // m_NowWearingSuit stays set while a request is in flight. OnSetupEquipRespond ignores
        // responses while it is empty.
        m_NowWearingSuit = m_WaitWearEquips[0];
        m_WaitWearEquips.RemoveAt(0);

        CSDatabase.InventoryType type = CSDatabase.instance.GetInventoryTypeById(m_NowWearingSuit);
        // Maps the item type to an EquipIn slot: Hair 0, Bikini 1, Gloves 2, Waist 3, Shoes 4,
        // Accessory 5. An item already in its slot is skipped by recursing to the next queued id,
        // so no request is sent for it. Any other type keeps slot 0.
        int inpos = 0;
        switch (type)
        {
            case CSDatabase.InventoryType.Hair:
                if (m_NowWearingSuit.Equals(CSDataCenter.m_PKRoleInfo.EquipIn[0]))
                {
                    WearWaitSuit();
                    return;
                }
                else
                    inpos = 0;
                break;
            case CSDatabase.InventoryType.Bikini:
                if (m_NowWearingSuit.Equals(CSDataCenter.m_PKRoleInfo.EquipIn[1]))
                {
                    WearWaitSuit();
                    return;
                }
                else
                    inpos = 1;
                break;
            case CSDatabase.InventoryType.Gloves:
                if (m_NowWearingSuit.Equals(CSDataCenter.m_PKRoleInfo.EquipIn[2]))
                {
                    WearWaitSuit();
                    return;
                }
                else
                    inpos = 2;
                break;
            case CSDatabase.InventoryType.Shoes:
                if (m_NowWearingSuit.Equals(CSDataCenter.m_PKRoleInfo.EquipIn[4]))
                {
                    WearWaitSuit();
                    return;
                }
                else
                    inpos = 4;
                break;
            case CSDatabase.InventoryType.Waist:
                if (m_NowWearingSuit.Equals(CSDataCenter.m_PKRoleInfo.EquipIn[3]))
                {
                    WearWaitSuit();
                    return;
                }
                else
                    inpos = 3;
                break;
            case CSDatabase.InventoryType.Accessory:
                if (m_NowWearingSuit.Equals(CSDataCenter.m_PKRoleInfo.EquipIn[5]))
                {
                    WearWaitSuit();
                    return;
                }
                else
                    inpos = 5;
                break;
        }
        Hashtable test = null;
        // When the network manager reports no connection, a table holding res = 0 is passed to
        // Send. With a connection, null is passed.
        if (CSNetworkManager.s_NowNetwork.m_Connection == false)
        {
            test = new Hashtable();
            test.Add("res", 0);
        }
        SetupEquipC2S.Send(m_NowWearingSuit, inpos, CSDataCenter.m_PKRoleInfo.RoleID, test);
    }

    /// <summary>
    /// Handles one equip reply for the chain. On an error code it shows a message for that code,
    /// hides the wait indicator and restores the inventory handler. On success it records the item
    /// in its slot, rebuilds the body and then continues the chain.
    /// </summary>
    void OnSetupEquipRespond(int error)
    {
        // Replies for requests this panel did not send arrive while m_NowWearingSuit is empty, and
        // are ignored here.
        if (string.IsNullOrEmpty(m_NowWearingSuit))
            return;
        if (error != 0)
        {
            CSMessageWaitServer.s_instance.SetVisible(false);
            if (error == 1015) {
				CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("SetupEquip_1015"), 3);
			}
			else if(error == 1002) {
				CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("SetupEquip_1002"), 3);
			}
			else if (error == 1003) {
				CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("SetupEquip_1003"), 3);
			}
            else if (error == 1005)
            {
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("SetupEquip_1005"), 3);
            }
			else {
				// Codes without a dedicated localized message are shown with the raw error number.
				CSMessageDisplay.s_instance.OnMessageDisplay("錯誤代碼["+error+"]", 3);
			}
            SetupEquipS2C.onRespond += CSUIInventory.instance.OnSetupEquipRespond;
            CSUIInventory.instance.RefreshEquipInfo();
            CSUIRoleAttribute.instance.RefreshInfo();
            // Clearing the current id stops the chain. Any ids left in the queue stay there until
            // the next EquipAllOwnSuit clears them.
            m_NowWearingSuit = string.Empty;
            return;
        }

        CSDatabase.InventoryInfo inventoryInfo = CSDatabase.instance.GetInventoryInfoById(m_NowWearingSuit);

        if (inventoryInfo == null)
        {
            CSMessageWaitServer.s_instance.SetVisible(false);
            return;
        }

        // The last item in the chain goes through SetEquipIn. Earlier items only write the EquipIn
        // array directly. The slot indices match the ones WearWaitSuit chose.
        switch (inventoryInfo.m_type)
        {
            case CSDatabase.InventoryType.Bikini:
                if (m_WaitWearEquips.Count <= 0)
                {//wear end
                    CSDataCenter.m_PKRoleInfo.SetEquipIn(1, inventoryInfo.m_id);
                }
                else
                {
                    CSDataCenter.m_PKRoleInfo.EquipIn[1] = inventoryInfo.m_id;
                }
                break;
            case CSDatabase.InventoryType.Gloves:
                if (m_WaitWearEquips.Count <= 0)
                {//wear end
                    CSDataCenter.m_PKRoleInfo.SetEquipIn(2, inventoryInfo.m_id);
                }
                else
                {
                    CSDataCenter.m_PKRoleInfo.EquipIn[2] = inventoryInfo.m_id;
                }
                break;
            case CSDatabase.InventoryType.Hair:
                if (m_WaitWearEquips.Count <= 0)
                {//wear end
                    CSDataCenter.m_PKRoleInfo.SetEquipIn(0, inventoryInfo.m_id);
                }
                else
                {
                    CSDataCenter.m_PKRoleInfo.EquipIn[0] = inventoryInfo.m_id;
                }
                break;
            case CSDatabase.InventoryType.Shoes:

                if (m_WaitWearEquips.Count <= 0)
                {//wear end
                    CSDataCenter.m_PKRoleInfo.SetEquipIn(4, inventoryInfo.m_id);
                }
                else
                {
                    CSDataCenter.m_PKRoleInfo.EquipIn[4] = inventoryInfo.m_id;
                }
                break;
            case CSDatabase.InventoryType.Waist:

                if (m_WaitWearEquips.Count <= 0)
                {//wear end
                    CSDataCenter.m_PKRoleInfo.SetEquipIn(3, inventoryInfo.m_id);
                }
                else
                {
                    CSDataCenter.m_PKRoleInfo.EquipIn[3] = inventoryInfo.m_id;
                }
                break;
            case CSDatabase.InventoryType.Accessory:

                if (m_WaitWearEquips.Count <= 0)
                {//wear end
                    CSDataCenter.m_PKRoleInfo.SetEquipIn(5, inventoryInfo.m_id);
                }
                else
                {
                    CSDataCenter.m_PKRoleInfo.EquipIn[5] = inventoryInfo.m_id;
                }
                break;
        }
        // The next request is sent only after the body rebuild calls back, so each item's body
        // update finishes before the next item is equipped.
        CSCharManager.instance.CreatePlayerBody(CSDataCenter.m_PKRoleInfo, () => { WearWaitSuit(); });
    }
}
