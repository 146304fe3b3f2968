using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class CSDownloadData
{
    public string m_URL;			// url
    public string m_FileName;
    public int m_Version;			// 版本
    public WWW m_WWW;				// WWW
    /// <summary>
    /// Counts attempts made so far; StartDownload increments it before each try.
    /// </summary>
    public int m_AccAmount = 0;		// 已下載次數
    /// <summary>
    /// Once the count reaches this cap, StartDownload reports back without data. The default of
    /// int.MaxValue leaves attempts practically unlimited.
    /// </summary>
    public int m_TestAmount = int.MaxValue;		// 下載次數上限
}

public class CSLoadingWWWText : MonoBehaviour
{
    Action<CSDownloadData> m_LoadingCallBack;
    CSDownloadData m_DownloadData;
	float m_AccTime = 0.0f;

    public static void LoadTextFile(CSDownloadData DownloadData, Action<CSDownloadData> LoadingCallBack)
    {
        Debug.Log("Loading Text " + DownloadData.m_FileName);

        GameObject _go = new GameObject( DownloadData.m_FileName );
        CSLoadingWWWText LoadingText = _go.AddComponent<CSLoadingWWWText>();
        if (LoadingText)
        {
            LoadingText.m_DownloadData = DownloadData;
            LoadingText.m_LoadingCallBack = LoadingCallBack;

            LoadingText.StartDownload();
        }
    }

	/// <summary>
	/// Time.deltaTime read in FixedUpdate is the fixed step, so m_AccTime tracks time since the
	/// last start or restart, which StartDownload resets.
	/// </summary>
	void FixedUpdate()
	{
		// 若下載60秒等候，則認為發生錯誤，重抓一次
		m_AccTime += Time.deltaTime;
		if ( m_AccTime > 60.0f )
		{
			Debug.Log("重新下載");

            if ( CSTalkingData.s_instance != null )
            {
                CSTalkingData.s_instance.OnEvent("下載錯誤", "下載txt逾時", m_DownloadData.m_FileName);
            }

			StartDownload();
		}
	}

    public void StartDownload()
    {
        // Stopping coroutines abandons any attempt still in flight before a new one begins.
        StopAllCoroutines();
        
        // 判斷檔名不為空值
        if (string.IsNullOrEmpty(m_DownloadData.m_URL))
        {
            Debug.Log("Don't have any file name");
            DownloadFinish();
            return;            
        }

		m_AccTime = 0.0f;
		if ( m_DownloadData.m_AccAmount < m_DownloadData.m_TestAmount )
		{
			// 增加下載數
			m_DownloadData.m_AccAmount++;

			StartCoroutine( DoDownload() );
		}
		else
		{
			DownloadFinish();
		}
    }

    IEnumerator DoDownload()
    {
        // The random query value, from 100000 to 999998, makes each attempt's URL differ, e.g.
        // "...?abc=482913".
        using (WWW download = new WWW(m_DownloadData.m_URL + "?abc=" + UnityEngine.Random.Range(100000, 999999).ToString())) 
        {
            Debug.Log( "Download " + m_DownloadData.m_URL + " (ver." + m_DownloadData.m_Version + ")" );
            
            yield return download;

            if (download.error != null)
            {
                Debug.Log("Download " + m_DownloadData.m_FileName + " error !! " + download.error + "\n" + m_DownloadData.m_URL );

                if (CSTalkingData.s_instance != null)
                {
                    CSTalkingData.s_instance.OnEvent("下載錯誤", "下載txt錯誤", m_DownloadData.m_FileName + "-" + download.error);
                }	

                StartDownload();
                yield break;
            }

            if (download.text == null)
            {
                Debug.Log(m_DownloadData.m_URL + "'s content is empty!");
                // With no text the coroutine ends without a callback. The host stays alive, so the
                // 60-second timer in FixedUpdate restarts the download.
                yield break;
            }

            // The using block disposes this WWW once DownloadFinish returns, so the callback is
            // where its contents must be read.
            m_DownloadData.m_WWW = download;
            DownloadFinish();
        }
    }

    void DownloadFinish()
    {
        if ( m_LoadingCallBack != null )
        {
            m_LoadingCallBack(m_DownloadData);
            // Clearing the callback makes it fire at most once, even if finishing is reached again
            // before Destroy takes effect.
            m_LoadingCallBack = null;
        }

        Destroy(gameObject);
    }
}
