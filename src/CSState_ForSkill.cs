/*
 * Special-move reaction state: the boxed int "ActionIndex" picks the animation and fires its
 * trigger. The face stays in the damage expression each frame. The state returns to IDLE when the
 * animation reports it has finished, and the exit resets the Animator integer and the face.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 角色状态机 - 大招状态.
/// </summary>
public class CSState_ForSkill : CSStateBaseScript {


    public const ROLE_STATE m_State = ROLE_STATE.FORSKILL;

    protected override void Awake()
    {
        base.Awake();

        m_StateID = (int)ROLE_STATE.FORSKILL;
        m_AnimatorTag = "ForSkill";
    }

    public override void DoFirstRun(Hashtable Parameter = null)
    {
        base.DoFirstRun(Parameter);

        // Without "ActionIndex" no trigger fires, so the state leaves only through an outside
        // state change. Parameter must not be null.
        if (Parameter.ContainsKey("ActionIndex"))
        {
            int index = (int)Parameter["ActionIndex"];

            m_Animator.SetInteger("ForSkill", index);

            m_Animator.SetTrigger("ForSkillTrigger");
        }
    }

    public override void DoRun()
    {
        m_Role.m_FaceManager.AnimationState = CSFaceManager.ANIMATIONSTATE.Damage;

    }

    public override void DoLastRun()
    {
        base.DoLastRun();

        m_Animator.SetInteger("ForSkill", 0);
        m_Role.m_FaceManager.Change();
    }

    public override void AnimationStart()
    {
        base.AnimationStart();
    }

    public override void AnimationFinish(string _State)
    {
        base.AnimationFinish(_State);

        m_Role.ChangeState((int)ROLE_STATE.IDLE, null);
    }
}
