/*
 * Moves the object's local position back and forth without end, between where it starts and an end
 * point offset from there. When m_IsAutoPlay is set, Start schedules MoveStart after m_DelayTime;
 * OnDestroy and MoveStop kill the HOTween tweens on the transform.
 */
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// 上下移動
/// </summary>
public class CSMoveEffect : MonoBehaviour
{
    
    /// <summary>
    /// 移動量
    /// </summary>
    public float m_Move;

    /// <summary>
    /// 是否自動播放
    /// </summary>
    public bool m_IsAutoPlay;

    /// <summary>
    /// 是否右
    /// </summary>
    public bool m_IsRight;

    /// <summary>
    /// 自動播放延遲時間
    /// </summary>
    public float m_DelayTime;

    /// <summary>
    /// 反向
    /// </summary>
    public bool m_Inverse;

    /// <summary>
    /// 往返時間
    /// </summary>
    public float m_BlendingTime = 0.45f;

	/// <summary>
	/// 移動方向
	/// </summary>
	public Vector3 m_MoveDir = Vector3.zero;
	void Start()
    {
        if (m_IsAutoPlay)
        {
            Invoke("MoveStart", m_DelayTime);
        }
    }

    void OnDestroy()
    {
        MoveStop();
    }

    /// <summary>
    /// 移動關閉
    /// </summary>
    public void MoveStop()
    {
        HOTween.Kill(transform);
    }

    /// <summary>
    /// 移動啟動
    /// </summary>
    public void MoveStart()
    {
        Vector3 endPos = transform.localPosition;
		// A nonzero m_MoveDir takes priority over m_Move, m_IsRight and m_Inverse. Otherwise
		// m_Move is applied along y, or along x when m_IsRight is set, and m_Inverse negates it:
		// m_Move 10 with m_Inverse set gives y minus 10.
		if (m_MoveDir != Vector3.zero) 
		{
			endPos += m_MoveDir;
		} 
		else
		if (!m_IsRight)
        {
            if (!m_Inverse)
            {
                endPos.y += m_Move;
            }
            else
            {
                endPos.y -= m_Move;
            }
        }
        else 
        {
            if (!m_Inverse)
            {
                endPos.x += m_Move; 
            }
            else 
            {
                endPos.x -= m_Move;
            }
        }

        TweenParms parms = new TweenParms();
        parms.AutoKill(true);
        parms.Prop("localPosition", endPos);
        // A count of -1 loops forever, and Yoyo plays each loop back toward the start, so each leg
        // takes m_BlendingTime seconds.
        parms.Loops(-1, LoopType.Yoyo);
        HOTween.To(transform, m_BlendingTime, parms);
    }
}
