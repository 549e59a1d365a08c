using System.Globalization;

/// <summary>
/// Remote-config values read from Google Tag Manager under their own names, each with a default
/// for when the container does not set it.
/// </summary>
public static class GTMParameters
{
    private const double DEFAULT_CHECKPOINT_DURATION = 30;
    private const string DEFAULT_LIVE_VERSION_NUMBER = "0";

    /// <summary>
    /// Minutes a checkpoint stays active after it is enabled.
    /// </summary>
    public static double CheckpointDuration
    {
        get
        {
            string value = GoogleTagManagerPlugin.Instance.GetString("CheckpointDuration", false);
            return value.Length > 0 ? double.Parse(value, CultureInfo.InvariantCulture) : DEFAULT_CHECKPOINT_DURATION;
        }
    }

    /// <summary>
    /// The version now in the store; the default "0" is never higher than the installed one.
    /// </summary>
    public static string LiveVersionNumber
    {
        get
        {
            string value = GoogleTagManagerPlugin.Instance.GetString("LiveVersionNumber", false);
            return value.Length > 0 ? value : DEFAULT_LIVE_VERSION_NUMBER;
        }
    }
}
