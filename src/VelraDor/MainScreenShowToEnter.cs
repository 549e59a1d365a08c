using CA;

namespace VelraDor
{
    /// <summary>
    /// The funnel of the leaderboard card on the main screen, in the "VelraDor" category: shown,
    /// opened the first time, opened again.
    /// </summary>
    public class MainScreenShowToEnter : AnalyticsAction<MainScreenShowToEnter>
    {
        private const string CategoryName = "VelraDor";

        public class Showed : AnalyticsLabel<Showed>
        {
            public static void LogEvent()
            {
                LogEvent(CategoryName, ActionName);
            }
        }

        public class Entered : AnalyticsLabel<Entered>
        {
            public static void LogEvent()
            {
                LogEvent(CategoryName, ActionName);
            }
        }

        public class EnteredAgain : AnalyticsLabel<EnteredAgain>
        {
            public static void LogEvent()
            {
                LogEvent(CategoryName, ActionName);
            }
        }
    }
}
