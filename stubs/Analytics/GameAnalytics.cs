// SDK stand-in (GameAnalytics): the static design-event entry and the enums of the in-tree event classes.
using GameAnalyticsSDK.Wrapper;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        // Same mapping as src's GA_Design, which this library cannot call (src references it).
        public static void NewDesignEvent(string eventName)
        {
            GA_Wrapper.AddDesignEvent(eventName);
        }

        public static void NewDesignEvent(string eventName, float eventValue)
        {
            GA_Wrapper.AddDesignEvent(eventName, eventValue);
        }
    }

    public enum GAProgressionStatus
    {
        Undefined = 0,
        Start = 1,
        Complete = 2,
        Fail = 3
    }

    public enum GAResourceFlowType
    {
        Undefined = 0,
        Source = 1,
        Sink = 2
    }
}
