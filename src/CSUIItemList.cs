/*
 * Builds and lays out the scrollable grid of inventory entries for the chosen menu type, and
 * slides that list panel in and out. CreateEntries empties the pooled entries, filters the item or
 * fragment table for the type, and places each kept entry three to a row through NewItem and
 * AddItemPos. It then picks one entry to highlight and send to CSUIItemInfo, and lays the grid out
 * again with DoTransformAndShowFragmentCount. m_entries, m_selectedEntry and m_NowSelectedType are
 * shared by these steps, so RefreshInfo can rebuild the same page later. BringPanel also fills the
 * page buttons and stores their callbacks in a four-slot array that the OnPageClick handlers read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;
using FarmLoadParamsKey = CSQuestManager.FarmLoadParamsKey;

/// <summary>
/// Puts entries whose fragment Amount has reached m_condition[0] first, testing entry1 before
/// entry2. Entry1 at 10 of 10 gives -1 whatever entry2 holds; entry1 at 3 of 10 with entry2 at 12
/// of 10 gives 1; neither reached gives 0. Both entries need a fragmentInfo.
/// </summary>
public class CanCombineItemListEntryComparer : IComparer<CSUIItemListEntry>
{
    public int Compare(CSUIItemListEntry entry1, CSUIItemListEntry entry2)
    {
        if (entry1.fragmentInfo.Amount >= entry1.fragmentInfo.m_condition[0])
            return -1;
        if (entry2.fragmentInfo.Amount >= entry2.fragmentInfo.m_condition[0])
            return 1;
        return 0;
    }
}

public class CSUIItemList : MonoBehaviour
{
	public static CSUIItemList instance { get; private set; }

	[SerializeField] private GameObject m_itemListEntry;
	[SerializeField] private Transform m_contents;
	[SerializeField] private UIScrollView m_listPanel;
	[SerializeField] private Vector3 m_basePos;
	[SerializeField] private Vector2 m_offset;
	[SerializeField] private UILabel m_NoItemText;
	[SerializeField] private UIButton m_currentButtonPage;
	[SerializeField] private UIButton[] m_buttonPage;
	[SerializeField] private UILabel[] m_buttonPageName;
	/// <summary>
	/// Filled by index in BringPanel and run by OnPageClick_0 to OnPageClick_3; a slot is null
	/// while its button is hidden.
	/// </summary>
	private System.Action[] m_buttonPageEvent = new System.Action[4];

	private CSUIItemListEntry m_selectedEntry;
	private List<CSUIItemListEntry> m_entries = new List<CSUIItemListEntry>();
	private CSUIItemMenu.MenuType m_NowSelectedType;
	/// <summary>
	/// Rest position of m_contents, the target of the slide-in tween in BringPanel.
	/// </summary>
	private Vector3 m_orgPos;
	private CSItemPool m_ItemPool;

	/// <summary>
	/// Takes the rest position before anything moves m_contents, then hides the panel until
	/// BringPanel shows it. The pool is created once here and reused by every rebuild.
	/// </summary>
	private void Awake()
	{
		instance = this;
		m_orgPos = m_contents.localPosition;

		gameObject.SetActive(false);
		m_ItemPool = gameObject.AddComponent<CSItemPool>();
		m_ItemPool.SetItemPrefab(m_itemListEntry, true);
	}

	private void OnDestroy()
	{
		// Clears the static only while it still points at this object, so a newer instance stays
		// registered.
		if (instance == this)
			instance = null;
	}
	
	/// <summary>
	/// Runs before every rebuild, so the count passed to NewItem starts at zero and matches the
	/// next index in m_entries.
	/// </summary>
	private void DestroyEntries() 
	{
		m_ItemPool.Clear();
		m_entries.Clear ();
	}
	
	/// <summary>
	/// Places a pooled entry in grid cell (x, y); for x = 2, y = 1 it sits at m_basePos plus (2 *
	/// m_offset.x, m_offset.y). The component is appended, so callers can read it back as
	/// m_entries[i] only while i equals the list count before the call.
	/// </summary>
	private void NewItem(int i, int x, int y)
	{
		var item = m_ItemPool.GetFreeItem();

		item.SetActive(true);
		item.transform.parent = m_listPanel.transform;
		item.transform.localScale = Vector3.one;
		item.transform.localPosition = m_basePos + new Vector3(x * m_offset.x, y * m_offset.y, 0);
		item.name = m_itemListEntry.name + i;
		m_entries.Add(item.GetComponent<CSUIItemListEntry> ());
	}
	
	/// <summary>
	/// Advances the index and the cell, wrapping after three columns: i = 2, x = 2, y = 0 becomes i
	/// = 3, x = 0, y = 1.
	/// </summary>
	private void AddItemPos(ref int i, ref int x, ref int y)
	{
		x += 1;
		
		if( x >= 3 )
		{
			x = 0;
			y += 1;
		}
		
		i += 1;
	}
	
	/// <summary>
	/// When itemid is given, it names the entry to select in place of the first one.
	/// </summary>
	private void CreateEntries(CSUIItemMenu.MenuType menutype, string itemid = "")
	{
		m_NowSelectedType = menutype;
		DestroyEntries ();
		
		int count = 0;
		int item_pos_x = 0;
		int item_pos_y = 0;
		// Keeps Item, Blueprint and RankItem records with a positive Amount, leaving out those
		// with the Components or Blueprint effect code.
		if( menutype == CSUIItemMenu.MenuType.Item )
		{
			CSDatabase.ItemTable table = CSDatabase.instance.GetItemTable();
			foreach( KeyValuePair<string, CSDatabase.ItemInfo> pair in table )
			{
				CSDatabase.DataType type = CSDatabase.instance.GetDataTypeById( pair.Value.m_id );
				if( type != CSDatabase.DataType.Item && type != CSDatabase.DataType.Blueprint && type != CSDatabase.DataType.RankItem )
					continue;
				
				if( pair.Value.Amount <= 0 || pair.Value.m_effectCode == CSDatabase.ItemEffectCode.Components || pair.Value.m_effectCode == CSDatabase.ItemEffectCode.Blueprint)
					continue;
				
				NewItem(count, item_pos_x, item_pos_y);
				m_entries[count].Init(pair.Value);
				AddItemPos(ref count, ref item_pos_x, ref item_pos_y);
			}
			
			// The empty-page label is shown with this page's text only when nothing was kept.
			if(count == 0)
			{
				m_NoItemText.gameObject.SetActive(true);
				m_NoItemText.text = Localization.Get("NowNoItem");
			}
			else
				m_NoItemText.gameObject.SetActive(false);
		}
		else if( menutype == CSUIItemMenu.MenuType.Accessory )
		{
			CSDatabase.ItemTable table = CSDatabase.instance.GetItemTable();			
			foreach( KeyValuePair<string, CSDatabase.ItemInfo> pair in table )
			{
				CSDatabase.DataType type = CSDatabase.instance.GetDataTypeById( pair.Value.m_id );
				if( type != CSDatabase.DataType.Item)
					continue;
				
				if( pair.Value.Amount <= 0 || pair.Value.m_effectCode != CSDatabase.ItemEffectCode.Components)
					continue;
				
				NewItem(count, item_pos_x, item_pos_y);
				m_entries[count].Init(pair.Value);
				AddItemPos(ref count, ref item_pos_x, ref item_pos_y);
			}
			
			if(count == 0)
			{
				m_NoItemText.gameObject.SetActive(true);
				m_NoItemText.text = Localization.Get("NowNoAccessory");
			}
			else
				m_NoItemText.gameObject.SetActive(false);
		}
		else if( menutype == CSUIItemMenu.MenuType.EquipmentDebris || menutype == CSUIItemMenu.MenuType.AccessoryDebris || menutype == CSUIItemMenu.MenuType.SupplyDebris )
		{
			// One bucket for each CheckFragment result 0, 1 and 2. Filling the grid bucket by
			// bucket puts all result-0 fragments first, then 1, then 2, each group in table order.
			// A result of 3 or more leaves the fragment out.
			List<ArrayList> list = new List<ArrayList>();
			list.Add( new ArrayList() );
			list.Add( new ArrayList() );
			list.Add( new ArrayList() );
			
			CSDatabase.FragmentTable table = CSDatabase.instance.GetFragmentTable();
			foreach( KeyValuePair<string, CSDatabase.FragmentInfo> pair in table )
			{
				CSDatabase.DataType type = CSDatabase.instance.GetDataTypeById( pair.Value.m_id );
				if( type != CSDatabase.DataType.Fragment || 
				   (menutype == CSUIItemMenu.MenuType.EquipmentDebris && pair.Value.m_fragmentType != CSDatabase.FragmentType.Equipment) ||
				   (menutype == CSUIItemMenu.MenuType.AccessoryDebris && pair.Value.m_fragmentType != CSDatabase.FragmentType.Accessory) ||
				   (menutype == CSUIItemMenu.MenuType.SupplyDebris && pair.Value.m_fragmentType != CSDatabase.FragmentType.Supply) )
				    continue;

				if (pair.Value.Amount <= 0 )
					continue;
				
				int can_combine_idx = CSDatabase.instance.CheckFragment(pair.Value);
				if( can_combine_idx < 3 )
					list[can_combine_idx].Add( pair.Value );
			}
			
			foreach( ArrayList idcount_list in list )
			{
				foreach( CSDatabase.FragmentInfo info in idcount_list )
				{
					NewItem(count, item_pos_x, item_pos_y);
					if( m_NowSelectedType != CSUIItemMenu.MenuType.AccessoryDebris)
					{
						m_entries[count].Init(info);
					}
					else
					{
						m_entries[count].Init(info);
					}
					
					m_entries[count].m_itemObject.m_Pic.color = Color.white;
					AddItemPos(ref count, ref item_pos_x, ref item_pos_y);
				}
			}
			
			if(count == 0)
			{
				m_NoItemText.gameObject.SetActive(true);
				m_NoItemText.text = Localization.Get("NowNoFragment");
			}
			else
				m_NoItemText.gameObject.SetActive(false);
		}
		else if( menutype == CSUIItemMenu.MenuType.Blueprint )
		{
			CSDatabase.ItemTable table = CSDatabase.instance.GetItemTable();
			foreach( KeyValuePair<string, CSDatabase.ItemInfo> pair in table )
			{
				CSDatabase.DataType type = CSDatabase.instance.GetDataTypeById( pair.Value.m_id );
				if( type != CSDatabase.DataType.Blueprint)
					continue;
				
				if( pair.Value.Amount <= 0 || pair.Value.m_effectCode != CSDatabase.ItemEffectCode.Blueprint)
					continue;
				
				NewItem(count, item_pos_x, item_pos_y);
				m_entries[count].Init(pair.Value);
				AddItemPos(ref count, ref item_pos_x, ref item_pos_y);
			}
			
			if(count == 0)
			{
				m_NoItemText.gameObject.SetActive(true);
				m_NoItemText.text = Localization.Get("NowNoBlueprint");
			}
			else
				m_NoItemText.gameObject.SetActive(false);
		}

		else if (menutype == CSUIItemMenu.MenuType.BlueprintDebris)
		{
			// Filters only on fragment type and Amount, with no data-type check and no
			// CheckFragment bucketing, so entries keep table order.
			CSDatabase.FragmentTable table = CSDatabase.instance.GetFragmentTable();
			foreach (KeyValuePair<string, CSDatabase.FragmentInfo> pair in table)
			{
				if (pair.Value.m_fragmentType != CSDatabase.FragmentType.Blueprint)
					continue;
				
				if (pair.Value.Amount <= 0 )
					continue;
				
				NewItem(count, item_pos_x, item_pos_y);
				if (m_NowSelectedType != CSUIItemMenu.MenuType.AccessoryDebris)
				{
					m_entries[count].Init(pair.Value);
				}
				else
				{
					m_entries[count].Init(pair.Value);
				}
				
				m_entries[count].m_itemObject.m_Pic.color = Color.white;
				AddItemPos(ref count, ref item_pos_x, ref item_pos_y);
			}
			
			if(count == 0)
			{
				m_NoItemText.gameObject.SetActive(true);
				m_NoItemText.text = Localization.Get("NowNoFragment");
			}
			else
				m_NoItemText.gameObject.SetActive(false);
		}
		
		// Set below when itemid resolves to a record worth showing. If both stay null, the scroll
		// view is reset at the end of this method.
		CSDatabase.FragmentInfo show_fragment_info = null;
		CSDatabase.ItemInfo show_item_info = null;
		// With no entries, the info panel is closed and none of the selection branches below run.
		if(count <= 0)
			CSUIItemInfo.instance.DropPanel();
		//아이템타입이 악세사리조각이고 조각을 통해 악세사리를 조립하면 최상위에 가는 코드.
		else if( menutype == CSUIItemMenu.MenuType.AccessoryDebris)
		{
			// Stable split: entries with Amount at or above m_condition[0] first, the rest after,
			// each group keeping its order. Amounts 2/5, 6/5, 1/5 become 6/5, 2/5, 1/5.
			List<CSUIItemListEntry> entries = new List<CSUIItemListEntry>();
			for(int i = 0 ; i < m_entries.Count ; i ++)
			{
				if(m_entries[i].fragmentInfo.Amount >= m_entries[i].fragmentInfo.m_condition[0])
				{
					entries.Add(m_entries[i]);
				}
			}
			
			for(int i = 0 ; i < m_entries.Count ; i ++)
			{
				if(m_entries[i].fragmentInfo.Amount < m_entries[i].fragmentInfo.m_condition[0])
				{
					entries.Add(m_entries[i]);
				}
			}
			
			m_entries = entries;
			
			// An item id selects the fragment the item is combined from, but only if enough is
			// held to combine. A fragment id selects that fragment if any is held.
			if(string.IsNullOrEmpty(itemid) == false)
			{
				CSDatabase.ItemInfo iteminfo = CSDatabase.instance.GetItemInfoById(itemid);
				if(iteminfo != null)
				{
					CSDatabase.FragmentInfo fori = CSDatabase.instance.GetFragmentInfoById(iteminfo.m_CombineFrom);
					if(fori != null && fori.Amount >= fori.m_condition[0])
						show_fragment_info = fori;
				}
				else
				{
					CSDatabase.FragmentInfo iteminfo1 = CSDatabase.instance.GetFragmentInfoById(itemid);
					if(iteminfo1 != null && iteminfo1.Amount > 0)
						show_fragment_info = iteminfo1;
				}
			}
				
			item_pos_x = 0;
			item_pos_y = 0;
			
			// Highlights the entry matching show_fragment_info, or the first entry when nothing
			// was requested, and re-places every cell because the order changed. A requested
			// fragment that is not in the list highlights nothing here.
			for(int i = 0 ; i < m_entries.Count ; i ++)
			{
				bool isShow = false;
				if(show_fragment_info != null)
				{
					if(m_entries[i].fragmentInfo.m_id.Equals(show_fragment_info.m_id))
					{
						isShow = true;
					}
				}
				else
				{
					if(i == 0)
					{
						isShow = true;
					}
				}
				
				if(isShow == true)
				{
					m_selectedEntry = m_entries[i];
					m_selectedEntry.Init(m_selectedEntry.fragmentInfo, true);
					CSUIItemInfo.instance.BringPanel(m_selectedEntry.fragmentInfo);
				}
					
				DoTransformAndShowFragmentCount(i, ref item_pos_x, ref item_pos_y);
			}
		}
		else if( menutype == CSUIItemMenu.MenuType.EquipmentDebris ||
		   menutype == CSUIItemMenu.MenuType.SupplyDebris ||
		   menutype == CSUIItemMenu.MenuType.BlueprintDebris)
		{
			// Same selection as the accessory debris case but without reordering. The grid is
			// still laid out again so every entry shows its count.
			if(string.IsNullOrEmpty(itemid) == false)
			{
				CSDatabase.ItemInfo iteminfo = CSDatabase.instance.GetItemInfoById(itemid);
				if(iteminfo != null)
				{
					CSDatabase.FragmentInfo fori = CSDatabase.instance.GetFragmentInfoById(iteminfo.m_CombineFrom);
					if(fori != null && fori.Amount >= fori.m_condition[0])
						show_fragment_info = fori;
				}
				else
				{
					CSDatabase.FragmentInfo iteminfo1 = CSDatabase.instance.GetFragmentInfoById(itemid);
					if(iteminfo1 != null && iteminfo1.Amount > 0)
						show_fragment_info = iteminfo1;
				}
			}
			
			item_pos_x = 0;
			item_pos_y = 0;
			
			for(int i = 0 ; i < m_entries.Count ; i ++)
			{
				bool isShow = false;
				if(show_fragment_info != null)
				{
					if(m_entries[i].fragmentInfo.m_id.Equals(show_fragment_info.m_id))
					{
						isShow = true;
					}
				}
				else
				{
					if(i == 0)
					{
						isShow = true;
					}
				}
				
				if(isShow == true)
				{
					m_selectedEntry = m_entries[i];
					m_selectedEntry.Init(m_selectedEntry.fragmentInfo, true);
					CSUIItemInfo.instance.BringPanel(m_selectedEntry.fragmentInfo);
				}
				
				DoTransformAndShowFragmentCount(i, ref item_pos_x, ref item_pos_y);
			}
			
		}else if( menutype == CSUIItemMenu.MenuType.Item ||
		        menutype == CSUIItemMenu.MenuType.Accessory ||
		        menutype == CSUIItemMenu.MenuType.Blueprint)
		{
			item_pos_x = 0;
			item_pos_y = 0;
			// On item pages, itemid must name an item with a positive Amount; otherwise the first
			// entry is selected.
			if(string.IsNullOrEmpty(itemid) == false)
			{
				CSDatabase.ItemInfo iteminfo = CSDatabase.instance.GetItemInfoById(itemid);
				if(iteminfo != null && iteminfo.Amount > 0)
						show_item_info = iteminfo;
			}
			
			for(int i = 0 ; i < m_entries.Count ; i ++)
			{
				bool isShow = false;
				if(show_item_info != null)
				{
					if(m_entries[i].itemInfo.m_id.Equals(show_item_info.m_id))
					{
						isShow = true;
					}
				}
				else
				{
					if(i == 0)
					{
						isShow = true;
					}
				}
				
				if(isShow == true)
				{
					m_selectedEntry = m_entries[i];
					m_selectedEntry.Init(m_selectedEntry.itemInfo, true);
					CSUIItemInfo.instance.BringPanel(m_selectedEntry.itemInfo);
				}
				
				DoTransformAndShowFragmentCount(i, ref item_pos_x, ref item_pos_y);
			}
		}
		
		// When a specific entry was requested, the scroll position is kept; otherwise the view
		// returns to its start.
		if(show_fragment_info == null && show_item_info == null)
			m_listPanel.ResetPosition();
	}

	/// <summary>
	/// Moves entry count into cell (x, y), forces its count display on, and advances the cell with
	/// the same three-column wrap as AddItemPos. The index is left to the caller's loop.
	/// </summary>
	private void DoTransformAndShowFragmentCount(int count, ref int x, ref int y)
	{
		Transform t = m_entries[count].transform;
		t.localPosition = 
			m_basePos + new Vector3(x * m_offset.x, y * m_offset.y, 0);
		
		m_entries[count].ShowFragmentCount();

		x += 1;
		
		if( x >= 3 )
		{
			x = 0;
			y += 1;
		}
	}
	
	public void RefreshInfo(string itemid = "")
	{
		CreateEntries(m_NowSelectedType, itemid);
	}
	
	/// <summary>
	/// Re-runs Init with the highlight kept on so the amount shows current data. itemInfo is tried
	/// first; fragment Init sets it to null, so a fragment cell falls through to the second branch.
	/// </summary>
	public void RefreshSelected()
	{
		if (m_selectedEntry == null)
			return;
	
		if( m_selectedEntry.itemInfo != null )
			m_selectedEntry.Init( m_selectedEntry.itemInfo , true );
		else if( m_selectedEntry.fragmentInfo != null )
			m_selectedEntry.Init( m_selectedEntry.fragmentInfo , true );
	}
	
	/// <summary>
	/// Clicking the selected entry does nothing. Otherwise, when Select accepts, the old highlight
	/// goes off and CSUIItemInfo switches to the new entry's item or fragment.
	/// </summary>
	public void ChangeSelectedEntry(CSUIItemListEntry entry)
	{
		if (entry == m_selectedEntry)
			return;
			
		if( entry.Select() )
		{
			if (m_selectedEntry != null)
				m_selectedEntry.Unselect();

			m_selectedEntry = entry;

			if( entry.itemInfo != null )
				CSUIItemInfo.instance.BringPanel(entry.itemInfo);
			else if( entry.fragmentInfo != null )
				CSUIItemInfo.instance.BringPanel(entry.fragmentInfo);
		}
	}
	
	/// <summary>
	/// Builds the list with its first entry selected. Buttons past the end of createPage are hidden
	/// and their callbacks cleared, so a null createPage hides them all. A page with m_use set
	/// becomes the current page.
	/// </summary>
	public void BringPanel(CSUIItemMenu.MenuType menutype, ItemButtonPage[] createPage = null)
	{		
		gameObject.SetActive(true);
		
		CreateEntries (menutype);

		if(createPage == null)
			createPage = new ItemButtonPage[0];

		for (int i = 0; i < m_buttonPage.Length; i++)
		{
			if (i < createPage.Length)
			{
				m_buttonPage[i].gameObject.SetActive(true);
				m_buttonPageName[i].text = createPage[i].m_name;
				m_buttonPageEvent[i] = createPage[i].m_event;
				if(createPage[i].m_use)
					ChangeButtonStatus(m_buttonPage[i]);
			}
			else
			{
				m_buttonPage[i].gameObject.SetActive(false);
				m_buttonPageEvent[i]= null;
			}
		}
		
		// Starts m_contents 420 units right of its rest position and tweens it back over 0.3
		// seconds.
		m_contents.localPosition = new Vector3(m_orgPos.x+420, m_orgPos.y, m_orgPos.z);
		HOTween.To(m_contents, 0.3f, (new TweenParms()).Prop("localPosition", m_orgPos, false).Ease(EaseType.Linear).OnComplete(()=>
		           {
			m_listPanel.MoveRelative(Vector3.up);

			//이펙트가 UIScrollView(Mask) 밖에 나오게 되는 문제 해결
			foreach(CSUIItemListEntry entry in m_entries)
			{
				CSVisibleObject effect = entry.gameObject.GetComponentInChildren<CSVisibleObject>();
				if (effect != null && effect.m_GO.activeSelf == true)
				{
					effect.m_GO.SetActive(false);
					effect.m_GO.SetActive(true);
				}
			}
			
			CSTutorialManager.Instance.DoTutorial();
		}).AutoKill(true));
	}
	
	/// <summary>
	/// Slides 420 units right from wherever m_contents is now and deactivates the panel when the
	/// tween ends. BringPanel sets the start point again, so the next opening still lands at rest.
	/// </summary>
	public void DropPanel()
	{
		Vector3 pos = m_contents.localPosition;
		HOTween.To(m_contents, 0.3f, (new TweenParms()).Prop("localPosition", new Vector3(pos.x+420, pos.y, pos.z), false).Ease(EaseType.Linear).OnComplete(()=>
		           {
			gameObject.SetActive(false);
		}).AutoKill(true));
	}

	/// <summary>
	/// The callback may already have made this page current through BringPanel; calling
	/// ChangeButtonStatus again with the same button leaves it disabled.
	/// </summary>
	public void OnPageClick_0()
	{
		if(m_buttonPageEvent[0] != null)
			m_buttonPageEvent[0]();
		ChangeButtonStatus(m_buttonPage[0]);
	}

	public void OnPageClick_1()
	{
		if(m_buttonPageEvent[1] != null)
			m_buttonPageEvent[1]();
		ChangeButtonStatus(m_buttonPage[1]);
	}

	public void OnPageClick_2()
	{
		if(m_buttonPageEvent[2] != null)
			m_buttonPageEvent[2]();
		ChangeButtonStatus(m_buttonPage[2]);
	}

	/// <summary>
	/// Unlike pages 0 to 2, page 3 becomes current only when it has a callback.
	/// </summary>
	public void OnPageClick_3()
	{
		if(m_buttonPageEvent[3] != null)
		{
			m_buttonPageEvent[3]();
			ChangeButtonStatus(m_buttonPage[3]);
		}
	}
	
	/// <summary>
	/// Re-enables the previous page button and disables the new one, so the active page shows as
	/// disabled. Null only clears the current page.
	/// </summary>
	void ChangeButtonStatus(UIButton button)
	{
		if( m_currentButtonPage != null )
		{
			m_currentButtonPage.isEnabled = true;
			m_currentButtonPage.state = UIButtonColor.State.Normal;
		}
		
		if( button != null )
		{
			button.isEnabled = false;
			button.state = UIButtonColor.State.Disabled;
		}
		
		m_currentButtonPage = button;
	}
	
};
