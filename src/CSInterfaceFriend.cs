/*
 * Drives the friends panel, which has three tabs: friends, incoming requests and invites.
 * ClickType records the tab, clears every optional widget and rebuilds the item list from
 * CSDataCenter or from server replies. Items come from a CSItemPool and are tracked in m_ItemArray
 * in display order. Each user action stores its target in a pending field, shows the wait overlay
 * and sends a request. The handler subscribed in OnEnable then hides the overlay, shows a
 * localized error or applies the result, and usually calls ReShow to rebuild the current tab.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CallbackDef;
using ItemData;
using EquipData;

public class CSInterfaceFriend : MonoBehaviour {

	/// <summary>
	/// Set in Awake and reset to null in OnDestroy, so it points at the most recently awakened
	/// panel while that panel exists.
	/// </summary>
	public static CSInterfaceFriend s_instance = null;
	
	[SerializeField]
	UIPanel m_Panel;
	
	[SerializeField] CSInterfaceFriend_Info  m_InfoPanel;
	[SerializeField] GameObject 	 m_ItemPrefab;//玩家好友的Item物件
	[SerializeField] UIScrollView    m_ItemScrollView;//好友可滾動版面
	public  UILabel	 				 m_CenterLabel;//List沒有好友的時候顯示的訊息
	public  GameObject 				 m_CenterButton;//List沒有好友的時候顯示的訊息的按鈕
	public  UILabel		 			 m_CenterButtonLabel;//List沒有好友的時候顯示的訊息
	public  GameObject 				 m_SearchObject;//搜尋玩家的物件(在好友邀請階段的時候才會有)
	public  UIInput		 			 m_SearchInput;//搜尋玩家的TextField
	public  GameObject 				 m_AllRefusedButton;//一鍵掃除請求
	public  UILabel		 			 m_TodatGetLabel;//今天剩餘的領取體力次數文字		
	public  UILabel		 			 m_TodatGetValueLabel;//今天剩餘的領取體力次數	
	public  UILabel		 			 m_FriendValueLabel;//好友數量文字
	
	/// <summary>
	/// Read by ReShow and passed to every item. It also picks the tab button: the FriendType value
	/// 1 maps to m_TypeButten element 0, so the array order must follow the enum values.
	/// </summary>
	FriendType m_NowType;//紀錄玩家當前選擇的區域
	[SerializeField] UIButton[] m_TypeButten;
	[SerializeField] GameObject m_RequestTypeNote;//請求區域的提醒物件(有未確認請求的時候會顯示)

	
	[SerializeField] UIButton	m_GetAllButton;//一鍵接收按鈕
	[SerializeField] UIButton	m_GiveAllButton;//一鍵贈送按鈕
	
	CSItemPool m_ItemPool;//物件管理池
	/// <summary>
	/// Holds the CSInterfaceFriendItem components of the visible list in display order. Its Count
	/// sets the vertical position of the next item, and the UID lookups and the give-all and
	/// get-all scans walk it.
	/// </summary>
	ArrayList m_ItemArray = new ArrayList();//當前的玩家好友所有的Item物件
	
	/// <summary>
	/// Pending target of a delete. DoDel sets it before sending, and FriendDelOK reads it and then
	/// resets it to null.
	/// </summary>
	CSFriendData m_FriendDel;//要刪除的玩家好友資料
	
	/// <summary>
	/// Pending target of a detail view. FriendViewOK writes the returned icon and equipment into
	/// this object.
	/// </summary>
	CSFriendData m_FriendView;//觀看玩家詳細配裝資料
	CSInterfaceFriendItem m_FriendViewItem;//觀看玩家詳細配裝的玩家好友Item物件
	
	/// <summary>
	/// Random invite candidates keyed by UID. The cache is reused when the Invite tab is redrawn
	/// without a refetch, and an invited player is removed from it.
	/// </summary>
	Dictionary<string, CSFriendData> m_RandomInviteData = new Dictionary<string, CSFriendData>();//好友隨機列表(被紀錄資料)
	/// <summary>
	/// Set true whenever a tab other than Invite is chosen, so entering Invite from another tab
	/// fetches a new random list. A ReShow while already on Invite leaves it false and reuses the
	/// cache.
	/// </summary>
	bool m_ReGetRandomFriemd;//是否要從伺服器重新要求隨機列表
	
	/// <summary>
	/// Pending invite target, set by DoInvite and cleared by FriendInviteOK.
	/// </summary>
	CSFriendData m_FriendInvite;//要邀請的玩家資料
	
	void Awake()
	{
		s_instance = this;
	}
	
	void OnEnable()
	{
		// Each handler added here is removed in OnDisable, so a disabled panel receives no
		// responses.
		RandomPlayerS2C.onRespond += GetFriendRandomDataOK;
		DeleteFriendS2C.onRespond	  += FriendDelOK;
		ResponsesAddFriendS2C.onRespond += RespondDoFriend;
		GiveFriendS2C.onRespond += FriendGiveApOK;
		AddFriendS2C.onRespond	+= FriendInviteOK;
		FindPlayerS2C.onRespond     += FriendSearchOK;
		GetFriendInfoS2C.onRespond  += FriendViewOK;
		ReceiveFriendS2C.onRespond  += FriendGetApOK;
	}
	void OnDisable()
	{
		RandomPlayerS2C.onRespond -= GetFriendRandomDataOK;
		DeleteFriendS2C.onRespond	  -= FriendDelOK;
		ResponsesAddFriendS2C.onRespond -= RespondDoFriend;
		GiveFriendS2C.onRespond -= FriendGiveApOK;
		AddFriendS2C.onRespond	-= FriendInviteOK;
		FindPlayerS2C.onRespond     -= FriendSearchOK;
		GetFriendInfoS2C.onRespond  -= FriendViewOK;
		ReceiveFriendS2C.onRespond   -= FriendGetApOK;
	}
	
	/// <summary>
	/// The pool must exist before Clear runs, because ClearData calls m_ItemPool.Clear. The info
	/// panel is initialised before any view can be requested, and the panel then opens on the
	/// friends tab.
	/// </summary>
	void Start () {
		
		m_ItemPool = gameObject.AddComponent<CSItemPool>();
		m_ItemPool.SetItemPrefab(m_ItemPrefab, true);
		
		m_InfoPanel.Init();
		
		UpdateGetApValue();
		Clear();
		ClickType(FriendType.Friend);
		
	}
	
	
	// 更新是否有得到任何體力
	void UpdateGetApValue()
	{
		// Shows the daily receive count against the cap. For example, m_GetApVale 3 with
		// s_GetApMax 10 reads "3/10".
		m_TodatGetValueLabel.text = CSDataCenter.s_instance.m_GetApVale.ToString()+"/"+CSDataCenter.s_GetApMax.ToString();
	}
	
	void OnDestroy()
	{
		s_instance = null;
	}
	
	// 隱藏所有物件
	void Clear()
	{
		m_CenterLabel.gameObject.SetActive(false);
		m_CenterButton.SetActive(false);
		m_SearchObject.SetActive(false);
		m_AllRefusedButton.SetActive(false);
		m_TodatGetLabel.gameObject.SetActive(false);
		m_TodatGetValueLabel.gameObject.SetActive(false);
		m_FriendValueLabel.gameObject.SetActive(false);
		m_GetAllButton.gameObject.SetActive(false);
		m_GiveAllButton.gameObject.SetActive(false);
		
		ClearData();
	}
	// 清除管理池的物件
	void ClearData()
	{
		// Empties both the tracking list and the pool, so GetItemByUID finds nothing until the
		// list is rebuilt.
		m_ItemArray.Clear();
		m_ItemPool.Clear();
	}
	
	#region 介面按鈕
	
	// 關閉介面
	public void ClickClose()
	{
		// Every tab and close handler sends the same two tutorial calls before acting.
		CSTutorialManager.Instance.Click(float.MaxValue);
		CSTutorialManager.Instance.DoTutorial(null);
		
		// CloseFinish is passed as the callback for the closing panel effect.
		CSUIsManager.s_PanelEffect(m_Panel, false, CloseFinish, true);
	
	}
	
	public void CloseFinish()
	{
		// Unity destroys the object at the end of the frame, so the calls below can still use
		// gameObject.
		Destroy(this.gameObject);
		CSUIsManager.s_SetChildList(this.gameObject, false);
		
		Resources.UnloadUnusedAssets();		
	}
		
	// 更新顯示當前的區域
	public void ReShow()
	{
		// Rebuilds the current tab from fresh data. It runs after a successful delete, invite,
		// accept or refuse.
		ClickType(m_NowType);
	}
	
	// 更新玩家在好友的選擇
	void ClickType(FriendType Type)//玩家點擊好友階層類型
	{				
		m_NowType = Type;
		
		// 重新要求新的隨機列表
		if( m_NowType != FriendType.Invite)
		{
			m_ReGetRandomFriemd = true;
		}
		
		// 顯示申請是否被確認面板
		if(m_NowType == FriendType.Request)
		{
			// Entering the Request tab clears the request note before the badge is set, so the
			// badge is hidden while that tab is open.
			CSDataCenter.s_instance.SetFriendNote_Request(false);
		}
		// The badge follows the data center flag on every tab change.
		m_RequestTypeNote.SetActive(CSDataCenter.s_instance.m_FriendNote_Request);	
		
		// 確認被接收的好友已經確認過了
		CSDataCenter.s_instance.SetFriendNote_Friend(false);
		
		// 顯示現在的好友人數
		m_FriendValueLabel.text = Localization.Get("Friend_Max") + CSDataCenter.s_instance.GetFriendCount().ToString() + "/" + CSDataCenter.s_instance.GetFriendMaxValue().ToString();
		
		// 下方3個按鈕的狀態更新
		foreach( UIButton button in m_TypeButten)
		{
			button.enabled = true;
			button.state = UIButtonColor.State.Normal;
		}		
		// While a tutorial runs, all three tab buttons stay enabled, including the current one.
		if( !CSTutorialManager.Instance.IsInTutorial() )
		{
			m_TypeButten[(int)m_NowType-1].enabled = false;
			m_TypeButten[(int)m_NowType-1].state = UIButtonColor.State.Disabled;
		}
		
		// Clear runs after the header label is set, so the label text survives and ShowFriend or
		// ShowRequest only needs to re-enable it. The Invite tab resets the scroll position itself
		// once its items are added.
		Clear();
		if(m_NowType == FriendType.Friend)
		{
			ShowFriend();
			m_ItemScrollView.ResetPosition();
			
		}else if(m_NowType == FriendType.Invite)
		{
			ShowInvite();
			
		}else if(m_NowType == FriendType.Request)
		{
			ShowRequest();
			m_ItemScrollView.ResetPosition();
		}
	}	
	public void ClickFriend()
	{
		CSTutorialManager.Instance.Click(float.MaxValue);
		CSTutorialManager.Instance.DoTutorial(null);
		
		ClickType(FriendType.Friend);
	}
	public void ClickRequest()
	{
		CSTutorialManager.Instance.Click(float.MaxValue);
		CSTutorialManager.Instance.DoTutorial(null);
		
		ClickType(FriendType.Request);
	}
	public void ClickInvite()
	{
		CSTutorialManager.Instance.Click(float.MaxValue);
		CSTutorialManager.Instance.DoTutorial(null);
		
		ClickType(FriendType.Invite);
	}
	
	// 當按下Report沒有好友時的提示按鈕時
	public void ClickCenter()
	{
		// The center button always leads to the Invite tab, whether it appears for an empty list
		// or after an empty search.
		ClickInvite();
	}
	#endregion
	
	// 將玩家的邀請要求用時間進行Sort
	ArrayList SortLoginTime(Dictionary<string, CSFriendData> AllData)
	{
		
		ArrayList list = new ArrayList();
		foreach(KeyValuePair<string, CSFriendData> pair in AllData )
		{	
			list.Add( pair.Value );
		}
		
		if(list.Count > 1)
		{
			list.Sort( new LoginTimeComparer() );
		}
		
		return list;
	}
	
	// 用玩家的UID去找到玩家的ItemObj物件
	CSInterfaceFriendItem GetItemByUID(string UID)
	{
		// Linear search over the visible items. It returns null when the UID is not currently
		// listed, for example after the list was rebuilt while a request was pending.
		foreach(CSInterfaceFriendItem item in m_ItemArray)
		{
			if( item.m_Data.m_UID == UID )
			{
				return item;
			}
		}
		return null;
	}
	
	// 在管理池新增一個新的ItemObj物件
	void NewItem(CSFriendData Data)
	{
		GameObject obj = m_ItemPool.GetFreeItem();
		obj.transform.parent = m_ItemScrollView.transform;
        obj.transform.localScale = Vector3.one;
		// The position uses the count before this item is added. The first item sits at y 0, the
		// second at -120 and the third at -240.
		obj.transform.localPosition = new Vector3(0, -120*m_ItemArray.Count, 0);
		CSInterfaceFriendItem friendItem = obj.gameObject.GetComponentInChildren<CSInterfaceFriendItem>();
		// The item receives this panel and the current tab type along with its data.
		friendItem.SetData(this, Data, m_NowType);
	
		m_ItemArray.Add(friendItem);
	}
	
	// 新增ArrayList的好友資料
	void AddItemData(ArrayList AllData)
	{
		foreach(CSFriendData data in AllData)
		{
			NewItem(data);
		}
	}
	
	// 新增Dictionary的好友資料
	void AddItemData(Dictionary<string, CSFriendData> AllData)
	{
		foreach(KeyValuePair<string, CSFriendData> pair in AllData )
		{	
			NewItem( pair.Value );
		}
	}
	
	// 如果有開啟顯示的Friend物件時
	public void ClcikRole()
	{
		// Calls HideViewAndDel on every listed item.
		foreach( CSInterfaceFriendItem item in m_ItemArray)
		{
			item.HideViewAndDel();
		}	
	}
	
	// 顯示列表
	public void ShowFriend()
	{
		m_FriendValueLabel.gameObject.SetActive(true);
		m_TodatGetLabel.gameObject.SetActive(true);
		m_TodatGetValueLabel.gameObject.SetActive(true);
	
		// 取得玩家的好友列表
		Dictionary<string, CSFriendData> allData = CSDataCenter.s_instance.GetFriendData();
		// With no friends, only the hint and the go-invite button appear. The get-all and give-all
		// buttons below are still shown but end up disabled.
		if( allData.Count == 0)
		{
			m_CenterLabel.gameObject.SetActive(true);
			m_CenterLabel.text = Localization.Get("Friend_InviteNullNote");
			m_CenterButton.gameObject.SetActive(true);
			m_CenterButtonLabel.text = Localization.Get("Friend_GoInvite");
		}else
		{
			// 依照登入時間sort
			ArrayList sortData = SortLoginTime(allData);			
			// 把可以接收的列到最前面
			ArrayList arList = new ArrayList();			
			foreach(CSFriendData data in sortData)
			{
				if(data.m_GetState == CSFriendData.GetState.CanGet)
				{
					arList.Add(data);
				}
			}
			// 把可以贈送的列到加上去(非可以接收)
			foreach(CSFriendData data in sortData)
			{
				if(data.m_GetState != CSFriendData.GetState.CanGet)
				{
					if(data.m_GiveState == CSFriendData.GiveState.CanGive)
					{
						arList.Add(data);
					}
				}
			}
			// 把不要排序的加上去
			foreach(CSFriendData data in sortData)
			{
				if(data.m_GetState != CSFriendData.GetState.CanGet)
				{
					if(data.m_GiveState == CSFriendData.GiveState.CanNotGive)
					{
						arList.Add(data);
					}
				}
			}
			// 更新進Item
			AddItemData( arList );
		}
		
		m_GetAllButton.gameObject.SetActive(true);
		// Both buttons are shown first and then enabled or disabled from the items just built.
		UpdateGetAllButton();
		
		m_GiveAllButton.gameObject.SetActive(true);		
		UpdateGiveAllButton();
	}
	
	
	// 按下刪除好友
	public void DoDel(CSFriendData Data)
	{
		// The delete target is kept until FriendDelOK, which removes this UID from the data center
		// on success.
		m_FriendDel = Data;
		CSMessageWaitServer.s_instance.SetVisible(true);
		
		Hashtable res = null;
		if(!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			// When m_Connection is false, a Hashtable holding res "0" is passed to Send. Otherwise
			// null is passed.
			res = new Hashtable();
			res.Add("res", "0");
		}
		DeleteFriendC2S.Send(m_FriendDel.m_UID, res);
		
	}	
		
	public void FriendDelOK(int Error)
	{
		CSMessageWaitServer.s_instance.SetVisible(false);
		if(Error != 0)
		{
			// The error key is built from the code. For example, Error 2 looks up
			// "DeleteFriend_2".
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("DeleteFriend_"+Error), 3);
			
		}else
		{
			CSDataCenter.s_instance.RemoveFriend(m_FriendDel.m_UID);
			
			ReShow();
		}
		
		m_FriendDel = null;
	}
	

	/// <summary>
	/// Builds an equipment table with the given id and lv and quality each from Random.Range(1, 3),
	/// that is 1 or 2. It also adds six empty slot strings and props "1" to "5" set to 0. DoView
	/// uses it only when m_Connection is false.
	/// </summary>
	Hashtable NewEquip(string id)
	{
		Hashtable res = new Hashtable();
		res.Add("id", id);
		res.Add("lv", Random.Range(1, 3));
		res.Add("quality", Random.Range(1, 3));
		ArrayList slot = new ArrayList();
		for(int i=0; i<6; ++i)
		{
			slot.Add(string.Empty);
		}
		res.Add("slot", slot);
		Hashtable prop = new Hashtable();
		prop.Add("1", 0);
		prop.Add("2", 0);
		prop.Add("3", 0);
		prop.Add("4", 0);
		prop.Add("5", 0);
		res.Add("prop", prop);
	
		return res;
	}
	// 按下玩家的詳細查看
	public void DoView(CSFriendData Data, CSInterfaceFriendItem FriendItem)
	{
		
		m_FriendView = Data;
		m_FriendViewItem = FriendItem;
		CSMessageWaitServer.s_instance.SetVisible(true);
		
		Hashtable res = null;
		if(!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			res = new Hashtable();
			res.Add("res", "0");
			res.Add("rid", m_FriendView.m_RoleIcon);
			// The role is looked up by Data.m_RoleIcon. The six default pieces are added in the
			// same hair, bikini, gloves, waist, shoes, accessory order that FriendViewOK reads
			// back.
			CSDatabase.RoleInfo roleInfo = CSDatabase.instance.GetRoleInfoById(Data.m_RoleIcon);
			ArrayList equip = new ArrayList();			
			equip.Add(NewEquip(roleInfo.m_defaultHair));
			equip.Add(NewEquip(roleInfo.m_defaultBikini));
			equip.Add(NewEquip(roleInfo.m_defaultGloves));
			equip.Add(NewEquip(roleInfo.m_defaultWaist));
			equip.Add(NewEquip(roleInfo.m_defaultShoes));
			equip.Add(NewEquip(roleInfo.m_defaultAccessory));
			
			res.Add("equip", equip);
		}
		GetFriendInfoC2S.Send(0,m_FriendView.m_UID, res);
	}
	/// <summary>
	/// A null piece still yields an empty CSFriendEquip, so m_Equip always receives six entries in
	/// a fixed order.
	/// </summary>
	static CSFriendEquip ParseEquip(CSRespondData.FriendEquip EquipData)
	{
		CSFriendEquip temp = new CSFriendEquip();
		if(EquipData != null)
		{
			temp.m_ID = EquipData.id;
			temp.m_Quality = EquipData.quality;
			temp.m_Lv = EquipData.lv;
			temp.m_Slot = EquipData.slot;
			temp.m_Prop = EquipData.prop;
			temp.m_BuffProp = EquipData.buffProperty;
			temp.m_BuffSlot = EquipData.buffSlot;
		}
		return temp;
	}
	public void FriendViewOK(int Error, CSRespondData.FriendEquipData Data)
	{
		CSMessageWaitServer.s_instance.SetVisible(false);
		if(Error != 0)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("FriendView_"+Error), 3);
		}else
		{
			m_FriendView.m_RoleIcon = Data.roleIcon;
			
			// 更新Equip的資料	
			m_FriendView.m_Equip.Clear();
			m_FriendView.m_Equip.Add(ParseEquip(Data.equipHair));	
			m_FriendView.m_Equip.Add(ParseEquip(Data.equipBikini));	
			m_FriendView.m_Equip.Add(ParseEquip(Data.equipGloves));	
			m_FriendView.m_Equip.Add(ParseEquip(Data.equipWaist));	
			m_FriendView.m_Equip.Add(ParseEquip(Data.equipShoes));	
			m_FriendView.m_Equip.Add(ParseEquip(Data.equipAccessory));	

			m_InfoPanel.SetData(m_FriendView);
			m_FriendViewItem.UpdateRoleIcon();
		}
	}
	
	// 一鍵贈送
	public void OnGiveAp(ArrayList Data)
	{	
		// An empty list returns before the wait overlay is shown, so no request is sent.
		if(Data.Count == 0)
		{
			return;
		}

		CSMessageWaitServer.s_instance.SetVisible(true);
		
		ArrayList sendData = new ArrayList();
		// The list holds item components, and only their UIDs are sent.
		foreach(CSInterfaceFriendItem item in Data)
		{
			sendData.Add(item.m_Data.m_UID);
		}
		Hashtable res = null;
		if(!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			res = new Hashtable();
			res.Add("res", "0");
			res.Add("list", sendData);
		}
	
		GiveFriendC2S.Send( sendData	, res);	
	}
	
	
	public void FriendGiveApOK(int Error, ArrayList SuccessList)
	{
		CSMessageWaitServer.s_instance.SetVisible(false);
		if(Error != 0)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("GiveFriend_"+Error), 3);
			
		}else
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Friend_GetGiveK"), 3);
			
			// Only the UIDs the server reports as successful are marked as given. UIDs no longer
			// listed are skipped.
			foreach(string uid in SuccessList)
			{
				CSInterfaceFriendItem item = GetItemByUID(uid);
				if(item != null)
				{
					item.m_Data.m_GiveState = CSFriendData.GiveState.CanNotGive;
				}
			}
			UpdateFriendButtonState();
		}
	
	}	
	
	// 一鍵接受
	public void OnGetAp(ArrayList Data)
	{	
		if(Data.Count == 0)
		{
			return;
		}
		
		// 檢查是是不是今天領取體力以及領取了最大值
		if(CSDataCenter.s_instance.m_GetApVale == CSDataCenter.s_GetApMax)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Friend_MaxTodayGetAP"), 3);
			
			return;
		}
		// 紀錄這次接收的UID表
		ArrayList takeList = new ArrayList();		
		foreach(CSInterfaceFriendItem item in Data)
		{
			// Takes items in display order until the cap is reached. For example, m_GetApVale 8,
			// cap 10 and five candidates give checks 8<10 and 9<10, then 10<10 fails, so two UIDs
			// are sent.
			if(CSDataCenter.s_instance.m_GetApVale + takeList.Count < CSDataCenter.s_GetApMax)
			{
				takeList.Add(item.m_Data.m_UID);
			}else
			{
				break;
			}
		}

		CSMessageWaitServer.s_instance.SetVisible(true);
		
		Hashtable res = null;
		if(!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			res = new Hashtable();
			res.Add("res", "0");
			res.Add("list", takeList);
			// The expected AP is the current AP plus the number taken times s_GetApValue. ap_time
			// is the stored last-add time multiplied by 1000.
			res.Add("ap", CSDataCenter.m_PKHallRoad.AP + takeList.Count * CSDataCenter.s_GetApValue);
			res.Add("ap_time", CSDataCenter.m_PKHallRoad.APLastAddTime*1000);
		}
		ReceiveFriendC2S.Send(takeList , res);	
	}
	
	public void FriendGetApOK(int Error, CSRespondData.ReceiveFriendData Result)
	{
		CSMessageWaitServer.s_instance.SetVisible(false);
		if(Error != 0)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("ReceiveFriend_"+Error), 3);
			
		}else
		{
			// AP and its timer are overwritten from the result, not added to.
			CSDataCenter.m_PKHallRoad.AP = Result.ap;
			CSDataCenter.m_PKHallRoad.APLastAddTime = Result.ap_time;	
			
			// 更新今天接收了幾次
			CSDataCenter.s_instance.m_GetApVale += Result.succestList.Count;
			
			
			foreach(string uid in Result.succestList)
			{
				CSInterfaceFriendItem item = GetItemByUID(uid);
				if(item != null)
				{
					item.m_Data.m_GetState = CSFriendData.GetState.HasGet;
					// The item is refreshed here, and UpdateFriendButtonState refreshes all items
					// again only on the friends tab.
					item.UpdateButtonState();
				}
			}
			UpdateFriendButtonState();
			
			string msg = Localization.Get("Friend_Get");
			// "##" is replaced with the coloured total, and "[-]" ends the NGUI colour. For
			// example, 2 successes with s_GetApValue 5 shows 10.
			msg = msg.Replace( "##", CSMessage.s_Color+(Result.succestList.Count * CSDataCenter.s_GetApValue).ToString()+"[-]");
			CSMessageClick.s_instance.OnMessageDisplay(msg, null, true, int.MaxValue);	
		}
		
	}
	
	// 一鍵贈送
	public void ClickGiveAllAp()
	{
		// 把可以贈送的好友抓到List
		ArrayList takeList = new ArrayList();
		// Collects items whose give state is CanGive. OnGiveAp sends nothing when none qualify.
		foreach(CSInterfaceFriendItem item in m_ItemArray)
		{
			if( item.m_Data.m_GiveState == CSFriendData.GiveState.CanGive)
			{
				takeList.Add(item);
			}
		}
		
		// 去要求給予體力
		OnGiveAp(takeList);
	}
	
	// 一鍵接受
	public void ClickGetAllAp()
	{
		// 把可以領的體力UID抓到List
		ArrayList list = new ArrayList();
		// Collects items whose receive state is CanGet. OnGetAp then trims the list to the daily
		// cap.
		foreach(CSInterfaceFriendItem item in m_ItemArray)
		{
			if( item.m_Data.m_GetState == CSFriendData.GetState.CanGet)
			{
				list.Add(item);
			}
		}
		
		// 去要求領取體力
		OnGetAp(list);
	}
	
	// 更新一鍵接受按鈕的狀態
	void UpdateGetAllButton()
	{
		// 檢查是不是已經超過今天為最大
		if(CSDataCenter.s_instance.m_GetApVale < CSDataCenter.s_GetApMax)
		{
			// 檢查是不是已經全部接受了
			foreach(CSInterfaceFriendItem item in m_ItemArray)
			{
				if( item.m_Data.m_GetState == CSFriendData.GetState.CanGet)
				{
					if(m_GetAllButton.state == UIButtonColor.State.Disabled)
					{
						m_GetAllButton.enabled = true;
						m_GetAllButton.state = UIButtonColor.State.Normal;
					}
					return;
				}
			}
		}
		
		if(m_GetAllButton.state != UIButtonColor.State.Disabled)
		{
			m_GetAllButton.enabled = false;
			m_GetAllButton.state = UIButtonColor.State.Disabled;
		}
	}
	
	// 更新一鍵贈送按鈕的狀態
	void UpdateGiveAllButton()
	{	
		// 檢查是不是已經全部贈送
		foreach(CSInterfaceFriendItem item in m_ItemArray)
		{
			if( item.m_Data.m_GiveState == CSFriendData.GiveState.CanGive)
			{
				if(m_GiveAllButton.state == UIButtonColor.State.Disabled)
				{
					m_GiveAllButton.enabled = true;
					m_GiveAllButton.state = UIButtonColor.State.Normal;
				}
				return;
			}
		}
		
		if(m_GiveAllButton.state != UIButtonColor.State.Disabled)
		{
			m_GiveAllButton.enabled = false;
			m_GiveAllButton.state = UIButtonColor.State.Disabled;
		}
	}
	
	// 更新好友列表的Item狀態
	public void UpdateFriendButtonState()
	{
		// Give and receive replies that arrive after the user has left the friends tab change the
		// item data but refresh no widgets.
		if( m_NowType != FriendType.Friend )
		{
			return;
		}
			
		foreach(CSInterfaceFriendItem item in m_ItemArray)
		{
			item.UpdateButtonState();
		}
		
		UpdateGetAllButton();
		UpdateGiveAllButton();
		UpdateGetApValue();
	}
	
	// 顯示區域改變成邀請好友
	public void ShowInvite()//列出隨機玩家資料
	{		
		// 有搜尋欄位
		m_SearchObject.SetActive(true);
		// The search box is shown and emptied on every visit, even when the friend list is full.
		m_SearchInput.value = string.Empty;
		
		
		// At the friend cap, only the full message is shown and no candidates are fetched or
		// listed.
		if(CSDataCenter.s_instance.GetFriendCount() >= CSDataCenter.s_instance.GetFriendMaxValue())
		{
			m_CenterLabel.gameObject.SetActive(true);
			m_CenterLabel.text = Localization.Get("Friend_Full");
			
		}else
		{
			
			// 第一次的時候 或  剛剛接受邀請的時候
			if(m_ReGetRandomFriemd)
			{	
				// The flag and the cache are reset before sending, and GetFriendRandomDataOK fills
				// the cache when the reply arrives.
				m_ReGetRandomFriemd = false;
				CSMessageWaitServer.s_instance.SetVisible(true);
				
				m_RandomInviteData.Clear();
				
				Hashtable res = null;
				if(!CSNetworkManager.s_NowNetwork.m_Connection)
				{
					ArrayList sendData = new ArrayList();
					// Five entries with random UIDs and levels are built. Each login time is
					// GetNowTime() minus 1 to 29 days in seconds, multiplied by 1000.
					for(int i=0; i<5; ++i)
					{
						sendData.Add(	CSDataCenter.s_instance.NewFriendData(
							Random.Range( 400000, 499999).ToString(),
							"Random"+i.ToString(), 
							Random.Range(10,19), (CSDataCenter.s_instance.GetNowTime() - Random.Range(1,30)*24*60*60)*1000 ,			  	            
			           		(1100000 + Random.Range(1,6)).ToString(),
							0,
							0) );
					}
					res = new Hashtable();
					res.Add("res", "0");
					res.Add("list", sendData);
				}
				
				RandomPlayerC2S.Send(res);
			}else
			{
				AddItemData(m_RandomInviteData);
				m_ItemScrollView.ResetPosition();
			}
		}	
	}		
	
	// 當正確取得隨機玩家資料的時候
	public void GetFriendRandomDataOK(int Error, List<CSRespondData.FriendData> Result)
	{
		CSMessageWaitServer.s_instance.SetVisible(false);
		if(Error != 0)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("RandomPlayer_"+Error), 3);
			
		}else
		{
			foreach(CSRespondData.FriendData friend in Result)
			{									
				CSFriendData data = CSDataCenter.s_instance.NewFriend(friend);
				// Dictionary.Add throws if the result repeats a UID.
				m_RandomInviteData.Add(data.m_UID, data);
			}
			AddItemData(m_RandomInviteData);
			m_ItemScrollView.ResetPosition();
		}
	}
	
	// 按下搜尋玩家按鈕的時候
	public void ClickSearch()
	{	
		if(m_SearchInput.value == string.Empty)
		{
			return;
		}
		
		// The own short id is the part after the first "_", or the whole UID when it has none. For
		// example, "3_12345" gives "12345", which the input is compared with along with the
		// player's name.
		string[] splitUID = CSDataCenter.m_PKRoleInfo.UID.Split(new string[]{"_"},System.StringSplitOptions.None);
		string selfUID = null;
		if(splitUID.Length == 1)
		{
			selfUID = splitUID[0];
		}else
		{
			selfUID = splitUID[1];
		}
		
		if(m_SearchInput.value == CSDataCenter.m_PKHallRoad.Name || m_SearchInput.value == selfUID)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Friend_SearchError"), 3);
			return;
		}
		
		bool isError = CSDataCenter.s_instance.CheckIsFriend( m_SearchInput.value );
		if(isError)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Friend_SearchError"), 3);
			return;
		}
		
		CSMessageWaitServer.s_instance.SetVisible(true);
		
		Hashtable res = null;
		if(!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			res = new Hashtable();
			// Random.Range(0,100) returns 0 to 99, so 49 of the 100 values build seven results and
			// the rest set res "1".
			if( Random.Range(0,100) > 50)
			{
				ArrayList sendData = new ArrayList();
				for(int i=0; i<7; ++i)
				{
					sendData.Add(CSDataCenter.s_instance.NewFriendData(
							Random.Range( 400000, 499999).ToString(),
							"Search"+i.ToString(),
							Random.Range(10,19), (CSDataCenter.s_instance.GetNowTime() - Random.Range(1,30)*24*60*60)*1000 ,			            
			            	(1100000 + Random.Range(1,6)).ToString(),
							0,
							0) );
					
				}
				res.Add("res", "0");
				res.Add("list", sendData);
			}else
			{
				res.Add("res", "1");
			}
		}
		
		FindPlayerC2S.Send(m_SearchInput.value, res);
	}
	
	// 搜尋玩家成功的時候
	public void FriendSearchOK(int error, List<CSRespondData.FriendData> Result)
	{					
		// The old list is removed before the error check, so a failed search also leaves the list
		// empty.
		ClearData();
		CSMessageWaitServer.s_instance.SetVisible(false);
		
		if(error != 0)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("FindPlayer_"+error), 3);
			
		}else
		{
			// An empty result shows a hint whose button returns to the Invite tab through
			// ClickCenter.
			if(Result.Count == 0)	
			{
				m_CenterLabel.gameObject.SetActive(true);
				m_CenterLabel.text = Localization.Get("Friend_InviteError");
				m_CenterButton.SetActive(true);
				m_CenterButtonLabel.text = Localization.Get("Friend_InviteAgain");		
			}else
			{
				m_CenterLabel.gameObject.SetActive(false);
				m_CenterButton.SetActive(false);
				
				m_SearchInput.value = string.Empty;
			
				Dictionary<string, CSFriendData> allData = new Dictionary<string, CSFriendData>();
				foreach(CSRespondData.FriendData friend in Result)
				{
					CSFriendData data = CSDataCenter.s_instance.NewFriend( friend );
					// Results go into a local dictionary, not the invite cache, so a later ReShow
					// shows the cached random list again.
					allData.Add(data.m_UID, data);
				}
				AddItemData(allData);
			}
		}
	}
	
	// 點選Invite按鈕
	public void DoInvite(CSFriendData Data)
	{
		// The full UID is compared here, while ClickSearch compares the short id after "_".
		if( Data.m_UID == CSDataCenter.m_PKRoleInfo.UID)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Friend_AskErrorSelf"), 3);
			return;
		}
		
		bool isError = CSDataCenter.s_instance.CheckIsFriend( Data.m_UID );
		if(isError)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Friend_AskErrorFriend"), 3);
			return;
		}
		
		m_FriendInvite = Data;
		
		CSMessageWaitServer.s_instance.SetVisible(true);
		
		Hashtable res = null;
		if(!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			res = new Hashtable();
			res.Add("res", "0");
		}
		AddFriendC2S.Send(m_FriendInvite.m_UID, res);
	}
	
	// 當送出邀請成功
	public void FriendInviteOK(int Error)
	{
		CSMessageWaitServer.s_instance.SetVisible(false);
		if(Error != 0)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("AddFriend_"+Error), 3);
			
		}else
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Friend_GetAskOK"), 3);
			
			// Removing the invited player from the cache and calling ReShow redraws the Invite tab
			// from the cache without that player, because the refetch flag stays false.
			if(m_RandomInviteData.ContainsKey(m_FriendInvite.m_UID))
			{
				m_RandomInviteData.Remove(m_FriendInvite.m_UID);
			}
			
			ReShow();
		}
		
		m_FriendInvite = null;
	}
	
	// 顯示請求
	public void ShowRequest()//列出早已存在的玩家要求加入好友途列
	{
		m_FriendValueLabel.gameObject.SetActive(true);
		m_TodatGetLabel.gameObject.SetActive(true);
		m_TodatGetValueLabel.gameObject.SetActive(true);
		
		// Incoming requests are listed newest login first.
		Dictionary<string, CSFriendData> allData = CSDataCenter.s_instance.GetFriendRequestData();
		if( allData.Count > 0)
		{
			m_CenterLabel.gameObject.SetActive(false);
			
			ArrayList sortData = SortLoginTime(allData);	
			AddItemData(sortData);
		}else
		{
			m_CenterLabel.gameObject.SetActive(true);
			m_CenterLabel.text = Localization.Get("Friend_InviteNullNote");
			m_CenterButton.gameObject.SetActive(true);
			m_CenterButtonLabel.text = Localization.Get("Friend_GoInvite");
		}
	}
	
	int m_DoFriendType;
	CSFriendData m_DoFriendData;
	public void DoFriend(int Type, CSFriendData Data)// 按下Agree/refuse之後觸發
	{
		// Type 0 accepts and type 1 refuses, as RespondDoFriend dispatches. Larger values are
		// ignored before any state changes.
		if(Type > 1)
		{
			return;
		}
		
		m_DoFriendType = Type;
		
		m_DoFriendData = Data;
		
		CSMessageWaitServer.s_instance.SetVisible(true);
		
		Hashtable res = null;
		if(!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			res = new Hashtable();
			res.Add("res", "0");
		}
		
		ResponsesAddFriendC2S.Send(m_DoFriendType, m_DoFriendData.m_UID, res);		
	}
	
	public void RespondDoFriend(int Error)
	{
		if(m_DoFriendType == 0)
		{
			FriendAcceptedOK(Error);
			
		}else if(m_DoFriendType == 1)
		{
			FriendRefusedOK(Error);
			
		}
		// After a reply, the type is reset to int.MaxValue, so a further reply matches neither
		// branch.
		m_DoFriendType = int.MaxValue;
	}
	
	
	public void FriendAcceptedOK(int Error)
	{
		CSMessageWaitServer.s_instance.SetVisible(false);
		if(Error != 0)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("ResponsesAddFriend_"+Error), 3);
			
		}else
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Friend_AcceptedOK"), 3);
			
			// On success the request is removed from the data center, and ReShow rebuilds the
			// Request tab without it.
			CSDataCenter.s_instance.RemoveFriendRequest(m_DoFriendData.m_UID);		
			ReShow();
		}
		
		m_DoFriendData = null;
	}
	
	public void FriendRefusedOK(int Error)
	{
		CSMessageWaitServer.s_instance.SetVisible(false);
		if(Error != 0)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("ResponsesAddFriend_"+Error), 3);
			
		}else
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Friend_RefusedOK"), 3);
			
			// A refusal removes the request the same way an acceptance does.
			CSDataCenter.s_instance.RemoveFriendRequest(m_DoFriendData.m_UID);		
			ReShow();
		}
		
		m_DoFriendData = null;
	}
	
	
	// 或取登入時間的排序
	public class LoginTimeComparer : IComparer 
	{	
		/// <summary>
		/// Orders by m_LoginTime, largest first. For example, a at 200 and b at 100 returns -1, so
		/// a sorts ahead. Any argument that is not CSFriendData compares as equal.
		/// </summary>
		public int Compare (object x, object y)
		{
			if( !(x is CSFriendData) || !(y is CSFriendData) )
			{
				return 0;
			}
			CSFriendData a = (CSFriendData)x;
			CSFriendData b = (CSFriendData)y;
			
			// 如果a是最新的，越新的排越前面
			if(a.m_LoginTime < b.m_LoginTime)
			{
				return  1;
				
			}else if(a.m_LoginTime > b.m_LoginTime)
			{
				return -1;
			}
			 
			return 0;
		}
	}
	
}
