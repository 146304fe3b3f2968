/*
 * Keeps a waiting panel reachable through the static s_instance; Start hides the object, and
 * SetVisible switches only the panel.
 */
using UnityEngine;

public class CSMessageWaitServer : MonoBehaviour
{
    public static CSMessageWaitServer s_instance;
    public UIPanel m_Panel;

    void Awake()
    {
        s_instance = this;
    }
    
    void Start()
    {
        this.gameObject.SetActive(false);
    }

    public void SetVisible(bool IsVisible)
    {
        m_Panel.gameObject.SetActive(IsVisible);
    }
}
