/// <summary>
/// Serializable enum of nine in-game menu states, numbered implicitly from zero.
/// </summary>
[System.Serializable]
public enum InGameMenuState
{
    Started,
    Destroyed,
    Winning,
    WinningPlayer1,
    WinningPlayer2,
    ExitToMainMenu,
    Options,
    Helps,
    EndGame
}
