/*
 * Runs the gacha screen. On start it picks the tab to open, makes sure the prize list is loaded,
 * and after a one-second delay shows that tab's panel and hides the loading screen. A draw starts
 * in Lottery, which checks free-draw eligibility and currency and then sends a request, building a
 * local response table when there is no connection. StartGachaResult handles responses only while
 * the component is enabled; it charges the returned cost, updates counters and shows the rewards.
 * Lottery stores the type, count, cost and item that the handler reads later, so a response is
 * matched to the last request. Panels and tab buttons are indexed by LotteryType minus one.
 */
using UnityEngine;
using System;
using System.Collections;

public class CSInterfaceLottery : MonoBehaviour
{
    /// <summary>
    /// Tab to open on the next Start. Start consumes it and resets it to None, so a later opening
    /// with nothing set defaults to Normal.
    /// </summary>
    public static LotteryType s_LotteryType = LotteryType.None;

    /// <summary>
    /// When above zero, Init refetches the prize list and GetItemFinish refreshes buttons and event
    /// panels. It is also a one-based index into m_GachaEventImage, and it is reset to zero once
    /// handled.
    /// </summary>
    public static int LotteryReNewType;


    [SerializeField]
    private CSInterfaceLotteryMessageItem m_MessageItem;
    /// <summary>
    /// Order is Normal, Virtual, Choice, Cosplay, because Show reads m_Panel[(int)type - 1]; Choice
    /// (3) is therefore index 2. m_Button follows the same order.
    /// </summary>
    public CSInterfaceLotteryBase[] m_Panel;
    [SerializeField]
    private UIButton[] m_Button;
    [SerializeField]
    private CSInterfaceLotteryButton[] m_LotteryButton;
    public GameObject[] m_ItemDetial;

    public static CSInterfaceLottery s_instance = null;

    public enum LotteryType
    {
        None = 0,
        Normal = 1,
        Virtual = 2,
        Choice = 3,
        Cosplay = 4,
    }

    public enum LotteryTimes
    {
        One = 1,
        Ten = 10,
    }

    //介面變數
    private LotteryType m_NowType
        ;

    /// <summary>
    /// Set to 1 after a successful draw and passed as the lottery interaction value when the screen
    /// is destroyed.
    /// </summary>
    private int m_IsUse = 0;

    /// <summary>
    /// Set by TestRe. On each refresh it makes GetItemFinish swap CSDataCenter.GachaType between 1
    /// and 2.
    /// </summary>
    private bool TestOP;

    private void Awake()
    {
        s_instance = this;
    }

    private void OnDestroy()
    {
        s_instance = null;
        // Only outside application quit does it restore the main music, record whether a draw was
        // made and hide the message item.
        if (CSGameApplication.isQuitting == false)
        {
            CSAudioManager.m_AudioManager.ChangeMusic((int)AudioList_BGM.MainBackground2, true);

            CSDataCenter.s_instance.AddRoleInteractiveData(CSRoleInteractiveType.Lottery, m_IsUse, CSRoleInteractiveLoc.Null);

            CSMessageItem.s_instance.OnMessageHide();
        }
    }

    private void OnEnable()
    {
        // Paired with the removal in OnDisable, so draw responses are handled only while this
        // screen is enabled.
        StartGachaS2C.onRespond += StartGachaResult;
    }

    private void OnDisable()
    {
        StartGachaS2C.onRespond -= StartGachaResult;
    }

    private void Start()
    {
        //資料與介面顯示
        CSInterfaceBasicInfo.s_instance.OnBasicDisplay(BASICINFO.ALL_RETURN);
        CSCharManager.instance.SetRoleLightActive(ROLE_LIGHT.NULL);
        CSAudioManager.m_AudioManager.ChangeMusic((int)AudioList_BGM.MainBackground4, true);

        foreach(var p in m_Panel)
        {
            p.Hide();
        }

        if(s_LotteryType != LotteryType.None)
        {
            m_NowType = s_LotteryType;
            s_LotteryType = LotteryType.None;
        }
        else{
            m_NowType = LotteryType.Normal;
        }


        Init();
    }

