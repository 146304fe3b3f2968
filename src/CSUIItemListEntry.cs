/*
 * Displays one cell of the item list, showing an item or fragment through m_itemObject with a
 * selection highlight and a count background that follows the amount label. The Init overloads
 * record which record the cell holds. CSUIItemList reads itemInfo and fragmentInfo back to decide
 * what to show and refresh, and OnEntryClick hands clicks to that list.
 */
using Holoville.HOTween;
using UnityEngine;

public class CSUIItemListEntry : MonoBehaviour
{
	[SerializeField] private UISprite				m_selected;
	public CSItemObject 		m_itemObject;
	public UISprite             m_countTextBG;
	protected int m_textBGAddtionalDeltaLength = 26;

	public CSDatabase.ItemInfo			itemInfo { get; set; }
	public CSDatabase.FragmentInfo		fragmentInfo { get; set; }
	
	private void Awake()
	{
		m_selected.gameObject.SetActive(false);
		m_countTextBG.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Clears fragmentInfo so readers treat the cell as an item, and wraps the amount text in NGUI
	/// colour markup that shows it in green.
	/// </summary>
	public void Init(CSDatabase.ItemInfo info, bool isSelected = false)
	{
		fragmentInfo = null;
		itemInfo = info;
		
		m_itemObject.SetData(itemInfo.m_id, itemInfo.Amount , null , null , false , false, true);
		
		if (m_itemObject.m_Amount != null)
		{
            m_itemObject.m_Amount.gameObject.SetActive(true);
            m_itemObject.m_Amount.text = "[00FF00]" + m_itemObject.m_Amount.text + "[-]";
            m_countTextBG.gameObject.SetActive(m_itemObject.m_Amount.gameObject.activeSelf);
		}
		m_selected.gameObject.SetActive(isSelected);
	}

	/// <summary>
	/// Clears fragmentInfo but leaves itemInfo as it was; the count background mirrors the amount
	/// label's state after SetData.
	/// </summary>
	public void Init(CSDatabase.BaseInfo info, bool isSelected = false)
	{
		fragmentInfo = null;

		m_itemObject.SetData(info.m_id, info.Amount, null, null, false, false, true);
		
		if (m_itemObject.m_Amount != null)
		{                 
            m_countTextBG.gameObject.SetActive(m_itemObject.m_Amount.gameObject.activeSelf);
		}
		m_selected.gameObject.SetActive(isSelected);
	}

	public void Init(CSDatabase.InventoryInfo info, bool isSelected = false)
	{
		fragmentInfo = null;

		m_itemObject.SetData(info.m_id, info.Amount, null, null, false, false, true);
		
		if (m_itemObject.m_Amount != null)
		{                 
			m_countTextBG.gameObject.SetActive(m_itemObject.m_Amount.gameObject.activeSelf);
		}
		m_selected.gameObject.SetActive(isSelected);
	}
	
	/// <summary>
	/// Forces the amount label and its background on when the label exists; CSUIItemList calls this
	/// for every cell after layout.
	/// </summary>
	public void ShowFragmentCount()
	{
		if (m_itemObject.m_Amount != null)
		{
			m_itemObject.m_Amount.gameObject.SetActive(true);
			m_countTextBG.gameObject.SetActive(true);
		}
	}

	public void Init(CSDatabase.FragmentInfo info, bool isSelected = false)
	{
		itemInfo = null;
		fragmentInfo = info;
		
		m_itemObject.SetData(fragmentInfo.m_id, fragmentInfo.Amount , null , null , false , false, true);
		m_itemObject.SetItemAmountText(fragmentInfo);
		
		m_selected.gameObject.SetActive(isSelected);

		m_itemObject.m_Amount.gameObject.SetActive(true);
		m_countTextBG.gameObject.SetActive(m_itemObject.m_Amount.gameObject.activeSelf);
	}
	
	/// <summary>
	/// Always accepts, so ChangeSelectedEntry always switches to this cell.
	/// </summary>
	public bool Select()
	{
		m_selected.gameObject.SetActive(true);
		
		return true;
	}
	
	public void Unselect()
	{
		m_selected.gameObject.SetActive(false);
	}
	
	public void OnEntryClick()
	{
		if( CSUIItemList.instance != null )
			CSUIItemList.instance.ChangeSelectedEntry(this);

		CSTutorialManager.Instance.Click();
		CSTutorialManager.Instance.DoTutorial();
	}
};
