using System;

namespace MenuNavigation
{
    /// <summary>
    /// An analog neighbour: the element reached by input in the given compass sectors.
    /// </summary>
    [Serializable]
    public class NavigationLabel
    {
        public NavigationDirectionV2 direction;
        public NavigationElement element;
    }
}
