using UnityEngine;

/// <summary>
/// The game's log.
/// </summary>
public static class Logger
{
    public static void LogError(string message)
    {
        Debug.LogError(message);
    }
}
