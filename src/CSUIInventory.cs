/*
 * Drives a singleton inventory list panel that shows either skill entries or equipment entries for
 * one category, reusing pooled row objects across category switches. BringPanel activates the
 * object, fills the list through CreateItems and slides the contents in with a HOTween tween;
 * DropPanel slides them out and deactivates the object when the tween completes. A tap goes
 * through ChangeSelectedItem for a preview or through ChangeEquipItem, which shows a wait
 * indicator and sends an equip, take-off or skill request. The matching response handler,
 * subscribed only while the panel is enabled, hides the indicator and then either shows an error
 * message or promotes the pending item to the confirmed one and refreshes the rows. The file also
 * holds ordering helpers that reorder an equipment list by worn, owned, wearable, stat and
 * fragment state.
 */
using UnityEngine;
using Holoville.HOTween;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Registered as a static singleton through instance, and several methods call back through
/// instance rather than through this.
/// </summary>
public class CSUIInventory : MonoBehaviour
{
    /// <summary>
    /// Prefab cloned only for row 0 of an equipment list, the row initialised with null info;
    /// ChangeEquipItem turns a tap on that row into a take-off request.
    /// </summary>
    [SerializeField]
	private GameObject m_inventoryItemTakeOff = null;
	/// <summary>
	/// Prefab cloned for every equipment row after the first, so m_items holds one take-off clone
	/// at index 0 followed by clones of this prefab.
	/// </summary>
	[SerializeField]
	private GameObject m_inventoryItemEquipment = null;
    /// <summary>
    /// Prefab cloned for skill rows, which live in their own pool m_SkillItems, so skill and
    /// equipment clones never share indices.
    /// </summary>
    [SerializeField]
    private GameObject m_inventoryItemSkill = null;
	/// <summary>
	/// Supplies the ordered equipment list through GetSorting, and CreateItems lays out rows in
	/// exactly the order it returns.
	/// </summary>
	[SerializeField]
	private CSSortingEquipTable m_CSSorintEquipTable = null;
	/// <summary>
	/// Transform that BringPanel and DropPanel slide sideways; its position captured in Awake is
	/// the resting point for both tweens.
	/// </summary>
	[SerializeField]
    private Transform       m_contents = null;
	/// <summary>
	/// Scroll view that parents every cloned row; its position is reset after each fill, and it is
	/// disabled during a tutorial until TutorialFinishCallback turns it back on.
	/// </summary>
	[SerializeField]
	private UIScrollView m_listPanel = null;
	/// <summary>
	/// Origin and step for equipment rows, which form one column: row n sits at m_basePos plus
	/// (m_offset.x, n * m_offset.y), so row 2 with an offset of (10, -120) lands at base plus (10,
	/// -240).
	/// </summary>
	[SerializeField]
    Vector3 m_basePos = Vector3.zero;
    [SerializeField]
    Vector2 m_offset = Vector2.zero;
    [SerializeField]
    Vector3 m_basePosSkill = Vector3.zero;
    [SerializeField]
    Vector2 m_offsetSkill = Vector2.zero;

    /// <summary>
    /// Pooled equipment rows. Objects are created on demand and are only hidden when the category
    /// changes, so the pool only grows while the panel lives.
    /// </summary>
    List<CSUIInventoryItem> m_items = new List<CSUIInventoryItem>();
    /// <summary>
    /// Pooled skill rows, grown and hidden the same way as m_items.
    /// </summary>
    List<CSUIInventoryItem> m_SkillItems = new List<CSUIInventoryItem>();

    /// <summary>
    /// Category shown now. It starts at Null, so the first CreateItems call always rebuilds, while
    /// a repeat call for the same category only resets the scroll position.
    /// </summary>
    CSUICategory.CategoryType   m_currentCategoryType = CSUICategory.CategoryType.Null;

    public CSUICategory.CategoryType    CurrentCategoryType { get { return m_currentCategoryType; } }

    /// <summary>
    /// Item confirmed by the last successful response or flagged by Init during a fill or refresh.
    /// </summary>
    CSUIInventoryItem           m_selectedInventoryItem = null;
    /// <summary>
    /// Item the user tapped that is still waiting for a reply. SetSelectedItemOnRespond copies it
    /// into m_selectedInventoryItem only after a zero reply, so a failed request leaves the
    /// confirmed selection untouched.
    /// </summary>
    CSUIInventoryItem           m_selectingInventoryItem = null;

    public static CSUIInventory instance { get; private set; }

    Vector3  m_orgPos;
    
    /// <summary>
    /// Registers the singleton and captures the resting position before hiding the object, so
    /// BringPanel is what shows the panel later.
    /// </summary>
    void Awake()
    {
        instance = this;
        m_orgPos = m_contents.localPosition;

        gameObject.SetActive(false);
    }
    /// <summary>
    /// Pooled rows are destroyed only when the application is not quitting, and the singleton
    /// reference is cleared only if it still points at this instance, which leaves a newer instance
    /// in place.
    /// </summary>
    void OnDestroy()
    {
        if(!CSGameApplication.isQuitting)
        {
            for (int k = 0; k < m_items.Count; k++)
            {
                Destroy(m_items[k].gameObject);
                m_items[k] = null;
            }
            m_items.Clear();

            for (int k = 0; k < m_SkillItems.Count; k++)
            {
                Destroy(m_SkillItems[k].gameObject);
                m_SkillItems[k] = null;
            }
            m_SkillItems.Clear();

        }

        if (instance == this)
            instance = null;
    }

    /// <summary>
    /// Handlers are attached here and detached in OnDisable, so subscriptions do not pile up across
    /// show and hide cycles, and a hidden panel does not react to replies.
    /// </summary>
    void    OnEnable()
    {
        SetupEquipS2C.onRespond += OnSetupEquipRespond;
        TakeOffEquipS2C.onRespond += OnTakeOffEquipRespond;
        EquipSkillS2C.onRespond += OnEquipSkillRespond;
        EquipPassiveSkillS2C.onRespond += OnEquipPassiveSkillRespond;
    }

    void    OnDisable()
    {
        SetupEquipS2C.onRespond -= OnSetupEquipRespond;
        TakeOffEquipS2C.onRespond -= OnTakeOffEquipRespond;
        EquipSkillS2C.onRespond -= OnEquipSkillRespond;
        EquipPassiveSkillS2C.onRespond -= OnEquipPassiveSkillRespond;
    }