    public void TestRe()
    {
        TestOP = true;
    }

    public void Init()
    {
        // Fetches from the server when a refresh is pending or no prizes are cached; otherwise it
        // continues with the cached list. Either way GetItemFinish runs next.
        if(LotteryReNewType > 0 || CSDataCenter.s_instance.m_LotteryItemArray.Count == 0)
        {
            Debug.Log("更新轉蛋");
            CSDataCenter.s_instance.GetLotteryItemFromServer(GetItemFinish);
        }
        else
        {
            GetItemFinish();
        }
    }

    public void GetItemFinish()
    {
        // Refresh path: hides item detail views, refreshes every draw button, clears the event
        // image for the renewed slot and may swap the featured panel.
        if(LotteryReNewType > 0)
        {   
            if(TestOP == true)
            {
                if(CSDataCenter.GachaType == 1)
                {
                    CSDataCenter.GachaType = 2;
                }
                else if(CSDataCenter.GachaType == 2)
                {
                    CSDataCenter.GachaType = 1;
                }                              
            }

            Debug.Log("更新轉蛋資料，GachaType = " + CSDataCenter.GachaType);           

            foreach(var Item in m_ItemDetial)
            {
                Item.SetActive(false);
            }

            Debug.Log("更新按鈕");
            foreach(var LB in m_LotteryButton)
            {
                LB.RefreshButton();
            }

            // LotteryReNewType 1 clears element 0, 2 clears element 1, and so on.
            CSDataCenter.s_instance.m_GachaEventImage[LotteryReNewType - 1] = null;

            // The swap happens only when the Choice or Cosplay panel is already showing; GachaType
            // 1 picks Choice and 2 picks Cosplay. m_NowType is updated as well, so HideLoading
            // reopens the matching panel.
            if(m_Panel[2].gameObject.activeSelf || m_Panel[3].gameObject.activeSelf)
            {
                if(CSDataCenter.GachaType == 1)
                {
                    m_NowType = LotteryType.Choice;
                    m_Panel[3].Hide();
                    m_Panel[2].Show();
                    Debug.Log("更新介面精選");
                }
                else if(CSDataCenter.GachaType == 2)
                {
                    m_NowType = LotteryType.Cosplay;
                    m_Panel[2].Hide();
                    m_Panel[3].Show();
                    Debug.Log("更新介面COS");
                }                
            }
           
            LotteryReNewType = 0;
        }

        //介面顯示
        Invoke("HideLoading",1);
    }

    /// <summary>
    /// Called one second after GetItemFinish through Invoke. m_NowType must not be None here,
    /// because Show indexes by it minus one.
    /// </summary>
    void HideLoading()
    {
        Show(m_NowType);
        CSInterfaceBattleLoading.s_instance.SetVisible(false);
    }

    //介面開啟
    void Show(LotteryType Type)
    {
        // Shows only the chosen panel. Its tab button is disabled while the rest return to Normal,
        // so the current tab can't be pressed again; for example, Virtual shows m_Panel[1] and
        // disables m_Button[1].
        m_NowType = Type;

        foreach(CSInterfaceLotteryBase p in m_Panel)
        {
            p.Hide();
        }
        m_Panel[(int)m_NowType - 1].Show();


        foreach(UIButton b in m_Button)
        {
            b.enabled = true;
            b.SetState(UIButtonColor.State.Normal, true);
        }
        m_Button[(int)m_NowType - 1].enabled = false;
        m_Button[(int)m_NowType - 1].SetState(UIButtonColor.State.Disabled, true);

        // Lottery buttons are resized after the new panel becomes active.
        foreach(CSInterfaceLotteryButton LB in m_LotteryButton)
        {
            LB.FixSize();
        }

    }

    //按鈕Click事件
    public void Click_Normal()
    {
        // Clicking the current tab does nothing, which avoids a repeated hide/show and the
        // tutorial step run by the panel's Show.
        if(m_NowType == LotteryType.Normal)
            return;
        Show(LotteryType.Normal);
    }

