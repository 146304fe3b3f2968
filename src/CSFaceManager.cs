/*
 * Picks and plays facial animation states on an Animator. Setting AnimationState passes the enum
 * through ChangeState, which turns it into its name, and DirectChange plays the animator state of
 * that name. Change chooses a fight face from the stored health fraction and rage, but only while
 * the shared static m_State is FIGHT. Every DirectChange first cancels pending invokes; for Battle
 * it schedules CloseEye, which plays Battle_wink and calls OpenEye half a second later, and
 * OpenEye re-runs Change.
 */
using UnityEngine;

[System.Serializable]
public class CSFaceManager : MonoBehaviour
{
    public enum ANIMATIONSTATE
    {
        Normal,         //平常
        Normal_talk,    //平常說話
        Normal_wink,    //眨眼
        Damage,         //受傷
        Down,           //倒地
        Emotion_happy,  //勝利時開心
        Battle,         //戰鬥
        Battle_wink,    //戰鬥眨眼
        Angry,          //生氣
        HP_low_Angry,   //HP低生氣
        HP50,           //Hp50%
        HP20,           //HP20%
        Anime_Gogogo,
        Max,            //最大數值
    }

    public enum FACE_STATE
    {
        NORMAL = 0, 
        FIGHT, 
    }
    /// <summary>
    /// Static, so one setting covers every face instance; Change returns at once unless it is
    /// FIGHT.
    /// </summary>
    public static FACE_STATE m_State = FACE_STATE.NORMAL;

    private ANIMATIONSTATE m_AnimationState = ANIMATIONSTATE.Normal;
    public ANIMATIONSTATE AnimationState
    {
        get { return m_AnimationState; }
        set
        {
            m_AnimationState = value;
            ChangeState((int)m_AnimationState);
        }
    }

    /// <summary>
    /// Read as a fraction of full health, with 1 as the start value; Change compares it with 0.5
    /// and 0.2.
    /// </summary>
    private float m_PercentBlood = 1;
    public float PercentBlood
    {
        set { m_PercentBlood = value; }
    }

    /// <summary>
    /// Change compares this with 50 to pick the angry faces.
    /// </summary>
    private float m_Rage = 0;
    public float Rage
    {
        set { m_Rage = value; }
    }

    private string m_AnimatorState;
    public Animator m_Animator;

    void Update()
    {
    }

    public void Change()
    {
        if (m_State != FACE_STATE.FIGHT) return;
        // Bands use strict comparisons, so exactly 0.5 falls into the middle band and exactly 0.2
        // into the lowest. For example, blood 0.3 with rage 60 gives Angry, and blood 0.1 with
        // rage 60 gives HP_low_Angry.
        if (m_PercentBlood > 0.5f)
        {
            if (m_Rage > 50) AnimationState = ANIMATIONSTATE.Angry;
            else AnimationState = ANIMATIONSTATE.Battle;
        }
        else if (m_PercentBlood > 0.2f)
        {
            if (m_Rage > 50) AnimationState = ANIMATIONSTATE.Angry;
            else AnimationState = ANIMATIONSTATE.HP50;
        }
        else
        {
            if (m_Rage > 50) AnimationState = ANIMATIONSTATE.HP_low_Angry;
            else AnimationState = ANIMATIONSTATE.HP20;
        }
    }

    public void ChangeState(int State)
    {
        // Negative values and values above Max are ignored; values from 0 up to Max pass.
        if (State > (int)ANIMATIONSTATE.Max || State < 0) return;
        // The enum member name is used as the animator state name, so animator states must be
        // named exactly like the members.
        m_AnimatorState = ((ANIMATIONSTATE)State).ToString();
        DirectChange(m_AnimatorState);
    }

    public void DirectChange(string Name)
    {
        // CancelInvoke stops every pending Invoke on this component, so any new state cancels a
        // scheduled CloseEye or OpenEye.
        CancelInvoke();
        if (m_Animator != null)
        {
            m_Animator.Play(Animator.StringToHash(Name));
            // Blinks are scheduled only when the requested state is Battle;
            // CloseEye then OpenEye after 0.5s re-runs Change, which reschedules the next blink.
            if (Name == "Battle")
                Invoke("CloseEye", UnityEngine.Random.Range(1f, 2f));
        }
    }
    private void CloseEye()
    {
        ChangeState((int)ANIMATIONSTATE.Battle_wink);
        // The wink lasts 0.5 seconds before OpenEye recalculates the fight face.
        Invoke("OpenEye", 0.5f);
    }
    private void OpenEye()
    {
        Change();
    }
}
