/*
 * Queues reward notices and shows them one at a time in a small popup. AddItem writes each reward
 * into CSDatabase at once, appends it to m_RewaedList and starts playback only when nothing is
 * playing. Play shows the entry at m_AccIndex, moves the index on and starts an effect whose
 * completion calls PlayEnd. PlayEnd either plays the next queued entry or hides the popup and
 * empties the list. DirectHide stops the sequence and drops any entries still waiting.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CSMessageItemAdd : MonoBehaviour
{
	public static CSMessageItemAdd s_instance;

	[SerializeField]
	private UIPanel m_Panel;

	[SerializeField]
	private GameObject m_ItemPrefab;

	[SerializeField]
	private GameObject m_ItemAttach;

	[SerializeField]
	private UILabel m_Descripte;

	[SerializeField]
	private CSPlayEffect m_Effect;

	private CSItemObject m_ItemObject;

	/// <summary>
	/// True from Play until the effect calls PlayEnd. AddItem checks it to decide whether to start
	/// playback or only enqueue.
	/// </summary>
	private bool m_IsPlay;

	/// <summary>
	/// Index of the next entry Play will show. It is reset only when playback starts from idle,
	/// which matches the list being emptied whenever playback ends.
	/// </summary>
	private int m_AccIndex;

	public List<CSDatabase.RewardInfo> m_RewaedList = new List<CSDatabase.RewardInfo>();

	private void Awake()
	{
		CSMessageItemAdd.s_instance = this;
	}

	private void Start()
	{
		// The single item view is built here once; Play only refreshes its data for each reward.
		this.m_ItemObject = CSItemObject.CloneAndSetObject(this.m_ItemObject, this.m_ItemPrefab, this.m_ItemAttach, false);
		base.gameObject.SetActive(false);
	}

	public void AddItem(CSRespondData.Reward Rewaed)
	{
		// The database is updated as soon as the reward arrives, before the notice is queued, so
		// the data changes even if DirectHide later drops the notice.
		CSDatabase.instance.SetItemData(Rewaed.id, Rewaed.amount);
		CSDatabase.instance.SetCoinData(Rewaed.id, Rewaed.amount, "Add drop item");
		this.m_RewaedList.Add(CSDatabase.NewRewardInfo(Rewaed));
		// While a notice is playing, the new reward only waits in the list. PlayEnd picks it up
		// because it compares m_AccIndex with the list's current Count.
		if (!this.m_IsPlay)
		{
			base.gameObject.SetActive(true);
			this.m_AccIndex = 0;
			this.Play();
		}
	}

	private void Play()
	{
		CSDatabase.RewardInfo rewardInfo = this.m_RewaedList[this.m_AccIndex];
		this.m_ItemObject.SetData(rewardInfo.m_ID, 0, null, null, false, false, false);
		string text = Localization.Get("DropAddValue");
		CSDatabase.ItemInfo itemInfoById = CSDatabase.instance.GetItemInfoById(rewardInfo.m_ID);
		if (itemInfoById != null)
		{
			// "##" becomes the item name in green markup, for example "[00FF00]<Name>[-]". For an
			// id with no item info the placeholder is removed. "@@" then takes the amount, so an
			// amount of 3 gives "3".
			text = text.Replace("##", "[00FF00]<" + itemInfoById.m_name + ">[-]");
		}
		else
		{
			text = text.Replace("##", string.Empty);
		}
		text = text.Replace("@@", rewardInfo.m_Amount.ToString());
		this.m_Descripte.text = text;
		CSUIsManager.s_PanelEffect(this.m_Panel, true, null, true);
		// The index moves on before the effect starts, so PlayEnd already points at the next
		// entry.
		this.m_AccIndex++;
		this.m_IsPlay = true;
		this.m_Effect.Play(new Action(this.PlayEnd), false, 3.40282347E+38f, true);
	}

	private void PlayEnd()
	{
		this.m_IsPlay = false;
		if (this.m_AccIndex < this.m_RewaedList.Count)
		{
			this.Play();
		}
		else
		{
			base.gameObject.SetActive(false);
			this.m_RewaedList.Clear();
		}
	}

	/// <summary>
	/// Unlike PlayEnd, this hides the popup at once, whatever is still queued. m_AccIndex is left
	/// as it is, but AddItem resets it on the next start.
	/// </summary>
	public void DirectHide()
	{
		this.m_IsPlay = false;
		base.gameObject.SetActive(false);
		this.m_RewaedList.Clear();
	}
}
