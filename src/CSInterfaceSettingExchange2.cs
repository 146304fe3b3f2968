/*
 * Lets the player type a redemption code, sends it to the server and applies the answer. Currency
 * totals, items, level and action points are updated, and each gain is laid out as an icon in a
 * scroll view. The reply handler is attached only while the component is enabled, so a reply
 * arriving while the panel is hidden is not handled here. ClickExchange checks the code length,
 * removes the previous result icons and then sends. CodeRedemptioResult consumes the reply and
 * ends in ShowReward. Without a network connection the send carries a locally built reply table
 * instead of null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CSInterfaceSettingExchange2 : MonoBehaviour
{
    [SerializeField] private UIPanel m_Panel;
    [SerializeField] private GameObject m_ExchangeResult;
    [SerializeField] private UIInput m_ExchangeInput;
    #region ItemData
    [SerializeField] private GameObject m_ItemPrefab;
    [SerializeField] private UIScrollView m_ItemScrollView;
    /// <summary>
    /// Holds the GameObjects created by ShowReward so that Clear can destroy them before the next
    /// exchange.
    /// </summary>
    private ArrayList m_DataList = new ArrayList();
    #endregion
    private void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable ties reply handling to the panel being
        // active; Hide deactivates the object and so also detaches the handler.
        CodeRedemptionS2C.onRespond += CodeRedemptioResult;
    }
    private void OnDisable()
    {
        CodeRedemptionS2C.onRespond -= CodeRedemptioResult;
    }
    public void Show()
    {
        gameObject.SetActive(true);
        // Plays the panel's open effect; the result area is then hidden so an earlier redemption's
        // rewards are not shown on reopening.
        CSUIsManager.s_PanelEffect(m_Panel, true);
        m_ExchangeResult.SetActive(false);
        m_ExchangeInput.defaultText = Localization.Get("Setting_ExchangeNote");
    }
    public void ClickCancel()
    {
        CSMessageItem.s_instance.OnMessageHide();
        // Hide runs as the callback once the closing effect ends, so the object stays active until
        // the animation completes.
        CSUIsManager.s_PanelEffect(m_Panel, false, Hide);
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }
    public void ClickExchange()
    {
        CSMessageItem.s_instance.OnMessageHide();
        // Only a code whose length equals the input's character limit is sent; for example, with a
        // limit of 10 a 9-character entry shows the error message instead.
        if(m_ExchangeInput.value.Length != m_ExchangeInput.characterLimit)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Setting_ExchangeError1"), 3);
        }else
        {
            // Old reward icons are destroyed first, so the new ones start again at x = 0 in
            // ShowReward.
            Clear();
            DoExchange();
        }
    }
    public void AddItem()
    {
        // The wait overlay stays up until CodeRedemptioResult hides it.
        CSMessageWaitServer.s_instance.SetVisible(true);
        Hashtable ht = null;
        // With no connection, a full reply table is built from the current hall data and passed to
        // Send; when connected, ht stays null.
        if(CSNetworkManager.s_NowNetwork.m_Connection == false)
        {
            ArrayList rewardlist = new ArrayList();
            
            ArrayList vcoinlist = new ArrayList();
            
            vcoinlist.Add(100);
            vcoinlist.Add(200);
            vcoinlist.Add(300);
            vcoinlist.Add(100);
            
            ht = new Hashtable() { {"res", 0} ,
            {"lv",CSDataCenter.m_PKHallRoad.LV } ,
            {"exp",CSDataCenter.m_PKHallRoad.Exp } ,
            {"ap",CSDataCenter.m_PKHallRoad.AP } ,
            {"ap_time",CSDataCenter.m_PKHallRoad.APLastAddTime*1000} ,
            {"reward",rewardlist},
            {"vcoin",vcoinlist},
            {"give_exp",0},
            {"give_ap",0},
            };
            
            
        }
        // Sends a fixed code string rather than the typed value, with the same offline table as
        // DoExchange.
        CodeRedemptionC2S.Send("0103501", ht);
    }
    private void DoExchange()
    {
        CSMessageWaitServer.s_instance.SetVisible(true);
        Hashtable ht = null;
        if(CSNetworkManager.s_NowNetwork.m_Connection == false)
        {
            ArrayList rewardlist = new ArrayList();
            
            ArrayList vcoinlist = new ArrayList();
            
            vcoinlist.Add(100);
            vcoinlist.Add(200);
            vcoinlist.Add(300);
            vcoinlist.Add(100);
            
            ht = new Hashtable() {{ "res", 0 }  ,
            {"lv",CSDataCenter.m_PKHallRoad.LV } ,
            {"exp",CSDataCenter.m_PKHallRoad.Exp } ,
            {"ap",CSDataCenter.m_PKHallRoad.AP } ,
            {"ap_time",CSDataCenter.m_PKHallRoad.APLastAddTime*1000} ,
            {"reward",rewardlist},
            {"vcoin",vcoinlist},
            {"give_exp",0},
            {"give_ap",0},
            };
        }
        // Sends the typed code; the reply arrives through CodeRedemptionS2C.onRespond.
        CodeRedemptionC2S.Send(m_ExchangeInput.value , ht);
    }
    public void CodeRedemptioResult(int Error,CSRespondData.CodeRedemptionData Result)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);
        // A nonzero error selects a localized message by its number, e.g. error 5 looks up
        // "CodeRedemption_5".
        if(Error != 0)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get(string.Concat("CodeRedemption_" , Error)) , 3);
            
        }
        else
        {
            m_ExchangeResult.SetActive(true);
            m_ExchangeInput.value = string.Empty;
            // Currency gains are added to the stored totals, while level, experience and AP
            // further down are replaced outright by the server's values.
            CSDataCenter.m_PKHallRoad.Coin_General += Result.gcoin;
            CSDataCenter.m_PKHallRoad.Coin_Virtual += Result.vcoin;
            CSDataCenter.m_PKHallRoad.Coin_PVP += Result.pcoin;
            CSDataCenter.m_PKHallRoad.Coin_Elite +=Result.ecoin;

            if(CSTalkingData.s_instance != null &&  Result.vcoin > 0)
            {
                CSTalkingData.s_instance.OnReward("CodeRedemption", Result.vcoin);
            }

            List<CSDatabase.RewardInfo> RewardInfoList = new List<CSDatabase.RewardInfo>();
            // Each item reward is stored in the database and also listed for display with its
            // original id and amount.
            foreach(CSRespondData.Reward data in Result.reward)
            {
                CSDatabase.instance.SetItemData(data.id, data.amount);
                RewardInfoList.Add(CSDatabase.NewRewardInfo(data.id, data.amount,data.original_id,data.original_amount));
            }
            // Stat and currency gains appear as extra display entries only when positive, under
            // the keys exp, gcoin, vcoin, pcoin and ap.
            if(Result.give_exp > 0)
            {
                RewardInfoList.Add(CSDatabase.NewRewardInfo("exp", Result.give_exp,string.Empty,0));
            }
            if(Result.gcoin > 0)
            {
                RewardInfoList.Add(CSDatabase.NewRewardInfo("gcoin", Result.gcoin,string.Empty,0));
            }
            if(Result.vcoin > 0)
            {
                RewardInfoList.Add(CSDatabase.NewRewardInfo("vcoin", Result.vcoin,string.Empty,0));
            }
            if(Result.pcoin > 0)
            {
                RewardInfoList.Add(CSDatabase.NewRewardInfo("pcoin", Result.pcoin,string.Empty,0));
            }
            if(Result.give_ap > 0)
            {
                RewardInfoList.Add(CSDatabase.NewRewardInfo("ap", Result.give_ap,string.Empty,0));
            }

            PacketHallRoad data2 = CSDataCenter.m_PKHallRoad;
            // AP and level are saved to CSGameManager before being overwritten, and the new level
            // is saved after.
            CSGameManager.s_PKHallRoadApBefore = data2.AP;
            CSGameManager.s_PKHallRoadLevelBefore = data2.LV;
            data2.AP = Result.ap;
            data2.APLastAddTime  = Result.ap_time;
            data2.LV = Result.lv;
            data2.Exp = Result.exp;
            CSGameManager.s_PKHallRoadLevelAfter = data2.LV;
            ShowReward(RewardInfoList);
        }
    }
    private void Clear()
    {
        foreach(GameObject data in m_DataList)
        {
            Destroy(data);
        }
        // Emptying the list after destroying keeps it from holding references to destroyed
        // objects.
        m_DataList.Clear();
        m_ExchangeResult.SetActive(false);
    }
    private void ShowReward(List<CSDatabase.RewardInfo> Data)
    {
        foreach(CSDatabase.RewardInfo data in Data)
        {
            GameObject go = Instantiate(m_ItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            go.transform.parent = m_ItemScrollView.transform;
            go.transform.localScale = Vector3.one;
            // Items sit 105 units apart along x in creation order; the count is read before the
            // Add, so the first is at 0, the second at 105 and the third at 210.
            go.transform.localPosition = new Vector3(105*(m_DataList.Count), 0 , 0);
            m_DataList.Add(go);
            CSItemObject Script = go.gameObject.GetComponentInChildren<CSItemObject>();
            Script.ShowNewJigsawNumber(data , true , CSMessageItem.s_instance.OverItem);
            Script.SetDragEnable(true);
        }
        // Resets the scroll view after all icons are placed so it starts at their beginning.
        m_ItemScrollView.ResetPosition();
    }
}
