/*
 * Keeps a local zip of network data up to date and unpacks it. CheckData picks the current
 * network's record, falling back to the Wapa entry, and works out the zip name and download URL.
 * It then compares the version stored in PlayerPrefs with the server's to decide whether to
 * download again. DownloadFinish unzips the archive, stores the version and calls the callback
 * only when extraction succeeds.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// 確認版號下載Zip
/// </summary>
public class CSCheckZipData
{
    private Action m_Callback;

    private string m_DownloadURL;
    private string m_FileName;
    private int m_Version;

    private void ShowLog(string Log)
    {
        Debug.Log(Log);
    }

    public void CheckData(Action Callback)
    {
        m_Callback = Callback;

        CSNetwork network = CSDatabase.instance.GetNetworkInfoDataByID(CSNetworkManager.s_NowNetwork.m_ID);

        if (network == null)
        {
            network = CSDatabase.instance.GetNetworkInfoDataByID((int)EnumDatabase.NetworkType.Wapa);
        }

        // With neither network record found the method returns without calling the callback.
        if (network == null)
        {
            return;
        }

        m_DownloadURL = CSSceneManager.s_instance.m_ZipDataURL;

        string zipFileName = null;

        // A network-specific URL is used only when the network also names its own zip; otherwise
        // the scene's default URL is used with the network ID as the file name.
        if (!string.IsNullOrEmpty(network.m_ZipFileName))
        {
            if (!string.IsNullOrEmpty(network.m_ZipFileURL))
            {
                m_DownloadURL = network.m_ZipFileURL;
            }

            zipFileName = network.m_ZipFileName;
        }
        else
        {
            zipFileName = network.m_ID.ToString();
        }

        if (!CSZip.IsExit(zipFileName))
        {
            OnUpdataData(zipFileName, true, network.m_Version);
        }
        else
        {
            // The local version is stored in PlayerPrefs under the zip file name; GetInt returns 0
            // if no key exists.
            int myVerison = PlayerPrefs.GetInt(zipFileName);

            ShowLog(network.m_Name + ":" + zipFileName + " ver client:" + myVerison + " server:" + network.m_Version);

            // Example: client 3 and server 5 means download again, storing 5 after a good unzip;
            // client 5 and server 5 reuses the local zip.
            if (myVerison < network.m_Version)
            {
                OnUpdataData(zipFileName, true, network.m_Version);
            }
            else
            {
                OnUpdataData(zipFileName, false, myVerison);
            }
        }
    }

    private void OnUpdataData(string fileName, bool isUpdata, int version)
    {
        m_FileName = fileName;
        m_Version = version;

        if (isUpdata)
        {
            // The old zip is deleted before the download so the new file replaces it.
            CSZip.DeleteZip(fileName);
            ShowLog("update  file:  " + fileName);
            CSLoadingZip.LoadZipFile(m_DownloadURL, m_FileName, DownloadFinish);
        }
        else
        {
            ShowLog("!!!!!!!!!!!!!!!!!!!!!!  No File Download:  " + fileName);
            DownloadFinish();
        }
    }

    private void DownloadFinish()
    {
        // Unzip runs on both paths, so an archive already on disk is extracted again even when
        // nothing was downloaded.
        int result = CSZip.Unzip(m_FileName);

        // The version is saved only on success, so a failed extraction causes a new download on
        // the next check.
        if (result == 1)
        {
            PlayerPrefs.SetInt(m_FileName, m_Version);
            PlayerPrefs.Save();

            m_Callback();
            m_Callback = null;
        }
        else
        {
            // Failure codes are turned into a readable log and reported; the callback is not
            // invoked.
            string log = result + " ";

            if (result == -1)
            {
                log += "could not initialize zip archive";
            }
            else if (result == -2)
            {
                log += "failed reading content info";
            }
            else if (result == -3)
            {
                log += "failed extraction";
            }
            else if(result ==-4)
            {
                log += "not found zip file";
            }
            else
            {
                log += "Other";
            }

            Debug.Log(log);

            if(CSTalkingData.s_instance!=null)
            {
                CSTalkingData.s_instance.OnEvent("資料錯誤", "解壓縮zip錯誤", log);
            }
        }
    }
}
