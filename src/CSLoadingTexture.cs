/*
 * Loads a Texture2D from an asset bundle or from Resources, copies it with Instantiate and passes
 * the copy to an optional callback. When a material is supplied, the copy is bound to that
 * material first. The static entry point builds a temporary host object holding the request.
 * LoadPrefabAndInstanceFinish completes the request and destroys the host.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class CSLoadingTexture : MonoBehaviour
{
    Action<Texture2D> m_LoadingCallBack;
    string m_Name;
    string m_Folder;
    Material m_Material;

    /// <summary>
    /// 以非同步方式讀取Texture
    /// </summary>
    public static void LoadAndInstanceByAsync(
        string Name,
        string Folder = "",
        bool IsLoadAssetBoundle = false,
        Action<Texture2D> LoadingCallBack = null,
        Material SetMaterial = null)
    {
        // 新增一個資源載入的GameObject
        GameObject _go = new GameObject(Name);
        CSLoadingTexture LoadingTexture = _go.AddComponent<CSLoadingTexture>();
        if (LoadingTexture)
        {
            LoadingTexture.m_Name = Name;
            LoadingTexture.m_Folder = Folder;
            LoadingTexture.m_LoadingCallBack = LoadingCallBack;
            LoadingTexture.m_Material = SetMaterial;
            
            if ( IsLoadAssetBoundle && CSSceneManager.s_instance.m_UseAssetBoundle)
            {
                AssetLoader.instance.NewAsyncLoadAsset(LoadingTexture.m_Folder + "/" + LoadingTexture.m_Name, LoadingTexture.LoadPrefabAndInstanceFinish);
            }
            else
                LoadingTexture.LoadPrefabAndInstanceFinish(null);
        }
    }

    void LoadPrefabAndInstanceFinish(UnityEngine.Object _Prefab)
    {
        if (_Prefab == null)
        {
            string _FilePathName = string.Empty;

            // 判斷資料夾不為空
            if (string.IsNullOrEmpty(m_Folder))
                _FilePathName = m_Name;
            else
                _FilePathName = m_Folder + "/" + m_Name;

            // With an empty folder the path is just the name, e.g. "Icon"; otherwise it is folder
            // and name joined by "/", e.g. "Textures/Icon".
            _Prefab = Resources.Load( _FilePathName, typeof(Texture2D)) as Texture2D ;
        }
        Texture2D tex = null;

        if (_Prefab != null)
        {
            // The callback receives this clone, not the loaded asset itself.
            tex = Instantiate(_Prefab, Vector3.zero, Quaternion.identity) as Texture2D;
            if (m_Material != null)
            {
                // The copy becomes the material's main texture. The shader is then looked up again
                // by its own name and reassigned.
                m_Material.SetTexture("_MainTex", tex);
                Shader shader = Shader.Find(m_Material.shader.name);
                m_Material.shader = shader;
            }
        }

        // When nothing loads, the callback still runs with null, and no warning is logged.
        if (m_LoadingCallBack != null)
            m_LoadingCallBack(tex);

        Destroy(gameObject);
    }
}
