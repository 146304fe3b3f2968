/*
 * Drives the Choice or Cosplay gacha panel: the accumulated-draw markers, the switch between the
 * paid buy button and a free pick, an event banner, and two item lists built from prefabs.
 * UpdateOnce refreshes counters and buttons, while OpenItemInfo and OpenItemFree fill the detail
 * views and wire each item's hover to CSInterfaceLotteryMessageChoice, whose GetFree calls Select.
 * Select sends the chosen index to the server. SelectOK is subscribed only while the panel is
 * enabled; it resets the counter, shows the reward and re-runs UpdateOnce. Spawned item objects
 * live in m_ItemArray, and Clear destroys them on every rebuild and on disable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CSInterfaceLotteryChoice : CSInterfaceLotteryBase 
{
	[SerializeField]
	CSInterfaceLottery.LotteryType m_Type;

	[SerializeField]
	UISprite[] m_BuyTimes;

	[SerializeField]
	UILabel m_ChooseNote;

	[SerializeField]
	UILabel m_AccNote;

	[SerializeField]
	GameObject m_CostObject;

	[SerializeField]
	GameObject m_BuyButton;

	[SerializeField]
	GameObject m_FreeButton;

	[SerializeField]
	GameObject m_ItemPrefab;
	[SerializeField]
	UIScrollView m_ItemScrollView_Free;
	[SerializeField]
	UIScrollView m_ItemScrollView_1;
	[SerializeField]
	UIScrollView m_ItemScrollView_2;

	[SerializeField]
	GameObject m_ItemDetial_1;
	[SerializeField]
	GameObject m_ItemDetial_2;
	[SerializeField]
	UILabel m_Descript;

	[SerializeField]private UI2DSprite m_Banner;


	/// <summary>
	/// Holds the spawned item GameObjects, and the next field holds their CSItemObject scripts.
	/// Both are filled in step, so entry i of each list belongs to the same item.
	/// </summary>
	ArrayList m_ItemArray = new ArrayList();
	ArrayList m_ScriptItemArray = new ArrayList();
	
	List<string> _DataList = new List<string>();

	void OnEnable()
	{
		DesignateChoiceGachaRewardS2C.onRespond += SelectOK;
	}
	
	void OnDisable()
	{
		// Unsubscribing here pairs with OnEnable, so a hidden panel does not handle responses and
		// re-enabling does not add a second handler. Clear then drops the spawned items.
		DesignateChoiceGachaRewardS2C.onRespond -= SelectOK;
		Clear();
	}

	void OnDestroy()
	{
		// Skipped while the application is quitting. Otherwise the shared item tooltip is told to
		// hide, as it is for a null item.
		if( CSGameApplication.isQuitting ) return;
		CSMessageItem.s_instance.OverItem( null );
	}

	void Clear()
	{
		if( m_ItemArray != null )
		{
			foreach( GameObject item in m_ItemArray )
			{
				Destroy( item );
			}
			m_ItemArray.Clear();
		}
		m_ScriptItemArray.Clear();
	}
	
	void UpdateItem()
	{
		Clear();

		string CurrentCostumePartsGacha = Localization.Get("GachaDetialTitle2");
		UILabel _UILabel = m_ItemDetial_1.transform.Find("Title1").GetComponent<UILabel>();
		
		_UILabel.text = CurrentCostumePartsGacha;

		if(m_Type == CSInterfaceLottery.LotteryType.Choice)
		{
			// Choice and Cosplay read their featured reward list and description from separate
			// data, and any other type keeps the previous _DataList.
			_DataList = CSDataCenter.s_instance.m_LotteryItemArrayChoice.RewardOne;
			
			m_Descript.text = CSDataCenter.s_instance.m_LotteryItemArrayChoice.GachaTxt;
		}
		else if(m_Type == CSInterfaceLottery.LotteryType.Cosplay)
		{
			_DataList = CSDataCenter.s_instance.m_LotteryItemArrayCosplay.RewardOne;
			
			m_Descript.text = CSDataCenter.s_instance.m_LotteryItemArrayCosplay.GachaTxt;
		}
		
		int _index = 0;
		
		foreach( var item in _DataList )
		{
			GameObject obj = Instantiate( m_ItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			obj.transform.parent = m_ItemScrollView_1.transform;
			obj.transform.localScale = Vector3.one * 0.8f;
			
			// The X offset comes from the total number of items spawned so far across both lists,
			// at 90 units apiece.
			var _posX = m_ItemArray.Count;
			obj.transform.localPosition = new Vector3(_posX*90,0,0);
			
			m_ItemArray.Add(obj);
			
			CSItemObject itemScript = obj.gameObject.GetComponentInChildren<CSItemObject>();
			itemScript.m_ShowInit = true;
			itemScript.SetData( item, 1, CSInterfaceLotteryMessageChoice.s_instance.OverItem , null, false , false, false  );
			
			m_ScriptItemArray.Add(itemScript);
			// m_Index runs on across both lists, so the first entry of the second list gets an
			// index equal to the length of the first.
			itemScript.m_Index = _index;
			_index++;
		}
		
		foreach(CSRespondData.LobbyData example in CSDataCenter.s_instance.m_LotteryItemArray)
		{
			GameObject obj = Instantiate( m_ItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			obj.transform.parent = m_ItemScrollView_2.transform;
			obj.transform.localScale = Vector3.one * 0.8f;
			
			var _posX = m_ItemArray.Count;
			obj.transform.localPosition = new Vector3(_posX*90,0,0);
			
			m_ItemArray.Add(obj);
			
			CSItemObject itemScript = obj.gameObject.GetComponentInChildren<CSItemObject>();
			itemScript.m_ShowInit = true;
			itemScript.SetData( example.id, example.amount, CSInterfaceLotteryMessageChoice.s_instance.OverItem , null, false , false, false  );

			m_ScriptItemArray.Add(itemScript);
			itemScript.m_Index = _index;
			_index++;
		}
		
		foreach(CSItemObject example in m_ScriptItemArray)
		{
			example.m_EffectFrame.gameObject.SetActive(false);
		}
		
		// This view hides the tooltip's get button, and the free view turns it back on.
		CSInterfaceLotteryMessageChoice.s_instance.OpenGetFree(false);
		
		m_ItemScrollView_1.ResetPosition();
		m_ItemScrollView_2.ResetPosition();
	}
	void UpdateFreeItem()
	{
		Clear();
		
		if(m_Type == CSInterfaceLottery.LotteryType.Choice)
		{
			m_Descript.text = CSDataCenter.s_instance.m_LotteryItemArrayChoice.GachaTxt;
		}
		else if(m_Type == CSInterfaceLottery.LotteryType.Cosplay)
		{
			m_Descript.text = CSDataCenter.s_instance.m_LotteryItemArrayCosplay.GachaTxt;
		}
		
		int _index = 0;
		
		foreach(CSRespondData.LobbyData example in CSDataCenter.s_instance.m_LotteryItemArray)
		{
			GameObject obj = Instantiate( m_ItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			obj.transform.parent = m_ItemScrollView_Free.transform;
			obj.transform.localScale = Vector3.one * 0.8f;
			
			// Places five items per row at 90 units. For example, the seventh item (count 6) lands
			// at x 90, y -90.
			var _posX = m_ItemArray.Count%5;
			var _posY = Mathf.Floor(m_ItemArray.Count/5);
			obj.transform.localPosition = new Vector3(_posX*90,_posY*-90,0);
			
			m_ItemArray.Add(obj);
			
			CSItemObject itemScript = obj.gameObject.GetComponentInChildren<CSItemObject>();
			itemScript.m_ShowInit = true;
			itemScript.SetData( example.id, example.amount, CSInterfaceLotteryMessageChoice.s_instance.OverItem , null, false , false, false  );
			
			m_ScriptItemArray.Add(itemScript);
			// The index here is the item's position in m_LotteryItemArray, and Select later sends
			// it as the chosen reward.
			itemScript.m_Index = _index;
			_index++;
		}
		
		foreach(CSItemObject example in m_ScriptItemArray)
		{
			example.m_EffectFrame.gameObject.SetActive(false);
		}
		
		CSInterfaceLotteryMessageChoice.s_instance.OpenGetFree(true);

		m_ItemScrollView_Free.ResetPosition();
	}
	void UpdateTimes()
	{
		int Times = 0;
		if( m_Type == CSInterfaceLottery.LotteryType.Choice )
		{
			Times = CSDataCenter.s_instance.m_LotteryAccTimes_Choice;	
		}
		else if( m_Type == CSInterfaceLottery.LotteryType.Cosplay )
		{
			Times = CSDataCenter.s_instance.m_LotteryAccTimes_Cosplay;
		}
		
		for(int i = 0 ; i < m_BuyTimes.Length ; i++ )
		{
			// Lights the first Times markers. For example, Times 3 with five markers turns on
			// markers 0 to 2, and a count above the marker total lights them all.
			if(i < Times )
			{
				m_BuyTimes[i].gameObject.SetActive(true);
			}
			else
			{
				m_BuyTimes[i].gameObject.SetActive(false);
			}
		}

		
		string ShowText = Localization.Get( "Lottery_AccCount" ); 
		
		// The ## placeholder takes the count wrapped in NGUI color tags, so it shows red inside
		// the blue line.
		ShowText = ShowText.Replace( "##", "[FF0000]"+Times.ToString()+"[-]" );
		
		m_AccNote.text = "[005AC8]"+ShowText+"[-]";
	}

	public override void UpdateOnce()
	{
		// Checks activeSelf, not activeInHierarchy, so a panel under an inactive parent still
		// updates.
		if( !this.gameObject.activeSelf  )
			return;

		// Banner slot 2 is cached in the data center, and only an empty slot triggers a download.
		if(CSDataCenter.s_instance.m_GachaEventImage[2] != null)
		{
			m_Banner.sprite2D = CSDataCenter.s_instance.m_GachaEventImage[2];
		}
		else
		{
			StartCoroutine(DownloadImage(2));
		}
		
		UpdateTimes();

		// Each type tests its own counter against the shared threshold. At or above it, the free
		// pick replaces the buy button.
		if(
			(CSDataCenter.s_instance.m_LotteryAccTimes_Choice >= CSDataCenter.s_LotteryFreeChooseTimes && m_Type == CSInterfaceLottery.LotteryType.Choice)
			||
			(CSDataCenter.s_instance.m_LotteryAccTimes_Cosplay >= CSDataCenter.s_LotteryFreeChooseTimes && m_Type == CSInterfaceLottery.LotteryType.Cosplay)
		)
		{
			m_ChooseNote.gameObject.SetActive(true);
			m_FreeButton.SetActive(true);
			m_BuyButton.SetActive(false);
		}
		else
		{
			m_ChooseNote.gameObject.SetActive(false);
			m_FreeButton.SetActive(false);
			m_BuyButton.SetActive(true);
		}
	}

	public override void UpdateBanner()
	{
		if( !this.gameObject.activeSelf  )
			return;
		
		StartCoroutine(DownloadImage(2));
		
	}
	
	public IEnumerator DownloadImage(int _type)
	{
		
		// Waits for the data center to fetch images with _type+1, then reads the cached slot
		// _type.
		yield return StartCoroutine(CSDataCenter.s_instance.GetImages(_type+1));
		
		m_Banner.sprite2D = CSDataCenter.s_instance.m_GachaEventImage[_type];
		
		yield break;
	}

	public override void OpenItemFree()
	{
		m_ItemDetial_2.SetActive(true);
		CSUIsManager.s_SetChildList( m_ItemDetial_2, true );
		UpdateFreeItem();
	}
	
	public override void OpenItemInfo()
	{
		m_ItemDetial_1.SetActive(true);
		CSUIsManager.s_SetChildList( m_ItemDetial_1, true );
		UpdateItem();
	}

	public override void CloseItemInfo()
	{
		// Closes both detail views, whichever one was opened.
		m_ItemDetial_1.SetActive(false);
		m_ItemDetial_2.SetActive(false);

		CSUIsManager.s_SetChildList( m_ItemDetial_1, false );
		CSUIsManager.s_SetChildList( m_ItemDetial_2, false );
	}

	public void Select( CSItemObject ItemIbject)
	{
		// The wait overlay stays up until SelectOK hides it.
		CSMessageWaitServer.s_instance.SetVisible( true );
		
		CSButtonAudioScript.ButtonSound(CSButtonAudioScript.Button_Type.CONFIRM);
		CSMessageItem.s_instance.OverItem( null );
		Hashtable normal = null;
		// Without a connection, a local reply is built with res "0" plus the item's id and amount.
		// When online, normal stays null.
		if(!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			Hashtable Reward = new Hashtable(); 
			Reward.Add("id",ItemIbject.m_Info.m_id);
			Reward.Add("amount",ItemIbject.m_Info.Amount);
			normal = new Hashtable();
			normal.Add("res","0");
			normal.Add("reward",Reward);
		}
		DesignateChoiceGachaRewardC2S.Send(ItemIbject.m_Index, normal);

	}

	void SelectOK( int Error , CSRespondData.Reward ItemData )
	{
		CSMessageWaitServer.s_instance.SetVisible( false );

		if( Error == 0 )
		{
			if( m_Type == CSInterfaceLottery.LotteryType.Choice )
			{
				// A successful pick spends the accumulated draws by resetting that type's counter
				// to zero.
				CSDataCenter.s_instance.m_LotteryAccTimes_Choice = 0;	
			}
			else if( m_Type == CSInterfaceLottery.LotteryType.Cosplay )
			{
				CSDataCenter.s_instance.m_LotteryAccTimes_Cosplay = 0;
			}
			
			ArrayList RewardInfo  = new ArrayList();
			RewardInfo.Add( CSDatabase.NewRewardInfo( ItemData.id, ItemData.amount, ItemData.original_id, ItemData.original_amount ) );
			
			CSMessageItemClick.s_instance.ShowItemPanel( RewardInfo, null, int.MaxValue, true );
			
			// Re-running UpdateOnce with the counter at zero turns the free button back into the
			// buy button.
			this.UpdateOnce();
		}
		else
		{	
			// Error codes map to localized keys. For example, Error 3 reads
			// DesignateChoiceGachaReward_3.
			CSMessageDisplay.s_instance.OnMessageDisplay( Localization.Get( "DesignateChoiceGachaReward_" + Error ), 3 );
		}
	}
}
