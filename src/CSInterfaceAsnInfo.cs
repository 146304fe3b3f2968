/*
 * Fills the assassin stage info view from a chapter record. It shows the boss icon and name, stage
 * number, round count, win condition, AP cost and experience. It also rebuilds a horizontal row of
 * reward items from a prefab on every call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CSInterfaceAsnInfo : MonoBehaviour
{

    public UILabel m_BossName;
    public UILabel m_BossCount;
    public UILabel m_BattleCount;
    public UILabel m_WinInfo;
    public UILabel m_UsedAP;
    public UILabel m_GetEXP;
    public GameObject m_ItemObject;
    public UIScrollView m_ScrollView;

    public CSInterfaceAsnBossIcon m_BossIcon;

    CSDatabase.ChapterInfo m_Info;

    ArrayList m_ItemArray = new ArrayList();
    ArrayList m_ScriptItemArray = new ArrayList();

	void Start () {
	
	}

    public void SetData( CSDatabase.ChapterInfo _info, int _stage = 0 ) {

        m_Info = _info;

        CSDatabase.NpcInfo _bossInfo = new CSDatabase.NpcInfo();
        _bossInfo = CSDatabase.instance.GetNpcInfoById( m_Info.m_NPCID );

        m_BossIcon.SetData( _bossInfo );

        m_BossName.text = _bossInfo.m_name;

        m_BossCount.text = Localization.Get( "AsnBattleStage" );

		// While the assassin run is not finished, the shown stage is one past the argument. For
		// example, _stage 2 shows 3 before the run is finished and 2 after.
		if (!CSDataCenter.s_instance.m_AsnFinished) {
			_stage ++;
		}

        // The localized templates use "##" as the placeholder for the number.
        m_BossCount.text = m_BossCount.text.Replace( "##", _stage.ToString() );

        m_BattleCount.text = m_Info.m_RoundCount.ToString();

        int _type = m_Info.m_ConditionType;
        // The key is chosen by condition type, and "##" is replaced by the condition value. For
        // example, type 2 with value 5 reads ChapterConditionType_2 and inserts 5.
        m_WinInfo.text = Localization.Get( "ChapterConditionType_" + _type );
        m_WinInfo.text = m_WinInfo.text.Replace( "##", m_Info.m_ConditionValue.ToString() );

        m_UsedAP.text = m_Info.m_AP_Need.ToString();

        m_GetEXP.text = m_Info.m_Exp_Hallroad.ToString();

        if ( m_ItemArray.Count > 0 ) {
            foreach ( GameObject _item in m_ItemArray ) {
                Destroy( _item );
            }
        }

        m_ItemArray.Clear();
        m_ScriptItemArray.Clear();

        List<CSDatabase.RewardInfo> _NewList = new List<CSDatabase.RewardInfo>();

        // Rewards from every group in m_Reward are flattened into one list in the dictionary's
        // enumeration order.
        foreach ( List<CSDatabase.RewardInfo> _list in m_Info.m_Reward.Values ) {
            foreach ( CSDatabase.RewardInfo _itemInfo in _list ) {
                _NewList.Add( _itemInfo );
            }
        }

        int _ind = 0;
        foreach ( CSDatabase.RewardInfo _info1 in _NewList )
        {
            GameObject _RankObj = GameObject.Instantiate( m_ItemObject, Vector3.zero, Quaternion.identity ) as GameObject;
            _RankObj.transform.parent = m_ScrollView.transform;
            _RankObj.transform.localScale = Vector3.one * 0.5f;
            // Items are at half scale and spaced 50 units along x, so the third item sits at
            // x=100.
            _RankObj.transform.localPosition = new Vector3( _ind * 50, 0, 0 );
            _RankObj.SetActive( true );

            m_ItemArray.Add( _RankObj );

            CSItemObject _RankScript = _RankObj.gameObject.GetComponentInChildren<CSItemObject>();
            _RankScript.m_ShowInit = true;
            _RankScript.SetData(_info1.m_ID, _info1.m_Amount, null, CSMessageItem.s_instance.OverItem,true,false,false);
            // The amount label is written directly after SetData so it shows the reward amount
            // from the chapter record.
            _RankScript.m_Amount.text = _info1.m_Amount.ToString();
            _RankScript.NotShowEquipAmount();
            _RankScript.m_Index = _ind;
            m_ScriptItemArray.Add( _RankScript );

            _ind++;
        }

        m_ScrollView.ResetPosition();
    }
}
