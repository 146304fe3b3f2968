/*
 * Requests assassin ranking data and forwards the replies to the rank panel. Handlers for the two
 * server responses are attached in OnEnable and detached in OnDisable, so replies that arrive
 * while disabled are not handled. OpenHeroRank builds the category labels first and uses the first
 * category's type for the initial list request.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CSInterfaceAsnHeroRankButton : MonoBehaviour
{
    public CSInterfaceAsnHeroRankPanel m_HeroRankPanel;
    public CSAssassin_RankData m_NowSelfData;

    public System.Collections.ArrayList m_RankArray = new System.Collections.ArrayList();

    void OnEnable()
    {
        getAssassinRankDataS2C.onRespond += GetRankListOK;
        getAssassinRankDataByAuidS2C.onRespond += GetUserRankOK;
    }

    void OnDisable()
    {

        getAssassinRankDataS2C.onRespond -= GetRankListOK;
        getAssassinRankDataByAuidS2C.onRespond -= GetUserRankOK;

    }

	void Start ()
    {
	
	}

    public void OpenHeroRank()
    {
        int _Type = m_HeroRankPanel.SetRankLabel();
        LoadRankList( _Type );
    }

    public void LoadRankList( int _type )
    {

        // The wait indicator shown here is hidden only in the response handlers, so it stays up
        // until a reply arrives.
        CSMessageWaitServer.s_instance.SetVisible(true);
        Hashtable parameters = new Hashtable();

        // Without a connection, a hashtable holding size 0 and three hard-coded rows under "rs" is
        // passed to Send. With a connection, the parameter is null.
        if (!CSNetworkManager.s_NowNetwork.m_Connection)
        {
            parameters.Add("size", 0);

            ArrayList rs = new ArrayList();

            ArrayList r = new ArrayList();
            r.Add(1);
            r.Add(500);
			r.Add("auid" + 111);
			r.Add("TesterA" + 111 + _type);
			rs.Add(r);

            r = new ArrayList();
            r.Add(2);
            r.Add(400);
			r.Add("auid" + 222);
			r.Add("TesterB" + 222);
			rs.Add(r);

            r = new ArrayList();
            r.Add(3);
            r.Add(300);
			r.Add("auid" + 333);
			r.Add("TesterC" + 333);

            rs.Add(r);

            parameters.Add("rs", rs);

        }
        else
        {
            parameters = null;
        }

        getAssassinRankDataC2S.Send( _type, parameters );

    }


    public void LoadUserRank( int _type )
    {
        CSMessageWaitServer.s_instance.SetVisible( true );
        Hashtable parameters = new Hashtable();

        if ( !CSNetworkManager.s_NowNetwork.m_Connection )
        {
            ArrayList r = new ArrayList();
            r.Add( 2 );
            r.Add( 400 );
            r.Add( "auid" + 222 );
            r.Add( "name" + "222" + _type );


            parameters.Add( "data", r );
        }
        else
        {
            parameters = null;
        }

        // Requests the logged-in role's own entry in the given category, identified by its UID.
        getAssassinRankDataByAuidC2S.Send( _type, CSDataCenter.m_PKRoleInfo.UID, parameters );
    }

    public void GetRankListOK( int error, List<CSAssassin_RankData> result )
    {
        CSMessageWaitServer.s_instance.SetVisible( false );
        // The list is rebuilt as an ArrayList from the reply because the panel's SetData takes an
        // ArrayList.
        m_RankArray.Clear();
        m_RankArray = new ArrayList();

        foreach ( CSAssassin_RankData _data in result )
        {
            m_RankArray.Add( _data );
        }

        m_HeroRankPanel.SetData( m_RankArray );
    }

    public void GetUserRankOK( int error, CSAssassin_RankData result )
    {
        CSMessageWaitServer.s_instance.SetVisible( false );
        // Only a zero error updates the self-rank row. On any other error, the previously shown
        // self data stays in place.
        if ( error == 0 )
        {

            m_NowSelfData = result;
            m_HeroRankPanel._SelfRankScript.SetData( m_NowSelfData );
        }
    }
}
