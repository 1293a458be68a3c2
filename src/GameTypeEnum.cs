/// <summary>
/// Whether the players fight each other or play together against the computer.
/// </summary>
[System.Serializable]
public enum GameTypeEnum
{
    COMPETITIVE,
    COOPERATIVE
}
