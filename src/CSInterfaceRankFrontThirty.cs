/*
 * Lists the players ranked ahead of the local player as a scrolling column, read from
 * CSInterfaceRank.m_RankForntArray. The panel hides itself in Start and is filled each time
 * OpenPanel shows it. SetData destroys the rows from the previous open before building new ones,
 * so repeated opens do not stack rows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CSInterfaceRankFrontThirty : MonoBehaviour
{
    #region PublicData
    public GameObject m_OtherRankItem;
    public UIScrollView m_ItemScrollView = null;   
    #endregion

    #region PrivateData
    private ArrayList m_ItemArray = new ArrayList();
    private ArrayList m_ScriptItemArray = new ArrayList();
    public CSInterfaceRank_RankItem _SelfRankScript;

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
        // Rows from the last open are destroyed before the tracking lists are cleared.
        if (m_ItemArray.Count > 0)
        {
            foreach (GameObject _temp in m_ItemArray)
            {
                Destroy(_temp);
            }
        }
        m_ItemArray.Clear();
        m_ScriptItemArray.Clear();

        List<CSRank_PlayerData> _arrayTemp = new List<CSRank_PlayerData>();

        foreach (CSRank_PlayerData _tem in CSInterfaceRank.s_instance.m_RankForntArray)
        {
            _arrayTemp.Add(_tem);
        }
        var _temp2 =new CSRank_PlayerData();
        // Sorts a copy by ascending m_RoleRank, leaving the shared array in reply order.
        for (int i = 0; i < _arrayTemp.Count; i++)
        {
            for (int j = i + 1; j < _arrayTemp.Count; j++)
            {
                if (_arrayTemp[i].m_RoleRank > _arrayTemp[j].m_RoleRank)
                {
                    _temp2 = _arrayTemp[i];
                    _arrayTemp[i] = _arrayTemp[j];
                    _arrayTemp[j] = _temp2;
                }
            }
        }

        int index = 0;
        foreach (CSRank_PlayerData _player in _arrayTemp)
        {
            GameObject _prefab = Instantiate(m_OtherRankItem, Vector3.zero
                , Quaternion.identity) as GameObject;
            _prefab.transform.parent = m_ItemScrollView.transform;
            _prefab.transform.localScale = Vector3.one;
            // Rows stack downward 85 units apart: row 0 at y 0 and row 2 at y -170.
            _prefab.transform.localPosition = new Vector3(0, -index * 85, 0f);
            m_ItemArray.Add(_prefab);
            CSInterfaceRank_RankItem m_script = _prefab.gameObject.GetComponent<CSInterfaceRank_RankItem>();
            m_script.SetData(_player);
            m_ScriptItemArray.Add(m_script);
            m_script.m_Index = index;
            index++;
        }
        m_ItemScrollView.ResetPosition();
        // The own-rank row is refreshed last and receives null instead of a player entry.
        _SelfRankScript.SetData(null);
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
