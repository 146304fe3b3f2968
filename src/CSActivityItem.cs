/*
 * Displays one activity entry as a title, an icon and a start-to-end date range; clicking it opens
 * the activity screen.
 */
using UnityEngine;
using System;

public class CSActivityItem : MonoBehaviour {
	
	public UISprite m_BG;
	[SerializeField]	UISprite m_Icon;
	[SerializeField]	UILabel m_Title;
	[SerializeField]	UILabel m_Time;
	
	CSActivityData m_Data;

	public void SetData( CSActivityData Data )
	{
		m_Data = Data;
		m_Title.text = m_Data.m_Title;
		// Note values 1 and 2 use fixed sprites; any other value falls back to the icon from the
		// entry's type data.
		if( m_Data.m_Note == 1 )
		{
			m_Icon.spriteName = "bounsshow016";
		}
		else if( m_Data.m_Note == 2 )
		{
			m_Icon.spriteName = "bounsshow015";
		}
		else 
		{
			m_Icon.spriteName = m_Data.m_ActivityTypeData.m_Icon;
		}
		
		DateTime start = CSCommonFunctionScript.GetTime(m_Data.m_TimeStart);
		DateTime end = CSCommonFunctionScript.GetTime(m_Data.m_TimeEnd);
		// Month and day are not zero-padded, so month 3 prints as "3", not "03".
		string time = start.Year.ToString() + "." + start.Month.ToString() + "." + start.Day.ToString() + "-" +
			end.Year.ToString() + "." + end.Month.ToString() + "." + end.Day.ToString();
		m_Time.text = time;
	}
	
	public void OnClick ()
	{
		CSButtonAudioScript.ButtonSound(CSButtonAudioScript.Button_Type.CONFIRM);
		CSUIsManager.s_LoadChildUI("InterfaceActivity",null);
	}
}
