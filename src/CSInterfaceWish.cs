/*
 * Drives a wish-pool exchange screen. Start loads the pool list and fills the tab buttons, then
 * ChangeType picks a pool and resets the running tally. Each consumable change reported by the
 * consumables controller passes through Refresh. Refresh rejects changes past the top threshold;
 * otherwise it updates the per-item counts in m_SendConsumeItem and the total in
 * m_CurrentExchange, then redraws the star bar and the exchange button. The exchange button sends
 * the chosen counts to the server, with a locally built response when offline. The response
 * handler deducts the spent items, shows the rewards and reselects the same pool, which clears the
 * tally.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


public class CSInterfaceWish : MonoBehaviour
{
    [SerializeField]
    private UILabel m_TxtTitle = null;
    [SerializeField]
    private UILabel m_TxtActiveDuring = null;
    [SerializeField]
    private UILabel m_TxtContent = null;
    [SerializeField]
    private UILabel m_TxtExchangeValue = null;
    [SerializeField]
    private UISprite m_ImgIcon = null;
    [SerializeField]
    private UISprite[] m_ImgInterval = null;
    [SerializeField]
    private UISprite[] m_ImgStar = null;

    [SerializeField]
    private GameObject m_EffectAttach = null;

    [SerializeField]
    private GameObject m_EffectAddition = null;
    [SerializeField]
    private UILabel m_TxtEffectAddition = null;

    [SerializeField]
    private GameObject m_BtnExchange = null;

    [SerializeField]
    private UISprite[] m_ListImgTitle = null;
    [SerializeField]
    private UILabel[] m_ListTxtTitle = null;
    [SerializeField]
    private CSInterfaceWishContentDetail m_ContentDetail = null;
    [SerializeField]
    private CSWishConsumablesController m_ConsumablesController = null;

    /// <summary>
    /// Index of the pool currently shown. ChangeType sets it, and RefreshExchange, RefreshButton
    /// and the click handlers index m_ListWishData with it.
    /// </summary>
    private int m_WishDataIndex = 0;
    /// <summary>
    /// Running sum of the exchange value from the chosen consumables. ChangeType resets it to 0 and
    /// RefreshConsumables adjusts it by deltas.
    /// </summary>
    private int m_CurrentExchange = 0;


    private List<CSDataCenter.CSWishPoolData> m_ListWishData = new List<CSDataCenter.CSWishPoolData>();

    /// <summary>
    /// Maps item id to the count last reported for it. RefreshConsumables compares against it to
    /// get the delta, and Send_StartWishPoolGacha sends the entries with positive counts.
    /// </summary>
    private Dictionary<string, int> m_SendConsumeItem = new Dictionary<string, int>();

    void OnEnable()
    {
        // Subscribed only while enabled, so a server reply that arrives while this screen is
        // disabled is not handled here.
        startWishPoolGachaS2C.onRespond += OnRespond_StartWishPoolGacha;
    }

    void OnDisable()
    {
        startWishPoolGachaS2C.onRespond -= OnRespond_StartWishPoolGacha;
    }

    void Start()
    {
        m_ListWishData = CSDataCenter.s_instance.GetWishPoolDataList();
        // 設定按鈕狀態
        for (int i = 0; i < m_ListTxtTitle.Length; i++)
        {
            // Tabs beyond the number of pools are hidden; with 2 pools and 4 labels, labels 2 and
            // 3 are deactivated.
            m_ListTxtTitle[i].gameObject.SetActive(m_ListWishData.Count > i);
            if (m_ListWishData.Count > i)
            {
                m_ListTxtTitle[i].text = m_ListWishData[i].m_Ttile;
            }
        }
        for (int i = 0; i < m_ListImgTitle.Length; i++)
        {
            if (m_ListWishData.Count > i)
            {
                // Icon sprites of tabs without a pool are left as they are, and "A_button_01" is
                // used when a pool has no icon.
                if (string.IsNullOrEmpty(m_ListWishData[i].m_Icon))
                {
                    m_ListImgTitle[i].spriteName = "A_button_01";
                }
                else
                {
                    m_ListImgTitle[i].spriteName = m_ListWishData[i].m_Icon;
                }
            }
        }

        // Shows the first pool; with an empty list ChangeType clears the fields and hides the
        // exchange button instead.
        ChangeType(0);
    }

    private void ChangeType(int typeIndex)
    {
        // An index past the list, such as Click_Type3 with three pools, blanks the panel instead
        // of throwing.
        if (typeIndex >= m_ListWishData.Count)
        {
            m_TxtTitle.text = string.Empty;
            m_TxtActiveDuring.text = string.Empty;
            m_TxtContent.text = string.Empty;
            m_ImgIcon.spriteName = string.Empty;
            m_BtnExchange.SetActive(false);
        }
        else
        {
            if (string.IsNullOrEmpty(m_ListWishData[typeIndex].m_Icon))
            {
                m_ImgIcon.spriteName = "A_button_01";
            }
            else
            {
                m_ImgIcon.spriteName = m_ListWishData[typeIndex].m_Icon;
            }
            m_TxtTitle.text = m_ListWishData[typeIndex].m_Ttile;
            // The text reads start date, "~", end date, then end time, with each date formatted by
            // the localized "Wish_Date" pattern.
            m_TxtActiveDuring.text = m_ListWishData[typeIndex].m_StartTime.ToString(Localization.Get("Wish_Date"));
            m_TxtActiveDuring.text += "~";
            m_TxtActiveDuring.text += m_ListWishData[typeIndex].m_EndTime.ToString(Localization.Get("Wish_Date"));
            m_TxtActiveDuring.text += m_ListWishData[typeIndex].m_EndTime.ToString("HH:mm");
            m_TxtContent.text = m_ListWishData[typeIndex].m_Content;

            // The controller calls back with the changed CSItemCount each time a consumable count
            // changes, and that item goes through Refresh.
            m_ConsumablesController.Show(m_ListWishData[typeIndex].m_Consumables, (result) =>
            {
                Refresh(result);
            });
            m_ConsumablesController.ScrollResetPosition();
        }

        m_WishDataIndex = typeIndex;
        // A fresh dictionary and a zero total mean that counts chosen on an earlier pool are not
        // carried over.
        m_SendConsumeItem = new Dictionary<string, int>();
        m_CurrentExchange = 0;
        if (typeIndex < m_ListWishData.Count)
        {
            // Passing null skips the limit check and the consumable update, so this only redraws
            // the stars and button for a total of 0.
            Refresh(null);
        }
    }

    private void Refresh(CSItemCount item)
    {
        // 超過最大值的話...執行退回動作
        if (CheckExchangeIsMax(item))
        {
            // When the change would push the total past the top threshold, the item's count is
            // stepped back and nothing is redrawn.
            item.SubtractExchangeCount();
            return;
        }

        // 設定物品個數
        RefreshConsumables(item);
        // 設定經驗狀態
        RefreshExchange();
        // 設定按鈕狀態
        RefreshButton();
    }

    /// <summary>
    /// Draws one bar segment and star per threshold in ascending key order. Each pass finds the
    /// smallest key above the previous threshold, scales its bar by the progress from the previous
    /// threshold to it (clamped to 0..1), and lights the star once it is reached. Example: keys 10
    /// and 30 with a total of 20 give bar 0 at 20/10 clamped to 1 with its star lit, bar 1 at
    /// (20-10)/(30-10)=0.5 with its star off, and a label of 20/30.
    /// </summary>
    private void RefreshExchange()
    {
        Dictionary<int, List<string>> _list = m_ListWishData[m_WishDataIndex].m_StarInterval;

        int _StarValue = 0;

        // m_ImgInterval is indexed alongside m_ImgStar, so it needs at least as many entries.
        for (int i = 0; i < m_ImgStar.Length; i++)
        {
            if (_list.Count > i)
            {
                int _IntervalMinValue = int.MaxValue;

                foreach (KeyValuePair<int, List<string>> _NewInterval in _list)
                {
                    if ((_IntervalMinValue > _NewInterval.Key) && (_NewInterval.Key > _StarValue))
                    {
                        _IntervalMinValue = _NewInterval.Key;
                    }
                }

                m_ImgStar[i].gameObject.SetActive(m_CurrentExchange >= _IntervalMinValue);
                float _Scope = (m_CurrentExchange - _StarValue) / (_IntervalMinValue * 1.0f - _StarValue);
                // A total below the previous threshold would give a negative scale, so the scale
                // is forced to 0.
                if (_StarValue > m_CurrentExchange)
                {
                    _Scope = 0;
                }

                if (_Scope > 1)
                {
                    _Scope = 1;
                }
                m_ImgInterval[i].transform.localScale = new Vector3(_Scope, 1, 1);

                _StarValue = _IntervalMinValue;
            }
            else
            {
                // Stars without a matching threshold are hidden and their bars collapsed to zero
                // width.
                m_ImgStar[i].gameObject.SetActive(false);
                m_ImgInterval[i].transform.localScale = new Vector3(0, 1, 1);
            }
        }

        // After the loop _StarValue holds the highest threshold drawn, and that threshold becomes
        // the label's denominator.
        m_TxtExchangeValue.text = m_CurrentExchange + "/" + _StarValue.ToString();
    }

    /// <summary>
    /// Returns true only when the total has already reached the largest threshold and adding this
    /// item's change would exceed it. A null item, which means a plain redraw, is never rejected.
    /// </summary>
    private bool CheckExchangeIsMax(CSItemCount item)
    {
        if (item == null)
        {
            return false;
        }

        // 最大個數
        int _MaxValue = int.MinValue;
        foreach (KeyValuePair<int, List<string>> _interval in m_ListWishData[m_WishDataIndex].m_StarInterval)
        {
            if (_MaxValue < _interval.Key)
            {
                _MaxValue = _interval.Key;
            }
        }

        // 檢查欠補充進去的值
        int _OfferValue = item.TotalExchangeValue;
        if (m_SendConsumeItem.ContainsKey(item.m_Info.m_id))
        {
            // The part of this item already counted (stored count times per-unit value) is
            // subtracted, so only the change is checked. With 3 stored units of value 5 and a new
            // total of 20, the offer is 20-15=5.
            _OfferValue -= m_SendConsumeItem[item.m_Info.m_id] * item.ExchangeValue; 
        }

        // 目前個數
        int _CurrentValue = m_CurrentExchange + _OfferValue;

        // 尚未消耗到最大值
        if (m_CurrentExchange < _MaxValue)
        {
            // Any change is accepted while the total is still under the top threshold.
            return false;
        }

        // 加上目前個數..未超過最大值
        if (_CurrentValue <= _MaxValue)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Turns the item's new count into a change of exchange value. A first-seen item adds its whole
    /// TotalExchangeValue; otherwise the stored count times ExchangeValue is subtracted from the
    /// new total. Example: 2 stored units of value 5 and a new count of 3 with a total of 15 give a
    /// delta of 15-10=5, and the stored count becomes 3.
    /// </summary>
    private void RefreshConsumables(CSItemCount item)
    {
        if (item == null)
        {
            return;
        }

        string _EffectiveString = string.Empty;

        int _itemExchangeValue = 0;

        // 以前這項NULL
        if (!m_SendConsumeItem.ContainsKey(item.m_Info.m_id))
        {
            _itemExchangeValue = item.TotalExchangeValue;
            m_SendConsumeItem.Add(item.m_Info.m_id, item.ExchangeCount);
        }
        // 之前已經存在 ..增減值
        else
        {
            _itemExchangeValue = m_SendConsumeItem[item.m_Info.m_id] * item.ExchangeValue;
            _itemExchangeValue = item.TotalExchangeValue - _itemExchangeValue;
            m_SendConsumeItem[item.m_Info.m_id] = item.ExchangeCount;
        }

        m_CurrentExchange += _itemExchangeValue;

        // Positive deltas get a leading "+" inside an NGUI color tag; negative ones already carry
        // their minus sign from ToString.
        if (_itemExchangeValue > 0)
        {
            _EffectiveString += "[18FE00]+";
        }
        else if (_itemExchangeValue < 0)
        {
            _EffectiveString += "[FF516D]";
        }

        // A zero delta shows no floating number.
        if (_itemExchangeValue != 0)
        {
            m_TxtEffectAddition.text = _EffectiveString + _itemExchangeValue.ToString();

            // The label text is set first. Then the m_EffectAddition template is cloned under
            // m_EffectAttach at the template's local position, activated, and its CSPlayEffect
            // started.
            GameObject _EffectObj = Instantiate(m_EffectAddition.gameObject) as GameObject;
            _EffectObj.transform.parent = m_EffectAttach.transform;
            _EffectObj.transform.localScale = Vector3.one;
            _EffectObj.transform.localPosition = m_EffectAddition.transform.localPosition;
            _EffectObj.gameObject.SetActive(true);

            CSPlayEffect _PlayEffect = _EffectObj.GetComponent<CSPlayEffect>();
            _PlayEffect.Play(null, true, float.MaxValue, true);
        }
    }

    /// <summary>
    /// The exchange button shows once the total reaches the smallest threshold. With no thresholds
    /// the comparison is against int.MaxValue.
    /// </summary>
    private void RefreshButton()
    {
        int _MinValue = int.MaxValue;

        foreach (KeyValuePair<int, List<string>> _interval in m_ListWishData[m_WishDataIndex].m_StarInterval)
        {
            if (_MinValue > _interval.Key)
            {
                _MinValue = _interval.Key;
            }
        }

        // 目前個數到達
        m_BtnExchange.SetActive(m_CurrentExchange >= _MinValue);
    }

    /// <summary>
    /// Each tab maps to a fixed pool index, and indexes past the list blank the panel through
    /// ChangeType.
    /// </summary>
    private void Click_Type0() { ChangeType(0); }
    private void Click_Type1() { ChangeType(1); }
    private void Click_Type2() { ChangeType(2); }
    private void Click_Type3() { ChangeType(3); }

    private void Click_Close()
    {
        // Removed from the manager's child list before the object destroys itself.
        CSUIsManager.s_SetChildList(this.gameObject, false);
        Destroy(gameObject);
    }

    private void Click_ContentDetail()
    {
        // The detail view gets the highest threshold reached so far, or the smallest threshold
        // when none is reached.
        int currentInterval = GetCurrentExchangeInterval();
        m_ContentDetail.Show(m_ListWishData[m_WishDataIndex], currentInterval);
    }

    private void Click_Exchange()
    {
        Send_StartWishPoolGacha();
    }

    /// <summary>
    /// Shows the waiting overlay, then sends the pool type and every item with a positive count.
    /// With no connection, a local response is built and handed to Send as well; it grants one of
    /// the first id listed for the current threshold.
    /// </summary>
    private void Send_StartWishPoolGacha()
    {
        CSMessageWaitServer.s_instance.SetVisible(true);

        Hashtable fakeResponse = null;
        if (!CSNetworkManager.s_NowNetwork.m_Connection)
        {

            fakeResponse = new Hashtable();
            fakeResponse.Add("res", 0);
            CSDataCenter.CSWishPoolData _wishData = m_ListWishData[m_WishDataIndex];
            int _currentInterval = GetCurrentExchangeInterval();

            // The key comes from GetCurrentExchangeInterval, so the reward id is the first string
            // listed under the highest threshold reached.
            List<string> _exchangeList = _wishData.m_StarInterval[_currentInterval];
            ArrayList reward = new ArrayList();
            Hashtable hs1 = new Hashtable();
            hs1.Add("id", _exchangeList[0]);
            hs1.Add("amount", 1);
            reward.Add(hs1);
            fakeResponse.Add("reward", reward);
            

            ArrayList changeReward = new ArrayList();
            Hashtable hs2 = new Hashtable();
            CSDatabase.LogisticsInfo _logisticInfo = CSDatabase.instance.GetLogisticsInfoById(_exchangeList[0]);
            // An item already owned is also described under "change_reward" with its combine-from
            // id and fragment amount, next to the original id and an amount of 1.
            if (_logisticInfo != null && _logisticInfo.m_currentOwn)
            {
                hs2.Add("id", _logisticInfo.m_CombineFrom);
                hs2.Add("amount", _logisticInfo.m_ToFragmentAmount);
                hs2.Add("original_id", _exchangeList[0]);
                hs2.Add("original_amount", 1);
                changeReward.Add(hs2);
                fakeResponse.Add("change_reward", changeReward);
            }
             
            CSDatabase.InventoryInfo _inventoryInfo = CSDatabase.instance.GetInventoryInfoById(_exchangeList[0]);
            if (_inventoryInfo != null && _inventoryInfo.m_currentOwn)
            {
                hs2.Add("id", _inventoryInfo.m_CombineFrom);
                hs2.Add("amount", _inventoryInfo.m_ToFragmentAmount);
                hs2.Add("original_id", _exchangeList[0]);
                hs2.Add("original_amount", 1);
                changeReward.Add(hs2);
                fakeResponse.Add("change_reward", changeReward);
            }
        }

        int _type = m_ListWishData[m_WishDataIndex].m_Type;

        var parameters = new Hashtable();
        foreach (KeyValuePair<string, int> _item in m_SendConsumeItem)
        {
            // Items whose count went back to zero stay in the dictionary, so they are filtered out
            // here.
            if (_item.Value > 0)
            {
                parameters.Add(_item.Key, _item.Value);
            }
        }

        startWishPoolGachaC2S.Send(_type, parameters, fakeResponse);
    }

    /// <summary>
    /// The waiting overlay is hidden on either outcome. A non-zero res shows the localized
    /// "startWishPoolGacha_" message for 3 seconds and ends the tutorial. Success deducts each sent
    /// count from the matching item and fragment records, shows the rewards, and reselects the same
    /// pool to reset the tally.
    /// </summary>
    private void OnRespond_StartWishPoolGacha(int res, CSRespondData.StartWishPoolGacha result)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);

        if (res != 0)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("startWishPoolGacha_" + res), 3.0f);

            CSTutorialManager.Instance.TutorialEnd(true);
        }
        else
        {
            // Both lookups are tried for each id, so an id found in both records is deducted from
            // each of them.
            foreach (KeyValuePair<string, int> _item in m_SendConsumeItem)
            {
                CSDatabase.ItemInfo _info = CSDatabase.instance.GetItemInfoById(_item.Key);
                if (_info != null)
                {
                    _info.Amount -= _item.Value;
                }
                CSDatabase.FragmentInfo _fragmentInfo = CSDatabase.instance.GetFragmentInfoById(_item.Key);
                if (_fragmentInfo != null)
                {
                    _fragmentInfo.Amount -= _item.Value;
                }
            }

            ArrayList rewardList = new ArrayList();
            for (int i = 0; i < result.reward.Count; i++)
            {
                CSRespondData.Reward _reward = result.reward[i];
                rewardList.Add(CSDatabase.NewRewardInfo(_reward.id, _reward.amount, _reward.original_id, _reward.original_amount));
            }
            CSMessageItemClick.s_instance.ShowItemPanel(rewardList, null, int.MaxValue, true);

            // 刷新頁面
            ChangeType(m_WishDataIndex);
            m_ConsumablesController.ScrollResetPosition();
        }
    }

    /// <summary>
    /// Returns the largest threshold not above the current total, or the smallest threshold when
    /// none is reached. Example: with keys 10 and 30, a total of 5 gives 10, a total of 20 gives
    /// 10, and a total of 35 gives 30.
    /// </summary>
    private int GetCurrentExchangeInterval()
    {
        int _currentMinValue = 0;

        Dictionary<int, List<string>> _list = m_ListWishData[m_WishDataIndex].m_StarInterval;

        int _totalExchangeValue = 0;
        int _MinValue = int.MaxValue;

        foreach (KeyValuePair<int, List<string>> _NewInterval in _list)
        {
            if ((m_CurrentExchange >= _NewInterval.Key)
                && (_NewInterval.Key >= _currentMinValue))
            {
                _currentMinValue = _NewInterval.Key;
            }

            if (_MinValue > _NewInterval.Key)
            {
                _MinValue = _NewInterval.Key;
            }

            _totalExchangeValue++;
        }

        // Zero means no threshold was reached, since the search starts from 0.
        if (_currentMinValue == 0)
        {
            _currentMinValue = _MinValue;
        }

        return _currentMinValue;
    }
}
