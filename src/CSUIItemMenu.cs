/*
 * Drives the tab bar of the item screen. It slides up into view, marks the pressed tab as current
 * by disabling its button, and asks CSUIItemList to show the matching MenuType. The accessory and
 * blueprint tabs also pass two page buttons built by Page_Accessory or Page_Blueprint. Those page
 * callbacks are this class's own click handlers, so pressing a page runs the same path as pressing
 * the tab.
 */
using UnityEngine;
using FarmLoadParamsKey = CSQuestManager.FarmLoadParamsKey;
using Holoville.HOTween.Core;
using Holoville.HOTween;

public class CSUIItemMenu : MonoBehaviour
{
	public static CSUIItemMenu instance { get; private set; }
	public enum MenuType
	{
		None,
		Item,
		EquipmentDebris,
		AccessoryDebris,
		SupplyDebris,
		Accessory,
        BlueprintDebris,
        Blueprint
	}
	
	[SerializeField] private Transform 			m_contents;
	[SerializeField] private UIButton			m_itemButton;
	[SerializeField] private UIButton 			m_equipDebrisButton;
	[SerializeField] private UIButton 			m_supplyDebrisButton;
	[SerializeField] private UIButton 			m_accessoryButton;
    [SerializeField] private UIButton           m_blueprintButton;
	
	private UIButton m_currentButton;
	/// <summary>
	/// Captured in Awake; BringPanel always slides back to it, however far DropPanel moved the tab
	/// bar.
	/// </summary>
	private Vector3 m_restPosition;
	
	private void Awake()
	{
		instance = this;
		m_restPosition = m_contents.localPosition;
	}
	
	private void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	/// <summary>
	/// Unlike the list's version, this only toggles isEnabled; the pressed tab stays disabled until
	/// another tab replaces it.
	/// </summary>
	private void ChangeButtonStatus(UIButton button)
	{
		if( m_currentButton != null )
		{
			m_currentButton.isEnabled = true;
		}
		
		if( button != null )
		{
			button.isEnabled = false;
		}
		
		m_currentButton = button;
	}
	
	/// <summary>
	/// Starts 160 units below rest and tweens up over 0.5 seconds before resuming the tutorial. The
	/// list opens on the Item page at once, without waiting for the tween.
	/// </summary>
	public void BringPanel()
	{
		Vector3 pos = m_restPosition;
		
		m_contents.localPosition = new Vector3(pos.x, pos.y - 160, pos.z);
		HOTween.To( m_contents, 0.5f, (new TweenParms()).Prop("localPosition", pos , false).Ease(EaseType.Linear).OnComplete(()=>{
			CSTutorialManager.Instance.DoTutorial();	
		}).AutoKill(true));
		
		ChangeButtonStatus(m_itemButton);
		CSUIItemList.instance.BringPanel(MenuType.Item, null);
	}
	
	/// <summary>
	/// Moves 160 units down from the current position, not from the rest position.
	/// </summary>
	public void DropPanel()
	{
		Vector3 pos = m_contents.localPosition;
		HOTween.To( m_contents, 0.5f, (new TweenParms()).Prop("localPosition", new Vector3(pos.x, pos.y - 160, pos.z) , false).Ease(EaseType.Linear).AutoKill(true));
	}
	
	public void OnItemClick()
	{
		ChangeButtonStatus(m_itemButton);
		CSUIItemList.instance.BringPanel(MenuType.Item, null);
	}

	public void OnEquipDebrisClick()
	{
		ChangeButtonStatus(m_equipDebrisButton);
		CSUIItemList.instance.BringPanel(MenuType.EquipmentDebris, null);
	}

	/// <summary>
	/// Page_Accessory runs first, as the argument, and marks the accessory tab current itself; 1
	/// makes the debris page the active one.
	/// </summary>
	public void OnAccessoryDebrisClick()
	{
		CSUIItemList.instance.BringPanel(MenuType.AccessoryDebris, Page_Accessory(1));
	}

	public void OnAccessoryClick()
	{
		CSUIItemList.instance.BringPanel(MenuType.Accessory, Page_Accessory(0));
	}

	public void OnSupplyDebrisClick()
	{
		ChangeButtonStatus(m_supplyDebrisButton);
		CSUIItemList.instance.BringPanel(MenuType.SupplyDebris, null);
	}

    public void OnBlueprintClick()
    {
		CSTutorialManager.Instance.Click();
        CSUIItemList.instance.BringPanel(MenuType.Blueprint, Page_Blueprint(0));
    }

    public void OnBlueprintDebrisClick()
    {
        CSUIItemList.instance.BringPanel(MenuType.BlueprintDebris, Page_Blueprint(1));
    }

	/// <summary>
	/// Builds two sub-pages; m_use is true only for the index equal to use, so 0 marks the
	/// blueprint page and 1 the debris page.
	/// </summary>
	ItemButtonPage[] Page_Blueprint(int use)
	{
		ChangeButtonStatus(m_blueprintButton);
		ItemButtonPage[] buttonpagelist = new ItemButtonPage[2];
		buttonpagelist[0] = new ItemButtonPage();
		buttonpagelist[0].m_name = Localization.Get("Blueprint");
		buttonpagelist[0].m_event = OnBlueprintClick;
		buttonpagelist[0].m_use = 0 == use;
		buttonpagelist[1] = new ItemButtonPage();
		buttonpagelist[1].m_name = Localization.Get("BlueprintDebris");
		buttonpagelist[1].m_event = OnBlueprintDebrisClick;
		buttonpagelist[1].m_use = 1 == use;
		return buttonpagelist;
	}

	ItemButtonPage[] Page_Accessory(int use)
	{
		ChangeButtonStatus(m_accessoryButton);
		ItemButtonPage[] buttonpagelist = new ItemButtonPage[2];
		buttonpagelist[0] = new ItemButtonPage();
		buttonpagelist[0].m_name = Localization.Get("Accessory");
		buttonpagelist[0].m_event = OnAccessoryClick;
		buttonpagelist[0].m_use = 0 == use;
		buttonpagelist[1] = new ItemButtonPage();
		buttonpagelist[1].m_name = Localization.Get("AccessoryDebris");
		buttonpagelist[1].m_event = OnAccessoryDebrisClick;
		buttonpagelist[1].m_use = 1 == use;
		return buttonpagelist;
	}

};
