/*
 * Shows a pop-up for fitting an accessory into one socket of a piece of equipment, and sends the
 * insert request. Show loads the panel on first use, or reuses it, and passes the selected
 * equipment, item id and slot index to BringPanel. BringPanel stores them and calls RefreshInfo,
 * which rebuilds the attribute rows and sets up the action button. OnMakeClick either sends
 * EquipInsertPartsC2S when the item is owned or opens the combine panel for its fragment. The
 * server reply arrives in InsertResponse, which is subscribed only while the panel is enabled, and
 * DropPanel animates out and destroys the object so OnDestroy clears the static instance.
 */
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;
using System.Collections;

public class CSUIEquipAccessoryInsertPanel : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and again in Show's load callback, and cleared only in OnDestroy of the same
    /// object, so isShow stays true while the panel exists, even when it is inactive.
    /// </summary>
    static public CSUIEquipAccessoryInsertPanel instance { get; private set; }

    static public bool isShow
    {
        get { return (null != instance); }
    }

    [SerializeField]
    private UIPanel m_panel;
    [SerializeField]
    private Transform m_contents;
    [SerializeField]
    private Transform m_CenterTransform;
    [SerializeField]
    private CSUIAttributeValueItem m_AttributeItem;
    [SerializeField]
    private CSUIEquipDetailAttributeContent2 m_ContenItem2;
    /// <summary>
    /// Rows created by AddAttributeValueItem and AddEquipDetailAttribute; RefreshInfo destroys
    /// their objects and empties both lists before building new rows.
    /// </summary>
    private List<CSUIAttributeValueItem> m_AttributeItems = new List<CSUIAttributeValueItem>();
    private List<CSUIEquipDetailAttributeContent2> m_ContentItem2s = new List<CSUIEquipDetailAttributeContent2>();
    /// <summary>
    /// Vertical spacing of attribute rows. Detail rows sit below all attribute rows and are spaced
    /// by twice m_DeltaProperty2Each, which is 60 units.
    /// </summary>
    private float m_DeltaPropertyEach = 50.0f;
    private float m_DeltaProperty2Each = 30.0f;

    [SerializeField]
    private CSItemObject m_itemObject;
    [SerializeField]
    private UILabel m_ItemName;
    [SerializeField]
    private UILabel m_ItemOwnCount;
    [SerializeField]
    private GameObject m_Button;
    [SerializeField]
    private GameObject m_ButtonGlow;
    [SerializeField]
    private UILabel m_ButtonText;
    [SerializeField]
    private UISprite m_ButtonBG;
    [SerializeField]
    private GameObject m_FromWhereMask;
    [SerializeField]
    private UIPanel m_FromWhereDataObject;
    [SerializeField]
    private CSFragmentFromWhereManager m_FragmentFromWhereManager;

    /// <summary>
    /// Socket index on the equipment. It must be set before RefreshInfo, which uses it to index
    /// CSUIEquipInfoPanel's m_componentSlots; it is also sent with the insert request and written
    /// into the equipment on success.
    /// </summary>
    private int m_SlotIndex;
    private CSDatabase.ItemInfo m_itemInfo;
    /// <summary>
    /// Equipment that receives the accessory; while it is null, OnMakeClick does nothing for an
    /// owned item.
    /// </summary>
    private CSDatabase.InventoryInfo m_NowSelecetedEquipment;

    /// <summary>
    /// The templates are hidden so that only their clones show, and the whole panel starts inactive
    /// until BringPanel activates it.
    /// </summary>
    private void Awake()
    {
        instance = this;
        m_AttributeItem.gameObject.SetActive(false);
        m_ContenItem2.gameObject.SetActive(false);

        m_FromWhereDataObject.gameObject.SetActive(false);
        m_FromWhereMask.SetActive(false);
        m_ButtonGlow.SetActive(false);
        gameObject.SetActive(false);
    }


    void OnEnable()
    {
        // Replies are subscribed only while the object is enabled, so the handler is removed again
        // when the panel is deactivated or destroyed.
        EquipInsertPartsS2C.onRespond += InsertResponse;
    }

    void OnDisable()
    {
        EquipInsertPartsS2C.onRespond -= InsertResponse;
    }

    void OnDestroy()
    {
        // Destroys every created row and drops the lists before the static instance is released.
        if (null != m_AttributeItems)
        {
            for (int i = 0; i < m_AttributeItems.Count; i++)
            {
                Destroy(m_AttributeItems[i].gameObject);
                m_AttributeItems[i] = null;
            }
            m_AttributeItems.Clear();
            m_AttributeItems = null;
        }

        if (null != m_ContentItem2s)
        {
            for (int i = 0; i < m_ContentItem2s.Count; i++)
            {
                Destroy(m_ContentItem2s[i].gameObject);
                m_ContentItem2s[i] = null;
            }
            m_ContentItem2s.Clear();
            m_ContentItem2s = null;
        }

        // The singleton is cleared only if it still points to this object, so a newer panel's
        // reference is not wiped.
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Adds one attribute row and returns the next free row index, so calls can be chained. A zero
    /// value adds nothing and returns _index unchanged, which leaves no gap. Example: Jab 12, Hook
    /// 0 and Upper 5 produce rows 0 and 1, and the chain ends at 2.
    /// </summary>
    private int AddAttributeValueItem(int value, int _index,
        CSDatabase.PropertyCode PropertyCode, string text)
    {
        if (0 == value)
        {
            return _index;
        }
        CSUIAttributeValueItem item = null;
        if (_index < m_AttributeItems.Count)
        {
            item = m_AttributeItems[_index];
        }
        else
        {
            var go = GameObject.Instantiate(m_AttributeItem.gameObject) as GameObject;
            go.SetActive(true);
            go.transform.parent = m_CenterTransform;
            go.transform.localScale = Vector3.one;
            // Row n sits n * 50 units below m_CenterTransform; for example, the third row (_index
            // 2) is at y = -100.
            go.transform.localPosition = Vector3.down * (m_DeltaPropertyEach) * _index;
            item = go.GetComponent<CSUIAttributeValueItem>();
            m_AttributeItems.Add(item);
        }
        item.ShowIcon(PropertyCode,0,-1, false);
        // The text is the localized name followed by " + value" in CSMessage.s_Color, and [-]
        // closes the colour tag.
        item.m_PropertyValue.text = Localization.Get(text)
                    + CSMessage.s_Color + " + " + value.ToString() + "[-]";
        ++_index;

        return _index;
    }

    /// <summary>
    /// Adds a derived-stat row and returns the next index among those rows. _index is the final
    /// attribute-row count and is used only for placement. A zero value returns _index2 unchanged.
    /// </summary>
    private int AddEquipDetailAttribute(float value, int _index, int _index2,
        string text1, string text2, float multiValue, bool IsLimit = false, float LimitValue = 0)
    {
        if (0 == value)
        {
            return _index2;
        }

        CSUIEquipDetailAttributeContent2 ui = null;
        if (_index2 < m_ContentItem2s.Count)
        {
            ui = m_ContentItem2s[_index2];
        }
        else
        {
            var go = GameObject.Instantiate(m_ContenItem2.gameObject) as GameObject;
            go.SetActive(true);
            go.transform.parent = m_CenterTransform;
            go.transform.localScale = Vector3.one;
            // Detail rows go below all attribute rows. With 3 attribute rows, the second detail
            // row (_index2 1) sits at y = -150 - 60 = -210.
            go.transform.localPosition = Vector3.down * m_DeltaPropertyEach * _index +
                                         Vector3.down * m_DeltaProperty2Each * 2 * _index2;
            ui = go.GetComponent<CSUIEquipDetailAttributeContent2>();
            m_ContentItem2s.Add(ui);
        }
        ui.m_PropertyName.text = Localization.Get(text1);
        // The shown effect is value * multiValue, raised to LimitValue when IsLimit is set, then
        // truncated to int and put in place of "##" in text2. Example: BloodReply 30 * 0.02 = 0.6
        // is lifted to 1; CritLV 10 * 0.25 = 2.5 shows as 2.
        var t_value = value * multiValue;
        if (IsLimit && t_value < LimitValue)
        {
            t_value = LimitValue;
        }
        string multiV = Localization.Get(text2);
        multiV = multiV.Replace("##", ((int)t_value).ToString());
        ui.m_PropertyValue.text = (int)value + " = " + multiV;
        ++_index2;

        return _index2;
    }

    /// <summary>
    /// Rebuilds all content for itemid: the header, the stat rows and the action button.
    /// </summary>
    public void RefreshInfo(string itemid)
    {
        for (int i = 0; i < m_AttributeItems.Count; i++)
        {
            Destroy(m_AttributeItems[i].gameObject);
            m_AttributeItems[i] = null;
        }
        m_AttributeItems.Clear();

        for (int i = 0; i < m_ContentItem2s.Count; i++)
        {
            Destroy(m_ContentItem2s[i].gameObject);
        }
        m_ContentItem2s.Clear();

        m_itemInfo = CSDatabase.instance.GetItemInfoById(itemid);
        m_itemObject.SetData(m_itemInfo.m_id, 0, null, null);
        m_itemObject.m_Pic.color = Color.white;
        m_ItemName.text = m_itemInfo.m_name;
        // The localized owned-count line is yellow, and its "##" is replaced by the owned amount
        // in green.
        var tname = "[FFDC00]" + Localization.Get("Store_OwnDescription") + "[-]";
        tname = tname.Replace("##", "[00FF00]" + m_itemInfo.Amount + "[-]");
        m_ItemOwnCount.text = tname;

        /**
         * Property setting
         */
        var valuelist = CSDataCenter.GetComponentPropertyValue(m_itemInfo.m_id);
        int _index = 0;
        // Attribute rows are added in a fixed order. _index ends as the count of non-zero
        // attributes, and that count offsets the detail rows below them.
        _index = AddAttributeValueItem((int)valuelist.Jab, _index, CSDatabase.PropertyCode.Jab,
            "JabAttackPower");
            
        _index = AddAttributeValueItem((int)valuelist.Hook, _index, CSDatabase.PropertyCode.Hook,
            "HookAttackPower");

        _index = AddAttributeValueItem((int)valuelist.Upper, _index, CSDatabase.PropertyCode.Upper,
            "UpperCutAttackPower");

        _index = AddAttributeValueItem((int)valuelist.Vigor, _index, CSDatabase.PropertyCode.Vigor,
            "VigorPower");
            
        _index = AddAttributeValueItem((int)valuelist.Spirit, _index, CSDatabase.PropertyCode.Spirit,
            "SpiritPower");

        _index = AddAttributeValueItem((int)valuelist.Defense_Jab, _index, CSDatabase.PropertyCode.Defense_Jab,
            "DefendJabPower");

        _index = AddAttributeValueItem((int)valuelist.Defense_Hook, _index, CSDatabase.PropertyCode.Defense_Hook,
            "DefendHookPower");

        _index = AddAttributeValueItem((int)valuelist.Defense_Upper, _index, CSDatabase.PropertyCode.Defense_Upper,
            "DefendUpperCutPower");

        int _index2 = 0;
        _index2 = AddEquipDetailAttribute(valuelist.CritLV,_index,_index2,
            "CriticalLevel","AddPercentage",0.25f);
        _index2 = AddEquipDetailAttribute(valuelist.CritDamage, _index, _index2,
            "CriticalDamageLevel", "AddDamagePercentage",0.5f);
        _index2 = AddEquipDetailAttribute(valuelist.BloodReply, _index, _index2,
            "RecoverLevel", "RecoverPerSecond", 0.02f, true, 1.0f);

        // If there is no fragment to combine from, the button is hidden and the glow, text and
        // source setup below are skipped.
        var fragment = CSDatabase.instance.GetFragmentInfoById(m_itemInfo.m_CombineFrom);
        if (null == fragment)
        {
            m_Button.SetActive(false);
            return;
        }

        m_Button.SetActive(true);
        // A socket that already holds an item hides the button, but the glow and text below are
        // still set.
        if (CSUIEquipInfoPanel.instance.m_componentSlots[m_SlotIndex].itemInfo != null)
        {
            m_Button.SetActive(false);
        }

        m_FragmentFromWhereManager.SetData(fragment.m_id);
        // If the item is owned, the button reads Equip and glows. Otherwise it reads Makeup and
        // glows only once the fragment amount reaches m_condition[0]; for example, 8 of 10 stays
        // dark.
        if (m_itemInfo.Amount >= 1)
        {
            m_ButtonGlow.SetActive(true);
            m_ButtonText.text = Localization.Get("Equip");
        }
        else
        {
            if (fragment.Amount >= fragment.m_condition[0])
            {
                m_ButtonGlow.SetActive(true);
            }
            else
            {
                m_ButtonGlow.SetActive(false);
            }
            m_ButtonText.text = Localization.Get("Makeup");
        }
    }

    /// <summary>
    /// Switches the socket first, because RefreshInfo reads m_SlotIndex.
    /// </summary>
    public void ChangeEquipSlotIndex(int index, string itemid)
    {
        m_SlotIndex = index;
        m_itemInfo = CSDatabase.instance.GetItemInfoById(itemid);

        RefreshInfo(itemid);
    }

    /// <summary>
    /// If no panel exists, loads the prefab and finishes in the load callback; otherwise reuses the
    /// current panel. The closure holds the arguments until loading ends.
    /// </summary>
    static public void Show(CSDatabase.InventoryInfo inventory,
        string itemid, int slotindex)
    {
        if (null == instance)
        {
            CSUIsManager.s_LoadChildUI("InterfaceEquipAccessoryInsert", go =>
            {
                go.transform.localScale = Vector3.one;
                instance = go.GetComponent<CSUIEquipAccessoryInsertPanel>();
                instance.BringPanel(inventory, itemid, slotindex);
            });
        }
        else
        {
            instance.BringPanel(inventory, itemid, slotindex);
        }
    }

    private void BringPanel(CSDatabase.InventoryInfo inventory,
        string itemid, int slotindex)
    {
        // Activating first lets OnEnable subscribe to replies before any request can be sent, and
        // the slot index is stored before RefreshInfo reads it.
        gameObject.SetActive(true);
        m_NowSelecetedEquipment = inventory;

        m_SlotIndex = slotindex;

        RefreshInfo(itemid);

        // Fades from 0 to 1 over 0.25 s. Kill stops any earlier tween on the same target, such as
        // a DropPanel fade, so two tweens do not drive alpha at once.
        m_panel.alpha = 0;
        HOTween.Kill(m_panel);
        HOTween.To(m_panel, 0.25f, 
            new TweenParms().Prop("alpha", 1f)
            .Ease(EaseType.Linear)
            .AutoKill(true));

        // The contents start 1000 units to the right and slide to the centre; the tutorial
        // advances only after the slide completes.
        m_contents.localPosition = new Vector3(1000, 0, 0);
        HOTween.Kill(m_contents);
        HOTween.To(m_contents, 0.25f,
            new TweenParms().Prop("localPosition", new Vector3(0, 0, 0))
                .Ease(EaseType.EaseInOutBack)
                .AutoKill(true)
                .OnComplete(() =>
                {
                    CSTutorialManager.Instance.DoTutorial();
                }));
    }
    /**
     * Show animation & destroy
     */
    public void DropPanel()
    {
        // Reverses BringPanel: fades out and slides right over 0.25 s, then destroys the object
        // when the slide completes, which lets OnDestroy clear instance. The equip panel's
        // temporary slot text is cleared at once, not after the animation.
        HOTween.Kill(m_panel);
        HOTween.To(m_panel, 0.25f, 
            new TweenParms().Prop("alpha", 0)
                .Ease(EaseType.Linear)
                .AutoKill(true));

        HOTween.Kill(m_contents);
        HOTween.To(m_contents, 0.25f,
            new TweenParms().Prop("localPosition", new Vector3(1000, 0, 0))
                .Ease(EaseType.EaseInOutBack)
                .OnComplete(new TweenDelegate.TweenCallback(delegate()
                {
                    Destroy(gameObject);
                }))
                .AutoKill(true));

        if (CSUIEquipInfoPanel.instance != null)
            CSUIEquipInfoPanel.instance.m_TempSlotAdditionalValue.text = string.Empty;
    }

    public void OnSourceClick()
    {
        // Opens the fragment-source overlay and its mask, fading in and sliding from the right
        // over 0.5 s, with the list's scroll view reset to its start.
        m_FromWhereDataObject.gameObject.SetActive(true);
        m_FromWhereMask.SetActive(true);
        m_FromWhereDataObject.alpha = 0;
        HOTween.Kill(m_FromWhereDataObject);
        HOTween.To(m_FromWhereDataObject, .5f,
            new TweenParms().Prop("alpha", 1f).Ease(EaseType.Linear).AutoKill(true));
        m_FragmentFromWhereManager.m_ScrollView.ResetPosition();

        m_FromWhereDataObject.transform.localPosition = new Vector3(1000, 0, 0);
        HOTween.Kill(m_FromWhereDataObject.transform);
        HOTween.To(m_FromWhereDataObject.transform, .5f,
            new TweenParms().Prop("localPosition", new Vector3(0, 0, 0))
                .Ease(EaseType.EaseInOutBack)
                .AutoKill(true));
    }

    /**
     * Show animation & destroy
     */
    public void DropSourcePanel()
    {
        // Reverses OnSourceClick. The overlay and mask are deactivated only after the slide
        // finishes, so both stay shown during the animation.
        HOTween.Kill(m_FromWhereDataObject);
        HOTween.To(m_FromWhereDataObject, 0.5f,
            new TweenParms().Prop("alpha", 0).Ease(EaseType.Linear).AutoKill(true));

        HOTween.Kill(m_FromWhereDataObject.transform);
        HOTween.To(m_FromWhereDataObject.transform, 0.5f,
            new TweenParms().Prop("localPosition", new Vector3(1000, 0, 0))
                .Ease(EaseType.EaseInOutBack)
                .OnComplete(() =>
                {
                    m_FromWhereDataObject.gameObject.SetActive(false);
                    m_FromWhereMask.SetActive(false);
                })
                .AutoKill(true));
    }

    public void OnMakeClick()
    {
        // Without item data the click is ignored, before the tutorial click is recorded.
        if (m_itemInfo == null)
        {
            return;
        }

        CSTutorialManager.Instance.Click();
        // For an owned accessory, shows the waiting indicator and sends the insert request;
        // InsertResponse hides the indicator again.
        if (m_itemInfo.Amount >= 1)
        {
            if (m_NowSelecetedEquipment == null)
            {
                return;
            }
            /**
             * Send Server
             * 
             */
            CSMessageWaitServer.s_instance.SetVisible(true);

            // When the network reports no connection, a table holding res = 0 is passed to Send
            // instead of null.
            Hashtable errorTest = null;
            if (!CSNetworkManager.s_NowNetwork.m_Connection)
            {
                errorTest = new Hashtable();
                errorTest.Add("res", 0);
            }
            EquipInsertPartsC2S.Send(m_SlotIndex, m_NowSelecetedEquipment.m_id, m_itemInfo.m_id, errorTest);
            
        }
        else
        {
            // For an item that is not owned, the button toggles the combine panel for its source
            // fragment, closing the panel if it is already shown.
            var fragment = CSDatabase.instance.GetFragmentInfoById(m_itemInfo.m_CombineFrom);
            if (null == fragment)
            {
                return;
            }

            if (CSUIEquipAccessoryCombinePanel2.isShow)
            {
                CSUIEquipAccessoryCombinePanel2.instance.DropPanel();
            }
            else
            {
                CSUIEquipAccessoryCombinePanel2.Show(fragment);
            }
        }
    }

    /// <summary>
    /// Handles the server reply. The waiting indicator is hidden and the tutorial is stepped for
    /// every reply, whether it succeeded or not.
    /// </summary>
    private void InsertResponse(int error)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);
        CSTutorialManager.Instance.DoTutorial();
        CSTutorialManager.Instance.TutorialEnd(false);
        if (error != 0)
        {
            // Codes 1002, 1003, 1005 and 1015 use localized texts keyed "EquipInsertParts_" plus
            // the code. Any other non-zero code shows a fixed message with the number in brackets.
            // Both kinds show for 3 s.
            if (error == 1002 ||
                error == 1003 ||
                error == 1005 ||
                error == 1015)
            {
                CSMessageDisplay.s_instance.OnMessageDisplay(
                    Localization.Get("EquipInsertParts_" + error), 3.0f);

            }
            else
            {
                CSMessageDisplay.s_instance.OnMessageDisplay("錯誤代碼[" + error + "]", 3.0f);

            }

            return;
        }
        /**
         * Animation  &  refresh data
         * 
         */
        
        m_itemInfo.Amount--;
        // On success the local data follows the server: the owned amount drops by one just above,
        // and the socket is set to the item id. Then any open role, inventory and equip panels
        // refresh, and this panel closes.
        m_NowSelecetedEquipment.Slot[m_SlotIndex] = m_itemInfo.m_id;
        if (CSUIEquipInfoPanel.instance != null)
        {
            CSUIEquipInfoPanel.instance.PlayInsertAnimation(m_SlotIndex);
        }
        if (CSUIRoleAttribute.instance != null)
        {
            CSUIRoleAttribute.instance.RefreshInfo();
        }

        if (CSUIInventory.instance != null)
        {
            CSUIInventory.instance.RefreshEquipInfo();
        }
        DropPanel();
    }

    public void OnCloseClick()
    {
        // Closing is handed to CSUIEquipInfoPanel.OnCloseOtherPanelClick rather than calling
        // DropPanel here.
        CSUIEquipInfoPanel.instance.OnCloseOtherPanelClick();
    }
    /**
     * End of the file
     */
}
