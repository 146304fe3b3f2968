/// <summary>
/// 此類別管理透明角色當前的狀態
/// </summary>
public class CSFSM
{
    // 當前狀態實體
    public CSActor_State currentState { get; private set; }

    public void Do()
    {
        if (currentState != null)
        {
            currentState.OnStay();
        }
    }

    public void ChangeState(CSActor_State state)
    {
        // Ignoring null or the current state means a repeat request does not run OnEnter again;
        // for example, a second stop does not schedule another restart.
        if (state == null || currentState == state)
        {
            return;
        }

        if (currentState != null)
        {
            currentState.OnExit();
        }

        // The new state's OnEnter runs before currentState is switched, so during OnEnter
        // currentState still holds the previous state.
        state.OnEnter();

        currentState = state;
    }
}
