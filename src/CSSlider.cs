/*
 * Draws a fill bar by shifting a clipped panel's offset in proportion to a value from 0 to 1.
 * SetValue sets the target, and when IsDirect is true it jumps straight there. Otherwise
 * FixedUpdate moves the current value toward the target at m_Speed per second and redraws. A full
 * bar turns on an optional effect, and moving down plays an optional alpha effect.
 */
using UnityEngine;

public class CSSlider : MonoBehaviour {

    public float m_Speed = 1f;

    public bool m_IsRight = true;

    public UIPanel m_Panel;

    public GameObject m_FullEffect;

    public CSPlayEffect m_AlphaEffect;

    private float m_NowValue;

    private float m_TargetValue;

    private void Awake()
    {
        if (m_FullEffect != null)
        {
            m_FullEffect.SetActive(false);
        }
        // Starts empty: an offset of -width matches a value of 0 on a right-filling bar.
        m_Panel.clipOffset = new Vector2(-m_Panel.width, 0);
    }

    private void UpdateValue()
    {
        if (m_NowValue > 1)
        {
            m_NowValue = 1;
        }
        // For example, width 200 and value 0.25 give OffsetX 150. Values above 1 are clamped
        // first; values below 0 are not.
        float OffsetX = m_Panel.width * (1 - m_NowValue);

        if (m_IsRight == false)
        {
            m_Panel.clipOffset = new Vector2(OffsetX, 0);
        }
        else
        {
            m_Panel.clipOffset = new Vector2(-OffsetX, 0);
        }

        if (m_FullEffect != null)
        {
            if (m_NowValue == 1)
            {
                if (m_FullEffect.activeSelf == false)
                {
                    m_FullEffect.SetActive(true);
                }
            }
            else
            {
                if (m_FullEffect.activeSelf == true)
                {
                    m_FullEffect.SetActive(false);
                }
            }
        }   
    }

    public void SetValue(float Value, bool IsDirect)
    {
        m_TargetValue = Value;
        if (IsDirect == true)
        {
            m_NowValue = m_TargetValue;
            UpdateValue();
        }
    }





    private void FixedUpdate()
    {
        if (m_NowValue == m_TargetValue)
        {
            return;
        }

        if (m_TargetValue > m_NowValue)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so at speed 1 a move from
            // 0 to 1 takes one second. Any overshoot snaps to the target.
            m_NowValue += m_Speed * Time.deltaTime;
            if (m_NowValue > m_TargetValue)
            {
                m_NowValue = m_TargetValue;
            }
        }
        else
        {
            m_NowValue -= m_Speed * Time.deltaTime;
            if (m_NowValue < m_TargetValue)
            {
                m_NowValue = m_TargetValue;
            }
            if(m_AlphaEffect != null)
            {
                m_AlphaEffect.Play(null, false, float.MaxValue, true);
            }
        }
        UpdateValue();
    }
}
