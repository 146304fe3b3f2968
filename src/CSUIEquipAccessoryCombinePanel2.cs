/*
 * Second step of combining: it shows the source fragment and the target item, a quantity stepper
 * limited by m_MaxValue, unit and total coin price, and the fragments left after combining. It
 * opens, closes and is destroyed the same way as the first panel, and it calls the tutorial
 * manager after the slide-in and after destruction. The combine button picks the equipment or item
 * path from the target's data type and sends MakeC2S. A successful response then deducts coins and
 * fragments locally, updates the item data and refreshes whichever other panels are open.
 */
using UnityEngine;
using System.Collections;
using System;
using Holoville.HOTween;

public class CSUIEquipAccessoryCombinePanel2 : MonoBehaviour
{
    [SerializeField]
    UIPanel m_panel;
    [SerializeField]
    Transform m_contents;
    [SerializeField]
    CSItemObject m_ItemObject;
    [SerializeField]
    CSItemObject m_ToItemObject;    
    [SerializeField]
    UIButton m_MakeButton = null;
    [SerializeField]
    UISprite m_MakeButtonBG;
    [SerializeField]
    UILabel m_MakeButtonText;
    [SerializeField]
    UILabel m_OwnCount;
    [SerializeField]
    UILabel m_CombieCount;
    [SerializeField]
    UILabel m_SinglePrice;
    [SerializeField]
    UILabel m_CurrentCount;
    [SerializeField]
    UILabel m_TotalPrice;
    [SerializeField]
    CSFragmentFromWhereManager m_FragmentFromWhereManager;

    /// <summary>
    /// State of the quantity stepper: unit price, chosen count, fragments needed per unit (m_Cost),
    /// the largest count allowed and the fragments owned, all set again by RefreshInfo.
    /// </summary>
    int m_SinglePriceValue;
    int m_NowCount;
    CSDatabase.FragmentInfo m_FragmentInfo;
    int m_Cost;
    int m_MaxValue;
    int m_OwnerAmount;

    public static CSUIEquipAccessoryCombinePanel2 instance
    {
        get;
        private set;
    }

    public static bool isShow
    {
        get { return instance != null; }
    }

    void Awake()
    {
        instance = this;
        this.gameObject.SetActive(false);
    }

    void OnEnable()
    {
        MakeS2C.onRespond += OnCombineRespond;
    }

    void OnDisable()
    {
        MakeS2C.onRespond -= OnCombineRespond;
    }

    void OnDestroy()
    {
        m_FragmentInfo = null;
        if (instance == this)
            instance = null;
    }

    /// <summary>
    /// Recomputes the stepper limits for one fragment and redraws the labels through UpdateText.
    /// </summary>
    void RefreshInfo(CSDatabase.FragmentInfo fragmentInfo)
    {
        m_FragmentInfo = fragmentInfo;

        m_FragmentFromWhereManager.SetData(m_FragmentInfo.m_id);
        m_FragmentFromWhereManager.m_ScrollView.ResetPosition();
        m_ItemObject.SetData(fragmentInfo.m_id, 0, null, null, false, false, true);
        m_ToItemObject.SetData(fragmentInfo.m_correspondingEquipment, 0, null, null, false, false, true);
        m_OwnCount.gameObject.SetActive(true);
        m_CombieCount.gameObject.SetActive(true);

        m_SinglePriceValue = 0;
        m_NowCount = 0;
        m_OwnerAmount = m_FragmentInfo.Amount;
        // m_Cost is the fragments needed for one unit and also divides m_OwnerAmount below.
        m_Cost = m_FragmentInfo.m_condition[0];
        CSDatabase.InventoryInfo itemInfo = CSDatabase.instance.GetInventoryInfoById(fragmentInfo.m_correspondingEquipment);
        CSDatabase.ItemInfo info = CSDatabase.instance.GetItemInfoById(fragmentInfo.m_correspondingEquipment);
        if (itemInfo != null)
        {
            m_MakeButton.gameObject.SetActive(true);
            m_SinglePriceValue = m_FragmentInfo.m_combineCostPrice[0];

            // When the target has inventory info the limit is capped at one; for example Amount 7
            // and cost 3 give 7 / 3 = 2, which becomes 1, with the count starting at 1.
            m_MaxValue = m_OwnerAmount / m_Cost;
            if (m_MaxValue >= 1)
            {
                m_MaxValue = 1;
                m_NowCount = 1;
            }
        }
        else if (info != null)
        {
            m_MakeButton.gameObject.SetActive(true);
            m_SinglePriceValue = m_FragmentInfo.m_combineCostPrice[0];

            // Without inventory info the whole quotient is the limit: Amount 7 and cost 3 allow up
            // to 2, starting at 1; Amount 2 and cost 3 give 0, so the count stays 0.
            m_MaxValue = m_OwnerAmount / m_Cost;
            if (m_MaxValue >= 1)
            {
                m_NowCount = 1;
            }
        }
        else
        {
            m_MakeButton.gameObject.SetActive(false);
        }
        UpdateText();
    }

