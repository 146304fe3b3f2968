/*
 * Shows an information panel for one map chapter and starts the actions that panel offers.
 * OnOpenInformation must run first: it stores the chapter type and data that every other member
 * reads, publishes the chapter to game-manager statics, and then either goes straight to battle
 * for Dream chapters or fills the title, cost, experience, description, reward icons and per-type
 * counters. From there, buttons drive three flows: entering battle (unlock level, daily count and
 * AP checks, then optional story, a loading screen and the fight scene), auto-pass with tickets
 * (request answered in StraigChapterFinish), and buying a reset of the daily count (confirmation,
 * request, then RestartChapterFinish). Both response handlers are subscribed only while the object
 * is enabled. When the network manager reports no connection, each request carries a locally built
 * Hashtable of result values.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CSInterfaceMapInfo : MonoBehaviour {
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it refers to the most recently awakened instance
    /// and is null once that instance is destroyed.
    /// </summary>
    public static CSInterfaceMapInfo s_instance;

    [SerializeField]
    private UIPanel m_Panel;
    [SerializeField]
    private UILabel m_ChapterName;
    [SerializeField]
    private UISprite m_ChapterNormalIcon;
    [SerializeField]
    private UISprite m_ChapterSpecialIcon;

    [SerializeField]
    private UILabel m_ChapterDescription;
    [SerializeField]
    private UILabel m_ChapterCostAP;
    [SerializeField]
    private UILabel m_ChapterReceiveExp;
    [SerializeField]
    private UILabel m_ChapterPlayTimes;
    [SerializeField]
    private UILabel m_StepAngry;
    [SerializeField]
    private UILabel m_Ticket;
    [SerializeField]
    private UILabel m_StraightCount;
    [SerializeField]
    private GameObject m_StraightObject;
    [SerializeField]
    private GameObject m_EvaluateObject;
    [SerializeField]
    private UISprite[] m_LevelEvaluate;
    [SerializeField]
    private GameObject m_EvaluateDescription;
    [SerializeField]
    private UILabel m_EvaluateDescriptionText;
    [SerializeField]
    private GameObject m_ResetButton;

    [SerializeField]
    private CSMapReward m_MapReward;
    [SerializeField]
    private UIScrollView m_ItemScrollView;
    [SerializeField]
    private GameObject m_ItemPrefab;

    [SerializeField]
    private GameObject m_CG_Button;
    [SerializeField]
    private GameObject m_TutorialEffect;
    [SerializeField]
    private GameObject m_ButtonBegin;
    [SerializeField]
    private GameObject m_ButtonBlueprint;

    [SerializeField]
    private CSMapBlueprint m_MapBlueprint;

    private CSDatabase.ChapterInfo m_ChapterData;
    private CSInterfaceMapInfo.InfoType m_InfoType;
    /// <summary>
    /// BBCode color prefix captured from the description label's inspector color; it is put in
    /// front of the description text so the label itself can be white while the text keeps that
    /// color.
    /// </summary>
    private string m_Color;
    // Straight
    private int m_CanStraightCount;
    /// <summary>
    /// Run count of the auto-pass request in flight; StraigChapterFinish reads it again to add
    /// daily runs and remove tickets, so it must stay unchanged until the response arrives.
    /// </summary>
    private int m_DoStraightCount;
    private CSDatabase.ItemInfo m_ItemInfo;
    // Item
    private List<GameObject> m_ItemList_Blueprint = new List<GameObject>();
    /// <summary>
    /// Pooled reward icons: CreatItem reuses an existing object at an index or appends a new one,
    /// and ShowReward hides those past the current reward count.
    /// </summary>
    private List<GameObject> m_ItemList_Other = new List<GameObject>();

    /// <summary>
    /// 類型
    /// </summary>
    public enum InfoType
    {
        Normal,         /// 主線
        Special,        /// 特殊關卡
        OutSide,        /// 外傳
    }

    /// <summary>
    /// The description color must be read before the label is set to white, or the captured prefix
    /// would be white too. The reward panel is activated here so it exists when Start calls its
    /// hide-finish handler.
    /// </summary>
    void Awake()
    {
        s_instance = this;
        m_Color = CSColor.GetBBCode(m_ChapterDescription.color);
        m_ChapterDescription.color = Color.white;
        m_MapReward.gameObject.SetActive(true);
    }

    void Start()
    {
        // Start also hides the rating tooltip, so the panel never opens with a description left
        // showing.
        m_MapReward.OnMessageHideFinish();
        IconRelease();
    }

    void OnDestroy()
    {
        s_instance = null;
    }

    /// <summary>
    /// Subscribing here and removing in OnDisable means that once InitBattleUI or
    /// OnCloseInformationFinish deactivates the panel, late server responses are no longer handled
    /// by it.
    /// </summary>
    void OnEnable()
    {
        RestartChapterS2C.onRespond += RestartChapterFinish;
        StraightAheadChapterS2C.onRespond += StraigChapterFinish;
    }

    void OnDisable()
    {
        RestartChapterS2C.onRespond -= RestartChapterFinish;
        StraightAheadChapterS2C.onRespond -= StraigChapterFinish;
    }

    /// <summary>
    /// 重置
    /// </summary>
    public void Reset()
    {
        // Refreshes only when the type is Normal or the chapter mode is 1; for example, a Special
        // chapter with mode 0 returns untouched, while a Special chapter with mode 1 still
        // refreshes.
        if (m_InfoType != InfoType.Normal && m_ChapterData.m_Mode != 1)
        {
            return;
        }
        ShowUI();
    }

    /// <summary>
    /// 開啟
    /// </summary>
    /// <param name="Type">關卡類別</param>
    /// <param name="ChapterInfo">關卡資料</param>
    public void OnOpenInformation(InfoType Type, CSDatabase.ChapterInfo ChapterInfo)
    {
        m_InfoType = Type;
        m_ChapterData = ChapterInfo;
        // Sets the role lighting to the fight mode before any UI work, including in the Dream path
        // that skips the panel.
        CSCharManager.instance.SetRoleLightActive(ROLE_LIGHT.FIGHT);
        // LoadBody runs before the Dream check so the game-manager statics are set even when the
        // panel is never shown.
        LoadBody();
        if (m_ChapterData.m_Type == CSDatabase.CSChapterType.Dream)
        {
            // Dream chapters skip the information panel and go straight to the story and battle
            // flow.
            InitBattleUI();
            return;
        }
        this.gameObject.SetActive(true);
        CSUIsManager.s_PanelEffect(m_Panel, true, null);
        // Both icons are hidden first and ShowTitle enables only the one for the current type, so
        // reopening with another type does not leave the previous icon visible.
        m_ChapterNormalIcon.gameObject.SetActive(false);
        m_ChapterSpecialIcon.gameObject.SetActive(false);
        ShowTitle();
        m_ChapterCostAP.text = m_ChapterData.m_AP_Need.ToString();
        m_ChapterReceiveExp.text = m_ChapterData.m_Exp_Hallroad.ToString();
        // The prefix from Awake colors the description while the label stays white.
        m_ChapterDescription.text = m_Color + m_ChapterData.m_Description;
        ShowReward();
        UpdateBtnCG();
        ShowUI();
    }

    /// <summary>
    /// 隱藏自動通關按鈕
    /// </summary>
    private void HideStraightButton()
    {
        m_StraightObject.SetActive(false);
    }

    /// <summary>
    /// 顯示自動通關按鈕
    /// </summary>
    private void ShowStraightButton()
    {
        if (m_ChapterData.m_Mode == 0)
        {
            m_CanStraightCount = int.MaxValue;
        }
        else
        {
            m_CanStraightCount = m_ChapterData.m_Times - m_ChapterData.m_DayAccTimes;
            // With no daily runs left the button is hidden rather than offering a count.
            if (m_CanStraightCount == 0)
            {
                HideStraightButton();
                return;
            }
        }
        CSDatabase.ItemInfo TicketInfo = CSDatabase.instance.GetPassTicket();
        if (TicketInfo == null)
        {
            // No ticket item counts as zero tickets; the floor below still raises this to 1, and
            // DoStraightClick re-checks tickets before sending.
            m_CanStraightCount = 0;
        }
        else
        {
            if(m_CanStraightCount > TicketInfo.Amount)
            {
                m_CanStraightCount = TicketInfo.Amount;
            }
        }
        // Integer division floors, so AP 25 with a need of 10 allows 2 runs.
        int CanNeedApCount = CSDataCenter.m_PKHallRoad.AP / m_ChapterData.m_AP_Need;
        if(m_CanStraightCount > CanNeedApCount)
        {
            m_CanStraightCount = CanNeedApCount;
        }
        if (m_CanStraightCount == 0)
        {
            // The button always offers at least one run; shortages are reported when it is
            // pressed, by DoStraightClick and CheckAP.
            m_CanStraightCount = 1;
        }
        if (m_CanStraightCount > 10)
        {
            m_CanStraightCount = 10;
        }
        string Temp = Localization.Get("AUTO Pass Times");
        // The localized text carries a "##" placeholder that is replaced by the run count.
        Temp = Temp.Replace("##", m_CanStraightCount.ToString());
        m_StraightCount.text = Temp;
        m_StraightObject.SetActive(true);
    }

    /// <summary>
    /// 顯示
    /// </summary>
    public void ShowUI()
    {
        UpdateTicket();
        if (m_InfoType == InfoType.Normal)
        {
            UpdateResetButton();
            UpdateTimes();
            m_StepAngry.text = CSGlobalScript.s_GetChapterStepAngry(m_ChapterData.m_ID).ToString() + "%";
            bool Result = UpdateStar();
            if (Result)
            {
                ShowStraightButton();
            }
            else
            {
                HideStraightButton();
            }
        }
        else if (m_InfoType == InfoType.Special)
        {
            m_ResetButton.SetActive(false);
            m_EvaluateObject.SetActive(false);
            HideStraightButton();
            m_StepAngry.text = "0 %";
            m_ChapterPlayTimes.text = CSDataCenter.s_instance.m_SpecialTimes[m_ChapterData.m_Chapter].ToString() + "/" + CSDataCenter.s_SpecialMaxTime.ToString();
        }
        else if (m_InfoType == InfoType.OutSide)
        {
            m_ResetButton.SetActive(false);
            m_EvaluateObject.SetActive(false);
            HideStraightButton();
            m_StepAngry.text = "0 %";
            m_ChapterPlayTimes.text = CSDataCenter.s_instance.m_OutSideTimes[m_ChapterData.m_Chapter].ToString() + "/" + CSDataCenter.s_OutSideMaxTime.ToString();
        }
    }

    private void ShowReward()
    {
        // Rewards come back with duplicate IDs already removed, so each item appears once.
        ArrayList Rewards = GetReward();
        int BlueprintCount = 0;
        int Index = 0;
        foreach (CSDatabase.RewardInfo Info in Rewards)
        {
            // Indices go 0, 1, 2, … in order, which CreatItem needs in order to append new pool
            // entries at the right index.
            CreatItem(Index, m_ItemScrollView.gameObject, m_ItemList_Other, Info);
            Index += 1;
        }
        for (int i = BlueprintCount; i < m_ItemList_Blueprint.Count; i++)
        {
            m_ItemList_Blueprint[i].SetActive(false);
        }
        // Pooled icons left over from a chapter with more rewards are hidden rather than
        // destroyed.
        for (int i = Index; i < m_ItemList_Other.Count; i++)
        {
            m_ItemList_Other[i].SetActive(false);
        }
        m_ButtonBlueprint.SetActive(BlueprintCount > 0);
    }

    /// <summary>
    /// 生成物項
    /// </summary>
    /// <param name="index">順序</param>
    /// <param name="parent">父物件</param>
    /// <param name="itemList">物劑陣列</param>
    /// <param name="_info">物件資料</param>
    private void CreatItem(int index, GameObject parent, List<GameObject> itemList, CSDatabase.RewardInfo _info )
    {
        // A new object is appended only when index equals the list length; its position in the
        // list is then index, so callers must pass indices in order with no gaps.
        if (index >= itemList.Count)
        {
            GameObject Item = Instantiate(m_ItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            itemList.Add(Item);
            // Scale is reset after parenting so the icon keeps unit local scale under the scroll
            // view.
            itemList[index].transform.parent = parent.transform;
            itemList[index].transform.localScale = Vector3.one;
        }
        itemList[index].SetActive(true);
        // Icons are laid out left to right 105 units apart; for example, the third reward (index
        // 2) sits at x 210.
        itemList[index].transform.localPosition = new Vector3(105 * index, 0, 0);
        CSItemObject TempScript = itemList[index].gameObject.GetComponent<CSItemObject>();
        if (TempScript != null)
        {
            // The shared item-message OverItem handler is passed as the icon's callback; objects
            // without a CSItemObject are positioned but get no data.
            TempScript.SetData(_info.m_ID, _info.m_Amount, null, CSMessageItem.s_instance.OverItem, false);
        }
        // The scroll view is reset after each placement so it lines up with the current content.
        m_ItemScrollView.ResetPosition();
    }

    private void ShowTitle()
    {
        // Normal titles read chapter-section then name, for example chapter 3 section 2 gives "3-2
        // " plus the name; Dream chapters show only the name.
        if (m_InfoType == InfoType.Normal)
        {
            string ChapterTitle = string.Empty;
            // 關卡標題
            if (m_ChapterData.m_Type != CSDatabase.CSChapterType.Dream)
            {
                ChapterTitle = m_ChapterData.m_Chapter.ToString() + "-" + m_ChapterData.m_Section.ToString() + " ";
            }
            ChapterTitle += m_ChapterData.m_Name;
            m_ChapterName.text = ChapterTitle;
            // 關卡圖示
            m_ChapterNormalIcon.gameObject.SetActive(true);
            // Only a null icon name falls back to the default sprite; any other value, including
            // an empty string, is used as is.
            if (m_ChapterData.m_Icon != null)
            {
                m_ChapterNormalIcon.spriteName = m_ChapterData.m_Icon;
            }
            else
            {
                m_ChapterNormalIcon.spriteName = "Checkpoint_icon";
            }
            m_ChapterNormalIcon.MakePixelPerfect();
        }
        else if (m_InfoType == InfoType.OutSide)
        {
            // 關卡圖示
            m_ChapterSpecialIcon.gameObject.SetActive(true);
            // Sprite name is the prefix plus the chapter number, for example chapter 4 gives
            // "G_button_04".
            m_ChapterSpecialIcon.spriteName = "G_button_0" + m_ChapterData.m_Chapter.ToString();
            // 關卡標題
            m_ChapterName.text = m_ChapterData.m_Name;
        }
        else if (m_InfoType == InfoType.Special)
        {
            // 關卡圖示
            m_ChapterSpecialIcon.gameObject.SetActive(true);
            m_ChapterSpecialIcon.spriteName = "H_button_0" + m_ChapterData.m_Chapter.ToString();
            // 關卡標題
            m_ChapterName.text = m_ChapterData.m_Name;
        }
    }

    /// <summary>
    /// The CG button starts hidden and is shown only for non-Dream chapters whose ID is below the
    /// player's ChapterLevel_General and which have a story entry. Example: level 1006 shows it for
    /// chapter 1005, while level 1005 does not.
    /// </summary>
    private void UpdateBtnCG()
    {
        m_CG_Button.gameObject.SetActive(false);

        if (m_ChapterData.m_Type == CSDatabase.CSChapterType.Dream)
            return;
        if (CSDataCenter.m_PKHallRoad.ChapterLevel_General <= m_ChapterData.m_ID)
            return;

        ArrayList story = CSDatabase.instance.GetStoryByID(1, m_ChapterData.m_ID);
        if (story == null)
            return;
        m_CG_Button.SetActive(true);
    }

    /// <summary>
    /// 評價星星強制顯示
    /// </summary>
    private bool UpdateStar()
    {
        // 評價星星
        if (m_ChapterData.m_PosType == 1)
        {
            m_EvaluateObject.SetActive(true);
            int Amount = 0;
            int index = 0;
            foreach (int i in m_ChapterData.m_Evaluate)
            {
                UISprite TempIcon = m_LevelEvaluate[index];
                if (i == 1 || i == 2)
                {
                    TempIcon.gameObject.SetActive(true);
                    Amount++;
                }
                else
                {
                    TempIcon.gameObject.SetActive(false);
                }
                index++;
            }
            if (Amount >= 2)
            {                
                return true;
            }
            return false;
        }
        m_EvaluateObject.SetActive(false);
        return false;
    }

    /// <summary>
    /// 顯示重置
    /// </summary>
    private void UpdateResetButton()
    {
        // 重置按鈕
        if (m_ChapterData.m_Mode == 0)
        {
            m_ResetButton.gameObject.SetActive(false);
        }
        else if (m_ChapterData.m_Mode == 1)
        {
            CSDatabase.CSCost Cost = CSDatabase.instance.GetCost(CSDatabase.CostType.ResetLevel);
            if ((m_ChapterData.m_Times - m_ChapterData.m_DayAccTimes == 0) && (m_ChapterData.m_DayResetTimes < Cost.m_Value.Count))
            {
                m_ResetButton.gameObject.SetActive(true);
            }
            else
            {
                m_ResetButton.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 挑戰次數
    /// </summary>
    private void UpdateTimes()
    {
        // 挑戰次數
        if (m_ChapterData.m_PosType == 0)//支線
        {
            m_ChapterPlayTimes.text = "1";
        }
        else
        {
            if (m_ChapterData.m_Times == 0)
            {
                m_ChapterPlayTimes.text = "∞";
            }
            else
            {
                m_ChapterPlayTimes.text = (m_ChapterData.m_Times - m_ChapterData.m_DayAccTimes).ToString() + "/" + m_ChapterData.m_Times.ToString();
            }
        }
    }

    /// <summary>
    /// 更新通關卷數量
    /// </summary>
    private void UpdateTicket()
    {
        // A missing ticket item is shown as zero tickets.
        CSDatabase.ItemInfo PassTicketInfo = CSDatabase.instance.GetPassTicket();
        if (PassTicketInfo == null)
        {
            m_Ticket.text = "x 0";
        }
        else
        {
            m_Ticket.text = "x " + PassTicketInfo.Amount.ToString();
        }
    }

    /// <summary>
    /// 關畢副關卡講解
    /// </summary>
    public void OnCloseInformation()
    {
        // Clears the item message first, then plays the panel hide effect; the panel is
        // deactivated only when the effect calls OnCloseInformationFinish.
        CSMessageItem.s_instance.OverItem(null);        
        CSUIsManager.s_PanelEffect(m_Panel, false, OnCloseInformationFinish);
    }

    /// <summary>
    /// 完成關閉副關卡講解
    /// </summary>
    public void OnCloseInformationFinish()
    {
        this.gameObject.SetActive(false);
        // Also marks the panel inactive in the UI manager's child list.
        CSUIsManager.s_SetChildList(this.gameObject, false);
    }    

    // 取得獎勵
    private ArrayList GetReward()
    {
        // 取得獎勵物件資料
        List<CSDatabase.RewardInfo> Info = CSDatabase.instance.GetChapterRewardOfIconById(m_ChapterData.m_ID);
        // Keeps the first reward for each item ID and drops later ones, for example IDs 10, 20, 10
        // become 10, 20. The check scans the whole kept list for every input, which is quadratic
        // but fine for short lists.
        ArrayList ItemList = new ArrayList();
        foreach (CSDatabase.RewardInfo i in Info)
        {
            bool Exit = false;
            foreach (CSDatabase.RewardInfo _info in ItemList)
            {
                if (_info.m_ID == i.m_ID)
                {
                    Exit = true;
                }
            }
            if (Exit)
            {
                continue;
            }
            ItemList.Add(i);
        }
        return ItemList;
    }

    /// <summary>
    /// Runs auto-pass with the count shown on the button; OnStraightClick below always runs it
    /// once.
    /// </summary>
    public void OnStraightCountClick()
    {
        DoStraightClick(m_CanStraightCount);
    }

    public void OnStraightClick()
    {
        DoStraightClick(1);
    }

    /// <summary>
    /// Checks in order: a non-positive count is ignored; a full daily limit (only when Times is
    /// positive) opens the reset offer; no ticket item returns silently; too few tickets shows a
    /// message with the ticket name; too little AP opens the AP dialog. Only then is the wait
    /// overlay shown and the request sent.
    /// </summary>
    private void DoStraightClick(int Count)
    {
        if (Count <= 0)
        {
            return;
        }
        // Stored before the checks so the response handler charges the same count that is sent.
        m_DoStraightCount = Count;
        // 檢查挑戰次數
        if (m_ChapterData.m_Times > 0)
        {
            if (m_ChapterData.m_DayAccTimes >= m_ChapterData.m_Times)
            {
                ShowReset(Localization.Get("Message_BattleTimesFull"));
                return;
            }
        }

        // 檢查評星強制通關卷
        CSDatabase.ItemInfo TicketInfo = CSDatabase.instance.GetPassTicket();
        if (TicketInfo == null)
        {
            return;
        }
        if(TicketInfo.Amount - m_DoStraightCount < 0)
        {
            string Mes = Localization.Get("Message_NotEnough");
            Mes = Mes.Replace("##", TicketInfo.m_name);
            CSMessageDisplay.s_instance.OnMessageDisplay(Mes, 3);
            return;
        }
        // 檢查體力
        if (!CheckAP(Count))
        {
            return;
        }
        CSMessageWaitServer.s_instance.SetVisible(true);
        // Stays null when connected; offline, it carries the values the response would hold.
        Hashtable Debug = null;
        if(CSNetworkManager.s_NowNetwork.m_Connection == false)
        {
            Debug = new Hashtable();
            ArrayList ArrayReward = new ArrayList();
            ArrayList Rewards = GetReward();
            foreach (CSDatabase.RewardInfo Info in Rewards)
            {
                ArrayList Temp = new ArrayList();
                Temp.Add(Info.m_ID);
                // Offline rewards scale with the run count, for example amount 2 over 3 runs gives
                // 6.
                Temp.Add(Info.m_Amount * m_DoStraightCount);
                ArrayReward.Add(Temp);
            }
            Debug.Add("ap", CSDataCenter.m_PKHallRoad.AP - (m_ChapterData.m_AP_Need * m_DoStraightCount));
            Debug.Add("ap_time", CSDataCenter.m_PKHallRoad.APLastAddTime * 1000);
            int ReceiveExp = m_ChapterData.m_Exp_Hallroad * m_DoStraightCount;
            // 計算角色升級
            int Temp_lv = CSDataCenter.m_PKHallRoad.LV;
            int Temp_exp = CSDataCenter.m_PKHallRoad.Exp + ReceiveExp;
            int Temp_MaxExp = CSDatabase.instance.GetHallroadExp(Temp_lv);
            // Rolls experience over level thresholds. Example: LV 5, Exp 80, gaining 50 gives 130;
            // if level 5 needs 100, this becomes LV 6 with 30, and it stops once the rest is not
            // above the next threshold. A value exactly equal to the threshold does not level up.
            while (Temp_exp > Temp_MaxExp)
            {
                Temp_lv += 1;
                Temp_exp -= Temp_MaxExp;
                Temp_MaxExp = CSDatabase.instance.GetHallroadExp(Temp_lv);
            }
            Debug.Add("player_lv", Temp_lv);
            Debug.Add("player_exp", Temp_exp);
            Debug.Add("get_player_exp", ReceiveExp);
            // Offline gold is random from 1000 to 4999, since the int overload of Random.Range
            // excludes its upper bound.
            int Temp_gold = Random.Range(1000, 5000);
            Debug.Add("gold", Temp_gold);
            Debug.Add("res", 0);
            Debug.Add("reward", ArrayReward);
        }       
        ArrayList RateList = CSGlobalScript.s_SendPacketRate();
        StraightAheadChapterC2S.Send(m_ChapterData.m_ID.ToString(), 1, m_DoStraightCount, RateList, Debug);
    }

    public void StraigChapterFinish(int error, CSRespondData.StraightAheadChapterResult result)
    {
        // The wait overlay is closed on both success and error.
        CSMessageWaitServer.s_instance.SetVisible(false);
        if (error == 0)
        {            
            PacketHallRoad TempHallroad = CSDataCenter.m_PKHallRoad;
            TempHallroad.Coin_General += result.gold;
            // AP and level are saved to the game-manager statics before they are overwritten with
            // the server values at the next lines; reversing the order would record the new values
            // as "before".
            CSGameManager.s_PKHallRoadApBefore = TempHallroad.AP;
            CSGameManager.s_PKHallRoadLevelBefore = TempHallroad.LV;
            TempHallroad.AP = result.ap;
            TempHallroad.APLastAddTime = result.ap_time;
            TempHallroad.LV = result.player_lv;
            TempHallroad.Exp = result.player_exp;
            CSGameManager.s_PKHallRoadLevelAfter = TempHallroad.LV;
            for (int i = 0; i < result.reward.Count; i++)
            {
                CSRespondData.Reward Info = result.reward[i];
                CSDatabase.instance.SetItemData(Info.id, Info.amount);
            }
            // Daily runs and tickets are adjusted locally by the stored request count, not by
            // values from the response.
            m_ChapterData.m_DayAccTimes += m_DoStraightCount;
            m_MapReward.OnMessageDisplay(result, m_ChapterData);
            CSDatabase.ItemInfo TicketInfo = CSDatabase.instance.GetPassTicket();
            // Assumes the ticket item exists, which DoStraightClick checked before sending.
            TicketInfo.Amount -= m_DoStraightCount;
            ShowUI();            
        }
        else
        {
            // Error text is looked up by the code, for example error 3 uses the key
            // "StraightAheadChapter_3".
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("StraightAheadChapter_"+error), 3);
        }
    }

    public void OnResetClick()
    {
        ShowReset(string.Empty);
    }

    /// <summary>
    /// 顯示重置按鈕
    /// </summary>
    /// <param name="Text">顯示文字</param>
    public void ShowReset(string Text)
    {
        CSDatabase.CSCostData ResetCost = CSDatabase.instance.GetCostDataByIndex(CSDatabase.CostType.ResetLevel, m_ChapterData.m_DayResetTimes, true);
        int Times = CSDataCenter.s_instance.m_VIP.m_LevelRestartTimes - m_ChapterData.m_DayResetTimes;
        string Mes = Localization.Get("Message_BuyBattleTime");
        Mes = Mes.Replace("##", CSMessage.s_Color + ResetCost.m_Cost.ToString() + "[-]");
        Mes = Mes + "\n(" + Localization.Get("Mes_BuyTimes") + ")";
        Mes = Mes.Replace("##", CSMessage.s_Color + Times.ToString() + " / " + CSDataCenter.s_instance.m_VIP.m_LevelRestartTimes.ToString() + "[-]");
        Mes = CSMessage.s_Color + Text + "[-]\n" + Mes;
        CSMessageChoose.s_instance.OnMessageDisplay(Mes, ClcikResetOK, null);
    }

    private void ClcikResetOK()
    {
        CSDatabase.CSCostData ResetCost = CSDatabase.instance.GetCostDataByIndex(CSDatabase.CostType.ResetLevel, m_ChapterData.m_DayResetTimes, true);
        // Not enough virtual coin opens the purchase prompt instead of sending a request.
        if (CSDataCenter.m_PKHallRoad.Coin_Virtual - ResetCost.m_Cost < 0)
        {
            CSUIsManager.s_Load_Ask_IAP(null);
            return;
        }
        int Times = CSDataCenter.s_instance.m_VIP.m_LevelRestartTimes - m_ChapterData.m_DayResetTimes;
        // The VIP limit check is made here on confirm, not in ShowReset, so the prompt can show
        // even with zero left.
        if (Times <= 0)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("BuyTimesFull"), 3);
            return;
        }
        CSMessageWaitServer.s_instance.SetVisible(true);
        Hashtable Debug = null;
        if (CSNetworkManager.s_NowNetwork.m_Connection == false)
        {
            Debug = new Hashtable();
            Debug.Add("res", 0);
            Debug.Add("coin", ResetCost.m_Cost);
            // Offline, the next reset's cost is looked up at the following index, using 0 when
            // there is none.
            ResetCost = CSDatabase.instance.GetCostDataByIndex(CSDatabase.CostType.ResetLevel, m_ChapterData.m_DayResetTimes + 1, true);
            if (ResetCost != null)
            {
                Debug.Add("next_coin", ResetCost.m_Cost);
            }
            else
            {
                Debug.Add("next_coin", 0);
            }
            Debug.Add("refresh_times", m_ChapterData.m_DayResetTimes + 1);
        }
        RestartChapterC2S.Send(m_ChapterData.m_ID.ToString(), Debug);
    }

    public void RestartChapterFinish(int error, CSRespondData.RestartChapter result)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);
        if (error == 0)
        {   
            m_ResetButton.SetActive(false);
            // A reset restores all daily runs; the coin charged and the new reset count come from
            // the response.
            m_ChapterData.m_DayAccTimes = 0;
            if (CSTalkingData.s_instance != null)
            {
                // The purchase is reported only when the analytics instance exists.
                CSTalkingData.s_instance.OnPurchase("RestartChapter", result.coin, 1);
            }
            CSDataCenter.m_PKHallRoad.Coin_Virtual -= result.coin;
            m_ChapterData.m_DayResetTimes = result.refresh_times;
            ShowUI();            
            return;
        }
        else 
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("RestartChapter_" + error), 3);
        }
    }

    public void OnBeginClick()
    {
        // The tutorial click is registered before any check, so it counts even when entry is
        // refused.
        CSTutorialManager.Instance.Click();
        // Level gate: the message reads the localized requirement, the needed level, then the
        // localized unlock word.
        if (CSDataCenter.m_PKHallRoad.LV < m_ChapterData.m_UnlockLv)
        {
            string Lv = Localization.Get("Gym Lv Req:");
            string UnLock = Localization.Get("Unlock");
            string Mes = string.Format("{0} {1} {2}", Lv, m_ChapterData.m_UnlockLv, UnLock);
            CSMessageDisplay.s_instance.OnMessageDisplay(Mes, 3);
            return;
        }
        if (m_InfoType == InfoType.Normal)
        {
            // Normal chapters are limited only when Times is positive; Special and OutSide use
            // per-chapter remaining counts, where zero or less blocks entry.
            if (m_ChapterData.m_Times > 0)
            {
                if (m_ChapterData.m_DayAccTimes >= m_ChapterData.m_Times)
                {
                    ShowReset(Localization.Get("Message_BattleTimesFull"));
                    return;
                }
            }
        }
        else if (m_InfoType == InfoType.Special)
        {
            if (CSDataCenter.s_instance.m_SpecialTimes[m_ChapterData.m_Chapter] <= 0)
            {
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Message_BattleTimesFull"), 3);
                return;
            }
        }
        else if (m_InfoType == InfoType.OutSide)
        {
            if (CSDataCenter.s_instance.m_OutSideTimes[m_ChapterData.m_Chapter] <= 0)
            {
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Message_BattleTimesFull"), 3);
                return;
            }
        }
        // One run's AP must be available before battle starts.
        if (!CheckAP(1))
        {
            return;
        }
        InitBattleUI();
    }

    private void InitBattleUI()
    {
        // Deactivating the panel also unsubscribes the response handlers through OnDisable.
        this.gameObject.SetActive(false);
        bool ShowStory = CSDataManager.s_instance.GetShowStory();
        // During the tutorial, the chapter whose ID minus mode equals this fixed value skips the
        // story whatever the setting is.
        if (CSTutorialManager.Instance.IsInTutorial() && (m_ChapterData.m_ID - m_ChapterData.m_Mode == 1001030))
        {
            ShowStoryEnd();
            return;
        }
        if (ShowStory)
        {
            // ShowStoryEnd is passed as the callback, so loading and the fight start after the
            // story closes.
            CSInterfaceStory.Show(m_ChapterData.m_ID, 0, ShowStoryEnd);
        }
        else
        {
            ShowStoryEnd();
        }
    }

    private void ShowStoryEnd()
    {
        CSInterfaceBattleLoading.s_instance.SetVisible(true, null, false);
        EnterFight();
    }

    /// <summary>
    /// 設定戰鬥資料
    /// </summary>
    private void LoadBody()
    {
        // The fight scene reads these statics, which is why OnOpenInformation sets them before
        // anything else.
        CSGameManager.s_ChapterData = m_ChapterData;
        CSGameManager.s_FightingNpcInfo = CSDatabase.instance.GetNpcInfoById(m_ChapterData.m_NPCID);
    }

    /// <summary>
    /// 進入戰鬥
    /// </summary>
    private void EnterFight()
    {
        string LoadScene = string.Empty;
        if (m_InfoType == InfoType.Normal)
        {
            LoadScene = "InterfaceMapGeneral";
        }
        else if (m_InfoType == InfoType.Special)
        {
            LoadScene = "InterfaceSpecial";
        }
        else if (m_InfoType == InfoType.OutSide)
        {
            LoadScene = "InterfaceOutSideGame";
        }
        // Loads the fight interface together with the map interface for the current type; a type
        // outside the three would pass an empty name.
        CSUIsManager.s_LoadMainUI("InterfaceFighting", LoadScene, null);
    }

    /// <summary>
    /// 檢查體力
    /// </summary>
    /// <returns>true是體力足夠</returns>
    private bool CheckAP(int Count)
    {
        // Example: AP 25, need 10, count 3 leaves -5, so the AP dialog opens and false is
        // returned. ShowUI is passed as its callback so the panel refreshes after the dialog.
        if (CSDataCenter.m_PKHallRoad.AP - (m_ChapterData.m_AP_Need * Count) < 0)
        {
            CSMessageChooseAP.s_instance.OnMessageDisplay(ShowUI);
            return false;
        }
        return true;
    }

    public void IconPress_0()
    {
        IconPress("1");
    }

    public void IconPress_1()
    {
        IconPress("2");
    }

    public void IconPress_2()
    {
        IconPress("3");
    }

    private void IconPress(string Index)
    {
        m_EvaluateDescription.SetActive(true);
        // Index "1" to "3" builds the keys "Evaluate1" and "Evaluate1D": a green title line above
        // white description text.
        string TempText = "[00FF00]" + Localization.Get("Evaluate" + Index) + "[-]\n";
        TempText += "[FFFFFF]" + Localization.Get("Evaluate" + Index +"D") + "[-]";
        m_EvaluateDescriptionText.text = TempText;
    }

    private void IconRelease()
    {
        m_EvaluateDescription.SetActive(false);
    }

    public void ClickCG()
    {
        CSInterfaceStory.Show(m_ChapterData.m_ID, 1);
    }

    /// <summary>
    /// 顯示圖鑑訡息
    /// </summary>
    public void ClickBlueprint()
    {
        // Shows the blueprint panel; its content is handled by CSMapBlueprint.
        m_MapBlueprint.Show();
    }
}
