/*
 * Shows a fighter's name, level, eight attribute values and optional HP and rage bars. It reads
 * the player's data from CSDataCenter or the current opponent's from CSGameManager, depending on
 * m_IsPlayer. Awake hides both bars, and Start fills the text and attributes through UpdatData.
 * The bars appear only after ShowHP is called. ShowHP sets m_IsShowHP, so every later UpdatData
 * call also refreshes the bars.
 */
using UnityEngine;


public class CSAbilityValue : MonoBehaviour
{
    /// <summary>
    /// Chooses the data source for every method: true reads the player's role info, false reads the
    /// fighting NPC's info.
    /// </summary>
    public bool m_IsPlayer = false;

	/// <summary>
	/// Index 0 receives the name and index 1, when present, the level text; UpdatData writes index
	/// 0 unconditionally, so at least one label is required.
	/// </summary>
	public UILabel[] Display_AbilityValue;

    /// <summary>
    /// Filled only when the array holds at least eight entries, in the order jab, hook, upper,
    /// spirit, vigor, then the three matching defenses.
    /// </summary>
    public CSUIAttributeValueItem[] m_UIAttributeValueItems;
	public GameObject m_HpObject;
	public CSSlider m_HpBar;
    public UISprite  m_HpBarBG;
	public GameObject m_RageObject;
	public CSSlider m_RageBar;
	public GameObject m_RageFull;


    /// <summary>
    /// Set by ShowHP and not cleared anywhere in this class, so later UpdatData calls keep
    /// redrawing the bars.
    /// </summary>
    private bool m_IsShowHP = false;


	void Awake () 
	{
		// Both bars start hidden and stay hidden until ShowHP activates them.
		if (m_HpObject != null)
			m_HpObject.SetActive(false);
		if(m_RageObject != null)
			m_RageObject.gameObject.SetActive(false);
	}

    void Start()
    {
        UpdatData();
    }
	
	public void ShowHP () 
	{
        m_IsShowHP = true;

		if (m_HpObject != null)
		{
			m_HpObject.SetActive(true);
            float value  = 0f;
            if (m_IsPlayer == true)
            {
                // Stored values are scaled by 0.01 into the slider's fraction, so an EliteHP of 50
                // gives 0.5.
                value = CSDataCenter.m_PKRoleInfo.EliteHP * 0.01f;
            }
            else
            {
				value = CSGameManager.s_FightingNpcInfo.EliteHP * 0.01f;
            }
            m_HpBar.SetValue(value, true);

            // if empty, hide hp bar bg.
            if (value <= 0f)
            {
                m_HpBarBG.gameObject.SetActive(false);
            }
            else
            {
                m_HpBarBG.gameObject.SetActive(true);
            }
		}
		if (m_RageObject != null)
		{
			m_RageObject.SetActive(true);
			float value = 0f;
			if (m_IsPlayer == true)
			{
				// An EliteRage of 100 becomes 1.0 and turns on m_RageFull below; 99 gives 0.99 and
				// keeps it hidden.
				value = CSDataCenter.m_PKRoleInfo.EliteRage * 0.01f;
			}
			else
			{
				value = CSGameManager.s_FightingNpcInfo.EliteRage * 0.01f;
			}
			m_RageBar.SetValue(value, true);

            // if full, show rage full.
			if (value >= 1f)
			{
				m_RageFull.SetActive(true);
			}
			else
			{
				m_RageFull.SetActive(false);
			}
		}
	}

