/*
 * Renders one ranking row: the name, a category-specific value text, a rank background colour, a
 * crown or numeric rank, and sprite digits. A null record hides the row. OpenRoleInfo reports the
 * row's index back to the owning panel.
 */
using UnityEngine;

public class CSInterfaceAsnRankItem : MonoBehaviour
{
    public CSInterfaceAsnHeroRankPanel m_HeroRankPanel;

    public int m_Index;
    [SerializeField]
    private UILabel m_RoleName;
    [SerializeField]
    private UISprite m_BG;
    [SerializeField]
    private UISprite m_CrownIcon;
    [SerializeField]
    private UISprite m_RankIcon;
    [SerializeField]
    private UILabel m_RankValue;
    [SerializeField]
    private UISprite[] m_RankNumber;
    [SerializeField]
    private UILabel m_ItemValue;

    public CSAssassin_RankData m_Data;

    public void SetData( CSAssassin_RankData _Data = null )
    {

        // A null record hides the row and leaves m_Data unchanged.
        if ( _Data == null )
        {
            gameObject.SetActive( false );
            return;
        }

        m_Data = _Data;

        if ( m_RoleName != null )
        {
            m_RoleName.text = m_Data.m_RoleName;
        }
        else
        {
            m_RoleName.text = string.Empty;
        }

        if( m_ItemValue != null )
        {
            // The value template depends on the panel's currently selected label type, so
            // m_HeroRankPanel and its m_NowLabel must be set before rows are filled. "##" becomes
            // the rank value.
            m_ItemValue.text = Localization.Get("AsnRankItemDescript_"+ m_HeroRankPanel.m_NowLabel.m_Type);
            m_ItemValue.text = m_ItemValue.text.Replace( "##", m_Data.m_RankValue.ToString() );
        }
        else
        {
            m_ItemValue.text = string.Empty;
        }

        if ( m_CrownIcon != null )
        {
            // Ranks above 3 get the grey bar, "Null" icon sprites and the rank as plain text.
            // Ranks 1, 2 and 3 get yellow, blue and red bars with icons from SetCrownIcon. A rank
            // of 0 or below takes this second branch but keeps the grey bar.
            if ( m_Data.m_RoleRank > 3 )
            {
                if ( m_BG != null )
                {
                    m_BG.spriteName = "bigarrowbar_gery";
                }
                m_CrownIcon.spriteName = "Null";
                m_RankIcon.spriteName = "Null";
                m_RankValue.text = m_Data.m_RoleRank.ToString();
            }
            else
            {
                if ( m_BG != null )
                {
                    string _Sprite = "bigarrowbar_gery";
                    if ( m_Data.m_RoleRank == 1 )
                    {
                        _Sprite = "bigarrowbar_yellow";
                    }
                    if ( m_Data.m_RoleRank == 2 )
                    {
                        _Sprite = "bigarrowbar_blue";
                    }
                    if ( m_Data.m_RoleRank == 3 )
                    {
                        _Sprite = "bigarrowbar_red";
                    }
                    m_BG.spriteName = _Sprite; 
                }
                CSCommonFunctionScript.SetCrownIcon( m_CrownIcon, m_RankIcon, m_Data.m_RoleRank );
                m_RankValue.text = string.Empty;
            }
        }

        // Digit sprites use the "UI00_NumT2_" prefix, and an empty array skips them.
        if ( m_RankNumber.Length > 0 )
        {
            CSCommonFunctionScript.SetNumber( m_RankNumber, m_Data.m_RoleRank, "UI00_NumT2_" );
        }


        // The row is reactivated here in case an earlier null record hid it.
        if ( !gameObject.activeSelf )
        {
            gameObject.SetActive( true );
        }

    }

    /// <summary>
    /// Hide clears the rank icons and texts but leaves the row active and m_Data set.
    /// </summary>
    public void Hide()
    {
        m_RankIcon.gameObject.SetActive(false);
        m_CrownIcon.gameObject.SetActive(false);
        m_RankValue.text = string.Empty;
        m_RoleName.text = string.Empty;
	}

    private void IconPress()
    {
    }

    private void IconRelease()
    {
    }

    public void OpenRoleInfo()
    {
        m_HeroRankPanel.OpenRankRoleInfo(m_Index);
    }
}
