using System.Collections;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small helpers shared by the screens, the rankings and the analytics.
/// </summary>
public static class CommonMethods
{
    private const string LETTERS = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";
    private const string DIGITS = "0123456789";

    /// <summary>
    /// The two-digit order used in analytics labels, e.g. 3 gives "03" (as in "Car-03").
    /// </summary>
    public static string GetSelbeDorOrder(int n)
    {
        return n.ToString("00", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// A default leaderboard name such as "Driver4821": 10 characters the name popup accepts.
    /// </summary>
    public static string GetRandomNickname()
    {
        return "Driver" + Random.Range(1000, 10000);
    }

    /// <summary>
    /// Random letters, and digits too when withDigits is set.
    /// </summary>
    public static string RandomString(int length, bool withDigits)
    {
        string chars = withDigits ? LETTERS + DIGITS : LETTERS;
        StringBuilder sb = new StringBuilder(length);
        for (int i = 0; i < length; i++)
        {
            sb.Append(chars[Random.Range(0, chars.Length)]);
        }
        return sb.ToString();
    }

    public static void SetAlphaToImage(Image image, float alpha)
    {
        Color color = image.color;
        color.a = alpha;
        image.color = color;
    }

    /// <summary>
    /// Waits in real time, so it also ends while the game is paused (timeScale 0).
    /// </summary>
    public static IEnumerator WaitForUnscaledSeconds(float seconds)
    {
        float end = Time.unscaledTime + seconds;
        while (Time.unscaledTime < end)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Thousands grouped with spaces, e.g. 12500 gives "12 500".
    /// </summary>
    public static string GetCashStringWithSpacing(int cash)
    {
        NumberFormatInfo format = new NumberFormatInfo { NumberGroupSeparator = " " };
        return cash.ToString("#,0", format);
    }
}
