/*
 * Shows or hides m_GO. It starts hidden, Unity's visibility callbacks toggle it as this object's
 * renderer enters or leaves a camera view, and CheckVisible shows it for indexes up to
 * m_ShowNumber and hides it above that.
 */
using UnityEngine;

public class CSVisibleObject: MonoBehaviour
{
    public int m_ShowNumber = 50;
    public GameObject m_GO;
    void Awake()
    {
        this.OnBecameInvisible();
    }

    public void CheckVisible(int i)
    {
        if (i <= m_ShowNumber)
        {
            this.OnBecameVisible();
        }
        else
        {
            this.OnBecameInvisible();
        }
    }

    void OnBecameVisible()
    {
        if (m_GO != null)
        {
            m_GO.SetActive(true);
        }
    }

    void OnBecameInvisible()
    {
        if (m_GO != null)
        {
            m_GO.SetActive(false);
        }
    }
}
