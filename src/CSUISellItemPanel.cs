/*
 * Runs the sell dialog for one stock item. Show loads or reuses the single panel, and RefreshInfo
 * fills in the name, owned count, unit price and currency icon. Add, reduce and max move the sell
 * count between 1 and the owned amount while the total follows. OnSellClick sends the ID and count
 * with SellC2S. The answer arrives through SellS2C.onRespond, which is subscribed only while the
 * panel is active. A successful answer lowers the amount, credits coins, refreshes the item list
 * and slides the panel out to be destroyed.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class CSUISellItemPanel : MonoBehaviour
{
	[SerializeField] private UIPanel m_panel = null;
	
	[SerializeField] private UISprite m_SellIcon = null;
	[SerializeField] private UISprite m_SellIcon2 = null;
	
	[SerializeField] private Transform m_contents = null;
	
	[SerializeField] private Transform m_ItemShowParent = null;
	[SerializeField] private UILabel m_ItemName = null;
	[SerializeField] private UILabel m_ItemOwnCount = null;
	
	[SerializeField] private UILabel m_SingleSoldPrice = null;
	[SerializeField] private UILabel m_CurrentSoldCount = null;
	[SerializeField] private UILabel m_TotalSoldPrice = null;

    [SerializeField] private GameObject m_itemListEntry = null;
    private CSUIItemListEntry m_ItemEntry;

	private int m_SingleSoldPriceValue;
	private int m_NowCount;
	
	private CSDatabase.BaseInfo m_SellItemInfo;
	
	public static CSUISellItemPanel instance
    {
        get; private set;
    }
	
    /// <summary>
    /// Stays true until the GameObject is actually destroyed, so it still reads true during the
    /// half-second closing tween.
    /// </summary>
    public static bool isShow
    {
        get { return null != instance; }
    }
	
	// Use this for initialization
	void Awake()
	{
		instance = this;
        // Because the panel starts inactive, OnEnable first runs when BringPanel activates it, and
        // that is when the sell subscription is added.
        gameObject.SetActive(false);
	}
	
    private void OnEnable()
    {
        SellS2C.onRespond += OnSellRespond;
    }

    private void OnDisable()
    {
        SellS2C.onRespond -= OnSellRespond;
    }
	
	private void OnDestroy()
	{
		m_SellItemInfo = null;
        if (!CSGameApplication.isQuitting && null != m_ItemEntry)
        {
            Destroy(m_ItemEntry.gameObject);
            m_ItemEntry = null;
        }

		if(instance == this)
		{
			instance = null;
		}
	}
	
	private void RefreshInfo(CSDatabase.BaseInfo info)
	{
		m_SellItemInfo = info;
		
		// The item entry is cloned once and reused by later refreshes. If the prefab lacks a
		// CSUIItemListEntry, the clone is discarded and no item data is shown.
		if( m_ItemEntry == null )
        {
            GameObject clone = Instantiate(m_itemListEntry) as GameObject;
            if (clone != null)
            {
                m_ItemEntry = clone.GetComponent<CSUIItemListEntry>();
                if (m_ItemEntry == null)
                {
                    Destroy(clone);
                    return;
                }
 
                clone.transform.parent = m_ItemShowParent.transform;
                clone.transform.localPosition = new Vector3(0, 0);
                clone.transform.localScale = Vector3.one;
 
                // Remove boxcollider.
                Destroy(clone.GetComponent<BoxCollider>());
            }
            else
            {
                return;
            }
        }
 
        m_ItemEntry.Init(info, false);
        CSCommonFunctionScript.SetSprite(m_ItemEntry.m_itemObject.m_FragmentIndicator, "Jigsaw_icon");

		m_ItemName.text = info.m_name;
		string ownText = Localization.Get("Store_OwnDescription");
		// The "##" placeholder in the localized text is replaced by the owned amount, wrapped in
		// NGUI color tags.
		ownText = ownText.Replace("##", "[00FF00]" + info.Amount + "[-]");
		m_ItemOwnCount.text = string.Format(CSMessage.s_Color + ownText);
		
		m_SingleSoldPrice.text = "0";
		m_SingleSoldPriceValue = 0;
		m_NowCount = 1;
		
		// The types are compared exactly, so only FragmentInfo and ItemInfo themselves get a price
		// and icon. Any other type keeps price 0 and the icons of the previous item.
		if(info.GetType() == typeof(CSDatabase.FragmentInfo))
		{
			CSDatabase.FragmentInfo fragmentInfo = info as CSDatabase.FragmentInfo;
			if(fragmentInfo != null)
			{
				m_SingleSoldPriceValue = fragmentInfo.m_sellPrice;
			}
			
			m_SellIcon.spriteName = "UI_Icon_Coin";
			m_SellIcon2.spriteName = "UI_Icon_Coin";
		}
		else if(info.GetType() == typeof(CSDatabase.ItemInfo))
		{
			CSDatabase.ItemInfo itemInfo = info as CSDatabase.ItemInfo;
			if(itemInfo != null)
			{
				m_SingleSoldPriceValue = itemInfo.m_sellPrice;
				// Gold2 items are priced by m_effectValue instead of m_sellPrice and show the cash
				// icon. OnSellRespond later credits their proceeds to Coin_Virtual.
				if( itemInfo.m_effectCode == CSDatabase.ItemEffectCode.Gold2)
				{
					m_SellIcon.spriteName = "UI_Icon_Cash";
					m_SellIcon2.spriteName = "UI_Icon_Cash";
					m_SingleSoldPriceValue = itemInfo.m_effectValue;
				}
				else
				{
					m_SellIcon.spriteName = "UI_Icon_Coin";
					m_SellIcon2.spriteName = "UI_Icon_Coin";
				}	
			}
		}
		
		m_SingleSoldPrice.text = m_SingleSoldPriceValue.ToString();
		m_CurrentSoldCount.text = "[FF44AC]" + m_NowCount + "[-]/[0096FF]" + info.Amount + "[-]";
		// Each refresh restarts the count at 1, so the total starts as the unit price, e.g. 1 × 50
		// = 50.
		m_TotalSoldPrice.text = (m_NowCount * m_SingleSoldPriceValue).ToString();
	}
	
	private void BringPanel(CSDatabase.BaseInfo info)
	{
		gameObject.SetActive(true);
		
		RefreshInfo(info);

        // Alpha is zeroed and the contents are placed 1000 units to the right before tweening
        // back. Earlier tweens on the same targets are killed, so reopening mid-animation starts
        // from that same point.
        m_panel.alpha = 0;
        
        const float interval = 0.5f;
        
        HOTween.Kill(m_panel);
        HOTween.To(m_panel, interval, new TweenParms().Prop("alpha", 1f).Ease(EaseType.Linear).AutoKill(true));

        m_contents.localPosition = new Vector3(1000, 0, 0);
        HOTween.Kill(m_contents);
        HOTween.To(m_contents, interval, new TweenParms().Prop("localPosition", new Vector3(0, 0, 0)).Ease(EaseType.EaseInOutBack).AutoKill(true));
    }
    
    public void DropPanel()
    {
        const float interval = 0.5f;

        HOTween.Kill(m_panel);
        HOTween.To(m_panel, interval, new TweenParms().Prop("alpha", 0).Ease(EaseType.Linear).AutoKill(true));

        HOTween.Kill(m_contents);
        // Destroying the GameObject when the slide-out ends runs OnDestroy, which clears instance
        // so the next Show loads a fresh panel.
        HOTween.To(m_contents, interval, new TweenParms().Prop("localPosition", new Vector3(1000, 0, 0)).Ease(EaseType.EaseInOutBack).OnComplete(() =>
                {
                    Destroy(gameObject);
                }).AutoKill(true));
        
    }
	
	public static void Show(CSDatabase.BaseInfo info)
	{
		// Loading is asynchronous: the callback takes the new panel as instance and opens it with
		// the info captured here.
		if(instance == null)
		{
			CSUIsManager.s_LoadChildUI("InterfaceSellItemPanel", (go) =>
			             {
				go.transform.localScale = Vector3.one;
				instance = go.GetComponent<CSUISellItemPanel>();
				instance.BringPanel(info);
			});
		}
		else
		{
			instance.BringPanel(info);
		}
	}
	
	public void OnReduceClick()
	{
		// The count stays at least 1. For example, at 1 of 5 a reduce click does nothing, while at
		// 3 it becomes 2 and the total becomes 2 × unit price.
		if(m_NowCount <= 1)
		{
			return;
		}
		
		m_NowCount--;
		m_CurrentSoldCount.text = "[FF44AC]" + m_NowCount + "[-]/[0096FF]" + m_SellItemInfo.Amount + "[-]";
		m_TotalSoldPrice.text = (m_NowCount * m_SingleSoldPriceValue).ToString();
	}

	public void OnAddClick()
	{
		if(m_NowCount >= m_SellItemInfo.Amount)
		{
			return;
		}
		
		m_NowCount++;
		m_CurrentSoldCount.text = "[FF44AC]" + m_NowCount + "[-]/[0096FF]" + m_SellItemInfo.Amount + "[-]";
		m_TotalSoldPrice.text = (m_NowCount * m_SingleSoldPriceValue).ToString();
	}
	
	public void OnMaxClick()
	{
		// Jumps straight to the owned amount; for example, 2 of 7 becomes 7 of 7 with a total of 7
		// × unit price.
		if(m_NowCount >= m_SellItemInfo.Amount)
		{
			return;
		}
		
		m_NowCount = m_SellItemInfo.Amount;
		m_CurrentSoldCount.text = "[FF44AC]" + m_NowCount + "[-]/[0096FF]" + m_SellItemInfo.Amount + "[-]";
		m_TotalSoldPrice.text = (m_NowCount * m_SingleSoldPriceValue).ToString();
	}
	
	public void OnSellClick()
    {
        if (m_NowCount <= 0)
        {
            return;
        }

        CSMessageWaitServer.s_instance.SetVisible(true);

		Hashtable dummyData = null;
        // Without a connection, a Hashtable is passed along with the request. It holds res 0 and
        // coin equal to the total, e.g. 50 × 3 = 150.
        if (CSNetworkManager.s_NowNetwork.m_Connection == false)
        {
            dummyData = new Hashtable();
            dummyData.Add("res", 0);
            dummyData.Add("coin", m_SingleSoldPriceValue * m_NowCount);
        }
        
        SellC2S.Send(m_SellItemInfo.m_id, m_NowCount, dummyData);
    }

    public void OnCloseClick()
    {
        DropPanel();
    }

    public static void Hide()
    {
        if (null != instance)
        {
            instance.DropPanel();
        }
    }

    private void OnSellRespond(int error, int gotcoin)
    {
        CSMessageWaitServer.s_instance.SetVisible(false);
        
		// A non-zero code leaves the panel open and the amount unchanged. Four listed codes get
		// localized text keyed "Sell_" plus the code, and any other code is shown raw.
		if(error != 0)
		{
            if (error == 1002 || error == 1003 || error == 1005 || error == 1015)
            {
                CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("Sell_" + error), 3f);
            }
            else
            {
				CSMessageDisplay.s_instance.OnMessageDisplay("錯誤代碼["+error+"]", 3f);
			}
			return;
		}
		
		CSDataCenter.s_instance.AddRoleInteractiveData(CSRoleInteractiveType.Stockroom, 1, CSRoleInteractiveLoc.Null);
        
        if(null != CSUIItemInfo.instance)
			CSUIItemInfo.instance.m_HaveAction = true;
		
		DropPanel();
		// DropPanel only starts the slide-out, so the fields are still usable here. The sold count
		// is subtracted locally, e.g. 10 owned minus 3 sold leaves 7.
		m_SellItemInfo.Amount = m_SellItemInfo.Amount - m_NowCount;
		
		// Coins are credited and shown only when CSInterfaceBasicInfo exists. Gold2 items go to
		// Coin_Virtual and every other item goes to Coin_General.
		if(null != CSInterfaceBasicInfo.s_instance)
		{
            CSDatabase.ItemInfo itemInfo = m_SellItemInfo as CSDatabase.ItemInfo;

            if (itemInfo != null && itemInfo.m_effectCode == CSDatabase.ItemEffectCode.Gold2)
            {
                CSUIJumpOutNumberPanel.ShowVirtualCoin(gotcoin);
                CSDataCenter.m_PKHallRoad.Coin_Virtual += gotcoin;

                if(CSTalkingData.s_instance != null && gotcoin > 0)
                {
                    CSTalkingData.s_instance.OnReward("Sell", gotcoin);
                }
            }
            else
            {
                CSUIJumpOutNumberPanel.ShowGeneralCoin(gotcoin);
                CSDataCenter.m_PKHallRoad.Coin_General += gotcoin;
            }
		}

		// The item list is refreshed by ID after the amount change so that it shows the new count.
		CSUIItemList.instance.RefreshInfo(m_SellItemInfo.m_id);
    }
}
