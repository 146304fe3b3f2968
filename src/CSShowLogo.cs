/*
 * Start screen that settles the language, then hands over to the download interface and destroys
 * itself once that interface has loaded.
 */
using UnityEngine;

public class CSShowLogo : MonoBehaviour
{
    public UIPanel m_LanguagePanel;

    private void Start()
    {
        m_LanguagePanel.gameObject.SetActive(false);
        
        Debug.LogError("devuser CSSceneManager.s_instance.m_IsSelectLanguage -->");
        // When language selection is off, it goes straight on. Otherwise a first play shows the
        // picker and waits for a Select button, and a later play reuses the stored choice.
        if (!CSSceneManager.s_instance.m_IsSelectLanguage)
        {
            ShowDownload();
        }
        else
        {
            if (CSSceneManager.s_IsFirstTimePlay)
            {
                m_LanguagePanel.gameObject.SetActive(true);
            }
            else
            {
                // PlayerPrefs.GetInt returns 0 when the key is missing.
                SetLanguage((CSSceneManager.CSLanguage)PlayerPrefs.GetInt("GameLanguage"));                
            }
            
        }
    }

    private void ShowDownload()
    {
        CSSceneManager.s_instance.SetLanguage();

        // With the movie on, EndFinish is scheduled 0.5 seconds later through Invoke.
        if (CSSceneManager.s_instance.m_ShowMovie)
        {
            Handheld.PlayFullScreenMovie("Video_OP_2b.mp4", Color.white, FullScreenMovieControlMode.Hidden);
            Invoke("EndFinish", 0.5f);
        }
        else
        {
            EndFinish();
        }
    }

    void EndFinish()
    {
        // Loads the download prefab asynchronously under CSUIsManager.s_UIAttach; LoadFinish then
        // removes this object.
        CSLoadingGameObject.LoadPrefabAndInstanceByAsync("InterfaceDownload", "NotAsserBoundlePanels", false, LoadFinish, CSUIsManager.s_UIAttach);
    }

    void LoadFinish(GameObject Panel)
    {
        Destroy(this.gameObject);
    }

    void SetLanguage(CSSceneManager.CSLanguage Language)
    {
        Debug.LogError("devuser Language --> " + Language.ToString());
        // Saved under GameLanguage, the key Start reads when it is not a first play.
        PlayerPrefs.SetInt("GameLanguage", (int)Language);
        CSSceneManager.s_instance.m_Language = Language;

        ShowDownload();
    }
    
    public void SelectEn()
    {
        SetLanguage(CSSceneManager.CSLanguage.English);
    }

    public void SelectCht()
    {
        SetLanguage(CSSceneManager.CSLanguage.TraditionalChinese);
    }

    public void SelectChs()
    {
        SetLanguage(CSSceneManager.CSLanguage.SimpleChinese);
    }
    
}
