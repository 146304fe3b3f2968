/// <summary>
/// 狀態
/// </summary>
public class CSActor_State
{
    /// <summary>
    /// Actor this state drives; each subclass constructor sets it.
    /// </summary>
    public CSActor m_Actor;

    /// <summary>
    /// CSFSM.ChangeState calls this once, before the state becomes current.
    /// </summary>
    public virtual void OnEnter()
    {
    }

    /// <summary>
    /// Runs every frame from CSFSM.Do, which CSActor.Update calls, for as long as the state is
    /// current.
    /// </summary>
    public virtual void OnStay()
    {
    }

    public virtual void OnExit()
    {
    }
}

/// <summary>
/// 前進
/// </summary>
public class CSActor_State_Move : CSActor_State
{
    public CSActor_State_Move(CSActor actor)
    {
        m_Actor = actor;
    }

    public override void OnEnter()
    {
    }

    public override void OnStay()
    {
        // Each frame in this state moves the actor one step, toward its turn point if one is set.
        m_Actor.Move();
    }

    public override void OnExit()
    {
    }
}

/// <summary>
/// 停止
/// </summary>
public class CSActor_State_Stop : CSActor_State
{
    public CSActor_State_Stop(CSActor actor)
    {
        m_Actor = actor;
    }

    public override void OnEnter()
    {
        // Entering the stop state only schedules the return to moving; the actor stays still
        // because this state's OnStay does nothing.
        m_Actor.Stop();
    }

    public override void OnStay()
    {
    }

    public override void OnExit()
    {
    }
}
