/// <summary>
/// One state of a StateMachine; the machine calls these with its owner.
/// </summary>
public interface IState<T>
{
    void Enter(T owner);

    void Execute(T owner);

    void Exit(T owner);
}
