/*
 * Reward popup with three layouts: one slot, up to five slots, and up to ten slots. ShowItemPanel
 * picks a layout by count, can credit the rewards to CSDatabase, fills the item views and starts
 * that layout's effect. When that effect ends, PlayEnd reveals the close button.
 * ClickCloseItemPanel runs the stored callback, then tweens the panel out while restoring its
 * original depth, and CloseFinish deactivates it. m_InitDepth is captured in Awake so a per-call
 * Depth override can be undone on close.
 */
using System;
using System.Collections;
using UnityEngine;

public class CSMessageItemClick : MonoBehaviour
{
	public static CSMessageItemClick s_instance;

	public UIPanel m_Panel;

	[SerializeField]
	private GameObject m_ItemPrefab;

	[SerializeField]
	private GameObject m_ItemButton;

	[SerializeField]
	private GameObject m_ItemPanel;

	[SerializeField]
	private GameObject m_ItemAttach;

	[SerializeField]
	private CSPlayEffect m_ItemEffect;

	private CSItemObject m_Item;

	[SerializeField]
	private GameObject m_MultiItemPanel;

	[SerializeField]
	private CSPlayEffect m_MultiItemEffect;

	[SerializeField]
	private GameObject[] m_MultiItemAttach = new GameObject[5];

	/// <summary>
	/// Item views are created per slot on first use and then reused on later calls. The array
	/// lengths, 5 here and 10 below, are what cap each layout.
	/// </summary>
	private CSItemObject[] m_MultiItem = new CSItemObject[5];

	[SerializeField]
	private GameObject m_MaxItemPanel;

	[SerializeField]
	private CSPlayEffect m_MaxItemEffect;

	[SerializeField]
	private GameObject[] m_MaxItemAttach = new GameObject[10];

	private CSItemObject[] m_MaxItem = new CSItemObject[10];

	[SerializeField]
	private CSPlayEffect m_Effect;

	[SerializeField]
	private UILabel m_Note;

	private Action m_CloseCallback;

	/// <summary>
	/// The depth the panel has when the scene loads. Close puts it back after a caller has raised
	/// or lowered it.
	/// </summary>
	private int m_InitDepth;

	private void Awake()
	{
		CSMessageItemClick.s_instance = this;
		this.m_InitDepth = this.m_Panel.depth;
	}

	private void Start()
	{
		// The panel starts hidden, using the same steps as the end of a close.
		this.CloseFinish();
	}

	private void OnDestroy()
	{
		if (!CSGameApplication.isQuitting)
		{
			// CSMessageItem.s_instance is used without a null check, so this depends on that
			// instance still existing whenever this object is destroyed outside a quit.
			CSMessageItem.s_instance.OnMessageHide();
		}
	}

	public void SetText(string Text)
	{
		this.m_Note.text = Text;
	}