    public void UpdatData()
    {
		if (m_IsPlayer == true)
		{
            CSPropertyValue pValue1 = CSDataCenter.GetRoleSelfPropertyValue();
            CSPropertyValue pValue2 = CSDataCenter.GetRoleEquipPropertyValue();

            // Adds the equipment values onto pValue1, so the attribute icons below show self plus
            // equipment totals.
            pValue1.Add(pValue2);
			
			// Set name
			Display_AbilityValue[0].text = CSDataCenter.s_instance.m_PlayerRoleInfo.m_name;
			
			if (Display_AbilityValue.Length > 1)
            {
                // The name comes from m_PlayerRoleInfo, while the level comes from m_PKRoleInfo.
                Display_AbilityValue[1].text = Localization.Get("LvText") + CSDataCenter.m_PKRoleInfo.LV.ToString();
            }

            // With seven or fewer items, none of the attributes are shown.
            if (m_UIAttributeValueItems.Length > 7)
            {
                m_UIAttributeValueItems[0].ShowIconRange(CSDatabase.PropertyCode.Jab, pValue1.Jab, false);
                m_UIAttributeValueItems[1].ShowIconRange(CSDatabase.PropertyCode.Hook, pValue1.Hook, false);
                m_UIAttributeValueItems[2].ShowIconRange(CSDatabase.PropertyCode.Upper, pValue1.Upper, false);
                m_UIAttributeValueItems[3].ShowIconRange(CSDatabase.PropertyCode.Spirit, pValue1.Spirit, false);
                m_UIAttributeValueItems[4].ShowIconRange(CSDatabase.PropertyCode.Vigor, pValue1.Vigor, false);
                m_UIAttributeValueItems[5].ShowIconRange(CSDatabase.PropertyCode.Defense_Jab, pValue1.Defense_Jab, false);
                m_UIAttributeValueItems[6].ShowIconRange(CSDatabase.PropertyCode.Defense_Hook, pValue1.Defense_Hook, false);
                m_UIAttributeValueItems[7].ShowIconRange(CSDatabase.PropertyCode.Defense_Upper, pValue1.Defense_Upper, false);
            }
		}
		else
		{
			// Set name
			Display_AbilityValue[0].text = CSGameManager.s_FightingNpcInfo.m_name;
			
			if (Display_AbilityValue.Length > 1)
            {
                // An NPC level of zero or below leaves the level label blank instead of showing a
                // number.
                if (CSGameManager.s_FightingNpcInfo.m_lv > 0)
                {
                    Display_AbilityValue[1].text = Localization.Get("LvText") + CSGameManager.s_FightingNpcInfo.m_lv.ToString();
                }
                else
                {
                    Display_AbilityValue[1].text = string.Empty;
                }
            }

            if (m_UIAttributeValueItems.Length > 7)
            {
                m_UIAttributeValueItems[0].ShowIconRange(CSDatabase.PropertyCode.Jab, CSGameManager.s_FightingNpcInfo.m_jab, false);
                m_UIAttributeValueItems[1].ShowIconRange(CSDatabase.PropertyCode.Hook, CSGameManager.s_FightingNpcInfo.m_hook, false);
                m_UIAttributeValueItems[2].ShowIconRange(CSDatabase.PropertyCode.Upper, CSGameManager.s_FightingNpcInfo.m_uppercut, false);
                m_UIAttributeValueItems[3].ShowIconRange(CSDatabase.PropertyCode.Spirit, CSGameManager.s_FightingNpcInfo.m_spirit, false);
                m_UIAttributeValueItems[4].ShowIconRange(CSDatabase.PropertyCode.Vigor, CSGameManager.s_FightingNpcInfo.m_vigor, false);
                m_UIAttributeValueItems[5].ShowIconRange(CSDatabase.PropertyCode.Defense_Jab, CSGameManager.s_FightingNpcInfo.m_jabDefense, false);
                m_UIAttributeValueItems[6].ShowIconRange(CSDatabase.PropertyCode.Defense_Hook, CSGameManager.s_FightingNpcInfo.m_hookDefense, false);
                m_UIAttributeValueItems[7].ShowIconRange(CSDatabase.PropertyCode.Defense_Upper, CSGameManager.s_FightingNpcInfo.m_uppercutDefense, false);
            }

		}

        // Once ShowHP has run, the bars are redrawn from the freshly read data as well.
        if (m_IsShowHP)
        {
			ShowHP();
        }
    }
}
