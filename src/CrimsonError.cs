using UnityEngine;

/// <summary>
/// The studio's error reporter: errors and warnings go to the log in every build.
/// </summary>
public static class CrimsonError
{
    public static void LogError(string message)
    {
        Debug.LogError(message);
    }

    public static void LogWarning(string message)
    {
        Debug.LogWarning(message);
    }
}
