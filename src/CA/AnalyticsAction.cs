namespace CA
{
    /// <summary>
    /// An analytics action, nested in its category and named after the class itself.
    /// </summary>
    public class AnalyticsAction<T>
    {
        public static string ActionName
        {
            get { return typeof(T).Name; }
        }
    }
}
