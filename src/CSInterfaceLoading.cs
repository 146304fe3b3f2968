/*
 * Plain loading panel with a random background, tip and character, without the text modes or
 * version label of the battle loading screen. Awake registers the instance and hides the panel,
 * and each SetVisible(true) picks new random content.
 */
using UnityEngine;

public class CSInterfaceLoading : MonoBehaviour
{
    #region Singleton

    public static CSInterfaceLoading s_instance;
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
    #endregion

    #region Unity Base function
    void Awake()
    {
        s_instance = this;
        SetVisible(false);
    }
    #endregion
    #region public function
    public bool GetVisible()
    {
        return m_Panel.activeSelf;
    }

    public void SetVisible(bool IsVisible)
    {
        m_Panel.SetActive(IsVisible);
        if (IsVisible)
        {
            // The exclusive upper bound of integer Random.Range keeps the index inside the list.
            m_TextureBg.mainTexture = m_TextureBgList[UnityEngine.Random.Range(0, m_TextureBgList.Length)];
            CSDatabase.MessageInfo vMessageInfo = CSDatabase.instance.GetRandomMessageInfo(CSDatabase.MessageInfoType.Loading);
            Debug.Log("XXXXXXXXXXXXXXXXXXX");
            // When no tip or role is returned, the previous tip text and textures stay.
            if (vMessageInfo != null)
            {
                m_MessageLabel.text = vMessageInfo.m_content;
                m_TextureContent.SetTexture(vMessageInfo.m_picture, "Texture/Loading");
            }
            Debug.Log("ZZZZZZZZZZZZZZZZZZZZZ");
            CSDatabase.RoleInfo vRoleInfo = CSDatabase.instance.GetRandomRole();
            if (vRoleInfo != null)
            {
                m_TextureMax.SetTexture("UI_RoleQ", "Texture/Character/" + vRoleInfo.m_id);
                m_TextureMin.SetTexture("NPC", "Texture/Character/" + vRoleInfo.m_id);
            }
        }
    }

    #endregion
}
