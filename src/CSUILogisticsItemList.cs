/*
 * Shows the logistics items of one type as a vertical list that slides in from the right, and
 * equips an item through a server round trip. BringPanel activates the list, rebuilds the entries
 * and tweens them into view. ChangeSelected checks the role's level, stores the clicked entry as
 * pending, shows the wait message and sends the request. OnEquipLogisticsRespond is subscribed
 * only while the object is enabled. It hides the wait message, then either reports the error or
 * moves the selection to the pending entry. OnDestroy records a Supply interaction of 0 unless an
 * equip succeeded while the list existed.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class CSUILogisticsItemList : MonoBehaviour
{
	[SerializeField] private GameObject		m_logisticsItem;		//後勤道具按鈕
	[SerializeField] private Transform		m_contents;				//子物件
	private UIScrollView					m_scrollView;			//滑動介面
	[SerializeField] private UIPanel		m_listPanel;			//圖示Panel
	[SerializeField] private Vector3		m_basePos;				//起始位置
	[SerializeField] private Vector2		m_offset;				//圖示偏移量
	
	private List<CSUILogisticsItem>			m_items = new List<CSUILogisticsItem>();

	private CSUILogisticsItem				m_selectedItem;			//選擇後的物件
	/// <summary>
	/// Set before each request and read only in the response handler. It becomes the selection only
	/// after the server answers with success.
	/// </summary>
	private CSUILogisticsItem				m_WaitSelectItem;		//等待伺服器回應是否選擇成功
	private Vector3							m_orgPos;				//原始位置
	private CSDatabase.LogisticsType		m_logisticsType;		//後勤類型
	/// <summary>
	/// Set once any equip succeeds. It stops OnDestroy from recording the 0 interaction.
	/// </summary>
	private bool							m_HaveAction = false;

	private CSSortingLogisticsTable			m_SortingLogisticsTable;

	public CSUILogisticsItem selectedItem { set{m_selectedItem = value;} }
	public CSDatabase.LogisticsType logisticsType{ get{return m_logisticsType;} }
	public static CSUILogisticsItemList instance{ get;private set; }

	//初始化
	void Awake()
	{
		instance = this;
		// Cached before any tween moves the contents. Both slides are measured from this resting
		// position.
		m_orgPos = m_contents.localPosition;
		m_scrollView = m_listPanel.GetComponent<UIScrollView>();
		m_SortingLogisticsTable = new CSSortingLogisticsTable();
		// The list stays hidden until BringPanel activates it.
		this.gameObject.SetActive(false);
	}

	void OnEnable()
	{
		// The response handler exists only while the list is active, so DropPanel's deactivation
		// also stops it from receiving responses.
		SetupEquipS2C.onRespond += OnEquipLogisticsRespond;
	}

	void OnDisable()
	{
		SetupEquipS2C.onRespond -= OnEquipLogisticsRespond;
	}

	void OnDestroy()
	{
		// Skipped when the application is quitting. Otherwise, closing without a successful equip
		// records Supply with value 0.
		if(!CSGameApplication.isQuitting)
		if(m_HaveAction == false)//如果沒有裝備動作
		{
			CSDataCenter.s_instance.AddRoleInteractiveData(CSRoleInteractiveType.Supply, 0, 
			                                               CSRoleInteractiveLoc.Null);
		}

		m_WaitSelectItem = null;
		if(instance == this)
		{
			instance = null;
		}
	}

	//產生選擇圖示
	private void CreateItems(CSDatabase.LogisticsType logisticsType)
	{
		m_logisticsType = logisticsType;
		m_selectedItem = null;
		//清掉舊的
		foreach(CSUILogisticsItem item in m_items)
		{
			Object.Destroy(item.gameObject);
		}
		m_items.Clear();
		// Lets the assets of the destroyed entries be released before the new list is built.
		Resources.UnloadUnusedAssets();
		//生出新的
		int counter = 0;
		CSDatabase.LogisticsTable logisticsTable = CSDatabase.instance.GetLogisticsTableByType(logisticsType);
		List<CSDatabase.LogisticsInfo> logisticsItems = m_SortingLogisticsTable.GetSorting(logisticsTable, logisticsType);
		foreach(CSDatabase.LogisticsInfo itemInfo in logisticsItems)
		{
			// Entries whose id resolves to a different type are skipped, and counter does not
			// advance for them.
			if(logisticsType == CSDatabase.instance.GetLogisticsTypeById(itemInfo.m_id))
			{
				GameObject item = (GameObject)Instantiate(m_logisticsItem);
				item.transform.parent = m_listPanel.transform;
				// Only y grows with counter, so entries stack in a column. For example, with
				// m_offset.y = -100 the third entry (counter 2) sits 200 below m_basePos.y.
				item.transform.localPosition = m_basePos + new Vector3(m_offset.x, m_offset.y*counter, 0);//設定圖示位置
				item.transform.localScale = Vector3.one;
				item.name = m_logisticsItem.name + counter;
				m_items.Add(item.GetComponent<CSUILogisticsItem>());
				// counter equals the index of the entry just added. When several entries' Init
				// returns true, the last one becomes the selection.
				if(m_items[counter].Init(itemInfo))
				{
					m_selectedItem = m_items[counter];
				}
				++counter;
			}
		}
		m_scrollView.ResetPosition();
	}

	//改變選擇按鈕
	public void ChangeSelected(CSUILogisticsItem selectedItem)
	{
		if(m_selectedItem == selectedItem)
			return;
		if(selectedItem.itemInfo == null)
			return;
		PacketRoleInfo role = CSDataCenter.s_instance.GetRoleById(CSDataCenter.s_instance.GetNowRole());
		// A missing current role is rejected the same way as a level that is too low.
		if(role == null || role.LV < selectedItem.itemInfo.m_equippedLevel)
		{
			CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("EquipNotEnoughLv"), 3.0f);
			return;
		}

		m_WaitSelectItem = selectedItem;
		int logisticsType = 0;
		// Turns the item's type into the 0–4 number passed to SetupEquipC2S.Send.
		switch(m_WaitSelectItem.itemInfo.m_type)
		{
			case CSDatabase.LogisticsType.ProtectionStaff:	logisticsType = 0;break;
			case CSDatabase.LogisticsType.Trainer:			logisticsType = 1;break;
			case CSDatabase.LogisticsType.Cheerleading:		logisticsType = 2;break;
			case CSDatabase.LogisticsType.Mouthguard:		logisticsType = 3;break;
			case CSDatabase.LogisticsType.FoldingStool:		logisticsType = 4;break;
		}
		CSMessageWaitServer.s_instance.SetVisible(true);
		System.Collections.Hashtable localTestParms = null;
		// When there is no network connection, a table holding res = 0 is passed along with the
		// request.
		if(!CSNetworkManager.s_NowNetwork.m_Connection)
		{
			localTestParms = new System.Collections.Hashtable();
			localTestParms.Add("res", 0);
		}
		SetupEquipC2S.Send(m_WaitSelectItem.itemInfo.m_id, logisticsType, role.RoleID, localTestParms);
	}

	//由後勤介面進入  帶出道具
	public void BringPanel(CSDatabase.LogisticsType logisticsType)
	{
		this.gameObject.SetActive(true);
		CreateItems(logisticsType);
		// Starts the contents 650 units right of their rest position, then eases them back over
		// 0.5 s.
		m_contents.localPosition=new Vector3(m_orgPos.x+650f, m_orgPos.y, m_orgPos.z);
		// Stops any running slide, such as DropPanel's, whose completion would otherwise
		// deactivate the list again.
		HOTween.Kill(m_contents);
		HOTween.To(m_contents, 0.5f, new TweenParms().Prop("localPosition", m_orgPos)
		                .Ease(EaseType.EaseOutBack)
		                .OnComplete(()=>{
			// Once the slide-in finishes, the scroll view is nudged one unit up and the tutorial
			// step runs.
			m_scrollView.MoveRelative(Vector3.up);
			CSTutorialManager.Instance.DoTutorial();
		})
		                .AutoKill(true));
	}

	//介面退出
	public void DropPanel()
	{
		HOTween.Kill(m_contents);
		// Slides the contents back out 650 units to the right. Deactivation waits until the tween
		// completes.
		HOTween.To(m_contents, 0.5f, new TweenParms().Prop("localPosition"
		                                                   , new Vector3(m_orgPos.x+650, m_orgPos.y, m_orgPos.z))
		                .Ease(EaseType.EaseInBack)
		                .OnComplete(()=>{
			this.gameObject.SetActive(false);
		})
		                .AutoKill(true));
	}

	//重新整理
	public void RefreshInfo(CSDatabase.LogisticsType type)
	{
		if(m_items == null)
			return;
		// Only the type currently on screen is refreshed. Calls for other types are ignored.
		if(type != m_logisticsType)
			return;

		for(int i = 0; i < m_items.Count; i++)
		{
			// Each entry is re-initialised from its own info so it picks up changed state. The
			// entries are not recreated.
			m_items[i].Init(m_items[i].itemInfo);
		}
	}

	//裝備道具S2C
	private void OnEquipLogisticsRespond(int error)
	{
		// The wait message is hidden first, for both errors and success.
		CSMessageWaitServer.s_instance.SetVisible(false);
		if(error != 0)
		{
			// Codes with a localized message get their own text. Any other nonzero code is shown
			// as the raw number.
			if(error == 1015)
				CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("SetupEquip_1015"), 3.0f);
			else if(error == 1002)
				CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("SetupEquip_1002"), 3.0f);
			else if(error == 1003)
				CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("SetupEquip_1003"), 3.0f);
			else if(error == 1005)
				CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("SetupEquip_1005"), 3.0f);
			else CSMessageDisplay.s_instance.OnMessageDisplay("錯誤代碼["+error+"]", 3.0f);
			return;
		}
		m_HaveAction = true;
		CSDataCenter.s_instance.AddRoleInteractiveData(CSRoleInteractiveType.Supply, 1, 
		                                               CSRoleInteractiveLoc.Null);
		if(m_selectedItem != null)
			m_selectedItem.Unselect();
		m_selectedItem = m_WaitSelectItem;
		// Selection changes only here, after the server reports success: the previous entry is
		// unselected and the pending one is selected.
		m_selectedItem.Select();
	}
}
