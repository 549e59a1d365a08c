using System;

namespace MenuNavigation
{
    /// <summary>
    /// An element's neighbours in the four digital directions; null where there is none.
    /// </summary>
    [Serializable]
    public struct Navigation
    {
        public NavigationElement Left;
        public NavigationElement Up;
        public NavigationElement Right;
        public NavigationElement Down;
    }
}
