/*
 * A detail panel for a supply item opened from a fragment. Show loads the panel as a child UI the
 * first time and otherwise reuses the live instance; either way BringPanel fills it and animates
 * it in. RefreshInfo looks up the logistics item the fragment belongs to and builds a single
 * preview entry once. It colors the level requirement by the role's level, moves the properties
 * block below the description, and gives the fragment ID to the list of sources. DropPanel fades
 * and slides the panel out, then destroys it, and OnDestroy clears the instance.
 */
using UnityEngine;
using Holoville.HOTween;

public class CSUIStoreHouseSupplyDetailPanel : MonoBehaviour
{
	public static CSUIStoreHouseSupplyDetailPanel	instance
	{
		get;
		private set;
	}
	
	
	/// <summary>
	/// True whenever an instance exists, including while the panel is sliding out before it is
	/// destroyed.
	/// </summary>
	public static bool	isShow
	{
		get
		{
			if(instance != null )
				return true;
			else
				return false;
		}
	}

	[SerializeField]
	private UIPanel m_panel;
	[SerializeField]
	private Transform m_contents;
	[SerializeField]
	private UILabel m_equipedLimits;
	[SerializeField]
	private UILabel m_introduction;
	[SerializeField]
	private UILabel m_propertiesDescription;
	[SerializeField]
	private Transform m_propertyInfos;
	[SerializeField]
	private GameObject m_itemListEntry;
	[SerializeField]
	private Transform m_itemParent;
	[SerializeField]
	private CSFragmentFromWhereManager m_FragmentFromWhereManager;
	[SerializeField]
	private UIScrollView m_scrollview;
	private CSDatabase.LogisticsInfo m_logisticsInfo;

	private CSUIItemListEntry m_ItemEntry;
	
	private Vector3 m_propertyInfoStartPosition;
	/// <summary>
	/// Description height that needs no shift; any extra printed height moves the properties block
	/// down by that amount.
	/// </summary>
	private float m_propertyInfoBaseDelta = 22;
	
	void Awake()
	{
		instance = this;
		m_propertyInfoStartPosition = m_propertyInfos.localPosition;
		// Starts hidden; BringPanel activates it again.
		gameObject.SetActive(false);
	}
	
	void OnDestroy() 
	{
		if (m_ItemEntry != null)
		{
			Destroy( m_ItemEntry.gameObject );
			m_ItemEntry = null;
		}
		m_logisticsInfo = null;
		if (instance == this)
		{
			instance = null;
		}
	}

	private void RefreshInfo( CSDatabase.FragmentInfo fragmentinfo)
	{
		CSDatabase.LogisticsInfo info = CSDatabase.instance.GetLogisticsInfoById( fragmentinfo.m_correspondingEquipment );
		// For a fragment with no matching logistics item nothing is filled in, though BringPanel
		// still shows the panel.
		if (info == null)
		{
			return;
		}

		// The preview entry is instantiated once and reused by later refreshes; OnDestroy removes
		// it.
		if( m_ItemEntry == null )
		{
			GameObject itemListGo = (GameObject)Instantiate(m_itemListEntry);
			if (itemListGo != null)
			{
				m_ItemEntry = itemListGo.GetComponent<CSUIItemListEntry>();
				if (m_ItemEntry == null)
				{
					Destroy(itemListGo);
					return;
				}
				itemListGo.transform.parent = m_itemParent.transform;
				itemListGo.transform.localPosition = new Vector3(0, 0);
				itemListGo.transform.localScale = Vector3.one; 
				// The preview's BoxCollider is removed so it does not react to clicks.
				Destroy(itemListGo.GetComponent<BoxCollider >());
			}
			else
			{
				return;
			}
		}

		m_ItemEntry.Init(info, false);
		
		bool isDrawLimit = CSDataCenter.m_PKRoleInfo.LV < info.m_equippedLevel;
		// Pink when the role's level is below the requirement, yellow otherwise.
		string colorLimit = isDrawLimit ?  CSColor.GetBBCode(255, 60, 153) :CSColor.GetBBCode(255, 220, 0) ;
		string text = Localization.Get("Boxer LV Req:");
		// Format order is color code, label text, then the required level.
		m_equipedLimits.text = string.Format("{1}{2}{0}", info.m_equippedLevel, colorLimit, text);

		m_logisticsInfo = info;
		m_introduction.text = m_logisticsInfo.m_description;
		
		// For example, a printed height of 66 gives a delta of 44, so the block sits 44 units
		// below its start; text shorter than 22 moves it up.
		float delta = m_introduction.printedSize.y - m_propertyInfoBaseDelta;
		m_propertyInfos.localPosition = new Vector3(m_propertyInfoStartPosition.x, m_propertyInfoStartPosition.y - delta);
		m_propertiesDescription.text = CSDatabase.instance.GetLogisticDescription(info);
		
		m_FragmentFromWhereManager.SetData( fragmentinfo.m_id );
	}

	private  void BringPanel( CSDatabase.FragmentInfo inventoryInfo)
	{
		gameObject.SetActive(true);
		RefreshInfo( inventoryInfo );
		
		m_panel.alpha = 0;
		HOTween.Kill(m_panel);     
		HOTween.To(m_panel, 0.5f, new TweenParms().Prop("alpha", 1f, false)
		           .Ease(EaseType.Linear)
		           .AutoKill(true));	

		// The contents start 1000 units to the right and slide to the origin while the panel alpha
		// fades from 0 to 1.
		m_contents.localPosition = new Vector3 (1000, 0, 0);
		HOTween.Kill (m_contents);
		HOTween.To(m_contents, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0, 0, 0), false)
		           .Ease(EaseType.EaseInOutBack)
		           .AutoKill(true)
		           .OnComplete(()=>
		            {
						m_FragmentFromWhereManager.m_ScrollView.MoveRelative(Vector3.up);
				        m_scrollview.MoveRelative(Vector3.up);
			}));
	}

	public void DropPanel()
	{
		HOTween.Kill (m_panel);
		HOTween.To (m_panel, 0.5f, new TweenParms ().Prop ("alpha", 0, false)
		           .Ease (EaseType.Linear)
		           .AutoKill (true));

		HOTween.Kill (m_contents);
		HOTween.To(m_contents, 0.5f, new TweenParms().Prop("localPosition", new Vector3(1000, 0, 0), false)
		           .Ease(EaseType.EaseInOutBack)
		           .OnComplete(()=>{
				// Destroying the object runs OnDestroy, which frees the preview entry and clears
				// the instance, so the next Show loads the panel again.
				Destroy( gameObject );
				})
		           .AutoKill(true));
	}


	public static void Hide(){
		if (instance != null)
			instance.DropPanel();
	}
	public static void Show (CSDatabase.FragmentInfo info)
	{
		if (instance == null) {
			// The panel's Awake sets the instance and hides the object; the callback then sets it
			// again from the loaded object and brings the panel in.
			CSUIsManager.s_LoadChildUI("InterfaceStoreHouseSupplyDetail", delegate(GameObject go) 
			                           {
				go.transform.localScale = Vector3.one;
				instance = go.GetComponent<CSUIStoreHouseSupplyDetailPanel>();
				instance.BringPanel(info);
			});
		} 
		else {
			instance.BringPanel(info);
		}
	}
}
