/*
 * Plays a Unity Animation effect, first pointing any RenderQueueModifier under it at m_target when
 * one is set. Reset does nothing, so the animation keeps its last state.
 */
using UnityEngine;

public class CSEffect_Animation : CSEffect_Base {

    public Animation m_Animation = null;
    public UIWidget m_target = null;

    public override void Reset()
    {
    }

    public override void Play()
    {
        base.Play();

        if (m_target != null)
        {
            RenderQueueModifier script = m_Animation.GetComponentInChildren<RenderQueueModifier>();
            if (script != null)
            {
                script.m_target = m_target;
            }
        }

        // 播放特效
        m_Animation.Play();
    }
}
