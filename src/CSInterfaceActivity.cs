/*
 * Builds and drives the activity panel: Start gathers activity data into m_ActivityData and spawns
 * one list row per entry, then ClickItem fills the detail area for the chosen entry. The detail
 * area is laid out top to bottom by a shared cursor, m_AccPosY. ShowDescription sets it, and
 * ShowGetReward, ShowBar and ShowReward then move it downward through AddObject, in that order.
 * FixedUpdate decides on each physics tick whether the action button shows, and swaps the clip
 * region to match. ClickButton opens another interface or sends a reward request, while reward
 * rows call Exchange; both responses arrive through handlers hooked in OnEnable, which update
 * stored amounts and redraw.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CSInterfaceActivity : MonoBehaviour 
{
  [SerializeField]
  private UIPanel m_Panel;

  [SerializeField]
  private UILabel m_Title;

  [SerializeField]
  private UILabel m_NowTime;

  [SerializeField]
  private UILabel m_TimeValue;

  [SerializeField]
  private UILabel m_DescriptionValue;

  [SerializeField]
  private GameObject m_BarObject;

  [SerializeField]
  private CSInterfaceActivityBar m_ActivityBar;

  [SerializeField]
  private GameObject m_ButtonObject;

  [SerializeField]
  private UILabel m_ButtonValue;

  [SerializeField]
  private GameObject m_GetRewardItemManyPrefab;

  [SerializeField]
  private GameObject m_RewardItemPrefab;

  [SerializeField]
  private GameObject m_ActivityPrefab;

  /// <summary>
  /// Holds the CSInterfaceActivityItem rows spawned by ShowActivity, so ClickItem can restyle every
  /// row when the selection changes.
  /// </summary>
  [SerializeField]
  private ArrayList m_ActivityList = new ArrayList();

  [SerializeField]
  private UIScrollView m_ActivityScrollView;

  [SerializeField]
  private UIPanel m_InfoPanel;

  [SerializeField]
  private UIScrollView m_InfoScrollView;

  [SerializeField]
  private UISprite m_BarSize;

  /// <summary>
  /// Two clip regions for m_InfoPanel: index 0 is used while the action button is visible and index
  /// 1 while it is hidden.
  /// </summary>
  [SerializeField]
  private Vector4[] m_Scroll = new Vector4[2];

  /// <summary>
  /// Rows spawned by ShowGetReward and ShowReward are kept here so the next ClickItem can destroy
  /// them before building the new entry's rows.
  /// </summary>
  private ArrayList m_GetRewardManyArray = new ArrayList();

  private ArrayList m_ItemArray = new ArrayList();

  private bool m_IsInterfaceIAP = false;

  /// <summary>
  /// Layout cursor in the info scroll view's local space; it only moves downward while one entry's
  /// detail blocks are stacked.
  /// </summary>
  private float m_AccPosY = 0f;

  public CSActivityData m_NowActivityData;

  /// <summary>
  /// m_ExchangeIndex and m_RewardInfoList are set by Exchange and read back in ExchangeRewardOK, so
  /// they always describe the most recent exchange request.
  /// </summary>
  private int m_ExchangeIndex;

  private CSActivityReward m_RewardInfoList;

  private List<CSActivityData> m_ActivityData = new List<CSActivityData>();

  /// <summary>
  /// Starts at long.MaxValue so that the first Update always differs from it and draws the clock.
  /// </summary>
  private long m_PreTime = long.MaxValue;

	private void Start()
	{
    CSDataManager.s_instance.SetAtlasShaderMode(1);

    m_BarObject.gameObject.SetActive(false);

    // SortActivityData is called once for each open state, in the order Doing, Close, NotOpen. The
    // resulting order of m_ActivityData sets the row order in ShowActivity.
    List<CSActivityData> _ActivityData = CSDataCenter.s_instance.GetActivityData();
    CSDataCenter.s_instance.SortActivityData(_ActivityData, m_ActivityData, CSActivityData.OpenState.Doing);
    CSDataCenter.s_instance.SortActivityData(_ActivityData, m_ActivityData, CSActivityData.OpenState.Close);
    CSDataCenter.s_instance.SortActivityData(_ActivityData, m_ActivityData, CSActivityData.OpenState.NotOpen);

    ShowActivity();
	}

  private void OnEnable()
  {
    ReceiveActivityRewardS2C.onRespond += GetRewardOK;
    getItemActivityRewardS2C.onRespond += ExchangeRewardOK;
  }

  private void OnDisable()
  {
    ReceiveActivityRewardS2C.onRespond -= GetRewardOK;
    getItemActivityRewardS2C.onRespond -= ExchangeRewardOK;
  }

  private void OnDestroy()
  {
    // Restores the atlas shader mode that Start switched to 1.
    CSDataManager.s_instance.SetAtlasShaderMode(0);
  }

  private void Update()
  {
    long _NowTime = CSDataCenter.s_instance.GetNowTime();
    // The label is rebuilt only when the reported time changes, not on every frame. The ## marker
    // becomes the month, @@ the day and $$ the hour.
    if (m_PreTime != _NowTime)
    {
      m_PreTime = _NowTime;

      System.DateTime _Time = CSCommonFunctionScript.GetTime(_NowTime);
      string _ShowTimeString = Localization.Get("Activity_Time");
      _ShowTimeString = _ShowTimeString.Replace("##", _Time.Month.ToString());
      _ShowTimeString = _ShowTimeString.Replace("@@", _Time.Day.ToString());
      _ShowTimeString = _ShowTimeString.Replace("$$", _Time.Hour.ToString());
      m_NowTime.text = _ShowTimeString;
    }
  }

	private void ShowActivity()
	{
    if (m_ActivityData.Count == 0)
    {
      return;
    }

    int _StartIndex = 0;
    // With more than four entries, the row of CSActivity.s_NowActivityData is placed at y 0, but
    // never so low that fewer than four rows follow it. For example, with 10 entries and the
    // current one at index 8, _SubIndex is 1, so _StartIndex becomes 6. If the ID is not found,
    // _StartIndex ends at 10, _SubIndex is -1, and again 6 is used.
    if (m_ActivityData.Count > 4)
    {
      foreach (CSActivityData _Data in m_ActivityData)
      {
        if (_Data.m_ID == CSActivity.s_NowActivityData.m_ID)
        {
          break;
        }
        _StartIndex++;
      }

      int _SubIndex = m_ActivityData.Count - (_StartIndex + 1);
      if (_SubIndex < 4)
      {
        _StartIndex = m_ActivityData.Count - 4;
      }
    }

    for (int _i = 0; _i < m_ActivityData.Count; ++_i)
    {
      CSActivityData _Data = m_ActivityData[_i];

      GameObject _GO = (GameObject)Instantiate(m_ActivityPrefab, Vector3.zero, Quaternion.identity);
      _GO.transform.parent = m_ActivityScrollView.transform;
      _GO.transform.localScale = Vector3.one;
      // Rows are 105 units apart. Row _StartIndex sits at 0, earlier rows sit above it and later
      // rows below it.
      _GO.transform.localPosition = new Vector3(0f, (105 * (_StartIndex - _i)), 0f);

      CSInterfaceActivityItem _CSInterfaceActivityItem = _GO.gameObject.GetComponentInChildren<CSInterfaceActivityItem>();
      _CSInterfaceActivityItem.SetData(this, _Data);
      m_ActivityList.Add(_CSInterfaceActivityItem);
    }

    ClickItem(CSActivity.s_NowActivityData);
	}

  public void ClickItem(CSActivityData ItemData)
  {
    // m_NowActivityData is set before UpdateBG runs, so each row restyles against the new
    // selection.
    m_NowActivityData = ItemData;

    foreach (CSInterfaceActivityItem _Item in m_ActivityList)
    {
      _Item.UpdateBG();
    }

    m_Title.text = m_NowActivityData.m_Title;

    string _TimeText = Localization.Get("ActivityTime_1");

    // The template's ## marker takes the year, @@ the month, $$ the day and %% the hour. The start
    // copy is filled before the second copy is appended. Because its markers are already gone, the
    // second pass changes only the end copy.
    System.DateTime _Time1 = CSCommonFunctionScript.GetTime(ItemData.m_TimeStart);
    _TimeText = _TimeText.Replace("##", _Time1.Year.ToString());
    _TimeText = _TimeText.Replace("@@", _Time1.Month.ToString());
    _TimeText = _TimeText.Replace("$$", _Time1.Day.ToString());
    _TimeText = _TimeText.Replace("%%", _Time1.Hour.ToString());

    _TimeText += " ";

    _TimeText += Localization.Get("ActivityTime_To");

    _TimeText += " ";

    _TimeText += Localization.Get("ActivityTime_1");
    
    System.DateTime _Time2 = CSCommonFunctionScript.GetTime(ItemData.m_TimeEnd);
    _TimeText = _TimeText.Replace("##", _Time2.Year.ToString());
    _TimeText = _TimeText.Replace("@@", _Time2.Month.ToString());
    _TimeText = _TimeText.Replace("$$", _Time2.Day.ToString());
    _TimeText = _TimeText.Replace("%%", _Time2.Hour.ToString());

    m_TimeValue.text = _TimeText;

    // The detail blocks below must run in this order. ShowDescription sets the cursor under the
    // text, and each later block is placed under the previous one.
    m_AccPosY = 0f;

    ShowDescription();
    ShowGetReward();
    ShowBar();
    ShowReward();

    ShowButton();

    m_InfoScrollView.ResetPosition();
    // Turning the scroll view off and on after ResetPosition re-runs OnDisable and OnEnable on it
    // and its children.
    m_InfoScrollView.gameObject.SetActive(false);
    m_InfoScrollView.gameObject.SetActive(true);

    if (m_NowActivityData.m_ActivityTypeData.m_Interface == "InterfaceIAP")
    {
      m_IsInterfaceIAP = true;
    }
    else
    {
      m_IsInterfaceIAP = false;
    }
  }

  /// <summary>
  /// Moves the cursor down by SubPosY as a gap, places GO there, then moves down by EndSubPosY as
  /// its height. For example, from -100 a call with 20 and 140 places GO at -120 and leaves the
  /// cursor at -260.
  /// </summary>
  private void AddObject(GameObject GO, float SubPosY, float EndSubPosY)
  {
    m_AccPosY -= SubPosY;

    GO.SetActive(true);
    GO.transform.parent = m_InfoScrollView.transform;
    GO.transform.localScale = Vector3.one;
    GO.transform.localPosition = new Vector3(0f, m_AccPosY, 0f);

    m_AccPosY -= EndSubPosY;
  }

  /// <summary>
  /// Parenting the bar back to this object takes it out of the scroll content while it is hidden.
  /// </summary>
  private void RemoveObject(GameObject GO)
  {
    GO.transform.parent = gameObject.transform;
    GO.SetActive(false);
  }

  private void ShowDescription()
  {
    m_DescriptionValue.text = m_NowActivityData.m_Description;
    // Starts the cursor where the description's printed text ends, measured from the label's local
    // y.
    m_AccPosY = m_DescriptionValue.transform.localPosition.y - m_DescriptionValue.printedSize.y;
  }

  private void ShowGetReward()
  {
    foreach (CSInterfaceActivityGetRewardMany _Many in m_GetRewardManyArray)
    {
      Destroy(_Many.gameObject);
    }
    m_GetRewardManyArray.Clear();

    // One exchange row per reward entry, only when the type has m_GetButton above 0 and a
    // non-empty m_ShowReward. Each row reports its own height through SetData.
    if (m_NowActivityData.m_ActivityTypeData.m_GetButton > 0 && m_NowActivityData.m_ActivityTypeData.m_ShowReward != string.Empty)
    {
      for (int _i = 0; _i < m_NowActivityData.m_Reward.Count; _i++)
      {
        GameObject _GO = (GameObject)Instantiate(m_GetRewardItemManyPrefab, Vector3.zero, Quaternion.identity);

        CSInterfaceActivityGetRewardMany _CSInterfaceActivityGetRewardMany = _GO.gameObject.GetComponentInChildren<CSInterfaceActivityGetRewardMany>();
        m_GetRewardManyArray.Add(_CSInterfaceActivityGetRewardMany);

        float _Height = _CSInterfaceActivityGetRewardMany.SetData(this, m_NowActivityData, _i);

        AddObject(_GO, 20f, _Height);
      }
    }
  }

  private void ShowReward()
  {
    foreach (GameObject _Item in m_ItemArray)
    {
      Destroy(_Item);
    }
    m_ItemArray.Clear();

    // Types with m_GetButton above 0 show exchange rows instead, so plain reward rows and exchange
    // rows never appear together.
    if (m_NowActivityData.m_ActivityTypeData.m_GetButton > 0)
    {
      return;
    }
    
    bool _IsShowGet;
    if (m_NowActivityData.m_Type == ActivityType.LotteryChoice)
    {
      _IsShowGet = false;
    }
    else
    {
      _IsShowGet = true;
    }
    
    if (m_NowActivityData.m_ActivityTypeData.m_ShowReward != string.Empty)
    {
      foreach (CSActivityReward _Info in m_NowActivityData.m_Reward)
      {
        // For IAP_Item, the loop stops at the first entry whose m_ID has no IAP data, so the
        // entries after it are skipped as well.
        if (m_NowActivityData.m_Type == ActivityType.IAP_Item)
        {
          CSIAP _IAPInfo = CSDataCenter.s_instance.GetIAPDataByNote(_Info.m_ID);
          if (_IAPInfo == null)
          {
            break;
          }
        }

        GameObject _GO = (GameObject)Instantiate(this.m_RewardItemPrefab, Vector3.zero, Quaternion.identity);
        this.m_ItemArray.Add(_GO);

        // Plain reward rows use a fixed 20 gap and 140 height.
        AddObject(_GO, 20f, 140f);

        CSInterfaceActivityReward _CSInterfaceActivityReward  = _GO.gameObject.GetComponentInChildren<CSInterfaceActivityReward>();
        if (m_NowActivityData.m_Type == ActivityType.LotteryChoice)
        {
          _CSInterfaceActivityReward.SetData(_Info, m_NowActivityData, _IsShowGet);
        }
        else
        {
          _CSInterfaceActivityReward.SetData(_Info, m_NowActivityData, _IsShowGet);
        }
      }
    }
  }

  private void ShowBar()
  {
    // The bar is shown only when the type names a bar and there is at least one reward entry,
    // because SetBarData needs at least one trigger.
    if (!string.IsNullOrEmpty(m_NowActivityData.m_ActivityTypeData.m_ShowBar) && m_NowActivityData.m_Reward.Count > 0)
    {
      AddObject(m_BarObject, 30f, m_BarSize.height);

      m_ActivityBar.SetBarData(m_NowActivityData);
    }
    else
    {
      RemoveObject(m_BarObject);
    }
  }

  private void FixedUpdate()
  {
    bool _IsButtonObject = false;
    // An m_Open of -1 always hides the button. Otherwise the button is hidden outside the Doing
    // window, for a TimeSign whose first reward is already taken, while the type's lock applies,
    // and for IAP interfaces when IAP is off.
    if (m_NowActivityData.m_ActivityTypeData.m_Open == -1)
    {
      _IsButtonObject = false;
    }
    else
    {
      CSActivityData.OpenState _OpenState = m_NowActivityData.GetOpenState();

      if (_OpenState == CSActivityData.OpenState.NotOpen || _OpenState == CSActivityData.OpenState.Close)
      {
        _IsButtonObject = false;
      }
      else if (m_NowActivityData.m_Type == ActivityType.TimeSign)
      {
        if (m_NowActivityData.m_Reward[0].m_State == 0)
        {
          _IsButtonObject = true;
        }
        else
        {
          _IsButtonObject = false;
        }
      }
      else
      {
        _IsButtonObject = true;
      }

      if (_IsButtonObject && m_NowActivityData.m_ActivityTypeData.m_LockType != CSDatabase.Rule.Lock.None && CSDatabase.instance.GetLockResult(m_NowActivityData.m_ActivityTypeData.m_LockType))
      {
        _IsButtonObject = false;
      }

      if (m_IsInterfaceIAP)
      {
        if (!CSIAPManager.instance.m_IsUseIAP)
        {
          _IsButtonObject = false;
        }
      }
    }
    
    // The button and clip region change only when the wanted visibility differs from the current
    // one.
    if (m_ButtonObject.activeSelf == !_IsButtonObject)
    {
      m_ButtonObject.SetActive(_IsButtonObject);

      if (_IsButtonObject)
      {
        m_InfoPanel.baseClipRegion = m_Scroll[0];
      }
      else
      {
        m_InfoPanel.baseClipRegion = m_Scroll[1];
      }
    }
  }

  private void ShowButton()
  {
    // An m_Open of 0 or 1 labels the button as a go action and 2 as a claim action. Other values
    // leave the label as it was.
    if (m_NowActivityData.m_ActivityTypeData.m_Open == 0 || m_NowActivityData.m_ActivityTypeData.m_Open == 1)
    {
      m_ButtonValue.text = Localization.Get("Mission_Go");
    }
    else if (m_NowActivityData.m_ActivityTypeData.m_Open == 2)
    {
      m_ButtonValue.text = Localization.Get("Activity_Get");
    }
    else
    {
    }

    // Applies button visibility at once instead of waiting for the next physics tick.
    FixedUpdate();
  }

  public void ClickButton()
  {
    if (m_NowActivityData.m_ActivityTypeData.m_Open == 0)
    {
      CSUIsManager.s_LoadChildUI(m_NowActivityData.m_ActivityTypeData.m_Interface);

      ClickClose();
    }
    else if (m_NowActivityData.m_ActivityTypeData.m_Open == 1)
    {
      // For m_Open 1, the lottery mode is set before the lottery interface loads. m_Note 1 selects
      // Choice and 2 selects Cosplay. For InterfaceLottery, m_InterfaceSubType must name a
      // LotteryType member, or Enum.Parse throws.
      if (m_NowActivityData.m_Type == ActivityType.LotteryChoice)
      {
        if (m_NowActivityData.m_Note == 1)
        {
          CSInterfaceLottery.s_LotteryType = CSInterfaceLottery.LotteryType.Choice;
        }
        else if (m_NowActivityData.m_Note == 2)
        {
          CSInterfaceLottery.s_LotteryType = CSInterfaceLottery.LotteryType.Cosplay;
        }
      }
      else if (m_NowActivityData.m_ActivityTypeData.m_Interface == "InterfaceLottery")
      {
        CSInterfaceLottery.s_LotteryType = (CSInterfaceLottery.LotteryType)System.Enum.Parse(typeof(CSInterfaceLottery.LotteryType), m_NowActivityData.m_ActivityTypeData.m_InterfaceSubType);
      }
      else if (m_NowActivityData.m_Type == ActivityType.EliteItemDouble)
      {
      }
      else if (m_NowActivityData.m_Type == ActivityType.NormalCoinDouble || m_NowActivityData.m_Type == ActivityType.NormalItemDouble)
      {
      }
      else if (m_NowActivityData.m_Type == ActivityType.Assassin)
      {
        // Assassin loads its info first and opens the interface in the callback. The return stops
        // the shared loading path below from also running.
        CSDataCenter.s_instance.LoadAssassinInfo(delegate ()
        {
          CSInterfaceBattleLoading.s_instance.SetVisible(true);
          CSUIsManager.s_LoadMainUI(m_NowActivityData.m_ActivityTypeData.m_Interface, "InterfaceLobby");

          ClickClose();
        }); 
        return;
      }
      
      CSInterfaceBattleLoading.s_instance.SetVisible(true);
      CSUIsManager.s_LoadMainUI(m_NowActivityData.m_ActivityTypeData.m_Interface, "InterfaceLobby");

      ClickClose();
    }
    else if (m_NowActivityData.m_ActivityTypeData.m_Open == 2)
    {
      GetReward();
    }
    else
    {
    }
  }

  private void GetReward()
  {
    CSMessageWaitServer.s_instance.SetVisible(true);
    
    Hashtable _Hashtable = null;
    // When offline, a table holding res "0" is passed to Send. When connected, null is passed.
    if (!CSNetworkManager.s_NowNetwork.m_Connection)
    {
      _Hashtable = new Hashtable();
      _Hashtable.Add("res", "0");
    }

    ReceiveActivityRewardC2S.Send(m_NowActivityData.m_OriginalType, _Hashtable);
  }

  public void GetRewardOK(int Error, CSRespondData.ReceiveActivityReward Result)
  {
    CSMessageWaitServer.s_instance.SetVisible(false);
    
    // A non-zero Error shows the localized text for that code for 3 seconds and changes nothing
    // else.
    if (Error != 0)
    {
      CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("ReceiveActivityReward_" + Error), 3f);
      return;
    }

    ArrayList _NewList = new ArrayList();
    // Each coin kind is credited and listed only when its amount is positive. The vcoin amount is
    // also reported to CSTalkingData when an instance exists.
    if (Result.gcoin > 0)
    {
      CSDataCenter.m_PKHallRoad.Coin_General += Result.gcoin;
      _NewList.Add(CSDatabase.NewRewardInfo("gcoin", Result.gcoin));
    }

    if (Result.vcoin > 0)
    {
      CSDataCenter.m_PKHallRoad.Coin_Virtual += Result.vcoin;
      _NewList.Add(CSDatabase.NewRewardInfo("vcoin", Result.vcoin));

      if (CSTalkingData.s_instance != null)
      {
        CSTalkingData.s_instance.OnReward("ReceiveActivityReward", Result.vcoin);
      }
    }

    if (Result.pcoin > 0)
    {
      CSDataCenter.m_PKHallRoad.Coin_PVP += Result.pcoin;
      _NewList.Add(CSDatabase.NewRewardInfo("pcoin", Result.pcoin));
    }

    if (Result.ecoin > 0)
    {
      CSDataCenter.m_PKHallRoad.Coin_Elite += Result.ecoin;
      _NewList.Add(CSDatabase.NewRewardInfo("ecoin", Result.ecoin));
    }

    foreach (CSRespondData.Reward _Reward in Result.reward)
    {
      CSDatabase.instance.SetItemData(_Reward.id, _Reward.amount);
      CSDatabase.instance.SetCoinData(_Reward.id, _Reward.amount, "Activity SingIn");
      _NewList.Add(CSDatabase.NewRewardInfo(_Reward));
    }

    if (_NewList.Count > 0)
    {
      CSMessageItemClick.s_instance.ShowItemPanel(_NewList);
    }

    // m_Reward must have at least one entry here. Setting state 1 is what makes FixedUpdate hide
    // the button for TimeSign, and ClickItem then rebuilds the detail area.
    m_NowActivityData.m_Reward[0].m_State = 1;
    ClickItem(m_NowActivityData);
  }

  public void ClickClose()
  {
    CSMessageItem.s_instance.OverItem();
    
    CSUIsManager.s_PanelEffect(m_Panel, false, CloseFinish);
  }

  public void CloseFinish()
  {
    // Unity destroys objects at the end of the frame, so gameObject is still usable in the two
    // calls that follow.
    Destroy(this.gameObject);

    CSUIsManager.s_SetChildList(gameObject, false);

    Resources.UnloadUnusedAssets();
  }

  public void Exchange(int Index)
  {
    m_ExchangeIndex = Index;
    m_RewardInfoList = m_NowActivityData.m_Reward[m_ExchangeIndex];

    CSMessageWaitServer.s_instance.SetVisible(true);
    
    Hashtable _Hashtable = null;
    // When offline, the request carries rs "0" and a rewadList of itemID and amount pairs taken
    // from the chosen entry's m_Reward.
    if (!CSNetworkManager.s_NowNetwork.m_Connection)
    {
      ArrayList _Array = new ArrayList ();
      foreach (CSDatabase.RewardInfo _TargetItem in m_RewardInfoList.m_Reward)
      {
        Hashtable _Item = new Hashtable();
        _Item.Add("itemID", _TargetItem.m_ID);
        _Item.Add("amount", _TargetItem.m_Amount);
        _Array.Add(_Item);
      }

      _Hashtable = new Hashtable();
      _Hashtable.Add("rs", "0");
      _Hashtable.Add("rewadList", _Array);
    }
    
    getItemActivityRewardC2S.Send(m_NowActivityData.m_ID, m_NowActivityData.m_OriginalType, Index, _Hashtable);
  }

  public void ExchangeRewardOK(int Error, CSRespondData.ExchangeActivityReward Result)
  {
    CSMessageWaitServer.s_instance.SetVisible(false);
    
    if (Error != 0)
    {
      CSMessageDisplay.s_instance.OnMessageDisplay(Localization.Get("getItemActivityReward_" + Error), 3f);
      return;
    }

    // An entry with no m_TargetItem costs the activity's own m_TargetItem, in the amount parsed
    // from the entry's m_ID. For example, an m_ID of "30" deducts 30. A non-numeric ID makes
    // int.Parse throw.
    if (m_RewardInfoList.m_TargetItem.Count == 0)
    {
      int _Count = int.Parse(m_RewardInfoList.m_ID);
      CSDatabase.instance.SetItemData(m_NowActivityData.m_TargetItem, -_Count);
      CSDatabase.instance.SetCoinData(m_NowActivityData.m_TargetItem, -_Count, "ReceiveActivityReward");
    }
    else
    {
      foreach (CSDatabase.RewardInfo _TargetItem in m_RewardInfoList.m_TargetItem)
      {
        int _Count = _TargetItem.m_Amount;
        CSDatabase.instance.SetItemData(_TargetItem.m_ID, -_Count);
        CSDatabase.instance.SetCoinData(_TargetItem.m_ID, -_Count, "ReceiveActivityReward");
      }
    }

    ArrayList _NewList = new ArrayList();
    foreach (CSRespondData.Reward _Reward in Result.reward)
    {
      CSDatabase.instance.SetItemData(_Reward.id, _Reward.amount);
      CSDatabase.instance.SetCoinData(_Reward.id, _Reward.amount, "Activity Exchange");
      _NewList.Add(CSDatabase.NewRewardInfo(_Reward));
    }
    if (_NewList.Count > 0)
    {
      CSMessageItemClick.s_instance.ShowItemPanel(_NewList);
    }

    CSActivityReward _RewardData = m_NowActivityData.m_Reward[m_ExchangeIndex];
    // Only the two Rank exchange types mark the entry done. Other types keep state 0, so their
    // exchange can be made again.
    if (m_NowActivityData.m_Type == ActivityType.Rank_ExchangeOne)
    {
      _RewardData.m_State = 1;
    }
    else if (m_NowActivityData.m_Type == ActivityType.Rank_ManyExchangeOne)
    {
      _RewardData.m_State = 1;
    }
    
    // Only the exchange rows are refreshed, not the whole panel, so the layout stays as it is
    // while buttons and needed amounts reflect the new item counts.
    foreach (CSInterfaceActivityGetRewardMany _Item in this.m_GetRewardManyArray)
    {
      _Item.UpdateButton();
      _Item.UpdateInfo();
    }
  }
}
