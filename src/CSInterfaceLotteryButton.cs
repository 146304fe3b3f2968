/*
 * Shows or hides a lottery tab button and its notice badge by lottery type. RefreshButton runs on
 * each enable and chooses between the Choice and Cosplay buttons from CSDataCenter.GachaType.
 * FixedUpdate re-checks the badge every physics tick through the per-type Update methods, and each
 * of them ends in SetNoteActive.
 */
using UnityEngine;

public class CSInterfaceLotteryButton : MonoBehaviour
{
	[SerializeField]
	CSInterfaceLottery.LotteryType m_Type;

	[SerializeField]
	UISprite  m_Note_Activity;
	
	public UIBasicSprite m_BasicSprite;

	void OnEnable()
	{
		this.RefreshButton();
	}
	
	public void RefreshButton()
	{
		// GachaType 1 shows Choice and hides Cosplay, and 2 does the reverse. Any other value, or
		// a Normal or Virtual button, leaves the active state untouched.
		if( CSDataCenter.GachaType == 1 )
		{
			// Choice
			if( m_Type == CSInterfaceLottery.LotteryType.Choice )
			{
				this.gameObject.SetActive( true );
			}
			// Cosplay
			else if( m_Type == CSInterfaceLottery.LotteryType.Cosplay )
			{
				this.gameObject.SetActive( false );
			}
		}
		else if( CSDataCenter.GachaType == 2 )
		{
			// Choice
			if( m_Type == CSInterfaceLottery.LotteryType.Choice )
			{
				this.gameObject.SetActive( false );
			}
			// Cosplay
			else if( m_Type == CSInterfaceLottery.LotteryType.Cosplay )
			{
				this.gameObject.SetActive( true );
			}
		}
	}	

	public void SetNoteActive( bool Active )
	{
		// Comparing first skips a SetActive call on every FixedUpdate tick when the badge already
		// matches.
		if( m_Note_Activity.gameObject.activeSelf != Active )
		{	
			m_Note_Activity.gameObject.SetActive(Active);
		}
	}
	
	void FixedUpdate()
	{
		if(m_Type == CSInterfaceLottery.LotteryType.Normal)
		{
			UpdateNormal();
		}
		else if(m_Type == CSInterfaceLottery.LotteryType.Virtual)
		{
			UpdateVirtual();
		}
		else if(m_Type == CSInterfaceLottery.LotteryType.Choice)
		{
			UpdateChoice();
		}
		else if(m_Type == CSInterfaceLottery.LotteryType.Cosplay)
		{
			UpdateCosplay();
		}
	}
	
	void UpdateNormal()
	{
		if(CSDataCenter.s_instance.m_LotteryTimes_Normal>0)
		{
			SetNoteActive(false);
		}
		else
		{
			SetNoteActive(false);
		}
	}
	
	void UpdateVirtual()
	{
		SetNoteActive(false);
	}
	
	void UpdateChoice()
	{
		// The badge appears once accumulated draws reach the free-choice threshold. For example,
		// with a threshold of 10, ten draws show it and nine hide it.
		if(CSDataCenter.s_instance.m_LotteryAccTimes_Choice >= CSDataCenter.s_LotteryFreeChooseTimes)
		{
			SetNoteActive(true);
		}
		else
		{
			SetNoteActive(false);
		}
	}
	
	void UpdateCosplay()
	{
		if(CSDataCenter.s_instance.m_LotteryAccTimes_Cosplay >= CSDataCenter.s_LotteryFreeChooseTimes)
		{
			SetNoteActive(true);
		}
		else
		{
			SetNoteActive(false);
		}
	}

	public void FixSize()
	{
		if( m_BasicSprite != null )
			m_BasicSprite.MakePixelPerfect();
	}
}