    public void Click_Virtual()
    {
        // Unlike Click_Normal, the other tabs notify the tutorial before the same-tab check.
        CSTutorialManager.Instance.Click();
        if(m_NowType == LotteryType.Virtual)
            return;
        Show(LotteryType.Virtual);
    }

    public void Click_Choice()
    {
        CSTutorialManager.Instance.Click();
        if (m_NowType == LotteryType.Choice)
            return;
        Show(LotteryType.Choice);
    }

    public void Click_Cosplay()
    {
        CSTutorialManager.Instance.Click();
        if (m_NowType == LotteryType.Cosplay)
            return;
        Show(LotteryType.Cosplay);
    }

   
    /// <summary>
    /// Pending-draw state, saved by Lottery and read by StartGachaResult.
    /// </summary>
    private LotteryType m_Type;
    private LotteryTimes m_Times;
    private CSDatabase.CSCostData m_CostData;

    private CSInterfaceLotteryItem m_InterfaceLotteryItem;

    private bool m_IsFree;

    //轉蛋
    public void Lottery(LotteryType Type, LotteryTimes Times, CSDatabase.CSCostData CostData, CSInterfaceLotteryItem InterfaceLotteryItem)
    {
        // Stored before the currency checks, so a rejected draw still overwrites the pending-draw
        // state.
        m_Type = Type;
        m_Times = Times;
        m_CostData = CostData;
        m_InterfaceLotteryItem = InterfaceLotteryItem;
        m_IsFree = false;
        
        // Offline substitute response. It is replaced by null when connected.
        Hashtable _MyTable = new Hashtable();

        // Local copies of counters and timestamps. They are adjusted below only for the offline
        // table.
        int normal_times = CSDataCenter.s_instance.m_LotteryTimes_Normal;
        int virtual_times = CSDataCenter.s_instance.m_LotteryTimes_Virtual;
        int choice_times = CSDataCenter.s_instance.m_LotteryAccTimes_Choice;
        int cosplay_times = CSDataCenter.s_instance.m_LotteryAccTimes_Cosplay;
        long normal_flag = CSDataCenter.s_instance.m_LotteryTime_Normal;
        long virtual_flag = CSDataCenter.s_instance.m_LotteryTime_Virtual;
	    int coin = m_CostData.m_Cost;

        //如果有免費的，就判斷是否要免費
        if (Type == LotteryType.Normal)
        {
            // A Normal single draw is free when free draws are enabled, free draws remain and
            // GetLotteryFreeTime is zero or below. Normal ten-draws are always paid.
            if (CSDataCenter.s_instance.m_LotteryWithFree == true && m_Times == LotteryTimes.One)
            {
                //判定是否免費
                if (CSDataCenter.s_instance.m_LotteryTimes_Normal > 0)
                {
                    long isFree = CSDataCenter.s_instance.GetLotteryFreeTime(LotteryType.Normal);

                    //等於0表示免費
                    if (isFree <= 0)
                    {
                        m_IsFree = true;
                    }
                }

                CSTutorialManager.Instance.Click(0f);
            }


            if (m_IsFree == false)
            {
                // A paid draw needs enough general coin. With 100 held and a cost of 120, 100 -
                // 120 = -20 is below zero, so a message is shown and no request is sent.
                if (CSDataCenter.m_PKHallRoad.Coin_General - m_CostData.m_Cost < 0)
                {
                    CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Not Enough Money"), 3);
                    return;
                }
            }
            else
            {
                // Free draw: one fewer free draw left, the free timer restarts from now, and
                // nothing is charged.
                normal_times--;
                normal_flag = CSDataCenter.s_instance.GetNowTime();
                coin = 0;
            }
        }
        else if (Type == LotteryType.Virtual)
        {
            // Virtual free draws check only the timer, not a remaining count, and leave
            // virtual_times unchanged.
            if (CSDataCenter.s_instance.m_LotteryWithFree == true && m_Times == LotteryTimes.One)
            {
                //判定是否免費
                long isFree = CSDataCenter.s_instance.GetLotteryFreeTime(LotteryType.Virtual);

                //等於0表示免費
                if (isFree <= 0)
                {
                    m_IsFree = true;
                }

                CSTutorialManager.Instance.Click(0f);
            }

            if (m_IsFree == false)
            {
                // Lacking virtual currency opens the purchase prompt instead of showing a message.
                if (CSDataCenter.m_PKHallRoad.Coin_Virtual - m_CostData.m_Cost < 0)
                {
                    CSUIsManager.s_Load_Ask_IAP(null);
                    return;
                }
            }
            else
            {
                virtual_flag = CSDataCenter.s_instance.GetNowTime();
                coin = 0;
            }
        }
        else if (Type == LotteryType.Choice)
        {
            // Choice and Cosplay are never free. They only require virtual currency and add one to
            // their accumulated count.
            if (CSDataCenter.m_PKHallRoad.Coin_Virtual - m_CostData.m_Cost < 0)
            {
                CSUIsManager.s_Load_Ask_IAP(null);
                return;
            }
            m_IsFree = false;
            choice_times++;
        }
        else if (Type == LotteryType.Cosplay)
        {
            if (CSDataCenter.m_PKHallRoad.Coin_Virtual - m_CostData.m_Cost < 0)
            {
                CSUIsManager.s_Load_Ask_IAP(null);
                return;
            }
            m_IsFree = false;
            cosplay_times++;
        }
        else
        {
            // None sends nothing.
            return;
        }

        

        // The waiting indicator stays up until StartGachaResult hides it.
        CSMessageWaitServer.s_instance.SetVisible(true);

        // When offline, a full response table is built locally from NewReward and the adjusted
        // counters.
        if(CSNetworkManager.s_NowNetwork.m_Connection == false)
        {
            //連線失敗，宣告一個本地端的
            ArrayList reward = NewReward(Type, Times);


            // The reward list holds the original item and amount when a reward has one, and
            // otherwise the item itself.
            ArrayList LocalReward = new ArrayList();
            foreach (CSDatabase.RewardInfo g in reward)
            {
                Hashtable _Reward = new Hashtable();
                if(g.m_OriginalId != string.Empty)
                {
                    _Reward.Add("id",g.m_OriginalId);
                    _Reward.Add("amount",g.m_OriginalAmount);
                }
                else{
                    _Reward.Add("id",g.m_ID);
                    _Reward.Add("amount",g.m_Amount);
                }
                LocalReward.Add(_Reward);
            }
            

            // change_reward keeps both the item and its original for every entry.
            ArrayList reward2 = new ArrayList();
            foreach (CSDatabase.RewardInfo g in reward)
            {
                Hashtable _Reward = new Hashtable();
                _Reward.Add("id", g.m_ID);
                _Reward.Add("amount", g.m_Amount);
                _Reward.Add("original_id", g.m_OriginalId);
                _Reward.Add("original_amount", g.m_OriginalAmount);

                reward2.Add(_Reward);
            } 


            _MyTable.Add("res", "0");
            _MyTable.Add("reward", LocalReward);
            _MyTable.Add("change_reward", reward2);
            _MyTable.Add("normal_times", normal_times);
            _MyTable.Add("virtual_times", virtual_times);
            _MyTable.Add("choice_times", choice_times);
            _MyTable.Add("cosplay_times", cosplay_times);
            // Timestamps are scaled by 1000, the same factor applied to server_time.
            _MyTable.Add("normal_flag", normal_flag * 1000);
            _MyTable.Add("virtual_flag", virtual_flag * 1000);
            _MyTable.Add("coin", coin);
            _MyTable.Add("server_time", CSDataCenter.s_instance.GetNowTime() * 1000);
        }
        else
        {
            _MyTable = null;
        }

        // The third argument is 1 for a free draw and 0 otherwise. The fourth is the offline
        // table, or null when connected.
        if(!m_IsFree)
        {
            StartGachaC2S.Send((int)Type, (int)Times, 0, _MyTable);
        }
        else
        {
            StartGachaC2S.Send((int)Type, (int)Times, 1, _MyTable);
        }

    }

