/*
 * Item tooltip for the choice gacha lists, kept as a static singleton that Awake sets and Start
 * hides. OverItem is the hover callback each list item gets. A non-null item is remembered and
 * shown with its name, owned amount and description, plus stats and a try-on preview if it is
 * equipment or a fragment of one. A null item hides the tooltip. GetFree sends the remembered item
 * to s_LotteryChoice.Select.
 */
using UnityEngine;

public class CSInterfaceLotteryMessageChoice : MonoBehaviour 
{
	public static CSInterfaceLotteryMessageChoice s_instance;
	public CSInterfaceLotteryChoice s_LotteryChoice;

	public UISprite		m_BG;
	public UILabel		m_ItemName;
	public UILabel 		m_Owner;
	public UILabel		m_Descripte;
	
	CSItemObject		m_ItemObject;
	public GameObject	m_ItemPrefab;
	public GameObject	m_ItemAttach;
	
	public GameObject 	m_GetThisButton;

	public GameObject	m_ItemWear;
	public GameObject	m_Properties;
	public CSUIAttributeValueItem[] m_AttributeValueItem;
	public CSTryWearing m_TryWearing;
	
	CSItemObject RecItemIbject;

	Color m_InitColor;

	void Awake()
	{
		s_instance = this;
		// Stores the label's starting color as the default that is passed to SetItemName.
		m_InitColor = m_ItemName.color;
	}
	void Start()
	{
		OnMessageHide();
	}
	
	public void OnMessageDisplay( string str, string itemID ,float ShowTime = 1, bool IsMousePos = true )
	{
		gameObject.SetActive( true );
		
		m_Descripte.text = str;
		
		
		m_ItemObject = CSItemObject.CloneAndSetObject( m_ItemObject, m_ItemPrefab, m_ItemAttach,false   );
		CSDatabase.BaseInfo _BaseInfo = m_ItemObject.SetData( itemID, 0, null, OverItem  ,false,false,false);
		CSCommonFunctionScript.SetItemName(m_ItemName, _BaseInfo.m_name, m_InitColor );
		m_ItemObject.ShowAddIcon( itemID );
		m_ItemObject.ClearStar();
		
		string ShowText = Localization.Get( "Store_OwnDescription" ); 
		// The owned amount fills the ## slot in green.
		ShowText = ShowText.Replace( "##", "[00FF00]"+" "+(_BaseInfo.Amount).ToString()+" "+"[-]" );
		m_Owner.text = CSMessage.s_Color+ShowText;
		
		CSDatabase.InventoryInfo _InventoryInfo = CSDatabase.instance.GetInventoryInfoById(itemID);
		if(_InventoryInfo == null)
		{
			m_ItemWear.SetActive(false);
			// A fragment that is not itself inventory borrows its corresponding equipment's info,
			// so its stats still show.
			CSDatabase.FragmentInfo _FragmentInfo = CSDatabase.instance.GetFragmentInfoById(itemID);
			if(_FragmentInfo != null)
			{
				_InventoryInfo = CSDatabase.instance.GetInventoryInfoById( _FragmentInfo.m_correspondingEquipment );
			}
		}
			
		if(_InventoryInfo != null )
		{
			m_Properties.SetActive(true);
			// Stats replace the text description.
			m_Descripte.text = string.Empty;
			m_ItemWear.SetActive(true);
			Show( _InventoryInfo );
			
		}
		else
		{
			m_Properties.SetActive(false);
		}

		// Cancelling first keeps only the newest hide timer. OverItem passes float.MaxValue, so a
		// hovered tooltip stays up until it is hidden.
		CancelInvoke();
		Invoke("OnMessageHide",ShowTime);
	}
	
	void Show( CSDatabase.InventoryInfo InventoryInfo )
	{
		// 取得初始屬性
		CSPropertyValue _Init_Property = CSDatabase.instance.GetEquip_Init_PropertyValue(InventoryInfo);
		CSUIAttributeValueItem.SetOneEquipIconData( m_AttributeValueItem,_Init_Property, Color.white );
		
		// Relies on RecItemIbject, which OverItem sets before calling OnMessageDisplay.
		m_TryWearing.TestShow( this.RecItemIbject.m_Info, true );
	}
	
	public void OnMessageHide()
	{
		
		m_TryWearing.ResetShow();
		
		m_ItemWear.SetActive(false);
		CancelInvoke();
		gameObject.SetActive( false );
	}

	public void OverItem( CSItemObject ItemIbject)
	{
		
		if(ItemIbject != null && ItemIbject.m_Info!= null)
		{
			RecItemIbject = ItemIbject;
			OnMessageDisplay( ItemIbject.m_Info.m_description, ItemIbject.m_Info.m_id , float.MaxValue ) ;
		}
		else
		{
			// A null item, or one without info, clears the remembered item and hides the tooltip.
			RecItemIbject = null;
			OnMessageHide();
		}
	}

	public void GetFree()
	{

		s_LotteryChoice.Select( RecItemIbject );
	}

	public void OpenGetFree( bool _set )
	{
		m_GetThisButton.SetActive( _set );
	}
	
}
