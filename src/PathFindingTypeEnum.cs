/// <summary>
/// Serializable enum of three path finding types: TimeCost, EnergyCost and NoDrill.
/// </summary>
[System.Serializable]
public enum PathFindingTypeEnum
{
    TimeCost,
    EnergyCost,
    NoDrill
}