    //轉蛋的callback
    private void StartGachaResult(int error, CSRespondData.StartGachaResult result)
    {
        // Hides the waiting indicator first, on success or failure.
        CSMessageWaitServer.s_instance.SetVisible(false);

        // Errors map to localization keys by number; for example, error 3 looks up StartGacha_3.
        // They also end the tutorial, and nothing is charged.
        if (error != 0)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("StartGacha_" + error), 3);

            CSTutorialManager.Instance.TutorialEnd(true);

            return;
        }

        // Marks that a draw happened, for the interaction record sent in OnDestroy.
        m_IsUse = 1;

        // Charges the server-reported cost to the currency of the stored type: general coin for
        // Normal, virtual currency for the other three.
        if (m_Type == LotteryType.Normal)
        {
            CSDataCenter.m_PKHallRoad.Coin_General -= result.coin;
        }
        else if (m_Type == LotteryType.Virtual)
        {
            CSDataCenter.m_PKHallRoad.Coin_Virtual -= result.coin;

            // Paid virtual-currency draws are reported as purchases named from the enum names,
            // such as StartGacha_Choice_Ten.
            if(CSTalkingData.s_instance != null && m_IsFree==false)
            {
                CSTalkingData.s_instance.OnPurchase("StartGacha_" + m_Type.ToString() + "_" + m_Times.ToString(), result.coin, 1);
            }
            
        }
        else if (m_Type == LotteryType.Choice)
        {
            CSDataCenter.m_PKHallRoad.Coin_Virtual -= result.coin;

            if (CSTalkingData.s_instance != null && m_IsFree == false)
            {
                CSTalkingData.s_instance.OnPurchase("StartGacha_" + m_Type.ToString() + "_" + m_Times.ToString(), result.coin, 1);
            }
            CSDataCenter.s_instance.m_LotteryAccTimes_Choice++;
        }
        else if (m_Type == LotteryType.Cosplay)
        {
            CSDataCenter.m_PKHallRoad.Coin_Virtual -= result.coin;

            if (CSTalkingData.s_instance != null && m_IsFree == false)
            {
                CSTalkingData.s_instance.OnPurchase("StartGacha_" + m_Type.ToString() + "_" + m_Times.ToString(), result.coin, 1);
            }
            CSDataCenter.s_instance.m_LotteryAccTimes_Cosplay++;
        }


        // Counters, free-draw timestamps and server time are taken from the response.
        CSDataCenter.s_instance.UpdateGacha(result.cosplay_times, result.choice_times, result.normal_times, result.normal_flag, result.virtual_times, result.virtual_flag);
        CSDataCenter.m_PKHallRoad.ServerTime = result.server_time;

        // Rebuilds reward infos, including originals, for the message item to show.
        ArrayList reward = new ArrayList();
        for (var i = 0; i < result.reward.Count; i++)
        {
            var _Reward = result.reward[i];
            reward.Add(CSDatabase.NewRewardInfo(_Reward.id, _Reward.amount,_Reward.original_id,_Reward.original_amount));
        }

        // Uses the type, count and item stored by the matching Lottery call.
        m_MessageItem.ShowItemPanel(m_Type, m_Times, reward, m_InterfaceLotteryItem);

        // Every panel gets UpdateOnce, hidden or not.
        foreach(var p in m_Panel)
        {
            p.UpdateOnce();
        }

    }

    //暫時內容
    private ArrayList NewReward(LotteryType Type, LotteryTimes Times)
    {
        // Builds the offline reward list. A type or count with no branch below returns it empty.
        ArrayList reward = new ArrayList();

        if (Type == LotteryType.Normal)
        {
            CSDatabase.FragmentInfo _FragmentInfo;
            CSDatabase.InventoryInfo _InventoryInfo;

            if (Times == LotteryTimes.One)
            {
                //結晶
                _FragmentInfo = CSDatabase.instance.GetFragmentInfoById("0505008");
                // A fragment reward takes its amount from the matching equipment's fragment
                // conversion amount and records that equipment, with amount 1, as its original.
                _InventoryInfo = CSDatabase.instance.GetInventoryInfoById(_FragmentInfo.m_correspondingEquipment);
                reward.Add(CSDatabase.NewRewardInfo(_FragmentInfo.m_id, _InventoryInfo.m_ToFragmentAmount, _InventoryInfo.m_id, 1));
            }
            else if (Times == LotteryTimes.Ten)
            {
                reward.Add(CSDatabase.NewRewardInfo("0201001", 1, string.Empty, 0));
                reward.Add(CSDatabase.NewRewardInfo("0105008", 1, string.Empty, 0));
                reward.Add(CSDatabase.NewRewardInfo("0201003", 1, string.Empty, 0));
                reward.Add(CSDatabase.NewRewardInfo("0201004", 1, string.Empty, 0));
                reward.Add(CSDatabase.NewRewardInfo("0201005", 1, string.Empty, 0));
                reward.Add(CSDatabase.NewRewardInfo("0201006", 1, string.Empty, 0));

                //結晶
                _FragmentInfo = CSDatabase.instance.GetFragmentInfoById("0505007");
                _InventoryInfo = CSDatabase.instance.GetInventoryInfoById(_FragmentInfo.m_correspondingEquipment);
                reward.Add(CSDatabase.NewRewardInfo(_FragmentInfo.m_id, _InventoryInfo.m_ToFragmentAmount, _InventoryInfo.m_id, 1));                
                reward.Add(CSDatabase.NewRewardInfo("0201008", 1, string.Empty, 0));
                reward.Add(CSDatabase.NewRewardInfo("0201009", 1, string.Empty, 0));
                reward.Add(CSDatabase.NewRewardInfo("0201010", 1, string.Empty, 0));
            }
        }
        else if (Type == LotteryType.Virtual)
        {
            if (Times == LotteryTimes.One)
            {
                reward.Add(CSDatabase.NewRewardInfo("0201001", 1, string.Empty, 0));
            }
            else if (Times == LotteryTimes.Ten)
            {
                reward.Add(CSDatabase.NewRewardInfo("0201001", 1, string.Empty, 0));
                reward.Add(CSDatabase.NewRewardInfo("0103015", 1, string.Empty, 0));
                reward.Add(CSDatabase.NewRewardInfo("0103015", 1, string.Empty, 0));
                reward.Add(CSDatabase.NewRewardInfo("0103015", 1, string.Empty, 0));
                reward.Add(CSDatabase.NewRewardInfo("0201005", 1, string.Empty, 0));
                reward.Add(CSDatabase.NewRewardInfo("0201006", 1, string.Empty, 0));
                reward.Add(CSDatabase.NewRewardInfo("0201007", 1, string.Empty, 0));
                reward.Add(CSDatabase.NewRewardInfo("0201008", 1, string.Empty, 0));
                reward.Add(CSDatabase.NewRewardInfo("0103014", 1, string.Empty, 0));
                reward.Add(CSDatabase.NewRewardInfo("0103013", 1, string.Empty, 0));
            }
        }
        else if (Type == LotteryType.Choice)
        {
            // Random.Range with ints excludes the upper bound, so the pick is any index from 0 to
            // Count - 1 of the cached prize list.
            int itemVal = UnityEngine.Random.Range(0, CSDataCenter.s_instance.m_LotteryItemArray.Count);
            CSRespondData.LobbyData tempLot = (CSRespondData.LobbyData)CSDataCenter.s_instance.m_LotteryItemArray[itemVal];

            reward.Add(CSDatabase.NewRewardInfo(tempLot.id, tempLot.amount, string.Empty, 0));
        }
        else if (Type == LotteryType.Cosplay)
        {
            int itemVal = UnityEngine.Random.Range(0, CSDataCenter.s_instance.m_LotteryItemArray.Count);
            CSRespondData.LobbyData tempLot = (CSRespondData.LobbyData)CSDataCenter.s_instance.m_LotteryItemArray[itemVal];

            reward.Add(CSDatabase.NewRewardInfo(tempLot.id, tempLot.amount, string.Empty, 0));
        }


        return reward;
    }
}
