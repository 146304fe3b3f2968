/*
 * Shows the full-screen loading panel with a random background, tip and character. SetVisible
 * toggles the panel and the optional version label, and refreshes the random content when showing.
 * SetText then chooses which of four loading indicators is visible from the message passed in.
 * Awake registers the instance and starts it hidden.
 */
using UnityEngine;
using System;
using InitScene;

public class CSInterfaceBattleLoading : MonoBehaviour
{
    #region Singleton
    public static CSInterfaceBattleLoading s_instance;
    #endregion
    #region private Inspector
    [SerializeField]
    private GameObject m_Panel;
    [SerializeField]
    private Texture[] m_TextureBgList;
    [SerializeField]
    private UITexture m_TextureBg;
    [SerializeField]
    private CSTexture m_TextureMax;
    [SerializeField]
    private CSTexture m_TextureMin;
    [SerializeField]
    private CSTexture m_TextureContent;
    [SerializeField]
    private UILabel m_MessageLabel;
    [SerializeField]
    private UILabel m_LoadingLabel;
    [SerializeField]
    private UITexture m_LoadingTexture;
    [SerializeField]
    private UITexture m_Loading_SettingData;
    [SerializeField]
    private UITexture m_Loading_PlayerData;
    #endregion Inspector
    #region public Inspector
    public UILabel m_Version;
    #endregion

    #region Unity Base function
    void Awake()
    {
        s_instance = this;
        // Starts hidden, so callers must call SetVisible(true, ...) to show it.
        SetVisible(false, null);
    }
    #endregion
    #region public function
    public bool IsVisible()
    {
        return m_Panel.activeSelf;
    }

    public void SetVisible(bool IsVisible, string Text = null, bool ShowVersion = false)
    {
        m_Panel.SetActive(IsVisible);
        // The version label is hidden on every call that does not ask for it, including hide
        // calls.
        if (ShowVersion)
        {
            m_Version.gameObject.SetActive(true);
            m_Version.text = CSCommonFunctionScript.GetVersion(false);
            
        }
        else
        {
            m_Version.gameObject.SetActive(false);
        }
        if (IsVisible)
        {
            SetText(Text);    
            // Integer Random.Range excludes its upper bound, so for a non-empty list the index
            // stays within 0..Length-1.
            m_TextureBg.mainTexture = m_TextureBgList[UnityEngine.Random.Range(0, m_TextureBgList.Length)];
            CSDatabase.MessageInfo vMessageInfo = CSDatabase.instance.GetRandomMessageInfo(CSDatabase.MessageInfoType.Loading);
            // A null tip or role leaves the previous tip text and textures in place.
            if (vMessageInfo != null)
            {
                m_MessageLabel.text = vMessageInfo.m_content;
                m_TextureContent.SetTexture(vMessageInfo.m_picture, "Texture/Loading");
            }
            CSDatabase.RoleInfo vRoleInfo = CSDatabase.instance.GetRandomRole();
            if (vRoleInfo != null)
            {
                // Both role textures come from the role's folder under Texture/Character: the
                // large one is named UI_RoleQ and the small one NPC.
                m_TextureMax.SetTexture("UI_RoleQ", "Texture/Character/" + vRoleInfo.m_id);
                m_TextureMin.SetTexture("NPC", "Texture/Character/" + vRoleInfo.m_id);
            }
        }
    }

    public void SetText(string Text)
    {
        // Text is compared with the localized strings, so callers must pass Localization.Get
        // results for the two dedicated images to appear. Exactly one of the four indicators ends
        // up active.
        if (Text == Localization.Get("LoadingSettingData"))
        {
            m_LoadingTexture.gameObject.SetActive(false);
            m_LoadingLabel.gameObject.SetActive(false);
            m_Loading_SettingData.gameObject.SetActive(true);
            m_Loading_PlayerData.gameObject.SetActive(false);
        }
        else if (Text == Localization.Get("LoadingPlayerData"))
        {
            m_LoadingTexture.gameObject.SetActive(false);
            m_LoadingLabel.gameObject.SetActive(false);
            m_Loading_SettingData.gameObject.SetActive(false);
            m_Loading_PlayerData.gameObject.SetActive(true);
        }
        else if (!String.IsNullOrEmpty(Text))
        {
            m_LoadingTexture.gameObject.SetActive(false);
            m_LoadingLabel.gameObject.SetActive(true);
            m_Loading_SettingData.gameObject.SetActive(false);
            m_Loading_PlayerData.gameObject.SetActive(false);

            // Any other non-empty text is shown as given in the label.
            m_LoadingLabel.text = Text;
        }
        else
        {
            // Null or empty text falls back to the generic loading image.
            m_LoadingTexture.gameObject.SetActive(true);
            m_LoadingLabel.gameObject.SetActive(false);
            m_Loading_SettingData.gameObject.SetActive(false);
            m_Loading_PlayerData.gameObject.SetActive(false);
        }
    }
    #endregion
}
