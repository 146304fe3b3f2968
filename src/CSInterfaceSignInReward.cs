/*
 * Builds the sign-in reward calendar from CSDataCenter, groups days into rows of six, scrolls so
 * the current row is in view, and handles claiming the day's reward. When a claim is open, Init
 * schedules ClickGet, which sends the request. The reply raises the sign-in counter and animates
 * the claimed day; PlayGetFinish then credits the reward and opens the reward message. Replies are
 * handled only while the component is enabled, and s_instance points to it from Awake until
 * OnDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CSInterfaceSignInReward : MonoBehaviour
{
    public static CSInterfaceSignInReward s_instance;
    [SerializeField] UIPanel m_Panel;
    [SerializeField] private GameObject m_CloseBtn;
    [SerializeField] private UILabel m_Title;
    [SerializeField] private UILabel m_AccCount;
    private Color m_Color;
    /// <summary>
    /// Vertical distance between rows of days.
    /// </summary>
    private static int s_Height = 140;
    /// <summary>
    /// Days per row; each group's m_DayItem array must hold at least this many slots.
    /// </summary>
    private static int s_DayGroupCount = 6;
    /// <summary>
    /// The last successful reply, read later by PlayGetFinish.
    /// </summary>
    private CSRespondData.SignInData m_SignInData;
    [SerializeField] private GameObject m_ItemPrefab;
    [SerializeField] private UIScrollView m_ItemScrollView;
    [SerializeField] private CSInterfaceSignInRewardMessage m_InterfaceSignInRewardMessage;
    [SerializeField] private GameObject m_ItemObjectPrefab;
    private List<CSInterfaceSignInRewardGroup> m_DayGroup = new List<CSInterfaceSignInRewardGroup>();
    private void Awake()
    {
        s_instance = this;
    }
    private void OnDestroy()
    {
        s_instance = null;
        if(!CSGameApplication.isQuitting)
        {
            // Clears the item message unless the application is quitting.
            CSMessageItem.s_instance.OverItem(null);
        }
    }
    private void OnEnable()
    {
        DoSigninS2C.onRespond += OnSignInS2CRewardRspond;
    }
    private void OnDisable()
    {
        DoSigninS2C.onRespond -= OnSignInS2CRewardRspond;
    }
    void Start ()
    {
        // The designed count color must be captured before Init, because UpdateCount sets the
        // label to white.
        m_Color = m_AccCount.color;
        Init();
    }
    private void Clear()
    {
        foreach(CSInterfaceSignInRewardGroup data in m_DayGroup)
        {
            Destroy(data.gameObject);
        }
        m_DayGroup.Clear();
    }
    public void Init()
    {
        // Hides any reward message left open before rebuilding.
        m_InterfaceSignInRewardMessage.CloseFinish();
        Clear();
        System.DateTime startTime = CSCommonFunctionScript.GetTime(CSDataCenter.s_instance.m_SignInStartTime);
        System.DateTime endTime = CSCommonFunctionScript.GetTime(CSDataCenter.s_instance.m_SignInEndTime);
        string Title = Localization.Get("SignInRewardTitle");
        // The "##" in the title becomes the period as month.day~month.day, e.g. "3.1~3.14 ".
        Title = Title.Replace("##" , startTime.Month.ToString() + "." + startTime.Day.ToString() + "~" + endTime.Month.ToString() + "." + endTime.Day.ToString()+" ");
        m_Title.text = Title;

        var data = CSDataCenter.s_instance.GetSignInData();
        // Number of rows, rounded up: 14 days give 13 / 6 + 1 = 3.
        int total = (data.Count - 1) / s_DayGroupCount + 1;
        // Row holding the next day to claim (m_AccSignIn + 1), e.g. m_AccSignIn 7 gives 7 / 6 + 1
        // = 2.
        int sinInCount = ((CSDataCenter.s_instance.m_AccSignIn + 1) - 1) / s_DayGroupCount + 1;
        int MoveHeight = 0;
        // Rows 1 and 2 need no shift, and the last row shifts so the final three rows show.
        // Otherwise the current row sits second from the top, e.g. row 4 of 5 shifts by 140 * 2 =
        // 280.
        if(sinInCount <= 2)
        {
            MoveHeight = 0;
        }
        else if(sinInCount == total)
        {
            MoveHeight = s_Height*(total-3);
        }
        else
        {
            MoveHeight = s_Height*(sinInCount-2);
        }
        foreach(CSRespondData.SignInData data2 in data)
        {
            int Group = (data2.index-1) / s_DayGroupCount;
            int Index = (data2.index-1) % s_DayGroupCount;
            // A row object is created on each row's first day, so days must arrive in ascending
            // index order from 1 for m_DayGroup[Group] to exist.
            if(Index == 0)
            {
                GameObject go = Instantiate(m_ItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
             	go.transform.parent = m_ItemScrollView.transform;
             	go.transform.localScale = Vector3.one;
                go.transform.localPosition = new Vector3(0 , -s_Height * Group + MoveHeight , 0);
                CSInterfaceSignInRewardGroup Script = go.gameObject.GetComponentInChildren<CSInterfaceSignInRewardGroup>();
                m_DayGroup.Add(Script);
            }
            CSInterfaceSignInRewadDay Job = m_DayGroup[Group].m_DayItem[Index];
            Job.SetData(m_ItemObjectPrefab ,data2.index ,data2.id , data2.amount);
        }
        UpdateCloseButton();
        UpdateCount();
        // An open claim with a matching next day triggers the claim automatically after half a
        // second; with no such day, only the close button appears.
        if(CSDataCenter.s_instance.m_SignInCanGet == true)
        {
            if(GetTodayItem(1) != null)
            {
                Invoke("ClickGet" , 0.5f);
            }
            else
            {
                m_CloseBtn.gameObject.SetActive(true);
            }
        }
    }
    private CSInterfaceSignInRewadDay GetTodayItem(int AddValue)
    {
        foreach(CSInterfaceSignInRewardGroup data in m_DayGroup)
        {
            foreach(CSInterfaceSignInRewadDay data2 in data.m_DayItem)
            {
                // AddValue 1 finds the next day to claim; after the counter has been raised, 0
                // finds the day just claimed.
                if(data2.m_Index == CSDataCenter.s_instance.m_AccSignIn + AddValue)
                {
                    return data2;
                }
            }
        }
        return null;
    }
    private void UpdateCount()
    {
        m_AccCount.color = Color.white;
        string CountText = Localization.Get("AccSignInReward");
        CountText = CountText.Replace("##" , CSMessage.s_Color +  CSDataCenter.s_instance.m_AccSignIn.ToString() + "[-]");
        // The line is colored with the captured tag, while the number itself uses the message
        // color.
        m_AccCount.text = CSColor.GetBBCode(m_Color) + CountText +"[-]";
    }
    public void UpdateCloseButton()
    {
        // The close button stays hidden while a claim is open, so the claim comes first.
        m_CloseBtn.gameObject.SetActive(!CSDataCenter.s_instance.m_SignInCanGet);
    }
    public void ClickClose()
    {
        CSMessageItem.s_instance.OnMessageHide();
        CSUIsManager.s_PanelEffect(m_Panel, false, CloseFinish);
    }
    public void CloseFinish()
    {
        // Unity delays the actual destroy until the end of the frame, so the object can still be
        // passed to s_SetChildList afterwards.
        Destroy(this.gameObject);
        CSUIsManager.s_SetChildList(this.gameObject, false);
        Resources.UnloadUnusedAssets();
    }
    public void ClickGet()
    {
        CSMessageWaitServer.s_instance.SetVisible(true);
        Hashtable ht = null;
        if(CSNetworkManager.s_NowNetwork.m_Connection == false)
        {
            // Without a connection, the reply table is built from the next day's item and amount.
            Hashtable ht2 = new Hashtable(){{"id",GetTodayItem(1).m_ItemID},{"amount",GetTodayItem(1).m_ItemAmount}};
            ht = new Hashtable(){{"res","0"},{"reward",ht2},};
        }
        DoSigninC2S.Send(ht);
    }
    private void OnSignInS2CRewardRspond(int error , CSRespondData.SignInData result)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);
        if(error != 0)
        {
            // On failure, the close button is shown so the panel can still be left.
            m_CloseBtn.gameObject.SetActive(true);
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("DoSignin_"+error) , 3);
            return;
        }
        m_SignInData = result;
        // The counter is raised before GetTodayItem(0), which relies on it to find the claimed
        // day.
        CSDataCenter.s_instance.m_AccSignIn++;
        CSDataCenter.s_instance.m_SignInCanGet = false;
        
        if(CSInterfaceLobby.s_instance != null)
        {
            CSInterfaceLobby.s_instance.UpdateNote(CSLobbyButton.LOBBYBUTTONTYPE.SIGNIN_REWARD, CSDataCenter.s_instance.m_SignInCanGet);
        }
        GetTodayItem(0).ClickGet(PlayGetFinish);
    }
    public void PlayGetFinish()
    {
        UpdateCloseButton();
        UpdateCount();
        // The currency ids gcoin, vcoin and pcoin go to the matching coin totals; any other id is
        // stored as an item.
        if(m_SignInData.id == "gcoin")
        {
            CSDataCenter.m_PKHallRoad.Coin_General += m_SignInData.amount;
        }
        else if(m_SignInData.id == "vcoin")
        {
            CSDataCenter.m_PKHallRoad.Coin_Virtual += m_SignInData.amount;
            
            if(CSTalkingData.s_instance != null &&  m_SignInData.amount > 0)
            {
                CSTalkingData.s_instance.OnReward("DoSignin", m_SignInData.amount);
            }
        }
        else if(m_SignInData.id == "pcoin")
        {
            CSDataCenter.m_PKHallRoad.Coin_PVP += m_SignInData.amount;
        }
        else
        {
            CSDatabase.instance.SetItemData(m_SignInData.id , m_SignInData.amount);
        }
        CSDatabase.RewardInfo data = CSDatabase.NewRewardInfo(m_SignInData.id , m_SignInData.amount,m_SignInData.original_id,m_SignInData.original_amount);
        // Opens the reward popup with the credited reward.
        m_InterfaceSignInRewardMessage.ShowReward(data);
    }
}
