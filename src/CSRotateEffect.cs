using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// 往返旋轉
/// </summary>
public class CSRotateEffect : MonoBehaviour
{
    
    /// <summary>
    /// 是否自動播放
    /// </summary>
    public bool m_IsAutoPlay;
         
    /// <summary>
    /// 自動播放延遲時間
    /// </summary>
    public float m_DelayTime;

    /// <summary>
    /// 往返時間
    /// </summary>
    public float m_BlendingTime = 0.45f;

	/// <summary>
	/// 旋轉目標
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
    /// 旋轉關閉
    /// </summary>
    public void MoveStop()
    {
        // Kills every tween on this transform, including any move effect.
        HOTween.Kill(transform);
    }

    /// <summary>
    /// 旋轉啟動
    /// </summary>
    public void MoveStart()
    {
        TweenParms parms = new TweenParms();
        parms.AutoKill(true);
        // m_MoveDir is the target localRotation given as Euler angles. The loop eases there and
        // back forever, each leg taking m_BlendingTime.
        parms.Prop("localRotation", m_MoveDir);
        parms.Loops(-1, LoopType.Yoyo);
        HOTween.To(transform, m_BlendingTime, parms);
    }
}