	/// <summary>
	/// Data of 1 item uses the single panel, 2 to 5 the multi panel, and 6 or more the large panel;
	/// entries past the tenth are not shown. Called with the list alone (mail, activities) it only
	/// shows what the caller has already added.
	/// </summary>
	public void ShowItemPanel(ArrayList Data, Action CloseCallback = null, int Depth = 2147483647, bool IsAddItem = false)
	{
		// The note is cleared on every call, so SetText has to come after ShowItemPanel for its
		// text to stay.
		this.m_Note.text = string.Empty;
		// An empty list returns before anything changes. The callback is not stored and the panel
		// keeps its current state.
		if (Data.Count == 0)
		{
			return;
		}
		this.m_Panel.gameObject.SetActive(true);
		CSUIsManager.s_SetChildList(base.gameObject, true);
		this.m_CloseCallback = CloseCallback;
		// int.MaxValue is the default and means "keep the current depth"; any other value
		// overrides it until Close.
		if (Depth != 2147483647)
		{
			this.m_Panel.depth = Depth;
		}
		// The close button stays hidden until the layout effect calls PlayEnd, so the panel cannot
		// be closed mid-animation.
		this.m_ItemButton.gameObject.SetActive(false);
		if (Data.Count == 1)
		{
			this.m_ItemPanel.SetActive(true);
			this.m_MultiItemPanel.SetActive(false);
			this.m_MaxItemPanel.SetActive(false);
			this.m_ItemButton.transform.localPosition = new Vector3(0f, -110f, 0f);
			CSDatabase.RewardInfo rewardInfo = Data[0] as CSDatabase.RewardInfo;
			// With IsAddItem, the item data is written to the database before the view is built.
			if (IsAddItem)
			{
				CSDatabase.instance.SetItemData(rewardInfo.m_ID, rewardInfo.m_Amount);
			}
			this.m_Item = CSItemObject.CloneAndSetObject(this.m_Item, this.m_ItemPrefab, this.m_ItemAttach, false);
			this.SetItemData(rewardInfo, this.m_Item);
			this.m_ItemEffect.Play(new Action(this.PlayEnd), false, 3.40282347E+38f, false);
		}
		else if (Data.Count <= 5)
		{
			this.m_ItemPanel.SetActive(false);
			this.m_MultiItemPanel.SetActive(true);
			this.m_MaxItemPanel.SetActive(false);
			this.m_ItemButton.transform.localPosition = new Vector3(0f, -110f, 0f);
			if (IsAddItem)
			{
				for (int i = 0; i < Data.Count; i++)
				{
					CSDatabase.RewardInfo rewardInfo2 = Data[i] as CSDatabase.RewardInfo;
					CSDatabase.instance.SetItemData(rewardInfo2.m_ID, rewardInfo2.m_Amount);
				}
			}
			for (int j = 0; j < Data.Count; j++)
			{
				if (j >= this.m_MultiItem.Length)
				{
					break;
				}
				CSDatabase.RewardInfo rewardInfo3 = Data[j] as CSDatabase.RewardInfo;
				this.m_MultiItem[j] = CSItemObject.CloneAndSetObject(this.m_MultiItem[j], this.m_ItemPrefab, this.m_MultiItemAttach[j], false);
				this.SetItemData(rewardInfo3, this.m_MultiItem[j]);
			}
			// Effect length is count × per-item delay plus one fixed time. For example, 4 items
			// with a 0.2 delay and a 0.5 one-time gives 4 × 0.2 + 0.5 = 1.3.
			float time = (float)Data.Count * this.m_MultiItemEffect.m_DelayTime + this.m_MultiItemEffect.m_OneTime;
			this.m_MultiItemEffect.Play(new Action(this.PlayEnd), false, time, false);
		}
		else
		{
			this.m_ItemPanel.SetActive(false);
			this.m_MultiItemPanel.SetActive(false);
			this.m_MaxItemPanel.SetActive(true);
			// The larger grid pushes the close button further down, to -220 instead of -110.
			this.m_ItemButton.transform.localPosition = new Vector3(0f, -220f, 0f);
			if (IsAddItem)
			{
				// Crediting covers every entry, while the display loop below stops at ten. Entries
				// past the tenth are credited without being shown.
				for (int k = 0; k < Data.Count; k++)
				{
					CSDatabase.RewardInfo rewardInfo4 = Data[k] as CSDatabase.RewardInfo;
					CSDatabase.instance.SetItemData(rewardInfo4.m_ID, rewardInfo4.m_Amount);
				}
			}
			for (int l = 0; l < Data.Count; l++)
			{
				if (l >= this.m_MaxItem.Length)
				{
					break;
				}
				CSDatabase.RewardInfo rewardInfo5 = Data[l] as CSDatabase.RewardInfo;
				this.m_MaxItem[l] = CSItemObject.CloneAndSetObject(this.m_MaxItem[l], this.m_ItemPrefab, this.m_MaxItemAttach[l], false);
				this.SetItemData(rewardInfo5, this.m_MaxItem[l]);
			}
			float time2 = (float)Data.Count * this.m_MaxItemEffect.m_DelayTime + this.m_MaxItemEffect.m_OneTime;
			this.m_MaxItemEffect.Play(new Action(this.PlayEnd), false, time2, false);
		}
		// This shared effect has no callback; only the layout effect started above reveals the
		// close button.
		this.m_Effect.Play(null, false, 3.40282347E+38f, false);
		CSUIsManager.s_PanelEffect(this.m_Panel, true, null, true);
	}

	private void SetItemData(CSDatabase.RewardInfo Info, CSItemObject ItemObject)
	{
		ItemObject.m_ShowInit = true;
		ItemObject.NotShowEquipAmount();
		// Hovering an item is routed to CSMessageItem.s_instance.OverItem, so that instance must
		// exist when the popup is filled.
		ItemObject.ShowNewJigsawNumber(Info, true, new Action<CSItemObject>(CSMessageItem.s_instance.OverItem));
		// For these four currency ids, the amount label is switched back on after the
		// NotShowEquipAmount call, so the quantity stays visible.
		if (Info.m_ID == "vcoin" || Info.m_ID == "gcoin" || Info.m_ID == "pcoin" || Info.m_ID == "ecoin")
		{
			ItemObject.m_Amount.gameObject.SetActive(true);
		}
	}

	private void PlayEnd()
	{
		this.m_ItemButton.gameObject.SetActive(true);
	}

	public void ClickCloseItemPanel()
	{
		if (this.m_CloseCallback != null)
		{
			// The callback runs before the close tween starts, not after it finishes.
			this.m_CloseCallback();
		}
		this.Close();
	}

	private void Close()
	{
		CSUIsManager.s_PanelEffect(this.m_Panel, false, new Holoville.HOTween.Core.TweenDelegate.TweenCallback(this.CloseFinish), true);
		// Depth is restored at once, while the fade-out is still running.
		this.m_Panel.depth = this.m_InitDepth;
	}

	public void CloseFinish()
	{
		this.m_Panel.gameObject.SetActive(false);
		CSUIsManager.s_SetChildList(base.gameObject, false);
	}
}
