/*
 * Makes a button gently pulse by tweening its transform's local scale in an endless inverse yoyo
 * loop, where the X and Y axes trade places: X grows while Y shrinks, then back. The scale
 * captured at first initialization is the rest pose: every start first kills running tweens, and
 * every stop returns the transform to that scale. Update keeps the pulse in step with the
 * UIButton's enabled state, so disabling the button freezes it at rest and enabling it again
 * restarts the pulse.
 */
using UnityEngine;
using Holoville.HOTween;

public class CSButtonSoftScript : MonoBehaviour
{
    public Vector3 m_SoftMeter = new Vector3(1.02f, 1.02f, 1.1f);
    public float m_BlendingTime = 0.45f;
    public bool m_DirectPlay = true;

    protected Vector3 m_InitialScale;
    protected UIButton m_Button;
    protected bool m_IsSoft = false;

    /// <summary>
    /// Guards the one-time capture of the rest scale, so a later call never records a mid-pulse
    /// scale as the rest pose.
    /// </summary>
    private bool m_IsInit = false;

    private void Init()
    {
        m_IsInit = true;
        m_Button = GetComponent<UIButton>();
        m_InitialScale = transform.localScale;
    }

    void Start()
    {
        // Runs before the Init check below, but SoftStart performs Init itself, so the rest scale
        // is captured either way.
        if (m_DirectPlay)
            SoftStart();

        if(!m_IsInit)
        {
            Init();
        }
    }

    void OnDestroy()
    {
        HOTween.Kill(transform);
    }

    void Update()
    {
        // With no UIButton on the object, the pulse is only driven by Start and by direct calls.
        if (m_Button == null)
            return;

        if (m_Button.isEnabled && !m_IsSoft)
        {
            SoftStart();
        }
        else if (!m_Button.isEnabled && m_IsSoft)
        {
            // m_IsSoft is cleared here, so the pulse restarts once the button is enabled again.
            HOTween.Kill(transform);
            transform.localScale = m_InitialScale;
            m_IsSoft = false;
        }
    }

    public void StopSoft()
    {
        if(!m_IsInit)
        {
            Init();
        }

        HOTween.Kill(transform);
        transform.localScale = m_InitialScale;
    }

    public void SoftStart()
    {
        if (!m_IsInit)
        {
            Init();
        }

        HOTween.Kill(transform);
        // Example: rest scale (1,1,1) with meter (1.02,1.02,…) gives a target of (1.02,1.02,1);
        // the Z component of the meter is not used.
        Vector3 TargetScale = new Vector3(m_InitialScale.x * m_SoftMeter.x, m_InitialScale.y * m_SoftMeter.y, 1);

        // The pulse starts from full Y and rest X and tweens to full X and rest Y, so the two axes
        // move in opposition.
        transform.localScale = new Vector3(m_InitialScale.x, TargetScale.y, 1);
        TweenParms Param = new TweenParms();
        Param.AutoKill(true);
        Param.Prop("localScale", new Vector3(TargetScale.x, m_InitialScale.y, 1));
        Param.Ease(EaseType.EaseOutQuad);
        Param.Loops(-1, LoopType.YoyoInverse);
        // The duration is picked within ±10% of m_BlendingTime, e.g. 0.405 to 0.495 for 0.45, so
        // several buttons on screen drift out of phase.
        HOTween.To(transform, Random.Range(m_BlendingTime - (m_BlendingTime * 0.1f), m_BlendingTime + (m_BlendingTime * 0.1f)), Param);
        m_IsSoft = true;
    }
}
