/*
 * Builds a scrolling list of the places where a given item, fragment or equipment can be obtained.
 * SetData creates a row pool the first time, clears the earlier rows and resets the scroll view.
 * It then adds stage rows, followed by lottery and store rows. Every row comes from the pool and
 * is placed at the start position plus the step times the number of rows so far, so screen order
 * follows the order in which rows are added. m_RecordChapterId holds the keys of chapters already
 * listed and stops duplicates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CSFragmentFromWhereManager : MonoBehaviour
{
    [SerializeField]
    Transform m_fromWhereDataParent;

    [SerializeField]
    GameObject m_FromWhereItem;

    public UIScrollView m_ScrollView;

    /// <summary>
    /// Default layout puts the first row at y 148 and each next row 106 lower, so the third row
    /// lands at 148 − 2×106 = −64. SetStart and SetDelta change this only for rows added
    /// afterwards.
    /// </summary>
    Vector3 m_FromWhereStart = new Vector3(0f, 148f);
    Vector3 m_FromWhereDelta = Vector3.down * 106f;

    /// <summary>
    /// Its Count is the index of the next row and so fixes that row's position.
    /// </summary>
    ArrayList m_ListFromWhereItems = new ArrayList();

    CSItemPool m_ItemPool;

    /// <summary>
    /// Keys built as type × 100000 + chapter × 1000.
    /// </summary>
    List<int> m_RecordChapterId = new List<int>();

    /// <summary>
    /// Needs m_ItemPool to exist, which holds because only SetData calls it, after creating the
    /// pool.
    /// </summary>
    void Clear()
    {
        m_ListFromWhereItems.Clear();
        m_ItemPool.Clear();
        m_RecordChapterId.Clear();
    }

    public void SetStart(Vector3 vec)
    {
        m_FromWhereStart = vec;
    }

    public void SetDelta(Vector3 vec)
    {
        m_FromWhereDelta = vec;
    }

    public void SetData(string fragmentid)
    {
        // The pool is created once and reused on later calls.
        if (m_ItemPool == null)
        {
            m_ItemPool = gameObject.AddComponent<CSItemPool>();
            m_ItemPool.SetItemPrefab(m_FromWhereItem, true);
        }

        Clear();

        m_ScrollView.ResetPosition();
        AddChapterData(fragmentid);
        AddLotteryAndStoreData(fragmentid);
    }

    //查找添加关卡类数据
    void AddChapterData(string fragmentid)
    {
        var table = CSDatabase.instance.GetChapterTable();
        if (table == null)
            return;
        foreach (var chapter in table)
        {
            //奖励为空
            if (chapter.Value.m_Reward == null || chapter.Value.m_Reward.Count <= 0)
                continue;
            //普通关卡
            if (chapter.Value.m_Type == CSDatabase.CSChapterType.Noraml)
            {
                //未开启的关卡，跳过
                var index = (int)chapter.Value.m_Type * 100000 + chapter.Value.m_Chapter * 1000;
                // For example, a type part of 1 and chapter 3 give key 103000. When no chapter
                // data exists for the key, the stage is skipped.
                var chapterData = CSDatabase.instance.GetChapterData(index);
                if (chapterData == null)
                    continue;
                //重复的章节，跳过(不同关卡，掉落的物品相同)
                if (m_RecordChapterId.Contains(index))
                    continue;

                //扫荡的关卡,跳过
                if (chapter.Value.m_PosType == 0)
                    continue;

                //未扫荡的关卡，跳过
                bool bPass = false;
                // Each status entry is rounded down to a multiple of ten and compared with the
                // stage ID rounded the same way. With status 1234, stage 1231 gives 1230 on both
                // sides and 1231 < 1234, so it is skipped. Stage 1235 stays.
                for (int i = 0; i < CSDataCenter.m_PKHallRoad.ChapterLevel_Status.Count; ++i)
                {
                    var lLevel = Mathf.FloorToInt(CSDataCenter.m_PKHallRoad.ChapterLevel_Status[i] / 10) * 10;
                    var lStart = Mathf.FloorToInt(chapter.Value.m_ID / 10) * 10;
                    if (lLevel == lStart && chapter.Value.m_ID < CSDataCenter.m_PKHallRoad.ChapterLevel_Status[i])
                        bPass = true;
                }
                if(bPass) continue;
            }
            //活动关卡，跳过
            if (chapter.Value.m_Type == CSDatabase.CSChapterType.Dream)
                continue;

            //查找该关卡是否包含指定物品
            bool bFind = false;
            // Stops at the first reward entry whose ID matches, so each stage adds at most one
            // row.
            foreach (var reward in chapter.Value.m_Reward)
            {
                for (int iReward = 0; iReward < reward.Value.Count; ++iReward)
                {
                    if (reward.Value[iReward].m_ID.Equals(fragmentid))
                    {
                        bFind = true;
                        break;
                    }
                }
                if (bFind)
                    break;
            }
            if (bFind)
            {
                //添加数据
                GameObject item = m_ItemPool.GetFreeItem();
                item.transform.parent = m_fromWhereDataParent;
                item.transform.localScale = Vector3.one;
                item.transform.localPosition = m_FromWhereStart + m_FromWhereDelta * m_ListFromWhereItems.Count;
                CSUIStoreHouseFromWhereItem itemPosScript = item.GetComponent<CSUIStoreHouseFromWhereItem>();
                itemPosScript.SetData(chapter.Value);
                m_ListFromWhereItems.Add(itemPosScript);
                //记录添加过的关卡
                int index = (int)chapter.Value.m_Type * 100000 + chapter.Value.m_Chapter * 1000;
                // Only Normal stages check this list, so later stages with the same type and
                // chapter are not listed again.
                m_RecordChapterId.Add(index);
            }
        }
    }

    //查找添加抽卡和商店类数据
    void AddLotteryAndStoreData(string id)
    {
        // The related IDs added below are used only to match the Choice and Cosplay reward lists.
        // CheckWhere works on the looked-up records instead.
        var lstID = new ArrayList();
        lstID.Add(id);
        //有时道具循环合成，而且关卡和抽卡无法显示。
        //因此，将此道具对应的装备或碎片的抽卡和商店的来源也加进来。
        //若再有将装备等合成为该装备等时，还需要重新考虑
        CSDatabase.ItemInfo iteminfo = null;
        CSDatabase.InventoryInfo inventoryInfo = null;
        CSDatabase.FragmentInfo fragmentinfo = null;
        CSDatabase.LogisticsInfo logisticsInfo = null;
        // An item adds no related ID. A fragment adds its matching equipment, from the inventory
        // table or else the logistics table. An equipment adds the fragment it combines from.
        iteminfo = CSDatabase.instance.GetItemInfoById(id);
        if (iteminfo != null)
        {
            //如果是拖入的道具，则不用在考虑了，因为之前的逻辑中没有对于道具的相关合成
            //只有装备可以合成道具，但现在有一个需求，需要重新物品来实现升级功能，所以牵扯到道具的合成了
        }
        else
        //如果是碎片找抽卡和商店，考虑对应的装备来源
        {
            fragmentinfo = CSDatabase.instance.GetFragmentInfoById(id);
            if (fragmentinfo != null)
            {
                inventoryInfo = CSDatabase.instance.GetInventoryInfoById(fragmentinfo.m_correspondingEquipment);
                if (inventoryInfo != null)
                {
                    lstID.Add(inventoryInfo.m_id);
                }
                else
                {
                    logisticsInfo = CSDatabase.instance.GetLogisticsInfoById(fragmentinfo.m_correspondingEquipment);
                    if (logisticsInfo != null)
                    {
                        lstID.Add(logisticsInfo.m_id);
                    }
                }
            }
            else
            //如果是装备找抽卡和商店，考虑对应的碎片来源
            {
                inventoryInfo = CSDatabase.instance.GetInventoryInfoById(id);
                if (inventoryInfo != null)
                {
                    fragmentinfo = CSDatabase.instance.GetFragmentInfoById(inventoryInfo.m_CombineFrom);
                    if (fragmentinfo != null)
                    {
                        lstID.Add(fragmentinfo.m_id);
                    }
                }
                else
                {
                    logisticsInfo = CSDatabase.instance.GetLogisticsInfoById(id);
                    if (logisticsInfo != null)
                    {
                        fragmentinfo = CSDatabase.instance.GetFragmentInfoById(logisticsInfo.m_CombineFrom);
                        if (fragmentinfo != null)
                        {
                            lstID.Add(fragmentinfo.m_id);
                        }
                    }
                }
            }
        }

        //道具来源-->抽卡
        var bFind = false;
        // bFind lets only the first match add a row, in the order single normal, ten normal,
        // single virtual, ten virtual. Because bFind is never reset, a draw match also suppresses
        // the store rows further down.
        if (!bFind && CheckWhere("gdraw", iteminfo, inventoryInfo, fragmentinfo, logisticsInfo))
        {
            AddItem(CSInterfaceLottery.LotteryType.Normal, 1);
            bFind = true;
        }
        if (!bFind && CheckWhere("g10draw", iteminfo, inventoryInfo, fragmentinfo, logisticsInfo))
        {
            AddItem(CSInterfaceLottery.LotteryType.Normal, 10);
            bFind = true;
        }
        if (!bFind && CheckWhere("vdraw", iteminfo, inventoryInfo, fragmentinfo, logisticsInfo))
        {
            AddItem(CSInterfaceLottery.LotteryType.Virtual, 1);
            bFind = true;
        }
        if (!bFind && CheckWhere("v10draw", iteminfo, inventoryInfo, fragmentinfo, logisticsInfo))
        {
            AddItem(CSInterfaceLottery.LotteryType.Virtual, 10);
            bFind = true;
        }

        //检查道具是否存在于选择祭坛抽卡结果列表
        var lstIDChoice = CSDataCenter.s_instance.m_LotteryItemArrayChoice.RewardOne;
        // Adds one Choice row for every matching pair, so an ID listed twice in the rewards gives
        // two rows. This step ignores bFind.
        foreach (var id1 in lstIDChoice)
        {
            foreach (string id2 in lstID)
            {
                if (id1 == id2)
                {
                    AddItem(CSInterfaceLottery.LotteryType.Choice, 0);
                }
            }
        }

        //检查道具是否存在于Cosplay祭坛抽卡结果列表
        var lstIDCosplay = CSDataCenter.s_instance.m_LotteryItemArrayCosplay.RewardOne;
        foreach (var id1 in lstIDCosplay)
        {
            foreach (string id2 in lstID)
            {
                if (id1 == id2)
                {
                    AddItem(CSInterfaceLottery.LotteryType.Cosplay, 0);
                }
            }
        }

        //道具来源-->商店
        if (!bFind && CheckWhere("shop", iteminfo, inventoryInfo, fragmentinfo, logisticsInfo))
        {
            // Store rows are checked only when no draw row was added, and at most one store row is
            // added.
            AddItem(StoreType.Normal);
            bFind = true;
        }
        if (!bFind && CheckWhere("pvp", iteminfo, inventoryInfo, fragmentinfo, logisticsInfo))
        {
            AddItem(StoreType.PVP);
            bFind = true;
        }
        if (!bFind && CheckWhere("eshop", iteminfo, inventoryInfo, fragmentinfo, logisticsInfo))
        {
            AddItem(StoreType.Elite);
            bFind = true;
        }
    }

    /// <summary>
    /// True when any record that is not null has an m_fromWhere equal to the given tag.
    /// </summary>
    bool CheckWhere(string Value, CSDatabase.ItemInfo iteminfo, CSDatabase.InventoryInfo inventoryInfo, CSDatabase.FragmentInfo fragmentinfo, CSDatabase.LogisticsInfo logisticsInfo)
    {
        if (iteminfo != null && iteminfo.m_fromWhere == Value)
            return true;
        if (inventoryInfo != null && inventoryInfo.m_fromWhere == Value)
            return true;
        if (fragmentinfo != null && fragmentinfo.m_fromWhere == Value)
            return true;
        if (logisticsInfo != null && logisticsInfo.m_fromWhere == Value)
            return true;
        return false;
    }

    /// <summary>
    /// Times is 1 or 10 for draw rows and 0 for the Choice and Cosplay rows.
    /// </summary>
    void AddItem(CSInterfaceLottery.LotteryType Type, int Times)
    {
        GameObject item = m_ItemPool.GetFreeItem();
        item.transform.parent = m_fromWhereDataParent;
        item.transform.localScale = Vector3.one;
        item.transform.localPosition = m_FromWhereStart + m_FromWhereDelta * m_ListFromWhereItems.Count;
        CSUIStoreHouseFromWhereItem itemPosScript = item.GetComponent<CSUIStoreHouseFromWhereItem>();
        itemPosScript.SetData(Type, Times);
        m_ListFromWhereItems.Add(itemPosScript);
    }

    /// <summary>
    /// Places the row the same way as the lottery overload.
    /// </summary>
    void AddItem(StoreType Type)
    {
        GameObject item = m_ItemPool.GetFreeItem();
        item.transform.parent = m_fromWhereDataParent;
        item.transform.localScale = Vector3.one;
        item.transform.localPosition = m_FromWhereStart + m_FromWhereDelta * m_ListFromWhereItems.Count;
        CSUIStoreHouseFromWhereItem itemPosScript = item.GetComponent<CSUIStoreHouseFromWhereItem>();
        itemPosScript.SetData(Type);
        m_ListFromWhereItems.Add(itemPosScript);
    }
}
