/*
 * Builds a display order for an inventory table by moving entries from a working list (Origin)
 * into a result list (Change) in a fixed series of priority passes. Entries flagged m_dontOpen
 * never enter Origin. Each pass picks its own matches from what is still in Origin, and
 * OriginToChange removes every pick, so an item appears at most once and earlier passes win. Most
 * passes order their picks by rarity, then by maximum star level. Items that no pass picks stay in
 * Origin and are left out of the result.
 */
using System.Collections.Generic;
using UnityEngine;

public class CSSortingEquipTable : MonoBehaviour
{
    /// <summary>
    /// The result list. It is rebuilt on every GetSorting call.
    /// </summary>
    List<CSDatabase.InventoryInfo> Change;
    /// <summary>
    /// The items not yet placed. It shrinks as each pass moves its picks to Change.
    /// </summary>
    List<CSDatabase.InventoryInfo> Origin;

    public List<CSDatabase.InventoryInfo> GetSorting(CSDatabase.InventoryTable inventoryTable)
    {
        Change = new List<CSDatabase.InventoryInfo>();
        Origin = new List<CSDatabase.InventoryInfo>();

        foreach (KeyValuePair<string, CSDatabase.InventoryInfo> equip in inventoryTable)
        {
            if (equip.Value.m_dontOpen)
                continue;
            Origin.Add(equip.Value);
        }

        // The pass order is the display priority: the equipped item, then the tutorial target,
        // then star-up candidates (owned before not owned), quality-up, blueprint equips, and
        // finally the remaining owned and not-owned items.
        SortingEquipTable_EquipIn();
        SortingEquipTable_Tutorial();
        SortingEquipTable_StarUp_Own();
        SortingEquipTable_StarUp_Disown();
        SortingEquipTable_QualityUp();
        SortingEquipTable_BlurprintEquip();
        SortingEquipTable_Other_Own();
        SortingEquipTable_Other_Disown();

        return Change;
    }

    void SortingEquipTable_EquipIn()
    {
        // Uses the equipped-item slot for the inventory's currently selected category.
        int Index = CSUIInventory.instance.CategoryTypeToInt(CSUIInventory.instance.CurrentCategoryType);
        if (!string.IsNullOrEmpty(CSDataCenter.m_PKRoleInfo.EquipIn[Index]))
        {
            CSDatabase.InventoryInfo inventoryInfo = CSDatabase.instance.GetInventoryInfoById(CSDataCenter.m_PKRoleInfo.EquipIn[Index]);
            // The item is looked up by id, so if it is not in Origin, Remove has no effect but the
            // item is still added to Change.
            OriginToChange(inventoryInfo);
        }
    }

    //引導劇情先排前面
    void SortingEquipTable_Tutorial()
    {
        if (!CSTutorialManager.Instance.IsInTutorial())
            return;
        //藍圖教學
        if (CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.KnowBlueprint)
        {
            // Scans from the end and stops at the first match, so only the last qualifying item in
            // Origin is promoted. Because it returns right after the move, removing from the list
            // during the loop is harmless.
            for (int i = Origin.Count - 1; i >= 0; --i)
            {
                if (!Check_BlurprintEquip(Origin[i]))
                    continue;
                // Only one item is promoted for the tutorial. The early return skips the checks
                // for the other tutorial types.
                OriginToChange(Origin[i]);
                return;
            }
        }
        //裝備升星
        if (CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.EquipStarUp)
        {
            for (int i = Origin.Count - 1; i >= 0; --i)
            {
                if (!Origin[i].m_currentOwn)
                    continue;
                if (!CSDatabase.instance.CheckStarUp(Origin[i]))
                    continue;
                OriginToChange(Origin[i]);
                return;
            }
        }

        //安裝拳套
        if (CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.EquipGloves)
        {
            // For the glove and shoe tutorials, any owned item qualifies, namely the last owned
            // one still in Origin.
            for (int i = Origin.Count - 1; i >= 0; --i)
            {
                if (!Origin[i].m_currentOwn)
                    continue;
                OriginToChange(Origin[i]);
                return;
            }
        }
        //安裝鞋子
        if (CSTutorialManager.Instance.GetNowTutorialType() == TutorialType.EquipShoes)
        {
            for (int i = Origin.Count - 1; i >= 0; --i)
            {
                if (!Origin[i].m_currentOwn)
                    continue;
                OriginToChange(Origin[i]);
                return;
            }
        }
    }


