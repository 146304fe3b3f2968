/*
 * Runs camera effects: playing named animator states, shaking, zooming the field of view in and
 * out, and ramping the game's time scale through CSSceneManager. Each On... method sets an enable
 * flag, a target and a callback. Update then advances every active effect each frame using
 * unscaled time multiplied by CSGameManager.s_TimeSpeed. When an effect finishes, Update clears
 * its flag and invokes the callback; shake and zoom also reset CameraState to NOTHING. Shake and
 * zoom switch the Animator off while they run so it cannot overwrite position or field of view,
 * and switch it back on when they finish. Zoom-out returns to the field of view that init
 * recorded.
 */
using System;
using System.Collections;
using UnityEngine;

public class CSCameraState : MonoBehaviour {
  /// <summary>
  /// Global access point, set in Awake and cleared in OnDestroy; if several instances exist, the
  /// last one to wake wins.
  /// </summary>
  public static CSCameraState s_instance;
  public CAMERA_STATE m_CameraState;
  public Animator m_Animator;
  public Camera m_SelfCamera;
  public Transform m_TargetPos;
  /// <summary>
  /// Rest position captured when a shake starts; each shake frame offsets from it and the end of
  /// the shake restores it, so the jitter never accumulates.
  /// </summary>
  private Vector3 m_CameraPos;
  /// <summary>
  /// Baseline field of view captured by init; zoom-out moves back to this value.
  /// </summary>
  private float m_CameraFieldOfView;
  public string m_RecordCameraName;

  private bool m_SlowMotionEnable;
  private float m_SlowMotionTimer;

  public bool m_ShakeEnable;
  public float m_ShakeValue;
  public float m_ShakeTimer;
  private Action m_ShakeCallback;

  private bool m_ZoomInEnable;
  private float m_ZoomInFieldOfView;
  private Action m_ZoomInCallback;

  private bool m_ZoomOutEnable;
  private Action m_ZoomOutCallback;

  private bool m_TimeToSlowEnable;
  private float m_TimeToSlowTime;
  private Action m_TimeToSlowCallback;

  private bool m_TimeToFastEnable;
  private bool m_TimeToFastLine;
  private float m_TimeToFastTime;
  private Action m_TimeToFastCallback;

  /// <summary>
  /// Allowed animator state names; the CameraAnimatorState setter ignores any name not listed here.
  /// </summary>
  private ArrayList m_CameraAnimation;

  public CAMERA_STATE CameraState {
    get { return m_CameraState; }
    set { m_CameraState = value; }
  }

  void Awake(){
    s_instance = this;
    m_CameraAnimation = new ArrayList ();
    m_CameraAnimation.Add ("Camera_Battle02");
    m_CameraAnimation.Add ("Camera_Enemy_Down1");
    m_CameraAnimation.Add ("Camera_Enemy_Down2");
    m_CameraAnimation.Add ("Camera_Player_Down_B1");
    m_CameraAnimation.Add ("Camera_Player_Down_B2");
    m_CameraAnimation.Add ("Camera_Player_Down_B3");
    m_CameraAnimation.Add ("Camera_Player_Down_B3End");
    m_CameraAnimation.Add ("Camera_Player_Down_C1");
    m_CameraAnimation.Add ("Camera_Player_Down_C2");
    m_CameraAnimation.Add ("Camera_Player_Down_C3");
    m_CameraAnimation.Add ("Camera_Player_Down_C3End");
    m_CameraAnimation.Add ("Camera_Player_Win");
    m_CameraAnimation.Add ("Camera_Skill01_Enemy");
    m_CameraAnimation.Add ("Camera_Skill01_Player");
    m_CameraAnimation.Add ("Camera_Skill02_Enemy");
    m_CameraAnimation.Add ("Camera_Skill02_Player");
    m_CameraAnimation.Add ("Camera_Skill03_Enemy");
    m_CameraAnimation.Add ("Camera_Skill03_Player");
    m_CameraAnimation.Add ("Camera_Skill04_Enemy");
    m_CameraAnimation.Add ("Camera_Skill04_Player");
    m_CameraAnimation.Add ("Camera_Skill05_Enemy");
    m_CameraAnimation.Add ("Camera_Skill05_Player");
    m_CameraAnimation.Add ("Camera_Skill07_Enemy");
    m_CameraAnimation.Add ("Camera_Skill07_Player");
    m_CameraAnimation.Add ("Camera_Skill08_Enemy");
    m_CameraAnimation.Add ("Camera_Skill08_Player");
    m_CameraAnimation.Add ("Camera_Skill09_Enemy");
    m_CameraAnimation.Add ("Camera_Skill09_Player");
    m_CameraAnimation.Add ("Camera_Skill10_Enemy");
    m_CameraAnimation.Add ("Camera_Skill10_Player");
    m_CameraAnimation.Add ("Camera_Skill12_Enemy");
    m_CameraAnimation.Add ("Camera_Skill12_Player");
    m_CameraAnimation.Add ("Camera_Skill51_Enemy");
    m_CameraAnimation.Add ("Camera_Skill51_Player");
    m_CameraAnimation.Add("Camera_StartGame");
    m_CameraAnimation.Add("Camera_InterMission");
  }

