/// <summary>
/// Technology levels of a duel; each unlocks more upgrades, weapons and items.
/// </summary>
[System.Serializable]
public enum TechnologicalLevels
{
    Primitive = 0,
    MachineAge = 1,
    Future = 2
}
