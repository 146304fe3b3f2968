/*
 * Loads a GameObject prefab and hands a new instance of it to a callback. The asset bundle is used
 * only when both the caller and CSSceneManager allow it, and Resources is used otherwise. The
 * static entry point creates a temporary host GameObject that carries this component and stores
 * the request in its fields. Completion goes to LoadPrefabAndInstanceFinish, which runs the
 * callback and then destroys the host.
 */
using UnityEngine;
using System;

public class CSLoadingGameObject : MonoBehaviour
{

    Action<GameObject> m_LoadingCallBack;
    string m_Name;
    string m_Folder;
    GameObject m_AttachObject;

    /// <summary>
    /// 以非同步方式讀取Prefab並產生GameObject
    /// </summary>
    public static void LoadPrefabAndInstanceByAsync(
        string Name,
        string Folder = "",
        bool IsLoadAssetBoundle = false, 
        Action<GameObject> LoadingCallBack = null,
        GameObject AttachObject = null)
    {
             
		// An empty name skips the load entirely: no host object is made and the callback receives
		// null at once.
		if ( Name == string.Empty )
		{
			LoadingCallBack (null);
			return;
		}
		
        // 新增一個資源載入的GameObject
        GameObject _go = new GameObject(Name);
        CSLoadingGameObject LoadingTexture = _go.AddComponent<CSLoadingGameObject>();
        if (LoadingTexture)
        {
            LoadingTexture.m_Name = Name;
            LoadingTexture.m_Folder = Folder;
            LoadingTexture.m_LoadingCallBack = LoadingCallBack;
            LoadingTexture.m_AttachObject = AttachObject;
      
            // A null result from the bundle loader still falls back to Resources inside
            // LoadPrefabAndInstanceFinish.
            if ( IsLoadAssetBoundle && CSSceneManager.s_instance.m_UseAssetBoundle )
            {
                AssetLoader.instance.NewAsyncLoadAsset(LoadingTexture.m_Folder + "/" + LoadingTexture.m_Name, 
                    LoadingTexture.LoadPrefabAndInstanceFinish);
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

            // Example: folder "UI" and name "Panel" load "UI/Panel"; an empty or null folder loads
            // just "Panel".
            _Prefab = Resources.Load( _FilePathName, typeof(GameObject)) as GameObject ;
        }
        GameObject go = null;

        if (_Prefab != null)
        {
            go = Instantiate(_Prefab, Vector3.zero, Quaternion.identity) as GameObject; 
            // Renaming drops the "(Clone)" suffix that Instantiate adds, so the instance carries
            // the requested name.
            go.name = m_Name;

            if (m_AttachObject != null)
            {
                // After parenting, local position and scale are reset so the instance sits at the
                // parent's origin at unit scale.
                go.transform.parent = m_AttachObject.transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            }
        }
        else
            Debug.LogWarning("can not found <<<" + m_Name + ">>>");

        if (m_LoadingCallBack != null)
            m_LoadingCallBack(go);

        // The host exists only for this request and is destroyed after the callback, whether or
        // not the load succeeded.
        if (gameObject != null)
            Destroy(gameObject);
    }
}