	/// <summary>
	/// Start hides the camera object through SetSceneCameraEnable, which reads m_SelfCamera, so
	/// that field must be assigned.
	/// </summary>
	void Start () {
    if(CSCharManager.instance != null){
      transform.parent = CSCharManager.instance.transform;
    }    
    SetSceneCameraEnable = false;
  }

  /// <summary>
  /// An unknown name or a missing Animator leaves everything unchanged, including the recorded
  /// name; a valid name re-enables the Animator (shake or zoom may have disabled it) and plays the
  /// state by hash.
  /// </summary>
  public string CameraAnimatorState {
    get { return m_RecordCameraName; }
    set {
      if (CheckCameraAnimator(value) == false) {
        return;
      }

      if (m_Animator == null) {
        return;
      }

      m_RecordCameraName = value;
      m_Animator.enabled = true;
      m_Animator.Play (Animator.StringToHash (m_RecordCameraName));
    }
  }

  /// <summary>
  /// Linear scan using string equality; a null or unlisted name returns false.
  /// </summary>
  bool CheckCameraAnimator(string name){
    foreach (string s in m_CameraAnimation) {
      if (s == name) {
        return true;
      }
    }
    return false;
  }

  public bool SetSceneCameraEnable {
    set { m_SelfCamera.transform.gameObject.SetActive (value); }
  }

  bool SetCameraAnimatorEnable {
    set { m_Animator.enabled = value; }
  }

  /// <summary>
  /// Resets state and callbacks for shake, zoom and slow motion, but not for the time-to-slow and
  /// time-to-fast ramps. The baseline field of view is whatever the camera shows now, so calling
  /// init mid-zoom records the zoomed value.
  /// </summary>
  public void init () {
    CameraState = CAMERA_STATE.NOTHING;
    m_SlowMotionEnable = false;
    m_SlowMotionTimer = 0;

    m_ShakeEnable = false;
    m_ShakeValue = 0;
    m_ShakeTimer = 0;
    m_ShakeCallback = null;

    m_ZoomInEnable = false;
    m_ZoomInFieldOfView = 0;
    m_ZoomInCallback = null;

    m_ZoomOutEnable = false;
    m_ZoomOutCallback = null;

    m_CameraFieldOfView = m_SelfCamera.fieldOfView;
  }

  /// <summary>
  /// Puts the time scale back to 1 when the camera goes away, except while the application is
  /// quitting or once the scene manager is gone.
  /// </summary>
  void OnDestroy() {
    if (!CSGameApplication.isQuitting && CSSceneManager.s_instance != null) {
      CSSceneManager.s_instance.TimeScaleController(1.0f);
    }

    s_instance = null;
  }

