/*
 * Entry-to-scene state: the role walks its local position toward a recorded target while facing
 * the opponent, and switches to IDLE once it arrives. On exit it lowers the Animator flag,
 * restores the character's initial transform and asks the game manager to start the round.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 角色状态机 - 进场状态.
/// </summary>
public class CSState_EnterToScene : CSStateBaseScript {


    public const ROLE_STATE m_State = ROLE_STATE.ENTER_SCENE;

    /// <summary>
    /// 记录角色最终位置.
    /// </summary>

    private Vector3 m_RecordPos;

    protected override void Awake()
    {
        base.Awake();

        m_StateID = (int)ROLE_STATE.ENTER_SCENE;
        m_AnimatorTag = "EnterToScene";
    }

    public override void DoFirstRun(Hashtable Parameter = null)
    {
        base.DoFirstRun(Parameter);

        if(Parameter.ContainsKey("RecordPos"))
        {
            // The boxed value must be a Vector3. If the key is missing, the target stays as the
            // field's last value, which is the origin on first use.
            m_RecordPos = (Vector3)Parameter["RecordPos"];
        }

        m_Animator.SetBool("EnterToScene", true);
    }

    public override void DoRun()
    {
        // Unity's Vector3 inequality uses an approximate comparison, and MoveTowards never
        // overshoots, so the walk ends on the frame it lands. At 2.5 units per second, a 5-unit
        // gap takes about 2 seconds.
        if (m_RecordPos != this.transform.localPosition)
        {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, m_RecordPos, Time.deltaTime * 2.5f);
            transform.LookAt(m_Role.m_OpponentRole.transform);
        }
        else
        {
            m_Role.ChangeState((int)ROLE_STATE.IDLE, null);
        }
    }

    public override void DoLastRun()
    {
        base.DoLastRun();

        m_Animator.SetBool("EnterToScene", false);
        m_Role.m_CSCharControl.SetInitTransform();

        CSGameManager.s_instance.OnCallPlayRound();
    }
}
