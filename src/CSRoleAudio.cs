/*
 * Plays role voice clips through one audio source and records in PlayerPrefs which role IDs have
 * voice data. The record is one string of IDs, each followed by an underscore, such as
 * "1100001_1100003_". SaveRoleAudioData edits it, HasRoleAudioData and PlayRoleAudio check it, and
 * AddDownloadData turns it into asset loader filters. PlayAudio starts an asynchronous load, and
 * LoadFinish plays the clip when it arrives. Start must run before SetVolume or LoadFinish,
 * because they use m_NowAudio.
 */
using UnityEngine;

public class CSRoleAudio : MonoBehaviour
{
    private static string KeyRoleAudio = "RoleAudio";
    public static CSRoleAudio s_instance;
    

    AudioObject m_NowAudio;

    AudioClip m_NowClip;
    public AudioClip NowClip
    {
        get 
        {
            return m_NowClip;
        }
    }

	public string m_InitPath="Sound/RoleAudio";

    string m_PlaySoundName=string.Empty;

    void Awake()
    {
        s_instance = this;
    }

    void Start()
    {
        m_NowAudio = CSAudioManager.m_AudioManager.NewAudioObject("Role");
        // The listener's global volume does not scale this source; its level comes from the role
        // volume applied next.
        m_NowAudio.m_Source.ignoreListenerVolume = true;
        CSAudioManager.m_AudioManager.SetRoleAudioVolume(CSAudioManager.m_AudioManager.GetRoleAudio());

        // ID 1100001 is added to the record on each start if it is missing.
        if (!s_instance.HasRoleAudioData("1100001"))
        {
            s_instance.SaveRoleAudioData("1100001", true);
        }
    }

    /// <summary>
    /// 設定音量
    /// </summary>
    /// <param name="Volume">音量大小</param>
    public void SetVolume(float Volume)
    {
        m_NowAudio.m_Source.volume = Volume;
    }

    /// <summary>
    /// 停止角色聲音聲效
    /// </summary>
    public void Stop()
    {
        if (m_NowAudio == null)
        {
            return;
        }

        if (m_NowAudio.m_Source != null)
        {
            m_NowAudio.m_Source.Stop();
        }
        m_NowClip = null;
    }

    public void PlayRoleAudio(string SoundName, string RoleID)
    {
        if (!HasRoleAudioData(RoleID))
        {
            return;
        }
		// For example, RoleID 1100001 loads from Sound/RoleAudio/1100001 with the default
		// m_InitPath.
		string Path = m_InitPath + "/" + RoleID;
        PlayAudio(SoundName,Path);
    }

	/// <summary>
    /// 播放聲音
    /// </summary>
    /// <param name="SoundName"></param>
	public void PlayAudio(string SoundName, string Path="")
	{
       
		//檢查是否有開啟角色聲音
		if (!CSAudioManager.IsRoleAudio)
		{
			return;
		}
		
		//關閉當前聲音
		Stop();
		
		//未指定路徑時使用預設路徑
		if (Path == string.Empty)
		{
		    Path =  m_InitPath ;
		}
       
		// Remembers the latest request. LoadFinish plays a clip only if its name matches, so an
		// earlier load that finishes later is ignored.
		m_PlaySoundName = SoundName;
        Debug.Log(SoundName + " / " + Path);
        GameObject tempLoad=CSLoadingAudioObject.LoadPrefabAndInstanceByAsync(SoundName, Path, true, LoadFinish);

        tempLoad.transform.parent = gameObject.transform;
		
    }


    public void LoadFinish(AudioClip GO,string SoundName)
    {
        Debug.Log("G)=" + GO);
        // A failed load leaves the source stopped, since PlayAudio already called Stop.
        if (GO == null)
        {
            return;
        }
        Debug.Log(m_PlaySoundName + " " + SoundName);
        if (m_PlaySoundName == SoundName)
        {
            m_NowAudio.m_Source.clip = GO;
            m_NowAudio.m_Source.Play(); 
            m_NowClip = GO;
        }
    }

	public string GetAudioFilePath(string FileName)
	{
		// Checks folders 1100001 to 1100006 under a fixed Resources prefix rather than m_InitPath.
		// Returns the first folder name that holds the file, or an empty string if none does.
		for (int i = 1; i <= 6; i++)
		{
			string Path = "110000"+i.ToString();
			Object o = Resources.Load("Sound/RoleAudio/" + Path +"/"+ FileName);
			if (o != null)
			{
				return Path;
			}
		}
		
		return string.Empty;
	}

    /// <summary>
    /// 儲存角色語音
    /// </summary>
    /// <param name="RoleID">角色代號</param>
    /// <param name="Add">添加/移除</param>
    public void SaveRoleAudioData(string RoleID, bool Add)
    {
        if (Add)
        {
            if (HasRoleAudioData(RoleID))
            {
                return;
            }

            string oldData = GetRoleAudioData();

            // Appending keeps the trailing-underscore form: "1100001_" becomes "1100001_1100003_".
            oldData += RoleID + "_";

            PlayerPrefs.SetString(KeyRoleAudio, oldData);
            PlayerPrefs.Save();
        }
        else
        {
            if (!HasRoleAudioData(RoleID))
            {
                return;
            }
            string oldData = GetRoleAudioData();

            // Splitting "1100001_1100003_" leaves an empty last piece, which is skipped. Removing
            // 1100001 rebuilds the record as "1100003_".
            string []SplitOldData = oldData.Split('_');

            string FinalData = string.Empty;

            foreach (string s in SplitOldData)
            {
                if (!string.IsNullOrEmpty(s))
                {
                    if (!s.Equals(RoleID))
                    {
                        FinalData += s + "_";
                    }
                }
            }
            PlayerPrefs.SetString(KeyRoleAudio, FinalData);
            PlayerPrefs.Save();
        }
        
    }

    /// <summary>
    /// 角色語音是否存在
    /// </summary>
    /// <param name="RoleID">角色代碼</param>
    /// <returns>true=存在</returns>
    public bool HasRoleAudioData(string RoleID)
    {
        string RoleAudionData = GetRoleAudioData();

        if (RoleAudionData == string.Empty)
        {
            return false;
        }

        // True when the ID appears anywhere in the stored string.
        if (RoleAudionData.Contains(RoleID))
        {
            return true;
        }

        return false;
    }

	/// <summary>
    /// 獲得角色語音資料
    /// </summary>
    /// <returns></returns>
    public string GetRoleAudioData()
    {
        if (!PlayerPrefs.HasKey(KeyRoleAudio))
        {
            return string.Empty;
        }

        return PlayerPrefs.GetString(KeyRoleAudio);
    }

    /// <summary>
    /// 清除角色語音資料
    /// </summary>
    public void ClearRoleAudioData()
    {
        PlayerPrefs.DeleteKey(KeyRoleAudio);
    }

    public void AddDownloadData()
    {
        // Existing filters are cleared and rebuilt from the record; with nothing recorded, a
        // single "None" filter is added.
        AssetLoader.instance.ClearNotDownloadFilterData();
        string oldData = GetRoleAudioData();
        
        if (oldData==string.Empty)
        {
            AssetLoader.instance.AddDownloadFilterData("RoleAudio_","None");
        }
        else 
        {
            string[] Data = oldData.Split(new string[] { "_" }, System.StringSplitOptions.None);

            foreach (string s in Data)
            {
                AssetLoader.instance.AddDownloadFilterData("RoleAudio_", s);
            }
        }
    }
}
