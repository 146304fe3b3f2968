/*
 * One entry in a list of places an item can come from; clicking it sends the player to a lottery,
 * a store or a chapter map. Each of the three SetData overloads does the same setup. It clears
 * earlier targets with ResetData, restores icons and label colors with InitIcon, shows one icon,
 * sets the labels and decides whether the entry can be used. OnClick checks the targets in a fixed
 * order (lottery, store, chapter) and acts on the first one set. ShowUI drops any open detail
 * panels, shows the loading screen and loads the chosen interface from the lobby.
 */
using UnityEngine;

public class CSUIStoreHouseFromWhereItem : MonoBehaviour 
{
	public UISprite m_Icon_Normal;
	public UISprite m_Icon_Other;
	public UISprite m_Icon_Lottery;
	public UISprite m_Icon_Menu;

	public UILabel m_Chapter;
	public UILabel m_ChapterName;

	/// <summary>
	/// Overwritten on the first InitIcon with the labels' own colors and restored on every later
	/// call.
	/// </summary>
	public Color m_ColorChapter = new Color();
	public Color m_ColorChapterName = new Color();

	private CSDatabase.ChapterInfo m_ChapterInfo;
	private CSInterfaceLottery.LotteryType m_LotteryType = CSInterfaceLottery.LotteryType.None;
	private StoreType m_StoreType = StoreType.None;

	/// <summary>
	/// Set by the lottery and store overloads. The chapter overload sets it to false and marks an
	/// unusable entry by clearing m_ChapterInfo instead.
	/// </summary>
	private bool m_IsLock;

	/// <summary>
	/// Guards the one-time capture of the labels' initial colors in InitIcon.
	/// </summary>
	private bool m_IsInit;


	void Awake()
	{
		InitIcon ();
	}

	void OnDestroy()
	{
		m_ChapterInfo = null;
	}

	private void OnClick()
	{
		// Locked entries ignore clicks entirely.
		if (m_IsLock) 
		{
			return;
		}

		// ResetData in every SetData leaves at most one of lottery, store or chapter set, so this
		// order only decides which check runs first.
		if( m_LotteryType != CSInterfaceLottery.LotteryType.None )
		{
			CSInterfaceLottery.s_LotteryType = m_LotteryType;
			ShowUI( "InterfaceLottery" );

			return;
		}

		if (m_StoreType != StoreType.None) 
		{
			CSInterfaceStore.s_StoreType = m_StoreType;
			// Stores open as a child UI directly, without the drop-panels-and-load-scene path used
			// by lotteries and chapters.
			CSUIsManager.s_LoadChildUI("InterfaceStore");

			return;
		}

		// Null when no chapter was set or when the chapter overload judged the entry unusable.
		if( m_ChapterInfo == null )
		{
			return;
		}
		
		if (m_ChapterInfo.m_Type == CSDatabase.CSChapterType.Noraml) //Normal
		{
			CSGameManager.s_ChapterData = m_ChapterInfo;
			
			CSInterfaceMapGeneral.SetArrow(m_ChapterInfo.m_ID);

			ShowUI("InterfaceMapGeneral");
		}
		else if (m_ChapterInfo.m_Type == CSDatabase.CSChapterType.Special)
		{
			// Special and outside chapters check their weekly open state again at click time, not
			// only in SetData.
			if (!CSDataCenter.s_instance.CheckWeekChapterIsOpen((int)m_ChapterInfo.m_Type, m_ChapterInfo.m_Chapter))
			{
				return;
			}

			CSGameManager.s_ChapterData = m_ChapterInfo;
			
			CSInterfaceMapGeneral.SetArrow(m_ChapterInfo.m_ID);
			
			ShowUI("InterfaceSpecial");
		}
		else if (m_ChapterInfo.m_Type == CSDatabase.CSChapterType.OutSide)
		{
			if (!CSDataCenter.s_instance.CheckWeekChapterIsOpen((int)m_ChapterInfo.m_Type, m_ChapterInfo.m_Chapter))
			{
				return;
			}

			CSGameManager.s_ChapterData = m_ChapterInfo;

			CSInterfaceMapGeneral.SetArrow(m_ChapterInfo.m_ID);

			ShowUI("InterfaceOutSideGame");
		}
	}

	/// <summary>
	/// Every detail panel whose instance exists is dropped before the scene load, so none stays
	/// over the next interface.
	/// </summary>
	private void ShowUI( string UIName )
	{
		if (CSUIEquipAccessoryCombinePanel.instance != null)
		{
			CSUIEquipAccessoryCombinePanel.instance.DropPanel();
		}
		
		if (CSUIEquipInfoPanel.instance != null)
		{
			CSUIEquipInfoPanel.instance.DropPanel();
		}
		
		if (CSUIStoreHouseEquipDetailPanel.instance != null)
		{
			CSUIStoreHouseEquipDetailPanel.instance.DropPanel();
		}
		
		if (CSUIStoreHouseSupplyDetailPanel.instance != null)
		{
			CSUIStoreHouseSupplyDetailPanel.instance.DropPanel();
		}
		
		if (CSUIItemInfoPanel.instance != null)
		{
			CSUIItemInfoPanel.instance.DropPanel();
		}
		
		if (CSUIEquipAccessoryCombinePanel2.instance != null)
		{
			CSUIEquipAccessoryCombinePanel2.instance.DropPanel();
		}
		
		if (CSMakerFragment.s_instance != null)
		{
			CSMakerFragment.s_instance.DropPanel();
		}

		CSInterfaceBattleLoading.s_instance.SetVisible( true );
		
		// Loads the target interface through the scene loader with "InterfaceLobby" passed
		// alongside it.
		CSUIsManager.s_LoadScene_NextUI("Null", UIName, "InterfaceLobby", null);
	}

