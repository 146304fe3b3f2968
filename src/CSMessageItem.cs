/*
 * Item tooltip. OnMessageDisplay shows the description, places the panel near the mouse or at a
 * fixed offset, and fills the icon, name and owned count. For equipment, or a fragment's matching
 * equipment, it also shows the properties. A timer then hides the tooltip. The icon's hover
 * callback is OverItem, which redisplays the tooltip for the hovered item with no practical
 * timeout, or hides it when called without an item.
 */
using UnityEngine;

public class CSMessageItem : MonoBehaviour
{
    public static CSMessageItem s_instance = null;
    public UISprite m_BG;

    public UIPanel m_Panel;
    public UILabel m_ItemName;
    public UILabel m_Owner;
    public UILabel m_Descripte;

    CSItemObject m_ItemObject;
    public GameObject m_ItemPrefab;
    public GameObject m_ItemAttach;

    public GameObject m_Properties;
    public CSUIAttributeValueItem[] m_AttributeValueItem;

    Color m_InitColor;


    void Awake()
    {
        s_instance = this;
        m_InitColor = m_ItemName.color;
    }
 
	// Use this for initialization
	void Start () 
    {
	    this.OnMessageHide();
	}
     
    //--------------------------------------------	
    public void OnMessageDisplay( string str, string itemID, float ShowTime = 1.0f ,bool IsMousePos = true)
    {
        m_Panel.gameObject.SetActive( true );

        m_Descripte.text = str; 

        if ( IsMousePos )
        {
            Vector3 Pos = Input.mousePosition;
            // Offsets are divided by pixelSizeAdjustment. With it at 1, a mouse above y 300 moves
            // down 200 and otherwise up 200, so y 500 and y 100 both become 300.
            if ( Pos.y > ( 300 / CSSceneManager.s_instance.m_UIRoot.pixelSizeAdjustment )  )
            {
                Pos -= new Vector3( 0 , 200 / CSSceneManager.s_instance.m_UIRoot.pixelSizeAdjustment ,0 );
            }
            else
            {
                Pos += new Vector3( 0, 200 / CSSceneManager.s_instance.m_UIRoot.pixelSizeAdjustment, 0);
            }

            // Beyond x 800 the point moves left 100, and below x 300 it moves right 100. With
            // adjustment 1, the mouse point (900, 500) ends at (800, 300).
            if (Pos.x > (800 / CSSceneManager.s_instance.m_UIRoot.pixelSizeAdjustment))
            {
                Pos -= new Vector3(100 / CSSceneManager.s_instance.m_UIRoot.pixelSizeAdjustment, 0, 0);
            }
            else if(Pos.x < (300 / CSSceneManager.s_instance.m_UIRoot.pixelSizeAdjustment))
            {
                Pos += new Vector3(100 / CSSceneManager.s_instance.m_UIRoot.pixelSizeAdjustment, 0, 0);
            }
                
                

            Pos = UICamera.mainCamera.ScreenToWorldPoint( Pos );

            m_Panel.transform.position = Pos;
        }
        else
        {
            m_Panel.transform.localPosition = new Vector3(100 / CSSceneManager.s_instance.m_UIRoot.pixelSizeAdjustment, 0, 0);
        }

        m_ItemObject = CSItemObject.CloneAndSetObject( m_ItemObject, m_ItemPrefab, m_ItemAttach , false );
        // OverItem becomes the icon's callback. The returned info supplies the name and the owned
        // Amount.
        CSDatabase.BaseInfo Info = m_ItemObject.SetData( itemID, 0, null, OverItem, false, false, false );

        CSCommonFunctionScript.SetItemName( m_ItemName, Info.m_name, m_InitColor );
        m_ItemObject.ShowAddIcon( itemID );

        string OnMessage = Localization.Get( "Store_OwnDescription" );
        // Owned count in its own color tag, with the whole line prefixed by the shared message
        // color.
        OnMessage = OnMessage.Replace("##", "[00FF00] " + Info.Amount.ToString() + " [-]" );
        m_Owner.text = CSMessage.s_Color + OnMessage;

        // -----------------------
        // Properties
        CSDatabase.InventoryInfo CurrentInventoryData = CSDatabase.instance.GetInventoryInfoById( itemID );
        // An id that is not inventory falls back to the equipment named by the fragment entry, if
        // there is one.
        if ( null == CurrentInventoryData )
        {
            // 有可能是碎片
            CSDatabase.FragmentInfo CurrentFragment = CSDatabase.instance.GetFragmentInfoById( itemID );
            if ( null != CurrentFragment )
            {
                CurrentInventoryData = CSDatabase.instance.GetInventoryInfoById( CurrentFragment.m_correspondingEquipment );
            }            
        }

        // With equipment data, the plain description is cleared and the attribute rows replace it.
        if ( null != CurrentInventoryData )
        {
            m_Properties.SetActive(true);
			m_Descripte.text = string.Empty; 
            Show( CurrentInventoryData );
        }
        else
        {
            m_Properties.SetActive( false );
        }

        // Restarts the hide timer so an earlier tooltip's timer cannot hide this one early.
        this.CancelInvoke();
        this.Invoke("OnMessageHide", ShowTime);
    }

    void Show( CSDatabase.InventoryInfo InventoryInfo )
    {
        // Uses the equipment's initial property values from the database.
        CSPropertyValue PropertyValue = CSDatabase.instance.GetEquip_Init_PropertyValue( InventoryInfo );
        
        CSUIAttributeValueItem.SetOneEquipIconData( m_AttributeValueItem, PropertyValue, Color.white );
    }
    
    public void OnMessageHide()
    {
        m_Panel.gameObject.SetActive( false );
        this.CancelInvoke();
    }

    public void OverItem( CSItemObject ItemIbject = null )
    {
		// float.MaxValue keeps the tooltip up while hovered. A null object, or one without info,
		// hides it.
		if ( null != ItemIbject && ItemIbject.m_Info != null )
		{
			OnMessageDisplay( ItemIbject.m_Info.m_description, ItemIbject.m_Info.m_id, float.MaxValue, true );
		}
        else
        {
            this.OnMessageHide();
        }
    }
}