    void SortingEquipTable_StarUp_Own()
    {
        List<CSDatabase.InventoryInfo> NoSort = new List<CSDatabase.InventoryInfo>();
        for (int i = 0; i < Origin.Count; i++)
        {
            if (!Origin[i].m_currentOwn)
                continue;

            if (!CSDatabase.instance.CheckStarUp(Origin[i]))
                continue;

            NoSort.Add(Origin[i]);
        }

        // Items that SortingRareAndStar drops, such as those without fragment info, stay in Origin
        // for later passes.
        List<CSDatabase.InventoryInfo> HasSort = SortingRareAndStar(NoSort);
        for (int i = 0; i < HasSort.Count; i++)
            OriginToChange(HasSort[i]);
    }

    void SortingEquipTable_StarUp_Disown()
    {
        List<CSDatabase.InventoryInfo> NoSort = new List<CSDatabase.InventoryInfo>();
        for (int i = 0; i < Origin.Count; i++)
        {
            if (Origin[i].m_currentOwn)
                continue;

            if (!CSDatabase.instance.CheckStarUp(Origin[i]))
                continue;
            NoSort.Add(Origin[i]);
        }

        List<CSDatabase.InventoryInfo> HasSort = SortingRareAndStar(NoSort);
        for (int i = 0; i < HasSort.Count; i++)
            OriginToChange(HasSort[i]);
    }

    void SortingEquipTable_QualityUp()
    {
        List<CSDatabase.InventoryInfo> NoSort = new List<CSDatabase.InventoryInfo>();
        for (int i = 0; i < Origin.Count; i++)
        {
            if (Origin[i].m_currentOwn)
                continue;
            // Unlike the star-up passes, this pass only looks at items that are not currently
            // owned.
            if (!CSDatabase.instance.CheckQualityUp(Origin[i]))
                continue;
            NoSort.Add(Origin[i]);
        }

        List<CSDatabase.InventoryInfo> HasSort = SortingRareAndStar(NoSort);
        for (int i = 0; i < HasSort.Count; i++)
            OriginToChange(HasSort[i]);
    }

    void SortingEquipTable_BlurprintEquip()
    {
        List<CSDatabase.InventoryInfo> NoSort = new List<CSDatabase.InventoryInfo>();
        for (int i = 0; i < Origin.Count; i++)
        {
            // Picks equips whose blueprint combination check passes, whether or not they are
            // owned.
            if (!CSDatabase.instance.CheckCombineBlueprintEquip(Origin[i]))
                continue;
            NoSort.Add(Origin[i]);
        }

        List<CSDatabase.InventoryInfo> HasSort = SortingRareAndStar(NoSort);
        for (int i = 0; i < HasSort.Count; i++)
            OriginToChange(HasSort[i]);
    }

    void SortingEquipTable_Other_Own()
    {
        List<CSDatabase.InventoryInfo> NoSort = new List<CSDatabase.InventoryInfo>();
        for (int i = 0; i < Origin.Count; i++)
        {
            if (!Origin[i].m_currentOwn)
                continue;

            NoSort.Add(Origin[i]);
        }
        List<CSDatabase.InventoryInfo> HasSort = SortingRareAndStar(NoSort);
        for (int i = 0; i < HasSort.Count; i++)
            OriginToChange(HasSort[i]);
    }

    void SortingEquipTable_Other_Disown()
    {
        List<CSDatabase.InventoryInfo> NoSort = new List<CSDatabase.InventoryInfo>();
        for (int i = 0; i < Origin.Count; i++)
        {
            if (Origin[i].m_currentOwn)
                continue;
            //如果有藍圖還沒解鎖
            if (CSDatabase.instance.GetItemOfBlueprintByEquipId(Origin[i].m_id) != null && !CSDatabase.instance.CheckOwnBlueprintById(Origin[i].m_id, true))
                continue;
            
            NoSort.Add(Origin[i]);
        }
        List<CSDatabase.InventoryInfo> sortEquipTable = SortingRareAndStar(NoSort);
        List<CSDatabase.InventoryInfo> SortFragment = new List<CSDatabase.InventoryInfo>();
        // Splits the sorted list in two while keeping the order inside each part: items whose
        // source fragment has a positive amount come first, then those with zero. SortingStar only
        // keeps items with fragment info, so the lookup here finds one.
        foreach (CSDatabase.InventoryInfo item in sortEquipTable)
        {
            CSDatabase.FragmentInfo fragmentInfo = CSDatabase.instance.GetFragmentInfoById(item.m_CombineFrom);
            // Example: sorted [A(amount 2), B(0), C(5)] becomes [A, C, B].
            if (fragmentInfo.Amount > 0)
                SortFragment.Add(item);
        }
        foreach (CSDatabase.InventoryInfo item in sortEquipTable)
        {
            CSDatabase.FragmentInfo fragmentInfo = CSDatabase.instance.GetFragmentInfoById(item.m_CombineFrom);
            if (fragmentInfo.Amount == 0)
                SortFragment.Add(item);
        }

        for (int i = 0; i < SortFragment.Count; i++)
            OriginToChange(SortFragment[i]);
    }

