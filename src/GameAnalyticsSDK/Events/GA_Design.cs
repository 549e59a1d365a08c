using GameAnalyticsSDK.Wrapper;

namespace GameAnalyticsSDK.Events
{
    /// <summary>
    /// The gameanalytics design class.
    /// </summary>
    public static class GA_Design
    {
        /// <summary>
        /// Creates a design event with the specified eventName and eventValue
        /// </summary>
        /// <param name="eventName">Event name.</param>
        /// <param name="eventValue">Event value.</param>
        public static void NewEvent(string eventName, float eventValue)
        {
            CreateNewEvent(eventName, eventValue);
        }

        /// <summary>
        /// Creates a design event with the specified eventName
        /// </summary>
        /// <param name="eventName">Event name.</param>
        public static void NewEvent(string eventName)
        {
            // Null selects the wrapper call without a value, so this is not the same as sending a
            // value of 0.
            CreateNewEvent(eventName, null);
        }

        /// <summary>
        /// Creates the new event using the GameAnalytics wrapper, use specified eventName and optional eventValue
        /// </summary>
        /// <param name="eventName">Event name.</param>
        /// <param name="eventValue">Optional event value.</param>
        private static void CreateNewEvent(string eventName, float? eventValue)
        {
            // Only a present value is forwarded. 0 still counts as a value.
            if (eventValue.HasValue)
            {
                GA_Wrapper.AddDesignEvent(eventName, eventValue.Value);
            }
            else
            {
                GA_Wrapper.AddDesignEvent(eventName);
            }
        }
    }
}
