/*
 * Lets the player consume a selected buff item, paying in either general or virtual coin, to add
 * randomized property bonuses to one equipment item's buff slots, or to clear all of those slots.
 * BringPanel stores the equipment record, runs Initialization and tweens the panel in. Clicking an
 * item tile calls SetSelectItem, which refreshes the price labels and button sprites through a
 * silent CheckSendAddBuff. Purchase and clear clicks validate, open a confirmation panel whose
 * callback is kept in m_EventCheck, and OnCheckClick runs it to send the request; replies arrive
 * through static events subscribed in OnEnable. A successful add plays ShowResultPanel step by
 * step, applies the returned properties, slot and coin totals, and then calls Refresh; when there
 * is no network connection, the send methods build the response Hashtable locally.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Buff額外購買界面。
/// </summary>
public class CSPlusBuffPanel : MonoBehaviour
{
    [SerializeField]
    private UIPanel m_panel;
    [SerializeField]
    private GameObject m_perfabItem;
    [SerializeField]
    private GameObject m_scrollGrid;
    [SerializeField]
    private GameObject m_selectObject;
    [SerializeField]
    private UILabel m_content;
    [SerializeField]
    private UILabel m_priceGeneral;
    [SerializeField]
    private UILabel m_priceVirtual;
    [SerializeField]
    private UISprite[] m_plusItem;
    [SerializeField]
    private GameObject m_informationNote;
    [SerializeField]
    private GameObject m_informationParameter;
    [SerializeField]
    private CSUIAttributeValueItem[] m_parameter;
    [SerializeField]
    private UISprite m_ButtonGeneral;
    [SerializeField]
    private UISprite m_ButtonVirtual;
    [SerializeField]
    private UIPanel m_panelCheck;
    [SerializeField]
    private UILabel m_contentCheck;
    [SerializeField]
    private UIPanel m_panelCheckCost;
    [SerializeField]
    private UILabel m_contentCheck1;
    [SerializeField]
    private UILabel m_contentCheck2;
    [SerializeField]
    private UILabel m_contentCheck3;
    [SerializeField]
    private UISprite m_typeCheck;
    [SerializeField]
    private UIPanel m_panelResult;
    [SerializeField]
    private GameObject m_perfabResultItem;

    /// <summary>
    /// Null whenever no tile is selected; Refresh and Initialization reset it to null, so every
    /// purchase needs a fresh selection.
    /// </summary>
    private CSDatabase.ItemInfo m_selectItem;
    /// <summary>
    /// Equipment record being buffed, set by BringPanel; its m_BuffSlot.Count is the index into
    /// both cost tables, so the price shown is always the price of the next slot.
    /// </summary>
    private CSDatabase.InventoryInfo m_inventoryInfo;
    /// <summary>
    /// Cost tables are loaded in Initialization and read by index m_BuffSlot.Count; an index equal
    /// to or past m_Value.Count means no price exists for the next slot.
    /// </summary>
    private CSDatabase.CSCost m_costGeneral;
    private CSDatabase.CSCost m_costVirtual;
    /// <summary>
    /// Tile pool reused by index across openings; tiles are added when needed and are never
    /// removed.
    /// </summary>
    private List<CSItemObject> m_listItemObject = new List<CSItemObject>();
    /// <summary>
    /// Result rows, topped up to 15 by CreateResultItem, assigned to properties by ShowResultItem.
    /// </summary>
    private List<CSPlusBuffResultItem> m_listResult = new List<CSPlusBuffResultItem>();

    /// <summary>
    /// Callback for the confirmation panel; each ShowCheckContent overload replaces it, and
    /// OnCheckClick invokes it.
    /// </summary>
    private Action m_EventCheck;


    #region Unity function
    /// <summary>
    /// Subscribing on enable pairs with unsubscribing on disable, so replies only reach a visible
    /// panel and handlers are not added twice on reopen.
    /// </summary>
    private void OnEnable()
    {
        addBuffS2C.onRespond += OnRespond_AddBuff;
        clearBuffS2C.onRespond += OnRespond_ClearBuff;
    }

    private void OnDisable()
    {
        addBuffS2C.onRespond -= OnRespond_AddBuff;
        clearBuffS2C.onRespond -= OnRespond_ClearBuff;
    }
    #endregion


    /// <summary>
    /// 可否顯示本介面。
    /// </summary>
    public static bool CanShow
    {
        get
        {
            // The panel is useful only if both currencies have at least one price and at least one
            // item carries buff properties; any empty list hides it.
            var money = CSDatabase.instance.GetCost(CSDatabase.CostType.PlusBuffGeneral);
            if (money.m_Value.Count == 0) {
                return false;
            }
            var grow = CSDatabase.instance.GetCost(CSDatabase.CostType.PlusBuffVirtual);
            if (grow.m_Value.Count == 0) {
                return false;
            }
            var load = CSDatabase.instance.GetItemOfBuffProperty();
            if (load.Count == 0) {
                return false;
            }
            return true;
        }
    }

    #region Initialization
    /// <summary>
    /// 初始化。
    /// </summary>
    private void Initialization()
    {
        // Both confirmation panels start hidden. The cost tables must be loaded before
        // SetSelectItem, because SetSelectItem calls SetCostContent, which indexes them.
        m_panelCheck.gameObject.SetActive(false);
        m_panelCheckCost.gameObject.SetActive(false);
        m_costGeneral = CSDatabase.instance.GetCost(CSDatabase.CostType.PlusBuffGeneral);
        m_costVirtual = CSDatabase.instance.GetCost(CSDatabase.CostType.PlusBuffVirtual);
        SetSelectItem(null);
        // Slot positions depend only on m_BuffLimit, so they are laid out once per opening and not
        // in Refresh.
        SetPlusItemPosition();
        SetPlusItemSprite();
        SetPlusItemParameter();
        ShowItemOfBuffProperty();
        // Called on every opening; result rows are created only until m_listResult holds 15.
        CreateResultItem();
    }

    /// <summary>
    /// 重新整理资讯。
    /// </summary>
    private void Refresh()
    {
        // Runs after a clear or an add succeeds; it drops the selection, redraws slots, bonuses
        // and tiles, and updates the equipment info and inventory panels.
        SetSelectItem(null);
        SetPlusItemSprite();
        SetPlusItemParameter();
        ShowItemOfBuffProperty();
        CSUIEquipInfoPanel.instance.RefreshInfo(m_inventoryInfo,true);
        CSUIInventory.instance.RefreshEquipInfo();
    }

    /// <summary>
    /// 从此开启。
    /// </summary>
    /// <param name="inventoryInfo">物品资料。</param>
    public void BringPanel(CSDatabase.InventoryInfo inventoryInfo)
    {
        // Activation comes first so OnEnable subscribes before any request can be sent; alpha 0 is
        // the start value of the fade-in.
        gameObject.SetActive(true);
        m_panel.alpha = 0f;

        // Must be set before Initialization, which reads m_BuffLimit, m_BuffSlot and
        // m_BuffProperty from it.
        m_inventoryInfo = inventoryInfo;
        Initialization();

        // Killing running tweens stops a DropPanel tween still in flight, whose OnComplete would
        // otherwise deactivate the panel right after it reopens.
        HOTween.Kill(m_panel);
        HOTween.To(m_panel, 0.5f,
            new TweenParms()
            .Prop("alpha", 1f, false)
            .Ease(EaseType.Linear)
            .AutoKill(true)
        );

        // Slides in from x 270 to x -765 over 0.5 s; DropPanel slides back to 270.
        m_panel.transform.localPosition = new Vector3(270f, 0f, 0f);
        HOTween.Kill(m_panel.transform);
        HOTween.To(m_panel.transform, 0.5f,
            new TweenParms()
            .Prop("localPosition", new Vector3(-765f, 0f, 0f))
            .Ease(EaseType.EaseInOutBack)
            .AutoKill(true)
        );
    }

    /// <summary>
    /// 离开此画面。
    /// </summary>
    public void DropPanel()
    {
        // The fade and the slide run together; the object is deactivated only when the slide
        // completes, and that deactivation triggers OnDisable and unsubscribes the reply handlers.
        HOTween.Kill(m_panel);
        HOTween.To(m_panel, 0.5f,
            new TweenParms()
            .Prop("alpha", 0)
            .Ease(EaseType.Linear)
            .AutoKill(true)
        );

        HOTween.Kill(m_panel.transform);
        HOTween.To(m_panel.transform, 0.5f,
            new TweenParms()
            .Prop("localPosition", new Vector3(270f, 0f, 0f))
            .Ease(EaseType.EaseInOutBack)
            .OnComplete(() =>
            {
                gameObject.SetActive(false);
            })
            .AutoKill(true)
        );
    }
    #endregion


    #region Event
    private void OnClearClick()
    {
        // Clearing needs an equipment record with at least one filled slot; the confirmation text
        // has "##" replaced by the equipment name.
        if (!CheckSendClearBuff()) {
            return;
        }
        string content = Localization.Get("PlusBuff_CheckClear");
        content = content.Replace("##", m_inventoryInfo.m_name);
        ShowCheckContent(content, () =>
        {
            SendClearBuff();
        });
    }

    /// <summary>
    /// 确认可否送出消除的要求。
    /// </summary>
    private bool CheckSendClearBuff()
    {
        // Both failures show a localized message for 3 seconds and stop before any confirmation
        // appears.
        if (m_inventoryInfo == null) {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("PlusBuff_EquipInfoNull"), 3f);
            return false;
        }
        if (m_inventoryInfo.m_BuffSlot.Count <= 0) {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("PlusBuff_SlotCountZero"), 3f);
            return false;
        }
        return true;
    }

    /// <summary>
    /// 送出消除的要求。
    /// </summary>
    private void SendClearBuff()
    {
        // The wait overlay stays up until OnRespond_ClearBuff hides it.
        CSMessageWaitServer.s_instance.SetVisible(true);
        Hashtable respond = null;
        // With no connection, a response with res 0 is built here and passed to Send; when
        // connected, null is passed.
        if (!CSNetworkManager.s_NowNetwork.m_Connection) {
            respond = new Hashtable();
            respond.Add("res", 0);
        }
        clearBuffC2S.Send(m_inventoryInfo.m_id, respond);
    }

    /// <summary>
    /// 消除回应。
    /// </summary>
    private void OnRespond_ClearBuff(int res)
    {
        // A nonzero res picks its message key by suffix, for example res 5 reads "clearBuff_5".
        CSMessageWaitServer.s_instance.SetVisible(false);
        // 处理结果。
        if (res != 0) {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("clearBuff_" + res), 3f);
            return;
        }
        // On success, the slots and properties are reset locally, and Refresh then redraws the
        // empty slots.
        m_inventoryInfo.m_BuffSlot.Clear();
        m_inventoryInfo.m_BuffProperty.init();
        Refresh();
    }

    /// <summary>
    /// 銅錢強化的點擊事件。
    /// </summary>
    private void OnCoinGeneralClick()
    {
        // Type 0 pays general coin. The price is the entry at the current slot count, so with 2
        // filled slots it reads m_costGeneral.m_Value[2]; CheckSendAddBuff has already checked
        // that this index exists.
        if (m_selectItem == null) {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("PlusBuff_SelectNull"), 3f);
            return;
        }
        if (!CheckSendAddBuff(0, true)) {
            return;
        }
        // The coin icon is drawn at scale 0.4, and the cash icon in the virtual path at 0.3.
        ShowCheckContent(m_costGeneral.m_Value[m_inventoryInfo.m_BuffSlot.Count].m_Cost, "UI_Icon_Coin", 0.4f, () =>
        {
            SendAddBuff(0);
        });
    }

    /// <summary>
    /// 幣強化的點擊事件。
    /// </summary>
    private void OnCoinVirtualClick()
    {
        // Same flow as the general click, but with type 1 and the virtual cost table.
        if (m_selectItem == null) {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("PlusBuff_SelectNull"), 3f);
            return;
        }
        if (!CheckSendAddBuff(1, true)) {
            return;
        }
        ShowCheckContent(m_costVirtual.m_Value[m_inventoryInfo.m_BuffSlot.Count].m_Cost, "UI_Icon_Cash", 0.3f, () =>
        {
            SendAddBuff(1);
        });
    }

    /// <summary>
    /// 呈現訊息內容。
    /// </summary>
    private void ShowCheckContent(string text, Action clickEnter)
    {
        // Text-only confirmation, used for clearing; the cost variant is hidden so only one panel
        // shows.
        m_panelCheck.gameObject.SetActive(true);
        m_panelCheckCost.gameObject.SetActive(false);
        m_contentCheck.text = text;
        m_EventCheck = clickEnter;
    }

    /// <summary>
    /// 呈現訊息內容。
    /// </summary>
    private void ShowCheckContent(int value, string spriteName, float scale, Action clickEnter)
    {
        // 文字內容
        var text = Localization.Get("PlusBuff_CheckContent");
        // The template is split at "##" where the price goes; if it has no "##", the method
        // returns without opening any panel, so no purchase can follow.
        var strArray = text.Split(new string[] { "##" }, StringSplitOptions.None);
        if (strArray.Length < 2) {
            return;
        }
        m_panelCheck.gameObject.SetActive(false);
        m_panelCheckCost.gameObject.SetActive(true);
        // The text after "##" is split at newlines: its first line follows the colored price, and
        // its second fills the third label. For example, "A##B\nC" gives "A", price+" [-]B" and
        // "C"; any later lines are not shown.
        var array = strArray[1].Split(new string[] { "\n" }, StringSplitOptions.None);
        m_contentCheck1.text = strArray[0];
        // The price is wrapped in CSMessage.s_Color and closed with "[-]", which ends the NGUI
        // color tag before the rest of the line.
        m_contentCheck2.text = CSMessage.s_Color + value + " [-]" + array[0];
        if (array.Length > 1) {
            m_contentCheck3.text = array[1];
        }else {
            m_contentCheck3.text = string.Empty;
        }
        // 事件
        m_EventCheck = clickEnter;
        // 貨幣
        m_typeCheck.spriteName = spriteName;
        // Each currency icon gets its own scale, passed in by the click handler.
        m_typeCheck.transform.localScale = Vector3.one * scale;
    }

    /// <summary>
    /// 訊息-確認。
    /// </summary>
    private void OnCheckClick()
    {
        // Both panels are hidden before the callback runs, so a send triggered by the callback
        // starts with no dialog open.
        m_panelCheck.gameObject.SetActive(false);
        m_panelCheckCost.gameObject.SetActive(false);
        if(m_EventCheck != null) {
            m_EventCheck();
        }
    }

    /// <summary>
    /// 訊息-取消。
    /// </summary>
    private void OnCanelClick()
    {
        // Cancel only hides the dialogs; the stored callback stays until the next ShowCheckContent
        // replaces it.
        m_panelCheck.gameObject.SetActive(false);
        m_panelCheckCost.gameObject.SetActive(false);
    }
    #endregion


    #region Send/Receive AddBuff
    /// <summary>
    /// 离开结果面板。
    /// </summary>
    private void OnResultEnterClick()
    {
        // Closes the result panel opened by ShowResultPanel.
        m_panelResult.gameObject.SetActive(false);
    }

    /// <summary>
    /// 确认可否送出强化加锁的要求。
    /// </summary>
    private bool CheckSendAddBuff(int coinType,bool showLog)
    {
        // Checks run in order (selection, item amount, free slot, ownership, price exists, enough
        // coin), and the first failure returns false. showLog false, as SetCostContent uses it,
        // only tests and never messages. A coinType other than 0 or 1 skips the currency checks.
        if (m_selectItem == null) {
            return false;
        }
        if (m_selectItem.Amount <= 0) {
            if (showLog) {
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("PlusBuff_SelectAmount"), 3f);
            }
            return false;
        }
        // A full equipment fails here; for example, 3 slots filled with m_BuffLimit 3.
        if (m_inventoryInfo.m_BuffSlot.Count >= m_inventoryInfo.m_BuffLimit) {
            if (showLog) {
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("PlusBuff_AmountLimit"), 3f);
            }
            return false;
        }
        if (!m_inventoryInfo.m_currentOwn) {
            if (showLog) {
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("addBuff_1017"), 3f);
            }
            return false;
        }
        // 金钱不足
        if (coinType == 0) {
            // No price for the next slot fails without a message, even when showLog is true.
            if (m_costGeneral.m_Value.Count <= m_inventoryInfo.m_BuffSlot.Count) {
                return false;
            }
            // Fails when the next slot's price exceeds the player's current general coin.
            if (m_costGeneral.m_Value[m_inventoryInfo.m_BuffSlot.Count].m_Cost > CSDataCenter.m_PKHallRoad.Coin_General) {
                if (showLog) {
                    CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("PlusBuff_CoinNotEnough"), 3f);
                }
                return false;
            }
        }
        if (coinType == 1) {
            if (m_costVirtual.m_Value.Count <= m_inventoryInfo.m_BuffSlot.Count) {
                return false;
            }
            // Same check for virtual coin, using the virtual price for the same slot index.
            if (m_costVirtual.m_Value[m_inventoryInfo.m_BuffSlot.Count].m_Cost > CSDataCenter.m_PKHallRoad.Coin_Virtual) {
                if (showLog) {
                    CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("PlusBuff_CoinNotEnough"), 3f);
                }
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 送出强化加锁的要求。
    /// </summary>
    private void SendAddBuff(int type)
    {
        // The overlay stays up until OnRespond_AddBuff. When connected, respond stays null; the
        // block below runs only with no connection.
        CSMessageWaitServer.s_instance.SetVisible(true);
        Hashtable respond = null;
        if (!CSNetworkManager.s_NowNetwork.m_Connection) {
            respond = new Hashtable();
            respond.Add("res", 0);
            int CoinGeneral = 0;
            int CoinVirtual = 0;
            if (type == 0) {
                // Only the chosen currency is charged, at the price for the next slot.
                CoinGeneral = m_costGeneral.m_Value[m_inventoryInfo.m_BuffSlot.Count].m_Cost;
            }
            else if (type == 1) {
                CoinVirtual = m_costVirtual.m_Value[m_inventoryInfo.m_BuffSlot.Count].m_Cost;
            }
            ArrayList coin = new ArrayList();
            // The coin list order (general, virtual, PVP, elite) matches the data.coin indices 0
            // to 3 that ShowResultPanel reads.
            coin.Add(CSDataCenter.m_PKHallRoad.Coin_General - CoinGeneral);
            coin.Add(CSDataCenter.m_PKHallRoad.Coin_Virtual - CoinVirtual);
            coin.Add(CSDataCenter.m_PKHallRoad.Coin_PVP);
            coin.Add(CSDataCenter.m_PKHallRoad.Coin_Elite);
            respond.Add("coin", coin);
            Hashtable buff = new Hashtable();
            Hashtable course = new Hashtable();
            // Existing nonzero properties are copied under numeric string keys: 1 to 8, 11 to 13
            // and 21 to 24, the same keys the rolls below add to.
            if (m_inventoryInfo.m_BuffProperty.Jab != 0) {
                buff.Add("1", m_inventoryInfo.m_BuffProperty.Jab);
            }
            if (m_inventoryInfo.m_BuffProperty.Hook != 0) {
                buff.Add("2", m_inventoryInfo.m_BuffProperty.Hook);
            }
            if (m_inventoryInfo.m_BuffProperty.Upper != 0) {
                buff.Add("3", m_inventoryInfo.m_BuffProperty.Upper);
            }
            if (m_inventoryInfo.m_BuffProperty.Spirit != 0) {
                buff.Add("4", m_inventoryInfo.m_BuffProperty.Spirit);
            }
            if (m_inventoryInfo.m_BuffProperty.Vigor != 0) {
                buff.Add("5", m_inventoryInfo.m_BuffProperty.Vigor);
            }
            if (m_inventoryInfo.m_BuffProperty.Defense_Jab != 0) {
                buff.Add("6", m_inventoryInfo.m_BuffProperty.Defense_Jab);
            }
            if (m_inventoryInfo.m_BuffProperty.Defense_Hook != 0) {
                buff.Add("7", m_inventoryInfo.m_BuffProperty.Defense_Hook);
            }
            if (m_inventoryInfo.m_BuffProperty.Defense_Upper != 0) {
                buff.Add("8", m_inventoryInfo.m_BuffProperty.Defense_Upper);
            }

            if (m_inventoryInfo.m_BuffProperty.Speed_Jab != 0) {
                buff.Add("11", m_inventoryInfo.m_BuffProperty.Speed_Jab);
            }
            if (m_inventoryInfo.m_BuffProperty.Speed_Hook != 0) {
                buff.Add("12", m_inventoryInfo.m_BuffProperty.Speed_Hook);
            }
            if (m_inventoryInfo.m_BuffProperty.Speed_Upper != 0) {
                buff.Add("13", m_inventoryInfo.m_BuffProperty.Speed_Upper);
            }

            if (m_inventoryInfo.m_BuffProperty.CritLV != 0) {
                buff.Add("21", m_inventoryInfo.m_BuffProperty.CritLV);
            }
            if (m_inventoryInfo.m_BuffProperty.BloodReply != 0) {
                buff.Add("22", m_inventoryInfo.m_BuffProperty.BloodReply);
            }
            if (m_inventoryInfo.m_BuffProperty.CritDamage != 0) {
                buff.Add("23", m_inventoryInfo.m_BuffProperty.CritDamage);
            }
            if (m_inventoryInfo.m_BuffProperty.BloodAddition != 0) {
                buff.Add("24", m_inventoryInfo.m_BuffProperty.BloodAddition);
            }
            // Each entry of the selected item's m_BuffProperty is one roll, which picks a random
            // element of that entry as the property key.
            foreach (var effect in m_selectItem.m_BuffProperty) {
                int index = UnityEngine.Random.Range(0, effect.Count);
                int value = 0;
                if (type == 0) {
                    // Random.Range with int arguments excludes the maximum, so type 0 rolls 1 to
                    // 30 and type 1 rolls 20 to 30.
                    value = UnityEngine.Random.Range(1, 31);
                }
                else if (type == 1) {
                    value = UnityEngine.Random.Range(20, 31);
                }
                string key = effect[index].ToString();
                // Rolls accumulate onto the totals; for example, rolls of 5 and 12 on key "1" with
                // an existing Jab of 10 give buff["1"] = 27.
                if (!buff.ContainsKey(key)) {
                    buff.Add(key, value);
                    Debug.Log("buff:{" + key + ":" + value + "}");
                }else {
                    int temp = int.Parse(buff[key].ToString());
                    buff[key] = temp + value;
                    Debug.Log("buff:{" + key + ":" + temp + "+" + value + "}");
                }
                // course keeps every roll per key in order, for example course["1"] = [5, 12],
                // which ShowResultPanel replays one step at a time.
                if (!course.ContainsKey(key)) {
                    ArrayList trend = new ArrayList();
                    trend.Add(value);
                    course.Add(key, trend);
                }
                else {
                    ArrayList temp = (ArrayList)course[key];
                    temp.Add(value);
                    course[key] = temp;
                }
            }
            respond.Add("buff", buff);
            respond.Add("buff_course", course);
        }
        // Sends the equipment id, item id and currency type, plus the locally built response or
        // null.
        addBuffC2S.Send(m_inventoryInfo.m_id, m_selectItem.m_id, type, respond);
    }

    /// <summary>
    /// 强化加锁回应。
    /// </summary>
    private void OnRespond_AddBuff(int res, CSRespondData.AddBuffData data)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);
        // 处理结果。
        if (res != 0) {
            // Errors use the key "addBuff_" plus res, and the result panel does not open.
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("addBuff_" + res), 3f);
            return;
        }
        // Result handling runs as a coroutine so each step can wait before the next one is shown.
        StartCoroutine("ShowResultPanel", data);
    }
    private IEnumerator ShowResultPanel(CSRespondData.AddBuffData data)
    {
        // Every row is hidden before step 0 so that earlier results do not linger.
        m_panelResult.gameObject.SetActive(true);
        for (int i = 0; i < m_listResult.Count; i++) {
            m_listResult[i].gameObject.SetActive(false);
        }
        int effectCount = 0;
        // effectMax starts at 1 so the loop runs at least once; each pass shows step effectCount
        // and returns the longest course length. Courses of lengths 3 and 1 give passes 0, 1 and
        // 2.
        int effectMax = 1;
        while (effectMax > effectCount) {
            effectMax = ShowResultItem(effectCount, data.course);
            effectCount++;
            // The pause depends on the number of properties, not on the step: 3 properties wait
            // 0.5 s, and a single property waits 0.
            yield return new WaitForSeconds((data.course.Count - 1) * 0.25f);
        }
        // A currency changed only if the returned total differs from the local one. The price is
        // read at the current slot count, before the slot is added below, so it matches the price
        // that was checked.
        if (data.coin[0] != CSDataCenter.m_PKHallRoad.Coin_General) {
            CSUIJumpOutNumberPanel.ShowGeneralCoin(-m_costGeneral.m_Value[m_inventoryInfo.m_BuffSlot.Count].m_Cost);
        }
        if (data.coin[1] != CSDataCenter.m_PKHallRoad.Coin_Virtual) {
            CSUIJumpOutNumberPanel.ShowVirtualCoin(-m_costVirtual.m_Value[m_inventoryInfo.m_BuffSlot.Count].m_Cost);
            if (CSTalkingData.s_instance != null) {
                CSTalkingData.s_instance.OnPurchase("AddBuff", m_costVirtual.m_Value[m_inventoryInfo.m_BuffSlot.Count].m_Cost, 1);
            }
        }
        // Lowers the selected item's stock by one, after which the tile shows the new amount on
        // Refresh.
        CSDatabase.instance.SetItemData(m_selectItem.m_id, -1);
        // The returned properties replace the values ShowResultItem added to during the animation,
        // so the reply's totals are what remain.
        m_inventoryInfo.m_BuffProperty = data.prop;
        m_inventoryInfo.m_BuffSlot.Add(m_selectItem.m_id);
        // The local coin totals are set from the reply only after the comparisons above have used
        // the old values.
        CSDataCenter.m_PKHallRoad.Coin_General = data.coin[0];
        CSDataCenter.m_PKHallRoad.Coin_Virtual = data.coin[1];
        CSDataCenter.m_PKHallRoad.Coin_PVP = data.coin[2];
        CSDataCenter.m_PKHallRoad.Coin_Elite = data.coin[3];
        Refresh();
    }
    #endregion


    #region SetFunction
    /// <summary>
    /// 设置选择的物品。
    /// </summary>
    /// <param name="itemObject">选择的物品。</param>
    private void SetSelectItem(CSItemObject itemObject)
    {
        // The item record is looked up again by the tile's id rather than taken from the tile.
        if (itemObject != null) {
            CSDatabase.ItemInfo m_itemInfo = CSDatabase.instance.GetItemInfoById(itemObject.m_Info.m_id);
            m_selectItem = m_itemInfo;
            // The selection marker is reparented onto the tile and reset to unit scale at the
            // origin, so it overlays that tile.
            m_selectObject.transform.parent = itemObject.transform;
            m_selectObject.transform.localScale = Vector3.one;
            m_selectObject.transform.localPosition = Vector3.zero;
            m_content.text = "[FFC800]" + m_selectItem.m_name + "[-]" + Localization.Get("PlusBuff_Item");
            // "##" in the description is replaced with the number of buff-property entries on the
            // item, which is also the number of rolls one purchase makes.
            m_content.text = m_content.text.Replace("##", m_itemInfo.m_BuffProperty.Count.ToString());
        }else {
            m_selectItem = null;
        }
        // With a selection, the item note shows; without one, the current bonuses show instead.
        m_selectObject.gameObject.SetActive(m_selectItem != null);
        m_informationNote.SetActive(m_selectItem != null);
        m_informationParameter.SetActive(m_selectItem == null);

        // Prices and button sprites depend on the selection, so they are recomputed on every
        // change.
        SetCostContent();
    }

    /// <summary>
    /// 显示加成属性。
    /// </summary>
    private void SetPlusItemParameter()
    {
        // Eight fixed rows cover Jab, Hook, Upper, Spirit, Vigor, CritLV, CritDamage and
        // BloodReply, so m_parameter needs at least eight entries; the defense, speed and
        // BloodAddition values are not listed here.
        m_parameter[0].ShowIcon(CSDatabase.PropertyCode.Jab, m_inventoryInfo.m_BuffProperty.Jab, 0, true);
        m_parameter[1].ShowIcon(CSDatabase.PropertyCode.Hook, m_inventoryInfo.m_BuffProperty.Hook, 0, true);
        m_parameter[2].ShowIcon(CSDatabase.PropertyCode.Upper, m_inventoryInfo.m_BuffProperty.Upper, 0, true);
        m_parameter[3].ShowIcon(CSDatabase.PropertyCode.Spirit, m_inventoryInfo.m_BuffProperty.Spirit, 0, true);
        m_parameter[4].ShowIcon(CSDatabase.PropertyCode.Vigor, m_inventoryInfo.m_BuffProperty.Vigor, 0, true);
        m_parameter[5].ShowIcon(CSDatabase.PropertyCode.CritLV, m_inventoryInfo.m_BuffProperty.CritLV, 0, true);
        m_parameter[6].ShowIcon(CSDatabase.PropertyCode.CritDamage, m_inventoryInfo.m_BuffProperty.CritDamage, 0, true);
        m_parameter[7].ShowIcon(CSDatabase.PropertyCode.BloodReply, m_inventoryInfo.m_BuffProperty.BloodReply, 0, true);
    }

    /// <summary>
    /// 设置加号按钮的位置。
    /// </summary>
    private void SetPlusItemPosition()
    {
        // Columns are capped at 5, and their spacing divides the 450-unit width by amount + 1. A
        // limit of 3 gives a spacing of 112.5 and x values of -112.5, 0 and 112.5.
        int amount = m_inventoryInfo.m_BuffLimit;
        if (amount > 5) {
            amount = 5;
        }
        float original = 450f / (amount + 1);
        float positionX = -225f;
        float yInterval = -60f;
        float yOffset = 27f;
        for (int i = 0; i < m_plusItem.Length; i++) {
            // Only the first m_BuffLimit slots are shown; hidden ones are still positioned.
            m_plusItem[i].gameObject.SetActive(i < m_inventoryInfo.m_BuffLimit);
            float x = ((i % 5) + 1) * original + positionX;
            // The row is i / 5, with y = row × -60 + 27; slot 7 lands in row 1 at y -33. A limit
            // of 5 or less puts every slot on a single row at y -3.
            float y = Mathf.FloorToInt(i * 0.2f) * yInterval + yOffset;
            if (m_inventoryInfo.m_BuffLimit <= 5) {
                y = -3;
            }
            m_plusItem[i].transform.localPosition = new Vector3(x, y, 0f);
        }
    }

    /// <summary>
    /// 设置加号按钮的图片。
    /// </summary>
    private void SetPlusItemSprite()
    {
        for (int i = 0; i < m_plusItem.Length; i++) {
            // Each slot starts at the sprite "Null" and takes the icon of its stored item id when
            // slot i is filled and the item is found.
            m_plusItem[i].spriteName = "Null";
            if (m_inventoryInfo.m_BuffSlot.Count > i) {
                CSDatabase.ItemInfo iteminfo = CSDatabase.instance.GetItemInfoById(m_inventoryInfo.m_BuffSlot[i]);
                if (iteminfo != null) {
                    m_plusItem[i].spriteName = iteminfo.m_icon;
                }
            }
        }
    }

    /// <summary>
    /// 显示有加成功效的物品。
    /// </summary>
    private void ShowItemOfBuffProperty()
    {
        // Tiles are reused by index and instantiated only when the list outgrows the pool; tiles
        // past the list's end keep their old data.
        List<CSDatabase.ItemInfo> listItem = CSDatabase.instance.GetItemOfBuffProperty();
        for (int i = 0; i < listItem.Count; i++) {
            // 创建单位。
            if (m_listItemObject.Count <= i) {
                GameObject obj = GameObject.Instantiate(m_perfabItem);
                if (obj != null) {
                    obj.transform.parent = m_scrollGrid.transform;
                    obj.transform.localScale = Vector3.one;
                    CSItemObject item = obj.GetComponent<CSItemObject>();
                    m_listItemObject.Add(item);
                }
            }
            // 设定其资料。
            m_listItemObject[i].SetData(listItem[i].m_id, listItem[i].Amount, (newitemObject) =>
            {
                SetSelectItem(newitemObject);
            },null,true, false, true);
            // A tile with no stock stays clickable but is drawn with a red amount and a black
            // picture; CheckSendAddBuff rejects it on purchase.
            if (listItem[i].Amount > 0) {
                m_listItemObject[i].SetAmountColot(Color.white);
                m_listItemObject[i].SetPicColot(Color.white);
            }else {
                m_listItemObject[i].SetAmountColot(Color.red);
                m_listItemObject[i].SetPicColot(Color.black);
            }
        }
    }

    /// <summary>
    /// 创建结果预制件。
    /// </summary>
    private void CreateResultItem()
    {
        // Tops the pool up to 15 rows, placed as siblings of the prefab at y = 110 - i × 60, from
        // 110 for row 0 down to -730 for row 14.
        for (int i = m_listResult.Count; i < 15; i++) {
            GameObject obj = GameObject.Instantiate(m_perfabResultItem);
            if (obj != null) {
                obj.transform.parent = m_perfabResultItem.transform.parent.transform;
                obj.transform.localScale = Vector3.one;
                obj.transform.localPosition = new Vector3(0, 110 - (i * 60), 0);
                CSPlusBuffResultItem result = obj.GetComponent<CSPlusBuffResultItem>();
                m_listResult.Add(result);
            }
        }
    }

    /// <summary>
    /// 显示结果预制件的内容。
    /// </summary>
    private int ShowResultItem(int effectCount, Dictionary<int, List<float>> result)
    {
        // Returns the longest course length across all properties, so the caller knows how many
        // steps remain.
        int effectMax = 0;
        int itemCount = 0;
        foreach (var item in result) {
            var pc = (CSDatabase.PropertyCode)item.Key;
            if (effectMax < item.Value.Count) {
                effectMax = item.Value.Count;
            }
            if (item.Value.Count > effectCount) {
                // For each listed code, the switch replaces startValue with the property's current
                // value; for an unlisted code it stays the rolled value, and no property changes.
                float startValue = item.Value[effectCount];
                float addValue = item.Value[effectCount];
                switch (pc) {
                    case CSDatabase.PropertyCode.Jab: {
                        startValue = m_inventoryInfo.m_BuffProperty.Jab;
                        // Adding the step's value here makes the next step start from this new
                        // total; for example, Jab 10 with rolls 5 then 12 shows 10→15, then 15→27.
                        m_inventoryInfo.m_BuffProperty.Jab += addValue;
                        break;
                    }
                    case CSDatabase.PropertyCode.Hook: {
                        startValue = m_inventoryInfo.m_BuffProperty.Hook;
                        m_inventoryInfo.m_BuffProperty.Hook += addValue;
                        break;
                    }
                    case CSDatabase.PropertyCode.Upper: {
                        startValue = m_inventoryInfo.m_BuffProperty.Upper;
                        m_inventoryInfo.m_BuffProperty.Upper += addValue;
                        break;
                    }
                    case CSDatabase.PropertyCode.Spirit: {
                        startValue = m_inventoryInfo.m_BuffProperty.Spirit;
                        m_inventoryInfo.m_BuffProperty.Spirit += addValue;
                        break;
                    }
                    case CSDatabase.PropertyCode.Vigor: {
                        startValue = m_inventoryInfo.m_BuffProperty.Vigor;
                        m_inventoryInfo.m_BuffProperty.Vigor += addValue;
                        break;
                    }
                    case CSDatabase.PropertyCode.Defense_Jab: {
                        startValue = m_inventoryInfo.m_BuffProperty.Defense_Jab;
                        m_inventoryInfo.m_BuffProperty.Defense_Jab += addValue;
                        break;
                    }
                    case CSDatabase.PropertyCode.Defense_Hook: {
                        startValue = m_inventoryInfo.m_BuffProperty.Defense_Hook;
                        m_inventoryInfo.m_BuffProperty.Defense_Hook += addValue;
                        break;
                    }
                    case CSDatabase.PropertyCode.Defense_Upper: {
                        startValue = m_inventoryInfo.m_BuffProperty.Defense_Upper;
                        m_inventoryInfo.m_BuffProperty.Defense_Upper += addValue;
                        break;
                    }
                    case CSDatabase.PropertyCode.Speed_Jab: {
                        startValue = m_inventoryInfo.m_BuffProperty.Speed_Jab;
                        m_inventoryInfo.m_BuffProperty.Speed_Jab += addValue;
                        break;
                    }
                    case CSDatabase.PropertyCode.Speed_Hook: {
                        startValue = m_inventoryInfo.m_BuffProperty.Speed_Hook;
                        m_inventoryInfo.m_BuffProperty.Speed_Hook += addValue;
                        break;
                    }
                    case CSDatabase.PropertyCode.Speed_Upper: {
                        startValue = m_inventoryInfo.m_BuffProperty.Speed_Upper;
                        m_inventoryInfo.m_BuffProperty.Speed_Upper += addValue;
                        break;
                    }
                    case CSDatabase.PropertyCode.CritLV: {
                        startValue = m_inventoryInfo.m_BuffProperty.CritLV;
                        m_inventoryInfo.m_BuffProperty.CritLV += addValue;
                        break;
                    }
                    case CSDatabase.PropertyCode.CritDamage: {
                        startValue = m_inventoryInfo.m_BuffProperty.CritDamage;
                        m_inventoryInfo.m_BuffProperty.CritDamage += addValue;
                        break;
                    }
                    case CSDatabase.PropertyCode.BloodReply: {
                        startValue = m_inventoryInfo.m_BuffProperty.BloodReply;
                        m_inventoryInfo.m_BuffProperty.BloodReply += addValue;
                        break;
                    }
                    case CSDatabase.PropertyCode.BloodAddition: {
                        startValue = m_inventoryInfo.m_BuffProperty.BloodAddition;
                        m_inventoryInfo.m_BuffProperty.BloodAddition += addValue;
                        break;
                    }
                }
                // Step 0 assigns rows in dictionary order, one per property, with itemCount as the
                // row index; later steps reuse the active row with the same code. At those later
                // steps, itemCount stays 0, and that is the value passed.
                if (effectCount == 0) {
                    m_listResult[itemCount].Initialization(itemCount, pc, startValue, startValue + addValue);
                    itemCount++;
                }else {
                    foreach (var resultItem in m_listResult) {
                        if (resultItem.m_Code == pc&& resultItem.gameObject.activeSelf) {
                            resultItem.Initialization(itemCount, pc, startValue, startValue + addValue);
                            break;
                        }
                    }
                }
            }
        }
        return effectMax;
    }

    /// <summary>
    /// 显示花费内容。
    /// </summary>
    private void SetCostContent()
    {
        // A price label is emptied when the slot count reaches the table length; for example, 3
        // prices with 3 filled slots show nothing.
        if (m_costGeneral.m_Value.Count > m_inventoryInfo.m_BuffSlot.Count) {
            m_priceGeneral.text = m_costGeneral.m_Value[m_inventoryInfo.m_BuffSlot.Count].m_Cost.ToString();
        }else {
            m_priceGeneral.text = string.Empty;
        }
        if (m_costVirtual.m_Value.Count > m_inventoryInfo.m_BuffSlot.Count) {
            m_priceVirtual.text = m_costVirtual.m_Value[m_inventoryInfo.m_BuffSlot.Count].m_Cost.ToString();
        }else {
            m_priceVirtual.text = string.Empty;
        }
        // 可買銅錢按鈕
        if (CheckSendAddBuff(0, false)) {
            m_ButtonGeneral.spriteName = "pillbutton_yellow";
        }else {
            m_ButtonGeneral.spriteName = "pillbutton_grey";
        }
        // 可買現金按鈕
        if (CheckSendAddBuff(1, false)) {
            m_ButtonVirtual.spriteName = "pillbutton_yellow";
        }else {
            m_ButtonVirtual.spriteName = "pillbutton_grey";
        }
    }
    #endregion
}
