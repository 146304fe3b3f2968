/*
 * Tweens the sprite's local position to m_Pos over m_Time after m_DelayTime; Reset puts it back at
 * the position captured in the base Awake.
 */
using UnityEngine;
using Holoville.HOTween;

public class CSEffect_Move : CSEffect_Base {

	public Vector3 m_Pos;
    public EaseType m_EaseType = EaseType.Linear;

    public override void Reset()
    {
        base.Reset();

        if (m_Object != null)
        {
            m_Object.transform.localPosition = m_InitPos;
        }
    }

    public override void Play()
    {
        // 執行動畫
        base.Play();
        if (m_Object != null)
        {
            CSCommonFunctionScript.LocalMoveTo(m_Object.transform,m_Pos,m_Time,m_EaseType,null,m_DelayTime);
        }
        
        // 執行動畫後的動作
        Invoke("PlayFunction",m_DelayTime);
    }

    /// <summary>
    /// Runs after m_DelayTime, so m_FunName is sent as the move begins rather than when it ends.
    /// </summary>
    void PlayFunction()
    {
        if (m_TargetObject != null)
        {
            m_TargetObject.SendMessage(m_FunName);
        }
    }
    
}
