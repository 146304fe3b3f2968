/*
 * Item cell for choosing how many of an owned item to exchange, each unit worth m_ExchangeValue.
 * The plus and minus handlers move m_ExchangeCount between 0 and the owned amount, and each change
 * is reported through the callback given to Show. Holding a button repeats the step every frame
 * after 0.2 seconds. The name shows while a button is held, the minus button only while the count
 * is above zero, and a mask covers items that are not owned.
 */
using System;
using UnityEngine;


public class CSItemCount : CSItemBase
{
    [SerializeField]
    private UILabel m_TxtValue;
    [SerializeField]
    private UISprite m_ImgName;
    [SerializeField]
    private GameObject m_BtnSubtract;
    [SerializeField]
    private GameObject m_Mask;

    private int m_ExchangeCount;
    private int m_ExchangeValue;
    private float m_PressTimer;

    private bool m_IsAddition;
    private bool m_IsSubtract;
    private bool m_IsShowName;

    /// <summary>
    /// Receives this cell after each count change made by the plus or minus clicks.
    /// </summary>
    private Action<CSItemCount> m_EventCallback;

    public int ExchangeCount { get { return m_ExchangeCount; } }
    public int ExchangeValue { get { return m_ExchangeValue; } }

    /// <summary>
    /// Count times value: 3 picked at 5 each gives 15.
    /// </summary>
    public int TotalExchangeValue { get { return m_ExchangeCount * m_ExchangeValue; } }

    #region Public function
    public void Show(CSDatabase.BaseInfo info, int exchangeValue, int exchangeCount, Action<CSItemCount> eventCallback)
    {
        m_Info = info;
        m_ExchangeValue = exchangeValue;
        m_ExchangeCount = exchangeCount;
        m_EventCallback = eventCallback;

        ShowBase();
    }

    public void Show(string infoId, int exchangeValue, int exchangeCount, Action<CSItemCount> eventCallback)
    {
        // Looks the id up instead of taking an info object; otherwise the same as the other
        // overload.
        ParseInfo(infoId);
        m_ExchangeValue = exchangeValue;
        m_ExchangeCount = exchangeCount;
        m_EventCallback = eventCallback;
         
        ShowBase();
    }

    private void ShowBase()
    {
        m_TxtValue.text = "+" + m_ExchangeValue;
        SetImgFragment();
        SetImgFrame();
        SetImgIcon();
        SetButtonSubtract();
        SetTxtName();
        SetTxtCount();
        // Clears any hold left from a previous use, so a reused cell does not keep repeating.
        m_IsAddition = false;
        m_IsSubtract = false;
        ShowName(false);    
    }

    void Update()
    {
        if (m_IsAddition)
        {
            m_PressTimer += Time.deltaTime;
            // The timer is not reset after firing, so once 0.2 seconds have passed the step
            // repeats on every frame until release or until the count hits zero.
            if (m_PressTimer > 0.2f)
            {
                EvantClick_Addition();
            }
        }

        if (m_IsSubtract)
        {
            m_PressTimer += Time.deltaTime;
            if (m_PressTimer > 0.2f)
            {
                EvantClick_Subtract();
            }

        }


    }

    public void EvantPress_Addition()
    {
        m_IsAddition = true;
        m_PressTimer = 0;
        ShowName(true);
    }

    public void EvantRelease_Addition()
    {
        m_IsAddition = false;
        m_PressTimer = 0;
        ShowName(false);
    }

    public void EvantClick_Addition()
    {
        // An unowned item never changes its count.
        if (m_Info.Amount <= 0)
        {
            return;
        }

        // Caps the count at the owned amount; at the cap no callback fires, but the button state
        // is still refreshed.
        if (m_ExchangeCount < m_Info.Amount)
        {
            m_ExchangeCount++;
            SetTxtCount();
            if (m_EventCallback != null)
            {
                m_EventCallback(this);
            }
        }
        SetButtonSubtract();
    }

    public void EvantPress_Subtract()
    {
        m_IsSubtract = true;
        m_PressTimer = 0f;
        ShowName(true);

    }

    public void EvantRelease_Subtract()
    {
        m_IsSubtract = false;
        m_PressTimer = 0;
        ShowName(false);
    }

    public void EvantClick_Subtract()
    {
        if (m_Info.Amount <= 0)
        {
            return;
        }


        if (m_ExchangeCount > 0)
        {
            m_ExchangeCount--;
            SetTxtCount();
            if (m_EventCallback != null)
            {
                m_EventCallback(this);
            }
        }
        SetButtonSubtract();
    }

    /// <summary>
    /// Cancels any hold so dragging off a button stops the repeat; the name display is left as it
    /// is.
    /// </summary>
    public void EvantDragOver()
    {
        m_IsSubtract = false;
        m_IsAddition = false;
        m_PressTimer = 0f;
    }

    private void SetButtonSubtract()
    {
        if (m_IsShowName)
        {
            // While the name is displayed, it stays visible only as long as something is picked.
            ShowName(m_ExchangeCount > 0);
        }


        // Reaching zero also stops any auto-repeat, so holding minus ends at zero.
        if (m_ExchangeCount <= 0)
        {
            m_IsSubtract = false;
            m_IsAddition = false;
            m_PressTimer = 0f;
        }


        m_BtnSubtract.gameObject.SetActive(m_ExchangeCount > 0);
    }

    /// <summary>
    /// Hides the base version for calls made from this class. It shows picked over owned, for
    /// example 3/10, or just the owned amount when nothing is picked. It masks the cell when
    /// nothing is owned or the info is missing.
    /// </summary>
    private new void SetTxtCount()
    {
        if (m_Info != null)
        {
            m_Mask.SetActive(m_Info.Amount == 0);

            if (m_ExchangeCount > 0)
            {
                TxtCount.text = m_ExchangeCount + "/" + m_Info.Amount;
            }
            else
            {
                TxtCount.text = m_Info.Amount.ToString();
            }
        }
        else
        {
            TxtCount.text = string.Empty;
            m_Mask.SetActive(true);
        }
    }

    /// <summary>
    /// Lowers the count by one without calling the callback or refreshing the minus button.
    /// </summary>
    public void SubtractExchangeCount()
    {
        if (m_ExchangeCount > 0)
        {
            m_ExchangeCount--;
            SetTxtCount();
        }
    }

    private void ShowName(bool enable)
    {
        m_IsShowName = enable;

        m_ImgName.gameObject.SetActive(enable);
        TxtName.gameObject.SetActive(enable);
    }
    #endregion
}
