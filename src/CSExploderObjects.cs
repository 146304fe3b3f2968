/*
 * Plays a timed finishing sequence on the model m_GO. Boooooom first clones m_Effect as a hit
 * effect. At 0.7 s it tweens m_GO to a larger pose and activates the clone. At 0.8 s it tweens
 * m_GO back, and at 1.0 s it explodes m_GO through ExploderObjectInstance. The steps are chained
 * only by Invoke delays, which run on scaled time.
 */
using Exploder;
using UnityEngine;

public class CSExploderObjects : MonoBehaviour
{
    public static CSExploderObjects s_instance;

    public Exploder.ExploderObject ExploderObjectInstance;

    public GameObject m_GO;

    public GameObject m_Effect;
    private GameObject Die_Effect;

    void Awake()
    {
        s_instance = this;
    }

    /// <summary>
    /// DoPunchEffect must run here, before DoScale, because DoScale activates the Die_Effect that
    /// DoPunchEffect assigns.
    /// </summary>
    public void Boooooom()
    {
        CSAudioManager.m_AudioManager.PlaySound(true, 32, false);
        DoPunchEffect();
        Invoke("DoScale", 0.7f);
        Invoke("DoMoveBack", 0.8f);
        Invoke("DoExploader", 1.0f);
    }

    // move
    private void DoScale()
    {
        CSAudioManager.m_AudioManager.PlaySound(true, 31, false);
        // The scale has negative X and Z components, which mirrors the model on those axes.
        // DoMoveBack tweens from this pose to a slightly smaller one.
        TweenPosition.Begin(m_GO, 0.1f, new Vector3(-90, -690, 0));
        TweenScale.Begin(m_GO, 0.1f, new Vector3(-12f, 16.8f, -19.2f));
        Die_Effect.SetActive(true);
    }

    // move back
    private void DoMoveBack()
    {
        TweenPosition.Begin(m_GO, 0.1f, new Vector3(-45f, -690, 0));
        TweenScale.Begin(m_GO, 0.1f, new Vector3(-10, 14, -16));
    }

    // Exploder
    private void DoExploader()
    {
        Exploder.ExploderUtils.SetActive(ExploderObjectInstance.gameObject, true);
        // Centers the blast on m_GO. Only Radius is set here, so the other exploder options keep
        // whatever values they already had.
        ExploderObjectInstance.transform.position = Exploder.ExploderUtils.GetCentroid(m_GO);

        ExploderObjectInstance.Radius = 1;
        ExploderObjectInstance.Explode(OnExplosionPlayer);
    }

    // Punch Effect
    private void DoPunchEffect()
    {
        // The clone copies m_Effect's parent and local transform, so it appears exactly where the
        // template sits. Each call creates a new clone.
        GameObject EffectGO = (GameObject)Instantiate(m_Effect);
        EffectGO.transform.parent = m_Effect.transform.parent;
        EffectGO.transform.localPosition = m_Effect.transform.localPosition;
        EffectGO.transform.localScale = m_Effect.transform.localScale;
        EffectGO.transform.localRotation = m_Effect.transform.localRotation;
        Die_Effect = EffectGO;
    }

    // 完成區
    void OnExplosionPlayer(float time, Exploder.ExploderObject.ExplosionState state)
    {
        // Every state is ignored, so nothing is cleaned up when the explosion finishes.
        switch (state)
        {
            case Exploder.ExploderObject.ExplosionState.ExplosionStart:
                break;
            case Exploder.ExploderObject.ExplosionState.ExplosionReloaded:
                break;
            case Exploder.ExploderObject.ExplosionState.ExplosionFinished:
                break;
        }
    }
}
