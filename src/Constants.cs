/// <summary>
/// Holds one shared constant: a small float tolerance of 0.01.
/// </summary>
public static class Constants
{
    public const float Epsilon = 0.01f;
}
