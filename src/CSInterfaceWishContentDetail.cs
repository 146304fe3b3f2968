/*
 * Displays a wish pool's title, its note and a two-row grid of example items for one star
 * interval. Item widgets are pooled in m_ListItem. Each Show reuses existing widgets, creates new
 * ones only when an interval lists more ids than any earlier one, and hides the leftovers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class CSInterfaceWishContentDetail : MonoBehaviour
{
    #region Member value
    [SerializeField]
    private UILabel m_Title;
    [SerializeField]
    private UILabel m_Note;
    [SerializeField]
    private GameObject m_ExampleItem;
    [SerializeField]
    private UIScrollView m_ScrollView;
    [SerializeField]
    private GameObject m_ScrollAttach;

    private List<CSItemName> m_ListItem = new List<CSItemName>();

    #endregion    
    #region Public function    

    public void Show(CSDataCenter.CSWishPoolData data, int iterval)
    {
        gameObject.SetActive(true);
        m_Title.text = data.m_Ttile + "-" + Localization.Get("Wish_ContentDetail");
        m_Note.text = data.m_Note;
        // When the interval key is absent, no items are rebuilt, and those from an earlier Show
        // stay as they were.
        if (data.m_StarInterval.ContainsKey(iterval))
        {
            CreateExampleItem(data.m_StarInterval[iterval]);
        }
    }
    #endregion
    #region Private function    
    private void CreateExampleItem(List<string> data)
    {
        // The scroll position is reset before the items are refreshed, so the list starts at its
        // beginning.
        m_ScrollView.ResetPosition();

        int index = 0;
        foreach (string infoId in data)
        {
            if (m_ListItem.Count <= index)
            {
                GameObject go = Instantiate(m_ExampleItem) as GameObject;
                go.transform.parent = m_ScrollAttach.transform;
                go.transform.localScale = Vector3.one;
                // Integer division gives the column and the remainder the row: index 3 lands at
                // (1, -1) * 120 = (120, -120).
                go.transform.localPosition = new Vector3(index/2, index % 2 * -1, 0) * 120f;
                CSItemName p_Scipt = go.GetComponent<CSItemName>();
                p_Scipt.Init(infoId);
                m_ListItem.Add(p_Scipt);
            }
            else
            {
                // Reused items keep the position they were given at creation, which depends only
                // on their index.
                m_ListItem[index].gameObject.SetActive(true);
                m_ListItem[index].Init(infoId);
            }
            index++;
        }
        // Pooled items beyond this call's count are hidden, not destroyed, and are reused on the
        // next Show.
        for (int i = index; i < m_ListItem.Count;i++ )
        {
            m_ListItem[i].gameObject.SetActive(false);
        }
    }


    private void Click_Close()
    {
        gameObject.SetActive(false);
    }

    #endregion


}
