/*
 * Shows one ranking category tab with its localized title, using a green frame for the highlighted
 * tab and a blue frame otherwise.
 */
using UnityEngine;

public class CSInterfaceAsnRankLabelItem : MonoBehaviour
{

    public int m_Index;

    public int m_Type;

    public UISprite m_Bg;
    public UILabel m_Title;

	void Start ()
    {
	}

    public void SetData( int _type )
    {
        m_Type = _type;
        m_Title.text = Localization.Get("AsnRankLabel_" + _type);

        // The initial highlight depends on m_Index, so the index must be assigned before this
        // call.
        if ( m_Index == 0 )
        {
            m_Bg.spriteName = "greenglow_frame";
        }
        else
        {
            m_Bg.spriteName = "blueglow_frame";
        }

        gameObject.SetActive( true );
    }

    public void SwitchBg( bool _set )
    {
        if ( _set )
        {
            m_Bg.spriteName = "greenglow_frame";
        }
        else
        {
            m_Bg.spriteName = "blueglow_frame";
        }

        // SwitchBg also copies the sprite to the button's normal sprite, so the chosen frame stays
        // after the button's normal state is reapplied. SetData sets only m_Bg.
        GetComponent< UIButton >().normalSprite = m_Bg.spriteName;
    }
}
