/*
 * Shows a reusable confirm dialog with a message, optional custom button captions and OK/cancel
 * callbacks. OnMessageDisplay closes any open login news panel, then fills and shows the panel
 * with its entry effect. ClickOK and ClickCancel hide it at once and then run the stored callback.
 */
using UnityEngine;
using System;

public class CSMessageChoose : MonoBehaviour
{

    #region Singleton

    public static CSMessageChoose s_instance;

    #endregion

    public bool DeleteName = false;

    #region Inspector public
    public UIPanel m_Panel;
    public UILabel m_Message;
    public UILabel m_Cancel;
    public UILabel m_Enter;
    #endregion

    #region private

    /// <summary>
    /// 按下是的執行的 function
    /// </summary>
    private System.Action m_ClickOK;
    /// <summary>
    /// 按下否是的執行的 function
    /// </summary>
    private System.Action m_ClickCancel;
    /// <summary>
    /// 訊息的初始顏色
    /// </summary>
    private Color m_InitColor;
    #endregion

    #region Unity base function
    void Awake()
    {
        s_instance = this;
        m_InitColor = m_Message.color;
    }

    void Start()
    {
        gameObject.SetActive(false);
    }
    #endregion

    // 預設的提示訊息顯示
    public void OnMessageDisplay(string str, System.Action clickOK, System.Action clickCancel = null, bool ChangeColor = true, int depth = 140, string btnEnter = "", string btnCancel = "")
    {
        if (CSLoginPanel_News.s_instance != null)
        {
            CSLoginPanel_News.s_instance.Close();
        }

        m_Panel.gameObject.SetActive(true);
        m_Panel.depth = depth;

        // ChangeColor true forces white text; false restores the colour the label had at Awake.
        if (ChangeColor)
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

        // Captions are replaced only when text is given, so a custom caption stays on the button
        // for later calls that pass none.
        if (!String.IsNullOrEmpty(btnCancel))
        {
            m_Cancel.text = btnCancel;
        }

        if (!String.IsNullOrEmpty(btnEnter))
        {
            m_Enter.text = btnEnter;
        }


        // 進場效果
        CSUIsManager.s_PanelEffect(m_Panel, true);
        // 關閉所有子項目 (按鈕)碰撞 (結束時再顯示)
        CSUIsManager.s_SetChildList(m_Panel.gameObject, true);
    }

    /// <summary>
    /// Close hides the panel immediately, with no exit effect.
    /// </summary>
    private void Close()
    {
        CloseFinish();
    }

    public void CloseFinish()
    {
        this.m_Panel.gameObject.SetActive(false);
        // 關閉所有子項目 (按鈕)碰撞 (結束時再顯示)
        CSUIsManager.s_SetChildList(m_Panel.gameObject, false);
    }

    
    public void ClickOK()
    {
        Close();

        // With DeleteName set, the saved "name_" PlayerPrefs key is removed before the OK callback
        // runs.
        if (DeleteName)
        {
            PlayerPrefs.DeleteKey("name_");
        }

        // 按下是的執行的 function
        if (m_ClickOK != null)
        {
            // Callbacks are not cleared here, so they stay stored until the next OnMessageDisplay
            // replaces them.
            m_ClickOK();
        }
    }
    
    public void ClickCancel()
    {
        Close();
        // 按下否的執行的 function
        if (m_ClickCancel != null)
        {
            m_ClickCancel();
        }
    }
}
