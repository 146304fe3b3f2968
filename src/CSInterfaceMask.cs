/*
 * Holds a single mask panel whose active state other code reads and sets through the static
 * instance.
 */
using UnityEngine;

public class CSInterfaceMask : MonoBehaviour {

    #region Singleton

    public static CSInterfaceMask s_instance;
    #endregion Singleton
    #region public Inspector
    public GameObject m_Panel;
    #endregion

    #region Unity Base function
    void Awake()
    {
        // Each Awake replaces the static instance with the newest mask.
        s_instance = this;
    }
    #endregion
    #region public function
    public bool GetVisible()
    {
        return m_Panel.activeSelf;
    }

    public void SetVisible(bool visible)
    {
        m_Panel.SetActive(visible);
    }
    #endregion
}
