/*
 * Every five seconds, starting immediately, plays a random entry of m_CameraStateName on the
 * Animator. CameraAnimatorState records the name and re-enables the Animator before playing it.
 */
using System;
using UnityEngine;

public class CSCameraViewers : MonoBehaviour
{

    public Animator m_Animator;
    public string[] m_CameraStateName;
    public string m_CurrentCameraName;

    #region Animator State
    public string CameraAnimatorState
    {
        get { return m_CurrentCameraName; }
        set
        {
            m_CurrentCameraName = value;

            m_Animator.enabled = true;
            m_Animator.Play(Animator.StringToHash(m_CurrentCameraName));
        }
    }

    #endregion

    // Use this for initialization
    void Start()
    {
        InvokeRepeating("OnCameraStateRandom", 0, 5);
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnCameraStateRandom()
    {
        // The upper bound of Range is exclusive, so any index is valid; an empty array gives index
        // 0 and the lookup throws.
        int randNum = UnityEngine.Random.Range(0, m_CameraStateName.Length);
        CameraAnimatorState = m_CameraStateName[randNum];
    }

}
