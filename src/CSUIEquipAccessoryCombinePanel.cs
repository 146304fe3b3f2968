/*
 * Shows what a fragment combines into: the item's name, owned versus needed fragments, cost,
 * description and its positive attribute values, plus a "from where" sub-panel that can slide in
 * and out. One instance is kept in the static instance. Show loads the prefab through CSUIsManager
 * when there is no instance and otherwise reuses it. BringPanel activates the panel, fills it
 * through RefreshInfo and tweens it in. DropPanel tweens it out and destroys it. The make button
 * hands the same fragment to CSUIEquipAccessoryCombinePanel2, and a successful MakeS2C response
 * closes this panel while it is enabled, including responses to requests sent from that second
 * panel.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class CSUIEquipAccessoryCombinePanel : MonoBehaviour
{
    [SerializeField]
    UIPanel m_panel;
    [SerializeField]
    Transform m_contents;
    [SerializeField]
    CSItemObject m_ItemObject;
    [SerializeField]
    UILabel m_ItemName;
    [SerializeField]
    UILabel m_ItemOwnCount;
    [SerializeField]
    UILabel m_ItemCombineCost;
    [SerializeField]
    UILabel m_ItemDescription;    
    [SerializeField]
    CSUIAttributeValueItem[] m_AttributeItems;

    [SerializeField]
    UIButton m_MakeButton;
    [SerializeField]
    UISprite m_MakeButtonBG;
    [SerializeField]
    UILabel m_MakeButtonText;

    [SerializeField]
    UIPanel m_FromWherePanel;
    [SerializeField]
    CSFragmentFromWhereManager m_FragmentFromWhereManager;    

    /// <summary>
    /// Set by RefreshInfo and read by the make button and the server response handlers; it stays
    /// null until the first refresh.
    /// </summary>
    CSDatabase.FragmentInfo m_FragmentInfo;

    public static CSUIEquipAccessoryCombinePanel instance
    {
        get;
        private set;
    }

    /// <summary>
    /// True whenever an instance exists, even while its game object is inactive, because instance
    /// is cleared only in OnDestroy.
    /// </summary>
    public static bool isShow
    {
        get { return instance != null; }
    }

    void Awake()
    {
        // The prefab starts hidden, so nothing appears until BringPanel activates it.
        instance = this;
        m_FromWherePanel.gameObject.SetActive(false);
        this.gameObject.SetActive(false);        
    }

    void OnEnable()
    {
        // The response handler is attached only while the panel is active, so a hidden panel does
        // not react to make responses.
        MakeS2C.onRespond += MakeResponse;
    }

    void OnDisable()
    {
        MakeS2C.onRespond -= MakeResponse;
    }

    void OnDestroy()
    {
        m_FragmentInfo = null;
        // Clears the static reference only if it still points here, so destroying an older copy
        // cannot wipe out a newer instance.
        if( instance == this )
            instance = null;
    }

    /// <summary>
    /// Fills every label, the make button, the attribute slots and the "from where" list for one
    /// fragment; it is called on each BringPanel, so every field is set again and nothing carries
    /// over from the previous fragment.
    /// </summary>
    void RefreshInfo(CSDatabase.FragmentInfo fragmentInfo)
    {
        m_FragmentInfo = fragmentInfo;

        m_ItemObject.SetData(fragmentInfo.m_id,0,null,null,false,false,true);
        // Disabled first and re-enabled below only when enough fragments are owned, so a button
        // enabled for an earlier fragment never stays enabled.
        m_MakeButton.isEnabled = false;

        CSDatabase.ItemInfo itemInfo = CSDatabase.instance.GetItemInfoById(fragmentInfo.m_correspondingEquipment);

        if( itemInfo != null )
        {
            m_ItemName.text = itemInfo.m_name;
            // m_condition[0] is the fragment count required; with Amount 3 and need 5 the label
            // reads "3/5", the icon is tinted black and the button stays disabled with the
            // "SC_button_C" background, while Amount 5 or more enables it.
            int needCount = fragmentInfo.m_condition[0];
            m_ItemOwnCount.text = fragmentInfo.Amount + "/" + needCount;
            m_ItemObject.m_FragmentIndicator.gameObject.SetActive(true);
            if (fragmentInfo.Amount >= needCount)
            {
                m_ItemObject.m_Pic.color = Color.white;
                m_ItemObject.m_FragmentIndicator.spriteName = "Jigsaw_icon";
                m_MakeButton.isEnabled = true;
                m_MakeButtonBG.spriteName = "SC_button_B";
            }
            else
            {
                m_ItemObject.m_Pic.color = Color.black;
                m_ItemObject.m_FragmentIndicator.spriteName = "Jigsaw_icon";
                m_MakeButtonBG.spriteName = "SC_button_C";
            }

            m_ItemCombineCost.text = needCount.ToString();
            m_ItemDescription.text = itemInfo.m_description;
            m_MakeButton.gameObject.SetActive(true);


            CSPropertyValue		value = CSDataCenter.GetComponentPropertyValue(itemInfo.m_id);

            if( value != null )
            {
                // Positive values fill slots in a fixed order (Jab, Hook, Upper, Spirit, Vigor,
                // Defense_Jab, Defense_Hook, Defense_Upper), packed from slot 0; with Jab 10 and
                // Spirit 5 slot 0 shows Jab, slot 1 shows Spirit and the rest are hidden.
                int index = 0;
                if( 0 < value.Jab )
                {
                    m_AttributeItems[index].ShowIcon(CSDatabase.PropertyCode.Jab,value.Jab,0.0f,true);
                    index++;
                }
                
                if( 0 < value.Hook )
                {
                    m_AttributeItems[index].ShowIcon(CSDatabase.PropertyCode.Hook,value.Hook,0.0f,true);
                    index++;
                }
                
                
                if( 0 < value.Upper )
                {
                    m_AttributeItems[index].ShowIcon(CSDatabase.PropertyCode.Upper,value.Upper,0.0f,true);
                    index++;
                }
                
                if( 0 < value.Spirit )
                {
                    m_AttributeItems[index].ShowIcon(CSDatabase.PropertyCode.Spirit,value.Spirit,0.0f,true);
                    index++;
                }
                
                if( 0 < value.Vigor )
                {
                    m_AttributeItems[index].ShowIcon(CSDatabase.PropertyCode.Vigor,value.Vigor,0.0f,true);
                    index++;
                }
                
                if( 0 < value.Defense_Jab )
                {
                    m_AttributeItems[index].ShowIcon(CSDatabase.PropertyCode.Defense_Jab,value.Defense_Jab,0.0f,true);
                    index++;
                }
                
                // Only the last two attributes check the slot count; the first six writes need
                // m_AttributeItems to hold at least as many slots as positive values among them.
                if( index < m_AttributeItems.Length )
                {
                    if( 0 < value.Defense_Hook )
                    {
                        m_AttributeItems[index].ShowIcon(CSDatabase.PropertyCode.Defense_Hook,value.Defense_Hook,0.0f,true);
                        index++;
                    }
                }
                
                if( index < m_AttributeItems.Length )
                {
                    if( 0 < value.Defense_Upper )
                    {
                        m_AttributeItems[index].ShowIcon(CSDatabase.PropertyCode.Defense_Upper,value.Defense_Upper,0.0f,true);
                        index++;
                    }
                }

                // Hides every slot left over after the filled ones.
                for( int i = index; i < m_AttributeItems.Length; ++i )
                {
                    m_AttributeItems[i].gameObject.SetActive(false);
                }
            }
            else
            {
                for( int i = 0; i < m_AttributeItems.Length; ++i )
                {
                    m_AttributeItems[i].gameObject.SetActive(false);
                }
            }
        }
        else
        {
            // With no item info the labels are blanked and the make button is hidden, but the
            // "from where" list below is still filled for the fragment.
            m_ItemName.text = string.Empty;
            m_ItemOwnCount.text = string.Empty;
            m_ItemCombineCost.text = string.Empty;
            m_ItemDescription.text = string.Empty;
            for( int i = 0; i < m_AttributeItems.Length; ++i )
            {
                m_AttributeItems[i].gameObject.SetActive(false);
            }

            m_MakeButton.gameObject.SetActive(false);
        }

        m_FragmentFromWhereManager.SetStart(new Vector3(0f,128f));
        m_FragmentFromWhereManager.SetData(fragmentInfo.m_id);
    }

    /// <summary>
    /// Calling HOTween.Kill before each new tween also cancels a DropPanel tween still running, so
    /// its destroy callback never fires and the panel can be shown again mid-close.
    /// </summary>
    void BringPanel(CSDatabase.FragmentInfo fragmentInfo)
    {
        this.gameObject.SetActive(true);
        RefreshInfo(fragmentInfo);
        m_panel.alpha = 0.0f;
        HOTween.Kill(m_panel);
        HOTween.To(m_panel, 0.5f, new TweenParms().Prop("alpha", 1f, false).Ease(EaseType.Linear).AutoKill(true));
        // The contents slide from x 270 to x -306 while alpha fades from 0 to 1 over 0.5 seconds.
        m_contents.localPosition = new Vector3(270f, 0, 0);
        HOTween.Kill(m_contents);
        HOTween.To(m_contents, 0.5f, new TweenParms().Prop("localPosition", new Vector3(-306f, 0, 0), false).Ease(EaseType.EaseInOutBack).AutoKill(true));
    }

    public void DropPanel()
    {
        HOTween.Kill(m_panel);
        HOTween.To(m_panel, 0.5f, new TweenParms().Prop("alpha", 0, false).Ease(EaseType.Linear).AutoKill(true));
        HOTween.Kill(m_contents);
        // The object is destroyed only when the slide ends; OnDestroy then clears instance, so the
        // next Show loads a new copy.
        HOTween.To(m_contents, 0.5f, new TweenParms().Prop("localPosition", new Vector3(270f, 0, 0), false).Ease(EaseType.EaseInOutBack).OnComplete(() => { Destroy(gameObject); }).AutoKill(true));
    }

    /// <summary>
    /// Loading is callback-based, so the new instance is stored and shown only when the prefab
    /// arrives.
    /// </summary>
    public static void Show(CSDatabase.FragmentInfo fragmentInfo)
    {
        if (instance == null)
        {
            CSUIsManager.s_LoadChildUI("InterfaceEquipAccessoryCombinePanel", (GameObject go) =>
                {
                    // Sets the loaded object's scale to one before it is shown.
                    go.transform.localScale = Vector3.one;
                    instance = go.GetComponent<CSUIEquipAccessoryCombinePanel>();
                    instance.BringPanel(fragmentInfo);
                });
        }
        else
        {
            instance.BringPanel(fragmentInfo);
        }
    }

    public void OnWhereClick()
    {
        // The choice rests on activeSelf, which stays true until the hide tween finishes, so a
        // click while it is hiding starts the hide again from the current position.
        if (m_FromWherePanel.gameObject.activeSelf)
        {
            HOTween.Kill(m_FromWherePanel);
            HOTween.To(m_FromWherePanel, 0.5f, new TweenParms().Prop("alpha", 0, false).Ease(EaseType.Linear).AutoKill(true));
            HOTween.Kill(m_FromWherePanel.transform);
            HOTween.To(m_FromWherePanel.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(270f, 0.0f, 0), false).Ease(EaseType.EaseInOutBack).OnComplete(() => 
            { 
                m_FromWherePanel.gameObject.SetActive(false); 
            }).AutoKill(true));
        }
        else
        {
            m_FromWherePanel.gameObject.SetActive( true );
            m_FromWherePanel.alpha = 0.0f;
            HOTween.Kill(m_FromWherePanel);
            HOTween.To(m_FromWherePanel, 0.5f, new TweenParms().Prop("alpha", 1f, false).Ease(EaseType.Linear).AutoKill(true));
            // The scroll view is reset on each opening, so the list starts from its top.
            m_FragmentFromWhereManager.m_ScrollView.ResetPosition();
            m_FromWherePanel.transform.localPosition = new Vector3(270.0f, 0, 0);
            HOTween.Kill(m_FromWherePanel.transform);
            HOTween.To(m_FromWherePanel.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(-404.0f, 0, 0), false).Ease(EaseType.EaseInOutBack).AutoKill(true));
        }
    }

    public void OnMakeClick()
    {
        // This panel stays open under the second panel; it closes only when a make response
        // succeeds.
        CSUIEquipAccessoryCombinePanel2.Show(m_FragmentInfo);
    }

    /// <summary>
    /// Shows the wait overlay and asks for one unit of the fragment; with no network connection a
    /// table holding res 0 and the fragment id goes along with the request, otherwise null is
    /// passed.
    /// </summary>
    void YesCombineItem()
    {
        CSMessageWaitServer.s_instance.SetVisible(true);
        Hashtable para = null;
        if (CSNetworkManager.s_NowNetwork.m_Connection == false)
        {
            para = new Hashtable();
            para.Add("res", 0);
            para.Add("id", m_FragmentInfo.m_id);
        }

        MakeC2S.Send(m_FragmentInfo.m_id, 1, para);
    }

    void MakeResponse(int error, Hashtable parameter)
    {
        // The wait overlay is hidden before anything else, so it closes on errors too.
        CSMessageWaitServer.s_instance.SetVisible(false);

        if (error != 0)
        {
            // The message key is built from the error code, so error 5 shows the localized
            // "Make_5" text for 3 seconds.
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Make_" + error), 3f);
            return;
        }

        // Skips closing when RefreshInfo has never run on this instance.
        if (m_FragmentInfo == null)
            return;

        DropPanel();
    }
}
