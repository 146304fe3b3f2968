/*
 * Confirmation dialog with OK and Cancel. OnMessageDisplay closes the login news panel if one
 * exists, sets the text, color and depth and stores both callbacks. Each button closes the panel
 * before running its callback.
 */
using UnityEngine;

public class CSMessageChooseLoad : MonoBehaviour 
{
    public static CSMessageChooseLoad s_instance = null;

    public UIPanel m_Panel;
    public UILabel m_Message;

    System.Action   m_ClickOK;
    System.Action   m_ClickCancel;

    /// <summary>
    /// Label color captured in Awake and restored whenever ChangeColor is false.
    /// </summary>
    Color m_InitColor;


    void Awake() 
    {
        s_instance = this;

        m_InitColor = m_Message.color;
    }
 	// Use this for initialization
	void Start () 
    {
	    this.gameObject.SetActive(false);
	}

    
    //----------------------------------------------------
    public void OnMessageDisplay( string str, System.Action clickOK, System.Action clickCancel, bool ChangeColor, int depth = 140 )
    {
        if ( null != CSLoginPanel_News.s_instance )
        {
            CSLoginPanel_News.s_instance.Close();
        }

        m_Panel.gameObject.SetActive(true );
        // Depth is 140 when the caller passes none.
        m_Panel.depth = depth;

        if ( ChangeColor )
        {
            m_Message.color = Color.white;
        }
        else
        {
            m_Message.color = m_InitColor;
        }
        
        m_Message.text = str;
        m_ClickOK = clickOK;
        m_ClickCancel = clickCancel;

        CSUIsManager.s_PanelEffect( m_Panel, true, null, true );
        CSUIsManager.s_SetChildList( m_Panel.gameObject, true );
        
    }

    void Close()
    {
        this.CloseFinish();
    }

    public void CloseFinish()
    {
        m_Panel.gameObject.SetActive( false );
        CSUIsManager.s_SetChildList( m_Panel.gameObject, false );
    }

    public void ClickOK()
    {
        
        // Closing first means a callback that reopens this dialog is not undone by the close.
        Close();

        if ( null != m_ClickOK )
        {
            m_ClickOK();
        }

    }

    public void ClickCancel()
    {
        Close();
        
        if ( null != m_ClickCancel )
        {
            m_ClickCancel();   
        }
    }
}
