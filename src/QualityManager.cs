/// <summary>
/// Whether the device is a low-end one, which gets the lighter render variants. A device fact,
/// set by the host at start-up.
/// </summary>
public static class QualityManager
{
    public static bool isLowendDevice;
}
