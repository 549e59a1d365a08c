// Engine stand-in (Unity): Screen, the screen size in pixels.
namespace UnityEngine
{
    public static class Screen
    {
        // The setters are the host's knob for the device's screen size.
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }
}
