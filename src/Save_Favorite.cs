/*
 * Rows for the selection lists of CSFavorite_GetNeed: item rows, category rows and need-type rows,
 * each passing its selection back through CSFavorite_GetNeed.s_instance. An item row is filled by
 * one Init overload, which stores one data record and the fragment that record combines from.
 * Refresh then shows either the fragment or the record, depending on the panel's
 * ActiveSelectFragment. A category row holds one enum value out of five kinds and keeps the others
 * at sentinel values, so SelectType can tell which kind it holds. Every Init also activates the
 * row's GameObject.
 */
using UnityEngine;

public class CSFavorite_GetNeedCodeItem : MonoBehaviour
{
	[SerializeField]
	private UILabel m_ItemId;
	[SerializeField]
	private UILabel m_ItemName;

	private CSFavorite_GetNeed.SendType m_SendType;
	private CSDatabase.InventoryInfo m_InventoryInfo;
	private CSDatabase.LogisticsInfo m_LogisticsInfo;
	private CSDatabase.ItemInfo m_ItemInfo;
	private CSDatabase.FragmentInfo m_FragmentInfo;

	/// <summary>
	/// Looks the fragment up by id and clears the other records, so after any Init only one record
	/// and the fragment remain set.
	/// </summary>
	public void InitBase(string fragmentId)
	{
		CSDatabase.FragmentInfo fragmentInfo = CSDatabase.instance.GetFragmentInfoById(fragmentId);
		m_FragmentInfo = fragmentInfo;
		m_InventoryInfo = null;
		m_LogisticsInfo = null;
		m_ItemInfo = null;

		gameObject.SetActive(true);
	}

	public void Init(CSDatabase.InventoryInfo _InventoryInfo)
	{
		// InitBase runs first, because it clears the records that the following lines set.
		InitBase(_InventoryInfo.m_CombineFrom);

		m_SendType = CSFavorite_GetNeed.SendType.AddEquip;
		m_InventoryInfo = _InventoryInfo;
		Refresh();
	}

	public void Init(CSDatabase.LogisticsInfo _LogisticsInfo)
	{
		InitBase(_LogisticsInfo.m_CombineFrom);

		m_SendType = CSFavorite_GetNeed.SendType.AddEquip;
		m_LogisticsInfo = _LogisticsInfo;
		Refresh();
	}

	public void Init(CSDatabase.ItemInfo _ItemInfo)
	{
		InitBase(_ItemInfo.m_CombineFrom);

		m_SendType = CSFavorite_GetNeed.SendType.AddItem;
		m_ItemInfo = _ItemInfo;
		Refresh();
	}

	public void Refresh()
	{
		// In fragment mode the row shows the fragment and sends AddItem, whatever kind of record
		// it was built from. The send type stays AddItem until an Init overload runs again.
		if(CSFavorite_GetNeed.s_instance.ActiveSelectFragment && m_FragmentInfo != null)
		{
			m_SendType = CSFavorite_GetNeed.SendType.AddItem;
			m_ItemId.text = m_FragmentInfo.m_id;
			m_ItemName.text = m_FragmentInfo.m_name;
		}
		else
		{
			// The later checks take priority if more than one record is set. Init sets only one,
			// and this branch relies on one having been set before Refresh is called.
			CSDatabase.BaseInfo baseInfo = null;

			if(m_InventoryInfo != null)
			{
				baseInfo = m_InventoryInfo;
			}

			if(m_LogisticsInfo != null)
			{
				baseInfo = m_LogisticsInfo;
			}

			if(m_ItemInfo != null)
			{
				baseInfo = m_ItemInfo;
			}

			m_ItemId.text = baseInfo.m_id;
			m_ItemName.text = baseInfo.m_name;
		}
	}

	private void SelectItem()
	{
		// Sends the labels' current text, so a row in fragment mode sends the fragment id and
		// name. The row's world y position is passed as well.
		CSFavorite_GetNeed.s_instance.SelectCodeItem(m_SendType, m_ItemId.text, m_ItemName.text, transform.position.y);
	}
}

public class CSFavorite_GetNeedCodeType : MonoBehaviour
{
	[SerializeField]
	private UILabel m_CodeTypeName;

	public CSDatabase.InventoryType m_InventoryType;
	public CSDatabase.ItemEffectCode m_ItemType;
	public CSDatabase.LogisticsType m_LogisticsType;
	public CSFavorite_GetNeed.LvType m_LvType;
	public CSFavorite_GetNeed.CoinType m_CoinType;

