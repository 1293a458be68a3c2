/// <summary>
/// Serializable enum of four movement states, implicitly numbered from zero.
/// </summary>
[System.Serializable]
public enum MoveState
{
    TillingFB,
    MTilling,
    MJoystick,
    Button
}