    /// <summary>
    /// With Amount 7, cost 3, count 2 and price 50 this shows "2/2", total 100, remaining "1/3" and
    /// combine count 2.
    /// </summary>
    void UpdateText()
    {
        m_SinglePrice.text = m_SinglePriceValue.ToString();
        m_CurrentCount.text = m_NowCount + "/" + m_MaxValue;
        m_TotalPrice.text = (m_NowCount * m_SinglePriceValue).ToString();

        m_OwnCount.text = (m_OwnerAmount - m_NowCount * m_Cost).ToString() + "/" + m_Cost.ToString();
        m_CombieCount.text = m_NowCount.ToString();
    }

    void BringPanel(CSDatabase.FragmentInfo fragmentInfo)
    {
        this.gameObject.SetActive(true);
        RefreshInfo(fragmentInfo);
        m_panel.alpha = 0.0f;
        HOTween.Kill(m_panel);
        HOTween.To(m_panel, 0.5f, new TweenParms().Prop("alpha", 1f, false).Ease(EaseType.Linear).AutoKill(true));
        m_contents.localPosition = new Vector3(700f, 0, 0);
        HOTween.Kill(m_contents);
        // The contents slide from x 700 to x 0, and the tutorial manager is called once they
        // arrive.
        HOTween.To(m_contents, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0, 0, 0), false).Ease(EaseType.EaseInOutBack).OnComplete(()=>{
        	CSTutorialManager.Instance.DoTutorial(null);
        }).AutoKill(true));
    }

    public void DropPanel()
    {
        HOTween.Kill(m_panel);
        HOTween.To(m_panel, 0.5f, new TweenParms().Prop("alpha", 0, false).Ease(EaseType.Linear).AutoKill(true));
        HOTween.Kill(m_contents);
        HOTween.To(m_contents, 0.5f, new TweenParms().Prop("localPosition", new Vector3(700, 0, 0), false).Ease(EaseType.EaseInOutBack).OnComplete(() => 
		{ 
			// The tutorial manager is called after the destroy request, when the closing slide has
			// finished.
			Destroy(gameObject);
			CSTutorialManager.Instance.DoTutorial(null);
		 })
		.AutoKill(true));
    }

    public static void Show(CSDatabase.FragmentInfo fragmentInfo)
    {
        if (instance == null)
        {
            CSUIsManager.s_LoadChildUI("InterfaceEquipAccessoryCombinePanel2", (GameObject go) =>
                {
                    go.transform.localScale = Vector3.one;
                    instance = go.GetComponent<CSUIEquipAccessoryCombinePanel2>();
                    instance.BringPanel(fragmentInfo);
                });
        }
        else
        {
            instance.BringPanel(fragmentInfo);
        }
    }

    public void OnCloseClick()
    {
        DropPanel();
    }

    public static void Hide()
    {
        if (instance != null)
        {
            instance.DropPanel();
        }
    }

    public void OnCombineClick()
    {
        // Equipment targets go to EquipCombine and every other data type to ItemCombine.
        CSDatabase.DataType dataType = CSDatabase.instance.GetDataTypeById(m_FragmentInfo.m_correspondingEquipment);

        if( dataType == CSDatabase.DataType.Equipment )
            EquipCombine();
        else
            ItemCombine();
    }

    void ItemCombine()
    {
        // Nothing is sent when the count is zero, which happens when fewer fragments are owned
        // than one unit needs.
        if (m_NowCount <= 0)
            return;

        //
        // Check Coin
        //
        if (CSDataCenter.m_PKHallRoad.Coin_General < m_SinglePriceValue * m_NowCount)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Not Enough Money"), 3.0f);
            return;
        }

        CSTutorialManager.Instance.Click(float.MaxValue);
        CSMessageWaitServer.s_instance.SetVisible(true);
        Hashtable para = null;
        if (CSNetworkManager.s_NowNetwork.m_Connection == false)
        {
            para = new Hashtable();
            para.Add("res", 0);
            // Offline the table carries the target item id, which OnCombineRespond reads back as
            // "id".
            para.Add("id", m_FragmentInfo.m_correspondingEquipment);
        }

        // Sends the chosen count, not just one unit.
        MakeC2S.Send(m_FragmentInfo.m_id, m_NowCount, para);        
    }

    /// <summary>
    /// Unlike ItemCombine, this sends a count of one whatever m_NowCount is, and it neither shows
    /// the wait overlay nor makes the tutorial click.
    /// </summary>
    void EquipCombine()
    {
        if (m_NowCount == 0)
            return;

        //
        // Check Coin
        //
        if (CSDataCenter.m_PKHallRoad.Coin_General < m_SinglePriceValue * m_NowCount)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Not Enough Money"), 3.0f);
            return;
        }

        Hashtable para = null;
        if (CSNetworkManager.s_NowNetwork.m_Connection == false)
        {
            para = new Hashtable();
            para.Add("res", 0);
            para.Add("id", m_FragmentInfo.m_correspondingEquipment);
        }

        MakeC2S.Send(m_FragmentInfo.m_id, 1, para);
    }

    void OnCombineRespond(int error, Hashtable parameter)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);

        if (error != 0)
        {
            CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Make_" + error), 3f);
            return;
        }

        // DropPanel only starts the closing tween; the object is destroyed when it finishes, so
        // the fields read below are still valid.
        DropPanel();

        // Coins and fragments are deducted locally by unit price and fragments per unit times
        // m_NowCount; for example price 50, cost 3 and count 2 remove 100 coins and 6 fragments.
        CSUIJumpOutNumberPanel.ShowGeneralCoin(-m_FragmentInfo.m_combineCostPrice[0]*m_NowCount);
        CSDataCenter.m_PKHallRoad.Coin_General -= m_FragmentInfo.m_combineCostPrice[0]*m_NowCount;
        m_FragmentInfo.Amount -= m_FragmentInfo.m_condition[0] * m_NowCount;

        string equipmentId = m_FragmentInfo.m_correspondingEquipment;
        // The server's "id" field, or the offline table's id, replaces the fragment's own target
        // id when present.
        if( parameter != null && parameter.Contains("id") )
        {
            equipmentId = parameter["id"].ToString();
        }

        if (CSUIItemList.instance != null)
        {
            CSUIItemList.instance.RefreshInfo(equipmentId);
        }

        CSDatabase.instance.SetItemData(equipmentId, m_NowCount);

        CSMessageDisplay.s_instance.OnMessageDisplay("[00FF00]" + m_FragmentInfo.m_name + "[-]" + Localization.Get("Combine_Success"), 3.0f);

        if( CSUIEquipAccessoriesPanel.instance != null )
            CSUIEquipAccessoriesPanel.instance.RefreshEntries(m_FragmentInfo.Amount > 0);

        if( CSUIEquipAccessoryInsertPanel.instance != null )
            CSUIEquipAccessoryInsertPanel.instance.RefreshInfo(equipmentId);

        // The equipment info panel is refreshed when open; otherwise an open maker fragment view
        // is shown again for its current equipment.
        if (CSUIEquipInfoPanel.instance != null)
        {
            CSUIEquipInfoPanel.instance.RefreshInfo(CSUIEquipInfoPanel.instance.inventoryInfo, false);
            CSUIEquipInfoPanel.instance.ResetMakerFragment();
        }
        else if (CSMakerFragment.s_instance != null)
        {
            CSMakerFragment.Show( CSMakerFragment.s_instance.EquipInfo, null );
        }

        if( CSUIInventory.instance != null )
            CSUIInventory.instance.RefreshEquipInfo();
    }

    public void OnReduceClick()
    {
        // When at least one unit is possible the count never drops below 1; otherwise it stops at
        // 0.
        if( m_MaxValue >= 1 && m_NowCount == 1 )
            return;

        if (m_NowCount == 0)
            return;

        m_NowCount--;

        UpdateText();
    }

    public void OnAddClick()
    {
        // The count cannot exceed m_MaxValue; with a limit of 2 a third click does nothing.
        if (m_NowCount >= m_MaxValue)
            return;

        m_NowCount++;
        UpdateText();
    }

    public void OnMaxClick()
    {
        // Jumps straight to the limit, which is 0 when no unit can be combined.
        m_NowCount = m_MaxValue;
        UpdateText();
    }

}