	/// <summary>
	/// Hides all four icons so each SetData shows only the one it needs. It also resets label
	/// colors to the values captured on the first call.
	/// </summary>
	private void InitIcon()
	{
		m_Icon_Normal.gameObject.SetActive (false);
		m_Icon_Other.gameObject.SetActive (false);
		m_Icon_Lottery.gameObject.SetActive (false);
		m_Icon_Menu.gameObject.SetActive (false);

		if (!m_IsInit)
		{
			m_IsInit = true;

			m_ColorChapter = m_Chapter.color;
			m_ColorChapterName = m_ChapterName.color;
		}
		
		m_Chapter.color = m_ColorChapter;
		m_ChapterName.color = m_ColorChapterName;
	}

	/// <summary>
	/// Clears all three targets but not m_IsLock, which each SetData overload sets itself.
	/// </summary>
	private void ResetData()
	{
		m_ChapterInfo = null;

		m_LotteryType = CSInterfaceLottery.LotteryType.None;
		m_StoreType = StoreType.None;
	}

	public void SetData(CSInterfaceLottery.LotteryType LotteryType, int Times)
	{
		ResetData ();

		m_LotteryType = LotteryType;

		InitIcon ();

		m_Icon_Lottery.gameObject.SetActive (true);

		m_Chapter.text = Localization.Get("Lottery");
		
		if( m_LotteryType == CSInterfaceLottery.LotteryType.Normal )
		{
			m_ChapterName.text = Localization.Get("GachaNormal");

			// Times 1 adds the one-draw suffix; any other value adds the ten-draw suffix.
			if( Times == 1 )
			{
				m_ChapterName.text += "(" + Localization.Get("Lottery_One") + ")";
			}
			else
			{
				m_ChapterName.text += "(" + Localization.Get("Lottery_Ten") + ")";
			}

			m_Icon_Lottery.spriteName = "Gasha_coin";
		}
		else if( m_LotteryType == CSInterfaceLottery.LotteryType.Virtual )
		{
			m_ChapterName.text =  Localization.Get("GachaVirtual");

			if( Times == 1 )
			{
				m_ChapterName.text += "(" + Localization.Get("Lottery_One") + ")";
			}
			else
			{
				m_ChapterName.text += "(" + Localization.Get("Lottery_Ten") + ")";
			}

			m_Icon_Lottery.spriteName = "Gasha_Diamond";
		}
		else if( m_LotteryType == CSInterfaceLottery.LotteryType.Choice )
		{
			m_ChapterName.text =  Localization.Get("GachaChoice");
			m_Icon_Lottery.spriteName = "Gasha_select";
		}
		else if( m_LotteryType == CSInterfaceLottery.LotteryType.Cosplay )
		{
			m_ChapterName.text =  Localization.Get("GachaCosplay");
			m_Icon_Lottery.spriteName = "Gasha_cosplay";
		}
		
		// A locked lottery appends the "NotOpen" text to the title and turns the icon black.
		m_IsLock = CSDatabase.instance.GetLockResult( CSDatabase.LockType.Lottery, false );
		if (m_IsLock)
		{
			m_Chapter.text = m_Chapter.text + Localization.Get ("NotOpen");
			
			m_Icon_Lottery.color = Color.black;
		}
		else
		{
			m_Icon_Lottery.color = Color.white;
		}
	}

	public void SetData( StoreType Type )
	{
		ResetData ();
		
		m_StoreType = Type;
		
		InitIcon ();
		
		m_Icon_Menu.gameObject.SetActive (true);
		
		m_Chapter.text = Localization.Get("Store_Title");

		// Left empty for store types other than the three handled below.
		m_ChapterName.text = string.Empty;

		if( m_StoreType == StoreType.Normal )
		{
			m_ChapterName.text = Localization.Get( "Store_Normal" );
			m_Icon_Menu.spriteName = "Button_L07";

			m_IsLock = CSDatabase.instance.GetLockResult( CSDatabase.LockType.Store, false );
		}
		else if( m_StoreType == StoreType.PVP )
		{
			m_ChapterName.text = Localization.Get( "Angel Tournament" );
			m_Icon_Menu.spriteName = "Button_L01";

			m_IsLock = CSDatabase.instance.GetLockResult( CSDatabase.LockType.PVP, false );
		}
		else if( m_StoreType == StoreType.Elite )
		{
			m_ChapterName.text = Localization.Get( "Elite Championship" );
			m_Icon_Menu.spriteName = "Button_L08";

			m_IsLock = CSDatabase.instance.GetLockResult( CSDatabase.LockType.EliteBattle, false );
		}
		
		if (m_IsLock)
		{
			m_Chapter.text = m_Chapter.text + Localization.Get ("NotOpen");
			
			m_Icon_Menu.color = Color.black;
		}
		else
		{
			m_Icon_Menu.color = Color.white;
		}
	}
	
