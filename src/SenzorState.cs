/// <summary>
/// Serializable enum of six SenzorState values, implicitly numbered from zero to five.
/// </summary>
[System.Serializable]
public enum SenzorState
{
    all,
    forward,
    rights,
    backward,
    forwardlr,
    lefts
}
