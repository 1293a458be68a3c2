/// <summary>
/// Serializable enum of four rotation states, implicitly numbered from zero.
/// </summary>
[System.Serializable]
public enum RotationState
{
    TillingLR,
    RTilling,
    RJoystick,
    Tap
}
