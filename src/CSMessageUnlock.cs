/*
 * Shows a popup saying that a feature has been unlocked, with an optional icon, and queues further
 * notices while one is on screen. CheckUnlcokShowMessage looks up the unlock record by type, stops
 * if the record has no notice, sets the button text and passes the record to ShowMessage. The
 * static IsUse flag marks a popup as showing, and records that arrive meanwhile go into
 * m_ShowMessage. CloseMessage shows queued records one at a time in arrival order and runs the
 * stored callback once a close finds the queue empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSMessageUnlock : MonoBehaviour 
{
    public static CSMessageUnlock s_instance;
    /// <summary>
    /// Because it is static, every instance shares it; it is true from ShowMessage until
    /// CloseMessage.
    /// </summary>
    private static bool IsUse = false;
    [SerializeField]
    private UIPanel m_Panel;
    [SerializeField]
    private UILabel m_Description;
    /// <summary>
    /// Indexed by a record's m_AtlasIndex, and only one icon is turned on at a time.
    /// </summary>
    [SerializeField]
    private UISprite[] m_Icon;
    [SerializeField]
    private UILabel m_ButtonEnterMsg;
    /// <summary>
    /// Remembers which icon ShowMessage turned on, so CloseMessage can turn the same one off.
    /// </summary>
    private int m_Index = 0;
    private List<CSDatabase.CSTutorialAndLock> m_ShowMessage = new List<CSDatabase.CSTutorialAndLock>();
    private System.Action m_Callback;

    //========================================函數============================================
    void Awake()
    {
        s_instance = this;
    }

    void Start()
    {
        this.gameObject.SetActive(false);
        // All icons start hidden; ShowMessage enables only the one chosen by the record.
        for (int i = 0; i < m_Icon.Length; i++)
        {
            m_Icon[i].gameObject.SetActive(false);
        }
    }

    public void CheckUnlcokShowMessage(string type, System.Action Callback)
    {
    }

    public void CheckUnlcokShowMessage(string type, bool NowGo, System.Action Callback)
    {
        CSDatabase.CSTutorialAndLock unlock = CSDatabase.instance.m_TutorialAndLocData[type];
        // Stored before the checks, so every call replaces the callback, even a call that ends up
        // showing nothing.
        m_Callback = Callback;

        if (unlock == null)
        {
            Debug.Log("查無解鎖資料");
            return;
        }

        // A record without the notice flag returns quietly and leaves the popup as it was.
        if (!unlock.m_HasNotice)
            return;

        this.gameObject.SetActive(true);
        CSUIsManager.s_SetChildList(this.gameObject,true);

        if (NowGo)
            m_ButtonEnterMsg.text = Localization.Get("NowGo");
        else
            m_ButtonEnterMsg.text = Localization.Get("OK");

        ShowMessage(unlock);
    }

    private void ShowMessage(CSDatabase.CSTutorialAndLock Info)
    {
        // While a notice is on screen, this record is queued and CloseMessage shows it later.
        if (IsUse)
        {
            m_ShowMessage.Add(Info);
            return ;
        }

        CSUIsManager.s_PanelEffect(m_Panel);
        IsUse = true;
        this.gameObject.SetActive(true);
        // The feature name and the unlock word get separate NGUI colour tags, and each tag is
        // closed by [-].
        m_Description.text = "[FFC800]" + Localization.Get(Info.m_LanguageKey) + "[-][FFFFFF]" + Localization.Get("Unlock") + "!![-]";
        // An empty sprite name shows no icon, while the name NULL turns on the icon object with
        // whatever sprite it already holds.
        if (Info.m_SpriteName != string.Empty)
        {
            m_Index = Info.m_AtlasIndex;
            m_Icon[m_Index].gameObject.SetActive(true);
            if (Info.m_SpriteName != "NULL")
            {
                m_Icon[m_Index].spriteName = Info.m_SpriteName;
                m_Icon[m_Index].MakePixelPerfect();
            }
        }
    }

    public void CloseMessage()
    {
        CSTutorialManager.Instance.Click(float.MaxValue);
        CSTutorialManager.Instance.DoTutorial(null);

        this.gameObject.SetActive(false);
        CSUIsManager.s_SetChildList(this.gameObject,false);

        m_Icon[m_Index].gameObject.SetActive(false);
        // Cleared before the queue is checked, so the ShowMessage call below displays the next
        // record instead of queueing it again.
        IsUse = false;

        if (m_ShowMessage.Count > 0)
        {
            // Only the oldest queued record is shown per close, and the callback waits until a
            // close finds the queue empty.
            ShowMessage(m_ShowMessage[0]);
            m_ShowMessage.RemoveAt(0);
        }
        else if (m_Callback != null)
        {
            m_Callback();
        }
    }


}
