/*
 * Looks up the object's UIPanel in Awake and starts its panel effect through CSUIsManager at
 * Start.
 */
using UnityEngine;

public class CSInterfaceEffect : MonoBehaviour
{
    private UIPanel m_Panel;

    void Awake()
    {
        m_Panel = this.gameObject.GetComponent<UIPanel>();
    }

    // Use this for initialization
    void Start()
    {
        CSUIsManager.s_PanelEffect(m_Panel, true, null, true);
    }
}
