using UnityEngine;

/// <summary>
/// Loops the scale forever: after the delay it grows to m_ScaleValue times its start scale, shrinks
/// back, and repeats, each leg taking m_ScaleTime seconds.
/// </summary>
public class CSUIScaleOutBackScript : MonoBehaviour
{

    //目标Scale值（在Inspector里可设置）
    public float m_ScaleValue = 1.1f;
    public float m_ScaleTime = 1.0f;
    public float m_DelayTime = 0.5f;

    protected Vector3 m_Scale;
    protected float m_Timer = 0.0f;
    protected bool m_First = true;

    void Start()
    {
        // Start time for the delay; Time.time is scaled, so a paused game also pauses the delay.
        m_Timer = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        //按照DelayTime延迟开始
        if (m_First)
        {
            if (Time.time - m_Timer > m_DelayTime)
            {
                // Base scale is read when the loop starts, not in Start, so changes made during
                // the delay are kept; with 1.1 a scale of 2 swings between 2 and 2.2.
                m_Scale = this.transform.localScale;
                ScaleOut();
                // Set after ScaleOut so Update never starts a second loop; from here the tween
                // callbacks drive it.
                m_First = false;
            }
        }
    }

    void ScaleOut()
    {
        var tweenParms = new Holoville.HOTween.TweenParms();

        tweenParms.AutoKill(true);
        tweenParms.Prop("localScale", m_Scale * m_ScaleValue);
        tweenParms.Ease(Holoville.HOTween.EaseType.Linear);
        tweenParms.OnComplete(new Holoville.HOTween.Core.TweenDelegate.TweenCallback(ScaleFinish));

        Holoville.HOTween.HOTween.To(this.transform, m_ScaleTime, tweenParms);

    }

    /// <summary>
    /// Named Reset, so Unity also calls it in the editor when the component is reset; outside play
    /// mode it returns at once, as m_Scale is then still zero.
    /// </summary>
    void Reset()
    {
        if (!Application.isPlaying)
            return;

        var tweenParms = new Holoville.HOTween.TweenParms();

        tweenParms.AutoKill(true);
        tweenParms.Prop("localScale", m_Scale);
        tweenParms.Ease(Holoville.HOTween.EaseType.Linear);
        tweenParms.OnComplete(new Holoville.HOTween.Core.TweenDelegate.TweenCallback(ResetFinish));

        Holoville.HOTween.HOTween.To(this.transform, m_ScaleTime, tweenParms);
    }

    /// <summary>
    /// The two callbacks chain each other, so the loop never ends on its own and nothing here kills
    /// it.
    /// </summary>
    void ScaleFinish()
    {
        Reset();
    }

    void ResetFinish()
    {
        ScaleOut();
    }

}
