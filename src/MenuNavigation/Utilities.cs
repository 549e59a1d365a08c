namespace MenuNavigation
{
    /// <summary>
    /// Helpers for the compass-sector directions.
    /// </summary>
    public static class Utilities
    {
        /// <summary>
        /// True when the two directions share at least one sector.
        /// </summary>
        public static bool IsMatch(NavigationDirectionV2 a, NavigationDirectionV2 b)
        {
            return (a & b) != 0;
        }
    }
}
