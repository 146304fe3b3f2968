/*
 * Drives a touch-gesture visual effect whose behavior depends on m_Gesture. PRESS shows an
 * NcCurveAnimation at a position and hides itself once the curve's duration has counted down in
 * Update. HOVER starts a particle system at a position and stays until init is called again. DRAG
 * only reacts to OnDragOver, destroying the object after the trail time. init returns a mode to
 * its idle state and UseInit shows the effect at a target position.
 */
using UnityEngine;

public class CSEffectGesture : MonoBehaviour {

    public enum GESTURE {PRESS, HOVER, DRAG};

    public GESTURE m_Gesture = GESTURE.PRESS;
    public RenderQueueModifier m_RenderQM;
    public ParticleSystem m_Partical;
    public TrailRenderer m_Trail;

    private float m_Timer = 0;
    /// <summary>
    /// Set true by UseInit and false by init; Update counts down only while it is true.
    /// </summary>
    public bool m_Enable
    {
        get;
        private set;
    }
    private NcCurveAnimation m_NcCurveAnimation;

    // Use this for initialization
    void Awake()
    {

    }
	void Start () 
    {
        if (m_Gesture == GESTURE.PRESS)
        {
            // PRESS mode must find this component before init, because init reads its duration.
            m_NcCurveAnimation = gameObject.GetComponentInChildren<NcCurveAnimation>();
            init();
        }
        else if (m_Gesture == GESTURE.DRAG)
        {
            
        }
        else if (m_Gesture == GESTURE.HOVER)
        {
            init();
        }
 	}

    public void init()
    {
        if (m_Gesture == GESTURE.PRESS)
        {
            m_Enable = false;
            // The countdown is reloaded on each init, so the next UseInit runs for the full curve
            // duration again.
            m_Timer = m_NcCurveAnimation.m_fDurationTime;
            gameObject.SetActive(false);
        }
        else if (m_Gesture == GESTURE.DRAG)
        {
            m_Enable = false;
            m_Partical.Stop();
            m_Partical.Clear();
        }
        else if (m_Gesture == GESTURE.HOVER)
        {
            gameObject.SetActive(false);
            m_Enable = false;
            m_Partical.Stop();
            m_Partical.Clear();
        }
    }

    public void UseInit(Vector3 targetPos)
    {
        if (m_Gesture == GESTURE.PRESS)
        {
            gameObject.SetActive(true);
            if (m_NcCurveAnimation != null)
            {
                m_NcCurveAnimation.ResetAnimation();
            }
            transform.position = targetPos;
            m_Enable = true;
        }
        else if (m_Gesture == GESTURE.DRAG)
        {
            
        }
        else if (m_Gesture == GESTURE.HOVER)
        {
            gameObject.SetActive(true);
            m_Partical.Play();
            transform.position = targetPos;
            m_Enable = true;
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (m_Enable)
        {
            if (m_Gesture == GESTURE.PRESS)
            {
                if (m_Timer > 0)
                {
                    // With a 0.5 s curve, the effect stays visible for about 0.5 s of frames; then
                    // init hides it and reloads the timer.
                    m_Timer -= Time.deltaTime;
                }
                else
                {
                    init();
                }
            }
            else if (m_Gesture == GESTURE.DRAG)
            {

            }
        }
	}

    public void OnDragOver()
    {
        m_Timer = m_Trail.time;
        // The extra 0.1 s lets the trail finish its full lifetime before the object is destroyed.
        Invoke("OnDestoryMySelf", m_Timer + 0.1f);
    }

    private void OnDestoryMySelf()
    {
        if (gameObject != null)
        {
            Destroy(gameObject);
        }
        
    }
}
