/*
 * Shows the selected event's name, its collected item with a caption, and a countdown to the
 * event's end. SetData loads an event and restarts the countdown. FixedUpdate then recalculates it
 * on every physics step. The first time it reaches zero, it marks the event finished and tells
 * CSInterfaceRank to flag that event's button.
 */
using UnityEngine;

public class CSInterfaceRankInfo : MonoBehaviour
{
    #region PublicData
    [SerializeField]
    private CSItemObject m_ItemPerfab;
    [SerializeField]
    private UILabel m_RankName;
    [SerializeField]
    private UILabel m_Caption;
    [SerializeField]
    private UILabel m_EndTime;

    /// <summary>
    /// Receives CSInterfaceRank.m_NowRankInfo itself, so m_RankOver written here is also seen in
    /// the event list.
    /// </summary>
    public CSRank_RankInfo m_RankInfo = new CSRank_RankInfo();
    #endregion

    #region PrivateData
    private long _NowServerTime;
    private long _EndTime;
    private bool _TimeCount = true;
    #endregion

    void Start()
    {
        _NowServerTime = CSDataCenter.m_PKHallRoad.GetNowTime();
    }
    void FixedUpdate()
    {
        CheckEndTime();
    }
    /// <summary>
    /// 初始化
    /// </summary>
    public void SetData(CSRank_RankInfo _Data)
    {
        this.gameObject.SetActive(true);
        _TimeCount = true;
        this.m_EndTime.text = string.Empty;
        m_RankInfo = _Data;
        m_ItemPerfab.SetData(m_RankInfo.m_CollectItemID, 0, null, null, false, false, true);

        string _itemName = string.Empty;
        CSDatabase.ItemInfo _item = CSDatabase.instance.GetItemInfoById(m_RankInfo.m_CollectItemID);
        // An unknown item id leaves the name empty in the caption.
        if (_item != null)
        {
            _itemName = _item.m_name;
        }

        m_RankName.text = m_RankInfo.m_RankName;
        m_Caption.text = Localization.Get("RankInfoText") + "\n<" + _itemName + ">";
        // Divided by 1000 before it is compared with GetNowTime(); for example, 90000 becomes 90.
        _EndTime = m_RankInfo.m_EndTime / 1000;
        CheckEndTime();
    }
    /// <summary>
    /// 時間確認
    /// </summary>
    public void CheckEndTime()
    {
        if (_TimeCount)
        {
            if(!m_RankInfo.m_RankOver)
            {
                _NowServerTime = CSDataCenter.m_PKHallRoad.GetNowTime();
                long lefttime = _EndTime - _NowServerTime;
                // On reaching zero the text shows zero once. On the next step m_RankOver is set,
                // so the finished text is shown and counting stops until SetData runs again.
                if (lefttime <= 0)
                {
                    lefttime = 0;
                    m_RankInfo.m_RankOver = true;
                    CSInterfaceRank.s_instance.SetEventButtonOver(m_RankInfo.m_Index);
                }
                string allTime = CSCommonFunctionScript.TimeLongToStringCht(lefttime);
                m_EndTime.text = Localization.Get("RankEndTime") + ":[ffff00ff]" + allTime + "[-]";
            }
            else
            {
                m_EndTime.text = Localization.Get("getItemActivityReward_-3");
                _TimeCount = false;
            }
        }
    }
}
