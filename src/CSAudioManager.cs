/*
 * Central audio hub: one component keeps two looping music sources for crossfading, a fixed pool
 * of one-shot sound slots, and per-role clip caches that fill asynchronously. Awake must run
 * first, since it sets the static instance and creates both music sources and the pool; Start then
 * applies the stored volume settings. The volume setters turn stored settings into source volumes
 * and toggle the static enable flags, and the play methods check those flags before taking a pool
 * slot. Update drives music crossfades and restarts music that has stopped. Pool slots are marked
 * busy when played and freed by a coroutine after the clip's length.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CSAudioManager : MonoBehaviour
{
    // Indexes of m_MusicList (0 battle, 5 lobby, 7 chapter choice).
    public enum AD_Type { InGameEnd = 5 }
    public static class BGMusicType { public const int InterfaceLogin = 1; }

    /// <summary>
    /// PlayerPrefs keys for the music, sound and role-voice settings; the Get methods seed each
    /// with 50 when it is absent, and the Set*Volume methods scale the value by 0.01.
    /// </summary>
    public static string CS_Music = "CS_VolumeMusic";
    public static string CS_Sound = "CS_VolumeSound";
    public static string CS_RoleAudio = "CS_VolumeRoleAudio";

    /// <summary>
    /// Static handle set in Awake; the most recently woken instance replaces any earlier one.
    /// </summary>
    public static CSAudioManager m_AudioManager;

    protected static AudioListener m_Listener;

    /// <summary>
    /// Copied into minDistance of each pooled source when Awake creates it, so later changes don't
    /// reach existing sources.
    /// </summary>
    public float m_MinFallOffRange = 30.0f;
    /// <summary>
    /// Pool size; when every slot is busy, GetUnusedAudioObject returns slot 0, and whatever that
    /// slot was playing is replaced.
    /// </summary>
    public int m_SoundTotalCount = 20;

    /// <summary>
    /// Static pool; m_IsUse marks a slot busy from the moment it is played until its clearing
    /// coroutine or a stop request.
    /// </summary>
    protected static AudioObject[] m_AudioObject;
    protected static Transform m_Cam;

    public AudioClip[] m_MusicList;
    public AudioClip[] m_SoundList;

    /// <summary>
    /// Ceilings for each channel that the stored setting scales: a setting of 50 gives 0.8 × 50 ×
    /// 0.01 = 0.4 music volume.
    /// </summary>
    public float m_InitMusicVolume = 0.8f;
    public float m_InitSoundVolume = 0.6f;
    public float m_InitRoleAudioVolume = 0.6f;

    /// <summary>
    /// Effective volumes after scaling; m_NowMusicVolume is the level that crossfades and restarts
    /// bring music to.
    /// </summary>
    public float m_NowMusicVolume;
    public float m_NowSoundVolume;
    public float m_NowRoleAudioVolume;

    /// <summary>
    /// Two sources let a new track fade in on one while the other fades out; m_CurrentMusicSource
    /// is the one left audible after a fade completes.
    /// </summary>
    protected AudioSource m_MusicSource1;
    protected AudioSource m_MusicSource2;
    protected AudioSource m_CurrentMusicSource;

    /// <summary>
    /// Last index passed to PlayMusic2, which EnableMusic replays; it starts at -1, which
    /// ChangeMusic's bounds check rejects.
    /// </summary>
    protected int m_CurrentMusicIndex = -1;

    protected static bool m_EnableMusic = true;
    protected static bool m_EnableSound = true;
    protected static bool m_EnableRoleAudio = true;

    protected GameObject m_ThisObj;

    /// <summary>
    /// Time.time at the start of a fade or a pause/play ramp; each ramp measures a one-second span
    /// from it.
    /// </summary>
    protected float m_Timer;
    protected bool m_IsFade = false;

    public Transform m_UICamera;
    public string[] m_RoleSoundName;

    /// <summary>
    /// Per-role clip caches keyed by role ID, filled by LoadSound and dropped by RemoveRoleSound.
    /// </summary>
    private Dictionary<string, RoleAudioObject> m_RoleSound = new Dictionary<string, RoleAudioObject>();

    public static bool IsMusic
    {
        get { return m_EnableMusic; }
    }

    public static bool IsSound
    {
        get { return m_EnableSound; }
    }

    public static bool IsRoleAudio
    {
        get { return m_EnableRoleAudio; }
    }

    void Awake()
    {
        m_AudioManager = this;

        m_ThisObj = gameObject;
        m_Cam = m_UICamera;

        m_MusicSource1 = m_ThisObj.AddComponent<AudioSource>();
        m_MusicSource1.loop = true;
        m_MusicSource1.playOnAwake = false;
        // ignoreListenerVolume keeps music out of AudioListener.volume, which SetSoundVolume uses
        // as the sound-effect level.
        m_MusicSource1.ignoreListenerVolume = true;

        m_MusicSource2 = m_ThisObj.AddComponent<AudioSource>();
        m_MusicSource2.loop = true;
        m_MusicSource2.playOnAwake = false;
        m_MusicSource2.ignoreListenerVolume = true;

        m_CurrentMusicSource = m_MusicSource1;

        m_AudioObject = new AudioObject[m_SoundTotalCount];

        for (int i = 0; i < m_SoundTotalCount; i++)
        {
            m_AudioObject[i] = NewAudioObject(i.ToString());
        }

        //建立角色語音腳本
        gameObject.AddComponent<CSRoleAudio>();
    }

    /// <summary>
    /// Builds one pool slot: a child GameObject named by its index, holding a non-looping source
    /// and parented under this object so it is destroyed along with it.
    /// </summary>
    public AudioObject NewAudioObject(string i)
    {
        GameObject nObj = new GameObject();
        nObj.name = "AudioSource" + i;

        AudioSource nAudioSrc = nObj.AddComponent<AudioSource>();
        nAudioSrc.playOnAwake = false;
        nAudioSrc.loop = false;

        nAudioSrc.minDistance = m_MinFallOffRange;

        Transform nT = nObj.transform;
        nT.parent = m_ThisObj.transform;

        AudioObject srMusic = new AudioObject(nAudioSrc, nT);

        return srMusic;
    }

    void Start()
    {
        // GetMusic and GetSound return int, so the int overloads run: they apply the settings, set
        // the enable flags and write the values back.
        SetMusicVolume(GetMusic());
        SetSoundVolume(GetSound());
    }

    void Update()
    {
        // During a fade, ratio climbs from 0 to 1 over one second after m_Timer; the current
        // source falls from m_NowMusicVolume while the other rises to it. For example, 0.25 s in
        // at volume 0.4, current = 0.3 and next = 0.1.
        if (m_IsFade)
        {
            // Resets the restart delay, so the stopped-source check below waits another 0.5 s
            // after a fade ends.
            m_AccTime = 0;
            float ratio = (Time.time - m_Timer) / 1f;
            
            if (m_CurrentMusicSource == m_MusicSource1)
            {
                m_CurrentMusicSource.volume = (m_NowMusicVolume - (ratio * m_NowMusicVolume));
                m_MusicSource2.volume = (ratio * m_NowMusicVolume);
            }
            else
            {
                m_CurrentMusicSource.volume = (m_NowMusicVolume - (ratio * m_NowMusicVolume));
                m_MusicSource1.volume = (ratio * m_NowMusicVolume);
            }

            // Once the second has passed, the old source stops and the roles swap, so the newly
            // faded-in source becomes current at full volume.
            if (ratio >= 1.0f)
            {
                m_IsFade = false;
                m_CurrentMusicSource.volume = 0;
                m_CurrentMusicSource.Stop();
                
                if (m_CurrentMusicSource == m_MusicSource1)
                {
                    m_CurrentMusicSource = m_MusicSource2;
                }
                else
                {
                    m_CurrentMusicSource = m_MusicSource1;
                }

                m_CurrentMusicSource.volume = m_NowMusicVolume;
            }
        }
        else
        {
            // Outside fades, once more than 0.5 s has built up with music enabled, a current
            // source that isn't playing is started at m_NowMusicVolume; this also starts a clip
            // that PlayMusic2 assigned without playing.
            if (m_EnableMusic)
            {
                m_AccTime += Time.deltaTime;
                if (m_AccTime > 0.5f)
                {
                    if (m_CurrentMusicSource.isPlaying == false)
                    {
                        m_CurrentMusicSource.Play();
                        m_CurrentMusicSource.volume = m_NowMusicVolume;
                    }
                }
            }
        }
    }

    /// <summary>
    /// With fade, puts the clip on the idle source at volume 0 and starts the timer that Update's
    /// fade uses; without fade, it swaps the clip on the current source directly. It plays only
    /// while music is enabled.
    /// </summary>
    protected void PlayMusic2(int index, bool fade)
    {
        if (fade)
        {
            m_IsFade = true;
            m_Timer = Time.time;

            if (m_CurrentMusicSource == m_MusicSource1)
            {
                m_MusicSource2.clip = m_MusicList[index];
                m_MusicSource2.volume = 0;
                if (m_EnableMusic)
                {
                    // The incoming source starts only if the current one isn't already on this
                    // clip; the sources still swap when the fade ends, and Update's restart check
                    // starts it later.
                    if(m_CurrentMusicSource.clip != m_MusicList[index])
                    {
                        m_MusicSource2.Play();
                    }
                }
            }
            else
            {
                m_MusicSource1.clip = m_MusicList[index];
                m_MusicSource1.volume = 0;
                if (m_EnableMusic)
                {
                    if (m_CurrentMusicSource.clip != m_MusicList[index])
                    {
                        m_MusicSource1.Play();
                    }
                }
            }
        }
        else
        {
            m_CurrentMusicSource.clip = m_MusicList[index];
            if (m_EnableMusic)
            {
                m_CurrentMusicSource.Play();
            }
        }
        m_CurrentMusicIndex = index;
    }

    protected void ProtectedPauseMusic()
    {
        // Runs only while music is disabled: it lowers the current source over one second from
        // m_Timer, calls itself again every 0.05 s until the volume reaches 0, then pauses.
        // Re-enabling music ends the loop.
        if (!m_EnableMusic)
        {
            float ratio = (Time.time - m_Timer) / 1f;
            m_CurrentMusicSource.volume = (m_NowMusicVolume - (ratio * m_NowMusicVolume));
            if (m_CurrentMusicSource.volume > 0)
            {
                Invoke("ProtectedPauseMusic", 0.05f);
            }
            else
            {
                m_CurrentMusicSource.Pause();
            }
        }
    }

    protected void ProtectedPlayMusic()
    {
        // Runs only while music is enabled: once the computed volume reaches m_NowMusicVolume, it
        // sets that level and plays; otherwise it retries every 0.05 s.
        if (m_EnableMusic)
        {
            float ratio = (Time.time - m_Timer) / 1f;
            m_CurrentMusicSource.volume = (m_NowMusicVolume + (ratio * m_NowMusicVolume));
            if (m_CurrentMusicSource.volume < m_NowMusicVolume)
            {
                Invoke("ProtectedPlayMusic", 0.05f);
            }
            else
            {
                m_CurrentMusicSource.volume = m_NowMusicVolume;
                m_CurrentMusicSource.Play();
            }
        }
    }

    protected void SetTimer()
    {
        m_Timer = Time.time;
    }

    public void PlayMusic()
    {
        // SetTimer must come first so the ramp's ratio counts from this call.
        SetTimer();
        ProtectedPlayMusic();
    }

    public void PauseMusic()
    {
        SetTimer();
        ProtectedPauseMusic();
    }
    /// <summary>
    /// Index last requested through ChangeMusic; int.MaxValue means none, so the first valid
    /// request goes through, and EnableMusic resets it to force a replay.
    /// </summary>
    int m_NowPlayIndex = int.MaxValue;

    public void ChangeMusic(int index, bool fade = true)
    {
        if (m_MusicList == null)
        {
            return;
        }

        if (index < 0 || index >= m_MusicList.Length)
        {
            return;
        }

        // A repeated request for the same index is ignored, so the track isn't restarted or faded
        // again.
        if (m_NowPlayIndex == index)
            return;

        m_NowPlayIndex = index;

        PlayMusic2(index, fade);       
    }

    /// <summary>
    /// Linear scan for the first free slot; when all are busy it returns 0 and the caller takes
    /// over slot 0.
    /// </summary>
    private int GetUnusedAudioObject()
    {
        for (int i = 0; i < m_AudioObject.Length; i++)
        {
            if (!m_AudioObject[i].m_IsUse)
            {
                return i;
            }
        }

        return 0;
    }

    public void PlaySound(AudioClip clip, Vector3 pos)
    {
        if (!m_EnableSound)
        {
            return;
        }

        // Moves the slot's transform to pos before playing, then frees the slot after the clip's
        // length.
        int index = GetUnusedAudioObject();
        m_AudioObject[index].m_IsUse = true;
        m_AudioObject[index].m_ThisT.position = pos;//設置播放位置
        m_AudioObject[index].m_Source.clip = clip;
        m_AudioObject[index].m_Source.Play();
        float Duration = m_AudioObject[index].m_Source.clip.length;
        StartCoroutine(ClearAudioObject(index, Duration));
    }

    public void PlaySound(AudioClip clip)
    {
        if (!m_EnableSound)
        {
            return;
        }

        if (clip == null)
        {
            return;
        }

        int index = GetUnusedAudioObject();
        m_AudioObject[index].m_IsUse = true;
        m_AudioObject[index].m_Source.clip = clip;
        m_AudioObject[index].m_Source.Play();
        float Duration = m_AudioObject[index].m_Source.clip.length;
        StartCoroutine(ClearAudioObject(index, Duration));
    }

    /// <summary>
    /// With PlayEnable, index picks a clip in m_SoundList and the result is the pool slot used;
    /// without it, index names a pool slot to stop and free, such as one returned earlier for a
    /// looping sound. int.MaxValue means nothing was played.
    /// </summary>
    protected int PlaySoundByIndex(bool PlayEnable, int index, bool LoopEnable = false)
    {
        if (m_SoundList == null)
        {
            return int.MaxValue;
        }

        // The bound depends on what index means: the sound-list length when playing, the pool size
        // when stopping.
        if (index < 0 || index >= (PlayEnable ? m_SoundList.Length : m_AudioObject.Length))
        {
            return int.MaxValue;
        }

        if (PlayEnable && m_SoundList[index] == null)
            return int.MaxValue;

        if (PlayEnable)
        {
            int id = GetUnusedAudioObject();
            m_AudioObject[id].m_IsUse = true;
            m_AudioObject[id].m_Source.clip = m_SoundList[index];
            m_AudioObject[id].m_Source.Play();
            // Looping sounds get no clearing coroutine, so their slot stays busy until a
            // PlayEnable=false call stops it.
            m_AudioObject[id].m_Source.loop = LoopEnable;
            float Duration = m_AudioObject[id].m_Source.clip.length;
            if (!LoopEnable)
            {
                StartCoroutine(ClearAudioObject(id, Duration));
            }

            return id;

        }
        else
        {
            m_AudioObject[index].m_IsUse = false;
            m_AudioObject[index].m_Source.loop = false;
            m_AudioObject[index].m_Source.Stop();
        }

        return int.MaxValue;
    }

    protected void PlaySoundByIndex(bool PlayEnable, int index, Vector3 pos, bool LoopEnable = false)
    {
        if (m_SoundList == null)
        {
            return;
        }

        if (index < 0 || index >= m_SoundList.Length)
        {
            return;
        }

        if (PlayEnable)
        {
            int id = GetUnusedAudioObject();
            m_AudioObject[id].m_IsUse = true;

            m_AudioObject[id].m_ThisT.position = pos;

            m_AudioObject[id].m_Source.clip = m_SoundList[index];
            m_AudioObject[id].m_Source.Play();
            m_AudioObject[id].m_Source.loop = LoopEnable;
            float Duration = m_AudioObject[id].m_Source.clip.length;

            if (!LoopEnable)
            {
                StartCoroutine(ClearAudioObject(id, Duration));
            }
        }
        else
        {
            m_AudioObject[index].m_IsUse = false;
            m_AudioObject[index].m_Source.loop = false;
            m_AudioObject[index].m_Source.Stop();
        }
    }

    /// <summary>
    /// A stop request passes even while sound is disabled, so looping slots can still be freed.
    /// </summary>
    public int PlaySound(bool PlayEnable, int index, bool LoopEnable = false)
    {
        if (!m_EnableSound && PlayEnable)
        {
            return int.MaxValue;
        }

        return PlaySoundByIndex(PlayEnable, index, LoopEnable);
    }

    /// <summary>
    /// Unlike the int-returning overload, this one also ignores stop requests while sound is
    /// disabled.
    /// </summary>
    public void PlaySound(bool PlayEnable, int index, Vector3 pos, bool LoopEnable = false)
    {
        if (!m_EnableSound)
        {
            return;
        }

        PlaySoundByIndex(PlayEnable, index, pos, LoopEnable);
    }

    IEnumerator SoundRoutine2D(int ID, float duration)
    {
        while (duration > 0)
        {
            // Keeps the slot at the camera position each frame.
            m_AudioObject[ID].m_ThisT.position = m_Cam.position;
            yield return null;
        }

        StartCoroutine(ClearAudioObject(ID, 0));
    }

    /// <summary>
    /// Waits the given seconds, then marks the slot free without stopping its source.
    /// </summary>
    IEnumerator ClearAudioObject(int ID, float duration)
    {
        yield return new WaitForSeconds(duration);
        m_AudioObject[ID].m_IsUse = false;
    }

    /// <summary>
    /// Sets the global listener volume, which scales every source except the music sources, which
    /// ignore it.
    /// </summary>
    public void SetSFXVolume(float val)
    {
        AudioListener.volume = val;
    }

    /// <summary>
    /// Sets both music sources directly, leaving m_NowMusicVolume, the enable flag and the stored
    /// setting untouched, so the next fade or restart brings back m_NowMusicVolume.
    /// </summary>
    public void SetMusicVolume(float val)
    {
        if (m_MusicSource1)
        {
            m_MusicSource1.volume = val;
        }
        if (m_MusicSource2)
        {
            m_MusicSource2.volume = val;
        }
    }

    public void SaveMusic(int Value)
    {
        SaveIntValue(CS_Music, Value);
    }

    /// <summary>
    /// Seeds 50 when the key is missing, so GetIntValue's fallback of 1 never applies here.
    /// </summary>
    public int GetMusic()
    {
        if(!PlayerPrefs.HasKey(CS_Music))
        {
            SaveMusic(50);
        }

        var TheReturn = GetIntValue(CS_Music);
        return TheReturn;
    }

    public void SaveSound(int Value)
    {
        SaveIntValue(CS_Sound, Value);
    }

    public int GetSound()
    {
        if (!PlayerPrefs.HasKey(CS_Sound))
        {
            SaveSound(50);
        }
        var TheReturn = GetIntValue(CS_Sound);
        return TheReturn;
    }

    public void SaveRoleAudio(int Value)
    {
        SaveIntValue(CS_RoleAudio, Value);
    }

    public int GetRoleAudio()
    {
        if (!PlayerPrefs.HasKey(CS_RoleAudio))
        {
            SaveRoleAudio(50);
        }
        var TheReturn = GetIntValue(CS_RoleAudio);
        return TheReturn;
    }

    public void SaveIntValue(string Type, int Value)
    {
        PlayerPrefs.SetInt(Type, Value);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Returns 1 for a missing key instead of PlayerPrefs' own default.
    /// </summary>
    public int GetIntValue(string Type)
    {
        if (!PlayerPrefs.HasKey(Type))
        {
            return 1;
        }
        int CloseOrOpen = PlayerPrefs.GetInt(Type);
        return CloseOrOpen;
    }

    /// <summary>
    /// A setting of 50 gives 0.6 × 50 × 0.01 = 0.3 on AudioListener.volume; a setting of 0 disables
    /// sound through EnableSound. The value is then saved.
    /// </summary>
    public void SetSoundVolume(int Value)
    {
        m_NowSoundVolume = m_InitSoundVolume * Value * 0.01f;
        AudioListener.volume = m_NowSoundVolume;
        if (m_NowSoundVolume == 0)
        {
            EnableSound(false);
        }
        else
        {
            EnableSound(true);
        }
        SaveSound(Value);
    }

    /// <summary>
    /// Returns early if the state doesn't change. Enabling plays every busy slot again; disabling
    /// stops them and frees the non-looping ones, while looping slots stay busy so that re-enabling
    /// resumes them.
    /// </summary>
    public void EnableSound(bool enable)
    {
        if (m_EnableSound == enable)
        {
            return;
        }

        m_EnableSound = enable;

        if (enable)
        {
            for (int i = 0; i < m_AudioObject.Length; i++)
            {
                if (m_AudioObject[i].m_IsUse)
                {
                    m_AudioObject[i].m_Source.Play();
                }
            }
        }
        else
        {
            for (int i = 0; i < m_AudioObject.Length; i++)
            {
                if (m_AudioObject[i].m_IsUse)
                {
                    m_AudioObject[i].m_Source.Stop();
                    if (!m_AudioObject[i].m_Source.loop)
                    {
                        m_AudioObject[i].m_IsUse = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same scaling as sound, but the result goes to the CSRoleAudio singleton that Awake adds;
    /// only the flag changes, and no sources are stopped.
    /// </summary>
    public void SetRoleAudioVolume(int Value)
    {
        m_NowRoleAudioVolume = m_InitRoleAudioVolume * Value * 0.01f;
        CSRoleAudio CSRoleAudio = CSRoleAudio.s_instance;
        CSRoleAudio.SetVolume(m_NowRoleAudioVolume);
        
        if (m_NowRoleAudioVolume == 0)
        {
            m_EnableRoleAudio = false;
        }
        else
        {
            m_EnableRoleAudio = true;
        }
        SaveRoleAudio(Value);
    }

    /// <summary>
    /// A setting of 100 gives 0.8 with m_InitMusicVolume at 0.8. It must run after Awake, which
    /// creates both sources.
    /// </summary>
    public void SetMusicVolume(int Value)
    {
        m_NowMusicVolume = m_InitMusicVolume * Value * 0.01f;
        m_MusicSource1.volume = m_NowMusicVolume;
        m_MusicSource2.volume = m_NowMusicVolume;
        if (m_NowMusicVolume == 0)
        {
            EnableMusic(false);
        }
        else
        {
            EnableMusic(true);
        }
        SaveMusic(Value);
    }

    /// <summary>
    /// Disabling switches both music AudioSource components off. Enabling switches them on and
    /// clears m_NowPlayIndex, so ChangeMusic replays the last track without a fade; if no track was
    /// ever chosen, index -1 fails the bounds check.
    /// </summary>
    public void EnableMusic(bool enable)
    {
        if (m_EnableMusic == enable)
        {
            return;
        }

        m_EnableMusic = enable;

        if (m_MusicSource1)
        {
            m_MusicSource1.enabled = enable;
        }

        if (m_MusicSource2)
        {
            m_MusicSource2.enabled = enable;
        }

        if (enable)
        {
            m_NowPlayIndex = int.MaxValue;
            ChangeMusic(m_CurrentMusicIndex, false);
        }
    }

    /// <summary>
    /// Seconds built up outside fades since the last fade; it gates Update's restart check.
    /// </summary>
    private float m_AccTime = 0;

    private RoleAudioObject GetRoleAudioObject(string RoleID)
    {
        if (!m_RoleSound.ContainsKey(RoleID))
            return null;

        return m_RoleSound[RoleID];
    }

    /// <summary>
    /// Creates a cache only for a new key and registers it before Load starts the async loads; an
    /// existing key keeps its clips and ignores the new list.
    /// </summary>
    public void LoadSound(string Path, string SoundKey, ArrayList SoundName)
    {
        if (!m_RoleSound.ContainsKey(SoundKey))
        {
            RoleAudioObject obj = new RoleAudioObject();
            m_RoleSound.Add(SoundKey, obj);
            obj.Load(Path, SoundKey, SoundName);
        }
    }

    //EnermyID
    public void LoadRoleSound(string RoleID)
    {
        // Copies the inspector name list into the ArrayList that RoleAudioObject.Load expects and
        // loads it under the Role folder.
        ArrayList SoundName = new ArrayList();
        foreach (var name in m_RoleSoundName)
        {
            SoundName.Add(name);
        }
        LoadSound("Role", RoleID, SoundName);
    }

    public void RemoveRoleSound(string RoleID)
    {
        RoleAudioObject obj = GetRoleAudioObject(RoleID);
        if (obj != null)
        {
            obj.Remove();
            m_RoleSound.Remove(RoleID);
        }
    }

    /// <summary>
    /// Plays a loaded role's cached clip through the pool; if the name isn't cached yet, it falls
    /// back to a clip of the same name in m_SoundList. Roles that aren't loaded play nothing.
    /// </summary>
    public void PlayRoleSound(string RoleID, string SoundName)
    {
        if (!m_EnableSound)
        {
            return;
        }

        RoleAudioObject obj = GetRoleAudioObject(RoleID);
        
        if (obj != null)
        {
            Debug.Log(RoleID +"sname" +SoundName);
            AudioClip ac = obj.GetSound(SoundName);
            // The enemyID key is written only the first time, so later roles don't overwrite it.
            if (!PlayerPrefs.HasKey("enemyID"))
            {
                PlayerPrefs.SetString("enemyID", "Sound/Role/" + RoleID + "/");
            }
            if (ac != null)
            {
                Debug.Log("XXXXXnnnnnnXXXXXXXXXXXXXXXXX");
                PlaySound(ac);
            }
            else 
            {
                FindSoundList(SoundName);
            }
        }
    }
    /// <summary>
    /// Linear search by clip name: the first match plays without looping, and no match logs a
    /// warning.
    /// </summary>
    private void FindSoundList(string SoundName) 
    {
        for (int i = 0; i < m_SoundList.Length; i++) 
        {
            if (m_SoundList[i].name == SoundName) 
            {
                PlaySound(true, i, false);
                return;
            }
        }
        Debug.LogWarning("can not found <<<"+ SoundName +">>>");
    }
}

/// <summary>
/// One pool slot: its source, the transform used for positioning, and the busy flag that the play
/// methods set and ClearAudioObject or the stop paths clear.
/// </summary>
[Serializable]
public class AudioObject
{
    public AudioSource m_Source;
    public bool m_IsUse;
    public Transform m_ThisT;

    public AudioObject(AudioSource src, Transform t)
    {
        m_Source = src;
        m_ThisT = t;
    }
}

/// <summary>
/// Per-role clip cache: Load starts one async load per name, LoadFinish retries missing clips from
/// the Other folder, and results land in m_Audio keyed by name.
/// </summary>
public class RoleAudioObject
{
    private string m_RoleID;
    private Dictionary<string, AudioClip> m_Audio = new Dictionary<string, AudioClip>();
    private string m_Path = "Sound/";

    /// <summary>
    /// Returns null until the async load for that name has finished.
    /// </summary>
    public AudioClip GetSound(string Name)
    {
        if (Name != null || Name != string.Empty)
        {
            if (!m_Audio.ContainsKey(Name))
                return null;
        }
        return m_Audio[Name];
    }

    public void Remove()
    {
        m_Audio.Clear();
    }

    public void Load(string Path, string RoleID, ArrayList Data)
    {		
        m_RoleID = RoleID;
        // With Path "Role", m_Path becomes Sound/Role/, and each clip then loads from
        // Sound/Role/<RoleID>.
        if (Path != string.Empty)
        {
            m_Path = m_Path + Path + "/";
        }
        if (Data != null)
        {
            foreach (string SoundName in Data)
            {
                CSLoadingAudioObject.LoadPrefabAndInstanceByAsync(SoundName, m_Path + m_RoleID, true, new Action<AudioClip, string>(this.LoadFinish));
            }
        }
    }
    public void LoadFinish(AudioClip GO, string SoundName)
    {
        if (GO == null)
        {
            // A clip that didn't load is tried again from the Other folder beside the role
            // folders, such as Sound/Role/Other.
            CSLoadingAudioObject.LoadPrefabAndInstanceByAsync(SoundName, m_Path + "Other", true, new Action<AudioClip, string>(LoadOtherFinish));
            return;
        }
        // For a duplicate name, the first clip to arrive is kept.
        if (m_Audio.ContainsKey(SoundName))
            return;
        m_Audio.Add(SoundName, GO);
    }
    public void LoadOtherFinish(AudioClip GO, string SoundName)
    {
        Debug.Log(m_RoleID + "sname2" + SoundName);
        if (!PlayerPrefs.HasKey("enemyID"))
        {
            PlayerPrefs.SetString("enemyID", "Sound/RoleAUdio/" + m_RoleID + "/");
        }
        if (GO == null)
        {
            Debug.Log( m_RoleID + "not found sound " + SoundName);
            return;
        }
        if (m_Audio.ContainsKey(SoundName))
            return;
        m_Audio.Add(SoundName, GO);
    }
}
