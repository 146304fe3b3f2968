/*
 * Progress screen while a role's audio asset bundles download to local storage. Show records the
 * role ID and loads this UI only when asset bundles are in use, and Start reads that ID for the
 * portrait and starts the loader. The bundle loader's callback drives the slider and percentage.
 * Full success closes the screen after 0.2 seconds, while a one-second Invoke loop animates the
 * trailing dots of the note text.
 */
using UnityEngine;

public class CSInterfaceDownloadRileAudio : MonoBehaviour {
    public CSTexture m_Texture;
    public UILabel m_LoadingText;
    public UISlider m_Slider;
    public UILabel m_LoadingNoteText;

    private int m_Acc = 0;

    /// <summary>
    /// Must be set by Show before this object starts, because Start reads it.
    /// </summary>
    public static string s_RoleID;
    public static void Show(string RoleID)
    {
        s_RoleID = RoleID;

        if (CSSceneManager.s_instance.m_UseAssetBoundle) {
            CSUIsManager.s_LoadChildUI("InterfaceDownloadRoleAudio");
        }
    }

    void Start()
    {
        m_Texture.SetTexture("NPC", "Texture/Character/" + s_RoleID, -1, null);
        m_LoadingText.text = "0.00%";
        m_Slider.value = 0.0f;

        // The ready state is cleared and this role's audio download is queued before the loader
        // initialises and copies bundles to local storage.
        AssetLoader.instance.ClearReady();
        CSRoleAudio.s_instance.AddDownloadData();
        AssetLoader.instance.Initialize(delegate {
			AssetLoader.instance.LoadAssetBundlesToLocal(OnLoadBundlesToLocalFinished);
			return;
		});

        UpdateTime();
    }

    void UpdateTime()
    {
        // m_Acc cycles 1, 2, 3, 0, so the note gains one to three dots and then none, once per
        // second.
        m_Acc++;
        if (m_Acc > 3)
        {
            m_Acc = 0;
        }

        string fullstr = Localization.Get("DownloadRoleAudio");
        for (int i = 0; i < m_Acc; i++)
        {
            fullstr += ".";
        }
        m_LoadingNoteText.text = fullstr;
        Invoke("UpdateTime", 1.0f);
    }

    void OnLoadBundlesToLocalFinished(int Result, float Progress)
    {
        // Only Result 1 together with full progress counts as finished; otherwise the callback
        // just updates the bar. For example, 0.4567 shows "45.67%".
        if (Result == 1 && Progress >= 1.0f)//Loading Success
        {
            Progress = 1.0f;
            Invoke("WaitLoadingFinish", 0.2f);
        }

        UpdateValue(Progress);
    }

    void UpdateValue(float Progress)
    {
        m_Slider.value = Progress;
        m_LoadingText.text = (Progress*100.0f).ToString("F2") + "%";
    }

    void WaitLoadingFinish()
    {
        UpdateValue(1.0f);

        // Unity delays destruction until the end of the frame, so the two calls below still run on
        // this object.
        Destroy(this.gameObject);
        CSUIsManager.s_SetChildList(this.gameObject, false);
        CSNotClickPanel.s_instance.SetVisible(false);
    }
}
