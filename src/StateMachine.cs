using System;

/// <summary>
/// Runs the current state of its owner each update. ChangeState exits the old state, remembers it
/// as the previous one and enters the new one at once; setting CurrentState directly enters
/// nothing.
/// </summary>
[Serializable]
public class StateMachine<T>
{
    private T owner;
    private IState<T> previousState;

    public IState<T> CurrentState { get; set; }

    public StateMachine(T owner) {
        this.owner = owner;
    }

    public virtual void Update() {
        CurrentState.Execute(owner);
    }

    public virtual void ChangeState(IState<T> newState) {
        previousState = CurrentState;
        CurrentState.Exit(owner);
        CurrentState = newState;
        CurrentState.Enter(owner);
    }

    public virtual void RevertToPreviousState() {
        ChangeState(previousState);
    }

    public virtual bool IsInState(Type stateType) {
        return CurrentState.GetType() == stateType;
    }
}
