/*
 * Shows one chapter card in the out-side list. SetData fills in the cost, the chapter icon and the
 * difficulty icon and label, and greys the card when the gym level is below the unlock level. A
 * click checks that level again and either shows a requirement message or hands the chapter to the
 * owning screen.
 */
using UnityEngine;

public class CSInterfaceOutSideItem : MonoBehaviour 
{
	[SerializeField]
	private UILabel m_Difficulty;
	[SerializeField]
	private UILabel m_Cost;
	[SerializeField]
	private UISprite m_Icom;
	[SerializeField]
	private UISprite m_DifficultyIcon;
	
	[SerializeField]
	private Color m_GrayColor = new Color(130f/255f, 130f/255f, 130f/255f);
	[SerializeField]
	private UISprite[] m_GraySprite;

	public static string[] s_DifficultyWord = new string[] {
		string.Empty,
		"I_word",
		"II_word",
		"III_word",
		"IV_word",
	};
	
	private CSInterfaceOutSide m_InterfaceOutSide;
	private CSDatabase.ChapterInfo m_Data;

	public void SetData(CSInterfaceOutSide InterfaceOutSide, CSDatabase.ChapterInfo Data)
	{
		m_InterfaceOutSide = InterfaceOutSide;
		m_Data = Data;

		m_Cost.text = m_Data.m_AP_Need.ToString();
		// Chapter 3 gives the sprite "G_button_03".
		m_Icom.spriteName = "G_button_0" + m_Data.m_Chapter;

		if(m_Data.m_Section <= 4)
		{
			// m_Mode indexes the word table, so it must lie in 0..4; mode 0, and any section above
			// 4, leave the icon with no sprite.
			m_DifficultyIcon.spriteName = s_DifficultyWord[m_Data.m_Mode];
		}
		else
		{
			m_DifficultyIcon.spriteName = string.Empty;
		}
		
		m_DifficultyIcon.MakePixelPerfect();
		m_Difficulty.text = Localization.Get("SpecialDifficulty_" + m_Data.m_Mode.ToString());

		//判定是否需要unlock
		if(CSDataCenter.m_PKHallRoad.LV < m_Data.m_UnlockLv)
		{
			foreach(UISprite GraySprite in m_GraySprite)
			{
				GraySprite.color = Color.black;
			}
			m_Difficulty.color = m_GrayColor;
		}
	}

	void OnClick()
	{
		CSButtonAudioScript.ButtonSound(CSButtonAudioScript.Button_Type.CONFIRM);

        CSTutorialManager.Instance.Click(float.MaxValue);
        CSTutorialManager.Instance.DoTutorial(null);

		//檢查是否達成 開啟條件
		if(CSDataCenter.m_PKHallRoad.LV < m_Data.m_UnlockLv)
		{
			//等级需求
			string ReqL = Localization.Get("Gym Lv Req:");
			string Unlock = Localization.Get("Unlock");
			string Text = string.Format(
				"{0} {1} {2}",
				ReqL,
				CSMessage.s_Color + m_Data.m_UnlockLv + "[-]",
				Unlock
			);
			
			// The message shows for three seconds; the return keeps a locked card from reaching
			// Click, because the grey tint by itself blocks nothing.
			CSMessageDisplay.s_instance.OnMessageDisplay(Text, 3f);
			
			return;
		}

		m_InterfaceOutSide.Click(m_Data);
	}
}
