using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Typed values kept in PlayerPrefs under their property names: TimeSpan and DateTime as ticks (a
/// string, since PlayerPrefs has no long), the car as its int, flags as 0/1.
/// </summary>
public static class PlayerPrefsAdapter
{
    /// <summary>
    /// Play time of the current session; any increase is also added to TotalGameplayTime, so
    /// resetting it for a new session keeps the total.
    /// </summary>
    public static TimeSpan OneGameplayTime
    {
        get { return new TimeSpan(GetTicks("OneGameplayTime")); }
        set
        {
            TimeSpan increase = value - OneGameplayTime;
            if (increase > TimeSpan.Zero)
            {
                SetTicks("TotalGameplayTime", (TotalGameplayTime + increase).Ticks);
            }
            SetTicks("OneGameplayTime", value.Ticks);
        }
    }

    public static TimeSpan TotalGameplayTime
    {
        get { return new TimeSpan(GetTicks("TotalGameplayTime")); }
    }

    public static CarDefinitions.CarEnum SelectedCar
    {
        get { return (CarDefinitions.CarEnum)PlayerPrefs.GetInt("SelectedCar", 0); }
    }

    public static CarDefinitions.CarEnum CarToSelectOnStoreEnter
    {
        set { PlayerPrefs.SetInt("CarToSelectOnStoreEnter", (int)value); }
    }

    public static DateTime CheckpointEnabledDateTime
    {
        get { return new DateTime(GetTicks("CheckpointEnabledDateTime")); }
        set { SetTicks("CheckpointEnabledDateTime", value.Ticks); }
    }

    public static bool WasRateMeClicked
    {
        get { return PlayerPrefs.GetInt("WasRateMeClicked", 0) == 1; }
        set { PlayerPrefs.SetInt("WasRateMeClicked", value ? 1 : 0); }
    }

    public static bool NewWorldSeenLastSession
    {
        get { return PlayerPrefs.GetInt("NewWorldSeenLastSession", 0) == 1; }
    }

    /// <summary>
    /// Set by the start screen's VIP button; the offers screen shows the VIP offer first and clears it.
    /// </summary>
    public static bool ForceVIPOffer
    {
        get { return PlayerPrefs.GetInt("ForceVIPOffer", 0) == 1; }
        set { PlayerPrefs.SetInt("ForceVIPOffer", value ? 1 : 0); }
    }

    private static long GetTicks(string key)
    {
        return long.Parse(PlayerPrefs.GetString(key, "0"), CultureInfo.InvariantCulture);
    }

    private static void SetTicks(string key, long ticks)
    {
        PlayerPrefs.SetString(key, ticks.ToString(CultureInfo.InvariantCulture));
    }
}
