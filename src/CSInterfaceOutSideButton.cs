/*
 * A tab button for one out-side type: it is enabled when the open-chapter list has an entry
 * matching both its chapter type and its sub type, and a click on it switches the owning screen.
 * While a locked button is pressed, it shows that type's open days and rewards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CSInterfaceOutSideButton : MonoBehaviour 
{
	[SerializeField]
	private CSInterfaceOutSide m_InterfaceOutSide;
	[SerializeField]
	private UISprite m_Icon;
	[SerializeField]
	private UILabel m_Text;
	[SerializeField]
	private CSDatabase.CSChapterType m_ChapterType;
	[SerializeField]
	private CSDatabase.CSOutSideType m_Type;

	[SerializeField]
	private System.DayOfWeek[] m_OpenDay;

	public bool m_IsCanUse = true;

	void Awake()
	{
		Init();
	}

	public void Init()
	{
		// Runs from Awake and again from the owner's Init; the first match enables the button and
		// no match disables it.
		List<CSDatabase.WeekInfo> WeekInfoList = CSDataCenter.s_instance.m_OpenChapter;
		foreach(CSDatabase.WeekInfo Info in WeekInfoList)
		{
			if(Info.m_Type == (int)m_ChapterType
				&& Info.m_SubType == (int)m_Type)
			{
				SetUse(true);

				return;
			}
		}

		SetUse(false);
	}

	public CSDatabase.CSOutSideType GetButtonType()
	{
		return m_Type;
	}

	void SetUse(bool IsCanUse)
	{
		m_IsCanUse = IsCanUse;
		if(m_IsCanUse)
		{
			m_Icon.color = new Color(1f, 1f, 1f);
		}
		else
		{
			m_Icon.color = new Color(0f, 0f, 0f);
		}
	}

	void OnClick()
	{
		CSButtonAudioScript.ButtonSound(CSButtonAudioScript.Button_Type.CONFIRM);
		
		// The sound plays even for the current or a locked tab; only a different, usable type
		// calls Show.
		if(m_InterfaceOutSide.m_NowType == m_Type)
		{
			return;
		}

		if(m_IsCanUse)
		{
			m_InterfaceOutSide.Show(m_Type);
		}
	}
	
	void OnPress(bool IsOver)
	{
		// Only locked buttons react here: pressing shows the hint and releasing hides it.
		if(m_IsCanUse)
		{
			return;
		}

		if(!IsOver)
		{
			CSMessageMultiItem.s_instance.OnMessageHide();

			return;
		}

		//紅色按鈕 找需要Unlock多少
		ArrayList Chapter = CSDatabase.instance.GetChapterData(m_ChapterType, (int)m_Type);
		ArrayList Reward = new ArrayList();
		
		foreach(CSDatabase.ChapterInfo Data in Chapter)
		{
			List<CSDatabase.RewardInfo> DataList = CSDatabase.instance.GetChapterRewardOfIconById(Data.m_ID);
			
			foreach(CSDatabase.RewardInfo Info in DataList)
			{
				bool IsExist = false;
				// Rewards from every chapter of this type are merged, and only the first entry for
				// each reward id is kept.
				foreach(CSDatabase.RewardInfo Info2 in Reward)
				{
					if(Info2.m_ID == Info.m_ID)
					{
						IsExist = true;
					}
				}
				if(IsExist == true)
				{
					continue;
				}

				Reward.Add(Info);
			}
		}

		string Text =Localization.Get("Message_OpenTime");
		string Week = string.Empty;
		List<System.DayOfWeek> DataChapterOpen = CSDatabase.instance.GetChapterOpen((int)m_ChapterType, (int)m_Type);
		foreach(System.DayOfWeek Data in DataChapterOpen)
		{
			if(Week != string.Empty)
			{
				Week += "、";
			}
			// For Monday and Friday, this gives the Monday text, then "、", then the Friday text,
			// each looked up by a key with the day name appended.
			Week += Localization.Get("Message_OpenTime" + Data.ToString());
		}
		Text = Text.Replace("##", Week);

		CSMessageMultiItem.s_instance.OnMessageDisplay(m_Text.text, Text, Reward);
	}
}
