/*
 * Lists the current event's reward tiers from CSInterfaceRank.m_RankRewardArray as a scrolling
 * column, with a row for the player's own reward. It hides itself in Start and rebuilds on each
 * OpenPanel, destroying the previous rows first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CSInterfaceRankRewardPanel : MonoBehaviour
{
    #region PublicData
    public GameObject m_RewardRankItem;
    public UIScrollView m_ItemScrollView = null;
    #endregion

    #region PrivateData
    private ArrayList m_ItemArray = new ArrayList();
    private ArrayList m_ScriptItemArray = new ArrayList();
    public CSInterfaceRankReward_RankItem _SelfRankScript;

    #endregion

    void Start()
    {
        CloseBPanel();
    }
        
    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {

    }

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

        List<CSRank_RankInfo> _arrayTemp = new List<CSRank_RankInfo>();

        foreach (CSRank_RankInfo _tem in CSInterfaceRank.s_instance.m_RankRewardArray)
        {
            _arrayTemp.Add(_tem);
        }
        var _temp2 = new CSRank_RankInfo();
        // Sorts a copy of the tiers by ascending m_Index; the shared array keeps its order.
        for (int i = 0; i < _arrayTemp.Count; i++)
        {
            for (int j = i + 1; j < _arrayTemp.Count; j++)
            {
                if (_arrayTemp[i].m_Index > _arrayTemp[j].m_Index)
                {
                    _temp2 = _arrayTemp[i];
                    _arrayTemp[i] = _arrayTemp[j];
                    _arrayTemp[j] = _temp2;
                }
            }
        }

        int index = 0;
        foreach (CSRank_RankInfo _player in _arrayTemp)
        {
            GameObject _prefab = Instantiate(m_RewardRankItem, Vector3.zero
                , Quaternion.identity) as GameObject;
            _prefab.transform.parent = m_ItemScrollView.transform;
            _prefab.transform.localScale = Vector3.one;
            // Rows stack downward 85 units apart: the third tier sits at y -170.
            _prefab.transform.localPosition = new Vector3(0, -index * 85, 0f);
            m_ItemArray.Add(_prefab);
            CSInterfaceRankReward_RankItem m_script = _prefab.gameObject.GetComponent<CSInterfaceRankReward_RankItem>();
            // Row numbers start at 1: the first tier gets 1 and the third gets 3.
            m_script.m_Index = index + 1;
            m_script.SetData(_player);
            m_ScriptItemArray.Add(m_script);
            index++;
        }
        m_ItemScrollView.ResetPosition();
        // The own row follows the self-rank panel: while that panel's none-data object is active
        // the row is hidden; otherwise it is shown and refreshed with null.
        if (CSInterfaceRank.s_instance.m_RankDataPanel.m_SelfRank.m_None_Data.activeSelf)
        {
            _SelfRankScript.gameObject.SetActive(false);
        }
        else
        {
            _SelfRankScript.gameObject.SetActive(true);
            _SelfRankScript.SetData(null);
        }
    }

    public void CloseBPanel()
    {
        gameObject.SetActive(false);
    }

    public void OpenPanel()
    {
        gameObject.SetActive(true);
        SetData();
    }
}
