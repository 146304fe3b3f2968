using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AssetLoader : MonoBehaviour
{
	public static string s_languageAB = "Prefab_UIs";
	public string m_downloadHostURL;
	public string m_databaseListFile;
	public bool m_debug = true;
	/// <summary>
	/// 預設asset版號
	/// </summary>
	private int m_defaultVersion;
	private int m_Version;
	private AssetBundleDownloader m_abDownloader;
	private Dictionary<string, AssetList> m_assetDatabase;
	private Dictionary<string, Filter> m_DownloadFilterFile = new Dictionary<string, Filter>();

    public static string s_Language;
	private System.Action m_LoadingTextCallback;

	public static AssetLoader instance
	{
		get;
		private set;
	}
	
	public class AssetList
	{
		public int version
		{
			get;
			set;
		}
		
		public HashSet<string> assetNameSet
		{
			get;
			set;
		}
		
		public string dependency
		{
			get;
			set;
		}
		
		public float fileSize
		{
			get;
			set;
		}
	}
    public class Filter
    {
        public string Key;
        public ArrayList Data = new ArrayList();
    }

	public int GetVersion()
	{
		if (m_Version == 0)
        {
			m_Version = PlayerPrefs.GetInt("VersionAB", 0);
		}
		return m_Version;
	}
	
	public void SaveVersion()
    {
		PlayerPrefs.SetInt("VersionAB", m_Version);
		PlayerPrefs.Save();
	}
	public bool isReady
	{
		get
		{
			return m_assetDatabase != null;
		}
	}

	void Awake()
    {
		
		if (instance != null)
        {
			Destroy(this);
			return;	
		}
		
		instance = this;
		DontDestroyOnLoad(gameObject);
		
		m_abDownloader = new AssetBundleDownloader(m_debug);
        ResetDownloadUrl();
	}
	void OnDestroy()
    {
		m_abDownloader.Dispose();
		m_abDownloader = null;
	}
	
	void LateUpdate()
    {
		m_abDownloader.RemoveBundleForLongTimeNoAccess();
	}
	
	public void ClearURL()
    {
		m_downloadHostURL = string.Empty;
		m_databaseListFile = string.Empty;
	}

    public void ResetDownloadUrl()
    {
        var platform = System.IO.Path.AltDirectorySeparatorChar;

		m_downloadHostURL += platform;
#if UNITY_ANDROID
		m_downloadHostURL += "Android";
#elif UNITY_IPHONE
		m_downloadHostURL += "iOS";
#else
		m_downloadHostURL += "WebPlayer";
#endif
		m_downloadHostURL += platform;	
    }
	
	public void ClearReady()
    {
		m_assetDatabase = null;
	}
	
	// Converting 'assetPath' to 'assetName"
	
	string GetAssetName(string assetPath)
    {
		string assetName = assetPath.Replace('/', '_');
		return assetName;	
	}
	
	// get URL of the specific bundle
	string GetBoundleURL(string bundleName)
    {
		return m_downloadHostURL + bundleName + ".ab";
	}

    public void AddDownloadFilterData(string Key , string Name)
    {
        print("Key" + Key + " Name" + Name);
        if (string.IsNullOrEmpty(Key) || string.IsNullOrEmpty(Name))
            return;

        if (!m_DownloadFilterFile.ContainsKey(Key))
        {
            m_DownloadFilterFile[Key] = new Filter();
            m_DownloadFilterFile[Key].Key = Key;
        }
        m_DownloadFilterFile[Key].Data.Add(Name);
        if (m_debug)
            Debug.Log("Add Download Filter Data " + Key + " " + Name);
    }

    public void ClearNotDownloadFilterData()
    {
        m_DownloadFilterFile.Clear();
    }

    private bool IsFindFilterData(string bundle)
    {        
        Filter tmp = null;

        foreach (var data in m_DownloadFilterFile)
        {
            if (bundle.Contains(data.Key))
            {
                tmp = data.Value;
                break;
            }
        }

        //先找Key
        if (tmp == null)
            return true;

        foreach(var bd in tmp.Data)
        {
            if (bundle.Contains(tmp.Key + bd))
                return true;
        }

        return false;
    }
    #region the following methods are for preparing to load assets
	
	// initialize database for lazy-downloading
	public void Initialize(System.Action LoadingTextCallback = null)
	{
		if (string.IsNullOrEmpty(m_downloadHostURL) || string.IsNullOrEmpty(m_databaseListFile))
        {
            if (LoadingTextCallback != null)
                LoadingTextCallback();
			return;
		}

		CSDownloadData CDD = new CSDownloadData();
		CDD.m_FileName = m_databaseListFile;
		CDD.m_URL = m_downloadHostURL + m_databaseListFile;

		m_assetDatabase = null;

		m_LoadingTextCallback = LoadingTextCallback;

		CSLoadingWWWText.LoadTextFile(CDD, LoadingTextFinish);
	}
	
	// initialize database for lazy-downloading
	public void Initialize(string downloadHostURL, string databaseListFile)
	{
		m_downloadHostURL = downloadHostURL;
		m_databaseListFile = databaseListFile;
		Initialize();
	}
	
	// Pre-Loading all assets to local cache && call 'onWaiting' to check progress. 
	public void LoadAssetBundlesToLocal(System.Action<int, float> onWaiting)
	{
		StartCoroutine(RoutineLoadAssetBundlesToLocal(onWaiting));
	}
	
	// Pre-Loading dependent assetBundle to local cache for later loading sceneBundle or assetBundle. 
	public void LoadDependentAssetBundle(string bundleName, System.Action<bool> onLoaded)
	{
		string bundleURL = GetBoundleURL(bundleName);
		StartCoroutine(m_abDownloader.LoadDependentAssetBundle(bundleURL, m_defaultVersion,
				delegate(bool result)
				{
					if (onLoaded != null)
						onLoaded(result);						
				}));	
	}
	
	//async load asset
	public void AsyncLoadAsset(string assetPath, System.Action<Object> onLoaded)
	{
		this.AsyncLoadAsset<Object>(assetPath, onLoaded);
	}

	//async load asset
	public void AsyncLoadAsset<T>(string assetPath, System.Action<Object> onLoaded, bool checkDependency = true)
	{
		string assetName = GetAssetName(assetPath);
		
		int version = m_defaultVersion;
		string bundleName = GetBundleName(assetName);
		
		if (bundleName == null)
		{
			if (m_debug) Debug.Log(assetName + "'s bundle is not exist in index!");
			bundleName = assetName;
		}
		else
		{		
			if (checkDependency && !string.IsNullOrEmpty(m_assetDatabase[bundleName].dependency))
			{
				LoadDependentAssetBundle(m_assetDatabase[bundleName].dependency,
				delegate(bool result)
				{
					// parent bundle's called finished
					AsyncLoadAsset<T>(assetPath, onLoaded, false);
				});				
				return;
			}
			
			version = m_assetDatabase[bundleName].version;
		}
		
		string boundleURL = GetBoundleURL(bundleName);
		StartCoroutine(m_abDownloader.LoadAssetBundle(boundleURL, version,
				delegate(AssetBundle assetBundle)
				{
					// downloading is finished					
					if (assetBundle != null)
					{
						if (m_debug) Debug.Log("Loading " + assetName + " ...");
						
						Object asset = assetBundle.LoadAsset(assetName, typeof(T));
						
						if (asset != null && m_debug) Debug.Log(asset.name + "(" + asset.GetType() + ") has loaded!");
						
						if (onLoaded != null)
							onLoaded(asset);
					}
					else
					{
						if (onLoaded != null)
							onLoaded(null);
					}
				}));
	}

	public void NewAsyncLoadAsset(string assetPath, System.Action<Object> onLoaded)
    {
		this.NewAsyncLoadAsset<Object>(assetPath, onLoaded);
		return;	
	}
	
	public void NewAsyncLoadAsset<T>(string assetPath, System.Action<Object> onLoaded)
    {
		if (onLoaded == null)
			return;

        string assetName = GetAssetName(assetPath);

        string bundleName = GetBundleName(assetName);

        if (bundleName == null)
            bundleName = assetName;

        if (m_assetDatabase.ContainsKey(bundleName))
        {
            if (m_debug)
                Debug.Log(assetName + " load from assetboundle");

            AsyncLoadAsset(assetPath, onLoaded);
        }
        else
        {
            if (m_debug)
                Debug.Log(assetName + " load from resource");

            onLoaded(null);
        }
    }
	
	// load asset synchronously
	public int LoadAsset(string assetPath, out Object asset)
	{
		return this.LoadAsset<Object>(assetPath, out asset);
	}

	// load asset synchronously
	public int LoadAsset<T>(string assetPath, out Object asset)
	{
		string assetName = GetAssetName(assetPath);
		asset = null;	
		
		int version = m_defaultVersion;
		string bundleName = GetBundleName(assetName);
		
		if (bundleName == null)
		{
			if (m_debug) Debug.Log(assetName + "'s bundle is not exist in index!");
			
			bundleName = assetName;
		}
		else
		{
			version = m_assetDatabase[bundleName].version;
		}
		
		string boundleURL = GetBoundleURL(bundleName);
		AssetBundle assetBundle = null;
		float progress = 0;
		switch (m_abDownloader.LoadAssetBundle(boundleURL, version, out assetBundle, out progress))
		{
			case 0: 
				if (m_debug) Debug.Log("bundle(" + bundleName + ") has not loaded yet.");
				return 0;
				
			case -1:
				if (m_debug) Debug.Log("bundle(" + bundleName + ") loaded fail.");
				return -1;				
		}
		
		asset = assetBundle.LoadAsset(assetName, typeof(T));
		
		if (asset == null)
		{
			if (m_debug) Debug.Log(assetPath + " not exist!");
			return -1;
		}
		return 1;
	}
	
	// async load all asset in one assetBundle.
	public void AsyncLoadAllAssets(string bundleName, System.Action<Object[]> onLoaded, bool checkDependency = true)
	{
		// Get 'assetBundle URL' & 'version'
		int version = m_defaultVersion;
		if (m_assetDatabase.ContainsKey(bundleName))
		{
			if (checkDependency && !string.IsNullOrEmpty(m_assetDatabase[bundleName].dependency))
			{
				// Sequentially load 'Dependent-AssetBundle'
				LoadDependentAssetBundle(m_assetDatabase[bundleName].dependency,
					delegate(bool result)
					{
						// parent bundle's called finished
						AsyncLoadAllAssets(bundleName, onLoaded, false);
					});				
				return;
			}
			
			version = m_assetDatabase[bundleName].version;
		}
		
		string bundleURL = GetBoundleURL(bundleName);
		StartCoroutine(m_abDownloader.LoadAssetBundle(bundleURL, version,
				delegate(AssetBundle assetBundle)
				{
					Object[] assets = null;
					if (assetBundle != null)
					{
						// Load both dependent & main Assets
						assets = assetBundle.LoadAllAssets();
						m_abDownloader.ReleaseBundle(bundleURL);
					}
					
					if (onLoaded != null)
						onLoaded(assets);				
				}));
	}

	// async load whole scene
	public void AsyncLoadScene(string sceneName, System.Action<int, float> onWaiting)
    {
		string assetName = sceneName;
		int version = m_defaultVersion;
		string bundleName = GetBundleName(assetName);
		
		if (bundleName == null)
		{
			if (m_debug) Debug.Log(assetName + "'s bundle is not exist in index!");
			bundleName = assetName;
		}
		else
		{
			version = m_assetDatabase[bundleName].version;
		}
		
		string boundleURL = GetBoundleURL(bundleName);
		StartCoroutine(m_abDownloader.LoadAssetBundleNoCache(boundleURL, version,
				delegate(int result, float progress, AssetBundle assetBundle)
				{
					if (result == -1)
					{						
						if (onWaiting != null)
							onWaiting(-1, progress * 0.5f);
					}						
					else if (result == 0)
					{
						if (onWaiting != null)
							onWaiting(0, progress * 0.5f);
					}
					else
					{
						StartCoroutine(RoutineLoadScene(assetName, assetBundle, onWaiting));
					}						
				}));
	}
	
	public string GetBundleName(string assetName)
    {
		if (m_assetDatabase != null)
        {
			foreach (var assetList in m_assetDatabase)
            {
				if (assetList.Value.assetNameSet.Contains(assetName))
					return assetList.Key;	
			}
		}
		return null;	
	}

    public float GetBundleFileSizeOfAll()
    {
        float size = 0;
        if (m_assetDatabase != null)
        {
            foreach (var assetList in m_assetDatabase.Values)
            {
                size += assetList.fileSize;
            }

        }
        return size;
    }
	#endregion
	
	#region subordinate routines
	// Pre-Loading all assets to local cache && call 'onWaiting' to check progress. 
	IEnumerator RoutineLoadAssetBundlesToLocal(System.Action<int, float> onWaiting)
    {
		int amount = m_assetDatabase.Count;
		foreach (var pair in m_assetDatabase)
        {
			if (!string.IsNullOrEmpty(pair.Value.dependency))
			{
				++amount;	
			}
		}
		
		string bundleURL = null;
		float count = 0;
		foreach (var pair in m_assetDatabase)
        {
			// load dependent assetbundle
			if (!string.IsNullOrEmpty(pair.Value.dependency))
			{
                bundleURL = m_downloadHostURL + pair.Value.dependency + ".ab";

				yield return StartCoroutine(m_abDownloader.PreLoadAssetBundle(bundleURL, pair.Value.version,
					delegate(int result, float progress)
                    {
						if (onWaiting != null)
                        {
							onWaiting(0, (count + progress) / amount);
							if (result == 1)
								++count;
						}
					}));
			}
            bundleURL = m_downloadHostURL + pair.Key + ".ab";

            yield return StartCoroutine(m_abDownloader.PreLoadAssetBundle(bundleURL, pair.Value.version,
				delegate(int result, float progress)
                {
					if (onWaiting != null)
                    {						
						onWaiting(0, (count + progress) / amount);
						if (result == 1)
							++count;
					}
				}));
		}

		if (onWaiting != null)
			onWaiting(1, 1);		
	}
	
	// coroutine for loading level
	IEnumerator RoutineLoadScene(string sceneName, AssetBundle assetBundle, System.Action<int, float> onWaiting)
    {
		AsyncOperation ao = Application.LoadLevelAsync(sceneName);		
        ao.allowSceneActivation = false;
		
		while (ao.progress < 0.9f)
        {
			if (onWaiting != null)				
				onWaiting(0, 0.5f + ao.progress * 0.5f);
			yield return null;
		}
		
		if (onWaiting != null)
			onWaiting(1, 1);
		
		yield return null;
        ao.allowSceneActivation = true;
		assetBundle.Unload(false);
	}

	void LoadingTextFinish(CSDownloadData Data)
	{
		if (Data.m_WWW == null)
			return;

		string[] allLines = null;

		char[] newLine = { '\n', '\r' };
		allLines = Data.m_WWW.text.Split(newLine, System.StringSplitOptions.RemoveEmptyEntries);

		m_assetDatabase = new Dictionary<string, AssetList>();
		if (allLines != null && allLines.Length > 0)
		{
			string bName = null;
			int ver = 0;
			HashSet<string> assetNames = null;
			string dependency = null;
			float size = 0;

            bool IsAdd = true;
			
			char[] tabSplit = {'\t'};
			for (int j = 0; j < allLines.Length; ++j)
			{
				string[] tabSplitDatas = allLines[j].Split(tabSplit);

                if (tabSplitDatas[0] == "@default_version")
                {
                    m_Version = m_defaultVersion = int.Parse(tabSplitDatas[1]);
                }
				else if (tabSplitDatas[0] == "@bundle")
				{
					//存檔
					if (bName != null && bName != string.Empty)
						m_assetDatabase.Add(bName, new AssetList{version = ver, assetNameSet = assetNames, dependency = dependency, fileSize = size});

					bName = tabSplitDatas[1];

					if (tabSplitDatas.Length > 2)
					{
						size = float.Parse(tabSplitDatas[2], System.Globalization.CultureInfo.InvariantCulture);
					}

                    if (s_Language != null && bName == s_languageAB)
                    {
                        bName = bName + "_" + s_Language;
                    }

                    IsAdd = IsFindFilterData(bName);

                    if (m_debug)
                        Debug.Log(bName + " IsAdd :" + IsAdd);

                    if (IsAdd)
                    {
					    assetNames = new HashSet<string>();
                    }
                    else
                    {
                        bName = null;
                        assetNames = null;
                    }
				}

                if (IsAdd)
                {
				    if (tabSplitDatas[0] == "@version")
				    {
					    ver = int.Parse(tabSplitDatas[1]);
				    }
				    else if (tabSplitDatas[0] == "@scene" || tabSplitDatas[0] == "@asset")
				    {
					    assetNames.Add(tabSplitDatas[1]);
					    if (m_debug) Debug.Log("Adding " + tabSplitDatas[1] + " to index!");
				    }
				    else if (tabSplitDatas[0] == "@dependent_bundle")
				    {
					    dependency = tabSplitDatas[1];
				    }
                }
			}
			//存檔
			if (bName != null && bName != string.Empty)
				m_assetDatabase.Add(bName, new AssetList{version = ver, assetNameSet = assetNames, dependency = dependency, fileSize = size});
		}
		
		if (m_debug) Debug.Log("AssetLoader initialized!");

		if (m_LoadingTextCallback != null)
			m_LoadingTextCallback();
	}

	public float CheckDownloadFileSize()
    {
		float size = 0;
		if (m_assetDatabase != null)
        {
			foreach (var assetList in m_assetDatabase)
            {
                int Version = m_abDownloader.GetBundleVersionByName(assetList.Key);

                if (Version != assetList.Value.version)
                {
                    size += assetList.Value.fileSize;
                }
            }

		}
        return size;
	}

    public void ClearBundleVersion()
    {
        m_abDownloader.ClearBundleVersion();
    }
	#endregion
}
