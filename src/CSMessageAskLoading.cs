/*
 * Pops up a yes/no dialog, either as a plain prompt or as a download question that first asks the
 * asset loader how much data is missing. The download path stores the OK, cancel, no-download and
 * init callbacks and initializes AssetLoader. It then either shows the size or takes the
 * no-download route; without asset bundles it goes straight to OK. Each handler closes the dialog
 * with the panel exit effect and fires its callback once, then clears it.
 */
using Holoville.HOTween.Core;
using UnityEngine;

public class CSMessageAskLoading : MonoBehaviour
{

    #region Singleton

    public static CSMessageAskLoading s_instance;

    #endregion

    #region Inspector public
    public UIPanel m_Panel;
    public UILabel m_Content;
    /// <summary>
    /// 按下是的執行的 function
    /// </summary>
    private System.Action m_ClickOK;
    /// <summary>
    /// 按下否是的執行的 function
    /// </summary>
    private System.Action m_ClickCancel;
    /// <summary>
    /// 不下載時的執行的 function
    /// </summary>
    private System.Action m_NoDownload;
    private bool m_Preload;
    private Color m_Inticolor;
    private System.Action m_InitCallback;
    private string m_ContentData;
    #endregion

    #region Unity base function
    void Awake()
    {
        s_instance = this;
        // The authored label colour is saved and the label is tinted white. Text is later prefixed
        // with a BBCode tag for the saved colour, so messages still show in the authored colour.
        m_Inticolor = m_Content.color;
        m_Content.color = Color.white;
    }

    void Start()
    {
        // Both the object and its panel start inactive; the display methods reactivate them.
        gameObject.SetActive(false);
        m_Panel.gameObject.SetActive(false);
    }
    #endregion

    // 預設的提示訊息顯示
    public void OnMessageDisplay(string str, System.Action clickOK, System.Action clickCancel, int depth = 140)
    {
        gameObject.SetActive(true);
        m_Panel.gameObject.SetActive(true);
        // Depth sets draw order against other panels; the default is 140.
        m_Panel.depth = depth;
        m_Content.text = CSColor.GetBBCode(m_Inticolor) + str;
        m_ClickOK = clickOK;
        m_ClickCancel = clickCancel;
        // 進場效果
        CSUIsManager.s_PanelEffect(m_Panel, true);
        // 關閉所有子項目 (按鈕)碰撞 (結束時再顯示)
        CSUIsManager.s_SetChildList(m_Panel.gameObject, true);
    }

    public void OnMessageAskDownload(
        string contentData, System.Action clickOK, System.Action clickCancel, 
        System.Action noDownload, System.Action initCallback = null)
    {
        gameObject.SetActive(true);
        m_ContentData = contentData;
        m_Preload = false;
        m_ClickOK = clickOK;
        m_ClickCancel = clickCancel;
        m_NoDownload = noDownload;
        m_InitCallback = initCallback;
        // With asset bundles off there is nothing to measure, so the OK callback runs at once and
        // the dialog is never shown.
        if (CSSceneManager.s_instance.m_UseAssetBoundle)
        {
            // Loader state is cleared and role audio is registered before Initialize, so the size
            // check covers the current download list.
            AssetLoader.instance.ClearReady();
            AssetLoader.instance.ClearNotDownloadFilterData();
            CSRoleAudio.s_instance.AddDownloadData();
            AssetLoader.instance.Initialize(() =>
            {
                float vSize = AssetLoader.instance.CheckDownloadFileSize();
                // A size of zero or less skips the prompt and runs the no-download callback
                // instead.
                if (vSize > 0)
                {
                    Show(vSize);
                }
                else
                {
                    NoDownload();
                }
                // The init callback runs after the show-or-skip choice and is cleared, so it fires
                // once.
                if (m_InitCallback != null)
                {
                    m_InitCallback();
                    m_InitCallback = null;
                }
            });
        }
        else
        {
            Click_OK();
        }
    }

    private void Show(float downloadSize)
    {
        m_Panel.gameObject.SetActive(true);
        // The size is formatted to two decimals (12.345 becomes "12.35"), wrapped in
        // CSMessage.s_Color and a closing "[-]", and put in place of "##" in the stored content.
        string vMessge = m_ContentData.Replace("##", CSMessage.s_Color + downloadSize.ToString("f2") + "[-]");
        m_Content.text = CSColor.GetBBCode(m_Inticolor) + vMessge;
        // 進場效果
        CSUIsManager.s_PanelEffect(m_Panel, true);
        // 關閉所有子項目 (按鈕)碰撞 (結束時再顯示)
        CSUIsManager.s_SetChildList(gameObject, true);
    }

    private void Close()
    {
        // Deactivation and re-enabling of the child colliders happen in the effect's completion
        // callback.
        CSUIsManager.s_PanelEffect(m_Panel, false, () =>
        {
            m_Panel.gameObject.SetActive(false);
            gameObject.SetActive(false);
            CSUIsManager.s_SetChildList(gameObject, false);
        });
    }

    //=== 按下"Yes" ===
    private void Click_OK()
    {
        // The callback is called directly after Close starts, not from the effect's completion,
        // and is cleared so it fires at most once per setup.
        Close();
        // 按下是的執行的 function
        if (m_ClickOK != null)
        {
            m_ClickOK();
            m_ClickOK = null;
        }
    }
    private void Click_Cancel()
    {
        Close();
        // 按下否的執行的 function
        if (m_ClickCancel != null)
        {
            m_ClickCancel();
            m_ClickCancel = null;
        }
    }
    private void NoDownload()
    {
        Close();
        // 不下載時的執行的 function
        if (m_NoDownload != null)
        {
            m_NoDownload();
            m_NoDownload = null;
        }
    }
}
