/*
 * Shows one exchange entry of an activity: the reward items in a horizontal strip, a list of
 * needed items, and an exchange button whose state follows the stored item amounts and the entry's
 * m_State. SetData must run first. It stores the parent panel, the activity and the entry index,
 * builds the rows, and returns the block height that the parent passes to AddObject. ClickExchange
 * hands the index back to the parent's Exchange, whose response handler later calls UpdateButton
 * and UpdateInfo.
 */
using UnityEngine;
using System.Collections;

public class CSInterfaceActivityGetRewardMany : MonoBehaviour 
{
  [SerializeField]
  private UILabel m_Title;

  [SerializeField]
  private GameObject m_ItemPrefab;

  [SerializeField]
  private GameObject m_ItemInfoPrefab;

  [SerializeField]
  private GameObject m_ItemInfoAttach;
  
  [SerializeField]
  private UIButton m_Button;

  [SerializeField]
  private UILabel m_ButtonText;

  [SerializeField]
  private GameObject m_FinishIcon;

  [SerializeField]
  private UISprite m_BG;

  [SerializeField]
  private GameObject m_Left;

  [SerializeField]
  private GameObject m_Right;

  [SerializeField]
  private GameObject m_ItmeScrollView;

  [SerializeField]
  private GameObject m_RewardObject;

  private CSInterfaceActivity m_InterfaceActivity;

  private CSActivityData m_ActivityData;

  private int m_Index;

  private CSActivityReward m_RewardInfoList;

  private ArrayList m_NeedItemArray = new ArrayList();

  /// <summary>
  /// Starts as None so the first FixedUpdate always applies the current open state.
  /// </summary>
  private CSActivityData.OpenState m_PreState = CSActivityData.OpenState.None;

  public float SetData(CSInterfaceActivity InterfaceActivity, CSActivityData ActivityData, int Index)
  {
    m_Title.text = Localization.Get(ActivityData.m_ActivityTypeData.m_ShowReward);

    m_InterfaceActivity = InterfaceActivity;
    m_ActivityData = ActivityData;
    m_Index = Index;

    m_RewardInfoList = ActivityData.m_Reward[m_Index];

    m_ButtonText.text = Localization.Get("Activity_Exchange");
    UpdateButton();

    SetRewardData();
    float _Height = SetNeedData();

    return _Height;
  }

  private void FixedUpdate()
  {
    // Runs only when the open state changes. Outside Doing the button is hidden; otherwise
    // UpdateButton decides.
    CSActivityData.OpenState _State = m_ActivityData.GetOpenState();

    if (m_PreState == _State)
    {
      return;
    }
    else
    {
      m_PreState = _State;
    }

    if (_State == CSActivityData.OpenState.NotOpen || _State == CSActivityData.OpenState.Close)
    {
      m_Button.gameObject.SetActive(false);
    }
    else
    {
      UpdateButton();
    }
  }

  public void UpdateButton()
  {
    // The exchange is affordable only if every needed item is held in at least the required
    // amount. An entry with no needed items is always affordable.
    bool _IsItemEnough = true;
    foreach (CSDatabase.RewardInfo _Reward in m_RewardInfoList.m_TargetItem)
    {
      int _MaxAmount = CSDatabase.instance.GetItemAmount(_Reward.m_ID);
      if (_MaxAmount < _Reward.m_Amount)
      {
        _IsItemEnough = false;
        break;
      }
    }
    
    // State 0 means not yet exchanged: the button shows and is disabled when items are short. Any
    // other state shows the finish icon and hides the button.
    if (m_RewardInfoList.m_State == 0)
    {
      m_FinishIcon.SetActive(false);

      if (m_BG != null)
      {
        m_BG.spriteName = "act_bar";
      }

      m_Button.gameObject.SetActive(true);
      if (_IsItemEnough)
      {
        m_Button.enabled = true;
        m_Button.state = UIButtonColor.State.Normal;
      }
      else
      {
        m_Button.enabled = false;
        m_Button.state = UIButtonColor.State.Disabled;
      }
    }
    else
    {
      if (m_BG != null)
      {
        m_BG.spriteName = "act_bar_y";
      }

      m_FinishIcon.SetActive(true);
      m_Button.gameObject.SetActive(false);
    }
  }

  private float SetNeedData()
  {
    float _AddSubPosY = 0f;
    foreach (CSDatabase.RewardInfo _TargetItem in this.m_RewardInfoList.m_TargetItem)
    {
      GameObject _GO = (GameObject)Instantiate(this.m_ItemInfoPrefab, Vector3.zero, Quaternion.identity);

      _GO.transform.parent = this.m_ItemInfoAttach.transform;
      _GO.transform.localScale = Vector3.one;
      _GO.transform.localPosition = new Vector3(0f, _AddSubPosY, 0f);

      CSInterfaceActivityNeedInfo _CSInterfaceActivityNeedInfo = _GO.gameObject.GetComponentInChildren<CSInterfaceActivityNeedInfo>();
      _CSInterfaceActivityNeedInfo.SetData(_TargetItem);
      m_NeedItemArray.Add(_CSInterfaceActivityNeedInfo);

      // Needed-item rows are 80 units apart. The button goes 10 units below the last row and the
      // reward strip 40 units below the button. For example, two rows give a button at -170,
      // rewards at -210 and a returned height of 360. With no rows, the height is 200.
      _AddSubPosY -= 80;
    }

    _AddSubPosY -= 10;
    this.m_Button.transform.localPosition = new Vector3(this.m_Button.transform.localPosition.x, _AddSubPosY, this.m_Button.transform.localPosition.z);

    _AddSubPosY -= 40;
    this.m_RewardObject.transform.localPosition = new Vector3(this.m_RewardObject.transform.localPosition.x, _AddSubPosY, this.m_RewardObject.transform.localPosition.z);

    return -_AddSubPosY + 150f;
  }

  public void UpdateInfo()
  {
    foreach (CSInterfaceActivityNeedInfo _Item in m_NeedItemArray)
    {
      _Item.UpdateInfo();
    }
  }

  private void SetRewardData()
  {
    // Scroll arrows appear only when there are more than four reward items. Items are placed 105
    // units apart along x, starting at 0.
    if (m_RewardInfoList.m_Reward.Count > 4)
    {
      m_Left.SetActive(true);
      m_Right.SetActive(true);
    }
    else
    {
      m_Left.SetActive(false);
      m_Right.SetActive(false);
    }

    float _SubPosX = 0f;
    foreach (CSDatabase.RewardInfo _Reward in m_RewardInfoList.m_Reward)
    {
      GameObject _GO = (GameObject)Instantiate(m_ItemPrefab, Vector3.zero, Quaternion.identity);

      _GO.transform.parent = m_ItmeScrollView.transform;
      _GO.transform.localScale = Vector3.one;
      _GO.transform.localPosition = new Vector3(_SubPosX, 0f, 0f);

      CSItemObject _ItemObject = _GO.gameObject.GetComponentInChildren<CSItemObject>();
      _ItemObject.m_ShowInit = true;
      _ItemObject.SetData(_Reward.m_ID, _Reward.m_Amount, null, CSMessageItem.s_instance.OverItem);
      _ItemObject.NotShowEquipAmount();

      _SubPosX += 105;
    }
  }

  public void ClickExchange()
  {
    m_InterfaceActivity.Exchange(m_Index);
  }
}
