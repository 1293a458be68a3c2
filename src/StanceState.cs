/// <summary>
/// Serializable enum of seven stance states, implicitly numbered from zero to six.
/// </summary>
[System.Serializable]
public enum StanceState
{
    drilling,
    returning,
    backing,
    recharging,
    gotoItem,
    hunting,
    fighting
}