	/// <summary>
	/// Stored by InitBase and passed back with inventory, logistics and item-effect selections;
	/// level and coin selections do not send it.
	/// </summary>
	private int m_CodeTypeIndex;

	/// <summary>
	/// Resets the sentinels (Max, or None for logistics) that SelectType relies on. m_InventoryType
	/// is reset to None here as well.
	/// </summary>
	public void InitBase(int codeTypeIndex)
	{
		m_CoinType = CSFavorite_GetNeed.CoinType.Max;
		m_LvType = CSFavorite_GetNeed.LvType.Max;
		m_ItemType = CSDatabase.ItemEffectCode.Max;
		m_LogisticsType = CSDatabase.LogisticsType.None;
		m_InventoryType = CSDatabase.InventoryType.None;

		m_CodeTypeIndex = codeTypeIndex;
		gameObject.SetActive(true);
	}

	public void Init(CSDatabase.InventoryType _InventoryType, int codeTypeIndex)
	{
		InitBase(codeTypeIndex);

		// There is no default text here, so an inventory type outside these six keeps the label's
		// previous text. The logistics overload behaves the same way for its five types.
		if(_InventoryType == CSDatabase.InventoryType.Hair)
		{
			m_CodeTypeName.text = "頭髮";
		}

		if(_InventoryType == CSDatabase.InventoryType.Bikini)
		{
			m_CodeTypeName.text = "衣服";
		}

		if(_InventoryType == CSDatabase.InventoryType.Gloves)
		{
			m_CodeTypeName.text = "手套";
		}

		if(_InventoryType == CSDatabase.InventoryType.Shoes)
		{
			m_CodeTypeName.text = "鞋子";
		}

		if(_InventoryType == CSDatabase.InventoryType.Accessory)
		{
			m_CodeTypeName.text = "裝飾";
		}

		if(_InventoryType == CSDatabase.InventoryType.Waist)
		{
			m_CodeTypeName.text = "腰帶";
		}

		m_InventoryType = _InventoryType;
	}

	public void Init(CSDatabase.LogisticsType _LogisticsType, int codeTypeIndex)
	{
		InitBase(codeTypeIndex);

		if(_LogisticsType == CSDatabase.LogisticsType.ProtectionStaff)
		{
			m_CodeTypeName.text = "防護員";
		}

		if(_LogisticsType == CSDatabase.LogisticsType.Trainer)
		{
			m_CodeTypeName.text = "訓練師";
		}

		if(_LogisticsType == CSDatabase.LogisticsType.Cheerleading)
		{
			m_CodeTypeName.text = "啦啦隊";
		}

		if(_LogisticsType == CSDatabase.LogisticsType.Mouthguard)
		{
			m_CodeTypeName.text = "護牙套";
		}

		if(_LogisticsType == CSDatabase.LogisticsType.FoldingStool)
		{
			m_CodeTypeName.text = "折凳";
		}

		m_LogisticsType = _LogisticsType;
	}

	public void Init(CSDatabase.ItemEffectCode _ItemType, int codeTypeIndex)
	{
		InitBase(codeTypeIndex);

		// The enum name serves as the default, so an effect code without a fixed label below still
		// shows its name; the level and coin overloads do the same.
		m_CodeTypeName.text = _ItemType.ToString();

		if(_ItemType == CSDatabase.ItemEffectCode.Exp1)
		{
			m_CodeTypeName.text = "拳館經驗值";
		}

		if(_ItemType == CSDatabase.ItemEffectCode.Exp2)
		{
			m_CodeTypeName.text = "角色經驗值";
		}

		if(_ItemType == CSDatabase.ItemEffectCode.Gold1)
		{
			m_CodeTypeName.text = "鈔票";
		}

		if(_ItemType == CSDatabase.ItemEffectCode.Gold2)
		{
			m_CodeTypeName.text = "鑽石";
		}

		if(_ItemType == CSDatabase.ItemEffectCode.Activity)
		{
			m_CodeTypeName.text = "行動力";
		}

		if(_ItemType == CSDatabase.ItemEffectCode.Components)
		{
			m_CodeTypeName.text = "零件";
		}

		if(_ItemType == CSDatabase.ItemEffectCode.Blueprint)
		{
			m_CodeTypeName.text = "圖紙";
		}

		if(_ItemType == CSDatabase.ItemEffectCode.PassTicket)
		{
			m_CodeTypeName.text = "直通券";
		}

		if(_ItemType == CSDatabase.ItemEffectCode.Vip_Day)
		{
			m_CodeTypeName.text = "不要問";
		}

		if(_ItemType == CSDatabase.ItemEffectCode.Training)
		{
			m_CodeTypeName.text = "訓練點";
		}

		if(_ItemType == CSDatabase.ItemEffectCode.Fukubukuro)
		{
			m_CodeTypeName.text = "福袋";
		}

		if(_ItemType == CSDatabase.ItemEffectCode.GashaponTicket)
		{
			m_CodeTypeName.text = "轉蛋券";
		}

		if(_ItemType == CSDatabase.ItemEffectCode.Vip_Month)
		{
			m_CodeTypeName.text = "月卡";
		}

		if(_ItemType == CSDatabase.ItemEffectCode.Vip_Week)
		{
			m_CodeTypeName.text = "週卡";
		}

		m_ItemType = _ItemType;
	}

