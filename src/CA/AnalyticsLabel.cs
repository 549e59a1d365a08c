namespace CA
{
    /// <summary>
    /// An analytics label, nested in its action and named after the class itself; its events go to
    /// Google Analytics as category, action, label and value.
    /// </summary>
    public class AnalyticsLabel<T>
    {
        public static string LabelName
        {
            get { return typeof(T).Name; }
        }

        protected static void LogEvent(string category, string action)
        {
            LogEvent(category, action, 0);
        }

        protected static void LogEvent(string category, string action, int value)
        {
            GoogleAnalyticsV4.instance.LogEvent(category, action, LabelName, value);
        }
    }
}
