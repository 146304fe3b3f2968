/*
 * Drives the lobby entry button for the current assassin activity. Start copies the activity and
 * its end time from the data center and downloads the button image if one is named. Each
 * FixedUpdate then refreshes a countdown label against the server clock. checkServerData loads
 * assassin info and, in its callback, changes scene through the lobby button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CSInterfaceAsnEnter : MonoBehaviour
{
    public CSLobbyButton m_Button;
    public CSActivityData m_NowActivity;

    public UILabel m_Timer;
    public UITexture m_ButtonTexture;

    private long _NowServerTime;
    private long _EndTime;

    private bool _TimeCount = false;

    void Start()
    {
        m_NowActivity = CSDataCenter.s_instance.m_NowAsnActivity;
        _EndTime = m_NowActivity.m_TimeEnd;
        _TimeCount = true;

        if ( !string.IsNullOrEmpty( m_NowActivity.m_Icon ) )
        {
            StartCoroutine( LoadImage() );
        }
    }

    void OnDestroy()
    {
        _TimeCount = false;
    }

    void FixedUpdate()
    {
        CheckEndTime();
    }

    public IEnumerator LoadImage()
    {
        // Waits for the shared download coroutine to finish. The texture comes from the data
        // center's m_EnterButton field, not from a return value.
        yield return StartCoroutine( CSDataCenter.s_instance.AsnDownloadImages( m_NowActivity.m_Icon, "EnterButton" ) );

        if ( CSDataCenter.s_instance.m_EnterButton != null )
        {
            m_ButtonTexture.mainTexture = CSDataCenter.s_instance.m_EnterButton;
        }
    }

    public void checkServerData()
    {
        CSDataCenter.s_instance.LoadAssassinInfo( enterAssassin );
    }

    public void enterAssassin()
    {
        m_Button.ChangeScene();
    }

    public void CheckEndTime()
    {
        // Without the hall-road object there is no server time, so the label is left untouched
        // until that object exists.
        if (CSDataCenter.m_PKHallRoad == null) {
            return;
        }

        if ( _TimeCount )
        {

            _NowServerTime = CSDataCenter.m_PKHallRoad.GetNowTime();

            long _TimeResult = _EndTime - _NowServerTime;
            // Remaining time is clamped at zero. For example, end 1000 and now 1200 give 0, which
            // shows the ended text and stops further updates by clearing _TimeCount.
            if ( _TimeResult <= 0 )
            {
                _TimeResult = 0;
            }
            if ( _TimeResult > 0 )
            {

                string _NowDescriptString = CSCommonFunctionScript.TimeLongToStringCht( _TimeResult );

                m_Timer.text = Localization.Get( "RankEndTime" ) + ":[ffff00ff]" + _NowDescriptString + "[-]";
            }
            else
            {
                m_Timer.text = Localization.Get( "getItemActivityReward_-3" );
                _TimeCount = false;

            }
        }
    }
}
