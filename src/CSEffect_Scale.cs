/*
 * Tweens the sprite's local scale to m_Scale over m_Time after m_DelayTime; Reset restores the
 * scale captured in the base Awake.
 */
using UnityEngine;

public class CSEffect_Scale : CSEffect_Base {

    public Vector3 m_Scale;
    public Holoville.HOTween.EaseType m_EaseType = Holoville.HOTween.EaseType.Linear;

    public override void Reset()
    {
        base.Reset();

        if (m_Object != null)
        {
            m_Object.transform.localScale = m_InitScele;
        }
    }

    public override void Play()
    {
        // 執行動畫
        base.Play();
        
        if (m_Object != null)
        {
            CSCommonFunctionScript.LocalScaleTo(m_Object.transform,m_Scale,m_Time,m_EaseType,null,m_DelayTime);
        }
        
        // 執行動畫後的動作
        Invoke("PlayFunction",m_DelayTime);
    }

    /// <summary>
    /// Called by Invoke after m_DelayTime, so the target is told when the scaling starts, not when
    /// it finishes.
    /// </summary>
    void PlayFunction()
    {
        if (m_TargetObject != null)
        {
            m_TargetObject.SendMessage(m_FunName);
        }
    }
}
