// SDK stand-in (OneSignal push SDK): only the types the game names.
public static class OneSignal
{
    public enum LOG_LEVEL
    {
        NONE,
        FATAL,
        ERROR,
        WARN,
        INFO,
        DEBUG,
        VERBOSE
    }
}

public class OSNotificationOpenedResult
{
    internal OSNotificationOpenedResult()
    {
    }
}
