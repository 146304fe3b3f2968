/*
 * Screen for the current assassin chapter. Start loads the chapter picked in CSDataCenter, showing
 * its progress, description and boss images and switching between the battle button and the
 * finished banner. FixedUpdate counts down to the activity end time from the server clock and
 * mirrors the AP label from the basic-info bar. When time runs out, the timer shows an end message
 * and the battle button is hidden.
 */
using UnityEngine;
using System.Collections;

public class CSInterfaceAssassin : MonoBehaviour {

    #region 全域變數區
    //================================================================<顯示區>
    public static CSInterfaceAssassin s_instance;

    public CSInterfaceAsnInfo m_AsnInfo;

    public UILabel Lab_AP;
    public UILabel m_ChapterProgress;
    public UILabel m_ChapterDescript;
    public UILabel m_Timer;
    public GameObject m_BattleBtn;
    public GameObject m_FinishBanner;
    public UITexture m_BossPic;
    public UITexture m_BossLogo_L;
    public UITexture m_BossLogo_S;
    public UITexture m_BossLogo_R;
    public UITexture m_BossWarn;

    /// <summary>
    /// Countdown state: _EndTime is set once by LoadChapterData, and _TimeCount stops the countdown
    /// once it reaches zero.
    /// </summary>
    private long _NowServerTime;
    private long _EndTime;
    private bool _TimeCount = false;
    private CSDatabase.ChapterInfo _CInfo;
    #endregion

    void Awake() {
        // Static access for other scripts; cleared again in OnDestroy.
        s_instance = this;
    }
    void Start()
    {
        LoadChapterData();
    }
    void OnDestroy() {
        s_instance = null;
        // Music and message changes are skipped while the application quits.
        if (!CSGameApplication.isQuitting)
        {
            CSAudioManager.m_AudioManager.ChangeMusic(CSData.Music.Final5, true);
            CSMessageItem.s_instance.OnMessageHide();
        }
    }
    void FixedUpdate() {
        CheckEndTime();
        // Copies the AP text every fixed step, so this label follows the basic-info bar.
        Lab_AP.text = CSInterfaceBasicInfo.s_instance.Lab_AP.text;
    }

    //================================================================<一般 Function>
    public void LoadChapterData()
    {
        _CInfo = new CSDatabase.ChapterInfo();
        // A chapter ID with no entry leaves _CInfo null, and the screen returns at once.
        _CInfo = CSDatabase.instance.GetChapterInfoById(CSDataCenter.s_instance.m_NowAsnChapter);
        if (_CInfo == null)
        {
            print("沒有關卡資料");
            OnReturnClick();
            return;
        }
        m_AsnInfo.SetData(_CInfo, CSDataCenter.s_instance.m_NowAsnProgress);
        int Progress = CSDataCenter.s_instance.m_NowAsnProgress;
        // Progress is shown one higher once the chapter is finished; for example, progress 3 with
        // m_AsnFinished shows 4.
        if (CSDataCenter.s_instance.m_AsnFinished) Progress ++;
        m_ChapterProgress.text = Progress.ToString();
        m_ChapterDescript.text = _CInfo.m_Description;
        _EndTime = CSDataCenter.s_instance.m_NowAsnActivity.m_TimeEnd;
        // Enables CheckEndTime's countdown against the current activity's end time.
        _TimeCount = true;

        m_BattleBtn.SetActive(!CSDataCenter.s_instance.m_AsnFinished);
        m_FinishBanner.SetActive(CSDataCenter.s_instance.m_AsnFinished);

        // Boss images are downloaded only when the chapter has an icon name.
        if (!string.IsNullOrEmpty(_CInfo.m_Icon))
        {
            StartCoroutine(LoadImage());
        }
        CSInterfaceBasicInfo.s_instance.OnBasicDisplay(BASICINFO.ALL_RETURN);
        CSCharManager.instance.SetRoleLightActive(ROLE_LIGHT.NULL);
        CSInterfaceBattleLoading.s_instance.SetVisible(false);
    }
    public IEnumerator LoadImage()
    {
        // Three sequential downloads: the icon name itself, then with "_logo" and "_warn"
        // appended. Each texture is applied only if the download filled the matching CSDataCenter
        // field.
        yield return StartCoroutine(CSDataCenter.s_instance.AsnDownloadImages(_CInfo.m_Icon, "BossImage"));
        if (CSDataCenter.s_instance.m_BossImage != null)
        {
            m_BossPic.mainTexture = CSDataCenter.s_instance.m_BossImage;
        }

        yield return StartCoroutine(CSDataCenter.s_instance.AsnDownloadImages(_CInfo.m_Icon + "_logo", "BossLogo"));
        if (CSDataCenter.s_instance.m_BossLogo != null)
        {
            // The one logo texture is used on all three logo widgets.
            m_BossLogo_L.mainTexture = CSDataCenter.s_instance.m_BossLogo;
            m_BossLogo_S.mainTexture = CSDataCenter.s_instance.m_BossLogo;
            m_BossLogo_R.mainTexture = CSDataCenter.s_instance.m_BossLogo;
        }

        yield return StartCoroutine(CSDataCenter.s_instance.AsnDownloadImages(_CInfo.m_Icon + "_warn", "BossWarn"));
        if (CSDataCenter.s_instance.m_BossWarn != null)
        {
            m_BossWarn.mainTexture = CSDataCenter.s_instance.m_BossWarn;
        }
    }

    public void OnReturnClick()
    {
        CSInterfaceBasicInfo.s_instance.OnReturnClick();
    }
    public void CheckEndTime()
    {
        // Nothing updates until m_PKHallRoad exists to supply the server time.
        if (CSDataCenter.m_PKHallRoad == null)
        {
            return;
        }
        if (_TimeCount)
        {
            _NowServerTime = CSDataCenter.m_PKHallRoad.GetNowTime();
            // Remaining time is the end time minus the server's current time, clamped at zero.
            long RemainTime = _EndTime - _NowServerTime;
            if (RemainTime <= 0)
            {
                RemainTime = 0;
            }

            if (RemainTime > 0)
            {
                string s = CSCommonFunctionScript.TimeLongToStringCht(RemainTime);
                // Time is formatted by TimeLongToStringCht and wrapped in an NGUI yellow colour
                // tag.
                m_Timer.text = Localization.Get("RankEndTime") + ":[ffff00ff]" + s + "[-]";
            }
            else
            {
                m_Timer.text = Localization.Get("getItemActivityReward_-3");
                m_BattleBtn.SetActive(false);
                _TimeCount = false;
            }
        }
    }
}
