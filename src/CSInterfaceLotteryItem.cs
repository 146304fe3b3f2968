/*
 * Sets up one lottery purchase button from its type and draw count, then keeps its free-draw
 * display current. Start fills the title, button text, note and price from localization and the
 * cost table. While free draws are enabled, FixedUpdate recomputes m_State from the remaining free
 * draws and the cooldown, then rewrites the labels to match. ClickButton hands the type, count,
 * cost and this button to the lottery interface.
 */
using UnityEngine;

public class CSInterfaceLotteryItem : MonoBehaviour 
{
	[SerializeField]
	CSInterfaceLottery m_InterfaceLottery;

	[SerializeField]
	CSInterfaceLotteryBase m_InterfaceLotteryBase;

	[SerializeField]
	CSInterfaceLottery.LotteryType m_Type;
	[SerializeField]
	CSInterfaceLottery.LotteryTimes m_Times;

	[SerializeField]
	UILabel m_Title;

	[SerializeField]
	UILabel m_Note;

	[SerializeField]
	UILabel m_CostValue;

	[SerializeField]
	UILabel m_CostBtnText;

	/// <summary>
	/// The cost row is looked up in Start, and a null row leaves the price label empty.
	/// </summary>
	CSDatabase.CSCostData m_CostData;

	/// <summary>
	/// Free-draw state that FixedUpdate writes for single draws.
	/// </summary>
	public LotteryState m_State;

	void Start()
	{
		string _Title = string.Empty;
		string _CostBtnText = string.Empty;
		string _Note = string.Empty;

		if(m_Type == CSInterfaceLottery.LotteryType.Normal)
		{
			if(m_Times == CSInterfaceLottery.LotteryTimes.One)
			{
				_Title = Localization.Get("Lottery_One");
				_CostBtnText = Localization.Get("Lottery_BuyOne");
				_Note = Localization.Get("Lottery_FreeTimes");

				// The free-draw note shows only when free draws are enabled.
				if( m_Note != null )
					m_Note.gameObject.SetActive( CSDataCenter.s_instance.m_LotteryWithFree );

				m_CostData = CSDatabase.instance.GetCostDataByIndex( CSDatabase.CostType.Lottery_Normal, 0, true );
			}
			else if(m_Times == CSInterfaceLottery.LotteryTimes.Ten)
			{
				_Title = Localization.Get("Lottery_Ten");
				_CostBtnText = Localization.Get("Lottery_BuyTen");
				_Note = Localization.Get("Lottery_TenNoteItem");

				m_CostData = CSDatabase.instance.GetCostDataByIndex( CSDatabase.CostType.Lottery_Normal, 1, true );
			}
		}
		else if(m_Type == CSInterfaceLottery.LotteryType.Virtual)
		{
			if(m_Times == CSInterfaceLottery.LotteryTimes.One)
			{
				_Title = Localization.Get("Lottery_One");
				_CostBtnText = Localization.Get("Lottery_BuyOne");
				_Note = Localization.Get("Lottery_FreeTimes");

				if( m_Note != null )
					m_Note.gameObject.SetActive( CSDataCenter.s_instance.m_LotteryWithFree );

				m_CostData = CSDatabase.instance.GetCostDataByIndex( CSDatabase.CostType.Lottery_Virtual, 0, true );
			}
			else if(m_Times == CSInterfaceLottery.LotteryTimes.Ten)
			{
				_Title = Localization.Get("Lottery_Ten");
				_CostBtnText = Localization.Get("Lottery_BuyTen");
				_Note = Localization.Get("Lottery_TenNoteEquip");

				m_CostData = CSDatabase.instance.GetCostDataByIndex( CSDatabase.CostType.Lottery_Virtual, 1, true );
			}
		}
		else if(m_Type == CSInterfaceLottery.LotteryType.Choice)
		{
			// Choice and Cosplay share the Lottery_Choice cost type, at index 0 and 1, and they
			// get no title or note text.
			m_CostData = CSDatabase.instance.GetCostDataByIndex( CSDatabase.CostType.Lottery_Choice, 0, true );
		}
		else if(m_Type == CSInterfaceLottery.LotteryType.Cosplay)
		{
			m_CostData = CSDatabase.instance.GetCostDataByIndex( CSDatabase.CostType.Lottery_Choice, 1, true );
		}

		if(m_Title!=null)
			m_Title.text = _Title;
		if(m_CostBtnText!=null)
			m_CostBtnText.text = _CostBtnText;
		
		if(m_Note!=null)
			m_Note.text = _Note;

		if( m_CostData != null )
		{
			m_CostValue.text = m_CostData.m_Cost.ToString();
		}
		else
		{
			m_CostValue.text = string.Empty;
		}
	}
	
