/*
 * Runs an NGUI panel that lists the accessory components of one required quality and lets the
 * player insert one into a chosen slot of an equipment, or combine fragments into one. Show loads
 * the panel or reuses the live one, and BringPanel stores the slot and quality before RefreshInfo
 * rebuilds the grid. Picking an entry fills the detail area and previews the stat gain on
 * CSUIEquipInfoPanel. The insert button sends EquipInsertPartsC2S, and InsertResponse, subscribed
 * only while the panel is enabled, updates local data and closes the panel. The panel, the equip
 * info panel and the inventory panel share state through their static instance fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class CSUIEquipAccessoriesPanel : MonoBehaviour {

    /// <summary>
    /// Set in Awake and cleared in OnDestroy only if it still points here; Show checks it to choose
    /// between loading the prefab and reusing the panel.
    /// </summary>
    public static CSUIEquipAccessoriesPanel instance { get; private set; }
	
	[SerializeField]
	UIPanel m_panel;
	[SerializeField]
	Transform m_contents;

    [SerializeField]
	Transform m_ContentParent = null;
	[SerializeField]
	GameObject m_DetailDataObjects = null;
	[SerializeField]
	CSUIAccessoryListEntry m_ContentItemPrefab = null;

	// detail infos
	[SerializeField]
	UILabel m_ItemName = null;
	[SerializeField]
	CSItemObject m_ItemIcon = null;
	[SerializeField]
	UILabel m_ItemOwnCount = null;
	[SerializeField]
	GameObject m_EquipOrMakeButton = null;
	[SerializeField]
	UILabel m_EquipOrMakeButtonText = null;
	[SerializeField]
	CSUIAttributeValueItem[] m_UIAttributeValueItems = null;
	[SerializeField]
	UIScrollView m_ScrollView = null;
    [SerializeField]
    UILabel m_ItemDesText = null;
    [SerializeField]
    GameObject m_NoItemText = null;

    /// <summary>
    /// Index into both the equipment's Slot list and CSUIEquipInfoPanel.m_componentSlots, so the
    /// two must line up.
    /// </summary>
    private int m_SlotIndex=0;
    private CSUIAccessoryListEntry m_NowSelected = null;
    /// <summary>
    /// The equipment being edited. ChangeSelectedEntry previews changes on a copy of it, and
    /// InsertResponse writes into its real Slot list.
    /// </summary>
    private CSDatabase.InventoryInfo m_NowSelecetedEquipment = null;

    /// <summary>
    /// After RefreshInfo this holds the entries in display order; the sort step swaps in a new list
    /// rather than reordering this one.
    /// </summary>
    private List<CSUIAccessoryListEntry> m_ConetentItems = new List<CSUIAccessoryListEntry>();
    /// <summary>
    /// The grid has three columns. Entry n goes to column n % 3 and row n / 3, so n = 4 lands at x
    /// = -121 + 1 * 121 = 0 and y = 121 + 1 * -121 = 0.
    /// </summary>
    private Vector3 m_ContentStartPosition = new Vector3(-121,121);
    private float m_ContentDeltaX = 121f;
    private float m_ContentDeltaY = -121f;


    /// <summary>
    /// Starts hidden, so the panel only appears once BringPanel activates it.
    /// </summary>
    private void Awake()
    {
        instance = this;
        gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable means only a visible panel handles
        // insert responses, and the handler is never added twice.
        EquipInsertPartsS2C.onRespond += InsertResponse;
    }

    private void OnDisable()
    {
        EquipInsertPartsS2C.onRespond -= InsertResponse;
    }

    /// <summary>
    /// Clears references and destroys any entry objects still alive, skipping slots already nulled
    /// out.
    /// </summary>
    void OnDestroy()
    {
        this.m_NowSelected = null;
        this.m_NowSelecetedEquipment = null;
        for (int i = 0; i < this.m_ConetentItems.Count; i++){
            if (this.m_ConetentItems[i] == null)
                continue;
            GameObject.Destroy(this.m_ConetentItems[i].gameObject);
            this.m_ConetentItems[i] = null;
        }
        this.m_ConetentItems.Clear();
        this.m_ConetentItems = null;

        if (instance == this)
            instance = null;
    }

    private int m_RequireQuality = 1;
    /// <summary>
    /// Refreshes the old slot before the index changes, which drops its temporary insert preview.
    /// The list is then rebuilt for the new quality, and a default entry is selected because false
    /// is passed.
    /// </summary>
    public void ChangeEquipSlotIndex(int index, int quality)
    {
        CSUIEquipInfoPanel.instance.m_componentSlots[this.m_SlotIndex].RefreshInfo();
        this.m_SlotIndex = index;
        this.m_RequireQuality = quality;
		this.RefreshInfo(this.m_NowSelecetedEquipment, false);
    }

    
    /// <summary>
    /// An entry carries either itemInfo or fragmentInfo. For a fragment, the display uses the item
    /// it combines into, but m_NowSelectedId keeps the fragment id so that RefreshEntries can find
    /// the same entry again.
    /// </summary>
    public void ChangeSelectedEntry(CSUIAccessoryListEntry entrydata)
    {
		this.m_DetailDataObjects.SetActive(true);
        if (this.m_NowSelected != null )
        {
            this.m_NowSelected.Unselect();
        }
        this.m_NowSelected = entrydata;
        this.m_NowSelected.Select();
		CSDatabase.ItemInfo id = this.m_NowSelected.itemInfo;
		CSDatabase.FragmentInfo fi = this.m_NowSelected.fragmentInfo;
		if (id == null) {
			id = CSDatabase.instance.GetItemInfoById(fi.m_correspondingEquipment);
			this.m_NowSelectedId = fi.m_id;
		}
        else {
            this.m_NowSelectedId = id.m_id;
        }
		this.m_ItemIcon.SetData(id.m_id, 0, null, null, false, false,true);
		this.m_ItemName.text = id.m_name;
        // Owner
        if (this.m_NowSelected.itemInfo != null && this.m_NowSelected.itemInfo.Amount > 0)
        {
            this.m_EquipOrMakeButton.SetActive(true);
            this.m_EquipOrMakeButtonText.text = Localization.Get("InsertIn");
            string countdesc=Localization.Get("OwnAcccessoryCount");
            countdesc=countdesc.Replace("##",id.Amount.ToString());
            this.m_ItemOwnCount.text = countdesc;
        }
        else
        {
            // The count reads owned/required, for example "3/10" when the fragment's first
            // condition is 10.
            this.m_ItemName.text += "(" + Localization.Get("Fragment") + ")";
			this.m_ItemOwnCount.text=string.Empty;
            this.m_EquipOrMakeButton.SetActive(true);
            this.m_EquipOrMakeButtonText.text = Localization.Get("Combine");
            CSDatabase.FragmentInfo fragment = CSDatabase.instance.GetFragmentInfoById(fi.m_id);
            if (fragment != null)
            {
                string countdesc = Localization.Get("OwnAcccessoryCount2");
                countdesc = countdesc.Replace("##", fragment.Amount+"/"+fragment.m_condition[0]);
                this.m_ItemOwnCount.text=countdesc;
            }
        }

        // Attribute
		int attribute_ShowIndex = 0;
		CSPropertyValue propertyValue = CSDataCenter.GetComponentPropertyValue(id.m_id);
		if (propertyValue != null) {
            if (propertyValue.Jab != 0)
            {
                this.m_UIAttributeValueItems[attribute_ShowIndex].ShowIcon(CSDatabase.PropertyCode.Jab, propertyValue.Jab, 0,true);
                attribute_ShowIndex++;
            }
            if (propertyValue.Hook !=0)
            {
                this.m_UIAttributeValueItems[attribute_ShowIndex].ShowIcon(CSDatabase.PropertyCode.Hook, propertyValue.Hook, 0,true);
                attribute_ShowIndex++;
            }
            if (propertyValue.Upper != 0)
            {
                this.m_UIAttributeValueItems[attribute_ShowIndex].ShowIcon(CSDatabase.PropertyCode.Upper, propertyValue.Upper, 0,true);
                attribute_ShowIndex++;
            }
            if (propertyValue.Vigor != 0)
            {
                this.m_UIAttributeValueItems[attribute_ShowIndex].ShowIcon(CSDatabase.PropertyCode.Vigor, propertyValue.Vigor, 0,true);
                attribute_ShowIndex++;
            }
            if (propertyValue.Spirit != 0)
            {
                this.m_UIAttributeValueItems[attribute_ShowIndex].ShowIcon(CSDatabase.PropertyCode.Spirit, propertyValue.Spirit, 0,true);
                attribute_ShowIndex++;
            }
            if (propertyValue.Defense_Jab != 0)
            {
                this.m_UIAttributeValueItems[attribute_ShowIndex].ShowIcon(CSDatabase.PropertyCode.Defense_Jab, propertyValue.Defense_Jab, 0,true);
                attribute_ShowIndex++;
            }
            if (propertyValue.Defense_Hook != 0 && attribute_ShowIndex < m_UIAttributeValueItems.Length)
            {
                this.m_UIAttributeValueItems[attribute_ShowIndex].ShowIcon(CSDatabase.PropertyCode.Defense_Hook, propertyValue.Defense_Hook, 0,true);
                attribute_ShowIndex++;
            }
            if (propertyValue.Defense_Upper != 0 && attribute_ShowIndex < m_UIAttributeValueItems.Length)
            {
                this.m_UIAttributeValueItems[attribute_ShowIndex].ShowIcon(CSDatabase.PropertyCode.Defense_Upper, propertyValue.Defense_Upper, 0,true);
                attribute_ShowIndex++;
            }
		}

        // 寶物的描述
        if (attribute_ShowIndex <= 0)
            m_ItemDesText.text = id.m_description;
        else
            m_ItemDesText.text = string.Empty;

        // disable others
        for (int i = attribute_ShowIndex; i < this.m_UIAttributeValueItems.Length; i++)
        {
            this.m_UIAttributeValueItems[i].m_Icon.transform.gameObject.SetActive(false);
            this.m_UIAttributeValueItems[i].m_PropertyValue.text = string.Empty;
        }


        // Marks the current slot as a temporary insert and shows the gain. The total of all eight
        // stats is computed for the equipment as it is and again with this component placed in the
        // current slot, and the difference is shown.
        if (CSUIEquipInfoPanel.instance != null)
        {
            CSUIEquipInfoPanel.instance.m_componentSlots[m_SlotIndex].m_Selected.SetActive(true);
            CSUIEquipInfoPanel.instance.m_componentSlots[m_SlotIndex].InitForTempInsert(id.m_id);
            // Slot is a new list, so the preview never writes into the real equipment's slots; the
            // other fields are copied by plain assignment.
            CSDatabase.InventoryInfo equipClone = new CSDatabase.InventoryInfo();
            equipClone.m_id = m_NowSelecetedEquipment.m_id;
            equipClone.Slot = new List<string>();
            for (int i = 0; i < m_NowSelecetedEquipment.Slot.Count; i++)
            {
                if (i == m_SlotIndex)
                {
                    equipClone.Slot.Add(id.m_id);
                }
                else
                {
                    equipClone.Slot.Add(m_NowSelecetedEquipment.Slot[i]);
                }
            }
            equipClone.m_lv = m_NowSelecetedEquipment.m_lv;
            equipClone.m_prop = m_NowSelecetedEquipment.m_prop;
            equipClone.m_EquipBaseProperty = m_NowSelecetedEquipment.m_EquipBaseProperty;
            equipClone.m_icon = m_NowSelecetedEquipment.m_icon;
            equipClone.m_levelAddition = m_NowSelecetedEquipment.m_levelAddition;
            equipClone.Quality = m_NowSelecetedEquipment.Quality;
            equipClone.m_type = m_NowSelecetedEquipment.m_type;
            equipClone.m_dataType = m_NowSelecetedEquipment.m_dataType;
            // 鑲嵌前結果
            CSPropertyValue tempPropertyValue = CSDataCenter.GetEquipmentPropertyValue(m_NowSelecetedEquipment.m_id, 0);
            float originResult = tempPropertyValue.Jab + tempPropertyValue.Hook + tempPropertyValue.Upper + tempPropertyValue.Vigor + tempPropertyValue.Spirit +
                tempPropertyValue.Defense_Jab + tempPropertyValue.Defense_Hook + tempPropertyValue.Defense_Upper;
            // 鑲嵌後結果
            CSPropertyValue tempPropertyValue2 = CSDataCenter.CalculateEquipmentPropertyValue(equipClone, 0);
            float newResult = tempPropertyValue2.Jab + tempPropertyValue2.Hook + tempPropertyValue2.Upper + tempPropertyValue2.Vigor + tempPropertyValue2.Spirit +
                tempPropertyValue2.Defense_Jab + tempPropertyValue2.Defense_Hook + tempPropertyValue2.Defense_Upper;
            // 主角色屬性與目前預覽值
            int tempValue = (int)(newResult - originResult);
            if (tempValue > 0)
            {
                CSUIEquipInfoPanel.instance.m_TempSlotAdditionalValue.text = "+" + tempValue;
            }
            else
            {
                CSUIEquipInfoPanel.instance.m_TempSlotAdditionalValue.text = string.Empty;
            }
        }
    }

	/// <summary>
	/// Destroys every entry object and then asks Unity to unload assets that nothing references any
	/// more.
	/// </summary>
	void DestroyEntries ()
	{
        foreach (var obj in m_ConetentItems) {
			GameObject.Destroy(obj.gameObject);
		}
		m_ConetentItems.Clear();
        Resources.UnloadUnusedAssets();
	}

    /// <summary>
    /// Rebuilds the grid in two passes. The first adds component items the player owns whose
    /// quality matches. The second adds fragments with a positive count whose target item is a
    /// component of matching quality, looking the fragment up through the item's m_CombineFrom. The
    /// result is then sorted and laid out. If either table is missing it returns early, and the
    /// sort, the no-item label and the layout are skipped.
    /// </summary>
    void RefreshInfo(CSDatabase.InventoryInfo inventoryInfo, bool not_setdefaultentry = false)
    {		
		DestroyEntries();

        this.m_ItemDesText.text = string.Empty;
        // Stored before any early return, so the equipment is kept even when the list stays empty.
        this.m_NowSelecetedEquipment = inventoryInfo;
        CSDatabase.ItemTable itemTable = CSDatabase.instance.GetItemTable();
        if (itemTable == null)
            return;
        // 所有道具
        foreach (var data in itemTable)
        {
            CSDatabase.DataType type = CSDatabase.instance.GetDataTypeById(data.Value.m_id);
            if (type != CSDatabase.DataType.Item)
                continue;
            CSDatabase.ItemInfo itemInfo = CSDatabase.instance.GetItemInfoById(data.Value.m_id);
            if (itemInfo == null)
                continue;
            // check itemtype
            if (itemInfo.m_effectCode != CSDatabase.ItemEffectCode.Components)
                continue;
            if (itemInfo.Amount <= 0)
                continue;
            // check
            if( data.Value.Quality != this.m_RequireQuality)
                continue;
            GameObject gb = GameObject.Instantiate(this.m_ContentItemPrefab.gameObject) as GameObject;
            if (gb == null)
                continue;
            CSUIAccessoryListEntry accessoryEntry = gb.GetComponent<CSUIAccessoryListEntry>();
            if (accessoryEntry == null)
            {
                Destroy(gb);
                continue;
            }
            accessoryEntry.transform.parent = m_ContentParent;
            accessoryEntry.transform.localScale = Vector3.one;
            // A first placement by build order; it is overwritten after sorting.
            accessoryEntry.transform.localPosition = new Vector3(m_ContentStartPosition.x + m_ConetentItems.Count % 3 * m_ContentDeltaX,
                                                               m_ContentStartPosition.y + m_ConetentItems.Count / 3 * m_ContentDeltaY);
			accessoryEntry.Init(itemInfo);
            m_ConetentItems.Add(accessoryEntry);
        }
		// 所有碎片		
        CSDatabase.FragmentTable fragmentTable = CSDatabase.instance.GetFragmentTable();
        if (fragmentTable == null)
            return;
        foreach (var data in fragmentTable)
        {
            CSDatabase.DataType type = CSDatabase.instance.GetDataTypeById(data.Value.m_correspondingEquipment);
            if (type != CSDatabase.DataType.Item)
                continue;
            CSDatabase.ItemInfo itemInfo = CSDatabase.instance.GetItemInfoById(data.Value.m_correspondingEquipment);
            if (itemInfo == null)
                continue;
            // check itemtype			
            if (itemInfo.m_effectCode != CSDatabase.ItemEffectCode.Components)
                continue;
			// don't have piece
			CSDatabase.FragmentInfo fragmentInfo = CSDatabase.instance.GetFragmentInfoById(itemInfo.m_CombineFrom);
			if (fragmentInfo == null)
				continue;
			if (fragmentInfo.Amount <= 0)
                continue;
            // check
            if (itemInfo.Quality != this.m_RequireQuality)
                continue;
            GameObject gb = GameObject.Instantiate(this.m_ContentItemPrefab.gameObject) as GameObject;
            if (gb == null)
                continue;
            CSUIAccessoryListEntry accessoryEntry = gb.GetComponent<CSUIAccessoryListEntry>();
            if (accessoryEntry == null)
            {
                GameObject.Destroy(gb);
                continue;
            }
            accessoryEntry.transform.parent = m_ContentParent;
            accessoryEntry.transform.localScale = Vector3.one;
            accessoryEntry.transform.localPosition = new Vector3(m_ContentStartPosition.x + m_ConetentItems.Count % 3 * m_ContentDeltaX,
                                                               m_ContentStartPosition.y + m_ConetentItems.Count / 3 * m_ContentDeltaY);
            accessoryEntry.Init(fragmentInfo);
            m_ConetentItems.Add(accessoryEntry);				
        }

        if (m_ConetentItems.Count <= 0)
            this.m_NoItemText.SetActive(true);
        else
            this.m_NoItemText.SetActive(false);

		// Hidden until an entry gets selected, which may happen in the sort below.
		this.m_DetailDataObjects.SetActive(false);
		// sort
		bool bSelectLastEntry = false;
		List<CSUIAccessoryListEntry> newList = new List<CSUIAccessoryListEntry>();
		// owner equipents
		for (int i = this.m_ConetentItems.Count - 1; i >= 0; --i )  {
			if (this.m_ConetentItems[i].itemInfo != null && this.m_ConetentItems[i].itemInfo.Amount > 0) {
                newList.Add(this.m_ConetentItems[i]);
				if (bSelectLastEntry == false) {
					bSelectLastEntry = true;
					if(not_setdefaultentry == false)
						m_ConetentItems[i].OnEntryClick();
				}
                // Removing while walking backwards leaves the lower indices still to be visited
                // valid.
                this.m_ConetentItems.Remove(this.m_ConetentItems[i]);
			}
		}
		// fragments
		for (int i = this.m_ConetentItems.Count - 1; i >= 0; --i) {
			if (this.m_ConetentItems[i].fragmentInfo != null && this.m_ConetentItems[i].fragmentInfo.Amount >= this.m_ConetentItems[i].fragmentInfo.m_condition[0]) {
				newList.Add(this.m_ConetentItems[i]);
				if (bSelectLastEntry == false) {
					bSelectLastEntry = true;
					m_ConetentItems[i].OnEntryClick();
				}
                this.m_ConetentItems.Remove(this.m_ConetentItems[i]);
			}
		}
        // the others
        for (int i = this.m_ConetentItems.Count - 1; i >= 0; --i)
        {
            newList.Add(this.m_ConetentItems[i]);
            this.m_ConetentItems.Remove(this.m_ConetentItems[i]);
        }
        this.m_ConetentItems = newList;
        newList = null;

        // Places entries again by their final sorted index, using the same three-column rule.
        for (int i = 0; i < this.m_ConetentItems.Count; i++) {
            this.m_ConetentItems[i].transform.localPosition = new Vector3(m_ContentStartPosition.x + i % 3 * m_ContentDeltaX,
                                                               m_ContentStartPosition.y + i / 3 * m_ContentDeltaY);
        }
		// Scrolls back to the top after the content changes.
		this.m_ScrollView.ResetPosition();
    }

    private string m_NowSelectedId=string.Empty;
    /// <summary>
    /// Keeps the selection across a rebuild. The id is captured before RefreshInfo runs, because
    /// RefreshInfo can select a default entry. If the selected fragment can no longer combine but
    /// its item is now owned, the item is selected instead; for example, after 10 of 10 pieces are
    /// combined the count falls to 0, below 10, and an item count of 1 moves the selection to the
    /// item.
    /// </summary>
    public void RefreshEntries(bool not_setdefaultentry = false)
    {
        string selecteditemid = this.m_NowSelectedId;
        this.RefreshInfo(this.m_NowSelecetedEquipment, not_setdefaultentry);
        // 如果碎片變成0，則改成選中相對應的裝備
        CSDatabase.FragmentInfo fragmentInfo = CSDatabase.instance.GetFragmentInfoById(selecteditemid);
        if (fragmentInfo != null && fragmentInfo.Amount < fragmentInfo.m_condition[0])
        {
            CSDatabase.ItemInfo itemInfo = CSDatabase.instance.GetItemInfoById(fragmentInfo.m_correspondingEquipment);
            if (itemInfo != null && itemInfo.Amount > 0)
            {
                selecteditemid = itemInfo.m_id;
                this.m_NowSelectedId = itemInfo.m_id;
            }
        }

        // Matches by id on whichever info the entry carries, and clicks only the first match.
        for (int i = 0; i < this.m_ConetentItems.Count; i++)
        {
            CSUIAccessoryListEntry entry = this.m_ConetentItems[i];
            if (entry.itemInfo != null && entry.itemInfo.m_id.Equals(selecteditemid))
            {
                entry.OnEntryClick();
                break;
            }
            else if (entry.fragmentInfo != null && entry.fragmentInfo.m_id.Equals(selecteditemid))
            {
                entry.OnEntryClick();
                break;
            }
        }
    }

    /// <summary>
    /// Slot and quality are set before RefreshInfo because RefreshInfo filters by m_RequireQuality.
    /// The panel fades in over 0.5 s while the contents slide from x = 270 to x = -695. Each Kill
    /// stops a tween still running on the same target, such as a closing tween whose completion
    /// would destroy the panel.
    /// </summary>
    private void BringPanel(CSDatabase.InventoryInfo inventoryInfo, int slotindex, int quality)
    {
		gameObject.SetActive(true);		
		m_SlotIndex = slotindex;
        m_RequireQuality = quality;
        RefreshInfo(inventoryInfo);
        m_panel.alpha = 0f;
        HOTween.Kill(m_panel);
        HOTween.To(m_panel, 0.5f, new TweenParms().Prop("alpha", 1f).Ease(EaseType.Linear).AutoKill(true));
        m_contents.localPosition = new Vector3(270f, 0f, 0f);
        HOTween.Kill(m_contents);
        HOTween.To(m_contents, 0.5f, new TweenParms().Prop("localPosition", new Vector3(-695f, 0f, 0f))
                                                     .Ease(EaseType.EaseInOutBack).OnComplete(delegate() {                                                                 
                                                         // After the slide ends, the scroll view is nudged by
                                                         // one unit and the tutorial moves on.
                                                         m_ScrollView.MoveRelative(Vector3.up);
                                                         CSTutorialManager.Instance.DoTutorial(null);                                                         
                                                     }).AutoKill(true));    
	}

	/// <summary>
	/// Clears the temporary preview and selection on every slot of the info panel, then fades out
	/// and slides the contents back to x = 270. The object is destroyed when the slide ends, and
	/// OnDestroy clears instance so the next Show loads a new copy.
	/// </summary>
	public void DropPanel()
	{
		CSUIEquipDetailPanel.Hide();
        if (CSUIEquipInfoPanel.instance != null)
        {
            CSUIEquipInfoPanel.instance.HideFromWhereData();
            for (int i = 0; i < CSUIEquipInfoPanel.instance.m_componentSlots.Length; i++)
            {
                CSUIEquipInfoPanel.instance.m_componentSlots[i].RefreshInfo();
                CSUIEquipInfoPanel.instance.m_componentSlots[i].m_Selected.SetActive(false);
            }
            CSUIEquipInfoPanel.instance.m_TempSlotAdditionalValue.text =string.Empty;
        }
		HOTween.Kill(m_panel);
		HOTween.To(m_panel, 0.5f, new TweenParms().Prop("alpha", 0).Ease(EaseType.Linear).AutoKill(true));	
        HOTween.Kill(m_contents);
        HOTween.To(m_contents, 0.5f, new TweenParms().Prop("localPosition", new Vector3(270f, 0f, 0f))
                                                     .Ease(EaseType.EaseInOutBack)
                                                     .OnComplete(delegate()
        {
            Destroy(gameObject);
        }).AutoKill(true));
    }
    /// <summary>
    /// When no panel exists, loading is done through a callback, so BringPanel runs only once the
    /// prefab has been created and instance has been assigned from it.
    /// </summary>
    public static void Show(CSDatabase.InventoryInfo info,int slotindex,int quality)
	{
        if (instance == null) // 如果不存在則開啟UI
        {
			CSUIsManager.s_LoadChildUI ("InterfaceEquipAccessoriesPanel", delegate(GameObject go) {
				go.transform.localScale = Vector3.one;
				instance = go.GetComponent<CSUIEquipAccessoriesPanel>();
				instance.BringPanel(info, slotindex,quality);
			});	
        }
        else
        {
            instance.BringPanel(info, slotindex,quality);
        }        
	}

    /// <summary>
    /// Puts an entry with an owned item first; whenever entry1 is owned it returns -1, even if
    /// entry2 is owned too.
    /// </summary>
    public class CanBeInsertItem : IComparer<CSUIAccessoryListEntry>
    {
        public int Compare(CSUIAccessoryListEntry entry1, CSUIAccessoryListEntry entry2)
        {
            if (entry1.itemInfo != null && entry1.itemInfo.Amount > 0)
                return -1;
            if (entry2.itemInfo != null && entry2.itemInfo.Amount > 0)
                return 1;
            return 0;
        }
    }
	// 鑲嵌或合成按鍵
	public void OnEquipOrCombineButtonClick()
	{
        // An owned component opens a confirm dialog with the name inserted in color, and choosing
        // OK runs OKLetsInsertAceessory. Otherwise the combine panel is toggled for the fragment.
        if (m_NowSelected.itemInfo != null && m_NowSelected.itemInfo.Amount > 0)
        {
            CSTutorialManager.Instance.Click(float.MaxValue);
            CSTutorialManager.Instance.DoTutorial(null);
            string messageDescription = Localization.Get("InsertInAskInfo");
            messageDescription = messageDescription.Replace("##", CSMessage.s_Color + m_NowSelected.itemInfo.m_name.ToString() + "[-]");
            CSMessageChoose.s_instance.OnMessageDisplay(messageDescription, OKLetsInsertAceessory, null, true, 140, string.Empty, string.Empty);            
        }
        else
        {
            if (CSUIEquipAccessoryCombinePanel.isShow)
                CSUIEquipAccessoryCombinePanel.instance.DropPanel();
            else
                CSUIEquipAccessoryCombinePanel.Show(m_NowSelected.fragmentInfo);
        }
	}
	// 選擇 是
	void OKLetsInsertAceessory()
	{
        CSTutorialManager.Instance.TutorialEnd(false);
        CSTutorialManager.Instance.Click(float.MaxValue);
        CSTutorialManager.Instance.DoTutorial(null);
		// The wait indicator is shown only once an equipment is known, so InsertResponse is what
		// hides it again.
		if (this.m_NowSelecetedEquipment == null)
			return;
		// prepae data
		CSMessageWaitServer.s_instance.SetVisible(true);
		// The component id is the owned item's id, or for a fragment the id of the item it
		// combines into.
		string insertComponentId = string.Empty;
		if (this.m_NowSelected.itemInfo != null)
        {
			insertComponentId = this.m_NowSelected.itemInfo.m_id;
        }
		else
        {
			insertComponentId = this.m_NowSelected.fragmentInfo.m_correspondingEquipment;
        }
		// With no connection, a pack holding res 0 is passed to Send; when connected the pack
		// stays null.
		Hashtable testPack = null;
		if (CSNetworkManager.s_NowNetwork.m_Connection == false) {
			testPack = new Hashtable();
			testPack.Add("res", 0);
		}
		EquipInsertPartsC2S.Send(this.m_SlotIndex, this.m_NowSelecetedEquipment.m_id, insertComponentId,testPack);
	}
	// Response
	void InsertResponse(int error)
	{		
		CSMessageWaitServer.s_instance.SetVisible(false);
		if (error != 0) {            
            if (error == 1002 || error == 1003 || error == 1005 || error == 1015)
    			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("EquipInsertParts_" + error) , 3f);
            else
			    CSMessageDisplay.s_instance.OnMessageDisplay("錯誤代碼["+error+"]", 3f);
            return;
		}
        // 減少數量
        this.m_NowSelected.itemInfo.Amount--;
        // 塞入飾品
		this.m_NowSelecetedEquipment.Slot[m_SlotIndex] = this.m_NowSelected.itemInfo.m_id;
		// 顯示動畫
		if (CSUIEquipInfoPanel.instance != null) {
			CSUIEquipInfoPanel.instance.PlayInsertAnimation(this.m_SlotIndex);
		}
		if (CSUIRoleAttribute.instance != null) {
			CSUIRoleAttribute.instance.RefreshInfo();
		}
        // refresh inventory infomation
        if (CSUIInventory.instance != null)
        {
            CSUIInventory.instance.RefreshEquipInfo();
        }
        // Clears the remembered selection before the panel closes, so no earlier id is carried
        // into the next rebuild.
        m_NowSelectedId = string.Empty;
        DropPanel();
    }
}