  void Update () {
    // While paused, every effect freezes; they resume from the same values when time restarts.
    if (Time.timeScale <= 0f) {
      return;
    }

    if (m_ZoomInEnable) {
      SetCameraAnimatorEnable = false;
      // Moves 50 degrees per unscaled second at s_TimeSpeed 1; zooming from 60 to 40 takes 0.4 s.
      // MoveTowards never overshoots, so the target is reached exactly.
      m_SelfCamera.fieldOfView = Mathf.MoveTowards (m_SelfCamera.fieldOfView, m_ZoomInFieldOfView, Time.unscaledDeltaTime * CSGameManager.s_TimeSpeed * 50.0f);

      if (m_SelfCamera.fieldOfView <= m_ZoomInFieldOfView) {
        m_ZoomInEnable = false;
        SetCameraAnimatorEnable = true;
        m_CameraState = CAMERA_STATE.NOTHING;

        if (m_ZoomInCallback != null) {
          m_ZoomInCallback ();
        }
      }
    }

    if (m_ShakeEnable) {
      SetCameraAnimatorEnable = false;
      // Offsets only local X and Y, each by a random amount within ±shake × frame time × 25 ×
      // s_TimeSpeed. With shake 2, 0.016 s frames and speed 1, the offset is at most 0.8 units.
      Vector3 Shake = new Vector3 (transform.right.x * UnityEngine.Random.Range (-m_ShakeValue, m_ShakeValue) * Time.unscaledDeltaTime * 25.0f * CSGameManager.s_TimeSpeed,
        transform.up.y * UnityEngine.Random.Range (-m_ShakeValue, m_ShakeValue) * Time.unscaledDeltaTime * 25.0f * CSGameManager.s_TimeSpeed, 0);//Z軸逆向抓 沒有抓Z軸
      transform.localPosition = m_CameraPos + Shake;

      m_ShakeTimer -= Time.unscaledDeltaTime * CSGameManager.s_TimeSpeed;

      if (m_ShakeTimer <= 0) {
        SetCameraAnimatorEnable = true;
        transform.localPosition = m_CameraPos;
        m_ShakeEnable = false;
        m_CameraState = CAMERA_STATE.NOTHING;

        if (m_ShakeCallback != null) {
          m_ShakeCallback ();
        }
      }
    }

    if (m_ZoomOutEnable) {
      SetCameraAnimatorEnable = false;
      // Returns toward the baseline at 60 degrees per second; reaching or passing the baseline
      // ends the zoom-out.
      m_SelfCamera.fieldOfView = Mathf.MoveTowards (m_SelfCamera.fieldOfView, m_CameraFieldOfView, Time.unscaledDeltaTime * CSGameManager.s_TimeSpeed * 60.0f);

      if (m_SelfCamera.fieldOfView >= m_CameraFieldOfView) {
        m_ZoomOutEnable = false;
        SetCameraAnimatorEnable = true;
        m_CameraState = CAMERA_STATE.NOTHING;

        if (m_ZoomOutCallback != null) {
          m_ZoomOutCallback ();
        }
      }
    }


    // The value starts at 0.1 and grows by 0.35 per second, so it reaches 1 after about 2.6 s at
    // speed 1. The effect ends early if Time.timeScale is already at or above s_TimeSpeed; the
    // clamped 1 is still sent once.
    if (m_SlowMotionEnable) {
      m_SlowMotionTimer += Time.unscaledDeltaTime * 0.35f * CSGameManager.s_TimeSpeed;

      if ((m_SlowMotionTimer >= 1.0f) || (Time.timeScale >= 1.0f * CSGameManager.s_TimeSpeed)) {
        m_SlowMotionEnable = false;
        m_SlowMotionTimer = 1.0f;
      }

      CSSceneManager.s_instance.TimeScaleController (m_SlowMotionTimer);
    }

    // The value falls by 2.5 per second, so a start of 1 hits the floor in about 0.4 s. The floor
    // keeps the value above zero. The callback runs before the last value is sent.
    if(m_TimeToSlowEnable){
      m_TimeToSlowTime -= Time.unscaledDeltaTime * 2.5f * CSGameManager.s_TimeSpeed;

      if(m_TimeToSlowTime <= 0.0001f){
        m_TimeToSlowTime = 0.0001f;
        if(m_TimeToSlowCallback != null){
          m_TimeToSlowCallback();
        }
        m_TimeToSlowEnable = false;
      }

      CSSceneManager.s_instance.TimeScaleController (m_TimeToSlowTime);
    }

    if(m_TimeToFastEnable){
      // The linear mode climbs 2.5 per second. The frame that crosses 1 may send a value slightly
      // above it; the next frame clamps it to 1 and fires the callback.
      if (m_TimeToFastLine) {
        if(m_TimeToFastTime < 1.0f){
          m_TimeToFastTime += Time.unscaledDeltaTime * 2.5f * CSGameManager.s_TimeSpeed;
        }else{
          m_TimeToFastTime = 1.0f;
          m_TimeToFastEnable = false;
          if(m_TimeToFastCallback != null){
            m_TimeToFastCallback();
          }
        }
      }else{
        // The staged mode crawls below 0.1 at 0.005 per second, then uses 0.75 per second up to
        // 0.6 and 1.5 per second up to 1. From 0.0001 that is about 20 s, 0.67 s and 0.27 s.
        if(m_TimeToFastTime < 0.1f){
          m_TimeToFastTime += Time.unscaledDeltaTime * 0.005f * CSGameManager.s_TimeSpeed;
        }else if(m_TimeToFastTime < 0.6f){
          m_TimeToFastTime += Time.unscaledDeltaTime * 0.75f * CSGameManager.s_TimeSpeed;
        }else if(m_TimeToFastTime < 1.0f){
          m_TimeToFastTime += Time.unscaledDeltaTime * 1.5f * CSGameManager.s_TimeSpeed;
        }else if(m_TimeToFastTime >= 1.0f){
          m_TimeToFastTime = 1.0f;
          m_TimeToFastEnable = false;
          if(m_TimeToFastCallback != null){
            m_TimeToFastCallback();
          }
        }
      }

      CSSceneManager.s_instance.TimeScaleController (m_TimeToFastTime);
    }
  }

