/*
 * Plays a looping scale pulse on this transform with HOTween. It runs from the Awake scale to that
 * scale multiplied by m_SoftMeter in x and y, with z held at 1. SoftStart ignores calls while a
 * pulse is playing. SoftStop runs on destroy and, through SoftEnd, on tween completion; it clears
 * the flag and kills the transform's tweens.
 */
using UnityEngine;
using Holoville.HOTween;

public class CSSoftEffect : MonoBehaviour
{
    public Vector3 m_SoftMeter = new Vector3(1.02f, 1.02f, 1.1f);
    public float m_BlendingTime = 0.45f;
    public int m_Times = -1;
    public bool m_IsAutoPlay;

    protected Vector3 m_InitialScale;
    protected Vector3 m_TargetScale;

    private bool m_IsPlay;
    void Awake()
    {
        m_InitialScale = this.transform.localScale;

        m_TargetScale = new Vector3(m_InitialScale.x * m_SoftMeter.x, m_InitialScale.y * m_SoftMeter.y, 1);
    }
    void Start()
    {
        if (m_IsAutoPlay)
        {
            SoftStart();
        }
    }
    void OnDestroy()
    {
        SoftStop();
    }

    public void SoftInit()
    {
        transform.localScale = new Vector3(m_InitialScale.x, m_InitialScale.y, 1);
    }

    public void SoftStop()
    {
        m_IsPlay = false;
        HOTween.Kill(this.transform);

    }

    public void SoftEnd()
    {
        SoftStop();
    }

    public void SoftStart()
    {
        if (m_IsPlay == true)
        {
            return;
        }

        m_IsPlay = true;
        transform.localScale = m_InitialScale;
        transform.localScale = new Vector3(m_InitialScale.x, m_InitialScale.y, 1);

        TweenParms parm = new TweenParms();
        parm.AutoKill(true);
        parm.Prop("localScale", new Vector3(m_TargetScale.x, m_TargetScale.y, 1));
        parm.Ease(EaseType.EaseOutQuad);
        // m_Times of -1 loops without end. A positive count ends the tween, and OnComplete then
        // calls SoftEnd so SoftStart can run again.
        parm.Loops(m_Times, LoopType.YoyoInverse); //1 or -1
        parm.OnComplete(SoftEnd);
        HOTween.To(this.transform, m_BlendingTime, parm);
    }
 
}
