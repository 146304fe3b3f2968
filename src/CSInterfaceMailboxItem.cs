/*
 * One mailbox row: it shows the title, the date and an unread marker. It puts the whole days left
 * before deletion into the localized text's "##", using integer division, so 200,000 seconds
 * remaining shows 2. Clicking the row opens the shared detail panel for this mail.
 */
using UnityEngine;

public class CSInterfaceMailboxItem : MonoBehaviour 
{
    [SerializeField]
    UISprite m_NoteIcon;
    [SerializeField]
    UILabel m_Title;
    [SerializeField]
    UILabel m_Day;
    [SerializeField]
    UILabel m_DayDelete;

    private CSInterfaceMailboxInfo m_InterfaceMailboxInfo;
    public CSDataCenter.MailData m_MailData;

    public void SetData(CSInterfaceMailboxInfo InterfaceMailboxInfo, CSDataCenter.MailData MailData) 
    {
        m_InterfaceMailboxInfo = InterfaceMailboxInfo;
        m_MailData = MailData;
        m_Title.text = m_MailData.m_Title;
        m_Day.text = Localization.Get("MailDay") + ":" + CSCommonFunctionScript.TimeLongToYearMonthDay(m_MailData.m_Day);
        long countSecond = m_MailData.m_DayDelete - CSDataCenter.s_instance.GetNowTime();
        string newKey = Localization.Get("MailDelTime");
        newKey = newKey.Replace("##", (countSecond / 86400L).ToString());
        m_DayDelete.text = newKey;

        UpdateReadIcon();
    }
    public void UpdateReadIcon()
    {
        if (m_MailData.m_State == CSDataCenter.MailState.Unread)
        {
            m_NoteIcon.gameObject.SetActive(true);
        }
        else
        {
            m_NoteIcon.gameObject.SetActive(false);
        }
    }
    public void ClickOpen()
    {
        m_InterfaceMailboxInfo.Show(m_MailData);
    }
}
