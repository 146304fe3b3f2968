/*
 * Lists the player's mail as a scrollable column, with unread mail first and then read mail, each
 * group sorted newest day first. Rows open CSInterfaceMailboxInfo, which calls back here to claim
 * attachments or mark mail read. Both requests go out through C2S Send calls. The results arrive
 * through static S2C events, subscribed only while the panel is enabled. When there is no
 * connection, each request is sent with a locally built success table instead of null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

public class CSInterfaceMailbox : MonoBehaviour 
{
    [SerializeField]
    UIPanel m_Panel;
    [SerializeField]
    CSInterfaceMailboxInfo m_InterfaceMailboxInfo;
    [SerializeField]
    GameObject m_MailBox;
    [SerializeField]
    GameObject m_ItemPrefab;
    [SerializeField]
    UIScrollView m_ItemScrollView;
    [SerializeField]
    UILabel m_NoMailText;
    /// <summary>
    /// Row objects and their scripts are kept at the same indexes, and Clear empties both together.
    /// </summary>
    private ArrayList m_ItemArray = new ArrayList();
	private ArrayList m_ScriptItemArray = new ArrayList();
    /// <summary>
    /// Holds the mail and callback of the pending claim for GetMailItemResult. A second claim made
    /// before the response arrives replaces them.
    /// </summary>
    private CSDataCenter.MailData m_GetMailData;
    private Action m_GetMailItemCB;
	private CSDataCenter.MailData m_ReadMailData;

    void OnEnable()
    {
        // Subscribing in OnEnable and removing in OnDisable keeps the static events from calling a
        // disabled or destroyed panel.
        ReceiveMailAnnexS2C.onRespond += GetMailItemResult;
        ReadMailS2C.onRespond += ReadMailResult;
    }
    void OnDisable()
    {
        ReceiveMailAnnexS2C.onRespond -= GetMailItemResult;
        ReadMailS2C.onRespond -= ReadMailResult;
    }
    void Start()
    {
        m_InterfaceMailboxInfo.gameObject.SetActive(false);
        Show();
    }

    void Clear()
    {
        if (m_ItemArray != null)
        {
            foreach (GameObject LocalObject in m_ItemArray)
            {
                Destroy(LocalObject);
            }
            m_ItemArray.Clear();
        }
		m_ScriptItemArray.Clear ();
    }

    public void Show()
    {
		SetBoxActive (true);

        // Clearing first stops a rebuild from stacking duplicate rows.
        Clear();
        Dictionary<long, CSDataCenter.MailData> MailList = CSDataCenter.s_instance.GetAllMail();
        
        ArrayList HaveList = new ArrayList();
        foreach (KeyValuePair<long, CSDataCenter.MailData> data in MailList)
            HaveList.Add(data.Value);

        // Because unread and read mail are added in two passes over one sorted list, each group
        // keeps the newest-first order.
        HaveList.Sort(new DayDoingComparer());

        foreach (CSDataCenter.MailData i in HaveList)
            if (i.m_State == CSDataCenter.MailState.Unread)
                NewItem(i);

        foreach (CSDataCenter.MailData i in HaveList)
            if (i.m_State == CSDataCenter.MailState.Read)
                NewItem(i);

        // Uses the total mail count, so the empty message hides whenever any mail exists, in any
        // state.
        if(MailList.Count > 0)
            m_NoMailText.gameObject.SetActive(false);
        else
            m_NoMailText.gameObject.SetActive(true);
    }
    public void ResetPosition()
    {
        m_ItemScrollView.ResetPosition();
    }

    void NewItem(CSDataCenter.MailData Data)
    {
        GameObject CloneItem = Instantiate(m_ItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        CloneItem.transform.parent = m_ItemScrollView.transform;
        CloneItem.transform.localScale = Vector3.one;
        // The row count is read before Add, so rows go at y = 0, -125, -250 and so on, 125 units
        // apart.
        CloneItem.transform.localPosition = new Vector3(0, -125 * m_ItemArray.Count ,0);
        m_ItemArray.Add(CloneItem);
        CSInterfaceMailboxItem Script = CloneItem.gameObject.GetComponentInChildren<CSInterfaceMailboxItem>();
        Script.SetData(m_InterfaceMailboxInfo, Data);
		m_ScriptItemArray.Add (Script);
    }

    public void ClickClose()
    {
        CSUIsManager.s_PanelEffect(m_Panel, false, CloseFinish);
    }
    public void CloseFinish()
    {
        // Destroy takes effect at the end of the frame, so the next two lines can still use
        // this.gameObject.
        Destroy(this.gameObject);
        CSUIsManager.s_SetChildList(this.gameObject, false);
        Resources.UnloadUnusedAssets();
    }

	public void  SetBoxActive(bool IsActive)
	{
		m_MailBox.SetActive (IsActive);
	}

    public void GetMailItem(CSDataCenter.MailData GetMailData, Action GetMailItemCB)
    {
        CSMessageWaitServer.s_instance.SetVisible(true);
        m_GetMailData = GetMailData;
        m_GetMailItemCB = GetMailItemCB;
        Hashtable hashTable = null;
        // Offline, the server response is built locally: an OK result plus the reward list as [id,
        // amount] pairs, such as [[id, 3]] for one attachment of three.
        if (!CSNetworkManager.s_NowNetwork.m_Connection)
        {
            ArrayList RewardList = new ArrayList();
            foreach (CSDatabase.RewardInfo data in m_GetMailData.m_ItemData)
            {
                ArrayList List = new ArrayList();
                List.Add(data.m_ID);
                List.Add(data.m_Amount);
                RewardList.Add(List);
            }
            hashTable = new Hashtable();
            hashTable.Add("res", (int)NetworkErrorCode.OK);
            hashTable.Add("reward", RewardList);
        }
        ReceiveMailAnnexC2S.Send(m_GetMailData.m_ID, hashTable);
    }
    public void GetMailItemResult(int Error, CSRespondData.GetMailItemData Result)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);
        if (Error != (int)NetworkErrorCode.OK)
        {
            // The error code selects the message key, so code 5 shows the text for
            // "ReceiveMailAnnex_5".
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("ReceiveMailAnnex_" + Error), 3.0f);
            return;
        }
        CSDataCenter.m_PKHallRoad.Coin_General += Result.gcoin;
        CSDataCenter.m_PKHallRoad.Coin_Virtual += Result.vcoin;
        CSDataCenter.m_PKHallRoad.Coin_PVP += Result.pcoin;
        CSDataCenter.m_PKHallRoad.Coin_Elite += Result.ecoin;

        // The reward is reported to analytics only when virtual coins were granted.
        if (CSTalkingData.s_instance != null && Result.vcoin > 0) CSTalkingData.s_instance.OnReward("ReceiveMailAnnex", Result.vcoin);

        ArrayList RewardList = new ArrayList();
        foreach (CSRespondData.Reward data in Result.reward)
        {
            CSDatabase.instance.SetItemData(data.id, data.amount);
            // Every reward updates item data, but only rewards with a non-empty original_id are
            // listed in the item panel. If there are none, a plain success message is shown
            // instead.
            if (data.original_id != string.Empty)
                RewardList.Add(CSDatabase.NewRewardInfo(data));
        }
        // The claimed mail is removed from the data center before the callback rebuilds the list.
        CSDataCenter.s_instance.RemoveMail(m_GetMailData.m_ID);

        if (RewardList.Count > 0)
        {
            CSMessageItemClick.s_instance.ShowItemPanel(RewardList);
            CSMessageItemClick.s_instance.SetText(Localization.Get("EquipToFragment"));
        }
        else
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("MailGetSuccess"), 3.0f);
        }

        if (m_GetMailItemCB != null)
            m_GetMailItemCB();
    }
	public void SetMailRead(CSDataCenter.MailData ReadMailData)
	{
		// Mail that is already read sends no request.
		if (ReadMailData.m_State == CSDataCenter.MailState.Read)
			return;
		m_ReadMailData = ReadMailData;
		// The local state changes before the request is sent, so the row shows as read whatever
		// the server answers.
		CSDataCenter.s_instance.SetMailState (m_ReadMailData.m_ID, CSDataCenter.MailState.Read);
        Hashtable hashTable = null;
        if (!CSNetworkManager.s_NowNetwork.m_Connection)
        {
            hashTable = new Hashtable();
            hashTable.Add("res", (int)NetworkErrorCode.OK);
        }
        ReadMailC2S.Send(ReadMailData.m_ID, hashTable);
	}

    public void ReadMailResult(int Error)
    {
        if (Error != (int)NetworkErrorCode.OK)
            return;
    }

    public class DayDoingComparer : IComparer
    {
        public DayDoingComparer() { }
        /// <summary>
        /// Sorts by m_Day in descending order: for days 5 and 9, Compare returns 1, so day 9 comes
        /// first. Non-mail objects compare as equal.
        /// </summary>
        public int Compare(object x, object y)
        {
            if ((!(x is CSDataCenter.MailData)) || (!(y is CSDataCenter.MailData)))
                return 0;
            CSDataCenter.MailData Source = (CSDataCenter.MailData)x;
            CSDataCenter.MailData Destination = (CSDataCenter.MailData)y;
            if (Source.m_Day < Destination.m_Day)
                return 1;
            else if (Source.m_Day > Destination.m_Day)
                return -1;
            return 0;
        }
    }    
}
