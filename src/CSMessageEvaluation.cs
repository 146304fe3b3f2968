/*
 * Decides whether to show a rating prompt and records the player's answer in PlayerPrefs under
 * "FinishEvaluation". Start reads the saved flag and optional version. OnMessageDisplay shows the
 * panel only when CheckCanShow passes. Each of the three choices calls FinishEvaluation_Version,
 * which hides the panel and saves the flag as done.
 */
using UnityEngine;

public class CSMessageEvaluation : MonoBehaviour
{
    public static CSMessageEvaluation s_instance = null;
    bool m_FinishEvaluation;
    string m_Version;

    void Awake()
    {
        s_instance = this;
    }

    // Use this for initialization
    void Start()
    {
        this.gameObject.SetActive(false);

        // The stored value has the form flag[,version]. The default "0" yields one part, so the
        // flag is false and no version is read.
        string[] RawData = PlayerPrefs.GetString( "FinishEvaluation", "0" ).Split( new string[] { "," }, System.StringSplitOptions.None);
        if (RawData.Length > 0)
        {
            m_FinishEvaluation = RawData[0] == "1" ? true : false;
        }
        if ( RawData.Length > 1 )
        {
            m_Version = RawData[1];
            // A saved version that differs from the running one resets the flag, so the prompt can
            // appear again.
            if ( !CSSceneManager.s_instance.m_Version.Equals( m_Version ) )
            {
                m_FinishEvaluation = false;
            }
        }
       

    }
    //--------------------------------------------	
    bool CheckCanShow()
    {
        // Every check must pass: the m_IsFive switch is on, no earlier answer exists, both URLs
        // are set, no tutorial is running, the FengMoFishCampaign tutorial is finished, and no
        // InterfaceMessageUnlock UI is open.
        if ( !CSSceneManager.s_instance.m_IsFive )
        {
            return false;
        }

        if ( m_FinishEvaluation )
        {
            return false;
        }

        if ( string.IsNullOrEmpty(CSSceneManager.s_instance.m_FiveStarUrl ) )
        {
            return false;
        }

        if (string.IsNullOrEmpty(CSSceneManager.s_instance.m_TucaoUrl))
        {
            return false;
        }

        if ( CSTutorialManager.Instance.IsInTutorial() )
        {
            return false;
        }

        if ( !CSTutorialManager.Instance.CheckIsFinish( CSTutorial_Finish_Value.FengMoFishCampaign ) )
        {
            return false;
        }

        if (null != CSUIsManager.s_FindChildUI("InterfaceMessageUnlock"))
        {
            return false;
        }

        return true;
    }
    public void OnMessageDisplay()
    {
        if ( !CheckCanShow() )
        {
            return;
        }

        this.gameObject.SetActive( true );
        CSUIsManager.s_SetChildList( this.gameObject, true );
    }

    void Click_NoWay()
    {
        FinishEvaluation_Version();
    }

    void Click_Tucao()
    {
        Debug.Log( "open url:" + CSSceneManager.s_instance.m_TucaoUrl );
        // Opens the link first, then records the answer.
        Application.OpenURL( CSSceneManager.s_instance.m_TucaoUrl );
        FinishEvaluation_Version();
    }

    void Click_Move()
    {
        Debug.Log( "open url:" + CSSceneManager.s_instance.m_FiveStarUrl );
        Application.OpenURL( CSSceneManager.s_instance.m_FiveStarUrl );
        FinishEvaluation_Version();
    }

    void FinishEvaluation_Version()
    {
        this.gameObject.SetActive(false);

        m_FinishEvaluation = true;
        PlayerPrefs.SetString("FinishEvaluation", "1");
    }
}
