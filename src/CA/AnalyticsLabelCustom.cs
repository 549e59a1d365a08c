namespace CA
{
    /// <summary>
    /// An analytics label built at call time (e.g. "FetchFailed3"); sent to Google Analytics with
    /// value 0.
    /// </summary>
    public class AnalyticsLabelCustom
    {
        protected static void LogEvent(string category, string action, string label)
        {
            GoogleAnalyticsV4.instance.LogEvent(category, action, label, 0);
        }
    }
}
