/*
 * Tweens the sprite's local rotation toward m_Rotate over m_Time after m_DelayTime; Reset restores
 * the rotation captured in the base Awake. Unlike the move and scale effects, it sends no message
 * to m_TargetObject.
 */
using UnityEngine;

public class CSEffect_Rotate : CSEffect_Base {

    public Vector3 m_Rotate;
    public Holoville.HOTween.EaseType m_EaseType = Holoville.HOTween.EaseType.Linear;

    public override void Reset()
    {
        base.Reset();

        if (m_Object != null)
        {
            m_Object.transform.localRotation = m_InitRotate;
        }
    }

    public override void Play()
    {
        // 執行動畫
        base.Play();

        if (m_Object != null)
        {
            CSCommonFunctionScript.LocalRotateTo(m_Object.transform,m_Rotate,m_Time,m_EaseType,null,m_DelayTime);
        }        
    }
}
