/*
 * Shows a battle loading screen and runs a caller's callback once a random role has been
 * presented. Show stores the callback statically and asks the UI manager to load the screen. Start
 * then picks a random role and loads its texture. When the texture arrives, LoadTextureOK shows
 * one random panel and the role's name, and ShowFinish fires the callback half a second later.
 * Hide destroys the screen and clears the static instance.
 */
using UnityEngine;

public class CSInterfaceLoadingBattle : MonoBehaviour
{
    [SerializeField]
    GameObject[] m_Panel;
    [SerializeField]
    CSTexture m_Texture;
    [SerializeField]
    UILabel m_NameLabel;
    static System.Action s_Callback;
    public static CSInterfaceLoadingBattle s_instance = null;

    //=====================================================================
    // Init
    //=====================================================================
    static public void Show(System.Action Callback)
    {
        // The callback is static because it is stored before any instance exists; ShowFinish runs
        // it at most once and then clears it.
        s_Callback = Callback;
        string Path = "InterfaceLoadingBattle";
        CSUIsManager.s_LoadChildUI(Path, null);
    }
    void Awake()
    {
        s_instance = this;
    }

    CSDatabase.RoleInfo m_RoleInfo;

    void Start()
    {
        m_RoleInfo = CSDatabase.instance.GetRandomRole();
        m_NameLabel.text = string.Empty;
        if (m_RoleInfo != null)
        {
            m_Texture.SetTexture("Role_Q", "Texture/Character/" + m_RoleInfo.m_id, -1, LoadTextureOK);
        }
    }
    void LoadTextureOK()
    {
        foreach (var Obj in m_Panel)
            Obj.SetActive(false);
        // Every panel is switched off first so that only one stays visible, chosen by the int
        // Random.Range whose upper bound is exclusive.
        m_Panel[Random.Range(0, m_Panel.Length)].SetActive(true);
        var behavior = CSRoleSettingData.GetRoleDataByID(m_RoleInfo.m_id);
        if (behavior != null)
        {
            m_NameLabel.color = behavior.m_RoleColor;
        }
        m_NameLabel.text = m_RoleInfo.m_name;
        Invoke("ShowFinish", 0.5f);
    }
    //================================================================
    // Show
    //================================================================
    void ShowFinish()
    {
        if (s_Callback != null)
        {
            s_Callback();
            s_Callback = null;
        }
    }
    public void Hide()
    {
        Destroy(gameObject);
        CSUIsManager.s_SetChildList(gameObject, false);
        s_instance = null;
    }
}