	public void Init(CSFavorite_GetNeed.LvType _LvType, int codeTypeIndex)
	{
		InitBase(codeTypeIndex);

		m_CodeTypeName.text = _LvType.ToString();

		if(_LvType == CSFavorite_GetNeed.LvType.PlayerExp)
		{
			m_CodeTypeName.text = "拳館經驗值";
		}

		if(_LvType == CSFavorite_GetNeed.LvType.PlayerLv)
		{
			m_CodeTypeName.text = "拳館等級";
		}

		if(_LvType == CSFavorite_GetNeed.LvType.RoleExp)
		{
			m_CodeTypeName.text = "角色經驗值";
		}

		if(_LvType == CSFavorite_GetNeed.LvType.RoleLv)
		{
			m_CodeTypeName.text = "角色等級";
		}

		m_LvType = _LvType;
	}

	public void Init(CSFavorite_GetNeed.CoinType _CoinType, int codeTypeIndex)
	{
		InitBase(codeTypeIndex);

		m_CodeTypeName.text = _CoinType.ToString();

		if(_CoinType == CSFavorite_GetNeed.CoinType.Real)
		{
			m_CodeTypeName.text = "鈔票";
		}

		if(_CoinType == CSFavorite_GetNeed.CoinType.Virtual)
		{
			m_CodeTypeName.text = "鑽石";
		}

		if(_CoinType == CSFavorite_GetNeed.CoinType.Pvp)
		{
			m_CodeTypeName.text = "挑賽賽";
		}

		if(_CoinType == CSFavorite_GetNeed.CoinType.Elite)
		{
			m_CodeTypeName.text = "菁英爭霸";
		}

		m_CoinType = _CoinType;
	}

	/// <summary>
	/// Dispatches on whichever field is not at its sentinel. Because InitBase resets all five
	/// fields, only the kind set by the last Init call is sent.
	/// </summary>
	private void SelectType()
	{
		if(m_InventoryType != CSDatabase.InventoryType.None)
		{
			CSFavorite_GetNeed.s_instance.SelectCodeType(m_InventoryType, m_CodeTypeIndex);
		}

		if(m_LogisticsType != CSDatabase.LogisticsType.None)
		{
			CSFavorite_GetNeed.s_instance.SelectCodeType(m_LogisticsType, m_CodeTypeIndex);
		}

		if(m_ItemType != CSDatabase.ItemEffectCode.Max)
		{
			CSFavorite_GetNeed.s_instance.SelectCodeType(m_ItemType, m_CodeTypeIndex);
		}

		if(m_LvType != CSFavorite_GetNeed.LvType.Max)
		{
			CSFavorite_GetNeed.s_instance.SelectCodeType(m_LvType);
		}

		if(m_CoinType != CSFavorite_GetNeed.CoinType.Max)
		{
			CSFavorite_GetNeed.s_instance.SelectCodeType(m_CoinType);
		}
	}
}

public class CSFavorite_GetNeedType : MonoBehaviour
{
	public CSFavorite_GetNeed.UIType m_UIType;

	/// <summary>
	/// Passes this row's UIType, set on the component, to the panel.
	/// </summary>
	private void SelectType()
	{
		CSFavorite_GetNeed.s_instance.SelectNeedType(m_UIType);
	}
}
