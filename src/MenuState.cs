/// <summary>
/// Serializable enum of thirteen menu screens, implicitly numbered from zero to twelve.
/// </summary>
[System.Serializable]
public enum MenuState
{
    Main,
    Seetings,
    Controls,
    SinglePlayer,
    MultiPlayer,
    SpecialEdition,
    Briefing,
    Helps,
    Missions,
    NewGame,
    Difficulty,
    Tips,
    Tournament
}
