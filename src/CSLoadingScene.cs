/*
 * Loads a scene by name and then calls an optional callback. The load goes through AssetLoader for
 * bundles or through Unity's LoadLevelAsync otherwise. Each call creates a host GameObject that
 * survives the scene change, runs the load and destroys itself afterwards.
 */
using UnityEngine;
using System.Collections;
using System;

public class CSLoadingScene : MonoBehaviour
{
    Action m_LoadingCallBack;
    string m_Name;
    bool m_IsLoadAssetBoundle;
    GameObject m_AttachObject;

    public static void Load(string Name, bool IsLoadAssetBoundle = false, Action LoadingCallBack = null)
    {
        GameObject _go = new GameObject(Name);
        CSLoadingScene LoadingScene = _go.AddComponent<CSLoadingScene>();
        if (LoadingScene)
        {
            LoadingScene.m_Name = Name;
            LoadingScene.m_IsLoadAssetBoundle = IsLoadAssetBoundle;
            LoadingScene.m_LoadingCallBack = LoadingCallBack;
            LoadingScene.LoadingScene();
        }
    }

    void Awake()
    {
        // Without this the host would be unloaded with the old scene before the load finished, and
        // the callback could not run.
        DontDestroyOnLoad(gameObject);
    }

    public void LoadingScene()
    {
        // 方案一：使用assetbundle
        if (m_IsLoadAssetBoundle)
            AssetLoader.instance.AsyncLoadScene(m_Name, WaitToLoadScene);
        else // 方案二：使用resource，讀取自己檔案的scene
            StartCoroutine("LoadScene");
    }

    /// <summary>
    /// The bundle loader reports progress repeatedly. Only a done result with progress of 1 or more
    /// triggers the callback and teardown; every other report is ignored.
    /// </summary>
    void WaitToLoadScene(int result, float progress)
    {
        if (result == (int)EResultCode.ERESULT_DONE)
        {
            if (progress >= 1.0f)
            {
                // Like the Resources path, this path checks the callback for null.
                if (m_LoadingCallBack != null)
                    m_LoadingCallBack();
                Destroy(gameObject);
            }
        }
    }

    IEnumerator LoadScene()
    {
        AsyncOperation async = Application.LoadLevelAsync(m_Name);
        yield return async;

        if (m_LoadingCallBack != null)
            m_LoadingCallBack();

        Destroy(gameObject);
    }
}
