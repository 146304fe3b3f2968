/*
 * Builds the assassin ranking panel: a scrollable column of category labels and a scrollable list
 * of rank rows. Both are instantiated from prefabs and destroyed on each rebuild. SetRankLabel
 * creates one label per entry in the current activity's m_LabelNote and returns the first type.
 * SwitchBtn moves the highlight to a clicked label and asks the button script to reload that
 * category. SetData sorts the received rows by rank, lays them out and shows the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CSInterfaceAsnHeroRankPanel : MonoBehaviour
{
    public CSInterfaceAsnHeroRankButton m_RankButton;
    public CSInterfaceAsnRoleInfo m_RankRoleInfo;
    public UILabel m_RankTitle;
    public GameObject m_OtherRankItem;
    public UIScrollView m_ItemScrollView;
    public CSInterfaceAsnRankItem _SelfRankScript;

    public GameObject m_RankLabel;
    public CSInterfaceAsnRankLabelItem m_NowLabel;
    public UIScrollView m_LabelScrollView;

    System.Collections.ArrayList m_ItemArray = new System.Collections.ArrayList();
    public List<CSInterfaceAsnRankItem> m_ScriptItemArray = new List<CSInterfaceAsnRankItem>();

    System.Collections.ArrayList m_LabelArray = new System.Collections.ArrayList();
    System.Collections.ArrayList m_ScriptLabelArray = new System.Collections.ArrayList();

    public void SetData( System.Collections.ArrayList _list )
    {
        // Destroy takes effect at the end of the frame, so the old rows coexist with the new ones
        // until then.
        if ( m_ItemArray.Count > 0 )
        {
            foreach ( GameObject _item in m_ItemArray )
            {
                Destroy( _item );
            }
        }

        m_ItemArray.Clear();
        m_ScriptItemArray.Clear();

        List<CSAssassin_RankData> _NewList = new List<CSAssassin_RankData>();

        foreach ( CSAssassin_RankData _data in _list )
        {
            _NewList.Add( _data );
        }

        // Exchange sort by ascending m_RoleRank. For ranks 3,1,2 the first pass gives 1,3,2 and
        // the second pass gives 1,2,3.
        CSAssassin_RankData _tmpRank = new CSAssassin_RankData();
        for ( int i = 0; i < _NewList.Count; i++ )
        {
            for ( int j = i + 1; j < _NewList.Count; j++ )
            {
                if ( _NewList[i].m_RoleRank > _NewList[j].m_RoleRank )
                {
                    _tmpRank = _NewList[i];
                    _NewList[i] = _NewList[j];
                    _NewList[j] = _tmpRank;
                }
            }
        }

        int _ind = 0;
        foreach ( CSAssassin_RankData _data in _NewList )
        {
            GameObject _RankObj = GameObject.Instantiate( m_OtherRankItem, Vector3.zero, Quaternion.identity ) as GameObject;
            _RankObj.transform.parent = m_ItemScrollView.transform;
            _RankObj.transform.localScale = Vector3.one;

            // Rows are stacked 70 units apart starting at y=190, so the fourth row (index 3) sits
            // at y=-20.
            _RankObj.transform.localPosition = new Vector3( 0, 190 - ( _ind * 70 ), 0 ); ;

            m_ItemArray.Add( _RankObj );

            CSInterfaceAsnRankItem _RankScript = _RankObj.gameObject.GetComponent<CSInterfaceAsnRankItem>();
            _RankScript.SetData( _data );
            m_ScriptItemArray.Add( _RankScript );
            // m_Index is the row's position in the sorted list; OpenRankRoleInfo receives it when
            // the row is clicked.
            _RankScript.m_Index = _ind;

            _ind++;
        }

        m_ItemScrollView.ResetPosition();
        OpenPanel();
    }

    public int SetRankLabel()
    {
        if ( m_LabelArray.Count > 0 )
        {
            foreach ( GameObject _label in m_LabelArray )
            {
                Destroy( _label );
            }
        }

        m_LabelArray.Clear();
        m_ScriptLabelArray.Clear();

        // The method returns type 1 when the activity has no label entries.
        int _Type = 1;

        int _ind = 0;
        foreach ( int _tmp in CSDataCenter.s_instance.m_NowAsnActivity.m_LabelNote )
        {
            GameObject _Label = GameObject.Instantiate( m_RankLabel, Vector3.zero, Quaternion.identity ) as GameObject;
            _Label.transform.parent = m_LabelScrollView.transform;
            _Label.transform.localScale = Vector3.one * 0.8f;

            // Labels step 70 units down from y=200 at 0.8 scale.
            _Label.transform.localPosition = new Vector3( 0, 200 - ( _ind * 70 ), 0 ); ;

            m_LabelArray.Add( _Label );

            CSInterfaceAsnRankLabelItem _LabelScript = _Label.gameObject.GetComponent<CSInterfaceAsnRankLabelItem>();
            // m_Index must be set before SetData, which uses it to give the first label the
            // highlighted background.
            _LabelScript.m_Index = _ind;
            _LabelScript.SetData( _tmp );
            m_ScriptLabelArray.Add( _LabelScript );

            // The first label becomes the current one. Its type sets the panel title and is
            // returned for the initial list request.
            if ( _ind == 0 )
            {
                m_NowLabel = _LabelScript;
                _Type = _tmp;
                m_RankTitle.text = Localization.Get( "AsnRankLabelDescript_" + m_NowLabel.m_Type );
            }
            _ind++;
        }

        m_LabelScrollView.ResetPosition();

        return _Type;
    }

    public void SwitchBtn( CSInterfaceAsnRankLabelItem _item )
    {
        // This requires a current label, which SetRankLabel sets only when at least one label
        // exists.
        m_NowLabel.SwitchBg( false );
        m_NowLabel = _item;
        m_NowLabel.SwitchBg( true );
        m_RankTitle.text = Localization.Get( "AsnRankLabelDescript_" + m_NowLabel.m_Type );
        m_RankButton.LoadRankList( m_NowLabel.m_Type );
    }

    public void CloseBPanel()
    {
        gameObject.SetActive( false );
    }

    public void OpenPanel()
    {
        gameObject.SetActive( true );
    }

    public void OpenRankRoleInfo( int _ind )
    {
        m_RankRoleInfo.SetData( _ind );
    }
}
