/*
 * Shows a texture on this GameObject's UITexture, loading it by name from an asset bundle or from
 * Resources. The load is skipped when that texture is already shown. SetTexture records the
 * request and starts the load. Both sources end in LoadTextureOK, which assigns the texture,
 * applies depth and size, and calls the request's callback.
 */
using UnityEngine;
using System;

public class CSTexture : MonoBehaviour
{
    public UITexture m_Texture;
    public bool m_IsLoadAssetBoundle = true;
    public string m_Path = string.Empty;
    /// <summary>
    /// -1 leaves the UITexture's depth as it is; only positive values are applied.
    /// </summary>
    public int m_Depth = -1;
    public bool m_IsReSize = true;
    public string m_InitTextureName;

    string m_Name;
    string m_Folder;
    Action m_LoadingCB;

    /// <summary>
    /// Folder and name of the texture last requested, compared against new requests to skip repeat
    /// loads.
    /// </summary>
    private string m_NowTextureURL = string.Empty;

    void Awake()
    {
        m_Texture = GetComponent<UITexture>();

        if ( m_InitTextureName != string.Empty )
        {
            SetTexture(m_InitTextureName, "Texture", -1);
        }
    }

    void Update()
    {
    }

    /// <summary>
    /// Returns true when nothing was loaded: no UITexture, an empty name, or the same texture
    /// again. Returns false when a load started, although a Resources load has already finished by
    /// then. m_Path, when set, overrides Folder.
    /// </summary>
    public bool SetTexture(string Name, string Folder = "Texture", int Depth = -1, Action LoadingCB = null)
    {
        UnityEngine.Debug.LogError("tester name -- > " + Name + "   Folder ---> " + Folder);

        if ( m_Texture == null )
        {
            return true;
        }

        if (string.IsNullOrEmpty(Name))
        {
            Clear();
            // Resetting the recorded path lets a later call with the previous name load it again.
            m_NowTextureURL = string.Empty;
            Debug.Log("Don't have any file name");
            return true;
        }

        m_Name = Name;
        if (m_Path != string.Empty)
        {
            m_Folder = m_Path;
        }
        else
        {
            m_Folder = Folder;
        }
        if ( Depth != -1)
        {
            m_Depth = Depth;
        }

        m_LoadingCB = LoadingCB;

        // 如果跟正在顯示的相同
        string FilePathName = m_Folder + "/" + m_Name;
        // Example: requesting "Texture/Icon01" twice in a row runs the callback the second time
        // without reloading.
        if ( m_NowTextureURL == FilePathName )
        {
            if (m_LoadingCB != null)
                m_LoadingCB();

            return true;
        }

        m_NowTextureURL = FilePathName;

        // 讀取文件
        if (m_IsLoadAssetBoundle && CSSceneManager.s_instance.m_UseAssetBoundle)
        {
            AssetLoader.instance.NewAsyncLoadAsset(m_NowTextureURL, LoadFromAssetBoundleOK);
        }
        else
        {
            LoadFromResources();
        }
        return false;
    }

    void LoadFromAssetBoundleOK(UnityEngine.Object Data)
    {
        // A failed bundle load falls back to Resources.
        if (Data == null)
            LoadFromResources();
        else
        {
            LoadTextureOK(Data);
        }
    }

    void LoadFromResources()
    {
        string _FilePathName = string.Empty;

        // 判斷資料夾不為空
        if (string.IsNullOrEmpty(m_Folder))
            _FilePathName = m_Name;
        else
            _FilePathName = m_Folder + "/" + m_Name;

        Texture2D texture = Resources.Load(_FilePathName, typeof(Texture2D)) as Texture2D;
        if (texture == null)
        {
            Debug.Log("Can not load texture data : " + _FilePathName, texture);
        }
        LoadTextureOK(texture);
    }

    public void Clear()
    {
        if (m_Texture != null)
        {
            m_Texture.mainTexture = null;
        }
    }

    public void LoadTextureOK(UnityEngine.Object Data)
    {
        // Clearing first means a failed load leaves the texture blank rather than showing the
        // previous one.
        Clear();

        if (Data != null)
        {
            Texture2D tex = Data as Texture2D;

            if (m_Depth > 0)
                m_Texture.depth = m_Depth;

            m_Texture.mainTexture = tex;
    
            // The widget takes the texture's pixel size, e.g. a 128×64 texture sets width 128 and
            // height 64.
            if (m_IsReSize)
            {
                m_Texture.width = tex.width;
                m_Texture.height = tex.height;
            }
        }

        if (m_LoadingCB != null)
            m_LoadingCB();
    }
}
