/// <summary>
/// What kind of device the game runs on: a phone or tablet, or a TV (tvOS or Android TV). Device
/// facts, set by the host at start-up.
/// </summary>
public static class PlatformRecognition
{
    public static bool IsMobile;
    public static bool IsTV;
}
