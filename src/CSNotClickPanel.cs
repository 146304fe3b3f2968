/*
 * Exposes a click-blocking panel through s_instance; CSUIsManager shows it during panel fade-outs
 * and in BalckAndCanNotClick.
 */
using UnityEngine;

public class CSNotClickPanel : MonoBehaviour 
{
    public static CSNotClickPanel s_instance;

    [SerializeField]
    private UIPanel m_Panel;

    void Awake()
    {
        s_instance = this;
    }
        
    void Start()
    {
        SetVisible(false);
    }

    public void SetVisible(bool IsVisible)
    {
        m_Panel.gameObject.SetActive(IsVisible);
    }
}
