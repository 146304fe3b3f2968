/*
 * Fills one row of the rank reward list. SetData takes a reward tier, or with no argument the
 * player's own rank data from CSInterfaceRank.s_instance, and builds the rank label. It then
 * spawns one item icon per reward entry under m_ItemContainer. Icons from the previous call are
 * destroyed first, so calling SetData again replaces the row's rewards instead of adding to them.
 * An m_Index of 3 or less shows a crown, while higher values show the rank range text.
 */
using System.Collections;
using UnityEngine;

public class CSInterfaceRankReward_RankItem : MonoBehaviour
{
    public int m_Index;
    public GameObject m_ItemPrefab;
    public GameObject m_ItemContainer;
	[SerializeField] UILabel m_RoleName;
	[SerializeField] UISprite m_CrownIcon;
	[SerializeField] UISprite m_RankIcon;
	[SerializeField] UILabel m_RankValue;
    [SerializeField] UILabel m_ItemValue;
	[SerializeField] UILabel m_RoleRankValue;
    [SerializeField] UILabel m_RoleRankPercent;
    [SerializeField] UILabel m_Total;
    CSRank_RankInfo m_Data;
    CSRank_PlayerData m_PlayerData;
    /// <summary>
    /// Holds the spawned icon GameObjects, which are destroyed and cleared at the start of each
    /// SetData. m_ScriptItemArray holds their CSItemObject components in the same order.
    /// </summary>
    ArrayList m_ItemArray = new ArrayList();
    ArrayList m_ScriptItemArray = new ArrayList();

    public void SetData(CSRank_RankInfo _Data = null)
    {
        if (m_ItemArray.Count > 0)
        {
            foreach (GameObject item in m_ItemArray)
            {
                Destroy(item);
            }
        }
        m_ItemArray.Clear();
        m_ScriptItemArray.Clear();
        ArrayList RewardItemID = new ArrayList();
        string Title = string.Empty;
        string RankText = string.Empty;

        // A null argument means the row shows the player's own reward tier, taken from the shared
        // self rank data rather than from a CSRank_RankInfo.
        if (_Data == null)
        {
            m_PlayerData = CSInterfaceRank.s_instance.m_SelfRankData;
            RewardItemID = m_PlayerData.m_RewardItemID;
            RankText = CSInterfaceRank.s_instance.m_RankDataPanel.ParseRankTitle(m_PlayerData.m_startRank, m_PlayerData.m_endRank);
        }
        else
        {
            m_Data = _Data;
            RewardItemID = m_Data.m_RewardItemID;
            RankText = CSInterfaceRank.s_instance.m_RankDataPanel.ParseRankTitle(m_Data.m_startRank, m_Data.m_endRank);
        }
        // Rows with a crown widget show either a crown for the top positions or the rank range in
        // the name label. Rows without one show the player's numeric rank and the range in
        // brackets instead, and that branch reads m_PlayerData.
        if (m_CrownIcon != null)
        {
            if (m_Index > 3)
            {
                m_CrownIcon.spriteName = "Null";
                m_RankIcon.spriteName = "Null";
                m_RoleName.text = RankText;
                m_RankValue.text = string.Empty;
            }
            else
            {
                CSCommonFunctionScript.SetCrownIcon(m_CrownIcon, m_RankIcon, m_Index);
                m_RoleName.text = string.Empty;
                m_RankValue.text = string.Empty;
            }
        }
        else
        {
            m_RankValue.text = string.Empty + m_PlayerData.m_RoleRank;
            m_RoleRankPercent.text = "(" + Localization.Get("RankUserRank") + " " + RankText + ")";
        }

        int ItemIndex = 0;
        // Without reward entries the row keeps the emptied item list and is not activated here.
        if (RewardItemID == null)
        {
            return;
        }
        foreach (CSRespondData.LobbyData data in RewardItemID)
        {
            GameObject obj = Instantiate(m_ItemPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            obj.transform.parent = m_ItemContainer.transform;
            obj.transform.localScale = Vector3.one * 0.6f;

            // Icons are spaced 65 units apart starting from x = -90, by their order: the first
            // sits at -90 and the third (count 2) at 40.
            float VecPos = m_ItemArray.Count;
            obj.transform.localPosition = new Vector3(-90 + VecPos * 65, 0, 0);

            m_ItemArray.Add(obj);
            CSItemObject ScriptItem = obj.gameObject.GetComponent<CSItemObject>();
            ScriptItem.m_ShowInit = true;
            ScriptItem.SetData(data.id, data.amount, null, CSMessageItem.s_instance.OverItem, true, false, false);
            // The amount label is written again after SetData and the equip amount is hidden, so
            // the icon shows the plain reward count.
            ScriptItem.m_Amount.text = data.amount.ToString();
            ScriptItem.NotShowEquipAmount();
            ScriptItem.m_Index = ItemIndex;
            m_ScriptItemArray.Add(ScriptItem);
            ItemIndex++;
        }
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
    }

    public void Hide()
    {
        m_RankIcon.gameObject.SetActive(false);
        m_CrownIcon.gameObject.SetActive(false);
        m_RankValue.text = string.Empty;
        m_RoleName.text = string.Empty;
    }

    void IconPress()
    {
    }

    void IconRelease()
    {
    }
}
