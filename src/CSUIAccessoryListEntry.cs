using UnityEngine;

/// <summary>
/// A list entry that shows either an item or a fragment in a CSItemObject, with a selection
/// highlight and a count label whose background is resized to fit. The Init overloads set which
/// data it shows and call Refresh; clicks are passed to the accessories panel, which handles
/// selection.
/// </summary>
public class CSUIAccessoryListEntry : MonoBehaviour
{
	[SerializeField] private UISprite m_selected;
	[SerializeField] private CSItemObject m_itemObject;
    [SerializeField] private UISprite m_countTextBG;
    /// <summary>
    /// Padding in pixels added to the printed width of the count text to size its background.
    /// </summary>
    protected int m_textBGAddtionalDeltaLength = 26;

    public CSDatabase.ItemInfo itemInfo { get; set; }
    public CSDatabase.FragmentInfo fragmentInfo { get; set; }

    void Awake()
    {
        // Refresh only changes the background's width, so it stays hidden unless something else
        // shows it.
        m_countTextBG.gameObject.SetActive(false);
    }

    public void Init(CSDatabase.ItemInfo info)
    {
        m_selected.gameObject.SetActive(false);
        fragmentInfo = null;
    	itemInfo = info;
        Refresh();
    }

    public void Init(CSDatabase.FragmentInfo fragment)
    {
        m_selected.gameObject.SetActive(false);
        fragmentInfo = fragment;
        itemInfo = null;
        Refresh();
    }

    /// <summary>
    /// Unlike the single-argument overloads, this one leaves the selection highlight as it is.
    /// </summary>
    public void Init(CSDatabase.ItemInfo info, CSDatabase.FragmentInfo fragment)
    {
        fragmentInfo = fragment;
        itemInfo = info;
        Refresh();
    }

    public void Refresh()
    {
        // Item data takes priority: when both are set, only the item is shown.
        if (itemInfo != null)
        {
            m_itemObject.SetData(itemInfo.m_id, itemInfo.Amount);
            m_itemObject.m_Pic.color = Color.white;
            m_itemObject.m_FragmentIndicator.gameObject.SetActive(false);
            m_itemObject.m_Amount.gameObject.SetActive(true);
            m_itemObject.m_Amount.color = Color.green;
            m_itemObject.m_Amount.text = itemInfo.Amount.ToString();
        }
        else if (fragmentInfo != null)
        {
            m_itemObject.SetData(fragmentInfo.m_id, fragmentInfo.Amount);
            // A fragment is drawn as a black silhouette with an owned/needed count, using the
            // first entry of m_condition as the amount needed.
            m_itemObject.m_Pic.color = Color.black;
            m_itemObject.m_Amount.gameObject.SetActive(true);
            m_itemObject.m_Amount.text = fragmentInfo.Amount + "/" + fragmentInfo.m_condition[0];
            // Example: 12 owned of 10 needed shows "12/10" in green with the plus icon, while 7 of
            // 10 shows "7/10" in red with the jigsaw icon.
            if (fragmentInfo.Amount >= fragmentInfo.m_condition[0])
            {
                m_itemObject.m_FragmentIndicator.gameObject.SetActive(true);
                CSCommonFunctionScript.SetSprite(m_itemObject.m_FragmentIndicator, "plus_icon03");
                m_itemObject.m_Amount.color = Color.green;
            }
            else
            {
                m_itemObject.m_FragmentIndicator.gameObject.SetActive(true);
                CSCommonFunctionScript.SetSprite(m_itemObject.m_FragmentIndicator, "Jigsaw_icon");
                m_itemObject.m_Amount.color = Color.red;
            }
        }
        // Example: a count label printed 40 px wide gives a 66 px background. With neither kind of
        // data set, the width follows whatever text the label already has.
        m_countTextBG.width = (int)(m_itemObject.m_Amount.printedSize.x) + m_textBGAddtionalDeltaLength;
    }

    public bool Select()
    {
        m_selected.gameObject.SetActive(true);
        return true;
    }

    public void Unselect()
    {
    	m_selected.gameObject.SetActive(false);
    }	

    public void OnEntryClick()
    {
		CSUIEquipAccessoriesPanel.instance.ChangeSelectedEntry(this);
    }
}
