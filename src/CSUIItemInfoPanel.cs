/*
 * Shows one logistics item's details in a popup and lets the player craft it from fragments or
 * raise its star level. Show loads the prefab through CSUIsManager the first time and reuses the
 * static instance after that. BringPanel stores the item, fills the labels through RefreshInfo and
 * animates the panel in with HOTween. OnUpgradeClick checks stars and fragments and asks for
 * confirmation. UpgradeStar_OK then checks coin and sends LevelUpEquipC2S for an owned item or
 * MakeC2S for an unowned one. The response handlers, subscribed only while the panel is enabled,
 * deduct fragments and coin locally, update m_itemInfo, and refresh this panel and the open list
 * views.
 */
using System.Collections;
using Holoville.HOTween;
using UnityEngine;

public class CSUIItemInfoPanel : MonoBehaviour
{
    [SerializeField] private UIPanel        m_panel;
    [SerializeField] private Transform      m_contents;
    [SerializeField] private UILabel        m_name;
    [SerializeField] private UILabel        m_equipedLimits;
    [SerializeField] private GameObject     m_equipedicon;
    [SerializeField] private UILabel        m_amount;
    [SerializeField] private UILabel        m_equipedLimitsIntroduction;
    [SerializeField] private UILabel        m_introduction;
    [SerializeField] private UILabel        m_function;
    [SerializeField] private Transform      m_FunctionDescription;
    [SerializeField] private UISprite       m_OwnFragmentCountBar;
    [SerializeField] private GameObject     m_FromWhereObject;
    [SerializeField] private UIPanel        m_FromWherePanel;
    [SerializeField] private UILabel        m_UpgradeOrMakeText;
    [SerializeField] private UIScrollView   m_ScrollView;
    [SerializeField] private CSItemObject   m_itemObject;
    [SerializeField] private CSFragmentFromWhereManager m_FragmentFromWhereManager;
    [SerializeField] protected UISprite[] m_stars;
	
    /// <summary>
    /// The introduction label's baseline printed height. Any extra height pushes the function
    /// description down by the difference.
    /// </summary>
    private float m_FunctionDescriptionBaseDelta = 22.0f;
    /// <summary>
    /// Full width of the fragment bar, captured in Awake from the sprite's width. The bar is scaled
    /// as a fraction of it.
    /// </summary>
    private int m_OwnBarMaxLength = 1;

    /// <summary>
    /// The item currently shown. RefreshInfo sets it, and the click handlers read it directly, so
    /// they require BringPanel to have run first.
    /// </summary>
    private CSDatabase.LogisticsInfo m_itemInfo;
    /// <summary>
    /// The list entry that opened the panel. OnUseClick hands it back to the list as the new
    /// selection.
    /// </summary>
    private CSUILogisticsItem m_UILogisticsItem;

    /// <summary>
    /// Captured in Awake and used as the fixed origin for each relayout, so repeated refreshes do
    /// not accumulate offsets.
    /// </summary>
    private Vector3 m_FunctionDescriptionStartPosition;

    /// <summary>
    /// Set in Awake and again in Show's load callback. OnDestroy clears it only if it still points
    /// to this object.
    /// </summary>
    public static CSUIItemInfoPanel instance
    {
        get;
        private set;
    }

