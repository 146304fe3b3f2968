/*
 * Shows exchangeable consumables in a scrolling three-column grid that reuses a fixed pool of 30
 * CSItemCount cells. Show sorts the given ids into m_ListSort, owned items first, then fills the
 * pool. As the panel clips, OnMove moves one row of three cells from one end of the window to the
 * other. m_NextPositionIndex marks the position after the last placed cell, so the window covers
 * positions m_NextPositionIndex - 30 to m_NextPositionIndex - 1, and each position maps to pool
 * slot position mod 30. Count changes made in cells are copied back into m_ListSort, so recycled
 * cells show them again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CSWishConsumablesController : MonoBehaviour
{


    enum SORT_TYPE
    {
        REMOVE_LOGISTICS = 0,
        REMOVE_INVENTORY,
        OWN,
        DISOWN
    }

    /// <summary>
    /// One sorted entry; exchangeCount keeps the picked count while its cell is being recycled for
    /// other entries.
    /// </summary>
    private class ItemInfo
    {
        public CSDatabase.BaseInfo info;
        public int exchangeValue = 0;
        public int exchangeCount = 0;
    }

    [SerializeField]
    private GameObject m_ScrollAttach;

    [SerializeField]
    private UIPanel m_PanelView;

    [SerializeField]
    private UIScrollView m_ScrollView;

    [SerializeField]
    private GameObject m_ExampleItem;
    private List<CSItemCount> m_ListItem = new List<CSItemCount>();
    private List<ItemInfo> m_ListSort = new List<ItemInfo>();

    /// <summary>
    /// The position index the next bottom cell will take; Show starts it at -9, so three rows of
    /// hidden placeholders sit above the first item.
    /// </summary>
    public int m_NextPositionIndex = 0;

    private int m_DefaultItemCount = 30;

    private Action<CSItemCount> m_CallbackEventClick;

    public float OffsetY
    {
        get
        {
            // With 30 cells, a next index of 21 gives (21 - 15) / 3 - 2 = 0, so OffsetY is 0; an
            // index of 24 gives 1 and -120, one row lower.
            float offset = m_NextPositionIndex - m_DefaultItemCount * 0.5f;
            offset = offset / 3 - 2;
            return offset * -120f;
        }
    }

    #region MonoBehaviour function
    void Start()
    {
        // OnMove runs whenever the panel's clipping moves, which drives the recycling.
        m_PanelView.onClipMove = OnMove;

    }
    #endregion
    #region Public function
    public void Show(Dictionary<string, int> data, Action<CSItemCount> callbackEventClick)
    {
        m_CallbackEventClick = callbackEventClick;
        // The sort list is rebuilt from scratch on each call, dropping any counts picked before.
        m_ListSort.Clear();
        m_NextPositionIndex = -9;
        //Destory item
        for (int i = 0; i < m_ListItem.Count; i++)
        {
            m_ListItem[i].gameObject.SetActive(false);
        }

        //Sort
        Sort(data);

        //Create item
        CreateExampleItem();
        // Places up to 30 cells starting at -9. With 50 items this covers positions -9 to 20 and
        // leaves the index at 21. With 5 items the calls stop once position 5 is reached.
        ShowExampleItem();
    }



    /// <summary>
    /// Resets only the panel offset; m_NextPositionIndex and cell placement are left untouched.
    /// </summary>
    public void ScrollResetPosition()
    {

        m_PanelView.transform.localPosition = Vector3.zero;
        m_PanelView.clipOffset = Vector2.zero;
    }


    #endregion
    #region Private function
    private void CreateExampleItem()
    {
        for (int i = 0; i < m_DefaultItemCount; i++)
        {
            // Cells are created only until the pool holds 30, so later calls to Show reuse them.
            if (m_ListItem.Count < m_DefaultItemCount)
            {
                GameObject go = Instantiate(m_ExampleItem) as GameObject;
                go.transform.parent = m_ScrollAttach.transform;
                go.transform.localScale = Vector3.one;
                go.name = i.ToString();
                CSItemCount p_Scipt = go.GetComponent<CSItemCount>();
                m_ListItem.Add(p_Scipt);
            }
        }
    }

    private void ShowExampleItem()
    {
        for (int i = 0; i < m_DefaultItemCount; i++)
        {
            SetNextItem();
        }
    }

    /// <summary>
    /// The passes run in this order: the two removal passes strip logistics and inventory ids from
    /// the caller's dictionary, then owned items are appended before unowned ones.
    /// </summary>
    private void Sort(Dictionary<string, int> data)
    {
        SortCondition(data, SORT_TYPE.REMOVE_LOGISTICS);
        SortCondition(data, SORT_TYPE.REMOVE_INVENTORY);
        SortCondition(data, SORT_TYPE.OWN);
        SortCondition(data, SORT_TYPE.DISOWN);
    }

    private void SortCondition(Dictionary<string, int> data, SORT_TYPE type)
    {
        // Keys are collected and removed after the loop, because the dictionary cannot change
        // while it is being enumerated.
        List<string> listDeprecatedKeyId = new List<string>();

        foreach (KeyValuePair<string, int> kvp in data)
        {
            if (type == SORT_TYPE.REMOVE_LOGISTICS)
            {
                CSDatabase.LogisticsInfo info = CSDatabase.instance.GetLogisticsInfoById(kvp.Key);
                if (info != null)
                {
                    listDeprecatedKeyId.Add(kvp.Key);
                }
            }

            if (type == SORT_TYPE.REMOVE_INVENTORY)
            {
                CSDatabase.InventoryInfo info = CSDatabase.instance.GetInventoryInfoById(kvp.Key);
                if (info != null)
                {
                    listDeprecatedKeyId.Add(kvp.Key);
                }
            }

            // Ids without base info, and ids whose amount is negative, are never listed.
            CSDatabase.BaseInfo baseInfo = CSDatabase.instance.GetBaseInfoById(kvp.Key);
            if (baseInfo != null)
            {
                if (type == SORT_TYPE.OWN)
                {
                    if (baseInfo.Amount > 0)
                    {
                        CreateItemInfo(baseInfo, data[kvp.Key]);
                    }
                }

                if (type == SORT_TYPE.DISOWN)
                {
                    if (baseInfo.Amount == 0)
                    {
                        CreateItemInfo(baseInfo, data[kvp.Key]);
                    }
                }
            }
        }

        //Remove
        foreach (string kvp in listDeprecatedKeyId)
        {
            data.Remove(kvp);
        }
    }

    private void CreateItemInfo(CSDatabase.BaseInfo info, int exchange)
    {
        ItemInfo itemInfo = new ItemInfo();
        itemInfo.info = info;
        itemInfo.exchangeValue = exchange;
        m_ListSort.Add(itemInfo);
    }

    #region PanelEvent

    private void OnMove(UIPanel panel)
    {
        // Clipping more than two rows (240) below the expected offset appends a row of three at
        // the bottom; clipping more than two rows above brings one row back to the top.
        if (m_PanelView.clipOffset.y < OffsetY - 240f)
        {
            for (int i = 0; i < 3; i++)
            {
                SetNextItem();
            }
        }

        if (m_PanelView.clipOffset.y > OffsetY + 240f)
        {
            for (int i = 0; i < 3; i++)
            {
                SetFrontItem();
            }
        }
    }

    private void SetNextItem()
    {
        // Stops at the end of the list, and the position index does not advance past it.
        if (m_NextPositionIndex >= m_ListSort.Count)
        {
            return;
        }



        //Set item index
        int itemIndex = GetItemIndex(m_NextPositionIndex);

        //Set position
        int positionIndex = m_NextPositionIndex;
        // Slot next mod 30 last held position next - 30, the top of the window, so this moves that
        // cell to the bottom.
        SetPosition(itemIndex, positionIndex);

        //Set item information
        int infoIndex = GetInfoIndex(m_NextPositionIndex);
        SetInformation(itemIndex, infoIndex);

        //Set active condition
        bool condition = m_NextPositionIndex < m_ListSort.Count;
        if (condition)
        {
            // Negative positions get wrapped data but stay hidden, serving as blank rows above the
            // first item.
            condition = m_NextPositionIndex >= 0;
        }
        m_ListItem[itemIndex].gameObject.SetActive(condition);

        m_NextPositionIndex++;
    }

    private void SetFrontItem()
    {
        // Returns once the top of the window is at position 0 or less, so the window never scrolls
        // above the first item.
        if (m_NextPositionIndex - m_DefaultItemCount <= 0)
        {
            return;
        }



        // Position next - 1 and the target position next - 31 share the same slot mod 30; with
        // next at 33, slot 2 moves from position 32 to position 2.
        int itemIndex = GetItemIndex(m_NextPositionIndex - 1);

        int positionIndex = m_NextPositionIndex - m_DefaultItemCount - 1;
        SetPosition(itemIndex, positionIndex);

        int infoIndex = GetInfoIndex(m_NextPositionIndex - m_DefaultItemCount - 1);
        SetInformation(itemIndex, infoIndex);

        m_ListItem[itemIndex].gameObject.SetActive(m_NextPositionIndex - m_DefaultItemCount > 0);

        m_NextPositionIndex--;

    }

    private void SetPosition(int itemIndex, int posIndex)
    {
        // Floor keeps negative positions in the right row: -1 gives row -1 and column 2, at (240,
        // 120); 7 gives row 2 and column 1, at (120, -240).
        int height = Mathf.FloorToInt(posIndex / 3f);
        int width = posIndex - height * 3;

        m_ListItem[itemIndex].transform.localPosition = new Vector3(width, height * -1, 0) * 120;
    }

    private void SetInformation(int itemIndex, int infoIndex)
    {
        if (m_ListSort.Count == 0)
        {
            return;
        }

        // Passing the stored exchangeCount restores a count that was picked before the cell was
        // recycled.
        m_ListItem[itemIndex].Show(m_ListSort[infoIndex].info, m_ListSort[infoIndex].exchangeValue, m_ListSort[infoIndex].exchangeCount, Callback_ChangeCount);
    }

    private void Callback_ChangeCount(CSItemCount item)
    {
        foreach (ItemInfo index in m_ListSort)
        {
            // An entry matches only when both its info and its exchange value are the same as the
            // cell's.
            if (index.info != item.m_Info)
            {
                continue;
            }

            if (index.exchangeValue != item.ExchangeValue)
            {
                continue;
            }

            index.exchangeCount = item.ExchangeCount;
        }

        if (m_CallbackEventClick != null)
        {
            m_CallbackEventClick(item);
        }
    }
    #endregion
    #region itemIndex & InfoIndex

    private int GetItemIndex(int itemIndex)
    {
        // Negative indexes wrap from the end: -9 gives 9, then (30 - 9) % 30 = 21; -30 gives slot
        // 0.
        int index = Mathf.Abs(itemIndex % m_DefaultItemCount);
        if (itemIndex < 0)
        {
            index = (m_DefaultItemCount - index) % m_DefaultItemCount;
        }
        return index;
    }

    private int GetInfoIndex(int infoIndex)
    {
        if (m_ListSort.Count == 0)
        {
            // An empty list returns 0; SetInformation returns before using this value.
            return 0;
        }

        // Wraps over the sorted list the same way: with 5 entries, -1 maps to 4, and 0 also goes
        // through the second branch and stays 0.
        int index = Mathf.Abs(infoIndex % m_ListSort.Count);
        if (infoIndex <= 0)
        {
            index = (m_ListSort.Count - index) % m_ListSort.Count;
        }
        return index;
    }
    #endregion

    #endregion

}
