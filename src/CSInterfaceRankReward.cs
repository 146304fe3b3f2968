/*
 * Shows the local player's reward for the current event: the collected amount and a grid of reward
 * icons taken from CSInterfaceRank.m_SelfRankData. CSInterfaceRankDataPanel.ResetRankReward calls
 * SetData or noRank. SetData destroys the previous icons first and switches to the no-data panel
 * when m_RoleRank is 0.
 */
using UnityEngine;
using System.Collections;

public class CSInterfaceRankReward : MonoBehaviour
{
    #region PublicData
    [SerializeField]
    private GameObject m_ItemPrefab;
    [SerializeField]
    private UIScrollView m_ItemScrollView;
    [SerializeField]
    private UILabel m_RoleItemValue;
    public GameObject m_None_Data = null;        //function未開有的panle
    #endregion

    #region PrivateData
    private ArrayList m_ItemArray = new ArrayList();
    private ArrayList m_ScriptItemArray = new ArrayList();
    private CSRank_PlayerData m_RankReward = new CSRank_PlayerData();
    #endregion
    void Start()
    {

    }
    /// <summary>
    /// 初始化
    /// </summary>
    public void SetData()
    {
        if (m_ItemArray.Count > 0)
        {
            foreach (GameObject _temp in m_ItemArray)
            {
                Destroy(_temp);
            }
        }
        m_ItemArray.Clear();
        m_ScriptItemArray.Clear();
        // A rank of 0 counts as not ranked. The old icons are already destroyed at this point, so
        // the panel is hidden with nothing left in it.
        if (CSInterfaceRank.s_instance.m_SelfRankData.m_RoleRank == 0)
        {
            noRank();
            return;
        }

        this.gameObject.SetActive(true);//功能開
        m_None_Data.SetActive(false);//尚未有功能開啟panel
        m_RankReward = CSInterfaceRank.s_instance.m_SelfRankData;
        m_RoleItemValue.text = Localization.Get("RankHaveItemNumber") + m_RankReward.m_ItemValue;
        int i = 0;
        foreach (CSRespondData.LobbyData _data in m_RankReward.m_RewardItemID)
        {
            GameObject _prefab = Instantiate(m_ItemPrefab, Vector3.zero
                , Quaternion.identity) as GameObject;
            _prefab.transform.parent = m_ItemScrollView.transform;
            _prefab.transform.localScale = Vector3.one * 0.8f;
            // The grid has four columns, 80 units apart, starting at (-120, 50). Example: the
            // sixth icon (count 5) lands in column 1, row 1, at (-40, -30).
            float xx = m_ItemArray.Count % 4;
            float yy = Mathf.Floor(m_ItemArray.Count / 4);
            _prefab.transform.localPosition = new Vector3(-120 + (xx * 80), 50 - (yy * 80), 0f);
            m_ItemArray.Add(_prefab);
            // Each entry supplies an id and an amount. CSMessageItem.OverItem is passed as the
            // item callback, and the amount label is written directly after SetData.
            CSItemObject m_script = _prefab.gameObject.GetComponentInChildren<CSItemObject>();
            m_script.m_ShowInit = true;
            m_script.SetData(_data.id, _data.amount, null, 
                new System.Action<CSItemObject>(CSMessageItem.s_instance.OverItem), true, false, false);
            m_script.m_Amount.text = _data.amount.ToString();
            m_script.NotShowEquipAmount();
            m_script.m_Index = i;
            m_ScriptItemArray.Add(m_script);
            i++;
        }
        m_ItemScrollView.ResetPosition();
    }
    /// <summary>
    /// 查無資料
    /// </summary>
    public void noRank()
    {
        this.gameObject.SetActive(false);
        m_None_Data.SetActive(true);
    }
}
