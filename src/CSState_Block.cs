/*
 * Block state: entering sets the Animator's Block bool and trigger and raises the role's
 * m_IsInBlock flag. The state then waits for other code to clear that flag, and on exit it resets
 * the flag, both Animator bools and dodge data.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 角色状态机 - 防御状态.
/// </summary>
public class CSState_Block : CSStateBaseScript {


    public const ROLE_STATE m_State = ROLE_STATE.BLOCK;

    /// <summary>
    /// 持续性防御启动或关闭.
    /// </summary>
    private bool Enable;



    protected override void Awake()
    {
        base.Awake();

        m_StateID = (int)ROLE_STATE.BLOCK;
        m_AnimatorTag = "Block";
    }

    public override void DoFirstRun(Hashtable Parameter = null)
    {
        base.DoFirstRun(Parameter);

        m_Animator.SetBool("Block", true);
        m_Animator.SetTrigger("BlockTrigger");
        m_Role.m_IsInBlock = true;
    }

    public override void DoRun()
    {
        // Because DoLastRun also clears the flag, the only exit from here is another part of the
        // code setting m_IsInBlock false; the state then returns to IDLE on the next frame.
        if(!m_Role.m_IsInBlock)
        {
            m_Role.ChangeState((int)ROLE_STATE.IDLE, null);
        }   
    }

    public override void DoLastRun()
    {
        base.DoLastRun();

        m_Role.m_IsInBlock = false;
        m_Animator.SetBool("Block", false);
        m_Animator.SetBool("BlockShackTrigger", false);

        m_Role.ClearDodgeAndDodge();
    }
}
