/*
 * Fetches a tab-separated version list from a base URL, saves it to the temporary cache and
 * downloads each listed text file into that cache, one file at a time. CheckData records the
 * callback and filters and starts the list fetch. LoadingVersionTextFinish parses the list, skips
 * excluded and language-filtered names, and queues the rest. DoDownload and LoadingTextFinish then
 * chain the downloads through a shared index until the queue is done. The callback then receives
 * the names of all listed files that passed the filters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;


/// <summary>
/// 確認版號檢查資料
/// </summary>
public class CSCheckData
{
    /// <summary>
    /// Invoked once by OnNextInterface and then cleared, so completion is reported only once per
    /// CheckData call.
    /// </summary>
    private Action<ArrayList> m_Callback;

    private string m_FileName;
    private string m_BaseURL;

    /// <summary>
    /// Position in m_DownloadData of the file being fetched; advanced after each download, failed
    /// or not.
    /// </summary>
    private int m_AccIndex = 0;
    private List<CSDownloadData> m_DownloadData = new List<CSDownloadData>();

    /// <summary>
    /// Names to skip, matched against the first column of the version list; may be null.
    /// </summary>
    private ArrayList m_NotDownloadData;

    /// <summary>
    /// Names passed to the callback; a name is added even when its version does not parse and so is
    /// never downloaded.
    /// </summary>
    private ArrayList m_Download = new ArrayList();

    private bool m_IsFilterLanguage;

    public void CheckData(ArrayList NotDownloadData, string FileName, string URL, Action<ArrayList> Callback,bool IsFilterLanguage)
    {
        m_Callback = Callback;
        m_NotDownloadData = NotDownloadData;
        m_IsFilterLanguage =IsFilterLanguage;
        // With no URL nothing is fetched and the callback runs at once with an empty list.
        if (string.IsNullOrEmpty(URL))
        {
            OnNextInterface();
            return;
        }

        m_FileName = FileName;
        m_BaseURL = URL;

        CheckData();
    }

    private void CheckData()
    {
        CSDownloadData NowDownloadData = new CSDownloadData();
        NowDownloadData.m_FileName = m_FileName;

        OnGetData(NowDownloadData, true);
    }

    private void OnGetData(CSDownloadData _NowDownloadData, bool IsInfoText)
    {
        // Every URL is the base URL plus the file name plus ".txt", so the base URL must end where
        // the file name can be appended directly.
        _NowDownloadData.m_URL = m_BaseURL + _NowDownloadData.m_FileName + ".txt";
        Debug.Log("===================NowDownloadData.m_URL" + _NowDownloadData.m_URL);
        if (IsInfoText)
        {
            CSLoadingWWWText.LoadTextFile(_NowDownloadData, LoadingVersionTextFinish);
        }
        else
        {
            CSLoadingWWWText.LoadTextFile(_NowDownloadData, LoadingTextFinish);
        }
    }

    private void ShowLog(string Log)
    {
    }

    private void LoadingVersionTextFinish(CSDownloadData Data)
    {
        //更新版號
        if (Data.m_WWW == null)
        {
            // A failed fetch shows an error and stops here, so no file is downloaded and the
            // callback is not invoked.
            CSMessageDisplay.s_instance.OnMessageDisplay("Download error!!\n" + Data.m_FileName);
            Debug.Log(Data.m_URL + "'s error!");
            return;
        }
        if (Data.m_WWW.text == null)
        {
            Debug.Log(Data.m_URL + "'s content is empty!");
            return;
        }
        ShowLog(Data.m_URL + " Loading...");
        char[] delimiterChars = { '\n', '\r' };
        // Splitting on both '\n' and '\r' with empty entries removed handles both line-ending
        // styles without producing blank lines.
        string[] _Version = Data.m_WWW.text.Split(delimiterChars, System.StringSplitOptions.RemoveEmptyEntries);
        ShowLog(Data.m_URL + " load completed!");
        ShowLog(Data.m_WWW.text);
        ShowLog("====================================================================");

        string DownloadFilePath = Path.Combine(Application.temporaryCachePath, Data.m_FileName + ".txt");
        try
        {
            // The raw version list is written to the cache before parsing; an IOException here or
            // while parsing is reported and downloading still continues below.
            File.WriteAllBytes(DownloadFilePath, Data.m_WWW.bytes);

            char[] _delimiter = { '\t' };

            ArrayList data = null;

            if(m_IsFilterLanguage)
            {
                data = CSLocalization.instance.GetLanguageFilterName();
            }

            for (int i = 0; i < _Version.Length; i++)
            {
                // Each line holds a name and a version separated by a tab. Example: "Items\t12"
                // queues Items with version 12; a line with no tab is skipped.
                string[] _DataVersion = _Version[i].Split(_delimiter);

                if (_DataVersion.Length < 2)
                {
                    continue;
                }

                if (m_NotDownloadData!=null && m_NotDownloadData.Contains(_DataVersion[0]))
                {
                    ShowLog("略過下載 " + _DataVersion[0]);
                    continue;
                }

                // Language filtering runs only if requested in CheckData; a name matching any
                // filter entry is skipped.
                if(data!=null)
                {
                    bool _isFilter = false;
                    foreach(string _filterName in data)
                    {
                        if (_DataVersion[0]==_filterName)
                        {
                            Debug.Log("濾掉語言檔案 " + _DataVersion[0]);
                            _isFilter = true;
                            break;
                        }
                    }

                    if(_isFilter==true)
                    {
                        continue;
                    }
                }

                m_Download.Add(_DataVersion[0]);
                int version = 0;
                // A non-numeric version keeps the name in m_Download but queues no download; this
                // check also keeps int.Parse in OnUpdataData from throwing.
                if (int.TryParse(_DataVersion[1], out version) == false)
                {
                    continue;
                }
                OnUpdataData(_DataVersion[0], _DataVersion[1], true);
            }
        }
        catch (IOException ex)
        {
            Debug.Log(ex);
            if(CSTalkingData.s_instance!=null)
            {
                CSTalkingData.s_instance.OnEvent("資料儲存錯誤", "txt", ex.ToString());
            }

            CSUIsManager.BalckAndCanNotClick(ex.ToString());
        }

        // Starts the download chain; with an empty queue it goes straight to the callback.
        DoDownload();
    }

    private void OnUpdataData(string fileName, string Version, bool isUpdata)
    {
        if (isUpdata)
        {
            ShowLog("!!!!!!!!!!!!!!!!!!!!!!   Loading:  " + m_DownloadData.Count + "   " + fileName);
        }
        else
        {
            // When isUpdata is false a file already in the cache is not queued again.
            string InfoFilePath = Path.Combine(Application.temporaryCachePath, fileName + ".txt");
            if (File.Exists(InfoFilePath))
            {
                ShowLog("no new Update file  :" + fileName); return;
            }
            ShowLog("!!!!!!!!!!!!!!!!!!!!!!   Loading:  " + m_DownloadData.Count + "   " + fileName);
        }

        CSDownloadData Data = new CSDownloadData();
        Data.m_FileName = fileName;
        Data.m_Version = int.Parse(Version);
        m_DownloadData.Add(Data);
    }

    private void LoadingTextFinish(CSDownloadData Data)
    {
        if (Data.m_WWW != null)
        {
            string DownloadFilePath = Path.Combine(Application.temporaryCachePath, Data.m_FileName + ".txt");
            try
            {
                // Each downloaded file overwrites any cached copy of the same name.
                File.WriteAllBytes(DownloadFilePath, Data.m_WWW.bytes);
            }
            catch (IOException ex)
            {
                Debug.Log(ex);
                if (CSTalkingData.s_instance != null)
                {
                    CSTalkingData.s_instance.OnEvent("資料儲存錯誤", "txt", ex.ToString());
                }
                   CSUIsManager.BalckAndCanNotClick(ex.ToString());
            }
            ShowLog(DownloadFilePath);
            ShowLog("____________" + Data.m_FileName + "____________");
            ShowLog(Data.m_WWW.text);
            ShowLog("====================================================================");
        }

        // The index advances even when a download failed, so one bad file does not stall the
        // chain.
        m_AccIndex++;

        DoDownload();
    }

    /// <summary>
    /// Each download starts only when the previous one has finished, so files are fetched strictly
    /// in list order.
    /// </summary>
    private void DoDownload()
    {
        if (m_AccIndex < m_DownloadData.Count)
        {
            OnGetData(m_DownloadData[m_AccIndex], false);
        }
        else
        {
            OnNextInterface();
        }
    }

    private void OnNextInterface()
    {
        if (m_Callback != null)
        {
            m_Callback(m_Download);
            m_Callback = null;
        }
    }
}
