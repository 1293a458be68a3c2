/// <summary>
/// Serializable enum of five values, implicitly numbered from zero to four.
/// </summary>
[System.Serializable]
public enum Eog
{
    Lifes,
    Frags,
    Points,
    TimeLimit,
    Generator
}
