/*
 * Plays an AudioSource m_DelayTime after Play, then notifies m_TargetObject and passes it this
 * GameObject. OnEnable and OnDisable track the active state, so a delayed call that fires while
 * the object is disabled sends neither sound nor message.
 */
using UnityEngine;

public class CSEffect_Sound : CSEffect_Base {

    public AudioSource m_Sound;

    private bool m_IsEnable;

    public override void Reset()
    {
        
    }

    public override void Play()
    {
        Invoke("PlaySound",m_DelayTime);
    }

    void OnEnable()
    {
        m_IsEnable = true;
    }

    void OnDisable()
    {
        m_IsEnable = false;
    }

    // 播放聲音
    void PlaySound()
    {
        if( !m_IsEnable )
        {
            return;
        }
        // When sound is off, only the sound is skipped; the target is still notified.
        if (CSAudioManager.IsSound)
        {
            if (m_Sound != null)
            {
                m_Sound.Play();
            }
        }

        if (m_TargetObject != null)
        {
            // DontRequireReceiver lets a target without that method be sent the message without an
            // error.
            m_TargetObject.SendMessage(m_FunName, gameObject, SendMessageOptions.DontRequireReceiver);
        }
    }
}