    /// <summary>
    /// True only when the equip has a blueprint item and the blueprint-ownership check for its id
    /// passes.
    /// </summary>
    bool Check_BlurprintEquip(CSDatabase.InventoryInfo info)
    {
        if (CSDatabase.instance.GetItemOfBlueprintByEquipId(info.m_id) != null && CSDatabase.instance.CheckOwnBlueprintById(info.m_id, true))
            return true;
        return false;
    }

    #region tools

    /// <summary>
    /// Groups items by their m_Rare string, then emits the groups in RareType order for values 0
    /// through 6, matching each value's enum name. An item whose m_Rare matches none of those names
    /// is dropped. Inside each group the order comes from SortingStar.
    /// </summary>
    List<CSDatabase.InventoryInfo> SortingRareAndStar(List<CSDatabase.InventoryInfo> Data)
    {
        Dictionary<string, List<CSDatabase.InventoryInfo>> sortDic = new Dictionary<string, List<CSDatabase.InventoryInfo>>();
        List<CSDatabase.InventoryInfo> HasSortData = new List<CSDatabase.InventoryInfo>();

        for (int i = 0; i < Data.Count; i++)
        {
            if (sortDic.ContainsKey(Data[i].m_Rare))
                sortDic[Data[i].m_Rare].Add(Data[i]);
            else
            {
                List<CSDatabase.InventoryInfo> temp = new List<CSDatabase.InventoryInfo>();
                temp.Add(Data[i]);
                sortDic.Add(Data[i].m_Rare, temp);
            }
        }

        for (int i = 0; i <= 6; i++)
        {
            string rare = ((CSDatabase.RareType)i).ToString();
            if (sortDic.ContainsKey(rare))
            {
                List<CSDatabase.InventoryInfo> sortStar = SortingStar(sortDic[rare]);
                for (int j = 0; j < sortStar.Count; j++)
                    HasSortData.Add(sortStar[j]);
            }
        }
        return HasSortData;
    }

    /// <summary>
    /// Groups items by the m_starMaxLv of the fragment they combine from, and emits the groups from
    /// 5 down to 1 while keeping the input order inside each group. Items with no fragment info, or
    /// with a maximum star outside 1–5, are dropped. Example: max stars [3,5,3] for [A,B,C] give
    /// [B,A,C].
    /// </summary>
    List<CSDatabase.InventoryInfo> SortingStar(List<CSDatabase.InventoryInfo> Data)
    {
        Dictionary<int, List<CSDatabase.InventoryInfo>> sortDic = new Dictionary<int, List<CSDatabase.InventoryInfo>>();
        List<CSDatabase.InventoryInfo> HasSortData = new List<CSDatabase.InventoryInfo>();
        for (int i = 0; i < Data.Count; i++)
        {
            CSDatabase.FragmentInfo fragmentInfo = CSDatabase.instance.GetFragmentInfoById(Data[i].m_CombineFrom);
            if (fragmentInfo != null)
            {
                if (sortDic.ContainsKey(fragmentInfo.m_starMaxLv))
                    sortDic[fragmentInfo.m_starMaxLv].Add(Data[i]);
                else
                {
                    List<CSDatabase.InventoryInfo> temp = new List<CSDatabase.InventoryInfo>();
                    temp.Add(Data[i]);
                    sortDic.Add(fragmentInfo.m_starMaxLv, temp);
                }
            }
        }

        for (int i = 5; i > 0; i--)
        {
            if (sortDic.ContainsKey(i))
            {
                for (int j = 0; j < sortDic[i].Count; j++)
                    HasSortData.Add(sortDic[i][j]);
            }
        }

        return HasSortData;
    }


    /// <summary>
    /// Every pass places items through this method, so an item can never be placed twice.
    /// </summary>
    void OriginToChange(CSDatabase.InventoryInfo _inventoryInfo)
    {
        Origin.Remove(_inventoryInfo);
        Change.Add(_inventoryInfo);
    }

    #endregion
}
