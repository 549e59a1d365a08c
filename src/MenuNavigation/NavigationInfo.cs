namespace MenuNavigation
{
    /// <summary>
    /// One digital navigation step: the direction pressed.
    /// </summary>
    public class NavigationInfo
    {
        public NavigationDirection Direction { get; set; }
    }

    public enum NavigationDirection
    {
        None,
        Left,
        Up,
        Right,
        Down
    }
}
