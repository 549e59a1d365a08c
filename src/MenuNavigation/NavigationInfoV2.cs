using System;

namespace MenuNavigation
{
    /// <summary>
    /// One analog navigation step: the compass sectors the input points into.
    /// </summary>
    public class NavigationInfoV2
    {
        public NavigationDirectionV2 Direction { get; set; }
    }

    /// <summary>
    /// Compass sectors; a direction may combine several.
    /// </summary>
    [Flags]
    public enum NavigationDirectionV2
    {
        None = 0,
        NN = 1,
        NE = 2,
        EE = 4,
        SE = 8,
        SS = 16,
        SW = 32,
        WW = 64,
        NW = 128
    }
}