	void FixedUpdate()
	{
		// Free-draw display runs only when free draws are on; a missing m_CostData
		// leaves the cost label empty, as in Start.
		if( !CSDataCenter.s_instance.m_LotteryWithFree )
			return;

		// The price is reset every tick because the Free state below replaces it with the free
		// text. This way the price returns once a cooldown starts.
		m_CostValue.text = m_CostData != null ? m_CostData.m_Cost.ToString() : string.Empty;

		// Choice buttons stop here with just the price refreshed.
		if(m_Type == CSInterfaceLottery.LotteryType.Choice)
			return;

		long Time = 0;
		
		if(m_Times == CSInterfaceLottery.LotteryTimes.One)
		{
			if(m_Type == CSInterfaceLottery.LotteryType.Normal)
			{
				// Normal single draws need remaining free draws. With some left, a positive
				// cooldown from GetLotteryFreeTime means InCD and zero means Free; for example, 2
				// draws left and a time of 0 give Free.
				if(CSDataCenter.s_instance.m_LotteryTimes_Normal > 0)
				{
					m_Title.text = Localization.Get("Lottery_FreeTimes").Replace("##",CSDataCenter.s_instance.m_LotteryTimes_Normal.ToString());
					
					Time = CSDataCenter.s_instance.GetLotteryFreeTime( CSInterfaceLottery.LotteryType.Normal  );
					if(Time>0)
					{
						m_State = LotteryState.InCD;
					}
					else
					{
						m_State = LotteryState.Free;
					}
				}
				else
				{
					m_Title.text = Localization.Get("Lottery_NoFreeTimes");
					m_State = LotteryState.NoFree;
				}
			}
			else if(m_Type == CSInterfaceLottery.LotteryType.Virtual)
			{
				// Virtual single draws have no free-draw count, only the cooldown check.
				m_Title.text = Localization.Get("Lottery_One");

				Time = CSDataCenter.s_instance.GetLotteryFreeTime( CSInterfaceLottery.LotteryType.Virtual  );
				if(Time>0)
				{
					m_State = LotteryState.InCD;
				}
				else
				{
					m_State = LotteryState.Free;
				}
			}
		}

		if(m_State == LotteryState.InCD)
		{
			// The cooldown is formatted by TimeLongToString with 3 and fills the ## slot of the
			// cooldown note.
			string _Time = CSCommonFunctionScript.TimeLongToString( Time ,3 );
			string _Note = Localization.Get("Lottery_FreeTime");
			m_Note.text = _Note.Replace("##",_Time);
			m_CostBtnText.text = Localization.Get("Lottery_BuyOne");
		}
		else if(m_State == LotteryState.Free)
		{
			// In the Free state, the price label itself shows the free text.
			m_CostValue.text = Localization.Get("Lottery_Free");
			m_Note.text = Localization.Get("Lottery_Free");
		}
		else if(m_State == LotteryState.NoFree)
		{
			m_Note.text = Localization.Get("Lottery_Note");
			m_CostBtnText.text = Localization.Get("Lottery_BuyOne");
		}
	}

	public void ClickButton()
	{
		// Passing this lets the lottery interface reach back to the pressed button.
		m_InterfaceLottery.Lottery( m_Type, m_Times, m_CostData, this);
	}
}