    /// <summary>
    /// Handles the equip reply. The wait indicator is hidden first for every outcome, and on a zero
    /// code the pending item is confirmed, an Equip interaction is recorded and the category panel
    /// is flagged.
    /// </summary>
    public void     OnSetupEquipRespond(int error)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);
        if (error != 0)
        {
            // Four known codes map to localization keys with this handler's prefix; any other code
            // is shown raw inside the message text for 3 units of display time.
            if (error == 1015)
            {
                //等級不足
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("SetupEquip_1015"), 3);
            }          
            else if (error == 1002)
            {
                //改為全交易幣
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("SetupEquip_1002"), 3);
            }
            else if (error == 1003)
            {
                //交易幣不足
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("SetupEquip_1003"), 3);
            }
            else if (error == 1005)
            {
                //尚未擁有
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("SetupEquip_1005"), 3);
            }
            else
            {
                //其他錯誤
                CSMessageDisplay.s_instance.OnMessageDisplay("錯誤代碼[" + error + "]", 3);
            }

            // Returning here skips SetSelectedItemOnRespond, so the pending item stays pending
            // while the confirmed item keeps its old value.
            return;
        }

        SetSelectedItemOnRespond();

        // Recorded only on success; the take-off reply records the same Equip type.
        CSDataCenter.s_instance.AddRoleInteractiveData(CSRoleInteractiveType.Equip, 1, CSRoleInteractiveLoc.Null);

        // Null-checked because the category panel singleton may not exist when the reply arrives.
        if (CSUICategory.instance != null)
            CSUICategory.instance.m_HaveAction = true;

    }
    /// <summary>
    /// Handles the take-off reply with the same flow as the equip reply, but with three known codes
    /// and TakeOffEquip_ keys; success also counts as an Equip interaction.
    /// </summary>
    void    OnTakeOffEquipRespond(int error)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);
        if (error != 0)
        {
            if (error == 1015)
            {
                //等級不足
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("TakeOffEquip_1015"), 3);
            }
            else if (error == 1002)
            {
                //改為全交易幣
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("TakeOffEquip_1002"), 3);
            }
            else if (error == 1003)
            {
                //交易幣不足
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("TakeOffEquip_1003"), 3);
            }
            else
            {
                //其他錯誤
                CSMessageDisplay.s_instance.OnMessageDisplay("錯誤代碼[" + error + "]", 3);
            }

            return;
        }

        SetSelectedItemOnRespond();

        CSDataCenter.s_instance.AddRoleInteractiveData(CSRoleInteractiveType.Equip, 1, CSRoleInteractiveLoc.Null);

        if (CSUICategory.instance != null)
            CSUICategory.instance.m_HaveAction = true;

    }

    /// <summary>
    /// Handles the skill reply. Unlike the equipment replies, success records no interaction and
    /// does not touch the category panel.
    /// </summary>
    void OnEquipSkillRespond(int error)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);

        if (error != 0)
        {
            if (error == 1002 ||
                error == 1003 ||
                error == 1005 ||
                error == 1015 ||
                error == 1019)
            {
                // The key is built from the code itself, so 1019 becomes EquipSkill_1019; only the
                // five codes listed above get localized text.
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("EquipSkill_" + error), 3);
            }
            else
            {
                //其他錯誤
                CSMessageDisplay.s_instance.OnMessageDisplay("錯誤代碼[" + error + "]", 3);
            }

            return;
        }
        
        SetSelectedItemOnRespond();
    }

    /// <summary>
    /// Handles the passive skill reply: every non-zero code is shown raw, and success goes through
    /// the same selection update as the other replies.
    /// </summary>
    void OnEquipPassiveSkillRespond(int error)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);

        if (error != 0)
        {
            //其他錯誤
            CSMessageDisplay.s_instance.OnMessageDisplay("錯誤代碼[" + error + "]", 3);
            
            return;
        }

        SetSelectedItemOnRespond();
    }

    /// <summary>
    /// Moves the highlight from the confirmed item to the pending one, makes the pending item the
    /// confirmed one, then refreshes the attribute panel and the rows.
    /// </summary>
    void    SetSelectedItemOnRespond()
    {
        if (m_selectedInventoryItem != null)
        {
            m_selectedInventoryItem.Unselect();
        }

        if (m_selectingInventoryItem != null)
        {
            m_selectingInventoryItem.Select();					
        }

        // If nothing was pending, this leaves the confirmed item null.
        m_selectedInventoryItem = m_selectingInventoryItem;

        CSUIRoleAttribute.instance.RefreshInfo(); //最外層hp,mp,atk,def 更新

        // The temporary comparison shown by ChangeSelectedItem is hidden now that the change is
        // confirmed.
        CSUIRoleAttribute.instance.HideTempEquipInfo();

        // Equipment categories re-run Init on every equipment row; the three skill categories
        // re-run Init on the skill rows, so each row redraws from the updated role data.
        if (m_currentCategoryType != CSUICategory.CategoryType.Skill && m_currentCategoryType != CSUICategory.CategoryType.Skill2 && m_currentCategoryType != CSUICategory.CategoryType.PassiveSkill)
        {
            instance.RefreshEquipInfo(); //左邊權限增強  
        }
        else
        {
            instance.RefreshSkillInfo();
        }
    }

    /// <summary>
    /// Destroys equipment rows only and leaves skill rows alone, then asks
    /// Resources.UnloadUnusedAssets to release assets that are no longer referenced.
    /// </summary>
    void    DestroyItems()
    {
        foreach(CSUIInventoryItem item in m_items)
        {
            GameObject.Destroy(item.gameObject); 
        }
        m_items.Clear();

		Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Fills the list for a category by reusing pooled rows and cloning more only when the running
    /// count passes the pool size.
    /// </summary>
    void    CreateItems(CSUICategory.CategoryType categoryType)
    {

        // The skill button on the attribute panel is set before the early return below, so it is
        // updated even when the category has not changed.
        if (categoryType == CSUICategory.CategoryType.Skill2 || categoryType == CSUICategory.CategoryType.Skill)
        {
            CSUIRoleAttribute.instance.SetSkillButtonActive(true);
        }
        else if (categoryType == CSUICategory.CategoryType.PassiveSkill)
        {
            CSUIRoleAttribute.instance.SetSkillButtonActive(true);
        }
        else
        {
            CSUIRoleAttribute.instance.SetSkillButtonActive(false);
        }

        // Same category: only the scroll position is reset, and rows and selections are kept.
        if (categoryType == m_currentCategoryType)
        {
            m_listPanel.ResetPosition();
            return;
        }

        m_currentCategoryType = categoryType;

        // Both selections are cleared because the pooled rows about to be reinitialised may now
        // show different data.
        m_selectedInventoryItem = null;
        m_selectingInventoryItem = null;

        // Both pools are hidden first, so rows left over from the other list type stay hidden.
        for (int i = 0; i < m_items.Count; i++)
        {
            m_items[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < m_SkillItems.Count; i++)
        {
            m_SkillItems[i].gameObject.SetActive(false);
        }

        // enabledCount is both the number of rows filled so far and the pool index of the next row
        // to use.
        int enabledCount = 0;

        if (categoryType == CSUICategory.CategoryType.Skill || categoryType == CSUICategory.CategoryType.Skill2 || categoryType == CSUICategory.CategoryType.PassiveSkill)
        {
            CSDatabase.SkillTable skillTable = CSDatabase.instance.GetSkillTable();

            if (skillTable != null)
            {
                // Entries are visited in the table's enumeration order. Skill and Skill2 keep
                // entries whose m_type is 1, and PassiveSkill keeps passive entries for which
                // GetGivePassiveSkillLv returns non-null.
                foreach (var entry in skillTable)
                {

                    //Skill
                    if (categoryType == CSUICategory.CategoryType.Skill || categoryType == CSUICategory.CategoryType.Skill2)
                    {
                        if (entry.Value.m_type != 1)
                            continue;
                    }

                    //PassiveSkill
                    if (categoryType == CSUICategory.CategoryType.PassiveSkill)
                    {
                        if (entry.Value.m_SkillType != CSDatabase.SkillType.Passive)
                            continue;

                        if (CSDatabase.instance.GetGivePassiveSkillLv(entry.Value.m_id) == null)
                            continue;
                    }

                    // The pool grows one clone at a time: with 5 pooled rows, the sixth match
                    // (enabledCount 5) triggers a clone placed at column 2, row 1.
                    if (enabledCount >= m_SkillItems.Count)
                    {
                        GameObject obj = GameObject.Instantiate(m_inventoryItemSkill) as GameObject;
                        obj.SetActive(true);
                        // Assigning transform.parent keeps the world transform, so scale and
                        // position are set locally right after it.
                        obj.transform.parent = m_listPanel.transform;
                        obj.transform.localScale = Vector3.one;
                        obj.transform.localPosition = m_basePosSkill + new Vector3((enabledCount % 3) * m_offsetSkill.x, (enabledCount / 3) * m_offsetSkill.y, 0);
						obj.name = m_inventoryItemSkill.name +  enabledCount;
                        m_SkillItems.Add(obj.GetComponent<CSUIInventoryItem>());
                    }

                    m_SkillItems[enabledCount].gameObject.SetActive(true);



                    // When Init returns true, that row becomes the confirmed item; if several rows
                    // return true, the last one wins.
                    if (m_SkillItems[enabledCount].Init(categoryType, entry.Value))
                    {
                        m_selectedInventoryItem = m_SkillItems[enabledCount];
                    }

                    enabledCount++;
                }
            }

            // Any pooled skill rows past the filled count are hidden.
            for (; enabledCount < m_SkillItems.Count; enabledCount++)
            {
                m_SkillItems[enabledCount].gameObject.SetActive(false);
            }

            // Called even when no row was flagged, in which case it receives null.
            CSUIRoleAttribute.instance.ShowNonLearnSkillInfo(m_selectedInventoryItem);
        }
        else
        {
            // Only the six equipment categories map to a table; any other category leaves it null,
            // and no equipment row is shown.
            CSDatabase.InventoryTable inventoryTable = null;
            switch (categoryType)
            {
                case CSUICategory.CategoryType.Hair:
                    inventoryTable = CSDatabase.instance.GetInventoryTableByType(CSDatabase.InventoryType.Hair);
                    break;
                case CSUICategory.CategoryType.Bikini:
                    inventoryTable = CSDatabase.instance.GetInventoryTableByType(CSDatabase.InventoryType.Bikini);
                    break;
                case CSUICategory.CategoryType.Gloves:
                    inventoryTable = CSDatabase.instance.GetInventoryTableByType(CSDatabase.InventoryType.Gloves);
                    break;
                case CSUICategory.CategoryType.Waist:
                    inventoryTable = CSDatabase.instance.GetInventoryTableByType(CSDatabase.InventoryType.Waist);
                    break;
                case CSUICategory.CategoryType.Shoes:
                    inventoryTable = CSDatabase.instance.GetInventoryTableByType(CSDatabase.InventoryType.Shoes);
                    break;
                case CSUICategory.CategoryType.Accessory:
                    inventoryTable = CSDatabase.instance.GetInventoryTableByType(CSDatabase.InventoryType.Accessory);
                    break;
                default:
                    break;
            }

            if (inventoryTable != null)
            {
                //死裝備選項
                if (enabledCount >= m_items.Count)
                {
                    GameObject obj = GameObject.Instantiate(m_inventoryItemTakeOff) as GameObject;
                    obj.SetActive(true);
                    obj.transform.parent = m_listPanel.transform;
                    obj.transform.localScale = Vector3.one;
                    obj.transform.localPosition = m_basePos + new Vector3(m_offset.x, enabledCount * m_offset.y, 0);
					obj.name = m_inventoryItemTakeOff.name + enabledCount;
                    m_items.Add(obj.GetComponent<CSUIInventoryItem>());
                }

                m_items[enabledCount].gameObject.SetActive(true);
                m_items[enabledCount].Init(categoryType, null);

                // The take-off row stays visible only for Waist and Accessory. For the other four
                // categories it is hidden again but still holds index 0, so equipment rows start
                // at index 1 and the first slot position stays empty.
                switch (categoryType)
                {
                    case CSUICategory.CategoryType.Waist:
                        m_items[enabledCount].gameObject.SetActive(true);
                        break;
                    case CSUICategory.CategoryType.Accessory:
                        m_items[enabledCount].gameObject.SetActive(true);
                        break;
                    default:
                        m_items[enabledCount].gameObject.SetActive(false);
                        break;
                }




                enabledCount++;

                // Rows follow the order returned by the sorting table one to one.
                List<CSDatabase.InventoryInfo> entries = m_CSSorintEquipTable.GetSorting(inventoryTable);
                

                foreach (CSDatabase.InventoryInfo entry in entries)
                {
                    if (enabledCount >= m_items.Count)
                    {
                        GameObject obj = GameObject.Instantiate(m_inventoryItemEquipment) as GameObject;
                        obj.SetActive(true);
                        obj.transform.parent = m_listPanel.transform;
                        obj.transform.localScale = Vector3.one;
                        obj.transform.localPosition = m_basePos + new Vector3(m_offset.x, enabledCount * m_offset.y, 0);
						obj.name = m_inventoryItemEquipment.name + enabledCount;
                        m_items.Add(obj.GetComponent<CSUIInventoryItem>());
                    }

                    m_items[enabledCount].gameObject.SetActive(true);

                    // Init's result is not used for equipment here, so m_selectedInventoryItem
                    // stays null after the fill until a refresh or a reply sets it.
                    if (m_items[enabledCount].Init(categoryType, entry))
                    {
                        
                    }


                    enabledCount++;
                }//end foreach (CSDatabase.InventoryInfo entry in entries)
            }

        }//end if (categoryType == CSUICategory.CategoryType.Skill || categoryType == CSUICategory.CategoryType.Skill2 || categoryType == CSUICategory.CategoryType.PassiveSkill)



        // Runs for both list types after the rows are placed.
        m_listPanel.ResetPosition();
    }


    /// <summary>
    /// Re-runs Init on every pooled equipment row with its own stored baseInfo, including rows
    /// hidden since earlier fills, and marks the last row whose Init returns true as confirmed.
    /// </summary>
    public void RefreshEquipInfo()
    {
        for (int i = 0; i < m_items.Count; i++)
        {
            if (m_items[i].Init(m_currentCategoryType, m_items[i].baseInfo))
            {
                m_selectedInventoryItem = m_items[i];
            }
        }

        // If the pending item is an equipment row and no tutorial is running, its click handler is
        // invoked again.
        if (m_selectingInventoryItem != null && !CSTutorialManager.Instance.IsInTutorial())
        {
            CSUIInventoryItemEquipment item = m_selectingInventoryItem as CSUIInventoryItemEquipment;
            if (item != null)
                item.OnItemClick();
        }
    }

    /// <summary>
    /// Repeats CreateItems' skill filter in the same table order, so the nth matching entry meets
    /// the same pooled row it was given during the fill; this depends on the table and the pool
    /// staying unchanged in between.
    /// </summary>
    public void RefreshSkillInfo()
    {

        CSDatabase.SkillTable skillTable = CSDatabase.instance.GetSkillTable();

        int enabledCount = 0;

        
        foreach (var entry in skillTable)
        {
            if (m_currentCategoryType == CSUICategory.CategoryType.Skill || m_currentCategoryType == CSUICategory.CategoryType.Skill2)
            {
                if (entry.Value.m_type != 1)
                    continue;
            }

            //PassiveSkill
            if (m_currentCategoryType == CSUICategory.CategoryType.PassiveSkill)
            {
                if (entry.Value.m_SkillType != CSDatabase.SkillType.Passive)
                    continue;

                if (CSDatabase.instance.GetGivePassiveSkillLv(entry.Value.m_id) == null)
                    continue;
            }

            if (m_SkillItems[enabledCount].Init(m_currentCategoryType, entry.Value))
            {
                m_selectedInventoryItem = m_SkillItems[enabledCount];
            }

            enabledCount++;
        }
        
    }


    /// <summary>
    /// Counts only entries with m_type 1, the Skill and Skill2 filter, and asks each matching row
    /// to Refresh itself. The indices line up with the pool only when the list was filled for Skill
    /// or Skill2.
    /// </summary>
    public void RefreshSkillInfoAfterBuy()
    {   
        CSDatabase.SkillTable skillTable = CSDatabase.instance.GetSkillTable();

        int enabledCount = 0;

        foreach (var entry in skillTable)
        {
            if (entry.Value.m_type == 1)
            {
                m_SkillItems[enabledCount].Refresh();
                enabledCount++;
            }
        }
            
    }


    /// <summary>
    /// Finds an equipment row by info id, makes it the pending item and previews it against the
    /// item worn in its slot. The previous pending item is unselected first; if no row matches, the
    /// pending reference still points at that old item.
    /// </summary>
    public void ChangeSelectedItem(string infoId)
    {
        if (m_selectingInventoryItem != null)
        {
            m_selectingInventoryItem.Unselect();
        }

        for (int i = 0; i < m_items.Count; i++)
        {
            if (m_items[i].baseInfo != null &&
                m_items[i].baseInfo.m_id == infoId)
            {
                m_selectingInventoryItem = m_items[i];
                m_items[i].CanSelect();
                // CategoryTypeToInt gives the EquipIn slot, so Shoes reads EquipIn[4].
                int index = CategoryTypeToInt(m_selectingInventoryItem.categoryType);
                CSUIRoleAttribute.instance.ShowTempEquipInfo(CSDataCenter.m_PKRoleInfo.EquipIn[index], m_selectingInventoryItem.baseInfo.m_id);
                return;
            }
        }
    }


    /// <summary>
    /// Same as the string overload but for a given row; the row and its baseInfo are dereferenced,
    /// so the take-off row with null info is not a valid argument.
    /// </summary>
    public void ChangeSelectedItem(CSUIInventoryItem inventoryItem)
    {
        if(m_selectingInventoryItem != null)
            m_selectingInventoryItem.Unselect();
        
        m_selectingInventoryItem = inventoryItem;
        inventoryItem.CanSelect();
        int index = CategoryTypeToInt(m_selectingInventoryItem.categoryType);
        CSUIRoleAttribute.instance.ShowTempEquipInfo(CSDataCenter.m_PKRoleInfo.EquipIn[index], m_selectingInventoryItem.baseInfo.m_id);
    }


	/// <summary>
	/// Commits a tapped row. A second tap on the confirmed equipment row does nothing, while skill
	/// rows pass through so they can be sent again.
	/// </summary>
	public void ChangeEquipItem(CSUIInventoryItem inventoryItem)
	{
        if (inventoryItem == m_selectedInventoryItem && m_currentCategoryType != CSUICategory.CategoryType.Skill && m_currentCategoryType != CSUICategory.CategoryType.Skill2 && m_currentCategoryType != CSUICategory.CategoryType.PassiveSkill)
            return;

        // When CanSelect fails, skill categories only move the highlight and show the unlearned
        // skill info, and no request is sent in any category.
        if (!inventoryItem.CanSelect())
        {
            if(m_currentCategoryType == CSUICategory.CategoryType.Skill || m_currentCategoryType == CSUICategory.CategoryType.Skill2 || m_currentCategoryType == CSUICategory.CategoryType.PassiveSkill)
            {
                if (m_selectedInventoryItem != null)
                    m_selectedInventoryItem.Unselect();

                CSUIInventoryItemSkill skill = inventoryItem as CSUIInventoryItemSkill;
                if (skill != null)
                    skill.m_selected.SetActive(true);

                m_selectedInventoryItem = inventoryItem;

                CSUIRoleAttribute.instance.ShowNonLearnSkillInfo(m_selectedInventoryItem);
            }

            return;
        }

        // Nirvana_Use holds the two active skill ids, index 0 for Skill and 1 for Skill2, which
        // matches the slot sent below. A skill already in the other slot is refused with a
        // message, and one already in this slot is ignored without a message outside tutorials.
        if(m_currentCategoryType == CSUICategory.CategoryType.Skill)
        {
            if (!string.IsNullOrEmpty(CSDataCenter.m_PKRoleInfo.Nirvana_Use[1]) && CSDataCenter.m_PKRoleInfo.Nirvana_Use[1].Equals(inventoryItem.baseInfo.m_id))
            {
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("AlreadyEquipSameSkill"), 3);
                return;
            }
            else if (!CSTutorialManager.Instance.IsInTutorial() && CSDataCenter.m_PKRoleInfo.Nirvana_Use[0] == inventoryItem.baseInfo.m_id)
                return;

        }
        else if(m_currentCategoryType == CSUICategory.CategoryType.Skill2)
        {
            if (!string.IsNullOrEmpty(CSDataCenter.m_PKRoleInfo.Nirvana_Use[0]) && CSDataCenter.m_PKRoleInfo.Nirvana_Use[0].Equals(inventoryItem.baseInfo.m_id))
            {
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("AlreadyEquipSameSkill"), 3);
                return;
            }
            else if (!CSTutorialManager.Instance.IsInTutorial() && CSDataCenter.m_PKRoleInfo.Nirvana_Use[1] == inventoryItem.baseInfo.m_id)
                return;
        }


        // Every branch below sends a request, so the indicator shown here is hidden by whichever
        // response handler runs.
        CSMessageWaitServer.s_instance.SetVisible(true);

        // Recorded as pending; it becomes confirmed only in SetSelectedItemOnRespond after a zero
        // reply.
        m_selectingInventoryItem = inventoryItem;

        if (inventoryItem.categoryType == CSUICategory.CategoryType.Skill)
		{
            // When not connected, a Hashtable holding res = 0 is passed with the request; each
            // branch builds the same table.
            Hashtable returnParam = null;
            if (!CSNetworkManager.s_NowNetwork.m_Connection)
            {
                returnParam = new Hashtable();
                returnParam.Add("res", 0);
            }

			EquipSkillC2S.Send(inventoryItem.baseInfo.m_id, 0, returnParam);
		}
		else if (inventoryItem.categoryType == CSUICategory.CategoryType.Skill2)
		{
            Hashtable returnParam = null;
            if (!CSNetworkManager.s_NowNetwork.m_Connection)
            {
                returnParam = new Hashtable();
                returnParam.Add("res", 0);
            }

			EquipSkillC2S.Send(inventoryItem.baseInfo.m_id, 1, returnParam);
		}
        else if (inventoryItem.categoryType == CSUICategory.CategoryType.PassiveSkill)
		{
            Hashtable returnParam = null;
            if (!CSNetworkManager.s_NowNetwork.m_Connection)
            {
                returnParam = new Hashtable();
                returnParam.Add("res", 0);
            }

            EquipPassiveSkillC2S.Send(inventoryItem.baseInfo.m_id, returnParam);
		}
		else
		{
            // Uses the same slot mapping as CategoryTypeToInt, where Waist is 3 and Shoes is 4, so
            // the numbers do not follow the case order.
            int index = 0;
			switch (inventoryItem.categoryType)
			{
				case CSUICategory.CategoryType.Hair:
                    index = 0;
					break;
				case CSUICategory.CategoryType.Bikini:
                    index = 1;
					break;
				case CSUICategory.CategoryType.Gloves:
                    index = 2;
					break;
				case CSUICategory.CategoryType.Shoes:
                    index = 4;
					break;
				case CSUICategory.CategoryType.Waist:
                   index = 3;
					break;
				case CSUICategory.CategoryType.Accessory:
                    index = 5;
					break;
				default:
					break;
			}

			// A null baseInfo marks the take-off row and sends a take-off for the slot; any other
			// row sends an equip with its id, the slot and the role id.
			if(inventoryItem.baseInfo == null)
			{
				Hashtable returnParam = null;
                if (!CSNetworkManager.s_NowNetwork.m_Connection)
                {
                    returnParam = new Hashtable();
                    returnParam.Add("res", 0);
                }

                TakeOffEquipC2S.Send(index, 0, returnParam);
			}
			else
			{
                Hashtable returnParam = null;
                if (!CSNetworkManager.s_NowNetwork.m_Connection)
                {
                    returnParam = new Hashtable();
                    returnParam.Add("res", 0);
                }
                SetupEquipC2S.Send(inventoryItem.baseInfo.m_id, index, CSDataCenter.m_PKRoleInfo.RoleID, returnParam);
			}
		}
	}

    /// <summary>
    /// Shows the panel: it fills the list, snaps the contents 420 units right of rest, and tweens
    /// them back over 0.3 seconds.
    /// </summary>
    public void BringPanel(CSUICategory.CategoryType categoryType)
    {
        gameObject.SetActive(true);
        CreateItems(categoryType);
        m_contents.localPosition = new Vector3(m_orgPos.x + 420, m_orgPos.y, m_orgPos.z);
        // Killing tweens on m_contents first stops a pending DropPanel completion from
        // deactivating the object after it has been shown again.
        HOTween.Kill(m_contents);
        HOTween.To(m_contents, 0.3f, new TweenParms().Prop("localPosition", m_orgPos).Ease(EaseType.Linear).OnComplete(() =>
        {
            // After the slide, the scroll view is nudged one unit up, and every active
            // CSVisibleObject target under a row is switched off and on again so its enable and
            // disable callbacks run.
            m_listPanel.MoveRelative(Vector3.up);

			foreach(CSUIInventoryItem item in m_items)
			{
				CSVisibleObject visibleDetector = item.gameObject.GetComponentInChildren<CSVisibleObject>();
				if (visibleDetector != null && visibleDetector.m_GO.activeSelf)
				{
					visibleDetector.m_GO.SetActive(false);
					visibleDetector.m_GO.SetActive(true);
				}
			}

            // The tutorial step runs only once the slide ends; if a tutorial is active, scrolling
            // stays off until TutorialFinishCallback runs.
            CSTutorialManager.Instance.DoTutorial(null);
            if (CSTutorialManager.Instance.IsInTutorial())
            {
                CSTutorialManager.Instance.SetTutorialFinishCallback(TutorialFinishCallback);
                m_listPanel.enabled = false;
            }

            
        }).AutoKill(true));

        // The temporary comparison is hidden at once, before the tween finishes.
        if (CSUIRoleAttribute.instance != null)
        {
            CSUIRoleAttribute.instance.HideTempEquipInfo();
        }
    }

    void TutorialFinishCallback()
    {
        m_listPanel.enabled = true;
    }

    /// <summary>
    /// Slides the contents back out to the 420 offset and deactivates the object at the end, which
    /// also detaches the response handlers through OnDisable.
    /// </summary>
    public void DropPanel()
    {
        HOTween.Kill(m_contents);
        HOTween.To(m_contents, 0.3f, new TweenParms().Prop("localPosition", new Vector3(m_orgPos.x + 420, m_orgPos.y, m_orgPos.z)).Ease(EaseType.Linear).OnComplete(() =>
        {
            gameObject.SetActive(false);
        }).AutoKill(true));
    }

    /// <summary>
    /// Swaps two entries by value. With entry1 at j and entry2 at i, where j &lt; i, [A,B,C] with
    /// j=0 and i=2 becomes [C,A,B], then [C,B], then [C,B,A]. Remove drops the first equal element,
    /// so with duplicates a different copy may move.
    /// </summary>
    void RemoveAndInsert(List<CSDatabase.InventoryInfo> table, CSDatabase.InventoryInfo entry2, int i, CSDatabase.InventoryInfo entry1, int j)
    {
        table.Remove(entry2);
        table.Insert(i, entry2);
        table.Remove(entry1);
        table.Insert(j, entry1);
    }

    /// <summary>
    /// Reorders the list in place with a selection-style double loop: each later entry i is
    /// compared with whatever now sits at j and is swapped forward when it ranks higher.
    /// </summary>
    void RearrangeEquipTable(List<CSDatabase.InventoryInfo> table, bool sortbyownfirst = false)
    {
        //有穿要放在第一位
        int index = CategoryTypeToInt(instance.CurrentCategoryType);
        // The worn item for the current category, if it is in the list, goes to index 0, and j
        // starts at 1 so it never moves again.
        bool haveWearTemp = false;

        if (!string.IsNullOrEmpty(CSDataCenter.m_PKRoleInfo.EquipIn[index]))
        {
            for (int i = 0; i < table.Count; i++)
            {
                if (CSDataCenter.m_PKRoleInfo.EquipIn[index].Equals(table[i].m_id))
                {
                    CSDatabase.InventoryInfo temp = table[i];
                    table.Remove(table[i]);
                    table.Insert(0, temp);
                    haveWearTemp = true;
                    break;
                }
            }
        }

        int j = 0;//定位， 越到前面表示此part,穿越好
        if (haveWearTemp)
            j = 1;


        // With sortbyownfirst, owned entries come before unowned ones. Among owned entries, a
        // wearable one beats an unwearable one, and two of the same kind are ordered by
        // GetAccAllValue with the higher value first. Between unowned entries, one whose fragment
        // Amount reaches m_condition[0] moves ahead.
        if (sortbyownfirst)
        {
            //由有(可穿)持有>>不可穿>>不可穿且需組合 >>最後(不可穿可組合且不合)
            for (; j < table.Count; j++)
            {
                for (int i = j + 1; i < table.Count; i++)
                {
                    //  列表已穿的上方是暫換上的裝備位置
                    var entry1 = table[j];
                    // Both entries are read again on each pass, so after a swap the rest of the
                    // inner loop compares against the new leader at j.
                    var entry2 = table[i];

                    //如果2個都有
                    if (entry1.m_currentOwn && entry2.m_currentOwn)
                    {
                        //都可穿
                        if ((entry1.m_equippedLevel <= CSDataCenter.m_PKRoleInfo.LV && entry2.m_equippedLevel <= CSDataCenter.m_PKRoleInfo.LV) ||
                            (entry1.m_equippedLevel > CSDataCenter.m_PKRoleInfo.LV && entry2.m_equippedLevel > CSDataCenter.m_PKRoleInfo.LV))
                        {
                            CSPropertyValue pv1 = CSDataCenter.GetEquipmentPropertyValue(entry1.m_id, 0);
                            float value1 = CSPropertyValue.GetAccAllValue(pv1);

                            CSPropertyValue pv2 = CSDataCenter.GetEquipmentPropertyValue(entry2.m_id, 0);
                            float value2 = CSPropertyValue.GetAccAllValue(pv2);

                            //看能力
                            if (value1 > value2)
                            {
                                continue;
                            }
                            else if (value1 < value2)
                            {
                                RemoveAndInsert(table, entry2, j, entry1, i);
                                continue;
                            }
                            else//看能力一樣
                            {
                                continue;
                            }

                        }
                        //1可穿
                        else if (entry1.m_equippedLevel <= CSDataCenter.m_PKRoleInfo.LV)
                        {
                            continue;
                        }
                        //2可穿
                        else if(entry2.m_equippedLevel <= CSDataCenter.m_PKRoleInfo.LV)
                        {
                            RemoveAndInsert(table, entry2, j, entry1, i);
                            continue;
                        }

                    }//end 如果2個都有

                    //如果1有2無
                    else if (entry1.m_currentOwn)
                    {
                        continue;
                    }
                    //如果2有1無
                    else
                    {
                        //如果t2滿足
                        if (entry2.m_currentOwn)
                        {
                            RemoveAndInsert(table, entry2, j, entry1, i);
                            continue;
                        }
                    }


                    //以下只有2邊都是沒有部分
                    //如果2個都可以合成
                    CSDatabase.FragmentInfo fragmentInfo1 = CSDatabase.instance.GetFragmentInfoById(entry1.m_CombineFrom);
                    CSDatabase.FragmentInfo fragmentInfo2 = CSDatabase.instance.GetFragmentInfoById(entry2.m_CombineFrom);

                    //1可合
                    if (fragmentInfo1.Amount >= fragmentInfo1.m_condition[0])
                    {
                        continue;
                    }
                    //2可合
                    else if (fragmentInfo2.Amount >= fragmentInfo2.m_condition[0])
                    {
                        RemoveAndInsert(table, entry2, j, entry1, i);
                        continue;
                    }
                }//end for (int i = j + 1; i < table.Count; i++)
            }//end for (; j < table.Count; j++)


        }
        else
        {
            // The default path uses CompareEquipByChildhoodRule and swaps only on 1, so 0 and -1
            // both keep the order.
            for (; j < table.Count; j++)
            {
                for (int i = j + 1; i < table.Count; i++)
                {
                    //  列表已穿的上方是暫換上的裝備位置
                    var entry1 = table[j];
                    var entry2 = table[i];

                    int ret = CompareEquipByChildhoodRule(entry1, entry2);
                    if (ret == 1)
                    {
                        RemoveAndInsert(table, entry2, j, entry1, i);
                    }
                }
            }

            
        }

    }

    /// <summary>
    /// Same procedure as RearrangeEquipTable, except that the default path ranks with
    /// CompareEquipByChildhoodRule2.
    /// </summary>
    void RearrangeEquipTable2(List<CSDatabase.InventoryInfo> table, bool sortbyownfirst = false)
    {
        //有穿要放在第一位
        int index = CategoryTypeToInt(instance.CurrentCategoryType);
        bool haveWearTemp = false;

        if (!string.IsNullOrEmpty(CSDataCenter.m_PKRoleInfo.EquipIn[index]))
        {
            for (int i = 0; i < table.Count; i++)
            {
                if (CSDataCenter.m_PKRoleInfo.EquipIn[index].Equals(table[i].m_id))
                {
                    CSDatabase.InventoryInfo temp = table[i];
                    table.Remove(table[i]);
                    table.Insert(0, temp);
                    haveWearTemp = true;
                    break;
                }
            }
        }

        int j = 0;//定位， 越到前面表示此part,穿越好
        if (haveWearTemp)
            j = 1;


        if (sortbyownfirst)
        {
            //由有(可穿)持有>>不可穿>>不可穿且需組合 >>最後(不可穿可組合且不合)
            for (; j < table.Count; j++)
            {
                for (int i = j + 1; i < table.Count; i++)
                {
                    //  列表已穿的上方是暫換上的裝備位置
                    var entry1 = table[j];
                    var entry2 = table[i];

                    //如果2個都有
                    if (entry1.m_currentOwn && entry2.m_currentOwn)
                    {
                        //都可穿
                        if ((entry1.m_equippedLevel <= CSDataCenter.m_PKRoleInfo.LV && entry2.m_equippedLevel <= CSDataCenter.m_PKRoleInfo.LV) ||
                            (entry1.m_equippedLevel > CSDataCenter.m_PKRoleInfo.LV && entry2.m_equippedLevel > CSDataCenter.m_PKRoleInfo.LV))
                        {
                            CSPropertyValue pv1 = CSDataCenter.GetEquipmentPropertyValue(entry1.m_id, 0);
                            float value1 = CSPropertyValue.GetAccAllValue(pv1);

                            CSPropertyValue pv2 = CSDataCenter.GetEquipmentPropertyValue(entry2.m_id, 0);
                            float value2 = CSPropertyValue.GetAccAllValue(pv2);

                            //看能力
                            if (value1 > value2)
                            {
                                continue;
                            }
                            else if (value1 < value2)
                            {
                                RemoveAndInsert(table, entry2, j, entry1, i);
                                continue;
                            }
                            else//看能力一樣
                            {
                                continue;
                            }

                        }
                        //1可穿
                        else if (entry1.m_equippedLevel <= CSDataCenter.m_PKRoleInfo.LV)
                        {
                            continue;
                        }
                        //2可穿
                        else if (entry2.m_equippedLevel <= CSDataCenter.m_PKRoleInfo.LV)
                        {
                            RemoveAndInsert(table, entry2, j, entry1, i);
                            continue;
                        }

                    }//end 如果2個都有

                    //如果1有2無
                    else if (entry1.m_currentOwn)
                    {
                        continue;
                    }
                    //如果2有1無
                    else
                    {
                        //如果t2滿足
                        if (entry2.m_currentOwn)
                        {
                            RemoveAndInsert(table, entry2, j, entry1, i);
                            continue;
                        }
                    }


                    //以下只有2邊都是沒有部分
                    //如果2個都可以合成
                    CSDatabase.FragmentInfo fragmentInfo1 = CSDatabase.instance.GetFragmentInfoById(entry1.m_CombineFrom);
                    CSDatabase.FragmentInfo fragmentInfo2 = CSDatabase.instance.GetFragmentInfoById(entry2.m_CombineFrom);

                    //1可合
                    if (fragmentInfo1.Amount >= fragmentInfo1.m_condition[0])
                    {
                        continue;
                    }
                    //2可合
                    else if (fragmentInfo2.Amount >= fragmentInfo2.m_condition[0])
                    {
                        RemoveAndInsert(table, entry2, j, entry1, i);
                        continue;
                    }
                }//end for (int i = j + 1; i < table.Count; i++)
            }//end for (; j < table.Count; j++)


        }
        else
        {
            for (; j < table.Count; j++)
            {
                for (int i = j + 1; i < table.Count; i++)
                {
                    //  列表已穿的上方是暫換上的裝備位置
                    var entry1 = table[j];
                    var entry2 = table[i];

                    int ret = CompareEquipByChildhoodRule2(entry1, entry2);
                    if (ret == 1)
                    {
                        RemoveAndInsert(table, entry2, j, entry1, i);
                    }
                }
            }


        }

    }

    /// <summary>
    /// Returns -1 when entry1 should come first and 1 when entry2 should, and otherwise falls back
    /// to the stat comparison. The worn item is checked first, then owned and wearable, then owned,
    /// then fragments that reach m_condition[0], then any fragments at all, and GetAttributeCompare
    /// breaks every tie.
    /// </summary>
    int CompareEquipByChildhoodRule(CSDatabase.InventoryInfo entry1, CSDatabase.InventoryInfo entry2)
    {
        bool haveOwn = true;


        //有穿要放在第一位
        int index = CategoryTypeToInt(instance.CurrentCategoryType);


        if (CSDataCenter.m_PKRoleInfo.EquipIn[index].Equals(entry1.m_id))
            return -1;
        if (CSDataCenter.m_PKRoleInfo.EquipIn[index].Equals(entry2.m_id))
            return 1;

        CSDatabase.FragmentInfo fragmentInfo1 = CSDatabase.instance.GetFragmentInfoById(entry1.m_CombineFrom);
        CSDatabase.FragmentInfo fragmentInfo2 = CSDatabase.instance.GetFragmentInfoById(entry2.m_CombineFrom);

        int attributer = GetAttributeCompare(entry1, entry2);
        // Wearable means owned with a required level at or below the role level; haveOwn is always
        // true, so the ownership part is just m_currentOwn.
        bool equipEntry1 = entry1.m_equippedLevel <= CSDataCenter.m_PKRoleInfo.LV && entry1.m_currentOwn == haveOwn;
        bool equipEntry2 = entry2.m_equippedLevel <= CSDataCenter.m_PKRoleInfo.LV && entry2.m_currentOwn == haveOwn;

        //都有裝穿符合條件
        if (equipEntry1 && equipEntry2)
        {
            // m_lv indexes m_condition, so an item at level 2 needs Amount >= m_condition[2], and
            // a level past the end of the array counts as not ready. A ready entry ranks ahead.
            bool e1Compos = entry1.m_lv < fragmentInfo1.m_condition.Length && fragmentInfo1.Amount >= fragmentInfo1.m_condition[entry1.m_lv];
            bool e2Compos = entry2.m_lv < fragmentInfo2.m_condition.Length && fragmentInfo2.Amount >= fragmentInfo2.m_condition[entry2.m_lv];

            //都夠合成
            if (e1Compos && e2Compos)
                return attributer;
            else if (e1Compos)
                return -1;
            else if (e2Compos)
                return 1;

            // Next check: at least six slots, all non-empty, with Quality below 6. The loops clear
            // the flag on the first empty slot, so six filled slots at quality 5 rank ahead of a
            // set with one empty slot.
            bool allSlotLv6_1 = entry1.Slot.Count >= 6 && entry1.Quality < 6;
            bool allSlotLv6_2 = entry2.Slot.Count >= 6 && entry2.Quality < 6;


            for(int i = 0; i < entry1.Slot.Count; i++)
            {
                if (string.IsNullOrEmpty(entry1.Slot[i]))
                {
                    allSlotLv6_1 = false;
                    break;
                }
            }
            for (int i = 0; i < entry2.Slot.Count; i++)
            {
                if (string.IsNullOrEmpty(entry2.Slot[i]))
                {
                    allSlotLv6_2 = false;
                    break;
                }
            }
            

            if (allSlotLv6_1 && allSlotLv6_2)
                return attributer;
            else if (allSlotLv6_1)
                return -1;
            else if (allSlotLv6_2)
                return 1;

            //都不夠
            
            return attributer;
        }

        // When only one side is wearable, that side goes first.
        if (equipEntry1)
            return -1;
        else if (equipEntry2)
            return 1;


        // Neither side is wearable here, so ownership alone decides before fragments are compared.
        if (entry1.m_currentOwn && entry2.m_currentOwn)
            return attributer;

        if (entry1.m_currentOwn)
            return -1;
        if (entry2.m_currentOwn)
            return 1;

        // Both entries are unowned here. With amounts 3 and 0 against thresholds of 5 and 5,
        // neither meets the threshold and only entry1 holds fragments, so the result is -1.
        if (fragmentInfo1.Amount >= fragmentInfo1.m_condition[0] && fragmentInfo2.Amount >= fragmentInfo2.m_condition[0])
            return attributer;
        else if (fragmentInfo1.Amount >= fragmentInfo1.m_condition[0])
            return -1;
        else if (fragmentInfo2.Amount >= fragmentInfo2.m_condition[0])
            return 1;
        else if (fragmentInfo1.Amount > 0 && fragmentInfo2.Amount > 0)
            return attributer;
        else if (fragmentInfo1.Amount > 0)
            return -1;
        else if (fragmentInfo2.Amount > 0)
            return 1;
        else
            return attributer;

    }

    /// <summary>
    /// Maps an equipment category to its EquipIn slot and to the index sent in equip and take-off
    /// requests. Any other category, skills included, returns 0, the same value as Hair.
    /// </summary>
    public int CategoryTypeToInt(CSUICategory.CategoryType Type)
    {
        int index = 0;
        switch (Type)
        {
            case CSUICategory.CategoryType.Hair:
                index = 0;
                break;
            case CSUICategory.CategoryType.Bikini:
                index = 1;
                break;
            case CSUICategory.CategoryType.Gloves:
                index = 2;
                break;
            case CSUICategory.CategoryType.Shoes:
                index = 4;
                break;
            case CSUICategory.CategoryType.Waist:
                index = 3;
                break;
            case CSUICategory.CategoryType.Accessory:
                index = 5;
                break;
            default:
                break;
        }
        return index;
    }

    /// <summary>
    /// Puts unowned entries whose fragments reach m_condition[0] ahead of everything except the
    /// worn item, and only then applies the wearable, upgrade and slot checks of the first rule.
    /// </summary>
    int CompareEquipByChildhoodRule2(CSDatabase.InventoryInfo entry1, CSDatabase.InventoryInfo entry2)
    {
        bool haveOwn = true;


        //有穿要放在第一位
        int index = CategoryTypeToInt(instance.CurrentCategoryType);


        if (CSDataCenter.m_PKRoleInfo.EquipIn[index].Equals(entry1.m_id))
            return -1;
        if (CSDataCenter.m_PKRoleInfo.EquipIn[index].Equals(entry2.m_id))
            return 1;

        CSDatabase.FragmentInfo fragmentInfo1 = CSDatabase.instance.GetFragmentInfoById(entry1.m_CombineFrom);
        CSDatabase.FragmentInfo fragmentInfo2 = CSDatabase.instance.GetFragmentInfoById(entry2.m_CombineFrom);

        int attributer = GetAttributeCompare(entry1, entry2);

        // Is true only when both entries are unowned and both meet the threshold, and in that case
        // the stats decide.
        bool pairMat = !entry1.m_currentOwn && fragmentInfo1.Amount >= fragmentInfo1.m_condition[0] &&
                    !entry2.m_currentOwn && fragmentInfo2.Amount >= fragmentInfo2.m_condition[0];

        //沒有擁有
        if (pairMat)
        {
            return attributer;
        }

        //1沒有且可交配
        if (!entry1.m_currentOwn && fragmentInfo1.Amount >= fragmentInfo1.m_condition[0])
            return -1;
        //2沒有且可交配
        if (!entry2.m_currentOwn && fragmentInfo2.Amount >= fragmentInfo2.m_condition[0])
            return 1;



        bool equipEntry1 = entry1.m_equippedLevel <= CSDataCenter.m_PKRoleInfo.LV && entry1.m_currentOwn == haveOwn;
        bool equipEntry2 = entry2.m_equippedLevel <= CSDataCenter.m_PKRoleInfo.LV && entry2.m_currentOwn == haveOwn;

        //都有裝穿符合條件
        if (equipEntry1 && equipEntry2)
        {
            bool e1Compos = entry1.m_lv < fragmentInfo1.m_condition.Length && fragmentInfo1.Amount >= fragmentInfo1.m_condition[entry1.m_lv];
            bool e2Compos = entry2.m_lv < fragmentInfo2.m_condition.Length && fragmentInfo2.Amount >= fragmentInfo2.m_condition[entry2.m_lv];

            //都夠合成
            if (e1Compos && e2Compos)
                return attributer;
            else if (e1Compos)
                return -1;
            else if (e2Compos)
                return 1;

            bool allSlotLv6_1 = entry1.Slot.Count >= 6 && entry1.Quality < 6;
            bool allSlotLv6_2 = entry2.Slot.Count >= 6 && entry2.Quality < 6;


            for (int i = 0; i < entry1.Slot.Count; i++)
            {
                if (string.IsNullOrEmpty(entry1.Slot[i]))
                {
                    allSlotLv6_1 = false;
                    break;
                }
            }
            for (int i = 0; i < entry2.Slot.Count; i++)
            {
                if (string.IsNullOrEmpty(entry2.Slot[i]))
                {
                    allSlotLv6_2 = false;
                    break;
                }
            }


            if (allSlotLv6_1 && allSlotLv6_2)
                return attributer;
            else if (allSlotLv6_1)
                return -1;
            else if (allSlotLv6_2)
                return 1;

            //都不夠

            return attributer;
        }

        if (equipEntry1)
            return -1;
        else if (equipEntry2)
            return 1;


        if (entry1.m_currentOwn && entry2.m_currentOwn)
            return attributer;

        if (entry1.m_currentOwn)
            return -1;
        if (entry2.m_currentOwn)
            return 1;

        //可穿中先判別素材進度
        if (fragmentInfo1.Amount > 0 && fragmentInfo2.Amount > 0)
            return attributer;
        else if (fragmentInfo1.Amount > 0)
            return -1;
        else if (fragmentInfo2.Amount > 0)
            return 1;
        else
            return attributer;

    }


    /// <summary>
    /// Compares the totals that GetAccAllValue gives for each entry's property value. It returns -1
    /// when entry1 is larger, 1 when entry2 is larger and 0 when they are equal, so 120 against 95
    /// returns -1.
    /// </summary>
    int GetAttributeCompare(CSDatabase.InventoryInfo entry1, CSDatabase.InventoryInfo entry2)
    {
            CSPropertyValue pv1 = CSDataCenter.GetEquipmentPropertyValue(entry1.m_id, 0);
            float value1 = CSPropertyValue.GetAccAllValue(pv1);

            CSPropertyValue pv2 = CSDataCenter.GetEquipmentPropertyValue(entry2.m_id, 0);
            float value2 = CSPropertyValue.GetAccAllValue(pv2);

            //看能力
            if (value1 > value2)
            {
                return -1;
            }
            else if (value1 < value2)
            {
                return 1;
            }

            return 0;
    }
    
}
