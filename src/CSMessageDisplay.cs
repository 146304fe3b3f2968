/*
 * Timed toast message. Each OnMessageDisplay replaces the text and restarts the hide timer.
 */
using UnityEngine;


public class CSMessageDisplay : MonoBehaviour
{
    public static CSMessageDisplay s_instance = null;

    public UIPanel m_Panel;
    public UILabel m_Message;

    public UISprite m_BG;

	// Use this for initialization
	void Awake () 
    {
        s_instance = this;   
	}

    void Start()
    {
        this.gameObject.SetActive( false );
    }

    public void OnMessageDisplay( string str, float time = 3.0f )
    {
        if ( null != CSLoginPanel_News.s_instance )
        {
            CSLoginPanel_News.s_instance.Close();
        }

        // Drops any pending hide from an earlier message so the new one gets its full time.
        this.CancelInvoke();

        m_Panel.gameObject.SetActive(true );
        m_Message.text = str; 
        // A time of -1 delays the hide by float.MaxValue, keeping the message up until
        // OnMessageHide is called.
        if ( time == -1.0f )
        {
            this.Invoke( "OnMessageHide", float.MaxValue );
        }
        else
        {
            this.Invoke("OnMessageHide", time);
        }
    }

    public void OnMessageHide()
    {
        m_Panel.gameObject.SetActive(false);
        this.CancelInvoke();
    }

    public void ShowBG()
    {
        m_BG.gameObject.SetActive( true );
    }
}
