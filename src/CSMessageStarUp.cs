/*
 * Shows a popup that compares an equipment item before and after an upgrade. OnMessageDisplay
 * fills the before and after entries, computes both property sets, and writes each stat that rose
 * into the next free row of m_ContentItems, in a fixed order of eight stats, then hides any rows
 * left over. Opening the popup registers it in CSUIsManager's child list and fades the panel in.
 * ClickOK runs the stored callback and fades the panel out, and ClickOK_Finish then hides the
 * panel and removes the popup from the child list.
 */
using UnityEngine;

public class CSMessageStarUp : MonoBehaviour 
{
    /// <summary>
    /// Set in Awake to the instance that woke last; other code opens the popup through it.
    /// </summary>
    public static CSMessageStarUp s_instance;
    public UIPanel m_Panel;
    public CSUIItemListEntry m_BeforeObject;
    public CSUIItemListEntry m_AfterObject;
    public CSMessageQualityUpItem[] m_ContentItems;
    /// <summary>
    /// Stored by OnMessageDisplay and run by ClickOK; it is null when the caller passed none.
    /// </summary>
    System.Action m_ClickOK;

     void Awake()
     {
        s_instance = this;
     }
        
     void Start()
     {
        // Start runs after Awake has stored s_instance, so the popup can start hidden and still be
        // opened later through it.
        this.gameObject.SetActive(false);
     }
	
     public void OnMessageDisplay(CSDatabase.InventoryInfo originalequip, CSDatabase.InventoryInfo afterequip, System.Action clickOK = null)
     {
        m_Panel.gameObject.SetActive(true);
        // Adds this object to the manager's child list, which also hides prompts through
        // CSPromptManager; ClickOK_Finish removes it again.
        CSUIsManager.s_SetChildList(this.gameObject,true);
        CSUIsManager.s_PanelEffect(m_Panel);
        m_ClickOK = clickOK;

        // The before entry gets its frame from the item's Quality and its stars from m_lv; the
        // after entry keeps whatever Init gives it.
        m_BeforeObject.Init(originalequip, false);
        m_BeforeObject.m_itemObject.SetFrame(originalequip.Quality);
        m_BeforeObject.m_itemObject.ShowStar(originalequip.m_lv);

        m_AfterObject.Init(afterequip, false);

        // The before values are calculated from the item itself, while the after values are looked
        // up by the new item's id.
        CSPropertyValue pbefore = CSDataCenter.CalculateEquipmentPropertyValue(originalequip, 0);
        CSPropertyValue pafter = CSDataCenter.GetEquipmentPropertyValue(afterequip.m_id, 0);

        // showIndex is the next free row, and only stats that rose take a row. For example, if Jab
        // goes from 10 to 12 and Hook is unchanged, Jab fills row 0 and Hook takes no row.
        int showIndex = 0;
        if (pbefore.Jab < pafter.Jab)
        {
            // Values are cut to int for display, so a rise from 10.2 to 10.8 still fills a row but
            // shows 10 and 10.
            m_ContentItems[showIndex].SetData(CSDatabase.PropertyCode.Jab, (int)pbefore.Jab, (int)pafter.Jab, false);
            showIndex++;
        }
        if (pbefore.Hook < pafter.Hook)
        {
            m_ContentItems[showIndex].SetData(CSDatabase.PropertyCode.Hook, (int)pbefore.Hook, (int)pafter.Hook, false);
            showIndex++;
        }
        if (pbefore.Upper < pafter.Upper)
        {
            m_ContentItems[showIndex].SetData(CSDatabase.PropertyCode.Upper, (int)pbefore.Upper, (int)pafter.Upper, false);
            showIndex++;
        }
        if (pbefore.Spirit < pafter.Spirit)
        {
            m_ContentItems[showIndex].SetData(CSDatabase.PropertyCode.Spirit, (int)pbefore.Spirit, (int)pafter.Spirit, false);
            showIndex++;
        }

        // From here on, each stat first checks that a row is left; once every row is used the
        // method returns, since no row remains to hide.
        if (showIndex >= (int)m_ContentItems.Length)
            return;

        if (pbefore.Vigor < pafter.Vigor)
        {
            m_ContentItems[showIndex].SetData(CSDatabase.PropertyCode.Vigor, (int)pbefore.Vigor, (int)pafter.Vigor, false);
            showIndex++;
        }

        if (showIndex >= (int)m_ContentItems.Length)
            return;

        if (pbefore.Defense_Jab < pafter.Defense_Jab)
        {
            m_ContentItems[showIndex].SetData(CSDatabase.PropertyCode.Defense_Jab, (int)pbefore.Defense_Jab, (int)pafter.Defense_Jab, false);
            showIndex++;
        }

        if (showIndex >= (int)m_ContentItems.Length)
            return;

        if (pbefore.Defense_Hook < pafter.Defense_Hook)
        {
            m_ContentItems[showIndex].SetData(CSDatabase.PropertyCode.Defense_Hook, (int)pbefore.Defense_Hook, (int)pafter.Defense_Hook, false);
            showIndex++;
        }

        if (showIndex >= (int)m_ContentItems.Length)
            return;

        if (pbefore.Defense_Upper < pafter.Defense_Upper)
        {
            m_ContentItems[showIndex].SetData(CSDatabase.PropertyCode.Defense_Upper, (int)pbefore.Defense_Upper, (int)pafter.Defense_Upper, false);
            showIndex++;
        }

        if (showIndex >= (int)m_ContentItems.Length)
            return;

        // Rows after the last filled one are hidden; for example, two rises with five rows hides
        // rows 2 to 4.
        for (int i = showIndex; i < (int)m_ContentItems.Length; i++)
        {
            m_ContentItems[i].gameObject.SetActive(false);
        }
     }

     public void ClickOK()
     {
        // The callback runs before the fade-out starts, not after it ends.
        if (m_ClickOK != null)
            m_ClickOK();

        // ClickOK_Finish is the fade-out's completion callback, so the panel stays active until
        // the fade ends.
        CSUIsManager.s_PanelEffect(m_Panel,false, ClickOK_Finish);
     }

     public void ClickOK_Finish()
     {
        m_Panel.gameObject.SetActive(false);
        CSUIsManager.s_SetChildList(this.gameObject,false);
     }
}
