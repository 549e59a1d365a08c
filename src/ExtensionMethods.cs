using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Extension methods used across the game (arrays, vectors, object names, version strings).
/// </summary>
public static class ExtensionMethods
{
    public static T RandomElement<T>(this T[] array)
    {
        return array[Random.Range(0, array.Length)];
    }

    public static Vector3 ChangeZ(this Vector3 vector, float z)
    {
        return new Vector3(vector.x, vector.y, z);
    }

    /// <summary>
    /// The object's name without the suffixes the engine adds, e.g. "VIP(Clone)" and "VIP (1)"
    /// both give "VIP".
    /// </summary>
    public static string GetRealName(this string goName)
    {
        return Regex.Replace(goName, @"(\s*\((Clone|\d+)\))+$", "");
    }

    /// <summary>
    /// Compares dotted versions part by part as numbers, a missing part counting as 0: "1.10" is
    /// higher than "1.9", "1.2" equals "1.2.0".
    /// </summary>
    public static bool IsFirstVersionHigherThanSecond(this string first, string second)
    {
        string[] firstParts = first.Split('.');
        string[] secondParts = second.Split('.');
        int count = Mathf.Max(firstParts.Length, secondParts.Length);
        for (int i = 0; i < count; i++)
        {
            int a = i < firstParts.Length ? ParsePart(firstParts[i]) : 0;
            int b = i < secondParts.Length ? ParsePart(secondParts[i]) : 0;
            if (a != b)
            {
                return a > b;
            }
        }
        return false;
    }

    private static int ParsePart(string part)
    {
        int value;
        int.TryParse(part, out value);
        return value;
    }
}
