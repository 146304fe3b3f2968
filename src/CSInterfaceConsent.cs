/*
 * Shows a consent panel whose tick icon stays hidden until the player accepts the game service
 * terms. Accepting saves "CheckGameService" in PlayerPrefs and shows CSNotClickPanel, then half a
 * second later fades the panel out and destroys this object.
 */
using UnityEngine;

public class CSInterfaceConsent : MonoBehaviour {

    [SerializeField]
    private UIPanel m_Panel;

    [SerializeField]
    private UISprite m_IconGameService;

    [SerializeField]
    private UILabel m_LabelGameService;
    


    void Start(){
        m_IconGameService.gameObject.SetActive(false);
        // The label text comes from the "GameService" entry of "UrlFile".
        m_LabelGameService.text = CSDatabase.instance.LoadTextData("GameService", "UrlFile", true);
    }


    public void ClickGameService()
    {
        m_IconGameService.gameObject.SetActive(true);
        CheckFinish();
    }

    public void ClickCancelGameService()
    {
        // This toggles the icon, so it can also turn acceptance on. CheckFinish only goes ahead
        // while the icon is visible.
        m_IconGameService.gameObject.SetActive(!m_IconGameService.gameObject.activeSelf);
        CheckFinish();
    }

    private void CheckFinish()
    {
        if (!m_IconGameService.gameObject.activeSelf)
            return;
        
        PlayerPrefs.SetString("CheckGameService", "true"); 
        PlayerPrefs.Save();
        CSNotClickPanel.s_instance.SetVisible(true);
        Invoke("ShowLoading",0.5f);
    }

    void ShowLoading()
    {
        CSUIsManager.s_PanelEffect(m_Panel, false, CloseFinish,true);
    }

    public void CloseFinish()
    {
        CSNotClickPanel.s_instance.SetVisible(false);
        Destroy(this.gameObject);
        // Destroy takes effect at the end of the frame, so gameObject is still usable on this
        // line.
        CSUIsManager.s_SetChildList(this.gameObject, false);
    }
}
