/*
 * Drives one speaker's dialogue line: bubble text, voice, body animation and face. Show stores the
 * end callback, sets the talk face and schedules the line's own face 0.6 seconds later. It plays
 * the audio, writes the text in the inspector-chosen colour and triggers the action animation. The
 * bubble fades in, holds and fades out; PlayEnd then restores the normal face and calls the
 * callback. Init resets the animation and hides the bubble.
 */
using System;
using Holoville.HOTween;
using UnityEngine;

public class CSRoleTalkItem : MonoBehaviour
{
    [SerializeField]
    private UILabel m_Talk;
    [SerializeField]
    private ROLE_TYPE m_RoleType;
    [SerializeField]
    private UISprite m_Dialog;

    private Animator m_Animator;
    private int m_FaceState;

    private Action m_PlayEndCback;
    private string m_Color;

    private void Awake()
    {
        CSCharManager.instance.ChangePlayerAnimatorController(0, m_RoleType);
        // Both controllers are applied in turn, and only the animator returned by the second call
        // is kept.
        m_Animator = CSCharManager.instance.ChangePlayerAnimatorController(4, m_RoleType);

        // The label's inspector colour becomes a BBCode prefix and the label turns white, so only
        // the prefix colours the text.
        m_Color = CSColor.GetBBCode(m_Talk.color);
        m_Talk.color = Color.white;
    }

    public void Init()
    {
        m_Animator.SetInteger("state", 0);
        m_Animator.SetBool("inChange", true);
        // inChange is pulsed true and then cleared 0.2 seconds later by InChange.
        Invoke("InChange", 0.2f);
        m_Dialog.alpha = 0;
    }

    public void Show(CSDatabase.ChapterTalk Data,Action PlayEndCback)
    {
        m_PlayEndCback = PlayEndCback;

        CSCharManager.instance.GetFaceManager(m_RoleType).ChangeState(CSRoleFaceManager.FaceState.TALK);        
        Invoke("FaceStateChange", 0.6f);

        m_FaceState = Data.m_Face;                

        CSRoleAudio.s_instance.PlayRoleAudio(Data.m_Talk, Data.m_TalkRoleID);

        m_Talk.text = m_Color+CSLocalization.Get(Data.m_Talk);
        m_Animator.SetInteger("state", Data.m_Action);
        m_Animator.SetBool("inChange", true);
        Invoke("InChange",0.2f);

        CSCommonFunctionScript.AlphaBlending(m_Dialog, 0.5f, 1, delegate()
        {
            // The bubble holds for the current voice clip's length, or 4 if no clip is playing,
            // before fading out.
            float _Time = 4;
            if (CSRoleAudio.s_instance.NowClip != null)
            {
                _Time = CSRoleAudio.s_instance.NowClip.length;
            }
            CSCommonFunctionScript.AlphaBlending(m_Dialog, 0.5f, 0, PlayEnd, _Time);
            
        });     
    }

    private void PlayEnd()
    {
        FaceStateReply();
        
        if (m_PlayEndCback != null)
        {
            m_PlayEndCback();
        }
    }

    private void InChange()
    {
        m_Animator.SetBool("inChange",false);
    }

    private void FaceStateChange()
    {
        CSCharManager.instance.GetFaceManager(m_RoleType).ChangeState(m_FaceState);
    }

    private void FaceStateReply()
    {
        CSCharManager.instance.GetFaceManager(m_RoleType).ChangeState(CSRoleFaceManager.FaceState.NORMAL);
    }

    public void End()
    {
    }
}
