/*
 * Fades the base class's sprite to m_AlphaValue over m_Time after m_DelayTime; Reset restores the
 * alpha captured in the base Awake.
 */
using UnityEngine;

public class CSEffect_Alpha : CSEffect_Base {

    public float m_AlphaValue = 0.0f;

    public Holoville.HOTween.EaseType m_EaseType = Holoville.HOTween.EaseType.Linear;

    public override void Reset()
    {
        base.Reset();

        if (m_Object != null)
        {
            m_Object.alpha = m_InitAlpha;
        }
    }

    public override void Play()
    {
        base.Play();

        if (m_Object != null)
        {
            CSCommonFunctionScript.AlphaBlending(m_Object,m_Time,m_AlphaValue,null,m_DelayTime,m_EaseType);
        }
    }
}
