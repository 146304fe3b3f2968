/*
 * Base class for item cells. It holds the item's BaseInfo and a set of optional widgets, and
 * offers protected setters that each refresh one widget from m_Info. Subclasses load m_Info
 * through ParseInfo or assign it directly, then call the setters they need. Every setter skips a
 * widget that was left unassigned, and each falls back to a neutral display when m_Info is null.
 */
using UnityEngine;


public class CSItemBase : MonoBehaviour
{
    [SerializeField]
    private UISprite m_ImgFrame;
    [SerializeField]
    private UISprite m_ImgIcon;
    [SerializeField]
    private UISprite m_ImgFragment;
    [SerializeField]
    private UILabel m_TxtCount;
    [SerializeField]
    private UILabel m_TxtName;

    /// <summary>
    /// Starts as an empty BaseInfo; ParseInfo replaces it with the database lookup result, which
    /// the setters accept even when it is null.
    /// </summary>
    public CSDatabase.BaseInfo m_Info = new CSDatabase.BaseInfo();

    protected UISprite ImgFrame { get { return m_ImgFrame; } }
    protected UISprite ImgIcon { get { return m_ImgIcon; } }
    protected UISprite ImgFragment { get { return m_ImgFragment; } }
    protected UILabel TxtCount { get { return m_TxtCount; } }
    protected UILabel TxtName { get { return m_TxtName; } }

    #region Private function
    protected void ParseInfo(string infoId)
    {
        m_Info = CSDatabase.instance.GetBaseInfoById(infoId);
    }

    protected void SetTxtCount()
    {
        if (m_TxtCount != null)
        {
            if (m_Info != null)
            {
                m_TxtCount.text = m_Info.Amount.ToString();
            }
            else
            {
                // With no info, the count reads "0" instead of being blanked.
                m_TxtCount.text = "0";
            }
        }
    }

    protected void SetTxtName()
    {
        if (m_TxtName != null)
        {
            if (m_Info != null)
            {
                m_TxtName.text = m_Info.m_name;
            }
            else
            {
                m_TxtName.text = string.Empty;
            }
        }
    }

    protected void SetImgFrame()
    {
        if (m_ImgFrame != null)
        {
            if (m_Info != null)
            {
                m_ImgFrame.spriteName = CSDatabase.instance.GetFrameName(m_Info.Quality, null);
            }
            else
            {
                // Without info, the frame for quality 0 is used.
                m_ImgFrame.spriteName = CSDatabase.instance.GetFrameName(0, null);
            }
        }
    }

    protected void SetImgIcon()
    {
        if (m_ImgIcon != null)
        {
            if (m_Info != null)
            {
                // Sets the icon through the shared helper from the item's icon name, instead of
                // assigning spriteName directly.
                CSCommonFunctionScript.SetSpriteIconAuto(m_ImgIcon, m_Info.m_icon);
            }
            else
            {
                m_ImgIcon.spriteName = string.Empty;
            }
        }
    }

    protected void SetImgFragment()
    {
        if (m_ImgFragment != null)
        {
            if (m_Info != null)
            {
                // The fragment badge shows only for ids the database classifies as fragments.
                if (CSDatabase.instance.GetDataTypeById(m_Info.m_id) == CSDatabase.DataType.Fragment)
                {
                    m_ImgFragment.gameObject.SetActive(true);
                }
                else
                {
                    m_ImgFragment.gameObject.SetActive(false);
                }
            }
            else
            {
                m_ImgFragment.gameObject.SetActive(false);
            }
        }
    }

    #endregion
}
