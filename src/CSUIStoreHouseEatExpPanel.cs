/*
 * Lists a card for each role that is free or owned and links them for spending one chosen
 * experience item. Cards read UsingItem and the shared EatCount to limit total use; when the item
 * runs out, a card calls DropPanel. DropPanel then walks the cards in order, each submitting its
 * own eats and calling DoEat back when done, and after the last card the panel fades and slides
 * out.
 */
using System;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;

public class CSUIStoreHouseEatExpPanel : MonoBehaviour
{
    public UIPanel m_Panel;
    public GameObject m_Contents;
    public UIScrollView m_ScrollView;
    /// <summary>
    /// Template card, hidden in Awake and cloned once per listed role.
    /// </summary>
    public CSUIStoreHouseEatExpItem m_UIStoreHouseEatExpItem;
    public Transform m_ContentPanret;

    private List<CSUIStoreHouseEatExpItem> m_Items = new List<CSUIStoreHouseEatExpItem>();
    private Vector3 m_ItemStartPosition = new Vector3(-347f, 171f);
    private float m_ItemDeltaX = 419f;
    private float m_ItemDeltaY = -165f;
    private int m_MaxXItemCount = 2;
    private CSDatabase.ItemInfo m_itemInfo = null;
    private int m_EatCount = 0;
    /// <summary>
    /// One-based position of the card currently submitting during the DoEat chain.
    /// </summary>
    private int m_EatAccIndex = 0;

    public CSDatabase.ItemInfo UsingItem
    {
        get
        {
            return m_itemInfo;
        }
        set
        {
            m_itemInfo = value;
        }
    }

    /// <summary>
    /// Total eats over all cards; cards stop when it reaches the item amount, and it is reset to 0
    /// when the panel closes.
    /// </summary>
    public int EatCount
    {
        get
        {
            return m_EatCount;
        }
        set
        {
            m_EatCount = value;
        }
    }

    void Awake()
    {
        m_UIStoreHouseEatExpItem.gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        m_itemInfo = null;
        if (m_Items != null)
        {
            for(int i = 0; i < m_Items.Count; ++i)
            {
                if (m_Items[i] != null)
                {
                    Destroy(m_Items[i].gameObject);
                }
                m_Items[i] = null;
            }
            m_Items.Clear();
            m_Items = null;
        }
    }

    /// <summary>
    /// Cards are built only once, in Start; later Show calls reuse them.
    /// </summary>
    void Start()
    {
        InitialPanel();
    }

    /// <summary>
    /// Kills any running fade or slide before starting, so reopening during a close does not fight
    /// the closing tween.
    /// </summary>
    public void Show()
    {
        CSUIsManager.s_SetChildList(m_Panel.gameObject, true);
        m_Panel.alpha = 0;
        HOTween.Kill(m_Panel);
        HOTween.To(m_Panel, 0.5f, new TweenParms()
            .Prop("alpha", 1f)
            .Ease(EaseType.Linear)
            .AutoKill(true));

        m_Contents.transform.localPosition = Vector3.right * 1000;
        HOTween.Kill(m_Contents.transform);
        HOTween.To(m_Contents.transform, 0.5f, new TweenParms()
            .Prop("localPosition", new Vector3(0, 0, 0))
            .Ease(EaseType.EaseOutBack)
            .AutoKill(true));
    }

    public void DropPanel()
    {
        m_EatAccIndex = 0;
        DoEat();
    }

    /// <summary>
    /// Each card calls this back after its submission, so cards submit strictly one after another;
    /// with no cards the panel closes at once.
    /// </summary>
    public void DoEat()
    {
        ++m_EatAccIndex;
        if (m_EatAccIndex <= m_Items.Count)
        {
            m_Items[m_EatAccIndex - 1].EatExpToRole(DoEat);
        }
        else
        {
            HOTween.Kill(m_Panel);
            HOTween.To(m_Panel, 0.5f, new TweenParms()
                .Prop("alpha", 0)
                .Ease(EaseType.Linear)
                .AutoKill(true)
                .OnComplete(() =>
                {
                    CSUIsManager.s_SetChildList(m_Panel.gameObject, false);
                }));

            HOTween.Kill(m_Contents.transform);
            HOTween.To(m_Contents.transform, 0.5f, new TweenParms()
                .Prop("localPosition", new Vector3(1000, 0, 0))
                .Ease(EaseType.EaseOutBack)
                .AutoKill(true));
            m_EatCount = 0;
        }
    }

    private void InitialPanel()
    {
        CSDatabase.RoleTable roleData = CSDatabase.instance.GetRoleTable();
        if (roleData == null) return;

        foreach (KeyValuePair<string, CSDatabase.RoleInfo> pair in roleData)
        {
            // Roles with price 0 are listed even if not owned.
            if (pair.Value.m_price == 0 || CSDataCenter.m_PKHallRoad.m_ownRoles.ContainsKey(pair.Value.m_id))
            {
                AddRoleData(pair.Value);
            }
        }
    }

    private void AddRoleData(CSDatabase.RoleInfo roleinfo)
    {
        if (roleinfo == null) return;
        GameObject tempObj = GameObject.Instantiate(m_UIStoreHouseEatExpItem.gameObject);
        if (tempObj != null)
        {
            tempObj.SetActive(true);
            CSUIStoreHouseEatExpItem tempItem = tempObj.GetComponent<CSUIStoreHouseEatExpItem>();
            if (tempItem == null)
            {
                Destroy(tempObj);
                return;
            }
            tempItem.transform.parent = m_ContentPanret;
            tempItem.transform.localScale = Vector3.one;
            // Two cards per row: card 3 sits at x = -347 + 1·419 = 72 and y = 171 + 1·(-165) = 6.
            tempItem.transform.localPosition = m_ItemStartPosition +
                new Vector3((m_Items.Count % m_MaxXItemCount) * m_ItemDeltaX, 0f) +
                new Vector3(0f, (m_Items.Count / 2) * m_ItemDeltaY);

            tempItem.SetRole(roleinfo);
            m_Items.Add(tempItem);
        }
    }
}
