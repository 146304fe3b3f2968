/*
 * Moves the main camera between preset transforms with HOTween tweens of position and field of
 * view, and back to the position and field of view captured when it awoke. Static wrappers route
 * through the instance set in Awake and cleared in OnDestroy, and do nothing when none exists.
 * Each move first kills running tweens on the camera's transform and on the camera itself, so a
 * new move replaces an old one instead of competing with it.
 */
using UnityEngine;
using Holoville.HOTween;

public class CSTakeCamera : MonoBehaviour {
    public static class CameraPosition { public const int IdlePosition = 0; }	// index of m_cameraTakes
    public UnityEngine.Transform[] m_cameraTakes;
    public int m_fieldOfView;

    //========================================
    #region instance
    static public CSTakeCamera instance
    {
        get;
        private set;
    }
    #endregion
    //================================================
    #region Internal


    private Vector3 m_orgCamraPosition;
    private float m_orgCameraFov;

    //========================================

    void Awake()
    {
        instance = this;
        // Captured once in Awake, so RestoreCamera returns to the camera state at that moment
        // rather than to any later change.
        m_orgCamraPosition = Camera.main.transform.position;
        m_orgCameraFov = Camera.main.fieldOfView;

    }
    void OnDestroy()
    {
        if (instance == this)
            instance = null;

    }
    // Use this for initialization

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    //================================================


    #region Instace Call
    public void RestoreCamera()
    {
        HOTween.Kill(Camera.main.transform);

        HOTween.To(Camera.main.transform, 0.2f,
            new TweenParms()
                .Prop("position", m_orgCamraPosition)
                .Ease(EaseType.Linear)
                .AutoKill(true));
        HOTween.Kill(Camera.main);

        HOTween.To(Camera.main, 0.2f,
                   new TweenParms()
                       .Prop("fieldOfView", m_orgCameraFov)
                       .Ease(EaseType.Linear)
                       .AutoKill(true));
    }

    public void TakeCamera(int index, EaseType easetype = EaseType.Linear, float durationtime = 0.3f )
    {
        // Only indexes past the end are rejected; a negative index still reaches the array and
        // throws.
        if (m_cameraTakes.Length <= index)
            return;
        HOTween.Kill(Camera.main.transform);
        HOTween.To(Camera.main.transform, durationtime,
                new TweenParms()
                    .Prop("position", m_cameraTakes[index].position)
                    .Ease(easetype)
                    .AutoKill(true));

        HOTween.Kill(Camera.main);
        // Every take tweens to the same m_fieldOfView, and the take transforms supply only a
        // position, not a rotation.
        HOTween.To(Camera.main, durationtime,
                   new TweenParms()
                       .Prop("fieldOfView", m_fieldOfView)
                       .Ease(easetype)
                       .AutoKill(true));
    }

    #endregion

    static public void Restore()
    {
        if (instance == null)
            return;

        instance.RestoreCamera();
    }
    static public void TakeCameraTo(int index, EaseType easetype = EaseType.Linear, float durationtime = 0.3f)
    {
        if (instance == null)
            return;


        instance.TakeCamera(index, easetype, durationtime);
    }
    #endregion
}
