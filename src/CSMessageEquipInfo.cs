/*
 * Shows an equipment tooltip. OnMessageDisplay sets up the item icon, takes the name from the
 * inventory table, lights one star per level, places the panel and fills the attribute rows.
 * OnMessageHide hides the panel, and Start calls it so the panel begins hidden.
 */
using UnityEngine;

public class CSMessageEquipInfo : MonoBehaviour
{
    public static CSMessageEquipInfo s_instance = null;

    public GameObject m_ItemPrefab;
    public GameObject m_ItemAttach;

    public UIPanel m_Panel;
    public UILabel m_PlayerName;
    CSItemObject m_ItemObject;
    public CSUIAttributeValueItem[] m_AttributeValueItem;

    public UISprite[] m_Star;


    void Awake() 
    {
        s_instance = this;
    }
 
	// Use this for initialization
	void Start () 
    {
	    this.OnMessageHide();
	}
     
    //--------------------------------------------	
    public void OnMessageDisplay( CSPVP_PlayerEquip PlayerData, Vector3 Pos, bool IsMousePos = false )
    {
        m_Panel.gameObject.SetActive( true );

        // The returned object is kept in m_ItemObject and passed back in on the next display.
        m_ItemObject = CSItemObject.CloneAndSetObject( m_ItemObject, m_ItemPrefab, m_ItemAttach, false );
        m_ItemObject.SetEquitData( PlayerData.m_ID, PlayerData.m_Lv, PlayerData.m_Quality, false );

        CSDatabase.InventoryInfo InventoryData = CSDatabase.instance.GetInventoryInfoById( PlayerData.m_ID );
        if ( null != InventoryData )
        {
            m_PlayerName.text = InventoryData.m_name;
        }
        else
        {
            m_PlayerName.text = string.Empty;
        }

        foreach ( UISprite StarData in m_Star )
        {
            StarData.gameObject.SetActive( false );
        }

        // All stars are reset above, then the first m_Lv are shown: level 3 lights indices 0 to 2.
        for ( int i = 0; i < PlayerData.m_Lv; ++i )
        {
            m_Star[i].gameObject.SetActive( true );
        }

        if ( IsMousePos )
        {
            // With IsMousePos, Pos is an offset divided by the UI root's pixelSizeAdjustment,
            // added to the mouse position and converted to world space by the UI camera.
            // Otherwise, it is used as a local position.
            Pos /= CSSceneManager.s_instance.m_UIRoot.pixelSizeAdjustment;
            Pos += Input.mousePosition;
            Pos = UICamera.mainCamera.ScreenToWorldPoint( Pos );

            m_Panel.transform.position = Pos;
        }
        else
        {
            m_Panel.transform.localPosition = Pos;
        }

        // Without property values, the attribute rows are left as they were.
        if ( null != PlayerData.m_PropertyValue )
        {
            CSUIAttributeValueItem.SetOneEquipIconData( m_AttributeValueItem, PlayerData.m_PropertyValue , Color.white );
        }
    }

    public void OnMessageHide()
    {
        m_Panel.gameObject.SetActive( false );
    }
}
