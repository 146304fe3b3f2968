/*
 * Loads an AudioClip by name and hands it to a callback through a short-lived GameObject that
 * carries this component. LoadPrefabAndInstanceByAsync stores the name, folder and callback on the
 * new component. It then either requests the asset from AssetLoader or calls
 * LoadPrefabAndInstanceFinish at once with null. That method falls back to Resources when it gets
 * nothing, invokes the callback with the clip or null, and destroys the carrier object.
 */
using UnityEngine;
using System;

public class CSLoadingAudioObject : MonoBehaviour 
{
	private Action<AudioClip, string> m_LoadingCallBack = null;
	private string m_Name = string.Empty;
	private string m_Folder = string.Empty;

	public static GameObject LoadPrefabAndInstanceByAsync(string Name, string Folder = "", bool IsLoadAssetBoundle = false, Action<AudioClip, string> LoadingCallBack = null) 
	{
		GameObject newObj = new GameObject (Name);
		CSLoadingAudioObject _LoadInsObj = (CSLoadingAudioObject)newObj.AddComponent (typeof(CSLoadingAudioObject));
		if(_LoadInsObj)
		{
			_LoadInsObj.m_Name = Name;
			_LoadInsObj.m_Folder = Folder;
			_LoadInsObj.m_LoadingCallBack = LoadingCallBack;
			
			if(IsLoadAssetBoundle == true && CSSceneManager.s_instance.m_UseAssetBoundle == true)
			{
				AssetLoader.instance.NewAsyncLoadAsset(_LoadInsObj.m_Folder + "/" + _LoadInsObj.m_Name, _LoadInsObj.LoadPrefabAndInstanceFinish);
			}
			else
			{
				_LoadInsObj.LoadPrefabAndInstanceFinish(null);
			}
		}

		return newObj;
	}

    private void LoadPrefabAndInstanceFinish(UnityEngine.Object _Prefab)
    {
        if (_Prefab == null)
        {
			string _LoadPath = string.Empty;
			// With Folder "BGM" and Name "Title" the Resources path is "BGM/Title", while an empty
			// folder gives just "Title".
			if(string.IsNullOrEmpty(m_Folder))
			{
				_LoadPath = m_Name;
			}
			else
			{
				_LoadPath = m_Folder + "/" + m_Name;
			}
			
			_Prefab = Resources.Load(_LoadPath) as AudioClip;
			
		}

		AudioClip _Clip = null;
		if(_Prefab != null)
		{
			_Clip = _Prefab as AudioClip;
        }

		if (null != m_LoadingCallBack)
		{
			m_LoadingCallBack(_Clip, m_Name);
		}
		
		if(gameObject != null)
		{
			GameObject.Destroy(gameObject);
		}
    }


}
