/// <summary>
/// Describes one purchasable item and builds its localized description. It picks a template by
/// period, first-purchase status and activity bonus, then fills the placeholders with the item's
/// own numbers.
/// </summary>
public class CSIAP
{
	public string m_ID;

	public string m_ItemName;

	public string m_Description;

	public int m_Value_First;

	public float m_Bonus_First;

	public float m_Bonus;

	public int m_Value_Second;

	public int m_IsMonth;

	public string m_Icon;

	public bool m_IsRibbon;

	public bool m_IsOnSale;

	public bool m_IsHide;

	public int m_ActivityAdd;

	public string m_Note;

	public float m_Price;

	public string m_orderID;

	public string m_orderID_AD;

	public string m_orderID_Dataeye;

	public int m_TempCoin;

	/// <summary>
	/// With IsUseColor, each inserted number is wrapped in color markup, so an m_Value_First of 100
	/// becomes "[FFC800]100[-]"; without it, the plain "100" is inserted.
	/// </summary>
	public string GetDescription(bool IsUseColor)
	{
		string text = string.Empty;
		if (this.m_IsMonth > 0)
		{
			if (CSDataCenter.s_instance.Month > 0)
			{
				text = Localization.Get("IAP_MonthLast");
			}
			// A value of 30 uses the month template unchanged. Any other positive value uses the
			// week template, with ## set to m_Value_First and @@ set to the m_IsMonth count
			// itself.
			if (this.m_IsMonth == 30)
			{
				text = Localization.Get("IAP_MonthItem");
			}
			else
			{
				text = Localization.Get("IAP_WeekItem");
				if (IsUseColor)
				{
					text = text.Replace("##", "[FFC800]" + this.m_Value_First.ToString() + "[-]");
					text = text.Replace("@@", "[FFC800]" + this.m_IsMonth.ToString() + "[-]");
				}
				else
				{
					text = text.Replace("##", this.m_Value_First.ToString());
					text = text.Replace("@@", this.m_IsMonth.ToString());
				}
			}
		}
		else if (CSDataCenter.s_instance.CheckIsFirstIap(this.m_ID) == false)
		{
			// Reached when CheckIsFirstIap returns false. A positive first bonus picks the
			// first-purchase template, and ## is m_Value_First in either case.
			if (this.m_Bonus_First > 0f)
			{
				text = Localization.Get("IAP_First");
			}
			else
			{
				text = Localization.Get("IAP_Second");
			}
			if (IsUseColor)
			{
				text = text.Replace("##", "[FFC800]" + this.m_Value_First.ToString() + "[-]");
			}
			else
			{
				text = text.Replace("##", this.m_Value_First.ToString());
			}
		}
		else
		{
			// A positive activity amount picks the template whose @@ carries that amount. In both
			// cases ## is then filled with m_Value_Second.
			if (this.m_ActivityAdd > 0)
			{
				text = Localization.Get("IapAddCoin");
				if (IsUseColor)
				{
					text = text.Replace("@@", "[FFC800]" + this.m_ActivityAdd.ToString() + "[-]");
				}
				else
				{
					text = text.Replace("@@", this.m_ActivityAdd.ToString());
				}
			}
			else
			{
				text = Localization.Get("IAP_Second");
			}
			if (IsUseColor)
			{
				text = text.Replace("##", "[FFC800]" + this.m_Value_Second.ToString() + "[-]");
			}
			else
			{
				text = text.Replace("##", this.m_Value_Second.ToString());
			}
		}
		return text;
	}
}
