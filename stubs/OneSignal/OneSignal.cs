// SDK stand-in (OneSignal push SDK): only the types the game names.
public static class OneSignal
{
    public enum LOG_LEVEL
    {
    }
}

public class OSNotificationOpenedResult
{
    internal OSNotificationOpenedResult()
    {
    }
}
