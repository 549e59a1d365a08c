namespace CA
{
    /// <summary>
    /// An analytics category: the outer class of an event tree, named after the class itself.
    /// </summary>
    public class AnalyticsCategory<T>
    {
        public static string CategoryName
        {
            get { return typeof(T).Name; }
        }
    }
}
