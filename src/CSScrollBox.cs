/*
 * Forwards NGUI press and drag events on this object to a linked CSScrollView, and skips them when
 * no view is linked or this object is inactive.
 */
using UnityEngine;

public class CSScrollBox : MonoBehaviour 
{
    [SerializeField]
    private CSScrollView m_ScrollView;

    // Use this for initialization
    void Start () 
    {
    }

    void OnPress(bool pressed)
    {
        if (m_ScrollView != null && NGUITools.GetActive(this))
            m_ScrollView.EventPress(pressed);
    }

    void OnDrag(Vector2 delta)
    {
        if (m_ScrollView != null && NGUITools.GetActive(this))
            m_ScrollView.EventDrag();
    }
}