    /// <summary>
    /// Captures the layout baselines while the object is still in its authored state, then hides it
    /// until BringPanel activates it.
    /// </summary>
    void Awake()
    {
        instance = this;
        m_FunctionDescriptionStartPosition = m_FunctionDescription.localPosition;
        m_OwnBarMaxLength = m_OwnFragmentCountBar.width;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Handlers are attached only while enabled, so responses arriving while the panel is inactive
    /// are not applied here. Removing them in OnDisable stops duplicate subscriptions when the
    /// panel is shown again.
    /// </summary>
    void OnEnable()
    {
        MakeS2C.onRespond += MakeResponse;
        LevelUpEquipS2C.onRespond += UpgradeStarResponse;
    }

    void OnDisable()
    {
        MakeS2C.onRespond -= MakeResponse;
        LevelUpEquipS2C.onRespond -= UpgradeStarResponse;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Fills every label from itemInfo. With isfirstenter false, used after a server response, the
    /// fragment source list is not rebuilt, since it depends only on the fragment id.
    /// </summary>
    private void RefreshInfo(CSDatabase.LogisticsInfo itemInfo, bool isfirstenter = true)
    {
        m_itemInfo = itemInfo;

        m_name.text = itemInfo.m_name;
        m_itemObject.SetData(m_itemInfo.m_id);
        int star;
        // An owned item shows its current stars and the upgrade caption. An unowned one is tinted
        // black and shows m_initLv, the stars it starts with once made.
        if (itemInfo.m_currentOwn == true)
        {
            m_itemObject.m_Pic.color = Color.white;
            m_UpgradeOrMakeText.text = Localization.Get("QualityUp");
            star = m_itemInfo.m_lv;
        }
        else
        {
            m_itemObject.m_Pic.color = Color.black;
            m_UpgradeOrMakeText.text = Localization.Get("Makeup");
            star = m_itemInfo.m_initLv;
        }
        for (int i = 0; i < m_stars.Length; ++i)
        {
            m_stars[i].gameObject.SetActive(star > i);
        }
		
		string s = Localization.Get("Role_Level_Limit");
        m_equipedLimitsIntroduction.text = s + ":" + itemInfo.m_equippedLevel;
		
		s = Localization.Get("LV_Req");
		m_equipedLimits.text = s + ":" + itemInfo.m_equippedLevel;
		
        var fragment = CSDatabase.instance.GetFragmentInfoById(itemInfo.m_CombineFrom);
        if (fragment != null)
        {
            // The requirement for the next step. An owned item indexes m_condition by its current
            // level, clamped to s_MaxStarCount - 1 so a maxed item stays inside the table. An
            // unowned item uses entry 0, the crafting requirement.
            float condition = 1.0f;
            if (itemInfo.m_currentOwn == true)
            {
                int lv = itemInfo.m_lv;
                if (lv >= CSGlobalScript.s_MaxStarCount)
                    lv = CSGlobalScript.s_MaxStarCount - 1;
                condition = fragment.m_condition[lv];
            }
            else
            {
                condition = fragment.m_condition[0];
            }

            m_amount.text = fragment.Amount + " / " + condition;
            // This is float division because condition is a float. For example, 7 of 20 gives
            // 0.35, so the bar is 35% of m_OwnBarMaxLength. Below 0.1, such as 1 of 20, the bar is
            // hidden, and anything above 1 is capped at full width.
            var Percentage = fragment.Amount / condition;
            if (Percentage < 0.1f)
            {
                m_OwnFragmentCountBar.gameObject.SetActive(false);
            }
            else
            {
                if (Percentage >= 1.0f)
                    Percentage = 1.0f;
                m_OwnFragmentCountBar.gameObject.SetActive(true);
                m_OwnFragmentCountBar.width = (int)(Percentage * m_OwnBarMaxLength);
            }

            // At maximum stars there is no next requirement, so the count shows a dash and the bar
            // is hidden, overriding the values set above.
            if(itemInfo.m_lv >= CSGlobalScript.s_MaxStarCount)
            {
                m_amount.text = fragment.Amount + " / -";
                m_OwnFragmentCountBar.gameObject.SetActive(false);
            }
        }
        else
        {
            m_OwnFragmentCountBar.gameObject.SetActive(false);
            m_amount.text = string.Empty;
        }

        m_introduction.text = itemInfo.m_description;
        // For example, if the introduction prints 60 units tall, deltay is 38 and the function
        // description moves 38 units below its start position. Text shorter than 22 units moves it
        // up.
        var deltay = m_introduction.printedSize.y - m_FunctionDescriptionBaseDelta;
        m_FunctionDescription.localPosition = new Vector3(m_FunctionDescriptionStartPosition.x, m_FunctionDescriptionStartPosition.y - deltay);
        m_function.text = CSDatabase.instance.GetLogisticDescription(itemInfo);

        if (!isfirstenter)
            return;
        // The source list is filled only on first entry and only when the item has fragment data.
        if (fragment != null)
            m_FragmentFromWhereManager.SetData(fragment.m_id);

    }

    /// <summary>
    /// Activates the panel and plays its entry: alpha fades from 0 to 1 while the contents slide
    /// from x 400 to the origin, both over 0.5 seconds. Running tweens on each target are killed
    /// first so they do not compete with the new one, for example an exit started by DropPanel. The
    /// equiped argument is not read here.
    /// </summary>
    private void BringPanel(CSDatabase.LogisticsInfo itemInfo, bool equiped, CSUILogisticsItem UILogisticsItem)
    {
        gameObject.SetActive(true);
        m_UILogisticsItem = UILogisticsItem;
        RefreshInfo(itemInfo);
        m_equipedicon.SetActive(false);
        
        m_panel.alpha = 0;
        HOTween.Kill(m_panel);
        HOTween.To(m_panel, 0.5f, new TweenParms().Prop("alpha", 1f, false).Ease(EaseType.Linear).AutoKill(true));
        m_contents.localPosition = new Vector3(400, 0, 0);
        HOTween.Kill(m_contents);
        HOTween.To(m_contents, 0.5f,
            new TweenParms().Prop("localPosition", Vector3.zero, false).Ease(
                EaseType.EaseOutExpo).AutoKill(true).OnComplete(
					() =>
					{
						// Runs once the slide-in has finished and moves the scroll view content
						// one unit up.
						m_ScrollView.MoveRelative(Vector3.up);
					}));
    }

    /// <summary>
    /// The reverse of BringPanel's animation. The GameObject is destroyed when the slide-out
    /// completes, and OnDestroy then clears instance, so the next Show loads the prefab again.
    /// </summary>
    public void DropPanel()
    {
        HOTween.Kill(m_panel);
        HOTween.To(m_panel, 0.5f, new TweenParms().Prop("alpha", 0, false).Ease(EaseType.Linear).AutoKill(true));
        HOTween.Kill(m_contents);
        HOTween.To(m_contents, 0.5f,
            new TweenParms().Prop("localPosition", new Vector3(400, 0, 0), false).Ease(
                EaseType.EaseOutExpo).OnComplete(
                    () =>
                    {
                        Destroy(gameObject);
                    }).AutoKill(true));
    }

    /// <summary>
    /// Makes the originating list entry the selected one, then closes. With no stored entry, the
    /// panel only closes.
    /// </summary>
    public void OnUseClick()
    {
        if (m_UILogisticsItem != null)
        {
            CSUILogisticsItemList.instance.ChangeSelected(m_UILogisticsItem);
        }
        OnCloseClick();
    }
    public void OnSellClick()
    {
        // NGUI color tags show the item name and the localized question in two colors on separate
        // lines.
        string mes = string.Format("[FF8F3F]{0}\n[6F6F3F]{1}?", m_itemInfo.m_name, Localization.Get("Are You Sure to Sell ?"));
        CSMessageChoose.s_instance.OnMessageDisplay(mes,
            delegate
            {
            });
    }

    /// <summary>
    /// Toggles the fragment source side panel. If visible, it fades out and slides to x 300.
    /// Otherwise it is activated, its scroll view is reset, and it slides from x 300 to x -230
    /// while fading in.
    /// </summary>
    public void OnSourceClick()
    {
        if (m_FromWhereObject.activeSelf)
        {
            HOTween.Kill(m_FromWherePanel);
            HOTween.To(m_FromWherePanel, 0.5f, new TweenParms().Prop("alpha", 0, false).Ease(EaseType.Linear).AutoKill(true));
            HOTween.Kill(m_FromWhereObject.transform);
            HOTween.To(m_FromWhereObject.transform, 0.5f,
            new TweenParms().Prop("localPosition", new Vector3(300, 0, 0), false).Ease(
                EaseType.EaseOutExpo).OnComplete(
                    () =>
                    {
                        // It is deactivated only after the slide ends, so a click during the exit
                        // still sees it as active and restarts the exit.
                        m_FromWhereObject.SetActive(false);
                    }).AutoKill(true));
        }
        else
        {
            m_FromWhereObject.SetActive(true);
            m_FromWherePanel.alpha = 0;
            HOTween.Kill(m_FromWherePanel);
            HOTween.To(m_FromWherePanel, 0.5f, new TweenParms().Prop("alpha", 1f, false).Ease(EaseType.Linear).AutoKill(true));
            m_FragmentFromWhereManager.m_ScrollView.ResetPosition();
            m_FromWhereObject.transform.localPosition = new Vector3(300, 0, 0);
            HOTween.Kill(m_FromWhereObject.transform);
            HOTween.To(m_FromWhereObject.transform, 0.5f,
            new TweenParms().Prop("localPosition", new Vector3(-230, 0), false).Ease(
                EaseType.EaseOutExpo).AutoKill(true));
        }

    }

    /// <summary>
    /// Checks run in this order: maximum stars, missing fragment data, the crafting case, a
    /// fragment shortage, then the upgrade confirmation. Coin is checked later, in UpgradeStar_OK.
    /// </summary>
    public void OnUpgradeClick()
    {
        if (m_itemInfo.m_lv >= CSGlobalScript.s_MaxStarCount)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("ReachMaxStar"), 3);
            return;
        }
        var fragment = CSDatabase.instance.GetFragmentInfoById(m_itemInfo.m_CombineFrom);
        if (fragment == null)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("FragmentNotEnough"), 3);
            return;
        }


        // Uses the same clamped index as RefreshInfo, but with int values. cost is read from
        // m_combineCostPrice at the same index.
        int condition = 1;
        int cost = 1;
        if (m_itemInfo.m_currentOwn == true)
        {
            int lv = m_itemInfo.m_lv;
            if (lv >= CSGlobalScript.s_MaxStarCount)
                lv = CSGlobalScript.s_MaxStarCount - 1;
            condition = fragment.m_condition[lv];
            cost = fragment.m_combineCostPrice[lv];
        }
        else
        {
            condition = fragment.m_condition[0];
            cost = fragment.m_combineCostPrice[0];
        }



        // Owning no copies while having enough fragments means crafting. For example, Amount 0
        // with 20 fragments against a condition of 20 comes here; with 19 fragments the shortage
        // message below is shown instead.
        if (m_itemInfo.Amount <= 0 && fragment.Amount >= condition)
        {
            string mes = Localization.Get("MakeEquipment");
            // The localized text holds a "##" placeholder, which is replaced by the cost in the
            // message color and closed with NGUI's "[-]" tag.
            mes = mes.Replace("##", CSMessage.s_Color + cost.ToString() + "[-]");
            CSMessageChoose.s_instance.OnMessageDisplay(mes,
                UpgradeStar_OK);
            return;
        }

        if (fragment.Amount < condition)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("FragmentNotEnough"), 3);
            return;
        }

        string mes2 = Localization.Get("UpgradeStarRankCost");
        mes2 = mes2.Replace("##", CSMessage.s_Color + cost.ToString() + "[-]");
        CSMessageChoose.s_instance.OnMessageDisplay(mes2,
            UpgradeStar_OK);
    }

    public void OnCloseClick()
    {
        DropPanel();
    }

    /// <summary>
    /// On the first call the prefab is loaded and set up in the load callback, which can run after
    /// Show returns. Later calls reuse the live instance. hideUseButton is passed on as
    /// BringPanel's equiped argument.
    /// </summary>
    public static void Show(CSDatabase.LogisticsInfo info, bool hideUseButton, CSUILogisticsItem UILogisticsItem)
    {
        if (instance == null)
        {
            CSUIsManager.s_LoadChildUI("InterfaceItemInfo", (obj) =>
            {
                obj.transform.localScale = Vector3.one;
                instance = obj.GetComponent<CSUIItemInfoPanel>();
                instance.BringPanel(info, hideUseButton, UILogisticsItem);
            });
        }
        else
        {
            instance.BringPanel(info, hideUseButton, UILogisticsItem);
        }
    }

    /// <summary>
    /// Confirmation callback. It recomputes the cost with the same clamped index, stops with a
    /// message if the player's general coin is below it, and then sends the request.
    /// </summary>
    private void UpgradeStar_OK()
    {
        var fragment = CSDatabase.instance.GetFragmentInfoById(m_itemInfo.m_CombineFrom);
        if (fragment == null)
        {
            return;
        }

        int cost = 1;
        if (m_itemInfo.m_currentOwn == true)
        {
            int lv = m_itemInfo.m_lv;
            if (lv >= CSGlobalScript.s_MaxStarCount)
                lv = CSGlobalScript.s_MaxStarCount - 1;
            cost = fragment.m_combineCostPrice[lv];
        }
        else
        {
            cost = fragment.m_combineCostPrice[0];
        }

        if (cost > CSDataCenter.m_PKHallRoad.Coin_General)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Not Enough Money"), 3);
            return;
        }

        Hashtable tableTest = null;
        // An owned item gets a star upgrade by item id. An unowned item is crafted once from its
        // fragment id.
        if (m_itemInfo.m_currentOwn == true)//集氣
        {
            if (CSNetworkManager.s_NowNetwork.m_Connection == false)
            {
                // Without a connection, a table with res 0 is passed to Send in place of null.
                tableTest = new Hashtable();
                tableTest.Add("res", 0);
            }
            LevelUpEquipC2S.Send(m_itemInfo.m_id, tableTest);
        }
        else//合成
        {
            if (CSNetworkManager.s_NowNetwork.m_Connection == false)
            {
                tableTest = new Hashtable();
                tableTest.Add("res", 0);
                // For crafting, the offline table also carries the id of the equipment the
                // fragment produces.
                tableTest.Add("id", fragment.m_correspondingEquipment);
            }
            MakeC2S.Send(fragment.m_id, 1, tableTest);
        }
    }

    /// <summary>
    /// The wait indicator is hidden first so it clears on both error and success. The listed codes
    /// have their own localized keys of the form LevelUpEquip_&lt;code&gt;. Any other code shows a
    /// fallback text that contains the number.
    /// </summary>
    private void UpgradeStarResponse(int error)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);

        if (error != 0)
        {
            if (error == 1015 || error == 1002 || error == 1003 || error == 1005 || error == 1016 || error == 1019)
            {
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("LevelUpEquip_" + error), 3);
            }
            else
            {
                CSMessageDisplay.s_instance.OnMessageDisplay("錯誤代碼[" + error + "]", 3);
            }
            return;
        }
        if (m_itemInfo == null)
        {
            return;
        }

        // Fragments and coin are deducted locally here. The level is read before it is raised
        // below, so the deduction uses the requirement of the step just completed.
        var fragment = CSDatabase.instance.GetFragmentInfoById(m_itemInfo.m_CombineFrom);
        int cost = 0;
        if (fragment != null)
        {
            int condition = 1;
            if (m_itemInfo.m_currentOwn == true)
            {
                int lv = m_itemInfo.m_lv;
                if (lv >= CSGlobalScript.s_MaxStarCount)
                    lv = CSGlobalScript.s_MaxStarCount - 1;
                condition = fragment.m_condition[lv];
                cost = fragment.m_combineCostPrice[lv];
            }
            fragment.Amount -= condition;
        }
        CSDataCenter.m_PKHallRoad.Coin_General -= cost;
        CSUIJumpOutNumberPanel.ShowGeneralCoin(-cost);

        // An item with no copies becomes owned at level 1. Otherwise its level rises by one, so an
        // owned item at 2 stars becomes 3.
        if (m_itemInfo.Amount <= 0)
        {
            m_itemInfo.m_currentOwn = true;
            m_itemInfo.Amount = 1;
            m_itemInfo.m_lv = 1;
        }
        else
        {
            ++m_itemInfo.m_lv;
        }

        // Refreshes with false so the unchanged source list is kept, then updates whichever list
        // views are open.
        RefreshInfo(m_itemInfo, false);
        if (CSUILogisticsItemList.instance != null)
        {
            CSUILogisticsItemList.instance.RefreshInfo(CSUILogisticsItemList.instance.logisticsType);
        }
        if (CSUILogisticsEquiped.instance != null)
        {
            CSUILogisticsEquiped.instance.RefreshInfo();
        }
        CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("UpgradeStarSuccess"), 3);

        CSCharManager.instance.SetLogistics_Player();
    }
    /// <summary>
    /// Follows UpgradeStarResponse with these differences: any error maps to a Make_&lt;code&gt;
    /// localized key, an unowned item deducts the crafting requirement at index 0, and a quality
    /// value in the response overrides the item's Quality.
    /// </summary>
    private void MakeResponse(int error, Hashtable parameter)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);
        if (error != 0)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Make_" + error), 3);
            return;
        }
        if (m_itemInfo == null)
        {
            return;
        }

        var fragment = CSDatabase.instance.GetFragmentInfoById(m_itemInfo.m_CombineFrom);
        int condition = 1;
        int cost = 0;
        if (fragment != null)
        {
            if (m_itemInfo.m_currentOwn == true)
            {
                int lv = m_itemInfo.m_lv;
                if (lv >= CSGlobalScript.s_MaxStarCount)
                    lv = CSGlobalScript.s_MaxStarCount - 1;
                condition = fragment.m_condition[lv];
                cost = fragment.m_combineCostPrice[lv];
            }
            else
            {
                condition = fragment.m_condition[0];
                cost = fragment.m_combineCostPrice[0];
            }
            fragment.Amount -= condition;
        }
        CSDataCenter.m_PKHallRoad.Coin_General -= cost;
        CSUIJumpOutNumberPanel.ShowGeneralCoin(-cost);

        if (m_itemInfo.Amount <= 0)
        {
            m_itemInfo.m_currentOwn = true;
            m_itemInfo.Amount = 1;
            m_itemInfo.m_lv = 1;
        }
        else
        {
            ++m_itemInfo.m_lv;
        }
        // The quality value arrives as an object in the Hashtable and is parsed through its string
        // form. If the key is missing, the previous quality is kept.
        if (parameter != null && parameter.ContainsKey("quality"))
        {
            m_itemInfo.Quality = int.Parse(parameter["quality"].ToString());
        }
        RefreshInfo(m_itemInfo, false);
        if (CSUILogisticsItemList.instance != null)
        {
            CSUILogisticsItemList.instance.RefreshInfo(CSUILogisticsItemList.instance.logisticsType);
        }

        // Registers the item with CSDatabase using its updated id, level and quality, after the
        // panel and the list have been refreshed.
        CSRespondData.Equip equipInfo = new CSRespondData.Equip();
        equipInfo.id = m_itemInfo.m_id;
        equipInfo.lv = m_itemInfo.m_lv;
        equipInfo.quality = m_itemInfo.Quality;
        CSDatabase.instance.SetLogisticsOwn(equipInfo);
    }
}
