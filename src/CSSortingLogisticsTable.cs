/*
 * Orders a logistics table of one logistics type for display. It moves entries that are not
 * flagged m_dontOpen from a working list into a result list in priority passes: the currently
 * equipped entry for that type, then star-up candidates (owned, then not owned), then all
 * remaining owned and not-owned entries. Since the last two passes take everything left, every
 * entry still in Origin by then ends up in the result. No rarity or star sorting is applied, so
 * within a pass entries come out in reverse of their Origin order.
 */
using System.Collections.Generic;
using UnityEngine;

public class CSSortingLogisticsTable
{
    List<CSDatabase.LogisticsInfo> Change;
    List<CSDatabase.LogisticsInfo> Origin;
    /// <summary>
    /// Selects which equipped-logistics slot the first pass reads.
    /// </summary>
    CSDatabase.LogisticsType m_logisticsType;

    public List<CSDatabase.LogisticsInfo> GetSorting(CSDatabase.LogisticsTable logisticsTable, CSDatabase.LogisticsType Type)
    {
        m_logisticsType = Type;
        Change = new List<CSDatabase.LogisticsInfo>();
        Origin = new List<CSDatabase.LogisticsInfo>();

        foreach (KeyValuePair<string, CSDatabase.LogisticsInfo> logistics in logisticsTable)
            if (!logistics.Value.m_dontOpen)
                Origin.Add(logistics.Value);

        SortingEquipTable_EquipIn();
        SortingEquipTable_StarUp_Own();
        SortingEquipTable_StarUp_Disown();
        SortingEquipTable_Other_Own();
        SortingEquipTable_Other_Disown();

        return Change;
    }

    void SortingEquipTable_EquipIn()
    {
        // The slot index is the type's numeric value minus one, e.g. a type with value 1 reads
        // slot 0.
        if (!string.IsNullOrEmpty(CSDataCenter.m_PKRoleInfo.Logistics[(int)m_logisticsType-1]))
        {
            CSDatabase.LogisticsInfo inventoryInfo = CSDatabase.instance.GetLogisticsInfoById(CSDataCenter.m_PKRoleInfo.Logistics[(int)m_logisticsType - 1]);
            OriginToChange(inventoryInfo);
        }
    }

    void SortingEquipTable_StarUp_Own()
    {
        // Iterates backwards because OriginToChange removes the current entry, and removing at
        // index i leaves the indices still to be visited unchanged.
        for (int i = Origin.Count - 1; i >= 0; --i)
        {
            if (!Origin[i].m_currentOwn)
                continue;

            if (CSDatabase.instance.CheckStarUp(Origin[i]))
                OriginToChange(Origin[i]);
        }
    }

    void SortingEquipTable_StarUp_Disown()
    {
        for (int i = Origin.Count - 1; i >= 0; --i)
        {
            if (Origin[i].m_currentOwn)
                continue;

            if (CSDatabase.instance.CheckStarUp(Origin[i]))
                OriginToChange(Origin[i]);
        }
    }

    void SortingEquipTable_Other_Own()
    {
        for (int i = Origin.Count - 1; i >= 0; --i)
        {
            if (!Origin[i].m_currentOwn)
                continue;
            OriginToChange(Origin[i]);
        }
    }

    void SortingEquipTable_Other_Disown()
    {
        for (int i = Origin.Count - 1; i >= 0; --i)
        {
            if (Origin[i].m_currentOwn)
                continue;
            OriginToChange(Origin[i]);
        }
    }


    void OriginToChange(CSDatabase.LogisticsInfo _inventoryInfo)
    {
        Origin.Remove(_inventoryInfo);
        Change.Add(_inventoryInfo);
    }
}
