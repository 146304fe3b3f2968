/*
 * Loads Unity AssetBundles by URL and version and keeps loaded bundles in memory so repeat
 * requests return at once. A per-frame polling method and several coroutine loaders share one
 * table of in-flight WWW downloads, so a URL is fetched only once at a time and later callers wait
 * for it. Finished bundles go into a cache stamped with their last access time, which
 * RemoveBundleForLongTimeNoAccess uses to evict the oldest. Preloading only fills Unity's download
 * cache and records each bundle's version in PlayerPrefs as a "name@version," list, which
 * GetBundleVersionByName reads back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class AssetBundleDownloader : IDisposable
{
	private bool m_debug = false;
	/// <summary>
	/// In-flight downloads keyed by URL. An entry exists only while its download runs; each loader
	/// removes and disposes it on success or error.
	/// </summary>
	private Dictionary<string, WWW> m_downloading = new Dictionary<string, WWW>();
	/// <summary>
	/// Bundles loaded by either LoadAssetBundle overload, with the last time each was handed out.
	/// Eviction reads that time.
	/// </summary>
	private Dictionary<string, AssetBundleRef> m_bundlesCache = new Dictionary<string, AssetBundleRef>();
	/// <summary>
	/// Filled and checked only by LoadDependentAssetBundle, so bundles loaded there are never
	/// returned by LoadAssetBundle or evicted.
	/// </summary>
	private Dictionary<string, AssetBundleRef> m_dependentBundlesCache = new Dictionary<string, AssetBundleRef>();

	/// <summary>
	/// PlayerPrefs key whose value is a list such as "bg@3,ui@5,", with a trailing comma after
	/// every entry.
	/// </summary>
	private string KeyBundleVersion = "BundleVersion";

	public AssetBundleDownloader(bool debug)
	{
		m_debug = debug;
	}
	
	~AssetBundleDownloader()
	{
		// Runs only if Dispose was never called.
		ReleaseBundleCache();
	}

	public void Dispose ()
	{
		ReleaseBundleCache();
		// Runs after ReleaseBundleCache so that assets left unreferenced by the unloaded bundles
		// can be freed.
		Resources.UnloadUnusedAssets();
		GC.Collect();
		// 告訴系統不用自動呼叫Finalizer（解構式，等同於Destructor，因為Finalizer只會呼叫一次，且無法得知呼叫時間，所以建議大家不要使用）
		GC.SuppressFinalize(this);
	}

	/* 檢查Caching初始化是否已經完成 */
	public bool IsCachingReady()
	{
		return (Caching.enabled && Caching.ready);
	}
	
	/* 釋放記憶體 */
	public void ReleaseBundleCache()
	{
		foreach (var item in m_bundlesCache) 
		{
			// Unload(false) frees the bundle's data but keeps objects already loaded from it.
			item.Value.m_assetBundle.Unload(false);
		}
		m_bundlesCache.Clear();
		
		foreach (KeyValuePair<string, WWW> item in m_downloading) 
		{
			WWW www = item.Value;
			// Only a finished download with no error has a bundle to unload; every WWW is disposed
			// either way.
			if (www.isDone && string.IsNullOrEmpty(www.error) && www.assetBundle != null)
			{
				www.assetBundle.Unload(false);
			}
			www.Dispose();
		}

		m_downloading.Clear();
	
		if(m_debug) Debug.Log("AssetBundleDownloader bundle_cache has released!");
	}

	/* 釋放記憶體 */
	public void ReleaseBundle(string bundleURL)
	{
		if(m_bundlesCache.ContainsKey(bundleURL))
		{
			m_bundlesCache[bundleURL].m_assetBundle.Unload(false);
			m_bundlesCache.Remove(bundleURL);
		}
	}

	/*
	 * 非同步載入AssetBundle
	 * 返回值：0=下載中、-1=下載失敗、1=下載成功
	 */
	public int LoadAssetBundle(string bundleURL, int version, out AssetBundle assetBundle, out float progress)
	{
		// 已經存在cache，直接取用
		if (m_bundlesCache.ContainsKey(bundleURL))
		{
			// Refreshing the time keeps a bundle that is still in use from being evicted first.
			m_bundlesCache[bundleURL].m_accessTime = Time.realtimeSinceStartup;
			assetBundle = m_bundlesCache[bundleURL].m_assetBundle;
			progress = 1;
			return AssetLoadResult.Done;
		}

		// Set before any return, because the out parameter must hold a value on the Loading and
		// Fail paths too.
		assetBundle = null;
		// 由cache或指定網址中載入
		if (!m_downloading.ContainsKey(bundleURL))
		{
			if(m_debug) Debug.Log("AssetBundle["+bundleURL+"(VER."+ version +")] loading...");
			// With the same URL, a higher version number downloads again instead of reusing
			// Unity's cached copy.
			m_downloading.Add(bundleURL, WWW.LoadFromCacheOrDownload(bundleURL, version));
		}

		// Progress is read before the isDone check, so callers see partial progress while the
		// result is Loading.
		progress = m_downloading[bundleURL].progress;
		// 尚未下載完成
		if (!m_downloading[bundleURL].isDone)
		{
			return AssetLoadResult.Loading;
		}


		if (!string.IsNullOrEmpty(m_downloading[bundleURL].error))
		{
			if(m_debug) Debug.LogWarning(m_downloading[bundleURL].error);

			// 發生錯誤，釋放記憶體
			m_downloading[bundleURL].Dispose();
			// Removing the failed entry lets the next call for this URL start a fresh download.
			m_downloading.Remove(bundleURL);
			return AssetLoadResult.Fail;
		}

		// The bundle is taken before the WWW is disposed and moves into the cache, which now owns
		// it.
		assetBundle = m_downloading[bundleURL].assetBundle;
		// 加入至bundles cache
		m_bundlesCache.Add(bundleURL, new AssetBundleRef() { m_assetBundle = assetBundle,
			m_accessTime = Time.realtimeSinceStartup});

		// 釋放記憶體
		m_downloading[bundleURL].Dispose();
		m_downloading.Remove(bundleURL);
		
		if(m_debug) Debug.Log("AssetBundle["+bundleURL+"(VER."+ version +")] loaded!");

		return AssetLoadResult.Done;
	}

	/* 協成接口：非同步自定義網址來源載入Asset依附著的AssetBundle */
	public IEnumerator LoadDependentAssetBundle(string bundleURL, int version, Action<bool> onLoaded)
	{
		if(!m_dependentBundlesCache.ContainsKey(bundleURL))
		{
			if(m_downloading.ContainsKey(bundleURL))
			{
				// 等待其他地方正在載入的Bundle
				while(m_downloading.ContainsKey(bundleURL))
				{
					yield return null;
				}

				if(onLoaded != null)
				{
					// A successful load by the other loader shows up as a cache entry. A failure
					// leaves none, so false is reported.
					if(m_dependentBundlesCache.ContainsKey(bundleURL))
					{
						onLoaded(true);
					}
					else
					{
						onLoaded(false);
					}
				}

				yield break;
			}

			if(m_debug) Debug.Log("AssetBundle["+bundleURL+"(VER."+ version +")] loading...");

			// 由cache或指定網址中載入
			m_downloading[bundleURL] = WWW.LoadFromCacheOrDownload(bundleURL, version);
			yield return m_downloading[bundleURL];

			// The entry can disappear during the wait, for example when ReleaseBundleCache clears
			// all downloads. That case is reported as a failure.
			if (!m_downloading.ContainsKey(bundleURL))
			{
				if(onLoaded != null)
				{
					onLoaded(false);
				}

				yield break;
			}

			if (m_downloading[bundleURL].error != null)
			{
				if(m_debug) Debug.LogWarning(m_downloading[bundleURL].error + " " + bundleURL);

				// 發生錯誤，釋放記憶體
				m_downloading[bundleURL].Dispose();
				m_downloading.Remove(bundleURL);

				if(onLoaded != null)
				{
					onLoaded(false);
				}

				yield break;
			}

			// 下載完成，儲存至記憶體
			AssetBundleRef refBundle = new AssetBundleRef() { m_assetBundle = m_downloading[bundleURL].assetBundle,
				m_accessTime = Time.realtimeSinceStartup };
			m_dependentBundlesCache.Add(bundleURL, refBundle);

			// 釋放www物件
			m_downloading[bundleURL].Dispose();
			m_downloading.Remove(bundleURL);

			if(m_debug) Debug.Log("AssetBundle["+bundleURL+"(VER."+ version +")] loaded!");
		}

		// Reached on a cache hit or right after a successful download.
		if(onLoaded != null)
		{
			onLoaded(true);
		}
	}

	/* 協成接口：自定義網址來源載入AssetBundle */
	public IEnumerator LoadAssetBundle(string bundleURL, int version, Action<AssetBundle> onLoaded)
	{
		if (!m_bundlesCache.ContainsKey(bundleURL))
		{
			if(m_downloading.ContainsKey(bundleURL))
			{
				// 等待其他地方正在載入的Bundle
				while(m_downloading.ContainsKey(bundleURL))
				{
					yield return null;
				}

				// As with the dependent loader, a null callback still waits but receives nothing.
				if(onLoaded != null)
				{
					if(m_bundlesCache.ContainsKey(bundleURL))
					{
						m_bundlesCache[bundleURL].m_accessTime = Time.realtimeSinceStartup;
						onLoaded(m_bundlesCache[bundleURL].m_assetBundle);
					}
					else
					{
						onLoaded(null);
					}
				}

				yield break;
			}

			if(m_debug) Debug.Log("AssetBundle["+bundleURL+"(VER."+ version +")] loading...");

			// 由cache或指定網址中載入
			m_downloading[bundleURL] = WWW.LoadFromCacheOrDownload(bundleURL, version);
			yield return m_downloading[bundleURL];

			// ReleaseBundleCache may have cleared the download during the yield.
			if (!m_downloading.ContainsKey(bundleURL))
			{
				if(onLoaded != null)
				{
					onLoaded(null);
				}

				yield break;
			}

			if (m_downloading[bundleURL].error != null)
			{
				if(m_debug) Debug.LogWarning(m_downloading[bundleURL].error + " " + bundleURL);
				
				// 發生錯誤，釋放記憶體
				m_downloading[bundleURL].Dispose();
				m_downloading.Remove(bundleURL);

				if(onLoaded != null)
				{
					onLoaded(null);
				}

				yield break;
			}

			// 下載完成，儲存至記憶體
			AssetBundleRef refBundle = new AssetBundleRef() { m_assetBundle = m_downloading[bundleURL].assetBundle,
				m_accessTime = Time.realtimeSinceStartup };
			m_bundlesCache.Add(bundleURL, refBundle);

			// 釋放www物件
			m_downloading[bundleURL].Dispose();
			m_downloading.Remove(bundleURL);

			if(m_debug) Debug.Log("AssetBundle["+bundleURL+"(VER."+ version +")] loaded!");
		}

		if(onLoaded != null)
		{
			// The access time is refreshed for both fresh downloads and cache hits.
			m_bundlesCache[bundleURL].m_accessTime = Time.realtimeSinceStartup;
			onLoaded(m_bundlesCache[bundleURL].m_assetBundle);
		}
	}

	private string ParseBundleNameByURL(string bundleURL)
	{
		string[] subURL = bundleURL.Split('/');
		string[] nameOnly = subURL[subURL.Length-1].Split('.');
		return nameOnly[0];
	}

	private void SaveBundleVersion(string bundleName, int version)
	{
		// Example: with "bg@3,ui@5," and ui at version 7, the index is 5 and the end comma is at
		// 9, giving "bg@3,ui@7,". A new name is appended instead.
		string values = PlayerPrefs.GetString(KeyBundleVersion, string.Empty);
		// Entries are matched whole: the name is searched after the "," that ends the entry before
		// it (one is put before the list's start), so "bg" does not match inside "xbg@".
		int bundleNameIndex = ("," + values).IndexOf("," + bundleName + "@");
		if(bundleNameIndex >= 0)
		{
			int endOfSetIndex = values.IndexOf(",", bundleNameIndex);
			// Only this entry's "name@version" text is replaced.
			values = values.Substring(0, bundleNameIndex) + bundleName + "@" + version + values.Substring(endOfSetIndex);
		}
		else
		{
			values += bundleName + "@" + version + ",";
		}

		PlayerPrefs.SetString(KeyBundleVersion, values);
		PlayerPrefs.Save();
	}

	public void ClearBundleVersion()
	{
		PlayerPrefs.DeleteKey(KeyBundleVersion);
	}

	public int GetBundleVersionByName(string bundleName)
	{
		// -1 means not recorded. A recorded value that fails to parse gives 0, since TryParse sets
		// its output to 0.
		int version = -1;
		string values = PlayerPrefs.GetString(KeyBundleVersion, string.Empty);
		// Example: values "bg@3,ui@5,", name "ui". The match starts at 5 and the comma is at 9.
		// The version starts at 5+2+1=8, so Substring(8,1) is "5".
		int bundleVerIndex = ("," + values).IndexOf("," + bundleName + "@");
		if(bundleVerIndex >= 0)
		{
			int endOfSetIndex = values.IndexOf(",", bundleVerIndex);
			bundleVerIndex += bundleName.Length + 1;
			string verValue = values.Substring(bundleVerIndex, endOfSetIndex - bundleVerIndex);
			int.TryParse(verValue, out version);
		}
		return version;
	}

	/// <summary>
	/// Downloads into Unity's cache without keeping the bundle, then records the version under the
	/// URL's file name. The using block disposes the WWW on every exit, including the error break.
	/// </summary>
	public IEnumerator PreLoadAssetBundle(string bundleURL, int version, Action<int, float> onWaiting)
	{
		if(m_debug) Debug.Log("AssetBundle["+bundleURL+"(VER."+ version +")] loading...");
		using (WWW downloader = WWW.LoadFromCacheOrDownload(bundleURL, version))
		{
			while(!downloader.isDone)
			{
				// 下載進度
				if(onWaiting != null)
				{
					// The callback gets Loading plus progress once per frame until the download
					// finishes.
					onWaiting(AssetLoadResult.Loading, downloader.progress);
				}
				yield return null;
			} 

			if (downloader.error != null)
			{
				// 發生錯誤，釋放記憶體
				if(m_debug) Debug.LogWarning(bundleURL + " " + downloader.error);

				if(onWaiting != null)
				{
					onWaiting(AssetLoadResult.Fail, downloader.progress);
				}

				yield break;
			}

			if(m_debug) Debug.Log("AssetBundle["+bundleURL+"(VER."+ version +")] loaded!");
			if(onWaiting != null)
			{
				// The callback runs before the version is saved.
				onWaiting(AssetLoadResult.Done, 1);
			}

			string bundleName = ParseBundleNameByURL(bundleURL);
			SaveBundleVersion(bundleName, version);
		}
	}

	/* 協成接口：自定義網址來源載入AssetBundle，每次都需要下載 */
	public IEnumerator LoadAssetBundleNoCache(string bundleURL, int version, Action<int, float, AssetBundle> onWaiting)
	{
		if(m_debug) Debug.Log("AssetBundle["+bundleURL+"(VER."+ version +")] loading...");
		// The bundle handed back is not stored in any cache of this class, so unloading it is up
		// to the caller.
		using (WWW downloader = WWW.LoadFromCacheOrDownload(bundleURL, version))
		{
			while(!downloader.isDone)
			{
				// 下載進度
				if(onWaiting != null)
				{
					onWaiting(AssetLoadResult.Loading, downloader.progress, null);
				}
				yield return null;
			} 
			
			if (downloader.error != null)
			{
				// 發生錯誤，釋放記憶體
				if(m_debug) Debug.LogWarning(downloader.error);

				if(onWaiting != null)
				{
					onWaiting(AssetLoadResult.Fail, downloader.progress, null);
				}

				yield break;
			}

			if(m_debug) Debug.Log("AssetBundle["+bundleURL+"(VER."+ version +")] loaded!");
			
			if(onWaiting != null)
			{
				onWaiting(AssetLoadResult.Done, 1, downloader.assetBundle);
			}
		}
	}

	/* 協成接口：自定義網址來源載入AssetBundle，每次都需要下載 */
	public IEnumerator LoadAssetBundleNoCache(string bundleURL, int version, Action<AssetBundle> onLoaded)
	{
		if(m_debug) Debug.Log("AssetBundle["+bundleURL+"(VER."+ version +")] loading...");
		
		// The using block disposes the WWW after the callback returns or after an error.
		using (WWW downloader = WWW.LoadFromCacheOrDownload(bundleURL, version))
		{
			yield return downloader;
			
			if (downloader.error != null)
			{
				// 發生錯誤，釋放記憶體
				if(m_debug) Debug.LogWarning(downloader.error);
				
				if(onLoaded != null)
				{
					onLoaded(null);
				}
				
				yield break;
			}
			if(m_debug) Debug.Log("AssetBundle["+bundleURL+"(VER."+ version +")] loaded!");
			if(onLoaded != null)
			{
				onLoaded(downloader.assetBundle);
			}
		}
	}

	/* 當記憶體總量超過10個物件，則移除最有不活躍的物件 */
	public void RemoveBundleForLongTimeNoAccess()
	{
		// Each pass drops the entry with the smallest access time. With 12 entries, two passes
		// remove the two least recently used, leaving 10.
		while(m_bundlesCache.Count > 10)
		{
			string refBundle = null;
			float minAccess = float.MaxValue;
			foreach(KeyValuePair<string, AssetBundleRef> item in m_bundlesCache)
			{
				if(minAccess > item.Value.m_accessTime)
				{
					minAccess = item.Value.m_accessTime;
					refBundle = item.Key;
				}
			}

			// Always true while the cache is non-empty, because every access time is below
			// float.MaxValue.
			if(!string.IsNullOrEmpty(refBundle))
			{
				m_bundlesCache[refBundle].m_assetBundle.Unload(false);
				m_bundlesCache.Remove(refBundle);
			}
		}
	}

	public class AssetBundleRef
	{
		public AssetBundle m_assetBundle;
		public float m_accessTime;
	}
}
