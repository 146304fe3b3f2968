using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// A debug panel that drives AssetLoader. Start initializes AssetLoader. OnGUI enables the preload
/// button only while the loader is ready and nothing is preloaded yet. The scene and asset buttons
/// unlock once the preload callback reports Done.
/// </summary>
public class TestAssetBundle : MonoBehaviour
{
	private bool m_preload;

    void Start()
    {
		AssetLoader.instance.Initialize(null);
    }

    // Update is called once per frame
    void Update()
    {

    }

	void OnGUI()
	{
		GUILayout.Space(10);
		// GUI.enabled applies to every control drawn after it, so each setting covers the buttons
		// that follow.
		GUI.enabled = AssetLoader.instance.isReady && !m_preload;
		if(GUILayout.Button("Load bundles to local"))
		{
			AssetLoader.instance.LoadAssetBundlesToLocal(OnLoadBundlesToLocalFinished);
		}

		GUI.enabled = AssetLoader.instance.isReady && m_preload;
		if(GUILayout.Button("Load scene"))
		{
			AssetLoader.instance.AsyncLoadScene("test1", WaitToLoadScene);
		}
		if(GUILayout.Button("Load Sprite"))
		{
			AssetLoader.instance.AsyncLoadAsset("dudley-bg", OnAssetLoaded);
		}
		if(GUILayout.Button("Load Angel"))
		{
			AssetLoader.instance.AsyncLoadAsset("Prefab/Avatar/CH00B000", OnAssetLoaded);
		}

	}

	void OnLoadBundlesToLocalFinished(int result, float progress)
	{
		Debug.Log("Load bundles to local: "+ (progress * 100) + "%");
		// Loading and Fail callbacks leave this false, so the scene and asset buttons stay
		// disabled until Done arrives.
		m_preload = (result == AssetLoadResult.Done);
	}

	private void WaitToLoadScene(int result, float progress)
	{
		Debug.Log("result: " + result + " progress: " + (progress * 100) + "%");
	}

	void OnAssetLoaded(UnityEngine.Object asset)
	{
	}


}
