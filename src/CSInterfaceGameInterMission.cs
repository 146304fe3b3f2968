/*
 * Runs the break between rounds. The same EffectCallback alternately enters and leaves the break,
 * keyed by m_InterMissionEffectIndex, and on entry shows either a paid heal offer or a leave
 * button. A heal purchase goes from ClickSpend through a confirmation to SendBuyBlood, and the
 * reply arrives in ReceiveBuyBlood through the event subscribed in OnEnable. While the break is
 * active, ResetMessage and RunMessage call each other through tween callbacks to scroll random
 * loading tips across the screen.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System;
using System.Collections;
using UnityEngine;

public class CSInterfaceGameInterMission : MonoBehaviour
{
    [SerializeField]
    private CSPlayEffect m_GameInterMission;
    [SerializeField]
    private GameObject m_OtherUI;
    [SerializeField]
    private UILabel m_MessageContent;
    [SerializeField]
    private GameObject m_SpendUI;
    [SerializeField]
    private GameObject m_Btn_Leave;
    [SerializeField]
    private UILabel m_CurrentCoin;
    [SerializeField]
    private UILabel m_TotalPrice;
    [SerializeField]
    private UILabel m_DayUseTime;
    private CSRoleStateManager m_RoleEnemy;
    private CSRoleStateManager m_RolePlayer;
    private CSDatabase.MessageInfo m_MessageInfo;
    private int m_InterMissionEffectIndex;
    private bool m_RunMessageEnable;
    private CSDatabase.CSCostData m_CostData;

    #region Unity methods

    /// <summary>
    /// The handler is removed in OnDisable, so a disabled panel does not react to purchase replies.
    /// </summary>
    private void OnEnable()
    {
        BuyBloodS2C.onRespond += ReceiveBuyBlood;
    }

    private void OnDisable()
    {
        BuyBloodS2C.onRespond -= ReceiveBuyBlood;
    }

    private void Start()
    {
        m_RoleEnemy = CSEnemyStateManager.s_instance;
        m_RolePlayer = CSPlayerStateManager.s_instance;
        m_OtherUI.SetActive(false);
        // The cost is read once here, and both the displayed price and the coin check in
        // ClickSpend use this value.
        m_CostData = CSDatabase.instance.GetCostData(CSDatabase.CostType.BuyBlood, true);
    }

    #endregion Unity methods

    public void EffectCallback()
    {
        // Index 0 means the break is not active: this call enters it, and the next call leaves it.
        if (m_InterMissionEffectIndex == 0)
        {
            m_RunMessageEnable = true;
            m_InterMissionEffectIndex = 1;
            ResetMessage();
            CSGameManager.s_instance.OnGameInterMissionStartEvent();
            m_OtherUI.SetActive(true);
            if (CSInterfaceGame.s_Instance != null)
            {
                CSInterfaceGame.s_Instance.ModeCommand(COMMAND_STATE.None);
            }
            // CheckSpend decides which one of the spend offer and the leave button is shown.
            SpendUIEnable(CheckSpend == true);
            m_Btn_Leave.SetActive(!CheckSpend);
            
            if (m_CostData != null)
            {
                m_TotalPrice.text = m_CostData.m_Cost.ToString();
            }
            m_CurrentCoin.text = CSDataCenter.m_PKHallRoad.Coin_Virtual.ToString();
            m_DayUseTime.text = (CSColor.GetBBCode(0xff, 200, 0) + Localization.Get("DayUseTimes")) + "\t" + ((CSColor.GetBBCode(0xff, 0, 0) + CSDatabase.instance.GetCost(CSDatabase.CostType.BuyBlood).m_Times));
        }
        else
        {
            // Clearing the flag stops the tip loop at its next tween callback.
            m_RunMessageEnable = false;
            m_InterMissionEffectIndex = 0;
            CSGameManager.s_instance.OnGameInterMissionLeaveEvent();
            m_OtherUI.SetActive(false);
            if (CSInterfaceGame.s_Instance != null)
            {
                CSInterfaceGame.s_Instance.ModeCommand(CSCommandManager.s_CommandState);
            }
        }
    }

    /// <summary>
    /// True only when durability is at or below 70 percent in a Normal, Special or OutSide chapter.
    /// For example, PercentDurable 0.5 in a Normal chapter offers the heal, while 0.8 never does.
    /// </summary>
    private bool CheckSpend
    {
        get
        {
            if (CSGameManager.s_instance.m_RolePlayer.m_RoleData.PercentDurable > 0.7f)
            {
                return false;
            }
            if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Noraml)
            {
                return true;
            }
            if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.Special)
            {
                return true;
            }
            if (CSGameManager.s_ChapterData.m_Type == CSDatabase.CSChapterType.OutSide)
            {
                return true;
            }
            return false;
        }
    }

    public void PlayEffect(Action PlayEndCB)
    {
        m_GameInterMission.Play(PlayEndCB, false, float.MaxValue, true);
    }

    public void ClickInterMissionEnd()
    {
        // Ignored outside an active break.
        if (m_InterMissionEffectIndex == 0)
        {
            return;
        }
        if (CSInterfaceGame.s_Instance != null)
        {
            CSInterfaceGame.s_Instance.HideAutoRoundTime();
        }
        CSGameManager.s_instance.OnGameInterMissionEndEvent();
        m_RoleEnemy.OnGameInterMissionEndEvent();
        m_RolePlayer.OnGameInterMissionEndEvent();
    }

    public void ClickSpend()
    {
        if (m_CostData != null)
        {
            // With 50 coins and a cost of 80 the balance would go negative, so the purchase prompt
            // opens instead of the confirmation.
            if ((CSDataCenter.m_PKHallRoad.Coin_Virtual - m_CostData.m_Cost) < 0)
            {
                CSUIsManager.s_Load_Ask_IAP();
            }
            else
            {
                string confirmationWindowText = Localization.Get("Store_Buy");
                CSMessageChoose.s_instance.OnMessageDisplay(confirmationWindowText, SendBuyBlood, null);
            }
        }
    }

    private void SendBuyBlood()
    {
        CSMessageWaitServer.s_instance.SetVisible(true);
        Hashtable hashTable = null;
        // Without a connection a reply is built locally, holding result 0, the next purchase count
        // and the costs of the next two purchases. When connected, the hashtable stays null.
        if (!CSNetworkManager.s_NowNetwork.m_Connection)
        {
            CSDatabase.CSCostData nextData = CSDatabase.instance.GetCostDataByIndex(CSDatabase.CostType.BuyBlood, CSDatabase.instance.GetCost(CSDatabase.CostType.BuyBlood).m_Times + 1, false);
            CSDatabase.CSCostData afterNextData = CSDatabase.instance.GetCostDataByIndex(CSDatabase.CostType.BuyBlood, CSDatabase.instance.GetCost(CSDatabase.CostType.BuyBlood).m_Times + 2, false);
            hashTable = new Hashtable();
            hashTable.Add("res", "0");
            hashTable.Add("times", CSDatabase.instance.GetCost(CSDatabase.CostType.BuyBlood).m_Times + 1);
            hashTable.Add("need_coin", nextData.m_Cost);
            hashTable.Add("next_coin", afterNextData.m_Cost);
        }
        // The round timer is paused during the request and resumed when the reply arrives.
        CSInterfaceGameRoundTime.s_Update = false;
        BuyBloodC2S.Send(hashTable);
    }

    private void ReceiveBuyBlood(int Error, CSRespondData.ExchangeBloodData ResultData)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);
        if (Error != 0)
        {
            // The error code selects the localized text, so error 2 reads key BuyBlood_2. The
            // round timer resumes on failure as well as on success.
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("BuyBlood_" + Error), 3f);
            CSInterfaceGameRoundTime.s_Update = true;
        }
        else
        {
            CSDatabase.instance.SetCostTimes(CSDatabase.CostType.BuyBlood, ResultData.times);
            CSDataCenter.m_PKHallRoad.Coin_Virtual -= ResultData.need_coin;
            if (CSTalkingData.s_instance != null)
            {
                CSTalkingData.s_instance.OnPurchase("BuyBlood", ResultData.need_coin, 1);
            }
            float durableLimit = CSGameManager.s_instance.m_RoleFightInfo[ROLE_TYPE.PLAYER].m_DurableLimit;
            // Durability and blood are both set to 80 percent of the durability limit, for example
            // 800 for a limit of 1000, rather than added to the current value.
            CSGameManager.s_instance.m_RoleFightInfo[ROLE_TYPE.PLAYER].Durable = durableLimit * 0.8f;
            CSGameManager.s_instance.m_RoleFightInfo[ROLE_TYPE.PLAYER].Blood = durableLimit * 0.8f;
            // After a purchase the offer is replaced by the leave button.
            SpendUIEnable(false);
            m_Btn_Leave.SetActive(true);
            CSInterfaceGameRoundTime.s_Update = true;
        }
    }

    public void RunMessage()
    {
        if (m_RunMessageEnable)
        {
            m_MessageContent.pivot = UIWidget.Pivot.BottomRight;
            // Anchored at its right edge, the label slides to minus the screen width over 10 s,
            // then ResetMessage picks the next tip.
            CSCommonFunctionScript.LocalMoveTo(m_MessageContent.gameObject.transform, new Vector3((float)(Screen.width * -1), 0f, 0f), 10f, EaseType.Linear, new TweenDelegate.TweenCallback(ResetMessage));
        }
    }

    public void ResetMessage()
    {
        if (m_RunMessageEnable)
        {
            m_MessageInfo = CSDatabase.instance.GetRandomMessageInfo(CSDatabase.MessageInfoType.Loading);
            m_MessageContent.text = m_MessageInfo.m_content;
            m_MessageContent.pivot = UIWidget.Pivot.BottomLeft;
            // Anchored at its left edge, the label jumps at once to the right screen edge and then
            // starts RunMessage, closing the loop.
            CSCommonFunctionScript.LocalMoveTo(m_MessageContent.gameObject.transform, new Vector3((float)Screen.width, 0f, 0f), 0f, EaseType.EaseInSine, new TweenDelegate.TweenCallback(RunMessage));
        }
    }

    public void SpendUIEnable(bool enable)
    {
        m_SpendUI.SetActive(enable);
    }
}
