/*
 * Drives a slide-out drawer that shows the details of one selected storehouse item or fragment and
 * turns its button clicks into sell, use, combine or detail actions. BringPanel activates the
 * drawer, fills it through RefreshItemInfo or RefreshDebrisInfo, and tweens the contents in from
 * the left. Each refresh sets one of m_itemInfo or m_fragmentInfo and clears the other, and Use,
 * OnSellClick and OnShowWhereClick branch on whichever is set. A use request shows the wait
 * indicator and calls UseItemC2S.Send. UseItemResponse, subscribed only while the object is
 * enabled, applies the result to player data, shows rewards, invokes s_UseItemCallback and redraws
 * the item.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

/// <summary>
/// 倉庫物品列表資訊
/// </summary>
public class CSUIItemInfo : MonoBehaviour {
    /// <summary>
    /// Transform that the drawer tweens; its Awake position is the shown position, and 380 units
    /// further left on x is the hidden position.
    /// </summary>
    [SerializeField]
    private Transform m_contents;
    [SerializeField]
    private UILabel m_name;
    [SerializeField]
    private GameObject m_SellPricePanel;
    [SerializeField]
    private UILabel m_amount;
    [SerializeField]
    private UILabel m_price;
    [SerializeField]
    private UILabel m_description;
    [SerializeField]
    private UILabel m_Requirement;
    [SerializeField]
    private UIButton m_CombineOrDetailButton;
    [SerializeField]
    private UISprite m_MoneyIcon;
    [SerializeField]
    private UISprite m_CombineOrDetailBG;
    [SerializeField]
    private UILabel m_CombineOrDetailText;
    [SerializeField]
    private UILabel m_SellOrUseText;
    [SerializeField]
    private GameObject m_SellAndCombineButtons;
    [SerializeField]
    private UIButton m_SellOrUseButton;
    [SerializeField]
    private GameObject m_SellButtonOnly;
    /// <summary>
    /// Shown only for a Gold2 item whose sell price is zero, in place of both other button groups.
    /// </summary>
    [SerializeField]
    private GameObject m_UseButtonMax;
    /// <summary>
    /// Instantiated lazily on the first Exp2 use and kept in m_UIStoreHouseEatExpPanel until
    /// OnDestroy destroys it.
    /// </summary>
    [SerializeField]
    private GameObject m_UIStoreHouseEatExpPanelPrefab;
    [SerializeField]
	private CSFragmentFromWhereManager m_FragmentFromWhereManager;

    /// <summary>
    /// After either refresh method runs, at most one of this and m_fragmentInfo is non-null; Use
    /// and OnSellClick test the fragment first.
    /// </summary>
    private CSDatabase.ItemInfo m_itemInfo;
    private CSDatabase.FragmentInfo m_fragmentInfo;
    /// <summary>
    /// Captured in Awake before any tween moves m_contents, so every slide targets the same rest
    /// point.
    /// </summary>
    private Vector3 m_orgPos;
    /// <summary>
    /// Vertical gap that puts the requirement label this far below the amount label in
    /// RefreshDebrisInfo.
    /// </summary>
    private float m_lineDistance = 30f;

    private CSUIStoreHouseEatExpPanel m_UIStoreHouseEatExpPanel = null;
    private EventDelegate m_SellDelegate;
    private EventDelegate m_UseDelegate;
    /// <summary>
    /// Set true after a successful use response, which has already reported the Stockroom
    /// interaction with 1, so OnDestroy skips its report with 0.
    /// </summary>
    public bool m_HaveAction;

    public static CSUIItemInfo instance { get; private set; }

    /// <summary>
    /// Invoked with false on an error code or a response without id or amount, and with true after
    /// rewards are shown. It is not invoked when CSMakerFragment.s_instance exists, nor when the
    /// item is unknown or the amount is not positive.
    /// </summary>
    public static System.Action<bool> s_UseItemCallback;

    /// <summary>
    /// Records the rest position and builds both click delegates by method name so RefreshItemInfo
    /// can rewire the single button. The panel then starts inactive until BringPanel.
    /// </summary>
    private void Awake() {
        instance = this;
        m_amount.color = Color.white;
        m_orgPos = m_contents.localPosition;
        m_Requirement.text = string.Empty;
        m_SellButtonOnly.SetActive(false);
        m_FragmentFromWhereManager.gameObject.SetActive(false);
        m_UseDelegate = new EventDelegate(this, "OnUseClick");
        m_SellDelegate = new EventDelegate(this, "OnSellClick");
        gameObject.SetActive(false);
    }
    /// <summary>
    /// The subscription follows the active state, so use responses that arrive while the drawer
    /// object is inactive are not handled here.
    /// </summary>
    private void OnEnable() {
        UseItemS2C.onRespond += UseItemResponse;
    }
    private void OnDisable() {
        UseItemS2C.onRespond -= UseItemResponse;
    }
    /// <summary>
    /// The interaction report is skipped while the application quits; the rest of the teardown
    /// always runs.
    /// </summary>
    private void OnDestroy() {
        if (!CSGameApplication.isQuitting) {
            if(m_HaveAction == false)
                CSDataCenter.s_instance.AddRoleInteractiveData(CSRoleInteractiveType.Stockroom, 0, CSRoleInteractiveLoc.Null);
        }

        m_itemInfo = null;
        m_fragmentInfo = null;

        if (m_UIStoreHouseEatExpPanel != null) {
            Destroy(m_UIStoreHouseEatExpPanel.gameObject);
            m_UIStoreHouseEatExpPanel = null;
        }

        if (m_UseDelegate != null) {
            m_UseDelegate.Clear();
            m_UseDelegate = null;
        }
        if (m_SellDelegate != null) {
            m_SellDelegate.Clear();
            m_SellDelegate = null;
        }

        // Clears the static only if it still points here, so a newer instance set by its own Awake
        // is kept.
        if (instance == this) {
            instance = null;
        }
    }

    /// <summary>
    /// Reads m_itemInfo.m_name, so it needs an item, not a fragment, to be selected.
    /// </summary>
    private void NotifyNoItem()
    {
        string useNotOwner = Localization.Get("UseNotOwner");
        string message = string.Format("[FF6699]{0}\n[FFFFFF]{1}!", m_itemInfo.m_name, useNotOwner);
        CSMessageClick.s_instance.OnMessageDisplay(message, null, true);
    }
    
    /// <summary>
    /// 刷新物品資料
    /// </summary>
    private void RefreshItemInfo(CSDatabase.ItemInfo info) {
        // Clearing the fragment record first keeps Use and OnSellClick, which test the fragment
        // before the item, from acting on a previous fragment.
        m_fragmentInfo = null;
        m_itemInfo = info;
        m_name.text = info.m_name;

        string owndesc = Localization.Get("Store_OwnDescription");
        // The count reads against 999 except for RankItem data; Amount 5 becomes
        // "[00FF00]5/999[-]" in place of "##".
        string suffix = "/999";
        if(CSDatabase.instance.GetDataTypeById(info.m_id) == CSDatabase.DataType.RankItem)
            suffix = string.Empty;
        owndesc = owndesc.Replace("##", "[00FF00]" + info.Amount.ToString()+suffix +"[-]");
        m_amount.text = string.Format(owndesc);
        // Starts as the sell price, but Gold2 and Activity items replace it with m_effectValue
        // further down, and that figure is what gets shown.
        int sellprice = info.m_sellPrice;
        m_description.text = info.m_description;
        m_CombineOrDetailButton.isEnabled = true;
        m_CombineOrDetailBG.color = Color.white;
        m_CombineOrDetailText.text = Localization.Get("Use");
        m_SellOrUseText.text = Localization.Get("Sell");
        m_UseButtonMax.SetActive(false);
        //宣告是否為Use的可以使用類的Item
        bool isUseBtn = false;
        // Marks the effect codes that get a use button; Use later sends Exp2, Blueprint and the
        // Vip codes down their own paths rather than the common request path.
        if( info.m_effectCode == CSDatabase.ItemEffectCode.Exp1 || 
            info.m_effectCode == CSDatabase.ItemEffectCode.Exp2 ||
            info.m_effectCode == CSDatabase.ItemEffectCode.Gold2 ||
            info.m_effectCode == CSDatabase.ItemEffectCode.Activity ||
            info.m_effectCode == CSDatabase.ItemEffectCode.Blueprint ||
            info.m_effectCode == CSDatabase.ItemEffectCode.Fukubukuro ||
            info.m_effectCode == CSDatabase.ItemEffectCode.GashaponTicket ||
            info.m_effectCode == CSDatabase.ItemEffectCode.Vip_Day ||
            info.m_effectCode == CSDatabase.ItemEffectCode.Vip_Week ||
            info.m_effectCode == CSDatabase.ItemEffectCode.Vip_Month ||
            info.m_effectCode == CSDatabase.ItemEffectCode.Training) {
            isUseBtn = true;
        }

        //刷新按鈕
        if (info.m_sellPrice > 0)
        {
            // The layout has four outcomes: a sellable usable item gets both button groups; a
            // sellable non-usable item gets the single button wired to sell; a Gold2 item with no
            // sell price gets the max button; any other usable item with no sell price gets the
            // single button wired to use. Anything else shows no buttons.
            if (isUseBtn)
            {
                m_SellAndCombineButtons.SetActive(true);
                m_SellButtonOnly.SetActive(false);
            }
            else
            {
                m_SellAndCombineButtons.SetActive(false);
                m_SellButtonOnly.SetActive(true);
                m_SellOrUseText.text = Localization.Get("Sell");
                // The single button is shared between sell and use, so its old delegate is cleared
                // before adding the new one, or one click would fire both.
                m_SellOrUseButton.onClick.Clear();
                m_SellOrUseButton.onClick.Add(m_SellDelegate);
            }
        }
        else
        {
            //金幣兌換10%
            if(isUseBtn)
            {
                if (info.m_effectCode == CSDatabase.ItemEffectCode.Gold2) {
                    m_UseButtonMax.SetActive(true);
                    m_SellAndCombineButtons.SetActive(false);
                    m_SellButtonOnly.SetActive(false);
                }
                else {
                    m_SellAndCombineButtons.SetActive(false);
                    m_SellButtonOnly.SetActive(true);
                    m_SellOrUseText.text = Localization.Get("Use");
                    m_SellOrUseButton.onClick.Clear();
                    m_SellOrUseButton.onClick.Add(m_UseDelegate);
                }
            }
            else
            {
                m_SellAndCombineButtons.SetActive(false);
                m_SellButtonOnly.SetActive(false);
            }
        }

        //刷新售價
        m_SellPricePanel.SetActive(true);
        // Chooses the price icon by effect code; Gold2 and Activity show their effect value
        // instead of the sell price.
        if (info.m_effectCode == CSDatabase.ItemEffectCode.Gold2) {
            m_MoneyIcon.spriteName = "UI_Icon_Cash";
            sellprice = info.m_effectValue;
        }
        else if (info.m_effectCode == CSDatabase.ItemEffectCode.Activity)   {
            m_MoneyIcon.spriteName = "heart_icon";
            sellprice = info.m_effectValue;
        }
        else if (info.m_effectCode == CSDatabase.ItemEffectCode.PassTicket) {
            m_SellPricePanel.SetActive(false);
        }
        else {
            m_MoneyIcon.spriteName = "UI_Icon_Coin";
        }

        //刷新拋棄按鈕
        if (info.Amount <= 0) {
            //如果是送完了，這個介面就關掉
            DropPanel();
            // An empty amount slides the drawer out and has the list refresh with an empty string;
            // otherwise the list only re-marks its selection.
            if (CSUIItemList.instance != null) {
                CSUIItemList.instance.RefreshInfo(string.Empty);
            }
        }
        else {
            if (CSUIItemList.instance != null) {
                CSUIItemList.instance.RefreshSelected();
            }
        }

        //判斷道具是否沒有價格，有的話隱藏金獸圖跟數值
        if (sellprice > 0) {
            m_price.text = sellprice.ToString();
            m_SellPricePanel.SetActive(true);
        }
        else {
            m_SellPricePanel.SetActive(false);
        }
    }

    /// <summary>
    /// 刷新碎片資訊
    /// </summary>
    private void RefreshDebrisInfo(CSDatabase.FragmentInfo info) {
        // Fragments always use the two-button group and a coin price. m_condition[0] is the
        // required count, so m_condition needs at least one element.
        m_SellPricePanel.SetActive(true);
        m_SellAndCombineButtons.SetActive(true);
        m_SellButtonOnly.SetActive(false);
        m_UseButtonMax.SetActive(false);

        m_itemInfo = null;
        m_fragmentInfo = info;

        //刷新介面資訊
        m_name.text = info.m_name;
        string owndesc = Localization.Get("Store_OwnDescription");
        owndesc = owndesc.Replace("##", "[00FF00]" + info.Amount.ToString() + "[-]");
        m_amount.text = string.Format(owndesc);

        m_MoneyIcon.spriteName = "UI_Icon_Coin";
        m_price.text = info.m_sellPrice.ToString();

        m_description.text = info.m_description;

        //根據碎片類型來刷新里面的按鈕對應的Text跟其他動態顯示內容    
        owndesc = Localization.Get("CombineDebrisRequire");
        owndesc = owndesc.Replace("##", "[00FF00]" + info.Amount.ToString() + "[-]");
        // With Amount 3 and m_condition[0] 10, the label ends in " 3/10".
        m_Requirement.text = owndesc + " " + info.Amount + "/" + info.m_condition[0];
        // Converts the amount label's world position into the requirement label's parent space, so
        // the requirement sits m_lineDistance below it wherever the layout has moved.
        m_Requirement.transform.localPosition = new Vector3(m_Requirement.transform.localPosition.x, m_Requirement.transform.parent.InverseTransformPoint(m_amount.transform.position).y - m_lineDistance);
        // Reset to the red sprite first, so a disabled sprite set for an earlier fragment does not
        // carry over.
        m_CombineOrDetailBG.spriteName = "pillbutton_red";
        // Equipment and Supply fragments always get an enabled Info button, which Use turns into a
        // detail panel toggle.
        if (info.m_fragmentType == CSDatabase.FragmentType.Equipment ||
            info.m_fragmentType == CSDatabase.FragmentType.Supply) {
                m_CombineOrDetailButton.isEnabled = true;
                m_CombineOrDetailBG.color = Color.white;
                m_CombineOrDetailText.text = Localization.Get("Info");
        }
        else if (info.m_fragmentType == CSDatabase.FragmentType.Accessory || info.m_fragmentType == CSDatabase.FragmentType.Blueprint) {
            // Combining needs at least the required count; 10 of 10 enables the button, while 9 of
            // 10 disables it and swaps its sprite.
            if (info.Amount >= info.m_condition[0]) {
                m_CombineOrDetailButton.isEnabled = true;
                m_CombineOrDetailBG.color = Color.white;
            }
            else {
                m_CombineOrDetailButton.isEnabled = false;
                m_CombineOrDetailBG.spriteName = "SC_button_C";
            }
            m_CombineOrDetailText.text = Localization.Get("Combine");
        }        
    }

    /// <summary>
    /// 開啟面板
    /// </summary>
    public void BringPanel(CSDatabase.ItemInfo info) {
        // The object is activated before the refresh and tween. Contents snap to the hidden
        // position, any running slide is killed so two tweens do not fight over localPosition, and
        // then they tween back to m_orgPos over 0.3 seconds. When the slide ends, both button
        // groups are reset to local zero.
        gameObject.SetActive(true);
        RefreshItemInfo(info);
        m_contents.localPosition = new Vector3(m_orgPos.x - 380.0f , m_orgPos.y, m_orgPos.z);
        HOTween.Kill(m_contents);
        HOTween.To(
                m_contents,
                0.3f,
                new TweenParms()
                .Prop("localPosition", m_orgPos, false)
                .Ease(EaseType.Linear)
                .AutoKill(true)
                .OnComplete(()=>{
                    m_SellAndCombineButtons.transform.localPosition = Vector3.zero;
                    m_SellButtonOnly.transform.localPosition = Vector3.zero;
                }));
    }
    /// <summary>
    /// Same slide as the item overload, but on completion it advances the tutorial instead of
    /// resetting the button positions.
    /// </summary>
    public void BringPanel(CSDatabase.FragmentInfo info) {
        gameObject.SetActive(true);
        RefreshDebrisInfo(info);
        m_contents.localPosition = new Vector3(m_orgPos.x - 380.0f, m_orgPos.y, m_orgPos.z);
        HOTween.Kill(m_contents);
        HOTween.To(
                m_contents,
                0.3f,
                new TweenParms()
                .Prop("localPosition", m_orgPos, false)
                .Ease(EaseType.Linear)
                .OnComplete(delegate { CSTutorialManager.Instance.DoTutorial(); }) //由別的地方到倉庫的教學，進入倉庫後進行，因為要等整個倉庫的web connection建立後才開始，否則會沒有資訊
                .AutoKill(true));
    }


    /// <summary>
    /// 抽屜收回
    /// </summary>
    public void DropPanel() {
        // Slides the contents to the hidden position without deactivating the object, so the
        // response subscription stays live.
        HOTween.Kill(m_contents);
        HOTween.To(
                m_contents, 
                0.3f,
                new TweenParms()
                .Prop("localPosition", new Vector3(m_orgPos.x - 380.0f, m_orgPos.y, m_orgPos.z), false)
                .Ease(EaseType.Linear)
                .AutoKill(true));
    }


    public void OnUseClick() {
        Use(1);
    }
    /// <summary>
    /// Passes the whole owned count; with a fragment selected there is no item record, so nothing
    /// happens.
    /// </summary>
    public void OnUseClickAll() {
        if (m_itemInfo == null) {
            return;
        }
        Use(m_itemInfo.Amount);
    }

    /// <summary>
    /// Fragments toggle a panel chosen by fragment type, showing it if hidden and hiding it if
    /// shown; Accessory and Blueprint also advance the tutorial whether they open or close. Items
    /// branch by effect code, and codes not listed here do nothing.
    /// </summary>
    private void Use(int Amount) {
        if (m_fragmentInfo != null) {
            switch (m_fragmentInfo.m_fragmentType) {
                case CSDatabase.FragmentType.Equipment:
                    if (CSUIStoreHouseEquipDetailPanel.isShow) {
                        CSUIStoreHouseEquipDetailPanel.Hide();
                    }
                    else {
                        CSUIStoreHouseEquipDetailPanel.Show(m_fragmentInfo);
                    }
                    break;
                case CSDatabase.FragmentType.Supply:
                    if (CSUIStoreHouseSupplyDetailPanel.isShow) {
                        CSUIStoreHouseSupplyDetailPanel.Hide();
                    }
                    else {
                        CSUIStoreHouseSupplyDetailPanel.Show(m_fragmentInfo);
                    }
                    break;
                case CSDatabase.FragmentType.Accessory:
                case CSDatabase.FragmentType.Blueprint:
                    if (CSUIEquipAccessoryCombinePanel2.isShow) {
                        CSUIEquipAccessoryCombinePanel2.Hide();
                    }else {
                        CSUIEquipAccessoryCombinePanel2.Show(m_fragmentInfo);
                    }
                    //第一次點到後才顯示View
                    CSTutorialManager.Instance.Click();
                    break;
            }
        }
        else if (m_itemInfo != null) {
            if( m_itemInfo.m_effectCode == CSDatabase.ItemEffectCode.Exp1 ||
                m_itemInfo.m_effectCode == CSDatabase.ItemEffectCode.Gold2 ||
                m_itemInfo.m_effectCode == CSDatabase.ItemEffectCode.Activity ||
                m_itemInfo.m_effectCode == CSDatabase.ItemEffectCode.Fukubukuro ||
                m_itemInfo.m_effectCode == CSDatabase.ItemEffectCode.GashaponTicket ||
                m_itemInfo.m_effectCode == CSDatabase.ItemEffectCode.Training
                )
            {
                if(m_itemInfo.m_effectCode == CSDatabase.ItemEffectCode.Exp1) {
                    // Exp1 is refused once the level is at or above the top level in the
                    // experience table, before any request or wait indicator.
                    CSDatabase.CSExp maxexpdata = CSDatabase.instance.GetMaxExpData();
                    if (CSDataCenter.m_PKHallRoad.LV >= maxexpdata.m_Lv) {
                        CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("HallRoadLevelUpMax"), 1.5f);
                        return;
                    }                        
                }


                // UseItemResponse hides this indicator again, except when it returns early because
                // a CSMakerFragment instance exists.
                CSMessageWaitServer.s_instance.SetVisible(true);

                System.Collections.Hashtable PassThroughParams = null;
                // Only when there is no connection is a table built with res 0 and the id and
                // amount; with a connection, null is passed.
                if( !CSNetworkManager.s_NowNetwork.m_Connection ) {
                    PassThroughParams = new System.Collections.Hashtable();
                    PassThroughParams.Add("res", 0);
                    PassThroughParams.Add("id", m_itemInfo.m_id);
                    PassThroughParams.Add("amount", Amount);
                }

                UseItemC2S.Send(m_itemInfo.m_id, Amount, string.Empty, PassThroughParams);
            }else if(m_itemInfo.m_effectCode == CSDatabase.ItemEffectCode.Exp2) {
                // If the prefab has no CSUIStoreHouseEatExpPanel component, the new object is
                // destroyed and the use is abandoned.
                if(m_UIStoreHouseEatExpPanel == null) {
                    GameObject eatexp = (GameObject)Instantiate(m_UIStoreHouseEatExpPanelPrefab);
                    if(eatexp != null) {
                        m_UIStoreHouseEatExpPanel = eatexp.GetComponent<CSUIStoreHouseEatExpPanel>();
                        if(m_UIStoreHouseEatExpPanel == null) {
                            Destroy(eatexp);
                            return;
                        }
                        m_UIStoreHouseEatExpPanel.transform.parent = CSUIItemPanel.instance.m_CenterAnchor;
                        m_UIStoreHouseEatExpPanel.transform.localScale = Vector3.one;
                    }
                }
                m_UIStoreHouseEatExpPanel.UsingItem = m_itemInfo;
                m_UIStoreHouseEatExpPanel.Show();
            }else if(m_itemInfo.m_effectCode == CSDatabase.ItemEffectCode.Blueprint) {
                //第一次點到後才顯示View
                CSTutorialManager.Instance.Click();

                //打開製作菜單
                CSDatabase.InventoryInfo equipinfo = CSDatabase.instance.GetInventoryInfoById(m_itemInfo.m_BlueprintEquip.m_id);
                if( equipinfo!=null)
                    CSMakerFragment.Show(equipinfo,null);
            }else if( m_itemInfo.m_effectCode == CSDatabase.ItemEffectCode.Vip_Day || 
                      m_itemInfo.m_effectCode == CSDatabase.ItemEffectCode.Vip_Week ||
                      m_itemInfo.m_effectCode == CSDatabase.ItemEffectCode.Vip_Month) {
                // Vip items always send an amount of 1, whatever Amount was requested.
                CSMessageWaitServer.s_instance.SetVisible(true);

                System.Collections.Hashtable PassThroughParams = null;
                if (!CSNetworkManager.s_NowNetwork.m_Connection) {

                    // Day items add m_effectValue days, week items 7 and month items 30; with
                    // Month 5 and a week item, vip_time is 12.
                    int addday = 0;
                    if (m_itemInfo.m_effectCode == CSDatabase.ItemEffectCode.Vip_Day)
                        addday = m_itemInfo.m_effectValue;
                    else if (m_itemInfo.m_effectCode == CSDatabase.ItemEffectCode.Vip_Week)
                        addday = 7;
                    else if (m_itemInfo.m_effectCode == CSDatabase.ItemEffectCode.Vip_Month)
                        addday = 30;

                    PassThroughParams = new System.Collections.Hashtable();
                    PassThroughParams.Add("res", 0);
                    PassThroughParams.Add("id", m_itemInfo.m_id);
                    PassThroughParams.Add("amount", 1);
                    PassThroughParams.Add("vip", 1);
                    //***再加上於Server的天數
                    PassThroughParams.Add("vip_time", CSDataCenter.s_instance.Month + addday);
                    // Multiplied by 1000 to match the division by 1000 applied when a response's
                    // tp_time is read.
                    PassThroughParams.Add("tp_time", CSDataCenter.s_instance.GetNowTime()*1000);
                }

                UseItemC2S.Send(m_itemInfo.m_id, 1, string.Empty, PassThroughParams);
                
            }

        }
    }

    /// <summary>
    /// 出賣點擊
    /// </summary>
    public void OnSellClick() {

        // Toggles the sell panel; when it opens, it gets the fragment if one is selected,
        // otherwise the item.
        if (CSUISellItemPanel.isShow) {
            CSUISellItemPanel.Hide();
        }
        else {
            if (m_fragmentInfo != null) {
                CSUISellItemPanel.Show(m_fragmentInfo);
            }
            else if (m_itemInfo != null) {
                CSUISellItemPanel.Show(m_itemInfo);
            }
        }
    }
    /// <summary>
    /// Sends a use request from outside the drawer, passing pseudo through as the same kind of
    /// table Use builds. The reply comes back through UseItemResponse like any other.
    /// </summary>
    public void UseItem(string ItemId, int ItemAmount, string RolrID,System.Collections.Hashtable pseudo) {
        CSMessageWaitServer.s_instance.SetVisible(true);
        UseItemC2S.Send(ItemId, ItemAmount, RolrID, pseudo);
    }
    /// <summary>
    /// Applies a use reply: local deductions and effects first, then server-sent values that
    /// override them, then rewards, the callback, and a redraw of the current item, which slides
    /// the drawer out if the count reached zero.
    /// </summary>
    private void UseItemResponse(int error, Hashtable parameter) {
        // While a CSMakerFragment instance exists, the reply is left untouched here, including the
        // wait indicator and callback.
        if (CSMakerFragment.s_instance != null) {
            return;
        }

        
        CSMessageWaitServer.s_instance.SetVisible(false);

        // Listed codes map to localized keys such as "UseItem_1003"; any other code is shown as a
        // raw number.
        if (error != 0) {
            if (error == 1002 ||// no ID
                error == 1003 ||// wrong amount
                error == 1015 ||// Limited by VIP
                error == 1022) { // the max amount of consumables that u can own is 999
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("UseItem_" + error), 3f);
            }
            else {
                CSMessageDisplay.s_instance.OnMessageDisplay("錯誤代碼[" + error + "]", 3f);
            }
            if(s_UseItemCallback!=null) s_UseItemCallback(false);
            return;
        }
        if (!parameter.Contains("id") || !parameter.Contains("amount")) {
            if( s_UseItemCallback!=null) s_UseItemCallback(false);
            return;
        }

        //強制Server重新整理全部倉庫，以免更新不同步
        CSDataCenter.s_instance.AddRoleInteractiveData(CSRoleInteractiveType.Stockroom, 1, CSRoleInteractiveLoc.Null);
        m_HaveAction = true;

        //獲得伺服器的item ID與種類
        string id = parameter["id"].ToString();
        // Both values are read as text and parsed, so a non-numeric amount throws here.
        int amount = int.Parse(parameter["amount"].ToString());

        //取得當前道具並依上次使用的次數減少
        CSDatabase.ItemInfo currItem = CSDatabase.instance.GetItemInfoById(id);
        // An unknown id or a non-positive amount ends handling without the callback or redraw.
        if (currItem == null || amount <= 0)
            return;

        currItem.Amount -= amount;
        
        // Total effect of the batch; m_effectValue 50 used 3 times gives 150.
        int Value = currItem.m_effectValue * amount;
        switch (currItem.m_effectCode)
        {
            case CSDatabase.ItemEffectCode.Exp1:
                int orglv = CSDataCenter.m_PKHallRoad.LV;
                int orgnewlv = orglv;
                int orgnowexp = CSDataCenter.m_PKHallRoad.Exp;
                int nownewexp = orgnowexp + Value;
                int needexp = CSDatabase.instance.GetHallroadExp(orglv);
                // Carries experience over level thresholds; LV 4, Exp 80 and Value 150 gives 230,
                // which passes 100 for level 4 and leaves level 5 with 130, short of 200. An exact
                // match does not level up because the test is strict.
                while (nownewexp > needexp) {
                    orgnewlv++;
                    nownewexp -= needexp;
                    needexp = CSDatabase.instance.GetHallroadExp(orgnewlv);
                }  
                CSDataCenter.m_PKHallRoad.LV = orgnewlv;
                int newLv = orgnewlv;
                CSDataCenter.m_PKHallRoad.Exp = nownewexp;
                if (CSInterfaceBasicInfo.s_instance != null) {
                    CSUIJumpOutNumberPanel.Show(Value, CSInterfaceBasicInfo.s_instance.m_HallroaInfoNoLv.transform, CSInterfaceBasicInfo.s_instance.Lab_Hallroad_1.transform.parent.localPosition);
                    CSInterfaceBasicInfo.s_instance.UpdateLV();
                }

                if(orglv < newLv) {
                    // The old AP is captured before any AP in the reply replaces it, so the
                    // level-up message can show both.
                    int orgap = CSDataCenter.m_PKHallRoad.AP;
                    if (parameter.Contains("ap")) {
                        CSDataCenter.m_PKHallRoad.AP = int.Parse(parameter["ap"].ToString());
                    }
                    CSMessageLevelUp.s_instance.OnMessageDisplay(orgap, orglv, newLv, delegate() {
                        CSTutorialUnlock.s_DoWaitList();
                    });
                }
                break;
            case CSDatabase.ItemEffectCode.Activity:
                CSDataCenter.m_PKHallRoad.AP += Value;
                if (CSInterfaceBasicInfo.s_instance != null) {
                    CSUIJumpOutNumberPanel.Show(Value, CSInterfaceBasicInfo.s_instance.m_BasicAll.transform, CSInterfaceBasicInfo.s_instance.Lab_AP.transform.parent.localPosition);
                    CSInterfaceBasicInfo.s_instance.UpdateAP();
                }
                break;
            case CSDatabase.ItemEffectCode.Gold2:
                // Local estimate; a "coin" array in the reply overwrites Coin_Virtual below.
                CSDataCenter.m_PKHallRoad.Coin_Virtual += Value;
                if (CSTalkingData.s_instance != null && Value > 0) {
                    CSTalkingData.s_instance.OnReward("UseItem", Value);
                }
                if (CSInterfaceBasicInfo.s_instance != null) {
                    CSUIJumpOutNumberPanel.ShowVirtualCoin(Value);
                }
                break;
        }

        //如果有回傳資料
        if (parameter.Contains("player_exp")) {
            // Server experience and level, when present, replace the values computed in the Exp1
            // case.
            CSDataCenter.m_PKHallRoad.Exp = int.Parse(parameter["player_exp"].ToString());
        }
        if (parameter.Contains("player_lv")) {
            CSDataCenter.m_PKHallRoad.LV = int.Parse(parameter["player_lv"].ToString());
        }
        // UpdateLV runs even without these keys, so the display reflects the local Exp1 result.
        if (CSInterfaceBasicInfo.s_instance != null) {
            CSInterfaceBasicInfo.s_instance.UpdateLV();
        }

        if (parameter.Contains("ap")) {
            CSDataCenter.m_PKHallRoad.AP = int.Parse(parameter["ap"].ToString());
        }
        if (parameter.Contains("ap_time")) {
            // ap_time is divided by 1000 before storing, the same scaling as tp_time.
            CSDataCenter.m_PKHallRoad.APLastAddTime = long.Parse(parameter["ap_time"].ToString()) / 1000;
        }

        // The role is updated only when all three keys are present and the id matches a known
        // role.
        if (parameter.Contains("role_id") && parameter.Contains("role_lv") && parameter.Contains("role_exp")) {
            PacketRoleInfo rii = CSDataCenter.s_instance.GetRoleById(parameter["role_id"].ToString());
            if (rii != null) {
                rii.LV = int.Parse(parameter["role_lv"].ToString());
                rii.Exp = int.Parse(parameter["role_exp"].ToString());
            }
        }

        if (parameter.ContainsKey("coin")) {
            int index = 0;
            // Array order is general, virtual, then PVP coin; any entries after the third are
            // ignored.
            foreach (object o in (ArrayList)parameter["coin"]) {
                if (index == 0) {
                    CSDataCenter.m_PKHallRoad.Coin_General = int.Parse(o.ToString());
                }else if (index == 1) {
                    CSDataCenter.m_PKHallRoad.Coin_Virtual = int.Parse(o.ToString());
                }else if (index == 2) {
                    CSDataCenter.m_PKHallRoad.Coin_PVP = int.Parse(o.ToString());
                }
                index++;
            }
        }

        if(parameter.Contains("tp")) {
            int tp = int.Parse(parameter["tp"].ToString());
            // The shown amount is the difference from the stored value; stored 20 and tp 25
            // displays 5.
            int subtp = tp - CSDataCenter.m_PKHallRoad.PT_Amount;

            string subtp_msg = Localization.Get("AddTraining");
            subtp_msg = subtp_msg.Replace("##", subtp.ToString());
            CSMessageDisplay.s_instance.OnMessageDisplay(subtp_msg, 1f);

            CSDataCenter.m_PKHallRoad.PT_Amount = tp;
        }
        if (parameter.Contains("tp_time")) {
            CSDataCenter.m_PKHallRoad.PT_Time = long.Parse(parameter["tp_time"].ToString())/1000;
        }

        //判斷當月幾日VIP，用於HOME上VIP說明
        if (parameter.Contains("vip_time")) {
            int month = 0;
            // An unparsable or non-positive vip_time leaves Month unchanged and shows nothing.
            int.TryParse(parameter["vip_time"].ToString(), out month);
            if (month > 0) {
                CSDataCenter.s_instance.Month = month;

                string successmsg = Localization.Get("IAP_MonthSuccess");
                successmsg = successmsg.Replace("##", CSMessage.s_Color + month.ToString() + "[-]");
                CSMessageClick.s_instance.OnMessageDisplay(successmsg, null, true);
            }
        }

        //收到道具，顯示在物品欄
        //change_reward: [{id:"2101", amount:2, original_id:"2301", original_amount:1}]
        //將不同格式一併塞到同個list

        //預設裡面資料是 Reward
        List<CSRespondData.Reward> datas = new List<CSRespondData.Reward>();

        //reward 會先合到 datas List
        if(parameter.ContainsKey("reward")) {
            // "reward" entries are arrays of id then amount; they go into the list first, so
            // "change_reward" entries can find them.
            ArrayList RewardItem = parameter["reward"] as ArrayList;
            foreach(ArrayList item in RewardItem) {
                CSRespondData.Reward r = new CSRespondData.Reward();
                datas.Add(r);

                r.id = item[0].ToString();
                r.amount = int.Parse(item[1].ToString());
                r.original_id = string.Empty;
                r.original_amount = 0;
            }
        }
        //change_reward
        if(parameter.ContainsKey("change_reward")) {
            ArrayList ChangeRewardItem = parameter["change_reward"] as ArrayList;
            // A change entry whose original_id equals an id already in the list rewrites that
            // entry instead of adding one. A reward 2301 followed by the change shown above
            // becomes one entry 2101 x2 with original 2301 x1.
            foreach(Hashtable item in ChangeRewardItem) {
                CSRespondData.Reward r = new CSRespondData.Reward();
                bool haveflag = false;
                //先搜尋是否有重複的 original_id，有的話就直接使用改寫就好
                if(item.ContainsKey("original_id")) {
                    for(int i =0;i<datas.Count;i++) {
                        if(datas[i].id == item["original_id"].ToString()) {
                            r = datas[i];
                            haveflag = true;
                            break;
                        }
                    }
                }
                if(haveflag==false) {
                    datas.Add(r);
                }

                //item ,修改掉
                r.id = item["id"].ToString();
                r.amount = int.Parse(item["amount"].ToString());
                r.original_id = item["original_id"].ToString();
                r.original_amount = int.Parse(item["original_amount"].ToString());
            }
        }

        //見到的物品請打包
        if( datas.Count>0 ) {
            //製作RewardInfo列表
            ArrayList rewardList = new ArrayList();
            //一個一個分析修改掉的 RewardList，新增回RewardList
            for(int i=0;i<datas.Count;i++) {
                // Each merged entry becomes a RewardInfo, and the whole list is shown in a single
                // item panel.
                CSDatabase.RewardInfo reward = CSDatabase.NewRewardInfo(datas[i]);
                rewardList.Add(reward);
            }
            //持續使用 反白方式
            CSMessageItemClick.s_instance.ShowItemPanel(rewardList, null, 150, true);
        }

        //打完道具之後的callback (ex. 使用"除錯卡""善惡值"後 , 使用click提示)
        //如果有callback
        if( s_UseItemCallback!=null )
            s_UseItemCallback(true);           

        //刷新物品資料
        RefreshItemInfo(m_itemInfo);
    }

    /// <summary>
    /// Only one record is set after a refresh, so only one SetData call applies. The scroll view is
    /// reset after the data is filled.
    /// </summary>
    public void OnShowWhereClick() {
		m_FragmentFromWhereManager.gameObject.SetActive (true);
        //顯示在Table裡面
        if (m_fragmentInfo != null) {
			m_FragmentFromWhereManager.SetData(m_fragmentInfo.m_id);
        }
        if (m_itemInfo != null) {
			m_FragmentFromWhereManager.SetData(m_itemInfo.m_id);
        }

		m_FragmentFromWhereManager.m_ScrollView.ResetPosition ();
    }

    public void OnHideWhereClick() {
		m_FragmentFromWhereManager.gameObject.SetActive (false);
    }
}
