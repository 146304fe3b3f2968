/*
 * Single-button message box. OnMessageDisplay shows text, optionally white and at a given depth,
 * and stores a callback; ClickOK closes the panel before running the callback.
 */
using UnityEngine;
public class CSMessageClick : MonoBehaviour
{
    public static CSMessageClick s_instance = null;

    public UIPanel m_Panel;
    public UILabel m_Message;

    /// <summary>
    /// Depth from the scene, restored whenever no explicit depth is passed.
    /// </summary>
    int m_InitDepth;
    System.Action m_ClickOK;
    Color m_InitColor;
    void Awake()
    {
        s_instance = this;

        m_InitDepth = m_Panel.depth;
        m_InitColor = m_Message.color;
    }

    // Use this for initialization
    void Start()
    {
        this.gameObject.SetActive(false);
    }
    //-------------------------------------------------
    public void OnMessageDisplay(string str,System.Action clickOK = null, bool ChangeColor = true, int Depth = int.MaxValue )
    {
        if ( null != CSLoginPanel_News.s_instance )
        {
            CSLoginPanel_News.s_instance.Close();
        }

        m_Panel.gameObject.SetActive(true );
        // Makes the panel fully opaque each time it is shown.
        m_Panel.alpha = 1.0f;

        if ( ChangeColor )
        {
            m_Message.color = new Color( 1, 1, 1, 1);
        }
        else
        {
            m_Message.color = m_InitColor;
        }
        
        m_Message.text = str;
        m_ClickOK = clickOK;

        // int.MaxValue is the default for "no depth given", so the panel returns to m_InitDepth.
        // Any other value overrides it.
        if ( Depth != int.MaxValue )
        {
            m_Panel.depth = Depth;
        }
        else
        {
            m_Panel.depth = m_InitDepth;
        }

        CSUIsManager.s_SetChildList( m_Panel.gameObject, true );
    }

    public void ClickOK()
    {
        Close();

        if ( null != m_ClickOK )
        {
            m_ClickOK();
        }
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
}
