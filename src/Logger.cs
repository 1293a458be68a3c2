using UnityEngine;

/// <summary>
/// Writes the game's informational messages to the log.
/// </summary>
public static class Logger
{
    public static void Info(string message)
    {
        Debug.Log(message);
    }

    public static void Info(int value)
    {
        Debug.Log(value);
    }

    public static void Info(float value)
    {
        Debug.Log(value);
    }
}
