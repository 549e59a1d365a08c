using UnityEngine;

/// <summary>
/// Storage facade for values kept in the player prefs.
/// </summary>
public class PrefsDataFacade : Singleton<PrefsDataFacade>
{
    private const string TVOS_NEXT_FREE_GIFT_TIME = "TVOSNextFreeGiftTime";
    private const string NO_VALUE = "NO_VALUE";

    /// <summary>
    /// The stored UTC time of the next free TV gift as a DateTime string, or "NO_VALUE".
    /// </summary>
    public string GetTVOSNextFreeGiftTime()
    {
        return PlayerPrefs.GetString(TVOS_NEXT_FREE_GIFT_TIME, NO_VALUE);
    }
}
