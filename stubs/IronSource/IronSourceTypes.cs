// SDK stand-in (IronSource mediation): ad unit names, banner size and position, error and placement.
public static class IronSourceAdUnits
{
    public static string INTERSTITIAL
    {
        get { return "interstitial"; }
    }

    public static string REWARDED_VIDEO
    {
        get { return "rewardedvideo"; }
    }

    public static string BANNER
    {
        get { return "banner"; }
    }
}

public class IronSourceBannerSize
{
    public static readonly IronSourceBannerSize BANNER = new IronSourceBannerSize();

    private IronSourceBannerSize()
    {
    }
}

public enum IronSourceBannerPosition
{
    TOP = 1
}

public class IronSourceError
{
    private readonly int code;
    private readonly string description;

    internal IronSourceError(int code, string description)
    {
        this.code = code;
        this.description = description;
    }

    public int getCode()
    {
        return code;
    }

    public int getErrorCode()
    {
        return code;
    }

    public string getDescription()
    {
        return description;
    }
}

/// <summary>
/// Carries no placement name or reward amount, unlike the real placement, so a rewarded handler can
/// read nothing from it.
/// </summary>
public class IronSourcePlacement
{
    internal IronSourcePlacement()
    {
    }
}
