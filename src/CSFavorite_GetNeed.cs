/*
 * A developer panel that grants the current player equipment, items, exp or coins through the test
 * commands. Picking a kind builds category rows. Picking a category either builds item rows from
 * the database tables or, for exp and coins, sends at once. Picking an item row remembers its id
 * and moves the send box beside it, and ClickSend sends that id with the typed amount. Both row
 * lists and the picked id live on this instance, and clearing a level also clears everything below
 * it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Favorite (developer) panel "get what you need": pick a kind (UIType), then a category row
/// (CSFavorite_GetNeedCodeType), then an item row (CSFavorite_GetNeedCodeItem), and ask the server
/// through the test commands for that item, or directly for exp or coins, in the amount typed in.
/// </summary>
public class CSFavorite_GetNeed : MonoBehaviour
{
	/// <summary>
	/// Each value chooses which set of category rows SelectNeedType builds; Lv and Coin rows send
	/// directly instead of listing items.
	/// </summary>
	public enum UIType
	{
		Equip,
		Logistics,
		Item,
		Lv,
		Coin,
	}

	public enum SendType
	{
		AddEquip,
		AddItem,
	}

	/// <summary>
	/// Max is only the row count: the loop builds one row for each value below it, four in all.
	/// </summary>
	public enum LvType
	{
		PlayerExp,
		PlayerLv,
		RoleExp,
		RoleLv,
		Max,
	}

	/// <summary>
	/// In the order of the coin types of testC2S.Send_add_coin.
	/// </summary>
	public enum CoinType
	{
		Real,
		Virtual,
		Pvp,
		Elite,
		/// <summary>
		/// Not a coin: it only bounds the row loop, and (int)Type of the other values is what gets
		/// sent.
		/// </summary>
		Max,
	}

	/// <summary>
	/// Set in Awake, so a later panel's Awake replaces it.
	/// </summary>
	public static CSFavorite_GetNeed s_instance;

	public GameObject m_Panel;
	[SerializeField] GameObject m_CodeTypePrefab;
	[SerializeField] Transform m_CodeTypeParent;
	[SerializeField] GameObject m_CodeItemPrefab;
	[SerializeField] Transform m_CodeItemParent;
	/// <summary>
	/// Rows are stacked downward from the parent: row n sits at local y = -m_RowSpace * n, so with
	/// 40 the fourth row (n = 3) is at -120.
	/// </summary>
	[SerializeField] float m_RowSpace = 40f;
	[SerializeField] UIInput m_Amount;
	[SerializeField] GameObject m_SendBox;
	[SerializeField] UILabel m_SendName;

	/// <summary>
	/// While on, item rows that can be made from a fragment offer that fragment instead.
	/// </summary>
	public bool ActiveSelectFragment { get; private set; }

	private List<CSFavorite_GetNeedCodeType> m_CodeTypeList = new List<CSFavorite_GetNeedCodeType>();
	private List<CSFavorite_GetNeedCodeItem> m_CodeItemList = new List<CSFavorite_GetNeedCodeItem>();
	/// <summary>
	/// Null until an item row is picked and reset whenever item rows are cleared, so ClickSend
	/// sends nothing in between.
	/// </summary>
	private string m_SendId;

	private void Awake()
	{
		s_instance = this;
	}

	private void Start()
	{
		// Whether the panel starts visible comes from the data center's flag, read once here.
		m_Panel.SetActive(CSDataCenter.s_instance.m_UIGetNeed);
		if (m_SendBox != null)
		{
			m_SendBox.SetActive(false);
		}
	}

	public void Refresh()
	{
		// Only item rows are refreshed; category rows keep what they showed.
		foreach (CSFavorite_GetNeedCodeItem item in m_CodeItemList)
		{
			item.Refresh();
		}
	}

	public void ClickSelectFragment()
	{
		ActiveSelectFragment = !ActiveSelectFragment;
		Refresh();
	}

	public void SelectNeedType(UIType Type)
	{
		// Both levels are rebuilt, which also drops any picked item and hides the send box.
		ClearCodeType();
		ClearCodeItem();

		switch (Type)
		{
			case UIType.Equip:
				// The range is inclusive and follows enum order, so only types declared between
				// Hair and Headgear get a row.
				for (int i = (int)CSDatabase.InventoryType.Hair; i <= (int)CSDatabase.InventoryType.Headgear; i++)
				{
					// NewCodeType has already added the row, so Count - 1 is that row's own
					// position: the first row gets 0, the second 1.
					NewCodeType().Init((CSDatabase.InventoryType)i, m_CodeTypeList.Count - 1);
				}
				break;
			case UIType.Logistics:
				for (int i = (int)CSDatabase.LogisticsType.ProtectionStaff; i <= (int)CSDatabase.LogisticsType.FoldingStool; i++)
				{
					NewCodeType().Init((CSDatabase.LogisticsType)i, m_CodeTypeList.Count - 1);
				}
				break;
			case UIType.Item:
				// Starts at Exp1 and stops before Max, so every effect code from Exp1 up gets a
				// row.
				for (int i = (int)CSDatabase.ItemEffectCode.Exp1; i < (int)CSDatabase.ItemEffectCode.Max; i++)
				{
					NewCodeType().Init((CSDatabase.ItemEffectCode)i, m_CodeTypeList.Count - 1);
				}
				break;
			case UIType.Lv:
				for (int i = 0; i < (int)LvType.Max; i++)
				{
					NewCodeType().Init((LvType)i, m_CodeTypeList.Count - 1);
				}
				break;
			case UIType.Coin:
				for (int i = 0; i < (int)CoinType.Max; i++)
				{
					NewCodeType().Init((CoinType)i, m_CodeTypeList.Count - 1);
				}
				break;
		}
	}

	public void SelectCodeType(CSDatabase.InventoryType Type, int CodeTypeIndex)
	{
		ClearCodeItem();
		CSDatabase.InventoryTable table = CSDatabase.instance.GetInventoryTableByType(Type);
		// No table for the type leaves the item list empty and nothing to send.
		if (table == null)
		{
			return;
		}
		foreach (CSDatabase.InventoryInfo info in table.Values)
		{
			NewCodeItem().Init(info);
		}
	}

	public void SelectCodeType(CSDatabase.LogisticsType Type, int CodeTypeIndex)
	{
		ClearCodeItem();
		CSDatabase.LogisticsTable table = CSDatabase.instance.GetLogisticsTableByType(Type);
		if (table == null)
		{
			return;
		}
		foreach (CSDatabase.LogisticsInfo info in table.Values)
		{
			NewCodeItem().Init(info);
		}
	}

	public void SelectCodeType(CSDatabase.ItemEffectCode Type, int CodeTypeIndex)
	{
		ClearCodeItem();
		List<CSDatabase.ItemInfo> list = CSDatabase.instance.GetItemListByItemEffectCode(Type);
		if (list == null)
		{
			return;
		}
		foreach (CSDatabase.ItemInfo info in list)
		{
			NewCodeItem().Init(info);
		}
	}

	/// <summary>
	/// Exp is granted as typed; levels are granted as the exp the next levels need from the
	/// current one.
	/// </summary>
	public void SelectCodeType(LvType Type)
	{
		// The amount is read when the row is clicked, so it must be typed before picking the row.
		int amount = GetAmount();
		switch (Type)
		{
			case LvType.PlayerExp:
				testC2S.Send_player_add_exp(amount);
				break;
			case LvType.PlayerLv:
			{
				int exp = 0;
				// Worked example: player LV 5 with Exp 30, amount 2, GetHallroadExp(5) = 100 and
				// GetHallroadExp(6) = 150 gives 250, and 250 - 30 = 220 is sent.
				for (int i = 0; i < amount; i++)
				{
					exp += CSDatabase.instance.GetHallroadExp(CSDataCenter.m_PKHallRoad.LV + i);
				}
				// The exp already held is subtracted, so the total lands on the start of the
				// target level.
				testC2S.Send_player_add_exp(exp - CSDataCenter.m_PKHallRoad.Exp);
				break;
			}
			case LvType.RoleExp:
				testC2S.Send_role_add_exp(amount);
				break;
			case LvType.RoleLv:
			{
				int exp = 0;
				for (int i = 0; i < amount; i++)
				{
					exp += CSDatabase.instance.GetRoleExp(CSDataCenter.m_PKRoleInfo.LV + i);
				}
				// Same sum as for the player, over the role's level table and its current level
				// and exp.
				testC2S.Send_role_add_exp(exp - CSDataCenter.m_PKRoleInfo.Exp);
				break;
			}
		}
	}

	public void SelectCodeType(CoinType Type)
	{
		testC2S.Send_add_coin((int)Type, GetAmount());
	}

	/// <summary>
	/// Picks the item to send; the send box is moved to the row's height.
	/// </summary>
	public void SelectCodeItem(SendType Type, string Id, string Name, float PosY)
	{
		m_SendId = Id;

		if (m_SendBox != null)
		{
			m_SendBox.SetActive(true);
			Vector3 pos = m_SendBox.transform.position;
			// Only the height follows the row; x and z stay where the send box was.
			m_SendBox.transform.position = new Vector3(pos.x, PosY, pos.z);
		}
		if (m_SendName != null)
		{
			// Shows, for example, "[Equip] " followed by the id and the name.
			m_SendName.text = (Type == SendType.AddEquip ? "[Equip] " : "[Item] ") + Id + " " + Name;
		}
	}

	/// <summary>
	/// Equipment, logistics, items and fragments all go through the one add command, which tells
	/// them apart by id.
	/// </summary>
	public void ClickSend()
	{
		if (string.IsNullOrEmpty(m_SendId))
		{
			return;
		}
		// The amount is read now, not when the item was picked.
		testC2S.Send_add_itemOrEquip(m_SendId, GetAmount());
	}

	private int GetAmount()
	{
		// An empty, non-numeric, overflowing, zero or negative entry gives 1; for example "abc"
		// and "0" give 1, "25" gives 25.
		int amount = 1;
		if (m_Amount != null && int.TryParse(m_Amount.value, out amount) && amount > 0)
		{
			return amount;
		}
		return 1;
	}

	private CSFavorite_GetNeedCodeType NewCodeType()
	{
		CSFavorite_GetNeedCodeType row = NewRow(m_CodeTypePrefab, m_CodeTypeParent, m_CodeTypeList.Count).GetComponent<CSFavorite_GetNeedCodeType>();
		m_CodeTypeList.Add(row);
		return row;
	}

	private CSFavorite_GetNeedCodeItem NewCodeItem()
	{
		CSFavorite_GetNeedCodeItem row = NewRow(m_CodeItemPrefab, m_CodeItemParent, m_CodeItemList.Count).GetComponent<CSFavorite_GetNeedCodeItem>();
		m_CodeItemList.Add(row);
		return row;
	}

	private GameObject NewRow(GameObject Prefab, Transform Parent, int Index)
	{
		// The row is created at the origin and only placed after parenting, so the scale and local
		// position below are relative to the parent.
		GameObject go = (GameObject)Instantiate(Prefab, Vector3.zero, Quaternion.identity);
		// Setting parent keeps the world transform, which is why scale and local position are
		// written afterwards.
		go.transform.parent = Parent;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.down * m_RowSpace * Index;
		return go;
	}

	private void ClearCodeType()
	{
		// Destroy takes effect at the end of the frame, but the list is emptied at once, so new
		// rows number from 0 again.
		foreach (CSFavorite_GetNeedCodeType row in m_CodeTypeList)
		{
			Destroy(row.gameObject);
		}
		m_CodeTypeList.Clear();
	}

	private void ClearCodeItem()
	{
		foreach (CSFavorite_GetNeedCodeItem row in m_CodeItemList)
		{
			Destroy(row.gameObject);
		}
		m_CodeItemList.Clear();
		// Clearing the id here keeps a send from using an item of an earlier category.
		m_SendId = null;
		if (m_SendBox != null)
		{
			m_SendBox.SetActive(false);
		}
	}
}
