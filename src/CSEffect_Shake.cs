/*
 * Shakes the sprite along m_ShakeDir with the given amplitude and period for m_Time after
 * m_DelayTime; Reset adds nothing to the base.
 */
using UnityEngine;

public class CSEffect_Shake : CSEffect_Base {

    public Vector3 m_ShakeDir;
    public float m_ShakeAmplitude;
    public float m_ShakePeriod;
    public Holoville.HOTween.EaseType m_EaseType = Holoville.HOTween.EaseType.Linear;

    public override void Reset()
    {
        base.Reset();
    }

    public override void Play()
    {
        if (m_Object != null)
        {
            CSCommonFunctionScript.Shake(m_Object.transform,m_Time,m_ShakeDir,m_ShakeAmplitude,m_ShakePeriod,null,m_DelayTime,m_EaseType);
        }
    }
}
