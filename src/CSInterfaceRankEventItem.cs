/*
 * One button in the row of ranking events. It shows the event's name and shows its time label once
 * the event is over. When clicked, it passes its m_Index to CSInterfaceRank.ClickRankButton, which
 * switches the screen to that event.
 */
using UnityEngine;

public class CSInterfaceRankEventItem : MonoBehaviour
{

    /// <summary>
    /// Set by CSInterfaceRank.SetEventButton to the event's position in m_RankInfoArray.
    /// </summary>
    public int m_Index;
    #region FIX
    [SerializeField]
    private UISprite m_Bg;//背景UI
    [SerializeField]
    private UISprite m_RankIcon;//排行榜icon
    [SerializeField]
    private UILabel m_RankName;//名稱
    [SerializeField]
    private UILabel m_RankTime;//時間
    #endregion
    #region PrivateData
    private CSRank_RankInfo m_Data;
    private long _NowServerTime;
    private long _EndTime;
    #endregion
    #region Function
    /// <summary>
    /// 設置資料
    /// </summary>
    public void SetData(CSRank_RankInfo _Data)
    {
        m_Data = _Data;
        m_RankName.text = m_Data.m_RankName;
        // The time label is visible only for finished events; SetOver turns it on later when the
        // countdown reaches zero.
        if (m_Data.m_RankOver)
        {
            m_RankTime.gameObject.SetActive(true);
        }
        else
        {
            m_RankTime.gameObject.SetActive(false);
        }

        if (!this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(true);
        }

    }
    /// <summary>
    /// 結束時顯示
    /// </summary>
    public void SetOver()
    {
        m_RankTime.gameObject.SetActive(true);
    }
    /// <summary>
    /// 點擊按鈕
    /// </summary>
    public void OnClickButton()
    {
        CSInterfaceRank.s_instance.ClickRankButton(m_Index);
    }
    #endregion

}
