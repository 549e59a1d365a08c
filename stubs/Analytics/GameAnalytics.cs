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
        Complete = 2
    }

    public enum GAResourceFlowType
    {
        Source = 1
    }
}
