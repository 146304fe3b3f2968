/*
 * Shows a detail panel for the equipment that a fragment maps to. Show loads or reuses the single
 * instance, BringPanel animates it in, and RefreshInfo fills it. RefreshInfo stacks three kinds of
 * rows under m_PropertyTransform: growth factors, then "value = base x factor" lines, then
 * percentage lines. Each kind comes from its own pool that is reused and only grows across
 * refreshes. The running row counts set every vertical offset, including where the suit block
 * sits. Hide calls DropPanel, which animates the panel out and destroys it, and OnDestroy then
 * clears the static instance.
 */
using UnityEngine;
using Holoville.HOTween;
using System.Collections.Generic;

/// <summary>
/// 背包装备详细信息
/// </summary>
public class CSUIStoreHouseEquipDetailPanel : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and again in Show's load callback; OnDestroy clears it only while it still
	/// refers to this panel, so a newer instance is not wiped by an older one being destroyed.
	/// </summary>
	public static CSUIStoreHouseEquipDetailPanel instance { get; private set; }
	/// <summary>
	/// True from Awake until OnDestroy, which includes the time the object is deactivated by Awake
	/// and the whole drop animation before Destroy runs.
	/// </summary>
	public static bool isShow { get { return instance != null; } }
	
	/// <summary>
	/// Faded from 0 to 1 by BringPanel and back to 0 by DropPanel.
	/// </summary>
	[SerializeField] UIPanel m_panel;

    /// <summary>
    /// Slid between x = 1000 (off to the side) and x = 0 by the two tweens.
    /// </summary>
    [SerializeField] Transform m_contents;
	[SerializeField] UILabel m_equipedLimits;
	[SerializeField] UILabel m_introduction;
	[SerializeField] UILabel m_propertiesDescription;
	[SerializeField] UILabel m_suitDescription;
	/// <summary>
	/// One icon per suit part; icon i is shown or hidden through m_partIconParent[i], not through
	/// the sprite itself.
	/// </summary>
	[SerializeField] UISprite[] m_partIcons;

    /// <summary>
    /// Block moved down by however much the introduction text is taller than
    /// m_propertyInfoBaseDelta.
    /// </summary>
    [SerializeField] Transform m_propertyInfos;

    /// <summary>
    /// Suit block placed below every property row; hidden when the equipment has no suit.
    /// </summary>
    [SerializeField] Transform m_suitInfos;

    /// <summary>
    /// Template for the single item preview, created on the first refresh and kept until OnDestroy.
    /// </summary>
    [SerializeField] GameObject m_itemListEntry;
    [SerializeField] Transform m_itemParent;
    [SerializeField] CSFragmentFromWhereManager m_FragmentFromWhereManager;
    [SerializeField] UIScrollView m_scrollview;
    /// <summary>
    /// Parent of every cloned row from all three pools; all row offsets are local to it.
    /// </summary>
    [SerializeField] Transform m_PropertyTransform;
    [SerializeField] GameObject m_SplitLine;
    /// <summary>
    /// The three row templates are hidden in Awake and only their clones are ever shown.
    /// </summary>
    [SerializeField] CSUIAttributeValueItem m_AttributeItem;
    [SerializeField] CSUIEquipDetailAttributeContent m_ContenItem;
    [SerializeField] CSUIEquipDetailAttributeContent2 m_ContenItem2;
    /// <summary>
    /// Placed half a row below the growth rows, between them and the first formula line.
    /// </summary>
    [SerializeField] Transform m_Formula;
    
	/// <summary>
	/// 将要显示的装备信息
	/// </summary>
	CSDatabase.InventoryInfo m_inventoryInfo = null;
	/// <summary>
    /// 套装信息
	/// </summary>
	GameObject[] m_partIconParent;
    /// <summary>
    /// 碎片信息
    /// </summary>
    CSUIItemListEntry m_ItemEntry = null;
    /// <summary>
    /// Growth-factor rows, indexed by their position in the current refresh; entries are reused or
    /// hidden, never removed, until OnDestroy.
    /// </summary>
    private List<CSUIAttributeValueItem> m_AttributeItems = new List<CSUIAttributeValueItem>();
    /// <summary>
    /// Formula rows, indexed from zero after the growth rows (see nGrowthCount in RefreshInfo).
    /// </summary>
    private List<CSUIEquipDetailAttributeContent> m_ContentItems = new List<CSUIEquipDetailAttributeContent>();
    /// <summary>
    /// Percentage rows for crit level, crit damage and recovery, indexed by Content2Index.
    /// </summary>
    private List<CSUIEquipDetailAttributeContent2> m_ContentItem2s = new List<CSUIEquipDetailAttributeContent2>();

    /// <summary>
    /// Vertical step between growth and formula rows; row n sits 50 * n below its start point.
    /// </summary>
    private float m_DeltaPropertyEach = 50;
    /// <summary>
    /// Smaller vertical step used only between percentage rows.
    /// </summary>
    private float m_DeltaProperty2Each = 30;

    /// <summary>
    /// Printed height of the introduction that needs no shift; only height above this pushes the
    /// property block down.
    /// </summary>
    float m_propertyInfoBaseDelta = 22.0f;
	/// <summary>
	/// 可能的装备列表外围的位置
	/// </summary>
	Vector3 m_propertyInfoStartPosition;
	Vector3 m_suitInfoStartPosition;

    /// <summary>
    /// BBCode colour prefix taken from the introduction label's colour, filled in Awake and put in
    /// front of every description.
    /// </summary>
    string m_Color = null;
	void Awake ()
	{
		instance = this;

        // The label's colour is turned into a BBCode prefix and the label is set to white. NGUI
        // multiplies label colour with BBCode colour, so this keeps the prefix colour unchanged.
        m_Color = CSColor.GetBBCode(m_introduction.color);
        m_introduction.color = Color.white;
        
        // Caches each icon's parent object so RefreshInfo can show or hide whole part slots by
        // index.
        m_partIconParent = new GameObject[m_partIcons.Length];
        for (int i = 0; i < m_partIcons.Length; i++)
        {
            m_partIconParent[i] = m_partIcons[i].transform.parent.gameObject;
        }

        // Start positions are captured before any refresh moves these blocks. Each refresh
        // computes from them instead of the current positions, so offsets do not pile up across
        // repeated refreshes.
        m_propertyInfoStartPosition = m_propertyInfos.localPosition;
        m_suitInfoStartPosition = m_suitInfos.localPosition;

        m_AttributeItem.gameObject.SetActive(false);
        m_ContenItem.gameObject.SetActive(false);
        m_ContenItem2.gameObject.SetActive(false);

		// The panel starts inactive; BringPanel activates it once data is about to be shown.
		gameObject.SetActive(false);
	}

    /// <summary>
    /// Destroys the lazily made item entry and every pooled row clone, then drops the lists so
    /// nothing is held after the panel is gone.
    /// </summary>
    void OnDestroy()
    {
        if (m_ItemEntry != null)
        {
            Destroy(m_ItemEntry.gameObject);
            m_ItemEntry = null;
        }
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
        m_inventoryInfo = null;
        // Clears the static reference only if no other panel has taken it over.
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Looks up the equipment a fragment corresponds to and lays out every section from top to
    /// bottom. Each step's vertical offset depends on the counts from the steps before it, so the
    /// order of the sections matters. Returns early, leaving the previous content in place, when no
    /// equipment matches.
    /// </summary>
    void RefreshInfo(CSDatabase.FragmentInfo fragmentinfo)
    {
        // The fragment's m_correspondingEquipment id is what selects the equipment shown; the
        // fragment id itself is used only at the end, for the source list.
        CSDatabase.InventoryInfo inventoryInfo = CSDatabase.instance.GetInventoryInfoById(fragmentinfo.m_correspondingEquipment);
        if (inventoryInfo == null) return;
        // The preview entry is made once and re-initialised on later refreshes; if the clone lacks
        // a CSUIItemListEntry it is destroyed and the refresh stops.
        if (m_ItemEntry == null)
        {

            GameObject go = GameObject.Instantiate(m_itemListEntry) as GameObject;
            if (go != null)
            {
                m_ItemEntry = go.GetComponent<CSUIItemListEntry>();
                if (m_ItemEntry == null)
                {
                    Destroy(go);
                    return;
                }

                go.transform.parent = m_itemParent.transform;
                go.transform.localPosition = new Vector3(0, 0);
                go.transform.localScale = Vector3.one;
                // Removing the BoxCollider stops the preview from taking NGUI's collider-based
                // touch input.
                Destroy(go.GetComponent<BoxCollider>());

            }
            else
            {
                return;
            }
        }

        m_ItemEntry.Init(inventoryInfo, false);
        // Stored for later use in this method (description, suit id) and for OnDestroy to clear.
        m_inventoryInfo = inventoryInfo;

        // Picks the first colour when the player's level is below the required one. For example,
        // LV 8 against m_equippedLevel 10 picks (255, 60, 153); LV 10 or more picks (0, 60, 0).
        bool hasLimitLevel = CSDataCenter.m_PKRoleInfo.LV < inventoryInfo.m_equippedLevel;
        string color;
        if (hasLimitLevel)
            color = CSColor.GetBBCode(255, 60, 153);
        else
            color = CSColor.GetBBCode(0, 60, 0);
        string Req = Localization.Get("Boxer LV Req:");
        // Argument order is colour, label, level, so with a required level of 10 the text reads as
        // the colour code, then the localized label, then "10".
        m_equipedLimits.text = string.Format("{1}{2}{0}", inventoryInfo.m_equippedLevel, color, Req);
        // The prefix from Awake colours the description text.
        m_introduction.text = m_Color + m_inventoryInfo.m_description;

        // Example: if the introduction prints 66 units tall, the delta is 66 - 22 = 44, and the
        // property block sits 44 below its start position. A one-line text shorter than 22 gives a
        // negative delta and moves the block up.
        float propertyInfoDelta = m_introduction.printedSize.y - m_propertyInfoBaseDelta;
		m_propertyInfos.localPosition = 
			new Vector3(m_propertyInfoStartPosition.x, m_propertyInfoStartPosition.y - propertyInfoDelta);

        // Maps the equipment level to a zero-based index into m_levelAddition, clamped so that
        // level 0 or 1 both read index 0.
        int Lv = inventoryInfo.m_lv - 1;
        if (Lv < 0)
            Lv = 0;
        int nIndex = 0;
        // Eight factors, in the same slot order as the switch cases and the eight formula rows
        // below: slots 0–4 for Jab, Hook, Upper, Spirit, Vigor, and slots 5–7 for the three
        // defenses.
        float[] propertyFactors = new float[8];
        for (int i = 0; i < propertyFactors.Length; i++)
        {
            propertyFactors[i] = 0;
        }
        // Each entry of the level's list is a factor for one slot; the list's count decides how
        // many slots are read.
        for (int i = 0; i < inventoryInfo.m_levelAddition[Lv].Count; i++)
        {

            // Slots 0–4 get a row when their factor is at least 1, with the value printed in
            // FFC800.
            if (i <= 4 && inventoryInfo.m_levelAddition[Lv][i] >= 1)
            {
                CSUIAttributeValueItem AttributeItem = null;
                // Reuses the pooled row at the current row number, or clones the template and adds
                // it to the pool when the pool is too short.
                if (nIndex < m_AttributeItems.Count)
                {
                    AttributeItem = m_AttributeItems[nIndex];
                    AttributeItem.gameObject.SetActive(true);
                }
                else
                {
                    GameObject go = GameObject.Instantiate(m_AttributeItem.gameObject) as GameObject;
                    go.SetActive(true);
                    go.transform.parent = m_PropertyTransform;
                    go.transform.localScale = Vector3.one;
                    AttributeItem = go.GetComponent<CSUIAttributeValueItem>();
                    // A clone without the row component is discarded, and this slot gets no row.
                    if (AttributeItem == null)
                    {
                        GameObject.Destroy(go);
                        continue;
                    }
                    m_AttributeItems.Add(AttributeItem);
                }
                // Example: the third shown growth row (nIndex 2) sits at y = -100.
                AttributeItem.transform.localPosition = Vector3.down * m_DeltaPropertyEach * nIndex;
                
                switch(i)
                {
                    case 0:
                        AttributeItem.ShowIcon(CSDatabase.PropertyCode.Jab, 0, -1, true);
                        AttributeItem.m_PropertyValue.text = string.Format("[FFFFFF]{0}:[FFC800]{1}", Localization.Get("Grow_Jab"),inventoryInfo.m_levelAddition[Lv][i]);
                        break;
                    case 1:
                        AttributeItem.ShowIcon(CSDatabase.PropertyCode.Hook, 0, -1, true);
                        AttributeItem.m_PropertyValue.text = string.Format("[FFFFFF]{0}:[FFC800]{1}",Localization.Get("Grow_Hook"), inventoryInfo.m_levelAddition[Lv][i]);
                        break;
                    case 2:
                        AttributeItem.ShowIcon(CSDatabase.PropertyCode.Upper, 0, -1, true);
                        AttributeItem.m_PropertyValue.text = string.Format("[FFFFFF]{0}:[FFC800]{1}",Localization.Get("Grow_UpperCut"), inventoryInfo.m_levelAddition[Lv][i]);
                        break;
                    case 3:
                        AttributeItem.ShowIcon(CSDatabase.PropertyCode.Spirit, 0, -1, true);
                        AttributeItem.m_PropertyValue.text = string.Format("[FFFFFF]{0}:[FFC800]{1}",Localization.Get("Grow_Spirit"), inventoryInfo.m_levelAddition[Lv][i]);
                        break;
                    case 4:
                        AttributeItem.ShowIcon(CSDatabase.PropertyCode.Vigor, 0, -1, true);
                        AttributeItem.m_PropertyValue.text = string.Format("[FFFFFF]{0}:[FFC800]{1}", Localization.Get("Grow_Vigor"),inventoryInfo.m_levelAddition[Lv][i]);
                        break;
                    case 5:
                        AttributeItem.ShowIcon(CSDatabase.PropertyCode.Defense_Jab, 0, -1, true);
                        AttributeItem.m_PropertyValue.text = string.Format("[FFFFFF]{0}:[FFC800]{1}", Localization.Get("Jab_Grow_Defense"), inventoryInfo.m_levelAddition[Lv][i]);
                        break;
                    case 6:
                        AttributeItem.ShowIcon(CSDatabase.PropertyCode.Defense_Hook, 0, -1, true);
                        AttributeItem.m_PropertyValue.text = string.Format("[FFFFFF]{0}:[FFC800]{1}", Localization.Get("Hook_Grow_Defense"), inventoryInfo.m_levelAddition[Lv][i]);
                        break;
                    case 7:
                        AttributeItem.ShowIcon(CSDatabase.PropertyCode.Defense_Upper, 0, -1, true);
                        AttributeItem.m_PropertyValue.text = string.Format("[FFFFFF]{0}:[FFC800]{1}", Localization.Get("UpperCut_Grow_Defense"), inventoryInfo.m_levelAddition[Lv][i]);
                        break;
                }
                // Kept for the formula rows below, which print it as the multiplier.
                propertyFactors[i] = inventoryInfo.m_levelAddition[Lv][i];
                AttributeItem.m_PropertyValue.color = Color.white;
                nIndex++;
            }
            else if (i <= 7 && inventoryInfo.m_levelAddition[Lv][i] > 1)
            {
                // Only slots 5–7 get here, since a slot 0–4 value below 1 also fails "> 1". These
                // need a factor strictly above 1, so 1 shows no row.
                CSUIAttributeValueItem AttributeItem = null;
                if (nIndex < m_AttributeItems.Count)
                {
                    AttributeItem = m_AttributeItems[nIndex];
                    AttributeItem.gameObject.SetActive(true);
                }
                else
                {
                    GameObject go = GameObject.Instantiate(m_AttributeItem.gameObject) as GameObject;
                    go.SetActive(true);
                    go.transform.parent = m_PropertyTransform;
                    go.transform.localScale = Vector3.one;
                    AttributeItem = go.GetComponent<CSUIAttributeValueItem>();
                    if (AttributeItem == null)
                    {
                        GameObject.Destroy(go);
                        continue;
                    }
                    m_AttributeItems.Add(AttributeItem);
                }
                AttributeItem.transform.localPosition = Vector3.down * m_DeltaPropertyEach * nIndex;

                switch (i)
                {
                    case 0:
                        AttributeItem.ShowIcon(CSDatabase.PropertyCode.Jab, 0, -1, true);
                        // Same row layout as the first branch, but the value is printed in AF40AF
                        // instead of FFC800.
                        AttributeItem.m_PropertyValue.text = string.Format("[FFFFFF]{0}:[AF40AF]{1}", Localization.Get("Grow_Jab"),inventoryInfo.m_levelAddition[Lv][i]);
                        break;
                    case 1:
                        AttributeItem.ShowIcon(CSDatabase.PropertyCode.Hook, 0, -1, true);
                        AttributeItem.m_PropertyValue.text = string.Format("[FFFFFF]{0}:[AF40AF]{1}", Localization.Get("Grow_Hook"),inventoryInfo.m_levelAddition[Lv][i]);
                        break;
                    case 2:
                        AttributeItem.ShowIcon(CSDatabase.PropertyCode.Upper, 0, -1, true);
                        AttributeItem.m_PropertyValue.text = string.Format("[FFFFFF]{0}:[AF40AF]{1}", Localization.Get("Grow_UpperCut"), inventoryInfo.m_levelAddition[Lv][i]);
                        break;
                    case 3:
                        AttributeItem.ShowIcon(CSDatabase.PropertyCode.Spirit, 0, -1, true);
                        AttributeItem.m_PropertyValue.text = string.Format("[FFFFFF]{0}:[AF40AF]{1}", Localization.Get("Grow_Spirit"), inventoryInfo.m_levelAddition[Lv][i]);
                        break;
                    case 4:
                        AttributeItem.ShowIcon(CSDatabase.PropertyCode.Vigor, 0, -1, true);
                        AttributeItem.m_PropertyValue.text = string.Format("[FFFFFF]{0}:[AF40AF]{1}", Localization.Get("Grow_Vigor"), inventoryInfo.m_levelAddition[Lv][i]);
                        break;
                    case 5:
                        AttributeItem.ShowIcon(CSDatabase.PropertyCode.Defense_Jab, 0, -1, true);
                        AttributeItem.m_PropertyValue.text = string.Format("[FFFFFF]{0}:[AF40AF]{1}", Localization.Get("Jab_Grow_Defense"), inventoryInfo.m_levelAddition[Lv][i]);
                        break;
                    case 6:
                        AttributeItem.ShowIcon(CSDatabase.PropertyCode.Defense_Hook, 0, -1, true);
                        AttributeItem.m_PropertyValue.text = string.Format("[FFFFFF]{0}:[AF40AF]{1}", Localization.Get("Hook_Grow_Defense"), inventoryInfo.m_levelAddition[Lv][i]);
                        break;
                    case 7:
                        AttributeItem.ShowIcon(CSDatabase.PropertyCode.Defense_Upper, 0, -1, true);
                        AttributeItem.m_PropertyValue.text = string.Format("[FFFFFF]{0}:[AF40AF]{1}", Localization.Get("UpperCut_Grow_Defense"), inventoryInfo.m_levelAddition[Lv][i]);
                        break;
                }
                propertyFactors[i] = inventoryInfo.m_levelAddition[Lv][i];
                AttributeItem.m_PropertyValue.color = Color.white;
                nIndex++;
            }
            else
            {
                // Slots without a row still record their factor, so a defense factor of exactly 1
                // still appears as "x 1" in its formula line.
                propertyFactors[i] = inventoryInfo.m_levelAddition[Lv][i];
            }
        }
        // Hides pooled growth rows left over from a refresh that showed more of them.
        for (int i = nIndex; i < m_AttributeItems.Count; i++)
        {
            m_AttributeItems[i].gameObject.SetActive(false);
        }
        // With growth rows, layout starts 10 units up and a split line goes under them. With none,
        // it starts 35 units up and the line is hidden, so the formula rows move up into the empty
        // space.
        Vector3 ContentStart = Vector3.up * 10;
        if (nIndex <= 0)
        {
            m_SplitLine.SetActive(false);
            ContentStart = Vector3.up * 35;
        }
        else
        {
            m_SplitLine.SetActive(true);
            // Example: with 2 growth rows the split line sits at y = 10 - 100 = -90.
            m_SplitLine.transform.localPosition = ContentStart + Vector3.down * m_DeltaPropertyEach * nIndex;
        }
        // Example: with 2 growth rows the formula marker sits at y = 10 - 50 * 2.5 = -115.
        m_Formula.localPosition = ContentStart + Vector3.down * m_DeltaPropertyEach * (nIndex + 0.5f);
        CSPropertyValue BaseValues = new CSPropertyValue();
        // The equipment's base property values are the start of the "base" number in each formula
        // line.
        BaseValues.Add(inventoryInfo.m_EquipBaseProperty);

        CSPropertyValue accProperty = new CSPropertyValue();
        // m_prop is added on top of the base values below.
        accProperty.AddAttribute(inventoryInfo.m_prop);

        CSPropertyValue starproperty = new CSPropertyValue();

        // Slots with a null or empty entry are skipped.
        foreach (string slot in inventoryInfo.Slot)
        {
            if (!string.IsNullOrEmpty(slot))
            {
                CSDataCenter.AddPropertyValue(starproperty, slot);
            }
        }

        // The base and the prop values are summed into BaseValues, which is the left-hand value
        // printed after "=" in each formula line; starproperty is built here but not read again.
        BaseValues.Add(accProperty);


        // The one variable is reused by all eight formula-row blocks that follow.
        CSUIEquipDetailAttributeContent ContentItem = null;
        // Number of growth rows; subtracting it from nIndex gives the formula-row pool index,
        // while nIndex itself keeps counting for positions.
        int nGrowthCount = nIndex;
        // Current totals for the equipment (second argument 0); a formula row is shown only for a
        // stat whose total is non-zero.
        CSPropertyValue nowvalues = CSDataCenter.GetEquipmentPropertyValue(inventoryInfo.m_id, 0);
        // The eight blocks below share one pattern: take or clone a row, place it, set its icon
        // and name, and print current = base x factor.
        if (nowvalues.Jab != 0)
        {
            // Content rows are looked up by their own count, starting at zero after the growth
            // rows, while their positions follow the running row number.
            if (nIndex - nGrowthCount < m_ContentItems.Count)
            {
                // Example: with 2 growth rows, the first formula row shown uses m_ContentItems[0]
                // and the second uses [1].
                ContentItem = m_ContentItems[nIndex - nGrowthCount];
            }
            else
            {
                GameObject go = GameObject.Instantiate(m_ContenItem.gameObject) as GameObject;
                go.SetActive(true);
                go.transform.parent = m_PropertyTransform;
                go.transform.localScale = Vector3.one;
                // Position is also set below for every shown row, pooled or new.
                go.transform.localPosition = ContentStart + Vector3.down * m_DeltaPropertyEach * (nIndex + 1.5f);
                ContentItem = go.GetComponent<CSUIEquipDetailAttributeContent>();
                m_ContentItems.Add(ContentItem);
            }
            ContentItem.gameObject.SetActive(true);
            // Example: with 2 growth rows, the first formula row sits at y = 10 - 50 * 3.5 = -165,
            // one and a half rows below the last growth row.
            ContentItem.transform.localPosition = ContentStart + Vector3.down * m_DeltaPropertyEach * (nIndex + 1.5f);
            ContentItem.ShowIcon(CSDatabase.PropertyCode.Jab, 0, -1, true);
            ContentItem.m_PropertyValue.color = Color.white;
            ContentItem.m_PropertyName.text = Localization.Get("JabAttackPower");
            // Both totals are cut to int, the factor is not. For example, a current Jab of 150.7,
            // a base of 50.2 and factor 3 print "150 = 50 x 3".
            ContentItem.m_PropertyValue.text = string.Format("[FFFFFF]{0}{1}[FFC800]{2}[-]", (int)nowvalues.Jab, " = " + (int)BaseValues.Jab + " x ", propertyFactors[0]);
            // nIndex keeps counting across formula rows so each shown row gets the next position
            // down.
            nIndex++;
        }
        if (nowvalues.Hook != 0)
        {
            if (nIndex - nGrowthCount < m_ContentItems.Count)
            {
                ContentItem = m_ContentItems[nIndex - nGrowthCount];
            }
            else
            {
                GameObject go = GameObject.Instantiate(m_ContenItem.gameObject) as GameObject;
                go.SetActive(true);
                go.transform.parent = m_PropertyTransform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = ContentStart + Vector3.down * m_DeltaPropertyEach * (nIndex + 1.5f);
                ContentItem = go.GetComponent<CSUIEquipDetailAttributeContent>();
                m_ContentItems.Add(ContentItem);
            }
            ContentItem.gameObject.SetActive(true);
            ContentItem.transform.localPosition = ContentStart + Vector3.down * m_DeltaPropertyEach * (nIndex + 1.5f);
            ContentItem.ShowIcon(CSDatabase.PropertyCode.Hook, 0, -1, true);
            ContentItem.m_PropertyValue.color = Color.white;
            ContentItem.m_PropertyName.text = Localization.Get("HookAttackPower");
            ContentItem.m_PropertyValue.text = string.Format("[FFFFFF]{0}{1}[FFC800]{2}[-]", (int)nowvalues.Hook, " = " + (int)BaseValues.Hook + " x ", propertyFactors[1]);
            nIndex++;
        }
        if (nowvalues.Upper != 0)
        {
            if (nIndex - nGrowthCount < m_ContentItems.Count)
            {
                ContentItem = m_ContentItems[nIndex - nGrowthCount];
            }
            else
            {
                GameObject go = GameObject.Instantiate(m_ContenItem.gameObject) as GameObject;
                go.SetActive(true);
                go.transform.parent = m_PropertyTransform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = ContentStart + Vector3.down * m_DeltaPropertyEach * (nIndex + 1.5f);
                ContentItem = go.GetComponent<CSUIEquipDetailAttributeContent>();
                m_ContentItems.Add(ContentItem);
            }
            ContentItem.gameObject.SetActive(true);
            ContentItem.transform.localPosition = ContentStart + Vector3.down * m_DeltaPropertyEach * (nIndex + 1.5f);
            ContentItem.ShowIcon(CSDatabase.PropertyCode.Upper, 0, -1, true);
            ContentItem.m_PropertyValue.color = Color.white;
            ContentItem.m_PropertyName.text = Localization.Get("UpperCutAttackPower");
            ContentItem.m_PropertyValue.text = string.Format("[FFFFFF]{0}{1}[FFC800]{2}[-]", (int)nowvalues.Upper, " = " + (int)BaseValues.Upper + " x ", propertyFactors[2]);
            nIndex++;
        }
        if (nowvalues.Spirit != 0)
        {
            if (nIndex - nGrowthCount < m_ContentItems.Count)
            {
                ContentItem = m_ContentItems[nIndex - nGrowthCount];
            }
            else
            {
                GameObject go = GameObject.Instantiate(m_ContenItem.gameObject) as GameObject;
                go.SetActive(true);
                go.transform.parent = m_PropertyTransform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = ContentStart + Vector3.down * m_DeltaPropertyEach * (nIndex + 1.5f);
                ContentItem = go.GetComponent<CSUIEquipDetailAttributeContent>();
                m_ContentItems.Add(ContentItem);
            }
            ContentItem.gameObject.SetActive(true);
            ContentItem.transform.localPosition = ContentStart + Vector3.down * m_DeltaPropertyEach * (nIndex + 1.5f);
            ContentItem.ShowIcon(CSDatabase.PropertyCode.Spirit, 0, -1, true);
            ContentItem.m_PropertyValue.color = Color.white;
            ContentItem.m_PropertyName.text = Localization.Get("SpiritPower");
            ContentItem.m_PropertyValue.text = string.Format("[FFFFFF]{0}{1}[FFC800]{2}[-]", (int)nowvalues.Spirit, " = " + (int)BaseValues.Spirit + " x ", propertyFactors[3]);
            nIndex++;
        }
        if (nowvalues.Vigor != 0)
        {
            if (nIndex - nGrowthCount < m_ContentItems.Count)
            {
                ContentItem = m_ContentItems[nIndex - nGrowthCount];
            }
            else
            {
                GameObject go = GameObject.Instantiate(m_ContenItem.gameObject) as GameObject;
                go.SetActive(true);
                go.transform.parent = m_PropertyTransform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = ContentStart + Vector3.down * m_DeltaPropertyEach * (nIndex + 1.5f);
                ContentItem = go.GetComponent<CSUIEquipDetailAttributeContent>();
                m_ContentItems.Add(ContentItem);
            }
            ContentItem.gameObject.SetActive(true);
            ContentItem.transform.localPosition = ContentStart + Vector3.down * m_DeltaPropertyEach * (nIndex + 1.5f);
            ContentItem.ShowIcon(CSDatabase.PropertyCode.Vigor, 0, -1, true);
            ContentItem.m_PropertyValue.color = Color.white;
            ContentItem.m_PropertyName.text = Localization.Get("VigorPower");
            ContentItem.m_PropertyValue.text = string.Format("[FFFFFF]{0}{1}[FFC800]{2}[-]", (int)nowvalues.Vigor, " = " + (int)BaseValues.Vigor + " x ", propertyFactors[4]);
            nIndex++;
        }
        if (nowvalues.Defense_Jab != 0)
        {
            if (nIndex - nGrowthCount < m_ContentItems.Count)
            {
                ContentItem = m_ContentItems[nIndex - nGrowthCount];
            }
            else
            {
                GameObject go = GameObject.Instantiate(m_ContenItem.gameObject) as GameObject;
                go.SetActive(true);
                go.transform.parent = m_PropertyTransform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = ContentStart + Vector3.down * m_DeltaPropertyEach * (nIndex + 1.5f);
                ContentItem = go.GetComponent<CSUIEquipDetailAttributeContent>();
                m_ContentItems.Add(ContentItem);
            }
            ContentItem.gameObject.SetActive(true);
            ContentItem.transform.localPosition = ContentStart + Vector3.down * m_DeltaPropertyEach * (nIndex + 1.5f);
            ContentItem.ShowIcon(CSDatabase.PropertyCode.Defense_Jab, 0, -1, true);
            ContentItem.m_PropertyValue.color = Color.white;
            ContentItem.m_PropertyName.text = Localization.Get("DefendJabPower");
            ContentItem.m_PropertyValue.text = string.Format("[FFFFFF]{0}{1}[FFC800]{2}[-]", (int)nowvalues.Defense_Jab, " = " + (int)BaseValues.Defense_Jab + " x ", propertyFactors[5]);
            nIndex++;
        }
        if (nowvalues.Defense_Hook != 0)
        {
            if (nIndex - nGrowthCount < m_ContentItems.Count)
            {
                ContentItem = m_ContentItems[nIndex - nGrowthCount];
            }
            else
            {
                GameObject go = GameObject.Instantiate(m_ContenItem.gameObject) as GameObject;
                go.SetActive(true);
                go.transform.parent = m_PropertyTransform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = ContentStart + Vector3.down * m_DeltaPropertyEach * (nIndex + 1.5f);
                ContentItem = go.GetComponent<CSUIEquipDetailAttributeContent>();
                m_ContentItems.Add(ContentItem);
            }
            ContentItem.gameObject.SetActive(true);
            ContentItem.transform.localPosition = ContentStart + Vector3.down * m_DeltaPropertyEach * (nIndex + 1.5f);
            ContentItem.ShowIcon(CSDatabase.PropertyCode.Defense_Hook, 0, -1, true);
            ContentItem.m_PropertyValue.color = Color.white;
            ContentItem.m_PropertyName.text = Localization.Get("DefendHookPower");
            ContentItem.m_PropertyValue.text = string.Format("[FFFFFF]{0}{1}[FFC800]{2}[-]", (int)nowvalues.Defense_Hook, " = " + (int)BaseValues.Defense_Hook + " x ", propertyFactors[6]);
            nIndex++;
        }
        if (nowvalues.Defense_Upper != 0)
        {
            if (nIndex - nGrowthCount < m_ContentItems.Count)
            {
                ContentItem = m_ContentItems[nIndex - nGrowthCount];
            }
            else
            {
                GameObject go = GameObject.Instantiate(m_ContenItem.gameObject) as GameObject;
                go.SetActive(true);
                go.transform.parent = m_PropertyTransform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = ContentStart + Vector3.down * m_DeltaPropertyEach * (nIndex + 1.5f);
                ContentItem = go.GetComponent<CSUIEquipDetailAttributeContent>();
                m_ContentItems.Add(ContentItem);
            }
            ContentItem.gameObject.SetActive(true);
            ContentItem.transform.localPosition = ContentStart + Vector3.down * m_DeltaPropertyEach * (nIndex + 1.5f);
            ContentItem.ShowIcon(CSDatabase.PropertyCode.Defense_Upper, 0, -1, true);
            ContentItem.m_PropertyValue.color = Color.white;
            ContentItem.m_PropertyName.text = Localization.Get("DefendUpperCutPower");
            ContentItem.m_PropertyValue.text = string.Format("[FFFFFF]{0}{1}[FFC800]{2}[-]", (int)nowvalues.Defense_Upper, " = " + (int)BaseValues.Defense_Upper + " x ", propertyFactors[7]);
            nIndex++;
        }
        // Pooled content rows beyond this refresh's count are hidden; rows that are reused are
        // set active again where they are filled.
        for (int i = nIndex - nGrowthCount; i < m_ContentItems.Count; i++)
        {
            // Formula rows beyond those shown this time are hidden.
            m_ContentItems[i].gameObject.SetActive(false);
        }
        // Percentage rows count from zero on their own but are placed below all growth and formula
        // rows.
        int Content2Index = 0;
        CSUIEquipDetailAttributeContent2 ContentItem2 = null;
        // The three blocks below print a level and what it is worth, by filling "##" in a
        // localized text with the scaled value.
        if (nowvalues.CritLV != 0)
        {
            // These pooled rows are looked up by Content2Index, which also drives their offsets.
            if (Content2Index < m_ContentItem2s.Count)
            {
                ContentItem2 = m_ContentItem2s[Content2Index];
            }
            else
            {
                GameObject go = GameObject.Instantiate(m_ContenItem2.gameObject) as GameObject;
                go.SetActive(true);
                go.transform.parent = m_PropertyTransform;
                go.transform.localScale = Vector3.one;
                // Offset is the rows above at 50 each, plus one and a half rows, plus 30 per
                // earlier percentage row.
                go.transform.localPosition = ContentStart + Vector3.down * m_DeltaPropertyEach * (nIndex + 1.5f)
                    + Vector3.down * m_DeltaProperty2Each * Content2Index;
                ContentItem2 = go.GetComponent<CSUIEquipDetailAttributeContent2>();
                m_ContentItem2s.Add(ContentItem2);
            }
            ContentItem2.gameObject.SetActive(true);
            // Example: with nIndex 5 and this as the second percentage row, y = 10 - 50 * 6.5 - 30
            // = -345.
            ContentItem2.transform.localPosition = ContentStart + Vector3.down * m_DeltaPropertyEach * (nIndex + 1.5f)
                + Vector3.down * m_DeltaProperty2Each * Content2Index;
            ContentItem2.m_PropertyName.text = Localization.Get("CriticalLevel");
            string AddValue = Localization.Get("AddPercentage");
            // Half the crit level, cut to int: CritLV 30 gives "15", CritLV 7 gives "3".
            AddValue = AddValue.Replace("##",((int)(nowvalues.CritLV * 0.5f)).ToString());
            ContentItem2.m_PropertyValue.text = (int)nowvalues.CritLV + " = " + AddValue;
            Content2Index++;
        }
        if (nowvalues.CritDamage != 0)
        {
            if (Content2Index < m_ContentItem2s.Count)
            {
                ContentItem2 = m_ContentItem2s[Content2Index];
            }
            else
            {
                GameObject go = GameObject.Instantiate(m_ContenItem2.gameObject) as GameObject;
                go.SetActive(true);
                go.transform.parent = m_PropertyTransform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = ContentStart + Vector3.down * m_DeltaPropertyEach * (nIndex + 1.5f)
                    + Vector3.down * m_DeltaProperty2Each * Content2Index;
                ContentItem2 = go.GetComponent<CSUIEquipDetailAttributeContent2>();
                m_ContentItem2s.Add(ContentItem2);
            }
            ContentItem2.gameObject.SetActive(true);
            ContentItem2.transform.localPosition = ContentStart + Vector3.down * m_DeltaPropertyEach * (nIndex + 1.5f)
                + Vector3.down * m_DeltaProperty2Each * Content2Index;
            ContentItem2.m_PropertyName.text = Localization.Get("CriticalDamageLevel");
            string Value = Localization.Get("AddDamagePercentage");
            // A quarter of the crit damage level, cut to int: 30 gives "7".
            Value = Value.Replace("##", ((int)(nowvalues.CritDamage * 0.25f)).ToString());
            ContentItem2.m_PropertyValue.text = (int)nowvalues.CritDamage + " = " + Value;
            Content2Index++;
        }

        if (nowvalues.BloodReply != 0)
        {
            if (Content2Index < m_ContentItem2s.Count)
            {
                ContentItem2 = m_ContentItem2s[Content2Index];
            }
            else
            {
                GameObject go = GameObject.Instantiate(m_ContenItem2.gameObject) as GameObject;
                go.SetActive(true);
                go.transform.parent = m_PropertyTransform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = ContentStart + Vector3.down * m_DeltaPropertyEach * (nIndex + 1.5f)
                    + Vector3.down * m_DeltaProperty2Each * Content2Index;
                ContentItem2 = go.GetComponent<CSUIEquipDetailAttributeContent2>();
                m_ContentItem2s.Add(ContentItem2);
            }
            ContentItem2.gameObject.SetActive(true);
            ContentItem2.transform.localPosition = ContentStart + Vector3.down * m_DeltaPropertyEach * (nIndex + 1.5f)
                + Vector3.down * m_DeltaProperty2Each * Content2Index;
            ContentItem2.m_PropertyName.text = Localization.Get("RecoverLevel");
            string Value = Localization.Get("RecoverPerSecond");
            // One fiftieth of the recovery level, cut to int: 120 gives "2", and a value below 50
            // gives "0".
            Value = Value.Replace("##", ((int)(nowvalues.BloodReply * 0.02f)).ToString());
            ContentItem2.m_PropertyValue.text = (int)nowvalues.BloodReply + " = " + Value;
            Content2Index++;
        }
        // Hides percentage rows left over from a refresh that showed more of them.
        for (int i = Content2Index; i < m_ContentItem2s.Count; i++)
        {
            m_ContentItem2s[i].gameObject.SetActive(false);
        }
        // Total height of the rows shown. Example: 5 growth and formula rows and 2 percentage rows
        // give 50 * 6 + 30 * 2 = 360.
        float Offest = m_DeltaPropertyEach * (nIndex + 1) + m_DeltaProperty2Each * Content2Index;
        int partIndex = 0;
        // Looked up through m_inventoryInfo, which this refresh just set.
        CSDatabase.SuitInfo suitInfo = CSDatabase.instance.GetSuitInfoById(m_inventoryInfo.m_suitId);

		if(suitInfo != null)
		{
			m_suitInfos.gameObject.SetActive(true);
			// The suit block moves down by the introduction's extra height and by the row height
			// from Offest, on top of its captured start position and ContentStart.
			m_suitInfos.localPosition = ContentStart + 
				new Vector3(m_suitInfoStartPosition.x, (m_suitInfoStartPosition.y - propertyInfoDelta) - Offest);

            if (suitInfo.m_skillInfo != null)
            {
                m_suitDescription.text = suitInfo.m_skillInfo.m_description;
            }
            else
            {
                m_suitDescription.text = string.Empty;
            }
 			// Reads suitInfo.m_equip[i] for every icon slot, so m_equip needs at least as many
 			// entries as m_partIcons.
 			for (int i = 0; i < m_partIcons.Length; i++)
 			{
                CSDatabase.InventoryInfo partInventoryInfo = CSDatabase.instance.GetInventoryInfoById(suitInfo.m_equip[i]);
 				if(partInventoryInfo != null)
				{
					// Icons are filled in order through partIndex, so a part id that resolves to
					// nothing leaves no gap: the next found part takes its slot.
					m_partIconParent[partIndex].SetActive(true);
                    CSCommonFunctionScript.SetSpriteIconAuto(m_partIcons[partIndex], partInventoryInfo.m_icon);
                    partIndex++;
				}
 			}
		}
		else
		{
			// With no suit, the block is reset and hidden; the loop below then hides every part
			// slot, since partIndex is still 0.
			m_suitInfos.localPosition = Vector3.zero;
			m_suitInfos.gameObject.SetActive(false);
			m_suitDescription.text = string.Empty;
		}
  
        // Hides the slots not filled this time, including those left over from a suit with more
        // parts.
        for (; partIndex < m_partIcons.Length; partIndex++)
        {
            m_partIconParent[partIndex].SetActive(false);
        }
        // Fills the source list for the fragment's own id, not the equipment's.
        m_FragmentFromWhereManager.SetData(fragmentinfo.m_id);
	}

    //显示面板
    void BringPanel(CSDatabase.FragmentInfo inventoryInfo)
    {
		// Activates before refreshing. The layout reads the introduction's printedSize, which is
		// measured on the active label.
		gameObject.SetActive(true);
        RefreshInfo(inventoryInfo);

		// Alpha is reset to 0 and any running tween on the panel is killed before fading in again.
		// This also stops a fade-out started by DropPanel.
		m_panel.alpha = 0;
		HOTween.Kill(m_panel);
		HOTween.To(m_panel, 0.5f, new TweenParms()
			.Prop("alpha", 1.0f)
			.Ease(EaseType.Linear).AutoKill());

        // Contents start 1000 units to the side and tween to the absolute position (0, 0); Kill
        // stops any running slide, including DropPanel's, whose completion would destroy the
        // panel.
        m_contents.localPosition = new Vector3(1000.0f, 0);
		HOTween.Kill(m_contents);
		HOTween.To(m_contents, 0.5f, new TweenParms()
			.Prop("localPosition", new Vector3(0, 0), false)
			.Ease(EaseType.EaseInOutBack).OnComplete(()=>{
            // Once the slide ends, both scroll views are moved one unit up.
            m_FragmentFromWhereManager.m_ScrollView.MoveRelative(Vector3.up);
            m_scrollview.MoveRelative(Vector3.up);
        	}).AutoKill());
	}
	
	//抽回面板
	public void DropPanel()
	{
		// Fades out over the same 0.5 seconds used to bring the panel in.
		HOTween.Kill(m_panel);
		HOTween.To(m_panel, 0.5f, new TweenParms()
			.Prop("alpha", 0)
			.Ease(EaseType.Linear).AutoKill());

		HOTween.Kill(m_contents);
		// Slides the contents back out to x = 1000 with the same easing used to bring them in.
		HOTween.To(m_contents, 0.5f, new TweenParms()
		    .Prop("localPosition", new Vector3(1000.0f, 0, 0))
			.Ease(EaseType.EaseInOutBack)
			.OnComplete(() =>
			            {
			// The panel is destroyed only after the slide-out ends, so instance and isShow stay
			// set for those 0.5 seconds.
			Destroy(gameObject);
		}).AutoKill());
	}

	public static void Hide()
	{
		// Does nothing when no panel exists.
		if(instance != null)
		{
			instance.DropPanel();
		}
	}

    public static void Show(CSDatabase.FragmentInfo info)
	{
		if(instance == null)
		{
			// With no instance, the UI is loaded by name and the callback takes the loaded
			// object's component as the instance before showing the fragment. Otherwise the
			// existing panel is refreshed and animated in again.
			CSUIsManager.s_LoadChildUI("InterfaceStoreHouseEquipDetail", (go) =>
			           {
                go.transform.localScale = Vector3.one;
                instance = go.GetComponent<CSUIStoreHouseEquipDetailPanel>();
				instance.BringPanel(info);
            });
		}
		else
		{
			instance.BringPanel(info);
		}
	}
}
