using UnityEngine;

/// <summary>
/// Debug log: writes only in debug builds.
/// </summary>
public static class DL
{
    public static void Log(string message)
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log(message);
        }
    }

    public static void LogWarning(string message)
    {
        if (Debug.isDebugBuild)
        {
            Debug.LogWarning(message);
        }
    }
}
