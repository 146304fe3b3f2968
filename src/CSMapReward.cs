/*
 * Shows the reward panel after a chapter result: gold, experience and a grid of reward items, with
 * the close button held back until the effect finishes. Closing hides the item message and the
 * panel. If the level rose, a level-up message appears first, and its confirmation continues
 * through ClickLevelUpOK. Otherwise ClickLevelUpOK runs directly, creating the NPC for the stored
 * chapter and running the tutorial-unlock wait list.
 */
using System.Collections;
using UnityEngine;

public class CSMapReward : MonoBehaviour
{
    [SerializeField]
    private UIPanel m_Panel;
    [SerializeField]
    private UILabel m_Coin;
    [SerializeField]
    private UILabel m_Exp;
    [SerializeField]
    private GameObject m_ItemPrefab;    
    [SerializeField]
    private UIScrollView m_ItemScrollView;
    [SerializeField]
    private CSPlayEffect m_Effect;

    [SerializeField]
    private GameObject m_BtnClose;

    private ArrayList m_ItemArray = new ArrayList();
    /// <summary>
    /// Kept from OnMessageDisplay because ClickLevelUpOK runs later, possibly as the level-up
    /// message's callback.
    /// </summary>
    private CSDatabase.ChapterInfo m_ChapterData;

    private void OnDestroy()
    {
        if (!CSGameApplication.isQuitting)
        {            
            CSMessageItem.s_instance.OnMessageHide();
        }
    }

    private void Clear()
    {
        if (m_ItemArray != null)
        {
            foreach (GameObject _Item in m_ItemArray)
            {
                GameObject.Destroy(_Item);
            }
            m_ItemArray.Clear();
        }
    }

    public void OnMessageDisplay(CSRespondData.StraightAheadChapterResult result, CSDatabase.ChapterInfo ChapterData)
    {
        m_ChapterData = ChapterData;

        CSUIsManager.s_PanelEffect(m_Panel, true, null, true);

        m_BtnClose.gameObject.SetActive(false);
        m_Panel.gameObject.SetActive(true);
        m_Coin.text = result.gold.ToString();
        m_Exp.text = Localization.Get("Exp") + ":" + result.add_exp.ToString();
        // Items left from an earlier display are destroyed before the new list is built, so
        // repeated displays do not stack items.
        Clear();
        int _ItemCount;
        foreach (CSRespondData.Reward _Reward in result.reward)
        {
            // Items fill three columns per row, left to right. With two items already placed, the
            // next goes to column 2, row 0 at (210, 0); the fourth starts row 1 at (0, -110).
            _ItemCount = m_ItemArray.Count % 3;            
            int _YIndex = m_ItemArray.Count / 3;
            var _Item = (GameObject)Instantiate(m_ItemPrefab, Vector3.zero, Quaternion.identity);
            _Item.transform.parent = m_ItemScrollView.transform;
            _Item.transform.localScale = Vector3.one;
            _Item.transform.localPosition = new Vector3(105 * _ItemCount, -110 * _YIndex, 0);
            m_ItemArray.Add(_Item);
            CSItemObject _itemObject = _Item.gameObject.GetComponentInChildren<CSItemObject>();
            _itemObject.SetData(_Reward.id, _Reward.amount, null, CSMessageItem.s_instance.OverItem);
            //显示加号
            _itemObject.ShowAddIcon(_Reward.id);
        }

        m_ItemScrollView.ResetPosition();
        // The close button is enabled only by PlayEnd, the effect's completion callback, so the
        // panel cannot be dismissed while the effect plays.
        m_Effect.Play(PlayEnd, false, float.MaxValue);
    }

    private void PlayEnd()
    {
        m_BtnClose.gameObject.SetActive(true);
    }

    public void OnMessageHide()
    {
        CSMessageItem.s_instance.OnMessageHide();
        CSUIsManager.s_PanelEffect(m_Panel, false, OnMessageHideFinish, true);
    }

    public void OnMessageHideFinish()
    {
        m_Panel.gameObject.SetActive(false);
    }

    public void ClickHide()
    {
        OnMessageHide();
        
        // ClickLevelUpOK is passed as the callback, so NPC creation and the wait list run only
        // after the level-up message is confirmed.
        if (CSGameManager.s_PKHallRoadLevelAfter > CSGameManager.s_PKHallRoadLevelBefore)
        {
            CSMessageLevelUp.s_instance.OnMessageDisplay(CSGameManager.s_PKHallRoadApBefore, CSGameManager.s_PKHallRoadLevelBefore, CSGameManager.s_PKHallRoadLevelAfter, ClickLevelUpOK);
        }
        else
        {
            ClickLevelUpOK();
        }
    }

    void ClickLevelUpOK()
    {
        CSDataCenter.s_instance.CreateNPC(m_ChapterData);
        
        CSTutorialUnlock.s_DoWaitList();
    }

    void ClickUnLockOK()
    {
        CSDataCenter.s_instance.CreateNPC(m_ChapterData);
        
    }
}