  /// <summary>
  /// Destroying the object triggers OnDestroy, which restores the time scale.
  /// </summary>
  public void OnCameraDestory () {
    GameObject.Destroy (gameObject);
  }

  public void OnSlowMotion () {
    m_SlowMotionEnable = true;
    m_SlowMotionTimer = 0.1f;

    // The slow-motion value is applied immediately rather than waiting for the next Update.
    CSSceneManager.s_instance.TimeScaleController (m_SlowMotionTimer);
  }

  /// <summary>
  /// A SHAKE request is dropped while LASTATK or ZOOM is active; any other state overrides. Zoom
  /// callbacks are cleared, but a running zoom continues without its callback.
  /// </summary>
  public void OnCameraShake(CAMERA_STATE state, float shake, float ContinueTime, Action Callback = null){
    if (state == CAMERA_STATE.SHAKE) {
      if ((CameraState == CAMERA_STATE.LASTATK) || (CameraState == CAMERA_STATE.ZOOM)) {
        return;
      }
    }

    CameraState = state;
    m_ShakeEnable = true;
    m_ShakeValue = shake;
    m_ShakeTimer = ContinueTime;
    m_ShakeCallback = Callback;
    m_CameraPos = transform.localPosition;

    m_ZoomInCallback = null;
    m_ZoomOutCallback = null;
  }

  /// <summary>
  /// A ZOOM request is refused during LASTATK. The shake and zoom-out callbacks are cleared so only
  /// this zoom's callback fires.
  /// </summary>
  public void OnCameraZoomIn (CAMERA_STATE state, float fieldOfView, float ZoomInTimer, Action Callback) {
    if(state == CAMERA_STATE.ZOOM){
      if (CameraState == CAMERA_STATE.LASTATK) {
        return;
      }
    }

    CameraState = state;

    m_ZoomInEnable = true;
    m_ZoomInFieldOfView = fieldOfView;
    m_ZoomInCallback = Callback;

    m_ShakeCallback = null;
    m_ZoomOutCallback = null;
  }

  public void OnCameraZoomOut (float ZoomOutTimer, Action Callback = null) {
    // During LASTATK, this cancels a running zoom-in so the two do not pull the field of view in
    // opposite directions.
    if (CameraState == CAMERA_STATE.LASTATK) {
      m_ZoomInEnable = false;
    }
    m_ZoomOutEnable = true;
    m_ZoomOutCallback = Callback;

    m_ShakeCallback = null;
    m_ZoomInCallback = null;
  }

  public void OnTimeToSlow(Action Callback){
    m_TimeToSlowEnable = true;
    // Starts from the current scale normalised by s_TimeSpeed; timeScale 2 with s_TimeSpeed 2
    // starts at 1.
    m_TimeToSlowTime = Time.timeScale / CSGameManager.s_TimeSpeed;
    m_TimeToSlowCallback = Callback;
  }

  public void OnTimeToFast(bool Line, Action Callback = null){
    m_TimeToFastEnable = true;
    // Line picks the linear ramp; otherwise Update uses the staged ramp.
    m_TimeToFastLine = Line;
    m_TimeToFastTime = Time.timeScale / CSGameManager.s_TimeSpeed;
    m_TimeToFastCallback = Callback;
  }
}