	public void SetData(CSDatabase.ChapterInfo chapterinfo)
	{
		ResetData ();

		m_IsLock = false;

		InitIcon ();
		
		m_ChapterInfo = chapterinfo;
		
		// Starts false, so a chapter type not matched below stays unusable.
		bool ICanUse = false;

		m_Chapter.text = string.Empty;

		if (chapterinfo.m_Type == CSDatabase.CSChapterType.OutSide)
		{
			m_Chapter.text = Localization.Get("Boxing Show");
			
			m_Icon_Other.gameObject.SetActive( true );
			// The sprite name is built from the chapter number, e.g. chapter 2 gives
			// "G_button_02".
			m_Icon_Other.spriteName = "G_button_0" + chapterinfo.m_Chapter;

			if( m_ChapterInfo.m_Chapter == 1 )
			{
				m_ChapterName.text = Localization.Get("OutSideGame_Bonus");
			}
			else if( m_ChapterInfo.m_Chapter == 2 )
			{
				m_ChapterName.text = Localization.Get("OutSideGame_Show");
			}
			
			if (CSDataCenter.s_instance.CheckWeekChapterIsOpen((int)m_ChapterInfo.m_Type, m_ChapterInfo.m_Chapter) == false)
			{
				ICanUse = false;
			}
			else
			{
				ICanUse = true;
			}

			// The global outside-game lock overrides the weekly open result.
			if (CSDatabase.instance.GetLockResult(CSDatabase.LockType.OutSide, false))
			{
				ICanUse = false;
			}
		}
		else if (chapterinfo.m_Type == CSDatabase.CSChapterType.Special)
		{
			m_Chapter.text = Localization.Get("Special Tournament");

			m_Icon_Other.gameObject.SetActive( true );
			m_Icon_Other.spriteName = "H_button_0" + m_ChapterInfo.m_Chapter;
			
			if( m_ChapterInfo.m_Chapter == 1 )
			{
				m_ChapterName.text = Localization.Get("Limited_Jab");
			}
			else if( m_ChapterInfo.m_Chapter == 2 )
			{
				m_ChapterName.text = Localization.Get("Limited_Hook");
			}
			else if( m_ChapterInfo.m_Chapter == 3 )
			{
				m_ChapterName.text = Localization.Get("Limited_UpperCut");
			}
			else if( m_ChapterInfo.m_Chapter == 4 )
			{
				m_ChapterName.text = Localization.Get("Limited_Dodge");
			}

			if (CSDataCenter.s_instance.CheckWeekChapterIsOpen((int)m_ChapterInfo.m_Type, m_ChapterInfo.m_Chapter) == false)
			{
				ICanUse = false;
			}
			else
			{
				ICanUse = true;
			}

			if (CSDatabase.instance.GetLockResult(CSDatabase.LockType.Special, false))
			{
				ICanUse = false;
			}
		}
		else if (chapterinfo.m_Type == CSDatabase.CSChapterType.Noraml)
		{
			m_Chapter.text = Localization.Get("Chapter" + chapterinfo.m_Chapter);
			
			// A normal chapter is unusable below its unlock level. Otherwise it is usable only if
			// its ID is not past the chapter of the player's general progress; with progress at ID
			// 3, an entry with ID 4 is unusable.
			if( CSDataCenter.m_PKHallRoad.LV < chapterinfo.m_UnlockLv )
			{
				ICanUse = false;
			}
			else
			{
				CSDatabase.ChapterInfo currentchapterinfo = CSDatabase.instance.GetChapterInfoById(CSDataCenter.m_PKHallRoad.ChapterLevel_General);	
				if (chapterinfo.m_ID > currentchapterinfo.m_ID)
				{
					ICanUse = false;
				}
				else
				{
					ICanUse = true;
				}
			}

			m_Icon_Normal.gameObject.SetActive( true );
			m_Icon_Normal.spriteName = chapterinfo.m_Icon;
		}
		
		if (ICanUse)
		{
			m_Icon_Normal.color = Color.white;
			m_Icon_Other.color = Color.white;
		}
		else
		{
			m_Icon_Normal.color = Color.black;
			m_Icon_Other.color = Color.black;
			m_Chapter.text = m_Chapter.text + Localization.Get("NotOpen");
			
			// Clearing the chapter makes OnClick return early, since m_IsLock stays false in this
			// overload.
			m_ChapterInfo = null;
		}

		m_ChapterName.text = chapterinfo.m_Name;
	}
}
