/*
 * Shows one mail in detail. It hides the mailbox list and fills in the title, sender, date and
 * body. Attachments are laid out in a two-column grid below the body text. A mail with attachments
 * shows a Get button that claims them through CSInterfaceMailbox and then closes. Other mail is
 * marked read as soon as it opens and shows only a Close button. Closing rebuilds the mailbox list
 * and deactivates this panel, so it can be reused.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween.Core;

public class CSInterfaceMailboxInfo : MonoBehaviour 
{
    [SerializeField]
    UIPanel m_Panel;
    [SerializeField]
    CSInterfaceMailbox m_InterfaceMailbox;
    [SerializeField]
    GameObject m_BtnGet;
    [SerializeField]
    GameObject m_BtnClose;
    [SerializeField]
    UILabel m_Title;
    [SerializeField]
    UILabel m_Sender;
    [SerializeField]
    UILabel m_Day;
    [SerializeField]
    UILabel m_Description;
    [SerializeField]
    GameObject m_ItemPrefab;
    [SerializeField]
    UIScrollView m_ItemScrollView;

    private CSDataCenter.MailData m_MailData;
    private ArrayList m_ItemArray = new ArrayList();
    private float m_PosY;
    private void Clear()
    {
        if (m_ItemArray != null)
        {
            foreach (GameObject LocalObject in m_ItemArray)
            {
                Destroy(LocalObject);
            }
            m_ItemArray.Clear();
        }
    }
    public void Show(CSDataCenter.MailData MailData)
    {
		m_InterfaceMailbox.SetBoxActive (false);

        Clear();
        gameObject.SetActive(true);
        CSUIsManager.s_PanelEffect(m_Panel, true);

        m_MailData = MailData;
        if (m_MailData.m_ItemData.Count <= 0)
            m_InterfaceMailbox.SetMailRead(m_MailData);
        m_Title.text = m_MailData.m_Title;
        m_Sender.text = Localization.Get("Sender") + ":" + m_MailData.m_Sender;
        m_Day.text = Localization.Get("MailDay") + ":" + CSCommonFunctionScript.TimeLongToYearMonthDay(m_MailData.m_Day);
        m_Description.text = m_MailData.m_Description;
        // The grid starts 30 units below the printed bottom of the body text, so longer text
        // pushes the attachments down.
        m_PosY = m_Description.transform.localPosition.y - m_Description.printedSize.y - 30f;
        if (m_MailData.m_ItemData.Count > 0)
        {
            m_BtnGet.SetActive(true);
            m_BtnClose.SetActive(false);
        }
        else
        {
            m_BtnGet.SetActive(false);
            m_BtnClose.gameObject.SetActive(true);
        }
        ShowItem();
        m_ItemScrollView.ResetPosition();
        // Turning the scroll view object off and on reruns its disable and enable handling after
        // the new content has been added.
        m_ItemScrollView.gameObject.SetActive(false);
        m_ItemScrollView.gameObject.SetActive(true);
    }
    void ShowItem()
    {
        foreach (CSDatabase.RewardInfo data in m_MailData.m_ItemData)
        {
            // Two items per row: item index 3 gives column 1 and row 1, placed at (250, m_PosY -
            // 90).
            int x = m_ItemArray.Count % 2;
            int y = m_ItemArray.Count / 2;
            GameObject CloneItem = Instantiate(m_ItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            CloneItem.transform.parent = m_ItemScrollView.transform;
            CloneItem.transform.localScale = Vector3.one;
            CloneItem.transform.localPosition = new Vector3((250 * x), -70 * y + m_PosY - 20f, 0);
            m_ItemArray.Add(CloneItem);
            CSItemObject Script = CloneItem.gameObject.GetComponentInChildren<CSItemObject>();
            Script.m_ShowInit = true;
            Script.SetData(data.m_ID, data.m_Amount, null, CSMessageItem.s_instance.OverItem, true);
            Script.m_Amount.text = "x " + data.m_Amount.ToString();
        }
    }

    public void ClickClose()
    {
        CSMessageItem.s_instance.OverItem(null);
        // Rebuilding the mailbox list also makes it visible again, because Show reactivates the
        // box.
        m_InterfaceMailbox.Show();
        CSUIsManager.s_PanelEffect(m_Panel, false, CloseFinish);
    }
    public void CloseFinish()
    {
        gameObject.SetActive(false);
    }

    public void ClickGet()
    {
        m_InterfaceMailbox.GetMailItem(m_MailData, GetOK);
    }
    public void GetOK()
    {
        // Rebuilds the list without the claimed mail and resets its scroll position before this
        // panel closes.
        m_InterfaceMailbox.Show();
        m_InterfaceMailbox.ResetPosition();
        ClickClose();
    }
}
