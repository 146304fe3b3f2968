/*
 * Runs the coin-exchange panel, where virtual coin is spent for general coin with a random
 * multiplier. Start captures the label colour and calls Init, which works out the remaining uses
 * and the price of the next exchange. ClickChange sends the request, or builds a simulated server
 * reply when there is no connection. The reply comes back through GoldFingerS2C.onRespond into
 * ClickChangeOK, which updates both coin balances and the stored use count, then plays an effect.
 * When the effect ends, PlayEnd calls Init again so the next price and count are shown.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween.Core;
using System;

//*******************************
//洗幣
//*******************************
public class CSInterfaceChangeCoin : MonoBehaviour
{
    public static CSInterfaceChangeCoin s_instance;

    public UIPanel m_Panel;
    public UILabel m_Times;
    public UILabel m_Virtual_Value;
    public UILabel m_General_Value;
    public UILabel m_Virtual_Value_R;
    public UILabel m_General_Value_R;
    public UILabel m_NowCoinG;
    public UILabel m_NowCoinV;
    public GameObject m_Result;
    public GameObject m_ChangeBtn;
    public GameObject m_Info;

    public UILabel m_Combo_Value;
    public CSPlayEffect m_Effect_Coin;
    public CSPlayEffect m_Effect_Combo;

    private CSDatabase.CSCost m_Cost;
    private CSDatabase.CSCostData m_CostData;
    private Color m_Color;

    void Awake()
    {
        // Static handle to the open panel; cleared in OnDestroy so callers never reach a destroyed
        // instance.
        s_instance = this;
    }

    void OnDestroy()
    {
        s_instance = null;
    }

    void Start()
    {
        // The colour set in the editor is kept for the BBCode wrapper built in Init before the
        // label itself is turned white, so Init depends on Start having run.
        m_Color = m_Times.color;
        m_Times.color = Color.white;
        m_NowCoinV.text = CSDataCenter.m_PKHallRoad.Coin_Virtual.ToString();

        Init();
        m_Result.SetActive(false);
    }

    void OnEnable()
    {
        // Subscribed on enable and removed on disable, so a panel that is re-enabled never handles
        // one response twice.
        GoldFingerS2C.onRespond += ClickChangeOK;
    }

    void OnDisable()
    {
        GoldFingerS2C.onRespond -= ClickChangeOK;
    }

    public void Init()
    {
        m_Cost = CSDatabase.instance.GetCost(CSDatabase.CostType.ChangeCoin);
        String Times = Localization.Get("ChangeTimes");
        // Remaining uses are the VIP allowance minus uses so far. Example: allowance 5 with 2 used
        // shows "3/5", with the 3 in red.
        Int32 RemainTimes = CSDataCenter.s_instance.m_VIP.m_ChangeCoinTimes - m_Cost.m_Times;
        Times = Times + " [FF0000]" + RemainTimes.ToString() + "[-]/";
        Times += CSDataCenter.s_instance.m_VIP.m_ChangeCoinTimes.ToString();

        Times = CSColor.GetBBCode(m_Color) + "(" + Times + ")[-]";

        m_Times.text = Times;

        m_CostData = CSDatabase.instance.GetCostData(CSDatabase.CostType.ChangeCoin, true);

        // With no uses left, the price info and the button stay hidden. Because PlayEnd
        // re-activates the button before calling Init, this branch hides it again after the last
        // use.
        if (RemainTimes <= 0)
        {
            m_Info.SetActive(false);
            m_ChangeBtn.SetActive(false);
        }
        else
        {
            m_Virtual_Value.text = m_CostData.m_Cost.ToString();
            m_General_Value.text = m_CostData.m_Value.ToString();
        }

        m_NowCoinG.text = CSDataCenter.m_PKHallRoad.Coin_General.ToString();
    }

    public void ClickClose()
    {
        CSTutorialManager.Instance.Click(float.MaxValue);
        CSTutorialManager.Instance.DoTutorial(null);

        CSUIsManager.s_PanelEffect(m_Panel, false, CloseFinish);
    }

    public void CloseFinish()
    {
        // Destroy takes effect at the end of the frame, so this.gameObject can still be passed to
        // s_SetChildList on the next line.
        Destroy(this.gameObject);
        CSUIsManager.s_SetChildList(this.gameObject, false);
        Resources.UnloadUnusedAssets();
    }

    public void ClickChange()
    {
        // 判斷金錢是否足夠
        if (CSDataCenter.m_PKHallRoad.Coin_Virtual - m_CostData.m_Cost < 0)
        {
            CSUIsManager.s_Load_Ask_IAP(null);
            CSTutorialManager.Instance.TutorialEnd(true);
            return;
        }
        CSTutorialManager.Instance.Click(float.MaxValue);
        CSTutorialManager.Instance.DoTutorial(null);

        CSMessageWaitServer.s_instance.SetVisible(true);
        Hashtable Simulation = null;

        // Offline mode builds a reply shaped like the server's. Random.Range with ints excludes
        // its upper bound, so Combo is 1 to 10. Example: Combo 3 sends magnification 300 and a
        // payout of three times the base value.
        if(CSNetworkManager.s_NowNetwork.m_Connection == false)
        {
            Simulation = new Hashtable();
            Simulation.Add("res", "0");
            Simulation.Add("coin", m_CostData.m_Cost);

            CSDatabase.CSCostData NextCost = CSDatabase.instance.GetCostDataByIndex(CSDatabase.CostType.ChangeCoin, m_Cost.m_Times + 1, true);

            Simulation.Add("next_coin", NextCost.m_Cost);

            Int32 Combo = UnityEngine.Random.Range(1, 11);
            Simulation.Add("magnification", Combo*100);
            Simulation.Add("give", m_CostData.m_Value);
            Simulation.Add("actual_give_gcoin", m_CostData.m_Value * Combo);
            Simulation.Add("gold_finger_times", m_Cost.m_Times + 1);
        }

        GoldFingerC2S.Send(Simulation);
    }

    private void ClickChangeOK(Int32 Error, CSRespondData.GoldFinger CostData)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);

        if (Error != 0)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("GoldFinger_" + Error), 3.0f);
            return;
        }

        m_Virtual_Value_R.text = CostData.coin.ToString();
        m_General_Value_R.text = CostData.actual_give_gcoin.ToString();

        // The client applies the charged cost and payout to its own cached balances from the
        // reply's numbers.
        CSDataCenter.m_PKHallRoad.Coin_Virtual -= CostData.coin;
        m_NowCoinV.text = CSDataCenter.m_PKHallRoad.Coin_Virtual.ToString();

        if (CSTalkingData.s_instance != null)
        {
            CSTalkingData.s_instance.OnPurchase("GoldFinger"
                    , CostData.coin
                    , 1);
        }

        CSDataCenter.m_PKHallRoad.Coin_General += CostData.actual_give_gcoin;

        m_Combo_Value.text = "x " + CostData.magnification;

        CSDatabase.instance.SetCostTimes(CSDatabase.CostType.ChangeCoin, CostData.gold_finger_times);

        m_ChangeBtn.SetActive(false);
        m_Result.SetActive(true);

        // A magnification of 1 or less plays only the coin effect. Otherwise the combo effect also
        // plays, and PlayEnd is attached to whichever effect runs last.
        if (CostData.magnification <= 1)   // 無COMBO
        {
            m_Effect_Coin.Play(PlayEnd);
            m_Effect_Combo.gameObject.SetActive(false);
        }
        else
        {
            m_Effect_Coin.Play(null);

            m_Effect_Combo.gameObject.SetActive(true);
            m_Effect_Combo.Play(PlayEnd);
        }
    }

    private void PlayEnd()
    {
        m_ChangeBtn.SetActive(true);
        Init();
    }
}
